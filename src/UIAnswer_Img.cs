/*
 * Handles one image option. Whenever enabled, it becomes clickable again with its unselected
 * frame. A click disables it, marks it selected and records the pick with MusicTheoryManager,
 * which judges once the picks reach the answer's length.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAnswer_Img : MonoBehaviour
{
    public MusicTheoryManager musTheoryMag;
    public Image Img;
    void OnEnable()
    {
        gameObject.GetComponent<Button>().enabled = true;
        Img.sprite = Resources.Load<Sprite>("xuankuang01");
    }
    public void ClickToAnswer_Img()
    {
        gameObject.GetComponent<Button>().enabled = false;
        Img.sprite = Resources.Load<Sprite>("xuankuang02");
        musTheoryMag.List_Choose.Add(this.gameObject);
        musTheoryMag.chooseAnswer += this.gameObject.name;
        // Judging waits until the pick count equals the answer length, so answer "AC" waits for a
        // second pick. The joined names are stored before the buffer is cleared for the next
        // question.
        if (musTheoryMag.List_Choose.Count== musTheoryMag.Str_Answer.Length) {
            MusicTheoryManager.List_chooseAnswer.Add(musTheoryMag.chooseAnswer);
            musTheoryMag.chooseAnswer = string.Empty;
            musTheoryMag.JudgeAnswer();
        }
    }
    public void BeGreen()
    {
        // Green reuses the selected frame, so a right pick and a highlighted correct answer look
        // the same.
        Img.sprite = Resources.Load<Sprite>("xuankuang02");
    }
    public void BeRed()
    {
        Img.sprite = Resources.Load<Sprite>("xuankuang03");
    }
}
