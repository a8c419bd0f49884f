using UnityEngine;
using UnityEngine.UI;

public class DemoClassItem : MonoBehaviour {

    public Image image_Pic;
    public Text txt_Name;
    public Text txt_LikeNum;
    public Image image_IsNew;

    public string vidioUrl;
    public string Knowledge;
    public string teacherName;

    public Toggle toggle_Select;

    public static bool isUnderEditor; // 是否处在删除编辑状态
    public static bool isSelectAll; // 是否全选
    static int selectAllFrame = -1; // 全选生效的帧
    /// <summary>
    /// Polls the shared static flags every frame. Leaving edit mode hides and unchecks the toggle,
    /// so selections do not survive.
    /// </summary>
    void Update () {
        if (toggle_Select != null) {
            if (isUnderEditor) {
                if (!toggle_Select.gameObject.activeSelf) {
                    toggle_Select.gameObject.SetActive(true);
                }
            } else {
                if (toggle_Select.gameObject.activeSelf) {
                    toggle_Select.gameObject.SetActive(false);
                    toggle_Select.isOn = false;

                }
            }

            // The flag is cleared by an item already on in a frame after the one it was first seen
            // in, once every item has had its turn with it.
            if (isSelectAll) {
                if (selectAllFrame < 0) selectAllFrame = Time.frameCount;
                if (!toggle_Select.isOn) {
                    toggle_Select.isOn = true;
                } else if (Time.frameCount > selectAllFrame) {
                    isSelectAll = false;
                    selectAllFrame = -1;
                }

            }
        }
    }
}
