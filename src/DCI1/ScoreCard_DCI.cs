/*
 * Fetches today's draw results from the game server and shows them in one of two layouts, picked
 * by useResultHistory. One is a scrolling list with a slot for each draw of the day; the other is
 * a fixed card of rows. Init shows the matching panel, builds the list slots, then starts the
 * request. loadResult waits for the response and turns each entry into a SpinHistory. It reverses
 * the server's order and fills the slots from 0 up, then scrolls to the last one filled. For the
 * card it also passes the latest entries to ShowSpinHistory. UpdateResultData writes every slot
 * and row for both layouts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using static GameUtil;

namespace DCI1
{
    public class ScoreCard_DCI : MonoBehaviour
    {
        /// <summary>
        /// True shows the scrolling result list; false shows the fixed score card.
        /// </summary>
        public bool useResultHistory;
        public GameObject scoreCardPanel;
        /// <summary>
        /// Rows of the fixed card, used by Reset and ShowSpinHistory.
        /// </summary>
        public Transform[] gamehistoryObjs;
        public GameObject historyPrefab;
        public GameObject resultPanel;
        public Transform resultConstant;
        [Space]
        public BonusSprites bonusImages;
        [Space]
        public List<GameObject> gamehistoryObjsList = new List<GameObject>();

        /// <summary>
        /// 24 * 60 / totalGameTime gives the slot count: 5 makes 288 slots, and 0 would divide by
        /// zero.
        /// </summary>
        public int totalGameTime = 5;

        List<SpinHistory> resultHistory = new List<SpinHistory>();

        internal void Init()
        {
            // Exactly one of the two panels is active after this.
            resultPanel.SetActive(useResultHistory);
            scoreCardPanel.SetActive(!useResultHistory);
            // The slots must exist before the results arrive, since loadResult writes into them by
            // index.
            CreateHistoryObject();
            LoadResultData();
        }

        internal void LoadResultData()
        {
            WWW www = new WWW(todayResultsUrl);
            StartCoroutine(loadResult(www));
        }

        /// <summary>
        /// The game server's request for today's results, for the card and the draw.
        /// </summary>
        internal string todayResultsUrl
        {
            get
            {
                // The date is the local date at midnight, as milliseconds since the epoch start. A
                // date one day after that start gives 86400000, and "####" prints it with no
                // decimals.
                DateTime start = new DateTime(1970, 1, 1);
                DateTime dateNow = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                TimeSpan timeSpan = (dateNow - start);
                string timeMSecs = timeSpan.TotalMilliseconds.ToString("####");
                // The query carries the user name, the game code DC1 and the time value above.
                return Aptitude.GameController.Instance.serverUrl + "/gameserver/printerGameResultREST/listTodayGames?username=" +
                    Aptitude.GameController.Instance.userName + "&game=DC1&time=" + timeMSecs;
            }
        }

        string jsonData(WWW www)
        {
            // Returns the body only once the request is done, which loadResult waits for before
            // calling.
            if (www.isDone)
                return www.text;
            else
                return "not loaded";
        }

        IEnumerator loadResult(WWW www)
        {
            // Checks once per frame until the request is done.
            while (!www.isDone)
                yield return null;
            Debug.Log(www.url);
            // A failed request keeps the results already shown.
            if (!string.IsNullOrEmpty(www.error))
                yield break;
            string data = jsonData(www);
            // The response must be a JSON array. Each element must hold string spinTime and
            // luckyNo fields and an integer bonusSpinVal.
            JsonData j = JsonMapper.ToObject(data);
            resultHistory.Clear();
            for (int i = 0; i < j.Count; i++)
            {
                string drawTime = (string)j[i]["spinTime"];
                string luckyNo = (string)j[i]["luckyNo"];
                int bonusSpin = (int)j[i]["bonusSpinVal"];
                string timing;
                if (bonusSpin == 1)
                {
                    timing = "N";
                }
                else
                {
                    timing = bonusSpin.ToString() + "X";
                }

                // Keeps the hours and minutes after the first space: a time part of 14:35:00
                // becomes "14:35". A value with no space makes dateAndTime[1] throw.
                string[] dateAndTime = drawTime.Split(new char[] { ' ' });
                string[] timeParts = dateAndTime[1].Split(new char[] { ':' });
                drawTime = timeParts[0] + ":" + timeParts[1];
                SpinHistory spinHistory = new SpinHistory(luckyNo, bonusSpin, drawTime);

                resultHistory.Add(spinHistory);
            }

            resultHistory.Reverse();
            for (int i = 0; i < resultHistory.Count; i++)
            {
                // Entry i goes to slot i, so more entries than slots would throw.
                UpdateResultData(i, resultHistory[i], gamehistoryObjsList[i].transform);
                if (i == resultHistory.Count - 1)
                {
                    ScrollTo(gamehistoryObjsList[i].transform);
                }
            }

            if (!useResultHistory)
            {
                // The fixed card shows the latest results, newest in row 0.
                Dictionary<int, SpinHistory> latest = new Dictionary<int, SpinHistory>();
                // Stops at whichever is smaller: the number of results or the number of card rows.
                for (int i = 0; i < resultHistory.Count && i < gamehistoryObjs.Length; i++)
                {
                    latest[i] = resultHistory[resultHistory.Count - 1 - i];
                }
                ShowSpinHistory(latest);
            }
        }

        private void CreateHistoryObject()
        {
            int totalItemCount = 24 * 60 / totalGameTime;
            Vector2 constantSize = resultConstant.GetComponent<RectTransform>().sizeDelta;
            // The content height is half the slot count times 57, in integer math: 288 slots give
            // 144 * 57 = 8208.
            resultConstant.GetComponent<RectTransform>().sizeDelta = new Vector2(constantSize.x, totalItemCount / 2 * 57);
            for (int i = 0; i < totalItemCount; i++)
            {
                GameObject go = Instantiate(historyPrefab, resultConstant);
                go.transform.name = "SC_" + i;
                gamehistoryObjsList.Add(go);
                // Each slot starts blank with a bonus of 1, which keeps its bonus badge hidden.
                UpdateResultData(i, new SpinHistory(String.Empty, 1, string.Empty), go.transform);
            }
        }

        private void ScrollTo(Transform target)
        {
            var contentPanel = resultConstant.GetComponent<RectTransform>();
            // Layout is refreshed first so the slot positions read below are current.
            Canvas.ForceUpdateCanvases();
            // The offset between the content and the target is taken in the space of
            // resultConstant's grandparent. The content's y is then set to that offset less 250.
            Vector2 targetPos = (Vector2)resultConstant.parent.parent.InverseTransformPoint(contentPanel.position) - (Vector2)resultConstant.parent.parent.InverseTransformPoint(target.position);
            Vector2 normalizedPosition = contentPanel.anchoredPosition;
            normalizedPosition.y = targetPos.y - 250;
            contentPanel.anchoredPosition = normalizedPosition;
        }

        /// <summary>
        /// Blanks the time and number and hides the bonus badge on card rows only; list slots are
        /// untouched. Unity also calls a MonoBehaviour method named Reset in the editor when the
        /// component is added or reset.
        /// </summary>
        public void Reset()
        {
            foreach (Transform data in gamehistoryObjs)
            {
                data.GetChild(0).GetChild(0).GetComponent<Text>().text = string.Empty;
                data.GetChild(1).GetChild(0).GetComponent<Text>().text = string.Empty;
                data.GetChild(1).GetChild(1).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Rows with no key in the dictionary keep what they showed, and keys beyond the row count
        /// are ignored.
        /// </summary>
        internal void ShowSpinHistory(Dictionary<int, SpinHistory> spinHistoryDict)
        {
            for (int i = 0; i < gamehistoryObjs.Length; i++)
            {
                if (spinHistoryDict.ContainsKey(i))
                {
                    UpdateResultData(i, spinHistoryDict[i], gamehistoryObjs[i]);
                }
            }
        }

        /// <summary>
        /// Expects the prefab layout: child 0 holds the time text, child 1 holds the number text,
        /// and child 1 also holds a bonus badge with its own text.
        /// </summary>
        void UpdateResultData(int i, SpinHistory spinHistory, Transform obj)
        {
            obj.GetChild(0).gameObject.SetActive(true);
            obj.GetChild(0).GetChild(0).GetComponent<Text>().text = spinHistory.drawTime;

            // The list prefixes a number with "BD" and leaves empty slots blank. The card shows
            // the raw number.
            if (useResultHistory)
            {
                if (spinHistory.luckyNo != string.Empty)
                {
                    obj.GetChild(1).GetChild(0).GetComponent<Text>().text = "BD" + spinHistory.luckyNo;
                }
                else
                {
                    obj.GetChild(1).GetChild(0).GetComponent<Text>().text = String.Empty;
                }
            }
            else
            {
                obj.GetChild(1).GetChild(0).GetComponent<Text>().text = spinHistory.luckyNo;
            }

            // The badge appears only for a bonus above 1 with player bonus on: a bonus of 3 shows
            // "3X".
            if (spinHistory.bonusSpin > 1 && Aptitude.GameController.Instance.playerBonus)
            {
                obj.GetChild(1).GetChild(1).gameObject.SetActive(true);
                obj.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = spinHistory.bonusSpin + "X";
            }
            else
            {
                obj.GetChild(1).GetChild(1).gameObject.SetActive(false);
            }
        }
    }
}
