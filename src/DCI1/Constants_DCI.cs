namespace DCI1
{
    /// <summary>
    /// The status messages of the game.
    /// </summary>
    public static class Constants_DCI
    {
        public const string NOT_ENOUGH_POINTS = "Not enough points";
        public const string MAX_LIMIT_REACHED = "Max limit reached";
    }
}
