// The start: builds the game's scene as the engine would load it, then reads the player's
// commands from standard input, one a line, and prints what the screen shows after each. Given a
// results file, it starts the game server's stand-in on port 8045 to answer from it.
using System;

if (args.Length > 0)
    GameServer.Start(8045, args[0]);
Scene scene = new Scene("http://127.0.0.1:8045");
scene.Wait(1);
Console.WriteLine(scene.Show());
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Trim().Split(' ', 2);
    string arg = words.Length > 1 ? words[1] : "";
    switch (words[0])
    {
        case "click":
            scene.Click(arg);
            break;
        case "type":
            scene.Type(arg);
            break;
        case "wait":
            scene.Wait(float.Parse(arg));
            break;
        case "cancel":
            scene.ticketCancelPanel.UpdateTicketData(arg);
            break;
        case "ok":
            scene.Click("OK");
            break;
        case "back":
            scene.Click("Cancel");
            break;
        default:
            Console.WriteLine("commands: click NAME, type TEXT, wait SECONDS, cancel ID, ok, back");
            continue;
    }
    scene.Wait(0.5f);
    Console.WriteLine("> " + line);
    Console.WriteLine(scene.Show());
}
