/*
 * Keeps a static handle to itself, loads sprites from prefabs under Resources, deletes background
 * objects by tag and name after a two-second delay, and shows only those children of layoutObject
 * whose vertical position, offset by playingBGParent's, falls near the view's center.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class DrawItem : MonoBehaviour
{
    public GameObject prefab;  //预制体(没起到作用，已删)
    public Transform layoutObject;//画的所有的图的父物体
    public Transform playingBGParent;//画的所有的图的父物体
    int i = 0; //记录播放的是第几个
    Sprite[] my;

    /// <summary>
    /// Assigned in Start, so it holds no reference to this component until that Start has run.
    /// </summary>
    public static DrawItem _instance;

    
    public Scrollbar bar;

    int name_BG = 0;  //串烧背景的名称


    GameObject playingBG;

    void Start()
    {
        _instance = this;
    }



    //改变了滚动条时调用此方法（没用到）
    public void OnChange()
    {

    }



    #region 串烧背景
    public void DrawImage(Vector2 posa, Vector2 size, string spname, float angle)
    {
  

    }

    //加载图片用的
    public Sprite loadSprite(string spriteName)
    {
        // The sprite comes from the SpriteRenderer on a prefab at Image/<name>, not from a Sprite
        // asset, so a missing prefab or one without that renderer ends in an exception rather than
        // a null result.
        return Resources.Load<GameObject>("Image/" + spriteName).GetComponent<SpriteRenderer>().sprite;
    }

    #endregion


    #region 播放背景
    public void DrawPlayingBG(Vector2 posa, Vector2 size, int name)
    {
 
    }

    IEnumerator DrawBG(Vector2 posa, Vector2 size, int name)
    {
        yield return new WaitForSeconds(2f);
    }

    public void SetSheetBGLength(float value)
    {
       
    }
    #endregion


    #region Destory_Playing背景
    public void DestroyPlayBG(int xpos)
    {
   
    }

    IEnumerator DestroyBG(int xpos)
    {
        yield return new WaitForSeconds(2f);
        GameObject[] bgs = GameObject.FindGameObjectsWithTag("playBg");
        for (int i = 0; i < bgs.Length; i++)
        {
            // Every object tagged playBg whose name equals the number's text is destroyed, not
            // only the first; for example, xpos 3 removes all such objects named 3.
            if (bgs[i].name == xpos.ToString())
            {
                Destroy(bgs[i]);
            }
        }
    }

    #endregion

    /// <summary>
    /// 显示ScrollView的范围内的五线谱（自动播放的时候必须放在update里）
    /// </summary>
    public void ShowSheetInArea()
    {
        for (int i = 0; i < layoutObject.childCount; i++)
        {
            Vector2 tem_LayoutPos = layoutObject.GetChild(i).GetComponent<RectTransform>().localPosition;//五线谱的位置
            Vector2 tem_ScrollViewPos = playingBGParent.GetComponent<RectTransform>().localPosition;//五线谱的位置
            //五线谱的位置+ 滚动条的位置 = 界面上的相对位置
            //当界面上相对位置在范围内显示五线谱
            //五线谱大小：y>=450(936)    y<=-650（-1170）
            //ScrollView的大小：x<=85    x>=-485
            if (tem_LayoutPos.y + tem_ScrollViewPos.y < 300 && tem_LayoutPos.y + tem_ScrollViewPos.y > -300)
            {
                // Shown only when the sum lies strictly between -300 and 300: a child at y 450
                // under a parent at y -200 sums to 250 and is shown, while with the parent at -100
                // it sums to 350 and is hidden.
                layoutObject.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                layoutObject.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

}
