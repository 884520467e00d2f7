/*
 * Test helper: starts the game as the host does (scene 0, then scene 1 on the next frame), with the
 * log captured, and runs frames. Game statics that a real launch starts fresh are set back first.
 */
using System.IO;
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
}
