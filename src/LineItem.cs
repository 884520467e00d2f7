/*
 * Shows and hides indexed line objects and can animate a highlight line filling in. Each method
 * indexes lineRoot or lineYellow directly, so the index must be in range for that array.
 * ShowYellowAnim activates the object and then starts a coroutine that drives its UISprite fill.
 */
using _Scripts.CsvDataUtil;
using _Scripts.UI;
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using _Scripts;
using _Scripts.UI._UIBase;
using DG.Tweening;
public class LineItem : MonoBehaviour
{
    /// <summary>
    /// Objects toggled by HideRoot and ShowRoot; assigned in the inspector.
    /// </summary>
    public GameObject[] lineRoot;
    /// <summary>
    /// Highlight objects; those animated through ShowYellowAnim need a UISprite component.
    /// </summary>
    public GameObject[] lineYellow;

    public void HideRoot(int index)
    {
        lineRoot[index].SetActive(false);
    }
    public void ShowRoot(int index)
    {
        lineRoot[index].SetActive(true);
    }

    public void HideYellow(int index)
    {
        lineYellow[index].SetActive(false);
    }
    public void ShowYellow(int index)
    {
        lineYellow[index].SetActive(true);
    }

    public void ShowYellowAnim(int index)
    {
        lineYellow[index].SetActive(true);
        StartCoroutine(anim(index));
    }

    /// <summary>
    /// Raises fillAmount from time/len toward 1 over len (1 second of scaled time), one step per
    /// frame. The first frame already adds deltaTime, so the fill never shows exactly 0. The final
    /// value can be slightly above 1, for example 1.02 when the last deltaTime overshoots.
    /// </summary>
    IEnumerator anim(int index)
    {
        float time = 0;
        float len = 1.0f;

        UISprite sprite = lineYellow[index].GetComponent<UISprite>();

        while(time<len)
        {
            time += Time.deltaTime;
            sprite.fillAmount = time / len;
            yield return null;
        }
    }
}
