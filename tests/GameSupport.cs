using System;
using System.IO;
using System.Text;
using UnityEngine;

// One start of the game as the README's start command makes it: a fresh world, a save folder,
// the game server stand-in, the scene, and typed commands.
public sealed class Play : IDisposable
{
    public readonly string Save;
    public readonly GameServer Server;
    public readonly StringWriter Log;
    readonly bool _ownServer;

    public Play(string save = null, GameServer server = null)
    {
        World.Fresh();
        Log = World.CaptureLog();
        Save = save ?? World.TempDir();
        _ownServer = server == null;
        Server = Game.Start(Save, Path.Combine(AppContext.BaseDirectory, "data"), server == null ? null : server.Url) ?? server;
    }

    // Runs typed commands in order and returns what they print.
    public string Do(params string[] commands)
    {
        StringBuilder output = new StringBuilder();
        foreach (string command in commands)
        {
            output.AppendLine(Commands.Run(command));
        }
        return output.ToString();
    }

    public string Show()
    {
        return Commands.Run("show");
    }

    public void Dispose()
    {
        Commands.Run("quit");
        Facebook.Unity.FB.TestLogIn(null, null, null);
        if (_ownServer) Server.Dispose();
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
    }
}
