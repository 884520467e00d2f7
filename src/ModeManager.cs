/*
 * Declares the mode kinds and RankNode, a plain score and id pair.
 */
using UnityEngine;

public enum E_ModeStateType
{
    Game,
    Time,
    Playoff,
    Tournament,
    Tutorial,
    League
}

public struct RankNode
{
    public int score;
    public int id;
}
