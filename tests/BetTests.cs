/*
 * Drives a Scene as a player would: each test clicks group buttons, types stakes and then reads
 * the game's seat-bet dictionary, the names of its interactable game buttons, the instruction
 * message or the tickets held by UIManager.Instance. xUnit builds a new instance, and so a new
 * Scene, for every test, and the constructor lets half a second of scene time pass before the
 * first click. Parallel runs are turned off for the assembly, so these tests and those using the
 * static GameServer never run at once.
 */
using System.Collections.Generic;
using System.Linq;
using DCI1;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Bets, the board's buttons and tickets, played through the scene as the player would.
/// </summary>
public class BetTests
{
    readonly Scene scene = new Scene("http://127.0.0.1:9");

    public BetTests()
    {
        scene.Wait(0.5f);
    }

    Dictionary<string, int> board => scene.game.seatBetDict;

    string buttonsOn => string.Join(" ", scene.game.gameButtons.Where(b => b.interactable).Select(b => b.name));

    /// <summary>
    /// Clicking the group makes its field the one that receives typing. Typing 0 or an empty string
    /// takes that group's bet back.
    /// </summary>
    void Bet(string group, string stake)
    {
        scene.Click(group);
        scene.Type(stake);
    }

    [Fact]
    public void GroupBetsAddUpOnTheirNumbersAndUndoAlone()
    {
        Bet("Row3", "20");
        Bet("Col5", "30");
        Bet("Diag0", "5");
        // Row3 and Col5 cover ten numbers each and share 35, which gives 19. Diag0 adds eight new
        // ones and also covers 36 and 45, so its 5 lands on top: 36 is 20+5, 45 is 30+5 and 35 is
        // 20+30.
        Assert.Equal(27, board.Count);
        Assert.Equal(20, board["30"]);
        Assert.Equal(50, board["35"]);
        Assert.Equal(25, board["36"]);
        Assert.Equal(35, board["45"]);
        Assert.Equal(5, board["09"]);

        // A zero stake removes only Row3's share. 30 held nothing else and drops out, 35 falls
        // back to Col5's 30, and the button's lastBetValue returns to 0.
        Bet("Row3", "0");
        Assert.False(board.ContainsKey("30"));
        Assert.Equal(0, scene.Find("Row3").GetComponent<GroupBtn_DCI>().lastBetValue);
        Assert.Equal(30, board["35"]);
        // An empty stake undoes Col5 in the same way, which leaves 45 with only Diag0's 5.
        Bet("Col5", "");
        Assert.False(board.ContainsKey("35"));
        Assert.Equal(5, board["45"]);
    }

    [Fact]
    public void ABetOverALimitShowsItsMessageAndDropsTheLastDigit()
    {
        // With 1000 points, typing 600 brings up the limit message. The field drops its last digit
        // and 60 goes on each Row1 number.
        scene.player.points = 1000;
        Bet("Row1", "600");
        Assert.Equal(Constants_DCI.MAX_LIMIT_REACHED, scene.game.instructionPanel.msgTxt.text);
        Assert.Equal("60", scene.Find("Row1").transform.GetChild(1).GetChild(1).GetComponent<InputField>().text);
        Assert.Equal(60, board["10"]);

        // 50 on Row2 brings up the not-enough-points message instead and is likewise cut to 5,
        // while Row1's 60 stays.
        Bet("Row2", "50");
        Assert.Equal(Constants_DCI.NOT_ENOUGH_POINTS, scene.game.instructionPanel.msgTxt.text);
        Assert.Equal(5, board["20"]);
        Assert.Equal(60, board["10"]);
    }

    [Fact]
    public void ClearEmptiesTheBoardAndSwitchesTheGameButtonsBack()
    {
        // An empty board leaves only EVENS and ODDS interactable. Any bet switches to the CLEAR
        // and BET group, and CLEAR switches back.
        Assert.Equal("EVENS ODDS", buttonsOn);
        Bet("Row1", "5");
        Bet("Diag2", "5");
        Assert.Equal("CLEAR DOUBLE BET", buttonsOn);

        scene.Click("CLEAR");
        Assert.Empty(board);
        Assert.Equal("EVENS ODDS", buttonsOn);
    }

    [Fact]
    public void BetStoresTheBoardAsATicket()
    {
        // BET stores the board as the single entry of UIManager.Instance.tickets and empties the
        // board. Col2's ten numbers, 92 among them, each carry 15.
        Bet("Col2", "15");
        scene.Click("BET");
        Dictionary<string, int> ticket = Assert.Single(UIManager.Instance.tickets).Value;
        Assert.Equal(10, ticket.Count);
        Assert.Equal(15, ticket["92"]);
        Assert.Empty(board);
    }

    [Fact]
    public void TheCancelDialogDeletesTheTicketOnOkAndKeepsItOnCancel()
    {
        Bet("Row0", "1");
        scene.Click("BET");
        // Opens the dialog directly for ticket 1, the id this first ticket gets, and waits half a
        // second before the text is read.
        scene.ticketCancelPanel.UpdateTicketData("1");
        scene.Wait(0.5f);
        Assert.Equal("Are You Sure you want to Cancel TicketID 1", scene.ticketCancelPanel.ticketText.text);
        scene.Click("Cancel");
        Assert.False(scene.ticketCancelPanel.gameObject.activeSelf);
        Assert.Single(UIManager.Instance.tickets);

        scene.ticketCancelPanel.UpdateTicketData("1");
        scene.Click("OK");
        Assert.Empty(UIManager.Instance.tickets);
        Assert.False(scene.ticketCancelPanel.gameObject.activeSelf);
    }
}
