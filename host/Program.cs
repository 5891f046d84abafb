using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Boots the game as the engine would: paths, the game server stand-in, the scene, first frames.
/// </summary>
public static class Game
{
    public const int FirstFrames = 5;

    /// <summary>
    /// Starts a game server stand-in unless serverUrl (the server's base address, ending in "/")
    /// names another; returns the started server, or null.
    /// </summary>
    public static GameServer Start(string saveDir, string dataDir, string serverUrl = null)
    {
        Directory.CreateDirectory(saveDir);
        Application.persistentDataPath = Path.GetFullPath(saveDir);
        Application.streamingAssetsPath = Path.GetFullPath(dataDir);
        GameServer server = serverUrl == null ? new GameServer() : null;
        Commands.Clear();
        GameScene.Build(serverUrl ?? server.Url);
        Commands.Frames(FirstFrames);
        // The game signs up or logs in as it comes up; frames go on (a device frame apart) until
        // the server has answered, for at most three seconds.
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (NetWorkController.httpResponseList.Count > 0 && clock.ElapsedMilliseconds < 3000)
        {
            System.Threading.Thread.Sleep(33);
            Engine.Step();
        }
        return server;
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        string save = "save", serverUrl = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--save" && i + 1 < args.Length)
            {
                save = args[++i];
            }
            else if (args[i] == "--server" && i + 1 < args.Length)
            {
                serverUrl = args[++i];
            }
            else
            {
                Console.WriteLine("usage: Host [--save DIR] [--server URL]");
                return 2;
            }
        }
        GameServer server = Game.Start(save, Path.Combine(AppContext.BaseDirectory, "data"), serverUrl);
        Console.WriteLine("ready (save folder " + Application.persistentDataPath + ", server "
            + (serverUrl ?? server.Url) + "); " + Commands.Usage);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            string output = Commands.Run(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
        }
        Console.WriteLine("> quit");
        Console.WriteLine(Commands.Run("quit"));
        server?.Dispose();
        return 0;
    }
}
