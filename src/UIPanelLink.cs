/*
 * Shows the piano link state: each enable or ClickToRefresh reads GameData.isPianoLink and sets
 * the matching icon sprite and tip text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelLink : MonoBehaviour
{
		public Image Img_Link;
		public Text Tx_Tips;

		void OnEnable ()
		{
				ClickToRefresh ();
		}


		//钢琴连接
		public void ClickToRefresh ()
		{
				if (!GameData.isPianoLink) {
						Img_Link.sprite = Resources.Load<Sprite> ("weilianjie");
						Tx_Tips.text = "请使用数据线进行连接";
				} else {
						Img_Link.sprite = Resources.Load<Sprite> ("yilianjie");
						Tx_Tips.text = "钢琴与pad连接正常";
				}
		}
}
