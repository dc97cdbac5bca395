/*
 * Holds the row, column and diagonal group buttons and applies one call to every button in all
 * three arrays, for setup and for clearing.
 */
using UnityEngine;

namespace DCI1
{
    public class GroupButtonsController : MonoBehaviour
    {
        public GroupBtn_DCI[] rowButtons;
        public GroupBtn_DCI[] colButtons;
        public GroupBtn_DCI[] diagonalButtons;
        /// <summary>
        /// Re-registers each button's value listener and resets its tint, walking rows, then
        /// columns, then diagonals.
        /// </summary>
        public void InitButtons()
        {
            foreach (GroupBtn_DCI button in rowButtons)
            {
                button.InitButton();
            }

            foreach (GroupBtn_DCI button in colButtons)
            {
                button.InitButton();
            }

            foreach (GroupBtn_DCI button in diagonalButtons)
            {
                button.InitButton();
            }
        }

        /// <summary>
        /// Each Clear empties a field, which also sends that group's undo through its listener.
        /// </summary>
        internal void ClearBets()
        {
            foreach (GroupBtn_DCI button in rowButtons)
            {
                button.Clear();
            }

            foreach (GroupBtn_DCI button in colButtons)
            {
                button.Clear();
            }

            foreach (GroupBtn_DCI button in diagonalButtons)
            {
                button.Clear();
            }
        }
    }
}
