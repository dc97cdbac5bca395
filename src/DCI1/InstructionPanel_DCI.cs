/*
 * Exposes a Text reference for a panel message; it holds no logic.
 */
using UnityEngine;
using UnityEngine.UI;


namespace DCI1
{
    public class InstructionPanel_DCI : MonoBehaviour
    {
        public Text msgTxt;
    }
}
