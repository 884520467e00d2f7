/*
 * Opens the scene at build index 1, first sending a Tutorial event with step 1 while the isFirst2
 * preference is unset or 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnterGame : MonoBehaviour
{
    public void MyEnterGame()
    {
        // This method never writes isFirst2, so the event is sent on every entry while the value
        // stays 1.
        if (PlayerPrefs.GetInt("isFirst2", 1) == 1)
        {
            Dictionary<string, object> adprops = new Dictionary<string, object>
                {
                     { "tutorial_step", 1 },
                 };
            ThinkingAnalytics.ThinkingAnalyticsAPI.Track("Tutorial", adprops);
        }
        SceneManager.LoadScene(1);
    }
}
