/*
 * On every enable, fetches version info from GameData.Version plus type=2 with WWW and parses it
 * with LitJson. With code 200 and a detail object, the server's detail.code is compared to
 * Application.version as strings. Any difference stores the download URL, calls ButtonBeGray with
 * false and sets IsLevelup; a match calls it with true and shows the version, date and info.
 * OnClickUpdata opens GameData.InterVideoCourse plus the stored URL.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
public class UpdateVersion : MonoBehaviour
{
	public Text Tx_VersionNumr;
	public Text Tx_VersionContent;
	public bool IsLevelup;
	public string VersionUrl;
	public string VersionNum;
	public string VersionContent;
	public string VersionData;

	public Button Btn_Update;
	void OnEnable()
	{
		StartCoroutine(getVersion(GameData.Version + "type=2"));
	}
	IEnumerator getVersion(string url)
	{
		WWW w = new WWW(url);
		yield return w;
		if (w.error != null)
		{
			Debuger.Log("错误:" + w.error);
		}
		else
		{
			Debuger.Log("服务器成功返回:" + w.text);
			JsonData jd = JsonMapper.ToObject(w.text);
			if (jd["code"].ToString().Equals("200"))
			{
				if (jd["detail"] != null)
				{
					VersionNum = jd["detail"]["code"].ToString();
					Tx_VersionNumr.text = "版本 v" + Application.version;
					VersionData = jd["detail"]["create_date"].ToString();
					VersionContent = jd["detail"]["info"].ToString();

					if (!Application.version.Equals(VersionNum))
					{
						VersionUrl = jd["detail"]["url"].ToString();
						Debuger.Log("有新版本");
						GameData.ButtonBeGray(Btn_Update, false);
                        IsLevelup = true;
                        Tx_VersionContent.text = "有新的版本需要更新";
					}
					else
					{
                        IsLevelup = false;
                        Debuger.Log("没有新版本");
						GameData.ButtonBeGray(Btn_Update, true);
						Tx_VersionContent.text = "版本编号：v" + Application.version + "\n"+"版本更新时间：" + VersionData + "\n"+ "版本详情：" + "\n" +
                              VersionContent;
                    }
				}
			}
			else
			{
                // A response whose code is not 200 only has its description field logged.
                Debuger.Log(jd["description"].ToString());
			}
		}

	}
	public void OnClickUpdata()
	{
		Application.OpenURL(GameData.InterVideoCourse+ VersionUrl);
	}
}
