/*
 * Fills the answer explanation panel. It shows the correct answer with single letters A to E
 * replaced by Do, Re, Mi, Fa and So. The explanation text is shown only when it is not empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAnswerEx : MonoBehaviour {
    public Text Tx_Answer;
    public Text Tx_AnswerEx;

    static Dictionary<string,int> dr;

    public void RefeashUI(string answer,string answerEx) {
        // Multi-letter answers such as "AC" match no case and are shown as the letters unchanged.
        switch (answer) {
            case "A":
                 answer = "Do";
            break;
            case "B":
                answer = "Re";
                    break;
            case "C":
                answer = "Mi";
                    break;
            case "D":
                answer = "Fa";
                    break;
            case "E":
                answer = "So";
            break;
        }
        Tx_Answer.text = "正确答案："+answer;
        if (answerEx!=string.Empty) {
            Tx_AnswerEx.gameObject.SetActive(true);
            Tx_AnswerEx.text = answerEx;
        }
        else
        {
            Tx_AnswerEx.gameObject.SetActive(false);
        }
    }
}
