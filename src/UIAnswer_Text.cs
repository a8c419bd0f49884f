/*
 * Handles one text option the same way as the image option. Enabling it resets its Image sprite
 * and turns its Button back on. A click disables it, swaps to the selected sprite and adds it to
 * MusicTheoryManager's picks, calling JudgeAnswer when their count reaches Str_Answer's length.
 */
using UnityEngine;

using UnityEngine.UI;

public class UIAnswer_Text : MonoBehaviour {
    public MusicTheoryManager musTheoryMag;
    void OnEnable () {
        gameObject.GetComponent<Button>().enabled = true;
        gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("yuan1");
    }

    public void ClickToAnswer_Text() {
        // Disabling the Button first means the same option cannot be picked twice for one
        // question.
        gameObject.GetComponent<Button>().enabled = false;
        gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("yuan2");

        musTheoryMag.List_Choose.Add(this.gameObject);
        musTheoryMag.chooseAnswer += this.gameObject.name;
        if (musTheoryMag.List_Choose.Count == musTheoryMag.Str_Answer.Length) {
            MusicTheoryManager.List_chooseAnswer.Add(musTheoryMag.chooseAnswer);
            musTheoryMag.chooseAnswer = string.Empty;
            musTheoryMag.JudgeAnswer();
        }
    }
    public void BeGreen()
    {
        // Green uses the same sprite as the selected state, so a right pick and a highlighted
        // answer look alike.
        gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("yuan2");
    }
    public void BeRed()
    {
        gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("yuan3");
    }
}
