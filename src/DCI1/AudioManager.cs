using UnityEngine;

namespace DCI1
{
    /// <summary>
    /// Plays the game's sounds; the wheel spin plays on its own source so that it can be stopped.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        public AudioSource effectSource;
        public AudioSource wheelSpinSource;
        public AudioClip buttonClip;
        public AudioClip selectedClip;

        internal void Play(Music music)
        {
            switch (music)
            {
                case Music.BUTTON:
                    effectSource.PlayOneShot(buttonClip);
                    break;
                case Music.SELECTED:
                    effectSource.PlayOneShot(selectedClip);
                    break;
                case Music.WHEEL_SPIN:
                    wheelSpinSource.Play();
                    break;
            }
        }

        public void StopWheelSpin()
        {
            wheelSpinSource.Stop();
        }
    }
}
