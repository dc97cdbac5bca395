using System;

namespace DCI1
{
    /// <summary>
    /// The board would cost more than the player's points.
    /// </summary>
    public class NotEnoughCoinsException : Exception
    {
    }

    /// <summary>
    /// A number's stake would pass the game's maximum.
    /// </summary>
    public class MaxLimitReachedException : Exception
    {
    }
}
