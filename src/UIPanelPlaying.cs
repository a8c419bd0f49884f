/*
 * Runs the playing screen. Initaization picks which sub-panel is shown from a mode number, then
 * draws the sheet music half a second later. isStop is true while the sheet plays and sets the
 * Start button's label. Pressing back while playing pauses and asks for confirmation, while
 * pressing back when stopped destroys the panel. Ending shows the evaluation panel with fixed
 * scores, and these same scores feed the stars and sliders of the reply panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIPanelPlaying : MonoBehaviour {


    [Header("=========面板和按钮=========")]
    public Transform Panel_Start;
    public Button Btn_steat;
    public Button Btn_replay;
    public Toggle Tg_IsNode;
    public Button Btn_back;
    public Button Btn_like;
    public Button Btn_set;
    public Button Btn_Start;
    public Button Btn_RePlay;

    [Header("=========设定面板=========")]
    public SettingUI settingUI;

    [Header("=========练习面板=========")]
    public Transform Panel_Reply;
    public Transform Panel_Star;
    public Slider Slider01;
    public Slider Slider02;
    public Text text01;
    public Text text02;
    public Toggle Tg_rep;
    public Toggle Tg_ori;
    public Button Btn_rep;
    public Button Btn_save;
    public Button Btn_share;
    public Button Btn_Close;

    [Header("=========节拍面板=========")]
    public Transform Panel_Rhythm;


    public enum PlayingType {
        PRACTICE,
        REPEAT,
        RHYTHM,
        CLASS,

    }
    
    private bool isStop;
    public bool IsNode;

    /// <summary>
    /// Static, so its count is shared by every playing panel; node-mode pauses add to it.
    /// </summary>
    public static int num_Node;

    [Header("=========评价面板=========")]
    public Transform Panel_Evaluate;
    public Transform Panel_Share;

    public Transform Panel_Exit;

    public UIPanelEvaluate PanelEvaluate;

    private int StarCount;
    private float rhythmScore;
    private float intonationScore;
    private PlayingType type;

    /// <summary>
    /// Set in Start, so it points at the most recently started panel.
    /// </summary>
    public static UIPanelPlaying _instance = null;
	void Start () {
        _instance = this;
    }


    /// <summary>
    /// Mode 0 shows the start panel and resets the node toggle, mode 1 shows the reply panel filled
    /// from the last scores, mode 2 shows the rhythm panel, and mode 3 hides all three. Any other
    /// value leaves the panels as they are. The sheet is drawn in every case.
    /// </summary>
    public void Initaization(int type)
    {
        if (type == 0)
        {
            Panel_Start.gameObject.SetActive(true);
            Panel_Reply.gameObject.SetActive(false);
            Panel_Rhythm.gameObject.SetActive(false);
            Tg_IsNode.isOn = false;
            settingUI.Initaiztion();

        }

        if (type == 1)
        {
            Panel_Reply.gameObject.SetActive(true);
            Panel_Start.gameObject.SetActive(false);
            Panel_Rhythm.gameObject.SetActive(false);
            RefreshUI_Rep();

        }
        if (type == 2)
        {
            Panel_Rhythm.gameObject.SetActive(true);
            Panel_Reply.gameObject.SetActive(false);
            Panel_Start.gameObject.SetActive(false);
            settingUI.Initaiztion();
        }
        if (type == 3) { 
            Panel_Rhythm.gameObject.SetActive(false);
            Panel_Reply.gameObject.SetActive(false);
            Panel_Start.gameObject.SetActive(false);
        }
        // Invoke finds Draw by name, so renaming that method silently stops the drawing.
        Invoke("Draw", 0.5f);
       
    }


    private void RefreshUI_Rep()
    {
        // Hides every star first, so a lower StarCount than last time does not leave extra stars
        // showing.
        for (int i = 0; i < Panel_Star.childCount; i++) {
            Panel_Star.GetChild(i).gameObject.SetActive(false);
        }

        // Shows the first StarCount stars; a StarCount larger than the number of stars makes
        // GetChild throw.
        for (int i = 0; i < StarCount; i++)
        {
            Panel_Star.GetChild(i).gameObject.SetActive(true);
        }
        Slider01.value = rhythmScore;
        Slider02.value = intonationScore;

        // Truncates the percentage: a score of 0.5 shows as "50%".
        text01.text = ((int)(rhythmScore*100)).ToString() + "%";
        text02.text = ((int)(intonationScore*100)).ToString() + "%";
    }

    private void Draw() { 
           // GameData.FileName is set by the song row before this panel opens, so song "X" draws
           // X.txt from the streaming assets.
           Player._instance.DrawSheetMusic(Application.streamingAssetsPath, GameData.FileName + ".txt");
            
    }
     
    public void ClickToBack()
    {
        // While the sheet plays, back pauses it and asks for confirmation instead of closing.
        if (isStop) {
            Player._instance.Pause();
            isStop = false;
            Btn_Start.transform.GetChild(0).GetComponent<Text>().text = "Start";

            // The exit panel then leads to ClickToSure, which closes, or to ClickToCancel.
            Panel_Exit.gameObject.SetActive(true);

            return;
        }
        
        Destroy(gameObject);
    }


    /// <summary>
    /// Both modes behave the same here: starting plays the loaded sheet, stopping stops it.
    /// </summary>
    public void ClickToStart() {
        if (!IsNode) {
            
            if (!isStop) {
                // isStop goes true the moment play starts and back to false on stop or pause.
                isStop = true;
                Player._instance.ClickToPlay();
                Btn_Start.transform.GetChild(0).GetComponent<Text>().text = "Stop";
     
            }else {
                Player._instance.Stop();
                isStop = false;
                Btn_Start.transform.GetChild(0).GetComponent<Text>().text = "Start";
            }
            return;
        }

        if (!isStop)
        {
            isStop = true;
            Player._instance.ClickToPlay();
            Btn_Start.transform.GetChild(0).GetComponent<Text>().text = "Stop";

        }
        else
        {
            Player._instance.Stop();
            isStop = false;
            Btn_Start.transform.GetChild(0).GetComponent<Text>().text = "Start";
        }
    }

    public void ClickToPause()
    {
        // In node mode the button label is not reset to "Start", and each pause adds 2 to the
        // shared num_Node.
        if (!IsNode)
        {
            Player._instance.Pause();
            isStop = false;
            Btn_Start.transform.GetChild(0).GetComponent<Text>().text = "Start";
        }
        else
        {
            Player._instance.Pause();
            isStop = false;
            num_Node += 2;
        }
    }



    /// <summary>
    /// Flips node mode on or off; it does not change what is playing right now.
    /// </summary>
    public void ClickToNode() {
        if (!IsNode) {
            IsNode = true;
            return;
        }

       
          IsNode = false;
        
    }

    /// <summary>
    /// Uses fixed values: one star, a rhythm score of 0.4 and an intonation score of 0.5. A later
    /// Initaization(1) shows these same values on the reply panel.
    /// </summary>
    public void Ending() {
        Panel_Evaluate.gameObject.SetActive(true);
        StarCount = 1;
        rhythmScore = 0.4f;
        intonationScore = 0.5f;
        PanelEvaluate.ShowSlider2(rhythmScore, intonationScore);

    }

    public void ClickToCancel() {
        Panel_Exit.gameObject.SetActive(false);
        // Only the flag and the label go back to the playing state; the player is not told to
        // resume.
        isStop =true;
        Btn_Start.transform.GetChild(0).GetComponent<Text>().text = "Stop";

    }

    /// <summary>
    /// Closes the whole playing panel after the exit is confirmed.
    /// </summary>
    public void ClickToSure() {

        Panel_Exit.gameObject.SetActive(false);
        Destroy(gameObject);
    }

	
}
