/// <summary>
/// Enumerations for web view orientation and transition edges, plus the game's run state, GifeType
/// kinds and roll state.
/// </summary>
public enum UniWebViewOrientation
{
    Portrait = 0,
    LandScape = 1
}

public enum UniWebViewTransitionEdge
{
    None = 0,
    Top = 1,
    Left = 2,
    Bottom = 3,
    Right = 4
}

namespace proLoveRollColor
{
    public enum GameState
    {
        Runtime,
        Stop
    }

    public enum GifeType
    {
        red,
        thank,
        god
    }

    public enum RollState
    {
        Unfold,
        RollUp
    }
}
