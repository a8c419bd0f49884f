/*
 * Returns from the SNS panel to the home page by swapping which panel is active.
 */
using UnityEngine;

public class SNSManager : MonoBehaviour
{
    public Transform panel_HomePage;
    public Transform panel_SNS;
    public void OnBtn_SNSBackClick()
    {
        panel_HomePage.gameObject.SetActive(true);
        panel_SNS.gameObject.SetActive(false);


    }
}
