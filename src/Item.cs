/*
 * Component on each welcome slide exposing its button, which InitResource shows only on the last
 * slide.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item : MonoBehaviour {

    public Button btn;

    public void Init()
    {
    }
}
