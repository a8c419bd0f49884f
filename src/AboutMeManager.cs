/*
 * Drives the About Me screen: each time it is enabled it resets the list tabs and scroll
 * positions, leaves any delete-editing mode, recounts the listed items and requests the student's
 * profile from the server, passing the parsed fields to personMessage. Editing and select-all work
 * through static flags on SongItem, DemoClassItem and MySongItem, so this class only flips those
 * flags and shows or hides the edit button panels; DemoClassItem polls its flags every frame.
 * Deleting destroys the selected, active rows under each content transform and recounts shortly
 * after, once the destroyed rows have left the hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LitJson;

public class AboutMeManager : MonoBehaviour {
    public Transform panel_HomePage;

    public Transform panel_AboutMe;

    public Transform panel_ChangePWD;

    public Transform panel_LikeEdiorBtns;
    public Transform panel_MyEditorBtns;
    public Transform SongListContent;
    public Transform DemoClassContent;
    public Transform MySongListContent;
    public Transform MyGradeContent;
    public Transform HomeworkContent;

    public Transform panel_Song;
    public Transform panel_Class;

    public UIPersonalMessage personMessage;
    public Text text_SongAmount01;
    public Text text_SongAmount02;

    public Toggle Tg_MyLike;
    public Toggle Tg_Song;
    public Toggle Tg_MyGrade;
    public Toggle Tg_Level;
    public Toggle Tg_Class;
    public Toggle Tg_MySong;

    public Toggle Tg_Classroom;
    public Toggle Tg_Homework;

    /// <summary>
    /// True while either edit panel is open, so OnEnable knows to close both edit modes and clear
    /// the static editor flags.
    /// </summary>
    bool IsEditing;
    /// <summary>
    /// Set in Start, which Unity runs after the first OnEnable, so _instance is still unset during
    /// that first call.
    /// </summary>
    public static AboutMeManager _instance;
    /// <summary>
    /// Tg_MyLike and Tg_Class are switched on and Tg_Song off before updateSongAmount runs, so the
    /// first count shown is the demo class count.
    /// </summary>
    void OnEnable() {
        Tg_MyLike.isOn = true;
        Tg_Class.isOn = true;

        Tg_MySong.isOn = false;
        Tg_MyGrade.isOn = false;
        Tg_Level.isOn = false;
        Tg_Song.isOn = false;
        // 滚动条的位置 人性化
        SongListContent.localPosition = new Vector3(SongListContent.localPosition.x, 0, SongListContent.localPosition.z);

        if (IsEditing) {
            OnBtn_LikeCancelEditorClick();
            OnBtn_MyCancelEditorClick();
        }
        updateSongAmount();
        // The query string is appended directly to GameData.AboutMe, so that value must already
        // end where a parameter can follow.
        StartCoroutine(CheckInternetMethod(GameData.AboutMe + "phone=" + GameData.StudentMessage.Phone));
    }
    void Start() {
        _instance = this;
    }
    #region 更新收藏的数量
    /// <summary>
    /// Each label counts one child fewer than its content transform holds, so one child under each
    /// list is never counted; for example 6 children under DemoClassContent show 5 demo classes.
    /// </summary>
    public void updateSongAmount() {
        if (Tg_MyLike.isOn) {
            if (Tg_Song.isOn) {
                int len = SongListContent.childCount - 1;
                text_SongAmount01.text = "共" + len + "节课程";
            }
            // This check is not an else branch, so if both Tg_Song and Tg_Class were on, the class
            // count would overwrite the song count in the same label.
            if (Tg_Class.isOn) {
                int len = DemoClassContent.childCount - 1;
                text_SongAmount01.text = "共 " + len + " 示范课";
            }
        }

        if (Tg_MySong.isOn) {
            int len = MySongListContent.childCount - 1;
            text_SongAmount02.text = "共" + len + "节课程";
            // The works count on personMessage is refreshed only when the My Song tab is on.
            personMessage.RefreshWorksNum();
        }
    }
    #endregion

    /// <summary>
    /// Moves only the list of the currently selected tab back to a local y of 0, keeping its x and
    /// z.
    /// </summary>
    public void resetScroll() {
        // 滚动条的位置 人性化
        if (Tg_MyLike.isOn) {
            if (Tg_Song.isOn) {
                SongListContent.localPosition = new Vector3(SongListContent.localPosition.x, 0, SongListContent.localPosition.z);
            } else if (Tg_Class.isOn) {
                DemoClassContent.localPosition = new Vector3(DemoClassContent.localPosition.x, 0, DemoClassContent.localPosition.z);
            }
        }
        if (Tg_MySong.isOn) {
            MySongListContent.localPosition = new Vector3(MySongListContent.localPosition.x, 0, MySongListContent.localPosition.z);
        }
        if (Tg_MyGrade.isOn) {
            if (Tg_Classroom.isOn) {
                MyGradeContent.localPosition = new Vector3(MyGradeContent.localPosition.x, 0, MyGradeContent.localPosition.z);
            } else if (Tg_Homework.isOn) {
                HomeworkContent.localPosition = new Vector3(HomeworkContent.localPosition.x, 0, HomeworkContent.localPosition.z);
            }
        }

    }

    #region 
    /// <summary>
    /// The response is JSON whose code field is compared as the string 200; on success the fields
    /// under detail are copied into a PersonalInfo and shown, otherwise the description field is
    /// only logged.
    /// </summary>
    IEnumerator CheckInternetMethod(string url) {
        WWW w = new WWW(url);
        yield return w;

        while (!w.isDone) {
            Debuger.Log("Loding... ");
            yield return new WaitForEndOfFrame();
        }
        if (w.error != null) {
            Debuger.Log("错误:" + w.error);
        } else {
            Debuger.Log("服务器成功返回:" + w.text);
            JsonData jd = JsonMapper.ToObject(w.text);

            if (jd["code"].ToString().Equals("200")) {
                if (jd["detail"] != null) {
                    PersonalInfo Info = new PersonalInfo();

                    // Every field is read with ToString, so a missing key in detail fails here
                    // rather than producing an empty value.
                    Info.name = jd["detail"]["name"].ToString();
                    Info.gender = jd["detail"]["gender"].ToString();
                    Info.age = jd["detail"]["age"].ToString();
                    Info.des = jd["detail"]["description"].ToString();
                    Info.gname = jd["detail"]["gname"].ToString();
                    Info.cname = jd["detail"]["cname"].ToString();

                    Info.avatar = jd["detail"]["avatar"].ToString();

                    personMessage.RefreshUI(Info);
                }
            } else {
                Debuger.Log(jd["description"].ToString());
            }




        }
    }
    #endregion
    #region 声明一个类
    /// <summary>
    /// Only the string fields are filled by CheckInternetMethod; score, attentions, fans and level
    /// keep their default of 0 there.
    /// </summary>
    public class PersonalInfo {
        public string name;
        public string age;
        public string des;
        public string gender;
        public string avatar;
        public string cname;
        public string gname;
        public int score;
        public int attentions;
        public int fans;
        public int level;
    }
    #endregion

    #region 关于我中不同选项引起的界面改变
    public void OnBtn_AboutMeBackClick() {
        panel_HomePage.gameObject.SetActive(true);
        panel_AboutMe.gameObject.SetActive(false);
    }

    public void OnBtn_AboutMeChangePWDClick() {
        panel_AboutMe.gameObject.SetActive(false);
        panel_ChangePWD.gameObject.SetActive(true);
    }

    /// <summary>
    /// Editing state is static on the item classes, so it applies to every song and demo class row
    /// at once, not just the ones under this manager.
    /// </summary>
    public void OnBtn_LikeEditorClick() {
        panel_LikeEdiorBtns.gameObject.SetActive(true);
        SongItem.isUnderEditor = true;
        DemoClassItem.isUnderEditor = true;
        IsEditing = true;
    }
    public void OnBtn_LikeCancelEditorClick() {
        panel_LikeEdiorBtns.gameObject.SetActive(false);
        SongItem.isUnderEditor = false;
        DemoClassItem.isUnderEditor = false;
        IsEditing = false;
    }

    /// <summary>
    /// Select-all is raised only for the list whose panel is active; the item classes are left to
    /// tick their own toggles and clear the flag.
    /// </summary>
    public void OnBtn_LikeBtn_SelectAllClick() {
        if (panel_Song.gameObject.activeSelf) {
            SongItem.isSelectAll = true;
        }
        if (panel_Class.gameObject.activeSelf) {
            DemoClassItem.isSelectAll = true;
        }
    }

    public void OnBtn_MyEditorClick() {
        panel_MyEditorBtns.gameObject.SetActive(true);
        MySongItem.isUnderEditor = true;
        IsEditing = true;
    }

    public void OnBtn_MyCancelEditorClick() {
        panel_MyEditorBtns.gameObject.SetActive(false);
        MySongItem.isUnderEditor = false;
        IsEditing = false;
    }

    public void OnBtn_MyBtn_SelectAllClick() {
        MySongItem.isSelectAll = true;
    }

    /// <summary>
    /// Destroy is deferred by Unity until the end of the frame, so childCount and GetChild indices
    /// stay stable while this loop runs.
    /// </summary>
    public void OnBtn_LikeDeleteClick() {
        for (int i = 0; i < SongListContent.childCount; i++) {
            if (SongListContent.GetChild(i).GetComponent<SongItem>().toggle_Select.isOn) {
                if (SongListContent.GetChild(i).gameObject.activeSelf) {
                    Destroy(SongListContent.GetChild(i).gameObject);
                    // The recount is delayed so it runs after the destroyed rows are gone; several
                    // deletions in one call each schedule their own recount.
                    Invoke("updateSongAmount", 0.1f);
                }
            }
        }

        for (int i = 0; i < DemoClassContent.childCount; i++) {
            if (DemoClassContent.GetChild(i).GetComponent<DemoClassItem>().toggle_Select.isOn) {
                if (DemoClassContent.GetChild(i).gameObject.activeSelf) {
                    Destroy(DemoClassContent.GetChild(i).gameObject);
                    Invoke("updateSongAmount", 0.1f);
                }
            }
        }
    }
    /// <summary>
    /// Works like the liked-list delete, but over MySongListContent only.
    /// </summary>
    public void OnBtn_MyDeleteClick() {
        for (int i = 0; i < MySongListContent.childCount; i++) {
            if (MySongListContent.GetChild(i).GetComponent<MySongItem>().toggle_Select.isOn) {
                if (MySongListContent.GetChild(i).gameObject.activeSelf) {
                    Destroy(MySongListContent.GetChild(i).gameObject);
                    Invoke("updateSongAmount", 0.1f);
                }
            }
        }
    }
    #endregion
}
