/*
 * Steps a player through four cards of note images, where each note has an expected key code and a
 * highlighted image in one shared key row. Init loads the per-card key tables and shows the first
 * note. Each later call to perfectPinaoFlash with a key goes through ChangePianoTween to KeysFlash
 * for the current card: the key is checked, the result and progress are reported through
 * StudentClient, the old note is hidden and the next one appears half a second later through
 * SetPinaoKey. Once a note lies past local x 70, a DOTween chain (StartTween, waitTween, endTween,
 * setGameObjectAlpha) wipes the current card into the next while a guide line moves across; these
 * tweens are played on each accepted press, paused when the next note appears, and run to the end
 * after a card's last note. The shared counters part and timer pick the card and the note, on
 * Android each shown or hidden note also sets or clears a light through USBData, and RefreshTime
 * puts everything back to the first note of card 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class PinaoFlashFourSpectrum : MonoBehaviour
{
    #region Property

    /// <summary>
    /// 实例
    /// </summary>
    public static PinaoFlashFourSpectrum _instance;

    /// <summary>
    /// 音符个数
    /// </summary>
    private int MusicCount;

    /// <summary>
    /// 已点击音符个数
    /// </summary>
    private int ClickNum;

    /// <summary>
    ///是否playflash是否结束
    /// </summary>
    private bool isFinish = false;

    /// <summary>
    ///点击冷却时间
    /// </summary>
    private float coolTime = 0.5f;
    
    /// <summary>
    ///距上次点击的时间
    /// </summary>
    private float fireTime;
    
    /// <summary>
    /// 线
    /// </summary>
    public GameObject Line;

    /// <summary>
    /// The current card's fill tween, the next card's fill tween and the Line's x move. StartTween,
    /// waitTween and endTween each replace all three, and they stay null until StartTween first
    /// runs, which is why every Play and Pause checks image1.
    /// </summary>
    private DG.Tweening.Tweener image1;
    private DG.Tweening.Tweener image2;
    private DG.Tweening.Tweener line;

    /// <summary>
    /// 文字每个阶段的当前位置
    /// </summary>
    private float x_position;

    /// <summary>
    /// 每个阶段的开始位置
    /// </summary>
    private Vector3 LinePostion;

    /// <summary>
    /// 数组---card1
    /// </summary>
    public Image note_1;

    /// <summary>
    /// 数组---card2
    /// </summary>
    public Image note_2;

    /// <summary>
    /// 数组---card3
    /// </summary>
    public Image note_3;

    /// <summary>
    /// 数组---card4
    /// </summary>
    public Image note_4;

    /// <summary>
    /// 数组---文字琴键
    /// </summary>
    public Image keys_1;

    /// <summary>
    /// 是否初次执行
    /// </summary>
    private int part = 1;

    /// <summary>
    /// 是否中身初次执行
    /// </summary>
    private bool isFirst = true;

    /// <summary>
    /// 引导线出现的位置
    /// </summary>
    private float playFlashPostion = 70;

    /// <summary>
    /// 循环阶段
    /// </summary>
    private int timer = 1;

    /// <summary>
    /// 谱面动画
    /// </summary>
    private Image _note;

    /// <summary>
    /// 字母琴键动画
    /// </summary>
    private Image _key;

    /// <summary>
    /// 字母按键
    /// </summary>
    private int _clickKey = 0;

    /// <summary>
    /// 谱面(card1) 获取字表Image子类个数
    /// </summary>
    private Image[] note_1Images;

    /// <summary>
    /// 谱面(card2) 获取字表Image子类个数
    /// </summary>
    private Image[] note_2Images;

    /// <summary>
    /// 谱面(card3) 获取字表Image子类个数
    /// </summary>
    private Image[] note_3Images;

    /// <summary>
    /// 谱面(card4) 获取字表Image子类个数
    /// </summary>
    private Image[] note_4Images;

    /// <summary>
    /// 字母琴键
    /// </summary>
    private Image[] keys_1Images;

    /// <summary>
    /// 字母琴键池
    /// </summary>
    private Dictionary<int, int> Staffs1 = new Dictionary<int, int>();
    /// <summary>
    /// Staffs2 to Staffs4 map a note index on cards 2 to 4 to an index into keys_1Images, as
    /// Staffs1 does for card 1.
    /// </summary>
    private Dictionary<int, int> Staffs2 = new Dictionary<int, int>();
    private Dictionary<int, int> Staffs3 = new Dictionary<int, int>();
    private Dictionary<int, int> Staffs4 = new Dictionary<int, int>();

    /// <summary>
    /// 是否点击
    /// </summary>
    bool isDown = false;

    /// <summary>
    /// 一谱面(card1)按键值
    /// </summary>
    int[] keys1;

    /// <summary>
    /// 二谱面(card2)按键值
    /// </summary>
    int[] keys2;

    /// <summary>
    /// 三谱面(card3)按键值
    /// </summary>
    int[] keys3;

    /// <summary>
    /// 四谱面(card4)按键值
    /// </summary>
    int[] keys4;

    /// <summary>
    /// 一谱面(card1)字母按键
    /// </summary>
    int[] clickKeys1;

    /// <summary>
    /// 二谱面(card2)字母按键
    /// </summary>
    int[] clickKeys2;

    /// <summary>
    /// 三谱面(card3)字母按键
    /// </summary>
    int[] clickKeys3;

    /// <summary>
    /// 四谱面(card4)字母按键
    /// </summary>
    int[] clickKeys4;

    #endregion


    void Awake()
    {
        // If a second instance runs Awake, it overwrites this static handle.
        _instance = this;
        // GetComponentsInChildren also returns the card's own Image, so index 0 of each array is
        // the card and the notes start at index 1.
        note_1Images = note_1.GetComponentsInChildren<Image>();
        note_2Images = note_2.GetComponentsInChildren<Image>();
        note_3Images = note_3.GetComponentsInChildren<Image>();
        note_4Images = note_4.GetComponentsInChildren<Image>();
        keys_1Images = keys_1.GetComponentsInChildren<Image>();
        LinePostion = Line.transform.localPosition;
        // The minus 4 drops the four card Images. Example: four cards with 8 notes each give
        // arrays of length 9, so MusicCount = 36 - 4 = 32.
        MusicCount = note_1Images.Length + note_2Images.Length + note_3Images.Length + note_4Images.Length - 4;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(int[] key_1, int[] key_2
        , int[] key_3, int[] key_4
        , int[] clickKeys_1, int[] clickKeys_2
        , int[] clickKeys_3, int[] clickKeys_4)
    {
        keys1 = key_1;
        keys2 = key_2;
        keys3 = key_3;
        keys4 = key_4;
        clickKeys1 = clickKeys_1;
        clickKeys2 = clickKeys_2;
        clickKeys3 = clickKeys_3;
        clickKeys4 = clickKeys_4;

        //将字母琴键对象池创建出来
        for (int i = 1; i < keys1.Length; i++)
        {
            // Keys start at 1 because index 0 of each array lines up with the card's own Image,
            // which is not a note. A repeated call to Init adds the same keys again and
            // Dictionary.Add throws.
            Staffs1.Add(i, keys1[i]);
        }
        for (int i = 1; i < keys2.Length; i++)
        {
            Staffs2.Add(i, keys2[i]);
        }
        for (int i = 1; i < keys3.Length; i++)
        {
            Staffs3.Add(i, keys3[i]);
        }
        for (int i = 1; i < keys4.Length; i++)
        {
            Staffs4.Add(i, keys4[i]);
        }

        // _clickKey is still 0 here, so unless clickKeys1[1] is 0, no press is counted and only
        // card 1's first note and key are shown.
        perfectPinaoFlash(_clickKey);
    }
    void Start()
    {

    }
    void Update()
    {

        // fireTime counts up to coolTime (0.5 s) and is clamped there, because KeysFlash accepts a
        // press only when fireTime equals coolTime exactly; without the clamp it would overshoot
        // and never match. It starts at 0, so nothing is accepted in the first half second.
        if (fireTime < coolTime)
        {
            fireTime += Time.deltaTime;
        }
        if (fireTime > coolTime)
        {
            fireTime = coolTime;
        }
    }

    /// <summary>
    /// 执行播放谱面执行方法
    /// </summary>
    public void perfectPinaoFlash(int clickKey)
    {
        // timer is 0 only after card 4 is finished, which turns further calls into no-ops until
        // RefreshTime.
        if (timer > 0)
        {
            ChangePianoTween(clickKey);
        }
    }

    /// <summary>
    /// 播放key句切换
    /// </summary>
    private void ChangePianoTween(int clickKey)
    {
        // part 5, set when card 4 ends, matches no branch, so nothing happens.
        if (part == 1)
        {            
            KeysFlash(note_1Images, keys_1Images, Staffs1, clickKeys1, clickKey);
        }
        else if (part == 2)
        {
            KeysFlash(note_2Images, keys_1Images, Staffs2, clickKeys2,clickKey);
        }
        else if (part == 3)
        {
            KeysFlash(note_3Images, keys_1Images, Staffs3, clickKeys3, clickKey);
        }
        else if (part == 4)
        {
            KeysFlash(note_4Images, keys_1Images, Staffs4, clickKeys4, clickKey);
        }
    }

    /// <summary>
    /// 字母琴键点亮与判断
    /// </summary>
    /// <param name="note"></param>
    /// <param name="keys"></param>
    /// <param name="Staff"></param>
    private void KeysFlash(Image[] note, Image[] keys, Dictionary<int, int> Staff, int[] clickKeys, int clickKey)
    {
        // Guards the clickKeys[timer] read; once timer is past the last index, key presses on this
        // card are ignored.
        if (timer < clickKeys.Length)
        {

            // A press counts only when it equals the key expected for the current note and the
            // cooldown is full; it then restarts the cooldown, moves timer to the next note and
            // sends the new progress. Any other nonzero key, including the expected key during the
            // cooldown, is reported as "0"; 0 itself reports nothing.
            if (clickKey == clickKeys[timer] && fireTime == coolTime)
            {
                fireTime = 0f;
                isDown = true;
                timer = timer + 1;
                ClickNum = ClickNum + 1;
                StudentClient.sendMes(2,"1");
                // Example: the 8th accepted press out of 32 notes sends 0.25.
                float schedule = ScheduleNumber();
                StudentClient.sendMes(3,schedule.ToString());
            }
            else if (clickKey != 0) {
                StudentClient.sendMes(2,"0");
            }

            // timer is still 1 only when no press was accepted, so this shows the card's first
            // note and key at once, with no delay; Init, Flash and initTimer reveal a new card
            // this way.
            if (timer == 1)
            {
                note[timer].enabled = true;
                keys[Staff[timer]].enabled = true;
                _note = note[timer];

                if (Application.platform == RuntimePlatform.Android)
                {                   

                    int lightColor = TestinglightColor(note[timer], clickKeys[timer]);
                    USBData.SetLightColor(lightColor);
                    USBData.SetLightBright(clickKeys[timer]);
                    
                }

                isDown = false;
            }
           
            else if (timer > 1 && timer < note.Length && isDown)
            {
                // The next note's local x decides whether the card wipe has begun.
                x_position = note[timer].transform.localPosition.x;

                note[timer - 1].enabled = false;
                    keys[Staff[timer - 1]].enabled = false;

                if (Application.platform == RuntimePlatform.Android)
                {
                    USBData.SetLightOut(clickKeys[timer-1]);
                }

                    // The guide line and its tweens start only once per card, the first time a
                    // note lies past playFlashPostion. isFirst is reset per card in Flash and
                    // initTimer.
                    if (x_position > playFlashPostion && isFirst)
                    {
                    Line.SetActive(true);
                    

                    isFirst = false;
                        StartTween();
                        note_1Images[timer - 1].enabled = false;
                        keys_1Images[Staff[timer - 1]].enabled = false;
                    }
                // Kept in fields because SetPinaoKey is run through Invoke by name and cannot take
                // arguments.
                _note = note[timer];
                        _key = keys[Staff[timer]];

                ////字母按键
                _clickKey = clickKeys[timer];

                Invoke("SetPinaoKey", .5f);
                // The tweens play only once StartTween has made them (image1 is null before).
                if (x_position > playFlashPostion)
                {
                    if (image1 != null) { image1.Play(); image2.Play(); line.Play(); }
                }


                isDown = false;
            }
            else if (timer >= note.Length && isDown)
            {
                note[timer - 1].enabled = false;
                    keys[Staff[timer - 1]].enabled = false;

                if (Application.platform == RuntimePlatform.Android)
                {
                    USBData.SetLightOut(clickKeys[timer-1]);
                }
                isDown = false;
                if (part==1)
                {
                    if (image1 != null) { image1.Play(); image2.Play(); line.Play(); }
                }
                if (part == 2)
                {
                    if (image1 != null) { image1.Play(); image2.Play(); line.Play(); }
                }
              
                if (part == 3)
                {
                    if (image1 != null) { image1.Play(); image2.Play(); line.Play(); }
                }

                // isFinish is set by SetPinaoKey once card 4's last note is shown, so this holds
                // on the press that clears that note.
                if ((part == 4) && isFinish)
                {
                    // Setting part to 5 and timer to 0 stops perfectPinaoFlash from doing
                    // anything further until RefreshTime resets them.
                    part = 5;
                    timer = 0;
                }
            }
        }
    }

    /// <summary>
    /// 动画播放完成后删除
    /// </summary>
    private void Finished()
    {
        // Destroys the whole GameObject, this component with it.
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 字母出现
    /// </summary>
    private void SetPinaoKey()
    {
        // Shows the note and key that KeysFlash stored 0.5 s earlier.
        _note.enabled = true;
        _key.enabled = true;

        if (Application.platform == RuntimePlatform.Android)
        {
            int lightColor = TestinglightColor(_note, _clickKey);
            USBData.SetLightColor(lightColor);
            USBData.SetLightBright(_clickKey);
        }

        // Card 4's last note Image being enabled marks the run as finished, and KeysFlash checks
        // this on the next accepted press.
        if (note_4Images[note_4Images.Length - 1].enabled)
        {
            isFinish = true;
        }

        // For cards 1 to 3, the wipe stops here until the next accepted press plays it again.
        if (x_position > playFlashPostion && part < 4)
        {
            if (image1 != null) { image1.Pause(); image2.Pause(); line.Pause(); }
        }


    }

    /// <summary>
    /// 播放结束还原状态
    /// </summary>
    private void initTimer()
    {
        // Moves straight to the next card without the tween chain. isFirst is reset while part is
        // still below 4, before the increment, and the new card's first note is shown with key 0.
        if (part < 4)
        {
            isFirst = true;
        }
        Line.transform.localPosition = LinePostion;
        part = part + 1;
        timer = 1;
        ChangePianoTween(0);
    }

    /// <summary>
    /// 引导画笔出现
    /// </summary>
    public void StartTween()
    {
        // First stage of the wipe: over 1.5 s, the current and next card fills both move to 0.5
        // and the Line slides to local x 0, and its completion calls waitTween. Only parts 1 to 3
        // have a next card, so part 4 makes no tweens.
        if (part == 1)
        {
            ////第一组动画
            image1 = DOTween.To(() => note_1.fillAmount, x => note_1.fillAmount = x, 0.5f, 1.5f).SetEase(Ease.Linear);
            image2 = DOTween.To(() => note_2.fillAmount, x => note_2.fillAmount = x, 0.5f, 1.5f).SetEase(Ease.Linear);
            line = Line.transform.DOLocalMoveX(0, 1.5f).OnComplete(waitTween).SetEase(Ease.Linear);
        }
        if (part == 2)
        {
            ////第二组动画
            image1 = DOTween.To(() => note_2.fillAmount, x => note_2.fillAmount = x, 0.5f, 1.5f).SetEase(Ease.Linear);
            image2 = DOTween.To(() => note_3.fillAmount, x => note_3.fillAmount = x, 0.5f, 1.5f).SetEase(Ease.Linear);
            line = Line.transform.DOLocalMoveX(0, 1.5f).OnComplete(waitTween).SetEase(Ease.Linear);
        }
        if (part == 3)
        {
            ////第三组动画
            image1 = DOTween.To(() => note_3.fillAmount, x => note_3.fillAmount = x, 0.5f, 1.5f).SetEase(Ease.Linear);
            image2 = DOTween.To(() => note_4.fillAmount, x => note_4.fillAmount = x, 0.5f, 1.5f).SetEase(Ease.Linear);
            line = Line.transform.DOLocalMoveX(0, 1.5f).OnComplete(waitTween).SetEase(Ease.Linear);
        }
    }

    /// <summary>
    /// 提示线向右移动
    /// </summary>
    public void waitTween()
    {
        // Second stage, 0.8 s: the current card goes to 0.2, the next to 0.8 and the Line to x
        // 220, then endTween. part is read when the previous tween completes, so it must not
        // change while the chain runs.
        if (part == 1)
        {
            ////第一阶段动画
            image1 = DOTween.To(() => note_1.fillAmount, x => note_1.fillAmount = x, 0.2f, .8f).SetEase(Ease.Linear);
            image2 = DOTween.To(() => note_2.fillAmount, x => note_2.fillAmount = x, 0.8f, .8f).SetEase(Ease.Linear);
            line = Line.transform.DOLocalMoveX(220, 0.8f).OnComplete(endTween).SetEase(Ease.Linear);
        }
        if (part == 2)
        {
            ////第二阶段动画
            image1 = DOTween.To(() => note_2.fillAmount, x => note_2.fillAmount = x, 0.2f, .8f).SetEase(Ease.Linear);
            image2 = DOTween.To(() => note_3.fillAmount, x => note_3.fillAmount = x, 0.8f, .8f).SetEase(Ease.Linear);
            line = Line.transform.DOLocalMoveX(220, 0.8f).OnComplete(endTween).SetEase(Ease.Linear);
        }

        if (part == 3)
        {
            ////第三阶段动画
            image1 = DOTween.To(() => note_3.fillAmount, x => note_3.fillAmount = x, 0.2f, .8f).SetEase(Ease.Linear);
            image2 = DOTween.To(() => note_4.fillAmount, x => note_4.fillAmount = x, 0.8f, .8f).SetEase(Ease.Linear);
            line = Line.transform.DOLocalMoveX(220, 0.8f).OnComplete(endTween).SetEase(Ease.Linear);
        }
    }

    /// <summary>
    /// 拖线结束
    /// </summary>
    public void endTween()
    {
        // Last stage, 0.6 s: the current card's fill reaches 0 and the next card's reaches 1, the
        // Line reaches x 400, then setGameObjectAlpha.
        if (part == 1)
        {
            ////第一阶段动画
            image1 = DOTween.To(() => note_1.fillAmount, x => note_1.fillAmount = x, 0f, .6f).SetEase(Ease.Linear);
            image2 = DOTween.To(() => note_2.fillAmount, x => note_2.fillAmount = x, 1, .6f).SetEase(Ease.Linear);
            line = Line.transform.DOLocalMoveX(400, 0.6f).OnComplete(setGameObjectAlpha).SetEase(Ease.Linear);
        }
        if (part == 2)
        {
            ////第二阶段动画
            image1 = DOTween.To(() => note_2.fillAmount, x => note_2.fillAmount = x, 0f, .6f).SetEase(Ease.Linear);
            image2 = DOTween.To(() => note_3.fillAmount, x => note_3.fillAmount = x, 1, .6f).SetEase(Ease.Linear);
            line = Line.transform.DOLocalMoveX(400, 0.6f).OnComplete(setGameObjectAlpha).SetEase(Ease.Linear);
        }

        if (part == 3)
        {
            ////第三阶段动画
            image1 = DOTween.To(() => note_3.fillAmount, x => note_3.fillAmount = x, 0f, .6f).SetEase(Ease.Linear);
            image2 = DOTween.To(() => note_4.fillAmount, x => note_4.fillAmount = x, 1, .6f).SetEase(Ease.Linear);
            line = Line.transform.DOLocalMoveX(400, 0.6f).OnComplete(setGameObjectAlpha).SetEase(Ease.Linear);
        }
    }

    /// <summary>
    /// 动画结束
    /// </summary>
    public void setGameObjectAlpha()
    {
        // Hides the Line and advances part. Cards 2 and 3 switch to a right fill origin as they
        // become current, and RefreshTime sets them back to left. Both ifs call Flash, so parts 2
        // to 4 all show their first note.
        Line.SetActive(false);
        part = part + 1;
        if (part < 4)
        {
            if (part == 2)
            {
                note_2.fillOrigin = (int)Image.OriginHorizontal.Right;
            }
            if (part == 3)
            {
                note_3.fillOrigin = (int)Image.OriginHorizontal.Right;
            }
            Flash();
        }
        if (part == 4)
        {
            Flash();
        }

    }

    /// <summary>
    /// 每次初始化
    /// </summary>
    private void Flash()
    {
        // Cards 2 and 3 re-arm the guide line and put it back at its start. Card 4 has no card
        // after it, so isFirst stays false there and StartTween is never reached.
        if (part < 4)
        {
            isFirst = true;
            Line.transform.localPosition = LinePostion;
        }
        // 0 is no key: this shows the card's first note without counting a press.
        timer = 1;
        ChangePianoTween(0);
    }


    #region 灯光颜色处理方法
    /// <summary>
    /// Maps a note Image's name to a colour code: "r" gives 0, "b" gives 1, and any other name
    /// gives 0.
    /// </summary>
    public int TestinglightColor(Image note, int clickKey)
    {
        int lightColor = 0;
        if("r".Equals(note.name))
        {
            lightColor = 0;
        }
        if("b".Equals(note.name))
        {
            lightColor = 1;
        }
        return lightColor;
    }
    #endregion

    #region 进度条记录
    /// <summary>
    /// The share of notes accepted so far across all four cards. This is float division, so a
    /// MusicCount of 0 gives Infinity or NaN instead of throwing.
    /// </summary>
    public float ScheduleNumber()
    {
        return (float)ClickNum / (float)MusicCount;
    }
    #endregion

    /// <summary>
    /// 刷新时间记录
    /// </summary>
    public void RefreshTime()
    {
        // a note still waiting to light would light again after the reset
        CancelInvoke("SetPinaoKey");

        // timer above 1 means a later note is current, either shown or held in _note and _key, so
        // it and its light are turned off.
        if (timer > 1)
        {
            _note.enabled = false;
            _key.enabled = false;

            if (Application.platform == RuntimePlatform.Android)
            {
                USBData.SetLightOut(_clickKey);
            }

        }
        // At timer 1 on cards 2 to 4, the card's first note is the one showing. On card 1 it is
        // turned back on below anyway.
        if (timer == 1)
        {
            if (part ==2)
            {

                note_2Images[timer].enabled = false;
                keys_1Images[Staffs2[timer]].enabled = false;
                if (Application.platform == RuntimePlatform.Android)
                {

                    USBData.SetLightOut(clickKeys2[timer]);
                }
            }
            if (part == 3)
            {

                note_3Images[timer].enabled = false;
                keys_1Images[Staffs3[timer]].enabled = false;
                if (Application.platform == RuntimePlatform.Android)
                {

                    USBData.SetLightOut(clickKeys3[timer]);
                }
            }
            if (part == 4)
            {

                note_4Images[timer].enabled = false;
                keys_1Images[Staffs4[timer]].enabled = false;
                if (Application.platform == RuntimePlatform.Android)
                {

                    USBData.SetLightOut(clickKeys4[timer]);
                }
            }

        }

        // The tweens are paused only once StartTween has made them.
        if (image1 != null) { image1.Pause(); image2.Pause(); line.Pause(); }
        // Undoes any part-done wipe: card 1 full, cards 2 to 4 empty, origins restored. The
        // counters are then reset and card 1's first note and light are shown, as after Init.
        note_1.fillAmount = 1;
        note_1.fillOrigin = (int)Image.OriginHorizontal.Right;
        note_2.fillAmount = 0;
        note_2.fillOrigin = (int)Image.OriginHorizontal.Left;
        note_3.fillAmount = 0;
        note_3.fillOrigin = (int)Image.OriginHorizontal.Left;
        note_4.fillAmount = 0;
        note_4.fillOrigin = (int)Image.OriginHorizontal.Left;
        Line.SetActive(false);
        Line.transform.localPosition = LinePostion;
        isFirst = true;
        part = 1;
        timer = 1;
        _clickKey = 0;
        x_position = 0;
        ClickNum = 0;
        note_1Images[timer].enabled = true;
        keys_1Images[Staffs1[timer]].enabled = true;
        if (Application.platform == RuntimePlatform.Android)
        {
            int lightColor = TestinglightColor(note_1Images[timer], clickKeys1[timer]);
            USBData.SetLightColor(lightColor);
            USBData.SetLightBright(clickKeys1[timer]);
        }
    }
}
