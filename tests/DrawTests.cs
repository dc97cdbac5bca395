/*
 * Runs scenes against GameServer, which answers with the records written to a temporary file, and
 * checks the result history rows, the card of latest results and the draw sequence. The
 * constructor finds a free loopback port, starts the server there and writes default records: two
 * DC1 results and one DC2 result for today, plus one DC1 result from an earlier day. A test may
 * rewrite the file before calling Start, which builds a Scene aimed at the server, sets whether
 * the player plays bonus and waits one second. The draw test rewrites the file after Start to add
 * the result that is drawn.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using DCI1;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Today's results and the draw, from the game server's stand-in answering from a file.
/// </summary>
public class DrawTests
{
    readonly string resultsFile = Path.GetTempFileName();
    readonly string serverUrl;
    Scene scene;

    public DrawTests()
    {
        // Port 0 makes the system choose a free port. The listener is stopped at once so
        // GameServer can bind that same port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        GameServer.Start(port, resultsFile);
        serverUrl = "http://127.0.0.1:" + port;
        // Only today's DC1 records reach the history. The DC2 record and the earlier-day record
        // are left out, so SC_2 stays blank.
        WriteResults(Record("DC1", "00:05:00", "07", 1), Record("DC1", "00:10:00", "42", 2),
            Record("DC2", "00:15:00", "55", 1), "{\"game\": \"DC1\", \"spinTime\": \"2020-01-01 00:20:00\", \"luckyNo\": \"66\", \"bonusSpinVal\": 1}");
    }

    static string Record(string game, string time, string luckyNo, int bonus)
    {
        // spinTime is today's date followed by the given time, such as 00:05:00. luckyNo is sent
        // as a string and bonusSpinVal as a number.
        return "{\"game\": \"" + game + "\", \"spinTime\": \"" + DateTime.Now.ToString("yyyy-MM-dd ") + time + "\", \"luckyNo\": \"" + luckyNo + "\", \"bonusSpinVal\": " + bonus + "}";
    }

    void WriteResults(params string[] records)
    {
        File.WriteAllText(resultsFile, "[" + string.Join(",", records) + "]");
    }

    void Start(bool useResultHistory, bool playerBonus = true)
    {
        // Tests read the SC_ history rows after passing true and the CardN rows after passing
        // false.
        scene = new Scene(serverUrl, useResultHistory);
        scene.player.playerBonus = playerBonus;
        scene.Wait(1);
    }

    /// <summary>
    /// A history row's time, number and, when shown, its bonus badge.
    /// </summary>
    string Row(string name)
    {
        // Child 0 holds the time and child 1 the number, and the badge sits under the number. Its
        // text is added only while it is active, so a blank row reads as a single space.
        Transform row = scene.Find(name).transform;
        Transform badge = row.GetChild(1).GetChild(1);
        return row.GetChild(0).GetChild(0).GetComponent<Text>().text + " " + row.GetChild(1).GetChild(0).GetComponent<Text>().text
            + (badge.gameObject.activeSelf ? " " + badge.GetChild(0).GetComponent<Text>().text : "");
    }

    [Fact]
    public void TodaysResultsFillTheHistoryOldestFirstWithABadgeOnlyForBonusPlay()
    {
        Start(true);
        // The time 00:05:00 shows as 00:05 and the number gets a BD prefix. A bonusSpinVal of 1
        // hides the badge, while 2 shows 2X.
        Assert.Equal("00:05 BD07", Row("SC_0"));
        Assert.Equal("00:10 BD42 2X", Row("SC_1"));
        Assert.Equal(" ", Row("SC_2"));

        // The same result with bonus 2 loses its badge when playerBonus is off.
        Start(true, false);
        Assert.Equal("00:10 BD42", Row("SC_1"));
    }

    [Fact]
    public void TheFixedCardShowsTheLatestResultsNewestFirst()
    {
        WriteResults(Record("DC1", "00:05:00", "01", 1), Record("DC1", "00:10:00", "02", 1), Record("DC1", "00:15:00", "03", 1),
            Record("DC1", "00:20:00", "04", 1), Record("DC1", "00:25:00", "05", 1), Record("DC1", "00:30:00", "06", 3));
        // Card0 is the newest record (00:30, bonus 3) and Card4 is the fifth newest (00:10). Card
        // numbers have no BD prefix.
        Start(false);
        Assert.Equal("00:30 06 3X", Row("Card0"));
        Assert.Equal("00:10 02", Row("Card4"));
    }

    [Fact]
    public void AtTheDrawTimeTheNewestResultSpinsThenTheBoardClearsAndTheNextRoundStarts()
    {
        Start(true);
        ResultDisplayPanel panel = scene.game.resultDisplayPanel;
        string drawTime = panel.drawTimeTxt.text;
        scene.Click("Row1");
        scene.Type("5");
        // Adds a 00:12 result after the round has begun. The loop then waits up to 700 half-second
        // steps, 350 seconds, for the result panel to open.
        WriteResults(Record("DC1", "00:05:00", "07", 1), Record("DC1", "00:10:00", "42", 2), Record("DC1", "00:12:00", "88", 3));
        for (int i = 0; i < 700 && !panel.gameObject.activeSelf; i++)
            scene.Wait(0.5f);

        // Five seconds after the panel opens, it shows the number and the third bonus image for
        // bonus 3. Another 2.5 seconds close it, clear the Row1 bet, fill SC_2 and move the draw
        // time five minutes on, for example from 00:15 to 00:20.
        scene.Wait(5);
        Assert.Equal("BD88", panel.resultTxt.text);
        Assert.Same(panel.bonusImages[2], panel.bonusImg.sprite);
        scene.Wait(2.5f);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Empty(scene.game.seatBetDict);
        Assert.Equal("00:12 BD88 3X", Row("SC_2"));
        Assert.Equal(DateTime.ParseExact(drawTime, "HH:mm", null).AddMinutes(5).ToString("HH:mm"), panel.drawTimeTxt.text);
    }
}
