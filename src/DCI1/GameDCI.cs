using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static GameUtil;

namespace DCI1
{
    /// <summary>
    /// The DC1 game screen: runs the rounds, keeps the board's bets and hands the work to its panels
    /// and buttons.
    /// </summary>
    public class GameDCI : MonoBehaviour
    {
        public ResultDisplayPanel resultDisplayPanel;
        public ScoreCard_DCI scoreCard;
        public GroupButtonsController groupButtonsController;
        public InstructionPanel_DCI instructionPanel;
        public AudioManager audioManager;
        /// <summary>
        /// One button for each ButtonType, in its order.
        /// </summary>
        public Button[] gameButtons;
        /// <summary>
        /// The most that one number may hold.
        /// </summary>
        public int maxSeatBet = 500;

        /// <summary>
        /// Number "00".."99" to its stake; a number with no stake is not in it.
        /// </summary>
        public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();

        Dictionary<GroupBtn_DCI, int> groupBetDict = new Dictionary<GroupBtn_DCI, int>();

        DateTime drawTime;
        float drawAt;

        IEnumerable<GroupBtn_DCI> groupButtons
        {
            get { return groupButtonsController.rowButtons.Concat(groupButtonsController.colButtons).Concat(groupButtonsController.diagonalButtons); }
        }

        void Start()
        {
            resultDisplayPanel.Init();
            scoreCard.Init();
            groupButtonsController.InitButtons();
            // Clearing an empty board puts the game buttons in their no-bet state.
            groupButtonsController.ClearBets();
            gameButtons[(int)ButtonType.CLEAR].onClick.AddListener(groupButtonsController.ClearBets);
            gameButtons[(int)ButtonType.BET].onClick.AddListener(delegate
            {
                UIManager.Instance.StoreTicket(seatBetDict);
                groupButtonsController.ClearBets();
            });

            // The first draw is at the next whole multiple of totalGameTime minutes of the day.
            DateTime now = DateTime.Now;
            drawTime = now.Date.AddMinutes(((int)now.TimeOfDay.TotalMinutes / scoreCard.totalGameTime + 1) * scoreCard.totalGameTime);
            drawAt = Time.time + (float)(drawTime - now).TotalSeconds;
            StartCoroutine(PlayRound());
        }

        /// <summary>
        /// Shows the round's draw time, waits for it, and spins to the newest of today's results;
        /// the spin's end starts the next round, and with no results it starts at once.
        /// </summary>
        IEnumerator PlayRound()
        {
            resultDisplayPanel.UpdateDrawTime(drawTime.ToString("HH:mm"));
            resultDisplayPanel.UpdateCurrentDate(DateTime.Now.ToString("dd-MM-yyyy"));
            yield return new WaitForSeconds(drawAt - Time.time);
            drawTime = drawTime.AddMinutes(scoreCard.totalGameTime);
            drawAt += scoreCard.totalGameTime * 60;

            WWW www = new WWW(scoreCard.todayResultsUrl);
            while (!www.isDone)
                yield return null;
            JsonData results = JsonMapper.ToObject(www.text);
            if (results.IsArray && results.Count > 0)
            {
                PlayMusic(Music.WHEEL_SPIN);
                resultDisplayPanel.StartSpin((string)results[0]["luckyNo"], (int)results[0]["bonusSpinVal"]);
            }
            else
            {
                StartCoroutine(PlayRound());
            }
        }

        /// <summary>
        /// Makes chip the named group's stake on each of its numbers, in place of its earlier one;
        /// the board stays as it was when a number or the whole board would cost too much.
        /// </summary>
        internal void SendGroupBetRequest(int chip, string name, GroupBetType groupBetType, bool isReduced, Action<Exception> Error)
        {
            Dictionary<GroupBtn_DCI, int> bets = new Dictionary<GroupBtn_DCI, int>(groupBetDict);
            bets[groupButtons.First(b => b.name == name)] = chip;
            Dictionary<string, int> seats = SeatBets(bets);
            if (seats.Values.Any(v => v > maxSeatBet))
            {
                Error(new MaxLimitReachedException());
            }
            else if (seats.Values.Sum() > Aptitude.GameController.Instance.points)
            {
                Error(new NotEnoughCoinsException());
            }
            else
            {
                groupBetDict = bets;
                seatBetDict = seats;
                EnableGameButtons(ButtonType.CLEAR, true);
                EnableGameButtons(ButtonType.DOUBLE, true);
                EnableGameButtons(ButtonType.BET, true);
                EnableGameButtons(ButtonType.EVENS, false);
                EnableGameButtons(ButtonType.ODDS, false);
            }
        }

        /// <summary>
        /// Takes the group's stake off its numbers; startIndex and count are the server's.
        /// </summary>
        internal void SendUndoBetArrayRequest(int startIndex, int count, GroupBetType groupBetType, string index, Action<Exception> Error)
        {
            groupBetDict.Remove(groupButtons.First(b => b.groupBetType == groupBetType && b.index.ToString() == index));
            seatBetDict = SeatBets(groupBetDict);
        }

        static Dictionary<string, int> SeatBets(Dictionary<GroupBtn_DCI, int> groupBets)
        {
            Dictionary<string, int> seats = new Dictionary<string, int>();
            foreach (KeyValuePair<GroupBtn_DCI, int> bet in groupBets)
            {
                foreach (string seat in bet.Key.seatStrings)
                {
                    seats[seat] = seats.GetValueOrDefault(seat) + bet.Value;
                }
            }
            return seats;
        }

        internal void DisableInputFields()
        {
            foreach (GroupBtn_DCI button in groupButtons)
            {
                button.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
                button.DisableInputField();
            }
        }

        internal void UpdateStatusMsg(string msg)
        {
            instructionPanel.msgTxt.text = msg;
        }

        internal void EnableGameButtons(ButtonType buttonType, bool on)
        {
            gameButtons[(int)buttonType].interactable = on;
        }

        internal void PlayMusic(Music music)
        {
            audioManager.Play(music);
        }

        internal void SpinComplete()
        {
            scoreCard.LoadResultData();
            groupButtonsController.ClearBets();
            StartCoroutine(PlayRound());
        }
    }
}
