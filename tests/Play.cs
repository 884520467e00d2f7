/*
 * Test helpers: starts the game as the host does (scene 0, then scene 1 on the next frame), with the
 * log captured, and runs frames. Game statics that a real launch starts fresh are set back first.
 * Also the helpers several test files share: running until a state comes, the dialogs under
 * ShellManager's popup, the back key and a platform A/B switch.
 */
using System;
using System.IO;
using System.Linq;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static StringWriter Log;

    public static void Start(bool freshPrefs = true, int frames = 40)
    {
        StandIn.Reset();
        if (freshPrefs)
        {
            PlayerPrefs.DeleteAll();
        }
        GameManager.isFirst = true;
        Log = new StringWriter();
        StandIn.LogOutput = Log;
        GameHost.BuildScenes();
        StandIn.RunFrames(frames);
    }

    public static void RunUntil(Func<bool> done, int maxFrames = 2400)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
        {
            StandIn.RunFrames(1);
        }
        Assert.True(done());
    }

    /// <summary>The dialogs of that class shown under ShellManager's popup.</summary>
    public static T[] Dialogs<T>() where T : Component
    {
        return ShellManager.Instance.transform.Find("popup").GetComponentsInChildren<T>();
    }

    /// <summary>The newest dialog of that class shown under ShellManager's popup, or null.</summary>
    public static T Dialog<T>() where T : Component
    {
        return Dialogs<T>().LastOrDefault();
    }

    public static void PressBack(int framesAfter = 1)
    {
        StandIn.KeyDown(KeyCode.Escape);
        StandIn.RunFrames(1);
        StandIn.KeyUp(KeyCode.Escape);
        StandIn.RunFrames(framesAfter);
    }

    /// <summary>Runs code with a platform A/B switch set, restoring it after.</summary>
    public static void WithSwitch(int version, int value, Action run)
    {
        string name = "PLATFORM_VERSION" + version;
        Environment.SetEnvironmentVariable(name, value.ToString());
        try
        {
            run();
        }
        finally
        {
            Environment.SetEnvironmentVariable(name, null);
        }
    }
}
