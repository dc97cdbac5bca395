/*
 * Builds the game's object tree in code, sets each component's fields and links, then hands the
 * three roots to Engine.Load, which runs Awake and OnEnable on the active objects. After that the
 * class plays the player: Click, Type and Wait act on the loaded scene, and Show turns what is
 * visible into text. Find, Type and Show all search the same roots depth-first, parents before
 * children. Start and the game's coroutines only run once Wait steps a frame, so a caller must
 * Wait before the board and the draw timer exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DCI1;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as the engine would load it, and the player's side of it:
/// clicks, keys, time passing and what the screen shows. The example and the tests use it.
/// </summary>
public class Scene
{
    public Aptitude.GameController player;
    public GameDCI game;
    public TicketCancelPanel ticketCancelPanel;
    /// <summary>
    /// The searchable scene: objects that are not under one of these roots are never found, typed
    /// into or shown.
    /// </summary>
    readonly GameObject[] roots;

    public Scene(string serverUrl, bool useResultHistory = false)
    {
        GameObject playerObj = new GameObject("GameController");
        player = playerObj.AddComponent<Aptitude.GameController>();
        player.userName = "player";
        player.playerBonus = true;
        player.points = 10000;
        player.serverUrl = serverUrl;

        GameObject uiObj = new GameObject("UIManager");
        uiObj.AddComponent<UIManager>();
        ticketCancelPanel = Add<TicketCancelPanel>("TicketCancelPanel", uiObj);
        ticketCancelPanel.okBtn = Add<Button>("OK", ticketCancelPanel.gameObject);
        ticketCancelPanel.cancelBtn = Add<Button>("Cancel", ticketCancelPanel.gameObject);
        ticketCancelPanel.ticketText = Add<Text>("TicketText", ticketCancelPanel.gameObject);
        // Hidden before Load, so Activate skips it and its Awake and OnEnable wait until something
        // shows it.
        ticketCancelPanel.gameObject.SetActive(false);

        GameObject gameObj = new GameObject("GameDCI");
        game = gameObj.AddComponent<GameDCI>();
        ResultDisplayPanel result = Add<ResultDisplayPanel>("ResultDisplayPanel", gameObj);
        result.drawTimeTxt = Add<Text>("DrawTime", gameObj);
        result.currentDateTxt = Add<Text>("CurrentDate", gameObj);
        result.drawTimeTxt0 = Add<Text>("PanelDrawTime", result.gameObject);
        result.betTypeTxt = Add<Text>("BetType", result.gameObject);
        result.resultBG = Add<Image>("ResultBG", result.gameObject);
        result.resultTxt = Add<Text>("Result", result.gameObject);
        result.bonusImg = Add<Image>("Bonus", result.gameObject);
        result.normalTimer = new Sprite { name = "NormalTimer" };
        result.resultTimer = new Sprite { name = "ResultTimer" };
        result.bonusImages = new[] { "1X", "2X", "3X" }.Select(n => new Sprite { name = n }).ToArray();
        game.resultDisplayPanel = result;

        ScoreCard_DCI card = Add<ScoreCard_DCI>("ScoreCard", gameObj);
        card.useResultHistory = useResultHistory;
        // Has no parent and is not a root, so the row stays outside the scene: it never wakes and
        // Find and Show never see it.
        card.historyPrefab = HistoryRow("History", null);
        card.scoreCardPanel = Make("ScoreCardPanel", card.gameObject);
        // Five rows, "Card0" to "Card4", under the score card panel, each built as HistoryRow lays
        // out its children.
        card.gamehistoryObjs = Enumerable.Range(0, 5).Select(i => HistoryRow("Card" + i, card.scoreCardPanel).transform).ToArray();
        card.resultPanel = Make("ResultPanel", card.gameObject);
        // The scroll view's content object is where the result rows go; the three levels are made
        // from the inside call outward.
        card.resultConstant = Make("Content", Make("Viewport", Make("ScrollView", card.resultPanel))).transform;
        game.scoreCard = card;

        GroupButtonsController controller = Add<GroupButtonsController>("GroupButtons", gameObj);
        controller.rowButtons = GroupButtons("Row", GroupBetType.Row, controller.gameObject);
        controller.colButtons = GroupButtons("Col", GroupBetType.Column, controller.gameObject);
        controller.diagonalButtons = GroupButtons("Diag", GroupBetType.Diagonal, controller.gameObject);
        game.groupButtonsController = controller;

        game.instructionPanel = Add<InstructionPanel_DCI>("InstructionPanel", gameObj);
        game.instructionPanel.msgTxt = Add<Text>("Msg", game.instructionPanel.gameObject);
        AudioManager audio = Add<AudioManager>("AudioManager", gameObj);
        audio.effectSource = Add<AudioSource>("Effects", audio.gameObject);
        audio.wheelSpinSource = Add<AudioSource>("WheelSpin", audio.gameObject);
        audio.wheelSpinSource.clip = new AudioClip();
        audio.buttonClip = new AudioClip();
        audio.selectedClip = new AudioClip();
        game.audioManager = audio;
        // Enum.GetNames lists the names in value order, so gameButtons[(int)ButtonType.BET] is the
        // button named "BET" that Click("BET") reaches.
        game.gameButtons = Enum.GetNames(typeof(GameUtil.ButtonType)).Select(n => Add<Button>(n, gameObj)).ToArray();

        roots = new[] { playerObj, uiObj, gameObj };
        // Awake runs in root order, so GameController.Instance and UIManager.Instance are set
        // here, before any Start.
        Engine.Load(roots);
    }

    static GameObject Make(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        // A null parent leaves the object without a parent.
        go.transform.SetParent(parent?.transform);
        return go;
    }

    static T Add<T>(string name, GameObject parent) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// A row of today's results: child 0 holds the time, child 1 the number and the bonus badge.
    /// </summary>
    static GameObject HistoryRow(string name, GameObject parent)
    {
        GameObject row = Make(name, parent);
        Add<Text>("Time", Make("TimeBox", row));
        GameObject number = Make("NumberBox", row);
        Add<Text>("Number", number);
        Add<Text>("BadgeTxt", Make("Badge", number));
        return row;
    }

    /// <summary>
    /// Ten group buttons, each with its field (child 1) holding a closed input field (its child 1).
    /// </summary>
    static GroupBtn_DCI[] GroupButtons(string prefix, GroupBetType type, GameObject parent)
    {
        // Children are made in a fixed order: child 1 is "Field" and its child 1 is "Input", the
        // path that GameDCI.DisableInputFields and Show's label depend on.
        return Enumerable.Range(0, 10).Select(i =>
        {
            GroupBtn_DCI button = Add<GroupBtn_DCI>(prefix + i, parent);
            button.groupBetType = type;
            // The Button sits on the group button's own object, so Click("Row3") finds it and
            // calls ButtonClick.
            button.gameObject.AddComponent<Button>().onClick.AddListener(button.ButtonClick);
            Make("Label", button.gameObject);
            GameObject field = Make("Field", button.gameObject);
            field.AddComponent<Image>();
            Make("Frame", field);
            Add<InputField>("Input", field).gameObject.SetActive(false);
            return button;
        }).ToArray();
    }

    IEnumerable<GameObject> Objects()
    {
        return roots.SelectMany(Tree);
    }

    static IEnumerable<GameObject> Tree(GameObject go)
    {
        // Pre-order: the object first, then each child's whole subtree in child order; inactive
        // objects are included.
        return new[] { go }.Concat(Enumerable.Range(0, go.transform.childCount).SelectMany(i => Tree(go.transform.GetChild(i).gameObject)));
    }

    public GameObject Find(string name)
    {
        // First match in tree order wins, and a name that matches nothing throws
        // InvalidOperationException.
        return Objects().First(go => go.name == name);
    }

    /// <summary>
    /// A click reaches a button only when it is shown and interactable.
    /// </summary>
    public void Click(string name)
    {
        // The named object must carry a Button, otherwise GetComponent returns null.
        Button button = Find(name).GetComponent<Button>();
        if (button.interactable && button.gameObject.activeInHierarchy)
            button.onClick.Invoke();
    }

    /// <summary>
    /// Types into the open input field a key at a time, the first key replacing what it held (the
    /// field selects all on focus), then ends the edit; "" empties it.
    /// </summary>
    public void Type(string text)
    {
        // Only the first open field in tree order gets the keys; with none open, First throws.
        InputField field = Objects().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<InputField>()).First(f => f != null);
        // The loop below does nothing for "", so the field is emptied here.
        if (text == "")
            field.text = "";
        for (int i = 0; i < text.Length; i++)
            field.text = (i == 0 ? "" : field.text) + text[i];
        field.onEndEdit.Invoke(field.text);
    }

    public void Wait(float seconds)
    {
        // Whole half-second frames: Wait(1) steps twice, Wait(0.7) also steps twice (one second in
        // all), and zero or less steps none.
        for (float t = 0; t < seconds; t += 0.5f)
            Engine.Step(0.5f);
    }

    /// <summary>
    /// What the screen shows: every shown text and input field, the board, the game buttons that
    /// are on and the stored tickets.
    /// </summary>
    public string Show()
    {
        List<string> lines = new List<string>();
        foreach (GameObject go in Objects().Where(go => go.activeInHierarchy))
        {
            // Empty texts are left out.
            if (go.GetComponent<Text>()?.text is string text && text != "")
                lines.Add(go.name + ": " + text);
            // Labelled by the group button two levels up, e.g. "Row3 input: 20".
            if (go.GetComponent<InputField>() is InputField field)
                lines.Add(field.transform.parent.parent.name + " input: " + field.text);
        }
        // Numbers are ordered by their key, so "05" comes before "12".
        lines.Add("board: " + string.Join(" ", game.seatBetDict.OrderBy(s => s.Key).Select(s => s.Key + "=" + s.Value)));
        // Checks only interactable, not whether the button is active.
        lines.Add("buttons on: " + string.Join(" ", game.gameButtons.Where(b => b.interactable).Select(b => b.name)));
        // Tickets appear in the dictionary's own order.
        foreach (KeyValuePair<string, Dictionary<string, int>> ticket in UIManager.Instance.tickets)
            lines.Add("ticket " + ticket.Key + ": " + string.Join(" ", ticket.Value.OrderBy(s => s.Key).Select(s => s.Key + "=" + s.Value)));
        return string.Join(Environment.NewLine, lines);
    }
}
