/*
 * Sorts the message rows built by MessageManager into share, comment, praise and system panels, or
 * gathers them all back into Panel_All, by reparenting the same GameObjects. Back simply hides
 * this panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelMessage : MonoBehaviour {

        public Transform Panel_Share;public Transform Panel_Comment;public Transform Panel_Praise;public Transform Panel_SystemMessage;
        public Transform Panel_All;
        /// <summary>
        /// True after a sort, so pressing the sort button again does nothing until
        /// ClassifyAllMessage clears it.
        /// </summary>
        private bool isClassified = false;


	void Start () {
	
	}

    public void ClickToClassify()
    {
        if (!isClassified) {
            if (MessageManager.Instance.ObjList_Share.Count > 0) {
                for (int i = 0; i < MessageManager.Instance.ObjList_Share.Count; i++)
                {
                    // Reparenting removes the row from its current panel, so each row sits in only
                    // one panel at a time.
                    MessageManager.Instance.ObjList_Share[i].transform.SetParent(Panel_Share);
                }
            }

            if (MessageManager.Instance.ObjList_Comment.Count > 0)
            {
                for (int i = 0; i < MessageManager.Instance.ObjList_Comment.Count; i++)
                {
                    MessageManager.Instance.ObjList_Comment[i].transform.SetParent(Panel_Comment);
                }
            }

            if (MessageManager.Instance.ObjList_Praise.Count > 0)
            {
                for (int i = 0; i < MessageManager.Instance.ObjList_Praise.Count; i++)
                {
                    MessageManager.Instance.ObjList_Praise[i].transform.SetParent(Panel_Praise);
                }
            }

            if (MessageManager.Instance.ObjList_SystemMessage.Count > 0)
            {
                for (int i = 0; i < MessageManager.Instance.ObjList_SystemMessage.Count; i++)
                {
                    MessageManager.Instance.ObjList_SystemMessage[i].transform.SetParent(Panel_SystemMessage);
                }
            }
            isClassified = true;
        }
    }

    /// <summary>
    /// Moves every row, system messages included, back under Panel_All.
    /// </summary>
    public void ClassifyAllMessage() {
        if (MessageManager.Instance.ObjList_AllMessage.Count > 0){
            for (int i = 0; i < MessageManager.Instance.ObjList_AllMessage.Count; i++)
            {
                MessageManager.Instance.ObjList_AllMessage[i].transform.SetParent(Panel_All);
                // The flag is cleared only when at least one row exists; with no rows it keeps its
                // value.
                isClassified = false;
            }
        }


    }

    public void Btn_ClickToBack() {

        // Only hides the panel; the rows and their current parents are kept.
        gameObject.SetActive(false);

    }

	
}
