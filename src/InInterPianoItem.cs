/*
 * Holds a Text reference for an item's name label; Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class InInterPianoItem : MonoBehaviour
{
    public Text text_Name;

    void Start()
    {

    }
    void Update()
    {

    }
}
