/*
 * Drives a two-pass piano lesson that shows the next note and key image, and on Android lights the
 * matching keyboard LED, then waits for that key number or the Space key. timer is the current
 * step in clickKeys1 or clickKeys2, and part selects the pass. Each accepted press hides the
 * previous step and schedules SetPinaoKey to show the next one half a second later. After the
 * first pass, initTimer restarts at step 1 on the second staff. Once the notes pass a set x
 * position, a chain of DOTween tweens scrolls the staffs and line, played on each press and paused
 * after each new note appears.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class PinaoFlash : MonoBehaviour
{
    public static PinaoFlash _instance;
    private bool isFinish;
    private float x_position;
    private float playFlashPostion = 1100;
    private int timer = 1;
    private int part = 1;//第一遍弹奏时为1,第二遍弹奏的时候为2
    private bool isFlashPlaying;
    private bool isFirst = true;

    public Image note_1;
    public Image note_2;
    public Image keys_1;
    public GameObject Line;
    private Image _note;
    private Image _key;
    private int _clickKey;

    private Tweener image1;
    private Tweener image2;
    private Tweener line;

    Image[] note_1Images;
    Image[] note_2Images;
    Image[] keys_1Images;

    private bool isDown;

    /// <summary>
    /// Step-to-key-image indices for part 1; entry 0 is a placeholder so step numbers start at 1,
    /// matching the dictionaries built in Awake.
    /// </summary>
    private int[] keys = {
        0,4,4,6,8,12,12,11,12,11,10,9,9,9
    };

    private int[] key = {
        0,4,4,6,8,12,12,8,8,6,6,4
    };

    /// <summary>
    /// Key numbers the player must press at each step of part 1; clickKeys2 does the same for part
    /// 2.
    /// </summary>
    private int[] clickKeys1 = {
        0,32,32,36,39,44,44,43,44,43,41,39,39,39
    };

    private int[] clickKeys2 = {
        0,32,32,36,39,44,44,39,39,36,36,32
    };

    Dictionary<int, int> Staffs = new Dictionary<int, int>();
    Dictionary<int, int> Staff = new Dictionary<int, int>();

    void Awake()
    {
        _instance = this;
        // GetComponentsInChildren includes the Image on note_1 itself at index 0, so the per-note
        // child images start at index 1, in line with timer starting at 1.
        note_1Images = note_1.GetComponentsInChildren<Image>();
        note_2Images = note_2.GetComponentsInChildren<Image>();
        keys_1Images = keys_1.GetComponentsInChildren<Image>();

        for (int i = 1; i < keys.Length; i++)
        {
            Staffs.Add(i, keys[i]);
        }

        for (int i = 1; i < key.Length; i++)
        {
            Staff.Add(i, key[i]);
        }
    }

    void Start()
    {
        
        // _clickKey is still 0 here, so no step matches and only the timer == 1 branch runs,
        // showing the first note.
        perfectPinaoFlash(_clickKey);

    }

    void Update()
    {

    }

    public void perfectPinaoFlash(int clickKey)
    {
        // timer is 0 only after the second pass has finished, which stops all further lesson
        // handling.
        if (timer > 0)
        {
            ChangePianoTween(clickKey);

        }
    }


    void ChangePianoTween(int clickKey)
    {
        // part 3 matches neither branch, so nothing happens once the lesson is over.
        if (part == 1)
        {
            KeysFlash(note_1Images, keys_1Images, Staffs, clickKeys1, clickKey);
        } else if (part == 2)
        {
            KeysFlash(note_2Images, keys_1Images, Staff, clickKeys2, clickKey);
        }
    }

    void KeysFlash(Image[] note, Image[] keys, Dictionary<int, int> Staff, int[] clickKeys, int clickKey)
    {
        if (timer < clickKeys.Length)
        {
            Debuger.Log(timer);
            // For example, in part 1 at timer 1, pressing key 32 moves timer to 2; the next branch
            // then hides note 1 and key image 4, turns off LED 32, and schedules note 2 with key
            // image 4 and LED 32.
            if (clickKey == clickKeys[timer] || Input.GetKeyDown(KeyCode.Space))
            {
                Debuger.Log("按下了" + clickKeys[timer]);
                isDown = true;

                timer++;
            }
            // timer stays at 1 until the first correct press, so every call before then shows the
            // first step again.
            if (timer == 1)
            {
                note[timer].enabled = true;
                keys[Staff[timer]].enabled = true;
                if (Application.platform == RuntimePlatform.Android)
                {
                    USBData.SetLightBright(clickKeys[timer]);

                }

                isDown = false;

            } else if (timer > 1 && timer < note.Length && isDown)
            {

                x_position = note[timer].transform.position.x;
                note[timer - 1].enabled = false;
                keys[Staff[timer - 1]].enabled = false;

                if (Application.platform == RuntimePlatform.Android)
                {
                    USBData.SetLightOut(clickKeys[timer - 1]);

                }
                // Once the notes pass x 1100 the scroll tweens are created once, via isFirst.
                if (x_position > playFlashPostion && isFirst)
                {
                    Line.SetActive(true);
                    isFirst = false;
                    StartTween();
                    note_1Images[timer - 1].enabled = false;
                    keys_1Images[Staff[timer - 1]].enabled = false;
                }

                _note = note[timer];
                _key = keys[Staff[timer]];
                _clickKey = clickKeys[timer];
                // The next note appears half a second after the press, after the previous one has
                // already gone dark.
                Invoke("SetPinaoKey", 0.5f);
                // image1, image2 and line are null until StartTween runs, so they are played only
                // once the scroll has started.
                if (image1 != null) { image1.Play(); image2.Play(); line.Play(); }

                isDown = false;

            } else if (timer >= note.Length && isDown)
            {
                // A last note pressed before it was lit is lit now, so the delayed call does not
                // light it again after it is cleared below and the end of the lesson is seen.
                if (IsInvoking("SetPinaoKey"))
                {
                    CancelInvoke("SetPinaoKey");
                    SetPinaoKey();
                }
                note[timer - 1].enabled = false;
                keys[Staff[timer - 1]].enabled = false;
                if (Application.platform == RuntimePlatform.Android)
                {
                    USBData.SetLightOut(clickKeys[timer - 1]);

                }
                isDown = false;
                // After part 1 the tweens resume, and half a second later part 2 starts at step 1
                // with the second staff's images.
                if (part == 1)
                {
                    if (image1 != null) { image1.Play(); image2.Play(); line.Play(); }
                    part = 2;
                    Invoke("initTimer", 0.5f);

                }

                // isFinish is set by SetPinaoKey once note_2's last image is shown; resetting
                // timer to 0 then makes perfectPinaoFlash ignore every later call.
                if (part == 2 && isFinish)
                {
                    part = 3;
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
            USBData.SetLightBright(_clickKey);

        }

        if (note_2Images[note_2Images.Length - 1].enabled)
        {
            isFinish = true;
        }

        // In part 1 the scroll is paused again here, so it only moves during the half second after
        // each correct key.
        if (x_position > playFlashPostion && part == 1)
        {
            if (image1 != null) { image1.Pause(); image2.Pause(); line.Pause(); }
        }
    }


    void initTimer()
    {
        timer = 1;
        ChangePianoTween(timer);
    }

    /// <summary>
    /// Starts three chained stages, each OnComplete starting the next: note_1's fill goes 0.5, 0.2,
    /// 0 while note_2's goes 0.5, 0.8, 1 and Line moves to x 0, 220, 350, after which it is hidden;
    /// image1, image2 and line are replaced at each stage so Play and Pause act on the current one.
    /// </summary>
    public void StartTween()
    {
        image1 = note_1.DOFillAmount(0.5f, 2).SetEase(Ease.Linear).OnComplete(waitTween);
        image2 = note_2.DOFillAmount(0.5f, 2).SetEase(Ease.Linear);
        line = Line.transform.DOLocalMoveX(0f, 2f).SetEase(Ease.Linear);
    }

    public void waitTween()
    {
        image1 = note_1.DOFillAmount(0.2f, 1.2f).SetEase(Ease.Linear);
        image2 = note_2.DOFillAmount(0.8f, 1.2f).SetEase(Ease.Linear);
        line = Line.transform.DOLocalMoveX(220f, 1.2f).SetEase(Ease.Linear).OnComplete(endTween);
    }

    public void endTween()
    {
        image1 = note_1.DOFillAmount(0f, 0.6f).SetEase(Ease.Linear);
        image2 = note_2.DOFillAmount(1f, 0.6f).SetEase(Ease.Linear);
        line = Line.transform.DOLocalMoveX(350f, 0.6f).SetEase(Ease.Linear).OnComplete(setGameObjectAlpha);
    }

    public void setGameObjectAlpha()
    {
        Line.SetActive(false);
    }

    public void RefreshTime()
    {

    }
}
