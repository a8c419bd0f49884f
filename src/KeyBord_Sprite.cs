/*
 * Swaps a key's image each frame between up and down sprites from the shared PianoWifiLink.keys
 * state, picking the white or black pair by keyBoard.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class KeyBord_Sprite : MonoBehaviour
{

    public enum KeyBoard
    {
        WHITE,
        BLACK,
    }

    public Image MyKeyBoard;
    public int KeyBoardNumber;

    public KeyBoard keyBoard;

    public Sprite whiteUP;

    public Sprite whiteDOWN;

    public Sprite blackUP;

    public Sprite blackDOWN;

    public string MyName;

    void Start()
    {
        MyName = gameObject.name;
        MyKeyBoard = GetComponent<Image>();
    }

    void Update()
    {

        if (KeyBoardNumber == 0)
        {
            // Reads the digits between the first '(' and the first ')' of the object name, e.g.
            // "Key (12)" gives 12. A name that yields 0 is parsed again every frame.
            KeyBoardNumber = int.Parse(MyName.Substring(MyName.IndexOf("(") + 1, MyName.IndexOf(")") - (MyName.IndexOf("(") + 1)));
        }

        // That number indexes the shared key array directly, so it must lie inside its bounds; the
        // two checks are complementary, so each frame exactly one sprite pair applies.
        if (!PianoWifiLink.keys[KeyBoardNumber])
        {
            if (keyBoard == KeyBoard.WHITE)
            {
                MyKeyBoard.sprite = whiteUP;

            }
            if (keyBoard == KeyBoard.BLACK)
            {
                MyKeyBoard.sprite = blackUP;
            }
        }

        if (PianoWifiLink.keys[KeyBoardNumber])
        {
            if (keyBoard == KeyBoard.WHITE)
            {
                MyKeyBoard.sprite = whiteDOWN;
            }
            if (keyBoard == KeyBoard.BLACK)
            {
                MyKeyBoard.sprite = blackDOWN;
            }
        }
    }
}
