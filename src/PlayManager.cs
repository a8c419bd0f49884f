using UnityEngine;

public class PlayManager : MonoBehaviour
{
    /// <summary>
    /// State codes share values with PanelVideoPlay: playing 1, pause 2.
    /// </summary>
    private const int Stop = 0;
    private const int Playing = 1;
    private const int Pause = 2;
    private int playState;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
