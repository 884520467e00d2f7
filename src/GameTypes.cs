/// <summary>
/// Declares plain enums for actors, inventory, movement, teams, unlocks, quality and UV direction;
/// none set explicit values, so each starts at zero and counts up.
/// </summary>
public enum E_ActorType
{
    Ai,
    MyPlayer,
    Mate,
    Center,
}

public enum E_InventoryType
{
    Role,
    Scene,
    Ball,
}

public enum E_MoveType
{
    None,
    Idle,
    Fly,
    Bump,
    Hold,
    Runing,
    Sprinting,
    Dunk,
    Win,
    Lose,
    Shot,
}

public enum E_TeamType
{
    None,
    Player,
    Enmey,
}

public enum E_UnlockType
{
    None,
    Steal,
    Bump,
    Score,
    Win,
    Exp,
    Rank,
    Money,
}

public enum Quality
{
    Worst,
    Low,
    Medium,
    High,
}

public enum UVDirection
{
    X,
    Y,
    XY,
}
