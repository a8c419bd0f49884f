/*
 * A pad key that reacts to UI pointer presses. On a press it logs to Manager's text and refreshes
 * that display, starts its note and sends voice and light-on messages over USB. On a release it
 * does the reverse.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Key : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Used both as the note number passed to SoundManager and as the key number passed to USBData.
    /// </summary>
    public int index;

    public Key()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Manager.str += "pad上第" + index + "键被按下" + '\n';
        Manager._instance.UpdateShow();
        SoundManager._instance.PlaySoundByNoteNum(index);
        USBData.KeyVoice(index);
        USBData.SetLightBright(index);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Manager.str += "抬起了pad上第" + index + "键" + '\n';
        Manager._instance.UpdateShow();
        SoundManager._instance.StopSound(index);
        USBData.KeyMute(index);
        USBData.SetLightOut(index);
    }

}
