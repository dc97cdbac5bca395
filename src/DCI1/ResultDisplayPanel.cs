/*
 * Plays the draw result. StartSpin shows the panel and runs two coroutines that share spinTimer.
 * One lowers the timer by one each second from 5, and the other flashes random two-digit numbers
 * and bonus sprites until the timer reaches zero. The lucky number and its bonus sprite are then
 * shown and the wheel sound stops. After two more seconds the panel hides and the game is told the
 * spin is complete. Init must run first to fill the 00–99 pool the animation draws from.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static GameUtil;

namespace DCI1
{
    public class ResultDisplayPanel : MonoBehaviour
    {
        /// <summary>
        /// Filled by Init with "00" to "99". The animation picks from it at random.
        /// </summary>
        List<string> numbers = new List<string>();

        GameDCI gameS
        {
            get { return GetComponentInParent<GameDCI>(); }
        }

        public Text drawTimeTxt;
        public Text drawTimeTxt0;
        public Text betTypeTxt;
        public Text currentDateTxt;
        public Image resultBG;
        public Text resultTxt;
        public Sprite normalTimer;
        public Sprite resultTimer;
        public Image bonusImg;
        public Sprite[] bonusImages;

        /// <summary>
        /// Seconds left in the spin, counted down by StartResultSpin and read by RunTextAnim to
        /// know when to stop.
        /// </summary>
        float spinTimer;

        internal void Init()
        {
            for (int i = 0; i < 100; i++)
            {
                numbers.Add(i.ToString("D2"));
            }
            EnablePanel(false);
        }

        internal void UpdateDrawTime(string data)
        {
            drawTimeTxt.text = data;
            drawTimeTxt0.text = data;
        }

        internal void UpdateCurrentDate(string data)
        {
            currentDateTxt.text = data;
        }

        void UpdateResult(string luckyNo)
        {
            // A lucky number of "07" is shown as "BD07".
            resultTxt.text = "BD" + luckyNo;
        }

        internal void EnablePanel(bool v)
        {
            gameObject.SetActive(v);
        }

        internal void StartSpin(string luckyNo, int bonus)
        {
            spinTimer = 5;
            resultBG.sprite = normalTimer;
            resultTxt.color = Color.red;
            EnablePanel(true);
            bonusImg.gameObject.SetActive(false);
            // The bonus image appears only when the player has bonus enabled.
            if (Aptitude.GameController.Instance.playerBonus)
            {
                bonusImg.gameObject.SetActive(true);
            }
            StartCoroutine(StartResultSpin(luckyNo, bonus));
        }

        IEnumerator StartResultSpin(string luckyNo, int bonus)
        {
            // The enumerator is kept so the same animation can be stopped below.
            runTextAnim = RunTextAnim(luckyNo, bonus);
            StartCoroutine(runTextAnim);
            while (spinTimer > 0)
            {
                yield return new WaitForSeconds(1);
                spinTimer--;
            }
            UpdateResult(luckyNo);
            // bonus counts from 1: a bonus of 1 picks bonusImages[0], so it must lie between 1 and
            // bonusImages.Length.
            bonusImg.sprite = bonusImages[bonus - 1];

            resultBG.sprite = resultTimer;
            resultTxt.color = Color.white;
            // The animation loop may not yet have seen the timer reach zero, so it is stopped
            // here. The final result is written before that.
            StopCoroutine(runTextAnim);
            gameS.audioManager.StopWheelSpin();

            yield return new WaitForSeconds(2);
            EnablePanel(false);
            gameS.SpinComplete();
        }

        IEnumerator runTextAnim;

        IEnumerator RunTextAnim(string luckyNo, int bonus)
        {
            while (spinTimer > 0)
            {
                // Waits of a hundredth of a second cannot be shorter than a frame, so the flash
                // rate follows the frame rate.
                yield return new WaitForSeconds(.01f);
                UpdateResult(numbers[UnityEngine.Random.Range(0, numbers.Count)]);
                bonusImg.sprite = bonusImages[UnityEngine.Random.Range(0, bonusImages.Length)];
            }

            UpdateResult(luckyNo);
            bonusImg.sprite = bonusImages[bonus - 1];

            resultBG.sprite = resultTimer;
            resultTxt.color = Color.white;
        }
    }
}
