/*
 * Shows the league logo texture at a zero-based index into texs.
 */
using UnityEngine;

public class RankLeagueLevel : MonoBehaviour
{
    public Texture2D[] texs;
    public UITexture logo;

    public void Set(int index)
    {
        logo.mainTexture = texs[index];
    }
}
