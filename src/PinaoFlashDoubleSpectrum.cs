/*
 * Runs the same two-part piano hint sequence, driven by calls instead of polling. Init receives
 * the key tables and expected-key arrays and shows the first note; after that each
 * perfectPinaoFlash(clickKey) call feeds one press into KeysFlash. A correct press outside the
 * cooldown advances timer at once, counts toward ClickNum and reports "1" and the progress
 * fraction through StudentClient.sendMes, while a wrong nonzero key reports "0". On Android,
 * lights get a color from TestinglightColor based on the note image's name. After part 2 finishes,
 * further calls are ignored until RefreshTime restores the state of part 1's first note.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PinaoFlashDoubleSpectrum : MonoBehaviour {
    /// <summary>
    /// Set in Awake to the latest instance.
    /// </summary>
    public static PinaoFlashDoubleSpectrum _instance;
    /// <summary>
    /// Total playable notes in both parts: each image array minus its element 0, which is the
    /// container's own Image.
    /// </summary>
    private int MusicCount;
    private int ClickNum;
    private bool isFinish;
    private float coolTime = 0.5f;
    private float fireTime;

    public GameObject Line;


    // 动画相关
    private Tweener image1;
    private Tweener image2;
    private Tweener line;

    // 童谣 左手：右手
    public Image note_1;
    public Image note_2;
    public Image keys_1;
    private Image _note;
    private Image _key;
    private int _clickKey;


    private Image[] note_1Images;
    private Image[] note_2Images;
    private Image[] keys_1Images;
    private bool isDown;
    private int part = 1;
    private bool isFirst = true;
    /// <summary>
    /// Compared with the next note's local x, not its world x.
    /// </summary>
    private float playFlashPostion = 70;

    private float x_position;
    /// <summary>
    /// Line's starting local position, captured in Awake and restored by RefreshTime.
    /// </summary>
    private Vector3 LinePostion;
    /// <summary>
    /// Index of the note awaiting a press; here it advances at the moment of a correct press, not
    /// when the next note is shown.
    /// </summary>
    int timer = 1;

    Dictionary<int, int> Staffs1 = new Dictionary<int, int>(); //四分音符的

    Dictionary<int, int> Staffs2 = new Dictionary<int, int>(); //八分音符的


    private int[] keys;
    private int[] key;
    private int[] clickKeys1;
    private int[] clickKeys2;

    private void Awake() {
        _instance = this;
        note_1Images = note_1.GetComponentsInChildren<Image>();
        note_2Images = note_2.GetComponentsInChildren<Image>();
        keys_1Images = keys_1.GetComponentsInChildren<Image>();
        LinePostion = Line.transform.localPosition;
        MusicCount = note_1Images.Length + note_2Images.Length - 2;
    }


    /// <summary>
    /// Runs once per instance after Awake, since Dictionary.Add throws if the same index is added
    /// again. Index 0 of each key array is skipped to match timer starting at 1.
    /// </summary>
    public void Init(int[] key_1,int[] key_2,int[] clickKeys_1,int[] clickKeys_2) {
        keys = key_1;
        key = key_2;
        clickKeys1 = clickKeys_1;
        clickKeys2 = clickKeys_2;

        for (int i = 1; i < keys.Length; i++) {
            Staffs1.Add(i, keys[i]);
        }

        for (int i = 1; i < key.Length; i++) {
            Staffs2.Add(i, key[i]);
        }

        // _clickKey is still 0 here, so this call shows part 1's first note without counting a
        // press or reporting an error.
        perfectPinaoFlash(_clickKey);
    }


    void Start() {
    }

    private void Update() {
        if (fireTime < coolTime) {
            fireTime += Time.deltaTime;
        }

        if (fireTime > coolTime) {
            fireTime = coolTime;
        }
    }


    public void perfectPinaoFlash(int clickKey) {
        // timer is 0 only after part 2 has finished, so presses are ignored until RefreshTime.
        if (timer > 0) {
            ChangePianoTween(clickKey);
        }
    }
    /// <summary>
    /// 响应键盘高亮事件 
    /// </summary>
    void ChangePianoTween(int clickKey) {
        if (part == 1) {
           KeysFlash(note_1Images, keys_1Images, Staffs1, clickKeys1, clickKey);
        }
        else if (part == 2) {
          KeysFlash(note_2Images, keys_1Images, Staffs2, clickKeys2, clickKey);
        }
    }

    void KeysFlash(Image[] note, Image[] keys, Dictionary<int, int> Staff, int[] clickKeys, int clickKey) {
        // Checked once before the press is handled, so a correct press on the last index still
        // reaches the branches below with timer one past the end.
        if (timer < clickKeys.Length) {
            //判断点击下去的键盘是否正确，并且计数器为正常时  

            if (clickKey==clickKeys[timer]&&fireTime == coolTime) {
                fireTime = 0;
                isDown = true;
                // timer moves before the display branches run, so they hide note timer - 1 (the
                // one just played) and schedule note timer.
                timer++;
                ClickNum ++;
                //客户端上传数据
                StudentClient.sendMes(2, "1");

                float Number = ScheduleNumber();

                // Sends the fraction of all notes played so far as a string.
                StudentClient.sendMes(3, Number.ToString()) ;

            }
            //否则表示错误
            else if (clickKey != 0) {
                // Init and initTimer pass 0, so those calls never report a wrong press.
                StudentClient.sendMes(2, "0");
            }

          
            //判断是否为第一次敲击琴键
            if (timer == 1) {
               
                // Runs on every call while timer is 1, wrong presses included, so the first note
                // stays shown and lit until it is played.
                note[timer].enabled = true;
                keys[Staff[timer]].enabled = true;
                _note = note[timer];
                //亮灯
                if (Application.platform == RuntimePlatform.Android) {
                    // The color depends only on the note image's name; then the expected key is
                    // lit.
                    int light = TestinglightColor(note[timer], clickKeys[timer]);
                    USBData.SetLightColor(light);
                    USBData.SetLightBright(clickKeys[timer]);
                }


                isDown = false;
            }

            else if (timer > 1 && timer < note.Length && isDown) {
              
                //获取上琴键提示时的位置  
                x_position = note[timer].transform.localPosition.x;

                note[timer - 1].enabled = false;
     
                keys[Staff[timer - 1]].enabled = false;
                //灯光部分，将已点击的琴键熄灭
                if (Application.platform == RuntimePlatform.Android) {
                    USBData.SetLightOut(clickKeys[timer - 1]);
                }




                //同时给音符和键盘赋值
                if (x_position > playFlashPostion && isFirst) {
                   
                    // Only the first time a note beyond x 70 is reached: the line appears and the
                    // tween chain starts.
                    Line.SetActive(true);
                   
                    isFirst = false;
                    StartTween();
                    note_1Images[timer - 1].enabled = false;
                    keys_1Images[Staff[timer - 1]].enabled = false;

                }
                _note = note[timer];
                _key = keys[Staff[timer]];
                // Kept so SetPinaoKey can light this key and RefreshTime can switch it off.
                _clickKey = clickKeys[timer];

                




                // The next note appears after 0.5 s, the same length as the press cooldown.
                Invoke("SetPinaoKey", 0.5f);
                //如果提示线走的足够远，就开启动画
                if (x_position > playFlashPostion) {
                    //如果琴键提示并没有到达边缘需要等待一段时间，在此期间先调用动画再调用变色，然后直接立刻变色 
                    if (image1 != null) { image1.Play(); image2.Play(); line.Play(); }
               

                }
               
                isDown = false;
            }

            else if (timer >= note.Length && isDown) {
                note[timer - 1].enabled = false;
         
                keys[Staff[timer - 1]].enabled = false;

                if (Application.platform == RuntimePlatform.Android) {
                    USBData.SetLightOut(clickKeys[timer - 1]);
                }

                isDown = false;
                if (part == 1) {
                    if (image1 != null) { image1.Play(); image2.Play(); line.Play(); }
                    part = 2;
                    // initTimer resets timer and at once shows part 2's first note through
                    // ChangePianoTween(0).
                    Invoke("initTimer", 0.5f);
                }
                // part 3 matches neither branch, so ChangePianoTween ignores later calls.
                if (part == 2 && isFinish) {

                    part = 3;
                    // timer 0 also stops perfectPinaoFlash from forwarding presses until
                    // RefreshTime sets it back to 1.
                    timer = 0;
                   
                }
            }
        }
    }


    void Finished() {
      
        Destroy(gameObject);
    }

    /// <summary>
    /// Runs 0.5 s after a correct press to show the stored note and key; unlike PinaoFlash1 it
    /// leaves timer alone, because KeysFlash has already advanced it.
    /// </summary>
    void SetPinaoKey() {
        _note.enabled = true;
        _key.enabled = true;
        if (Application.platform == RuntimePlatform.Android) {

            int light = TestinglightColor(_note, _clickKey);
            USBData.SetLightColor(light);
            USBData.SetLightBright(_clickKey);
        }


        // Once the last part-2 note has been shown, the next correct press at the end of part 2
        // moves the sequence to part 3.
        if (note_2Images[note_2Images.Length-1].enabled ) {
            isFinish = true;

        }
        // With this pause, each accepted press in part 1 lets the tweens run for about 0.5 s.
        if (x_position > playFlashPostion && part == 1) {
            if (image1 != null) { image1.Pause(); image2.Pause(); line.Pause(); }

           
            
        }
    }
    /// <summary>
    /// 重置第二首歌的计数器 
    /// </summary>
    void initTimer() {
        timer = 1;
        // Passing 0 shows part 2's first note without counting or reporting a press.
        ChangePianoTween(0);
    }


    /// <summary>
    /// 提示线移动  
    /// </summary>
    public void StartTween() {
      
            // Shorter three-stage chain: 1.5 s to fills of 0.5 and line x 0, then waitTween (0.8
            // s, fills 0.2/0.8, line x 220), then endTween (0.6 s, fills 0/1, line x 350), after
            // which the line is hidden.
            image1 = DOTween.To(() => note_1.fillAmount, (x) => note_1.fillAmount = x, 0.5f, 1.5f).OnComplete(waitTween).SetEase(Ease.Linear);

        image2 = DOTween.To(() => note_2.fillAmount, (x) => note_2.fillAmount = x, 0.5f, 1.5f).SetEase(Ease.Linear);
        line = Line.transform.DOLocalMoveX(0, 1.5f).SetEase(Ease.Linear);

    }
    public void waitTween() {

            image1 = DOTween.To(() => note_1.fillAmount, (x) => note_1.fillAmount = x, 0.2f, 0.8f).SetEase(Ease.Linear);

        
        
        image2 = DOTween.To(() => note_2.fillAmount, (x) => note_2.fillAmount = x, 0.8f, 0.8f).SetEase(Ease.Linear);

        line = Line.transform.DOLocalMoveX(220, 0.8f).OnComplete(endTween).SetEase(Ease.Linear);

    }

    public void endTween() {
        
            image1 = DOTween.To(() => note_1.fillAmount, (x) => note_1.fillAmount = x, 0, 0.6f).SetEase(Ease.Linear);

        

      image2 = DOTween.To(() => note_2.fillAmount, (x) => note_2.fillAmount = x, 1, 0.6f).SetEase(Ease.Linear);

        line = Line.transform.DOLocalMoveX(350, 0.6f).OnComplete(setGameObjectAlpha).SetEase(Ease.Linear);
    }




    /// <summary>
    /// 设置提示线失活
    /// </summary>
    public void setGameObjectAlpha() {
        Line.SetActive(false);
    }

    public float ScheduleNumber() {

    

        // Multiplying by 1f forces float division. With 10 and 8 note images, MusicCount is 16, so
        // four correct presses give 0.25.
        return ClickNum * 1f / MusicCount;

    }





    /// <summary>
    /// Returns the exercise to part 1's first note, clearing progress, tweens and lights.
    /// </summary>
    public void RefreshTime() {
        // a note still waiting to light would light again after the reset
        CancelInvoke("SetPinaoKey");
        if (timer>1) {
            // When timer > 1, _note and _key hold the latest note, whether shown or still pending.
            _note.enabled = false;
            _key.enabled = false;
            if (Application.platform == RuntimePlatform.Android) {

                USBData.SetLightOut(_clickKey);
            }


        }
        // Part 2's first note is shown by the timer == 1 branch through initTimer, which does not
        // set _key, so it is hidden by index instead.
        if ( timer == 1&&part ==2) {
            note_2Images[timer].enabled = false;
            keys_1Images[Staffs2[timer]].enabled = false;
            if (Application.platform == RuntimePlatform.Android) {

                USBData.SetLightOut(clickKeys2[timer]);
            }
        }
        
        
        if (image1 != null) { image1.Pause(); image2.Pause(); line.Pause(); }
        // Restores the starting fills and puts the line back where Awake found it.
        note_1.fillAmount = 1;
        note_2.fillAmount = 0;
        Line.SetActive(false);
        Line.transform.localPosition = LinePostion;
      
        //参考各种参数都设置为默认

        isFirst = true;
        part = 1;
        timer = 1;
        _clickKey = 0;
        x_position = 0;
        ClickNum = 0;
        isFinish = false;
        // The first note is shown directly here rather than through KeysFlash, with timer already
        // 1.
        note_1Images[timer].enabled = true;
        keys_1Images[Staffs1[timer]].enabled = true;
        if (Application.platform == RuntimePlatform.Android) {
            //根据图片获取要显示的颜色和与之匹配的琴键
            int light = TestinglightColor(note_1Images[timer], clickKeys1[timer]);
            USBData.SetLightColor(light);
            USBData.SetLightBright(clickKeys1[timer]);
        }


    }

    public int TestinglightColor(Image note, int clickKey) {
        int light = 0;
        // The result depends only on the image's name: "b" gives 1, and any other name gives 0.
        if ("r".Equals(note.name)) {
            light = 0;
        }
        if ("b".Equals(note.name)) {
            light = 1;
        }
        return light;
    }


}
