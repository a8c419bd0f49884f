/*
 * Fills one system message row with its date and text; the icon depends on the row's index within
 * its batch.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemMessageItem : MonoBehaviour {

    public Image Img;
    public Text Date;
    public Text Message;
    public void RefreshUI(MessageManager.SystemMessageItems item ,int i) {
        // Index 0 gets the flower sprite at full size; every later row gets the leaf sprite at 0.8
        // scale. Both sprites are loaded from Resources by name.
        if (i > 0)
        {
            Img.sprite = Resources.Load<Sprite>("leaf");
            Img.transform.localScale = new Vector2(0.8f, 0.8f);
        }
        else {
            Img.sprite = Resources.Load<Sprite>("flower");
            Img.transform.localScale = new Vector2(1, 1);
        }
        Date.text = item.date;
        Message.text = item.message;
    }
}
