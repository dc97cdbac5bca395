namespace DCI1
{
    /// <summary>
    /// The kind of line a group button bets on.
    /// </summary>
    public enum GroupBetType
    {
        Row,
        Column,
        Diagonal
    }

    public enum ButtonState
    {
        NORMAL,
        SELECTED
    }

    /// <summary>
    /// The game's sounds, played by the AudioManager.
    /// </summary>
    public enum Music
    {
        BUTTON,
        SELECTED,
        WHEEL_SPIN
    }
}
