/*
 * Serializable record of four strings, one per direction, filled by its constructor in left,
 * right, up, down order.
 */
using UnityEngine;

namespace DCI1
{
    [System.Serializable]
    public class KeyMoveMap
    {
        public string left;
        public string right;
        public string up;
        public string down;
        public KeyMoveMap(string l, string r, string u, string d)
        {
            left = l;
            right = r;
            up = u;
            down = d;
        }
    }
}
