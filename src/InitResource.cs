using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the welcome slides and one indicator toggle per slide from the sprites in
/// Resources/WelComePic.
/// </summary>
public class InitResource : MonoBehaviour {

    Sprite[] sprites;

    public Item prefabItem;
    public Toggle prefabToggle;

    // Use this for initialization
    void Start()
    {
        // InitItem must run first because InitToggle uses the sprite array it fills to know how
        // many toggles to make.
        InitItem();
        InitToggle();
    }

    // Update is called once per frame
    void Update()
    {
    }


    void InitItem()
    {
        sprites = Resources.LoadAll<Sprite>("WelComePic");
        for (int y = 0; y < sprites.Length; y++)
        {
            Item item = Instantiate(prefabItem);
            item.gameObject.SetActive(true);
            item.transform.SetParent(prefabItem.transform.parent);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.GetComponent<Image>().sprite = sprites[y];
            // Only the last slide shows its button, so it appears once the final picture is
            // reached; with no sprites no slide is made.
            if (y == sprites.Length - 1)
            {
                item.btn.gameObject.SetActive(true);

            }
            else
            {
                item.btn.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 创建小白点
    /// </summary>
    void InitToggle()
    {
        // One toggle per slide, so the dot count always matches the slide count; the HelloPage
        // beside this lights the one of its page.
        Toggle[] toggles = new Toggle[sprites.Length];
        for (int y = 0; y < sprites.Length; y++)
        {
            Toggle item = Instantiate(prefabToggle);
            item.gameObject.SetActive(true);
            item.transform.SetParent(prefabToggle.transform.parent);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            toggles[y] = item;
        }
        GetComponent<HelloPage>().toggleArray = toggles;
    }

}
