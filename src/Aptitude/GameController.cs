using UnityEngine;

namespace Aptitude
{
    /// <summary>
    /// The app's player and its settings, kept for the whole app.
    /// </summary>
    public class GameController : MonoBehaviour
    {
        public static GameController Instance;

        public string userName;
        public bool playerBonus;
        public int points;
        /// <summary>
        /// The game server's address, without a path.
        /// </summary>
        public string serverUrl = "http://203.0.113.10:8045";

        void Awake()
        {
            Instance = this;
        }
    }
}
