/*
 * Puts itself in the static _instance field when Start runs, so other scripts can reach it without
 * a scene lookup.
 */
using UnityEngine;
using UnityEngine.UI;

public class InitItem : MonoBehaviour
{
    public static InitItem _instance;
    void Start()
    {
        _instance = this;
    }
    void Update()
    {

    }

    //按照预设体的所有点击集合按钮，放置在父物体
    public void AddItem(GameObject prefab, GameObject parent, int num)
    {
        for (int i = 0; i < num; i++)
        {
            
        }
    }
}
