// Stand-in for the game server: it answers today's results from a file, and nothing else. It is
// not the real server. Run: dotnet run --project stubs/GameServer -- PORT RESULTS_FILE
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Answers GET /gameserver/printerGameResultREST/listTodayGames?username=&amp;game=&amp;time= with
/// the records of the results file (a JSON array of {"game", "spinTime": "yyyy-MM-dd HH:mm:ss",
/// "luckyNo", "bonusSpinVal"}) for that game whose spinTime falls on the day that time names
/// (milliseconds from 1970-01-01 to its midnight), newest first. The file is read at each request.
/// </summary>
public static class GameServer
{
    public static void Main(string[] args)
    {
        Start(int.Parse(args[0]), args[1]);
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(int port, string resultsFile)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
                Answer(await listener.GetContextAsync(), resultsFile);
        });
        return listener;
    }

    static void Answer(HttpListenerContext context, string resultsFile)
    {
        HttpListenerRequest request = context.Request;
        string body = "";
        if (request.Url.AbsolutePath == "/gameserver/printerGameResultREST/listTodayGames")
        {
            DateTime day = new DateTime(1970, 1, 1).AddMilliseconds(double.Parse(request.QueryString["time"]));
            JsonNode[] records = JsonNode.Parse(File.ReadAllText(resultsFile)).AsArray()
                .Where(r => (string)r["game"] == request.QueryString["game"] && SpinTime(r).Date == day)
                .OrderByDescending(SpinTime)
                .Select(r => r.DeepClone())
                .ToArray();
            body = new JsonArray(records).ToJsonString();
        }
        else
        {
            context.Response.StatusCode = 404;
        }
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body));
        context.Response.Close();
    }

    static DateTime SpinTime(JsonNode record)
    {
        return DateTime.ParseExact((string)record["spinTime"], "yyyy-MM-dd HH:mm:ss", null);
    }
}
