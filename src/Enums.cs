/// <summary>
/// The ball's moves, each driven by its own curve in BallCurves.
/// </summary>
public enum BallActionType
{
    Jump,
    JumpForward,
    JumpDown
}

public enum HatId
{
    None,
    Hat1,
    Hat2
}

public enum HandId
{
    None,
    Hand1,
    Hand2
}

public enum FaceId
{
    None
}

public enum CharacterId
{
    Character1,
    Character2
}

public enum AccesoryType
{
    Hat,
    Face,
    Hand
}

/// <summary>
/// A movable slot is idle (none), bouncing out to its target (move) or easing back to rest (moveBack).
/// </summary>
public enum AccessoriesMoveType
{
    none,
    move,
    moveBack
}
