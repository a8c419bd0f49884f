/*
 * Guides a player through a song on piano key images, one step at a time. Init stores, per step,
 * the key image index and the key value the player must press, then shows step 1. Each call to
 * perfectPinaoFlash with a pressed key checks it against the current step. A correct press
 * accepted after the cooldown advances the step and sends hit and progress messages; other
 * non-zero keys send a miss. It hides the previous note and key and shows the next after 0.5 s. On
 * Android the same steps also drive USBData light colour, brightness and switch-off. RefreshTime
 * restarts from step 1.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PinaoFlashOneSpectrum : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance wins.
    /// </summary>
    public static PinaoFlashOneSpectrum _instance;
    /// <summary>
    /// 音乐进度
    /// </summary>
    int MusicCount;
    /// <summary>
    /// 按钮次数
    /// </summary>
    private int ClickNum = 0;
    /// <summary>
    /// 闪烁是否结束
    /// </summary>
    bool isFinish = false;
    /// <summary>
    /// Counts up to coolTime in Update and is clamped there, so the exact equality test in
    /// KeysFlash succeeds once 0.5 s have passed since the last accepted press, or since the
    /// component started.
    /// </summary>
    private float fireTime;
    private float coolTime = 0.5f;
    /// <summary>
    /// 钢琴计时器
    /// </summary>
    int timer = 1;
    /// <summary>
    /// 钢琴音符盘————闪图
    /// </summary>
    public Image note_1; 
    public Image keys_1;
    /// <summary>
    /// 当前音符（缓存）
    /// </summary>
    private Image _note;
    /// <summary>
    /// 当前琴键（缓存）
    /// </summary>
    private Image _key;
    /// <summary>
    /// 改变的颜色（缓存）
    /// </summary>
    private int _clickKey;
    /// <summary>
    /// 钢琴音符所有图片
    /// </summary>
    private Image[] note_1Images;
    /// <summary>
    /// 钢琴琴键上所有闪图
    /// </summary>
    private Image[] keys_1Images;

    /// <summary>
    /// 按下切换
    /// </summary>
    bool isDown = false;

    /// <summary>
    /// Keyed by step number from 1. Staffs2 is declared but never filled.
    /// </summary>
    Dictionary<int, int> Staffs1 = new Dictionary<int, int>();
    Dictionary<int, int> Staffs2 = new Dictionary<int, int>();
    private int[] keys;
    private int[] clickKeys1;

    void Awake()
    {
        _instance = this;
        // GetComponentsInChildren also returns the Image on note_1 itself, first, when it has one.
        // That is why steps are counted from index 1.
        note_1Images = note_1.GetComponentsInChildren<Image>();
        keys_1Images = keys_1.GetComponentsInChildren<Image>();
        // The number of steps excludes index 0. For example, 13 images give 12 steps, and
        // ScheduleNumber divides by this.
        MusicCount = note_1Images.Length - 1;
    }

    /// <summary>
    /// 初始化钢琴闪烁
    /// </summary>
    /// <param name="key_1"> 所有键值 </param>
    /// <param name="clickKeys_1"> 钢琴显示颜色 </param>
    public void Init(int[] key_1, int[] clickKeys_1)
    {
        keys = key_1;
        clickKeys1 = clickKeys_1;
        // Starts at 1 to match the image arrays. Staffs1 maps a step to an index in keys_1Images.
        // Add throws if Init runs twice on the same instance.
        for (int i = 1; i < keys.Length; i++)
        {
            Staffs1.Add(i, keys[i]);
        }
        // _clickKey is still 0 here, so the press check records nothing, and with timer at 1 the
        // call just shows the first note and key.
        perfectPinaoFlash(_clickKey);
    }

    void Start()
    {
    }

    void Update()
    {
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
    /// 改变颜色
    /// </summary>
    public void perfectPinaoFlash(int clickKey)
    {
        // timer is set to 0 after the last step, which blocks all further input until RefreshTime
        // or initTimer sets it back to 1.
        if (timer > 0)
        {
            ChangePianoTween(clickKey);
        }
    }

    private void ChangePianoTween(int clickKey)
    {
        KeysFlash(note_1Images, keys_1Images, Staffs1, clickKeys1, clickKey);
    }

    void KeysFlash(Image[] note, Image[] keys, Dictionary<int, int> Staff, int[] clickKeys, int clickKey)
    {
        // timer is the current step. It indexes clickKeys, the note images and Staffs1 together,
        // so all three must cover the same steps.
        if (timer < clickKeys.Length)
        {
            // A matching key is accepted only once the cooldown has fully elapsed. A match pressed
            // too early sends no message at all, while any other non-zero key sends a miss (2,
            // "0").
            if (clickKey == clickKeys[timer] && fireTime == coolTime)
            {
                fireTime = 0; isDown = true; timer++; ClickNum++;
                StudentClient.sendMes(2, "1");
                float clickNum = ScheduleNumber();
                StudentClient.sendMes(3, clickNum.ToString());

            }
            else if (clickKey != 0)
            {
                StudentClient.sendMes(2, "0");
            }
                

            // Step 1 has no previous note to hide, so it is shown immediately.
            if (timer == 1)
            {
                note[timer].enabled = true;
                keys[Staff[timer]].enabled = true;
                _note = note[timer];
                if (Application.platform == RuntimePlatform.Android)
                {
                    int color = TestinglightColor(note[timer], clickKeys[timer]);
                    USBData.SetLightColor(color);
                    USBData.SetLightBright(clickKeys[timer]);
                }


                isDown = false;
            }
            else if (timer > 1 && timer < note.Length && isDown)
            {
                // Reached only after an accepted press (isDown). The previous step's note and key
                // are hidden, and the new step is cached for SetPinaoKey.
                note[timer - 1].enabled = false;
                keys[Staff[timer - 1]].enabled = false;

                if (Application.platform == RuntimePlatform.Android)
                {
                    USBData.SetLightOut(clickKeys[timer - 1]);
                }
                _note = note[timer];
                _key = keys[Staff[timer]];
                _clickKey = clickKeys[timer];

                // The 0.5 s delay equals coolTime, so the next note appears at the same moment the
                // next press can be accepted.
                Invoke("SetPinaoKey", 0.5f);
                isDown = false;
            }
            else if (timer >= note.Length && isDown)
            {
                // Past the last image there is nothing to show, so only the previous step is
                // cleared.
                note[timer - 1].enabled = false;
                keys[Staff[timer - 1]].enabled = false;

                if (Application.platform == RuntimePlatform.Android)
                {
                    USBData.SetLightOut(clickKeys[timer - 1]);
                }
                isDown = false;
                // isFinish is set by SetPinaoKey once the last note image has been shown. Setting
                // timer to 0 then stops the sequence through the guard in perfectPinaoFlash.
                if (isFinish)
                {
                    timer = 0;
                }
            }
        }
    }

    void Finished()
    {
        Destroy(gameObject);
    }

    void SetPinaoKey()
    {
        _note.enabled = true;
        _key.enabled = true;
        if (Application.platform == RuntimePlatform.Android)
        {
            int color = TestinglightColor(_note, _clickKey);
            USBData.SetLightColor(color);
            USBData.SetLightBright(_clickKey);

        }

        // The last note image being enabled means the final step is now on screen.
        if (note_1Images[note_1Images.Length - 1].enabled)
        {
            isFinish = true;
        }

    }
    void initTimer()
    {
        // Restarts from step 1 and shows it without counting a press. ClickNum and isFinish are
        // left as they were.
        timer = 1;
        ChangePianoTween(0);
    }

    public float ScheduleNumber()
    {
        // Progress as a fraction of steps. For example, 3 accepted presses of 12 steps give 0.25.
        return ClickNum * 1f / MusicCount;
    }

    public void RefreshTime()
    {
        // Past step 1, the cached _note, _key and _clickKey belong to the step on screen, so they
        // are turned off before the reset.
        if (timer > 1)
        {
            _note.enabled = false;
            _key.enabled = false;
            if (Application.platform == RuntimePlatform.Android)
            {
                USBData.SetLightOut(_clickKey);
            }

        }

        // fireTime and isFinish are not touched here, so the cooldown and the finished flag carry
        // over into the restart.
        timer = 1;
        _clickKey = 0;
        ClickNum = 0;
        note_1Images[timer].enabled = true;
        keys_1Images[Staffs1[timer]].enabled = true;
        if (Application.platform == RuntimePlatform.Android)
        {
            int color = TestinglightColor(note_1Images[timer], clickKeys1[timer]);
            USBData.SetLightColor(color);
            USBData.SetLightBright(clickKeys1[timer]);
        }


    }

    public int TestinglightColor(Image note, int clickKey)
    {
        int color = 0;
        // Returns 1 only for an image named "b", and 0 for "r" or any other name.
        if ("r".Equals(note.name))
        {
            color = 0;
        }
        if ("b".Equals(note.name))
        {
            color = 1;
        }
        return color;
    }
}
