/*
 * Shows one lesson grade row: the lesson name, the comment, and zero to three stars chosen from
 * the score.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIClassGradeItem : MonoBehaviour
{
    public Text Tx_LessonName;
    public Transform Panel_Star;
    public Text Tx_Comment;

    public void RefeashUI(ClassGradeItem Item)
    {
        Tx_LessonName.text = Item.name;
        // The score is divided by 100, so 55 gives 0.55 and level 2, 80 gives level 3, and 0 or
        // below gives no stars.
        float score = Item.score / 100f;
        int level = 0;
        if (score > 0 && score <= 0.3f) { level = 1; }
        else if (score > 0.3f && score <= 0.7f) { level = 2; }
        else if (score > 0.7f) { level = 3; }
        else { level = 0; }
        for (int i = 0; i < Panel_Star.childCount; i++)
        {
            Panel_Star.GetChild(i).gameObject.SetActive(false);
        }
        // This needs at least three star children, because level 3 turns on children 0 to 2.
        for (int i = 0; i < level; i++)
        {
            Panel_Star.GetChild(i).gameObject.SetActive(true);
        }
        Tx_Comment.text = Item.comments;
    }
}
