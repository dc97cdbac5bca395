using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static GameUtil;

namespace DCI1
{
    /// <summary>
    /// The DC1 game screen: keeps the board's bets and hands the work to its panels and buttons.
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
        }

        /// <summary>
        /// Makes chip the named group's stake on each of its numbers, in place of its earlier one;
        /// the board stays as it was when a number or the whole board would cost too much.
        /// </summary>
        internal void SendGroupBetRequest(int chip, string name, GroupBetType groupBetType, bool isSelected, Action<Exception> Error)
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
                foreach (string seat in bet.Key.getSeatString)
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
        }
    }
}
