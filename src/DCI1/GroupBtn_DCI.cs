/*
 * A grid bet button for one row, column or diagonal of the 00–99 seats, which sends the amount
 * typed into its input field through the parent GameDCI. Each change to the field's text goes to
 * SendBetRequest. A non-zero amount becomes a group bet request flagged when it is lower than the
 * last one, and an empty field or a zero becomes an undo request. When a request fails, OnError
 * trims the typed amount and shows a status message. UpdateState tints the second child's image to
 * mark selection. seatStrings lists the ten two-digit seats the group covers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace DCI1
{
    public class GroupBtn_DCI : MonoBehaviour
    {
        /// <summary>
        /// Chooses which seat layout seatStrings builds, and is sent with every bet and undo
        /// request.
        /// </summary>
        public GroupBetType groupBetType;

        /// <summary>
        /// Set in Start from the last character of the GameObject name, so any value set in the
        /// inspector is overwritten. It is passed as a string to undo requests.
        /// </summary>
        public int index;

        /// <summary>
        /// Holds the last non-zero amount sent, so the next amount can be flagged as a reduction.
        /// It drops to 0 whenever an undo is sent.
        /// </summary>
        public int lastBetValue;

        public KeyMoveMap moveKeyMap;

        /// <summary>
        /// Looked up on every access, so this button must sit under a GameDCI in the hierarchy.
        /// </summary>
        GameDCI gameS
        {
            get { return GetComponentInParent<GameDCI>(); }
        }

        /// <summary>
        /// Depends on the prefab layout: the InputField sits on the second child of the second
        /// child.
        /// </summary>
        InputField inputField
        {
            get { return transform.GetChild(1).GetChild(1).GetComponent<InputField>(); }
        }

        // Start is called before the first frame update
        void Start()
        {
            // Only one character is read, so "Row7" gives 7 and a name ending in "12" gives 2. A
            // name not ending in a digit makes int.Parse throw.
            index = int.Parse(name.Substring(name.Length - 1, 1));
        }

        private void OnEnable()
        {
            // Clearing first keeps repeated enables from stacking duplicate bet and reset listeners.
            inputField.onValueChanged.RemoveAllListeners();
            // Every keystroke fires this. Typing "25" sends a bet for 2 and then a bet for 25, and
            // deleting back to "2" sends 2 flagged as reduced.
            inputField.onValueChanged.AddListener(delegate (string data)
            {
                SendBetRequest(data);
            });
            inputField.onEndEdit.RemoveAllListeners();
            // Leaving the field returns the button to its white, unselected tint.
            inputField.onEndEdit.AddListener(delegate (string data) { UpdateState(ButtonState.NORMAL); });
        }

        public void ButtonClick()
        {
            // The game is asked to disable input fields before this one is shown and focused.
            gameS.DisableInputFields();
            inputField.gameObject.SetActive(true);
            inputField.Select();
            UpdateState(ButtonState.SELECTED);
        }

        public void InitButton()
        {
            DisableHighlight();
            // Listeners are removed before adding one, so calling InitButton again never sends the
            // same change twice. onEndEdit keeps the listener set in OnEnable.
            inputField.onValueChanged.RemoveAllListeners();
            inputField.onValueChanged.AddListener(delegate (string data)
            {
                SendBetRequest(data);
            });
            UpdateState(ButtonState.NORMAL);
        }

        /// <summary>
        /// Builds a new list of ten two-digit seat strings on each read. Any other bet type returns
        /// an empty list.
        /// </summary>
        internal List<string> seatStrings
        {
            get
            {
                List<string> seats = new List<string>();
                switch (groupBetType)
                {
                    case GroupBetType.Row:
                        for (int i = 0; i < 10; i++)
                        {
                            // Row seats share the tens digit: index 3 gives "30" through "39".
                            seats.Add((i + index * 10).ToString("D2"));
                        }
                        break;
                    case GroupBetType.Column:
                        for (int i = 0; i < 10; i++)
                        {
                            // Column seats share the units digit: index 3 gives "03", "13", and on
                            // up to "93".
                            seats.Add((i * 10 + index).ToString("D2"));
                        }
                        break;
                    case GroupBetType.Diagonal:
                        List<string> list = new List<string>();
                        // An index outside 0–9 leaves list empty, so the copy loop below throws on
                        // list[0].
                        switch (index.ToString())
                        {
                            case "0":
                                // Each diagonal starts at 9 and the index. The tens digit then
                                // falls by one and the units digit rises by one, wrapping 9 to 0.
                                // For index 2 this gives 92, 83, …, 29, then 10, 01.
                                list = new List<string>()
                                {
                                    "90",
                                    "81",
                                    "72",
                                    "63",
                                    "54",
                                    "45",
                                    "36",
                                    "27",
                                    "18",
                                    "09"
                                }; break;
                            case "1":
                                list = new List<string>()
                                {
                                    "91",
                                    "82",
                                    "73",
                                    "64",
                                    "55",
                                    "46",
                                    "37",
                                    "28",
                                    "19",
                                    "00"
                                }; break;
                            case "2":
                                list = new List<string>()
                                {
                                    "92",
                                    "83",
                                    "74",
                                    "65",
                                    "56",
                                    "47",
                                    "38",
                                    "29",
                                    "10",
                                    "01"
                                }; break;
                            case "3":
                                list = new List<string>()
                                {
                                    "93",
                                    "84",
                                    "75",
                                    "66",
                                    "57",
                                    "48",
                                    "39",
                                    "20",
                                    "11",
                                    "02"
                                }; break;
                            case "4":
                                list = new List<string>()
                                {
                                    "94",
                                    "85",
                                    "76",
                                    "67",
                                    "58",
                                    "49",
                                    "30",
                                    "21",
                                    "12",
                                    "03"
                                }; break;
                            case "5":
                                list = new List<string>()
                                {
                                    "95",
                                    "86",
                                    "77",
                                    "68",
                                    "59",
                                    "40",
                                    "31",
                                    "22",
                                    "13",
                                    "04"
                                }; break;
                            case "6":
                                list = new List<string>()
                                {
                                    "96",
                                    "87",
                                    "78",
                                    "69",
                                    "50",
                                    "41",
                                    "32",
                                    "23",
                                    "14",
                                    "05"
                                }; break;
                            case "7":
                                list = new List<string>()
                                {
                                    "97",
                                    "88",
                                    "79",
                                    "60",
                                    "51",
                                    "42",
                                    "33",
                                    "24",
                                    "15",
                                    "06"
                                }; break;
                            case "8":
                                list = new List<string>()
                                {
                                    "98",
                                    "89",
                                    "70",
                                    "61",
                                    "52",
                                    "43",
                                    "34",
                                    "25",
                                    "16",
                                    "07"
                                }; break;
                            case "9":
                                list = new List<string>()
                                {
                                    "99",
                                    "80",
                                    "71",
                                    "62",
                                    "53",
                                    "44",
                                    "35",
                                    "26",
                                    "17",
                                    "08"
                                }; break;
                        }
                        for (int i = 0; i < 10; i++)
                        {
                            seats.Add(list[i]);
                        }
                        break;
                    default:
                        break;
                }
                return seats;
            }
        }

        public void ShowHighlight()
        {

        }

        public void DisableHighlight()
        {

        }

        private void SendBetRequest(string chipData)
        {
            // The button sound plays on every change, including the changes that only undo.
            gameS.PlayMusic(Music.BUTTON);
            Debug.Log("Group seat chip data " + chipData);
            // An empty field and a "0" both clear this group's bet. Any other text must parse as
            // an integer, or int.Parse throws.
            if (chipData.Length > 0)
            {
                if (chipData != "0")
                {
                    int chip = int.Parse(chipData);
                    // A drop from 50 to 20 sets isReduced to true. A rise from 20 to 50 leaves it
                    // false.
                    bool isReduced = lastBetValue > chip;
                    lastBetValue = chip;
                    // The GameObject name, not the parsed index, identifies the group in a bet
                    // request.
                    gameS.SendGroupBetRequest(chip, name, groupBetType, isReduced, delegate (Exception e) { OnError(e); });
                }
                else
                {
                    lastBetValue = 0;
                    // The undo request carries this button's bet type and index.
                    gameS.SendUndoBetArrayRequest(0, 2, groupBetType, index.ToString(), Error: delegate (Exception e) { OnError(e); });
                }
            }
            else
            {
                lastBetValue = 0;
                gameS.SendUndoBetArrayRequest(0, 2, groupBetType, index.ToString(), Error: delegate (Exception e) { OnError(e); });
            }
        }

        public void OnPointerClicked()
        {
            UpdateState(ButtonState.SELECTED);
        }

        /// <summary>
        /// Setting the text below raises onValueChanged, so the shortened amount is sent again. For
        /// example, a rejected 125 becomes 12 and a bet for 12 follows. A one-character amount is
        /// left as typed.
        /// </summary>
        public void OnError(Exception e)
        {
            if ((inputField != null) && (inputField.text.Length > 1))
            {
                inputField.text = inputField.text.Substring(0, inputField.text.Length - 1);
            }

            // Only these two exception types produce a status message; any other failure only
            // trims the text.
            if (e is NotEnoughCoinsException)
                gameS.UpdateStatusMsg(Constants_DCI.NOT_ENOUGH_POINTS);
            else if (e is MaxLimitReachedException)
                gameS.UpdateStatusMsg(Constants_DCI.MAX_LIMIT_REACHED);
        }

        /// <summary>
        /// Resets the tint only; the input field itself stays active.
        /// </summary>
        public void DisableInputField()
        {
            UpdateState(ButtonState.NORMAL);
        }

        /// <summary>
        /// The selection tint goes on the Image of the second child. SELECTED also plays the
        /// selection sound.
        /// </summary>
        void UpdateState(ButtonState buttonState)
        {
            switch (buttonState)
            {
                case ButtonState.NORMAL:
                    transform.GetChild(1).GetComponent<Image>().color = Color.white;
                    break;
                case ButtonState.SELECTED:
                    gameS.PlayMusic(Music.SELECTED);
                    transform.GetChild(1).GetComponent<Image>().color = Color.blue;
                    break;
                default:
                    break;
            }
        }

        internal void Clear()
        {
            // Emptying the text fires the value listener, which sends an undo request for this
            // group.
            inputField.text = string.Empty;
            UpdateState(ButtonState.NORMAL);
            // Once the game holds no seat bets, the clear, double and bet buttons are turned off
            // and evens and odds are turned on.
            if (gameS.seatBetDict.Count <= 0)
            {
                gameS.EnableGameButtons(GameUtil.ButtonType.CLEAR, false);
                gameS.EnableGameButtons(GameUtil.ButtonType.DOUBLE, false);
                gameS.EnableGameButtons(GameUtil.ButtonType.BET, false);
                gameS.EnableGameButtons(GameUtil.ButtonType.EVENS, true);
                gameS.EnableGameButtons(GameUtil.ButtonType.ODDS, true);
            }
        }
    }
}
