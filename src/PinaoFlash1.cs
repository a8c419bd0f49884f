/*
 * Plays a two-part piano hint sequence from a 0.02 s poll. Each poll, ChangePianoTween passes the
 * current part's note images, key table and expected keys to KeysFlash, which moves on only when
 * Manager._instance.ClickDown matches the expected key and the 0.5 s cooldown in fireTime has run
 * out. An accepted press hides the current note and key highlight, and 0.5 s later SetPinaoKey
 * shows the next pair and increments timer. The first time a note lies past x 500, a chain of
 * DOTween stages moves a hint line and trades fill between note_1 and note_2; SetPinaoKey pauses
 * that chain and each press resumes it. When part 1 ends, part becomes 2 and timer returns to 1.
 * Once the last part-2 note image is enabled, the end of part 2 schedules the object's
 * destruction.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Polled every 0.02 s; plays the first hand part (part 1), then the second (part 2), then
/// destroys itself.
/// </summary>
public class PinaoFlash1 : MonoBehaviour {
    /// <summary>
    /// Set by Update once the last part-2 note image is enabled; the end of part 2 only schedules
    /// destruction after this is true.
    /// </summary>
    private bool isFinish;
    /// <summary>
    /// Minimum time between accepted presses. Update raises fireTime toward this value and clamps
    /// it to exactly 0.5, which is what lets KeysFlash compare the two with ==.
    /// </summary>
    private float coolTime = 0.5f;
    private float fireTime;

    public GameObject Line;



    private Tweener image1;
    private Tweener image2;
    private Tweener line;

    public Image note_1;
    public Image note_2;
    public Image keys_1;
    private Image _note;
    private Image _key;



    private Image[] note_1Images;
    private Image[] note_2Images;
    private Image[] keys_1Images;
    private bool isDown;
    /// <summary>
    /// Chooses which note array and key table ChangePianoTween passes to KeysFlash: 1 for the first
    /// part, 2 for the second.
    /// </summary>
    private int part = 1;
    /// <summary>
    /// Lets the hint tween chain start at most once, the first time a note beyond playFlashPostion
    /// is reached.
    /// </summary>
    private bool isFirst = true;
    private bool isFlashPlaying;
    /// <summary>
    /// Compared with the world-space x of the next note to show.
    /// </summary>
    private float playFlashPostion = 500;


    private float x_position;
    /// <summary>
    /// Current note index; starts at 1 because element 0 of each image array is the container's own
    /// Image.
    /// </summary>
    int timer =1;

    /// <summary>
    /// Maps note index i to keys[i], an index into keys_1Images; entries start at 1 to match timer.
    /// </summary>
    Dictionary<int, int> Staffs = new Dictionary<int, int>(); //四分音符的

    Dictionary<int, int> Staff = new Dictionary<int, int>(); //八分音符的

    // keys[0]作用就是为了join让判断符合规范 
    private int[] keys = {0, 4, 4, 6, 8, 12, 12, 11, 12, 11, 10,9,9,9 };
    private int[] key = { 0, 4, 4, 6, 8, 12, 12, 8, 8, 6, 6,4   };
    /// <summary>
    /// Expected key per note index for part 1; KeysFlash and SetPinaoKey read it at timer, and on
    /// Android the same value picks the light to switch.
    /// </summary>
    private int[] ShouldClickKey01 = { 0,32,32,36,39,44,44,43,44,43,41,39 ,39 ,39};
    private int[] ShouldClickKey02 = {0, 32, 32, 36, 39, 44, 44, 39, 39, 36, 36, 32 };





    void Start() {

        // GetComponentsInChildren also returns the Image on note_1 itself as element 0, so
        // playable notes start at index 1.
        note_1Images = note_1.GetComponentsInChildren<Image>();
        note_2Images = note_2.GetComponentsInChildren<Image>();
        keys_1Images = keys_1.GetComponentsInChildren<Image>();



        for (int i = 1; i < keys.Length; i++) {
            Staffs.Add(i, keys[i]);
        }
        for (int i = 1; i < key.Length; i++) {
            Staff.Add(i, key[i]);
        }
        // Polls every 0.02 s regardless of frame rate; KeysFlash does nothing until a matching key
        // arrives after the cooldown.
        InvokeRepeating("ChangePianoTween", 0f, 0.02f);
    }

    private void Update() {
        if (fireTime < coolTime) {
            fireTime += Time.deltaTime;
          
        }
        if (fireTime > coolTime) {
            fireTime = coolTime;
        }
        // Length - 1 is the last note of part 2; once it is visible the sequence may finish.
        if (note_2Images[note_2Images.Length - 1].enabled ) {
            isFinish = true;
        }

       
    }

    /// <summary>
    /// 响应键盘高亮事件 
    /// </summary>
    void ChangePianoTween() {
        Debuger.Log("动画更新");
        if (part == 1) {
            KeysFlash(note_1Images, keys_1Images, Staffs, ShouldClickKey01);
        }
        else if (part == 2) {
            KeysFlash(note_2Images, keys_1Images, Staff, ShouldClickKey02);
        }
    }
    /// <summary>
    /// The expected key is read at index timer. After the first note, timer already points one past
    /// the note on screen, because SetPinaoKey increments it when a note is shown.
    /// </summary>
    void KeysFlash(Image[] note, Image[] keys, Dictionary<int, int> Staff, int[] shouldClickKey) {
       
        //判断点击下去的键盘是否正确，并且计数器为正常时
        // Past the end of the part (timer may reach the array's length) the last key is expected.
        if (Manager._instance.ClickDown == shouldClickKey[System.Math.Min(timer, shouldClickKey.Length - 1)] && fireTime == coolTime) {
            isDown = true;
            // Restarts the cooldown; the cooldown and the SetPinaoKey delay are both 0.5 s.
            fireTime = 0;
        }


        //判断是否为第一次敲击琴键
        if (timer == 1) {
            // A part's first note is shown without waiting for a press; timer then moves to 2, so
            // this branch runs once per part.
            note[timer].enabled = true;
            keys[Staff[timer]].enabled = true;
            if (Application.platform == RuntimePlatform.Android) {
                USBData.SetLightBright(shouldClickKey[timer]);
            }
            Debuger.Log("shouldClick01:"+ shouldClickKey[timer]+"     "+timer);
            isDown = false;
            timer++;
        }

        else if (timer > 1 && timer < note.Length && isDown) {
           

            //获取上琴键提示时的位置
            x_position = note[timer].transform.position.x;
            // Example in part 1 with timer 3: note_1Images[2] and keys_1Images[Staffs[2]] (4) are
            // hidden, and 0.5 s later SetPinaoKey shows note_1Images[3] with keys_1Images[6] and
            // sets timer to 4.
            note[timer - 1].enabled = false;
           
                keys[Staff[timer - 1]].enabled = false;
            
            //灯光部分，将已点击的琴键熄灭
            if (Application.platform == RuntimePlatform.Android) {
                USBData.SetLightOut(shouldClickKey[timer - 1]);               
                // Both the previous and the upcoming key lights go out; SetPinaoKey lights the
                // upcoming one again after the delay.
                USBData.SetLightOut(shouldClickKey[timer]);
            }

            //同时给音符和键盘赋值
            _note = note[timer];
            _key = keys[Staff[timer]];
            Debuger.Log( "ssss"+_note+"         " + _key);


            //如果琴键提示并没有到达边缘需要等待一段时间，在此期间先调用动画再调用变色，然后直接立刻变色 
            if (x_position > playFlashPostion && isFirst) {
                Line.SetActive(true);

                isFirst = false;
                StartTween();
                note_1Images[timer - 1].enabled = false;
                keys_1Images[Staff[timer - 1]].enabled = false;
            }
                Invoke("SetPinaoKey", 0.5f);
                // Resumes the tweens that SetPinaoKey paused; they stay null until StartTween has
                // run.
                if (image1 != null) { image1.Play(); image2.Play(); line.Play(); }


            isDown = false;
        }

        else if (timer >= note.Length && isDown) {
          
            // timer is past the last note index here, so timer - 1 is the part's final note.
            note[timer-1].enabled = false;

            keys[Staff[timer - 1]].enabled = false;
            if (Application.platform == RuntimePlatform.Android) {
                USBData.SetLightOut(shouldClickKey[timer - 1]);
            }

            isDown = false;


           

                if (part == 1) {
                    if (image1 != null) { image1.Play(); image2.Play(); line.Play(); }
                    part = 2;
                    // Later polls now use part 2's arrays; after 0.5 s timer is 1 again, so the
                    // timer == 1 branch shows part 2's first note.
                    Invoke("initTimer", 0.5f);
                }
                if (part==2&isFinish ) {
            if (part == 2) {
                if (Application.platform == RuntimePlatform.Android) {
                    USBData.SetLightOut(ShouldClickKey02[timer-1]);
                }
                Debuger.Log("shouldClick05:" + ShouldClickKey02[timer-1] + "     " + (timer-1));
                 }

                    Debuger.Log("Finished");
                    // Runs the parameterless Destroy below after 1 s.
                    Invoke("Destroy", 1f);
                       
                }
                   
        
        }
    }

    void Destroy() {
        // Invoke can only call methods without parameters, so the object is destroyed through this
        // wrapper, which calls Object.Destroy.
        Destroy(gameObject);
    }

    /// <summary>
    /// Runs 0.5 s after an accepted press. It shows the note and key stored by KeysFlash, lights
    /// the key on Android and increments timer, so the next press is matched against the following
    /// entry.
    /// </summary>
    void SetPinaoKey() {
        _note.enabled = true;
        _key.enabled = true;
        if (part == 1) {
            if (Application.platform == RuntimePlatform.Android) {
                USBData.SetLightBright(ShouldClickKey01[timer]);
            }
            Debuger.Log("shouldClick02:" + ShouldClickKey01[timer] + "     " + timer);
        }
        if (part == 2) {
            if (Application.platform == RuntimePlatform.Android) {
                // At the end of part 2, timer can equal the array length, so the last entry is
                // used instead.
                if (timer < ShouldClickKey02.Length) {
                    USBData.SetLightBright(ShouldClickKey02[timer]);
                }
                else {
                    USBData.SetLightBright(ShouldClickKey02 [timer - 1]);
                }
            }

            if (timer<ShouldClickKey02.Length) {
                Debuger.Log("shouldClick03:" + ShouldClickKey02[timer] + "     " + timer);
            }
            else {
                Debuger.Log("shouldClick04:" + ShouldClickKey02[timer-1 ] + "     " + (timer - 1));
            }
        }

        // With this pause, each accepted press in part 1 lets the tweens run for about 0.5 s, from
        // Play in KeysFlash to this call.
        if (x_position > playFlashPostion&&part==1) {
            if (image1 != null) { image1.Pause(); image2.Pause(); line.Pause(); }
        }
        timer++;

    }
    void initTimer() {
        timer = 1;
    }


    /// <summary>
    /// 提示线移动  
    /// </summary>
    public void StartTween() {
        // First stage over 2 s: both fills move to 0.5 and the line moves to local x 0, and
        // image1's completion starts waitTween. Each stage replaces the three Tweener fields, so
        // Play and Pause act on the stage that is running.
        image1 = DOTween.To(() => note_1.fillAmount, (x) => note_1.fillAmount = x, 0.5f, 2).OnComplete(waitTween).SetEase(Ease.Linear);
        image2 = DOTween.To(() => note_2.fillAmount, (x) => note_2.fillAmount = x, 0.5f, 2).SetEase(Ease.Linear);
        line = Line.transform.DOLocalMoveX(0, 2).SetEase(Ease.Linear);

    }
 
    public void waitTween() {
        image1 = DOTween.To(() => note_1.fillAmount, (x) => note_1.fillAmount = x, 0.2f, 1.5f).SetEase(Ease.Linear);
        image2 = DOTween.To(() => note_2.fillAmount, (x) => note_2.fillAmount = x, 0.8f, 1.5f).SetEase(Ease.Linear);

        // Second stage: fills move to 0.2 and 0.8 over 1.5 s, and the line's 1.3 s move to x 220
        // triggers endTween.
        line = Line.transform.DOLocalMoveX(220, 1.3f).OnComplete(endTween).SetEase(Ease.Linear);
       
    }

    public void endTween() {
       
        // Last stage: note_1 empties and note_2 fills over 0.5 s, while the line moves to x 400
        // and is then hidden.
        image1 = DOTween.To(() => note_1.fillAmount, (x) => note_1.fillAmount = x, 0, 0.5f).SetEase(Ease.Linear);
        image2 = DOTween.To(() => note_2.fillAmount, (x) => note_2.fillAmount = x, 1, 0.5f).SetEase(Ease.Linear);

        line = Line.transform.DOLocalMoveX(400, 0.3f).OnComplete(setGameObjectAlpha).SetEase(Ease.Linear);
    }

    /// <summary>
    /// 设置提示线失活
    /// </summary>
    public void setGameObjectAlpha() {
        Line.SetActive(false);
    }
}
