/*
 * Picks a device quality tier once, on first read of CurrentQuality, from graphics memory, system
 * memory and screen width. The isShow checks then gate effects and scene detail by that tier.
 */
using UnityEngine;
public class QualityManager
{
    public static Quality CurrentQuality
    {
        get
        {
            // hasInit is public, so clearing it forces detection again on the next read.
            if (!hasInit)
            {
                DetectQuality();
            }
            return currentQuality;
        }
    }

    public static bool hasInit;
    static Quality currentQuality = Quality.Low;


    static void DetectQuality()
    {
        hasInit = true;

        // The tests run in order, and the first match wins; e.g. 2000 MB system and 512 MB
        // graphics memory passes both low checks but misses High's 1000 MB graphics need, so it
        // gives Medium.
        if (SystemInfo.graphicsMemorySize < 110 || SystemInfo.systemMemorySize < 850 || Screen.width <= 480)
        {
            currentQuality = Quality.Worst;
        }
        else if (SystemInfo.graphicsMemorySize < 350 || SystemInfo.systemMemorySize < 1500)
        {
            currentQuality = Quality.Low;
        }
        else if (SystemInfo.graphicsMemorySize >= 1000 && SystemInfo.systemMemorySize >= 3000)
        {
            currentQuality = Quality.High;
        }
        else
        {
            currentQuality = Quality.Medium;
        }
        Debug.Log(currentQuality.ToString());
        Debug.Log("Quality :" + currentQuality);
        Debug.Log("Mem: " + SystemInfo.systemMemorySize);
        Debug.Log("Graphic Mem :" + SystemInfo.graphicsMemorySize);
    }

    public static bool isShowFx()
    {
        return CurrentQuality >= Quality.Low;
    }
    public static bool isShowSceneExtraSmall()
    {
        return CurrentQuality >= Quality.Low;
    }

    public static bool isShowSceneExtraBig()
    {
        return CurrentQuality >= Quality.Medium;
    }
    public static bool isShowShadowAndOutline()
    {
        return CurrentQuality >= Quality.Medium;
    }

}
