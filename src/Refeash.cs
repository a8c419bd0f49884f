/*
 * Animates a two-part bar: img_2 fills while img_1 empties by the same amount, and the shuxian
 * image slides right in step with them. Update re-arms RefeashImg every 0.05 s whenever no call is
 * pending, so the animation repeats while isRefeash is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class Refeash : MonoBehaviour
{
    public Image img_2;
    public Image img_1;
    public Image shuxian;

    bool isPending;

    bool isRefeash = true;

    void Start()
    {
        Invoke("RefeashImg", 0.05f);
    }

    // Update is called once per frame
    void Update()
    {
        // IsInvoking prevents a second scheduled call from stacking on top of a pending one.
        isPending = IsInvoking("RefeashImg");
        if (isRefeash && isPending == false)
        {
            Invoke("RefeashImg", 0.05f);
        }
    }

    void RefeashImg()
    {
        // Below half fill, the steps are small (0.005 fill, 5.5 units); at half or more they are
        // ten times larger. Both keep 1 unit of fill equal to 1100 units of movement.
        if (img_2.fillAmount < 0.5)
        {
            img_2.fillAmount += 0.005f;
            img_1.fillAmount -= 0.005f;
            shuxian.transform.localPosition = new Vector3(shuxian.transform.localPosition.x + 5.5f, shuxian.transform.localPosition.y, shuxian.transform.localPosition.z);
        }
        else
        {
            img_2.fillAmount += 0.05f;
            img_1.fillAmount -= 0.05f;
            shuxian.transform.localPosition = new Vector3(shuxian.transform.localPosition.x + 55, shuxian.transform.localPosition.y, shuxian.transform.localPosition.z);
        }
    }
}
