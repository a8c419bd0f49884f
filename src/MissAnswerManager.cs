/*
 * Lists the practice questions marked in UIPanelMusicTheory.questionInfo, with one
 * MissQuestionItem row under Panel_MissQuestion for each marked question.
 */
using UnityEngine;

public class MissAnswerManager : MonoBehaviour {

    public UIPanelMusicTheory MusicTheory;
    public Transform Panel_MissQuestion;
    public GameObject MissQuestionItem;

    /// <summary>
    /// Runs on every enable and lists the rows again in place of the earlier ones.
    /// </summary>
    void OnEnable() {
        Initialization();

    }

    private void Initialization() {
        // Destroy is deferred to the end of the frame, so the old rows are still children while
        // the new ones are added.
        foreach (Transform row in Panel_MissQuestion) Destroy(row.gameObject);

        for (int i = 0; i < MusicTheory.questionInfo.Count; i++)
        {
            // Question i is listed when element i of its own answerbymein, turned into text, is
            // anything other than "0".
            if (!MusicTheory.questionInfo[i].answerbymein[i].ToString().Equals("0"))
            {
                ShowTheQuestion(i);
            }
        }
    }

    /// <summary>
    /// quesNum is the index into questionInfo; the row fills itself from that index.
    /// </summary>
    public void ShowTheQuestion(int quesNum) {

        GameObject obj = GameObject.Instantiate<GameObject>(MissQuestionItem);
        obj.transform.SetParent(Panel_MissQuestion);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<UIMissQuestionItem>().RefreshUI(quesNum);
    }
}
