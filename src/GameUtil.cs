/// <summary>
/// Shared game definitions.
/// </summary>
public static class GameUtil
{
    /// <summary>
    /// The game buttons under the board.
    /// </summary>
    public enum ButtonType
    {
        CLEAR,
        DOUBLE,
        BET,
        EVENS,
        ODDS
    }
}
