/*
 * Exercises the game's library components in a bare scene instead of the full game: the
 * Leaderboards score list, HightScore's per-name best file, slow motion and billboards, Config
 * lookups and GameInfoSerialize saves. Fresh resets the world and points
 * Application.persistentDataPath at a folder. Calling it again with the same folder imitates a
 * restart, which must read back what was written. Board builds a leaderboard whose row prefab is
 * made as an asset, so the row is not started as a scene object.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A plain save type whose two fields the save test checks after a restart.
/// </summary>
public class SavedRun { public int level; public float time; }

// A saved-game component as a game makes one: it names the type of its save.
public class RunSave : GameInfoSerialize
{
    /// <summary>
    /// Starts as an empty SavedRun, so the property always holds something that the test can cast
    /// to SavedRun.
    /// </summary>
    public override object gameInfo { get; set; } = new SavedRun();
}

public class LibDataTests
{
    static string Fresh(string dir = null)
    {
        World.Fresh();
        // A given folder is reused, so the saved files of an earlier "start" are still there.
        Application.persistentDataPath = dir ?? World.TempDir();
        return Application.persistentDataPath;
    }

    static Leaderboards Board(int max)
    {
        // The row is built in asset mode, so the board can copy it as a prefab.
        GameObject row = Lib.Asset(() =>
        {
            GameObject go = new GameObject("row");
            // The row's "score" TextMesh is where the test reads each shown score.
            Lib.Child("score", go.transform).AddComponent<TextMesh>();
            return go;
        });
        GameObject board = new GameObject("board");
        // Each row sits one unit lower than the one before, so the test orders rows by height,
        // highest first, to get display order.
        Lib.Child("rows", board.transform).AddComponent<ItemsBar3d>().offset = new Vector3(0, -1, 0);
        Leaderboards lb = board.AddComponent<Leaderboards>();
        lb.leaderboardPrefab = row;
        // maxCount caps how many scores the board keeps.
        lb.maxCount = max;
        return lb;
    }

    [Fact]
    public void L18_LeaderboardShowsScoresBestFirstAndReadsThemBack()
    {
        string dir = Fresh();
        Leaderboards board = Board(24);
        // The scores are added out of order, so the sorting comes from the board.
        board.addLeaderboard(new ScoreInfo(300, "3.00"));
        board.addLeaderboard(new ScoreInfo(900, "9.00"));
        board.addLeaderboard(new ScoreInfo(500, "5.00"));
        board.showLeaderboards();
        // One frame lets the shown rows be built.
        Engine.Step();
        var rows = board.itemsBar.transform.Cast<Transform>().OrderByDescending(t => t.localPosition.y)
            .Select(t => t.Find("score").GetComponent<TextMesh>().text);
        Assert.Equal(new[] { "9.00", "5.00", "3.00" }, rows);
        Fresh(dir);
        // A new board after the restart reads the file back sorted, best first.
        Assert.Equal(new[] { 900, 500, 300 }, Board(24).scoreInfos.Select(s => s.score));
    }

    [Fact]
    public void Leaderboards_HighLeaderIsTheBestScore()
    {
        Fresh();
        Leaderboards board = Board(24);
        board.addLeaderboard(new ScoreInfo(300, "3.00"));
        board.addLeaderboard(new ScoreInfo(900, "9.00"));
        // highLeader is the highest score, whatever the order of adding.
        Assert.Equal(900, board.highLeader.score);
    }

    [Fact]
    public void Leaderboards_FullBoardDropsLowerScoresReplacesTheLowestAndTrimsOnRead()
    {
        string dir = Fresh();
        Leaderboards board = Board(3);
        foreach (int s in new[] { 50, 40, 30 }) board.addLeaderboard(new ScoreInfo(s, s.ToString()));
        board.addLeaderboard(new ScoreInfo(20, "low")); // below the lowest: dropped
        board.addLeaderboard(new ScoreInfo(30, "tie")); // equal to the lowest: takes its place
        // The tie at 30 replaced the old 30, and 20 never entered.
        Assert.Equal(new[] { "50", "40", "tie" }, board.scoreInfos.Select(s => s.scoreStr));
        board.addLeaderboard(new ScoreInfo(45, "new"));
        // 45 lands between 50 and 40 and pushes the lowest entry, the tied 30, off the full board.
        Assert.Equal(new[] { "50", "new", "40" }, board.scoreInfos.Select(s => s.scoreStr));
        Fresh(dir);
        Assert.Equal(new[] { 50, 45 }, Board(2).scoreInfos.Select(s => s.score)); // a longer file keeps its top entries
    }

    [Fact]
    public void HightScore_KeepsTheBestScorePerNameAndDropsAnUnreadableFile()
    {
        string dir = Fresh();
        HightScore hs = new GameObject("best").AddComponent<HightScore>();
        // With no file for the name, read returns null.
        Assert.Null(hs.read<HightScore.Info>("easy"));
        hs.save("easy", new HightScore.Info { score = 50 });
        hs.save("easy", new HightScore.Info { score = 30 });
        // Saving 30 after 50 keeps 50, because only a better score is written.
        Assert.Equal(50, hs.read<HightScore.Info>("easy").score);
        hs.save("easy", new HightScore.Info { score = 70 });
        Assert.Equal(70, hs.read<HightScore.Info>("easy").score);
        // A truncated XML file for another name.
        File.WriteAllText(Path.Combine(dir, "hard.xml"), "<Info><score>");
        Assert.Null(hs.read<HightScore.Info>("hard"));
        // Reading the broken file gives null and deletes the file.
        Assert.False(File.Exists(Path.Combine(dir, "hard.xml")));
    }

    [Fact]
    public void L19_SlowMotionEndsOnTimeBillboardsFaceTheCameraAndInfoIsPrinted()
    {
        Camera cam = Lib.Scene();
        // The camera is turned so that facing it is a real rotation, not the identity.
        cam.transform.rotation = Quaternion.Euler(20, 30, 0);
        VisualEffect fx = new GameObject("fx").AddComponent<VisualEffect>();
        Transform face = new GameObject("face").AddComponent<Face2Camera>().transform;
        fx.slowMotion();
        // Slow motion sets the time scale to 0.4 at once.
        Assert.Equal(0.4f, Time.timeScale);
        Engine.Step(25); // 1 s of slow motion takes 30 frames
        Assert.Equal(0.4f, Time.timeScale);
        Engine.Step(10);
        // After 35 frames in all the time scale is back to 1.
        Assert.Equal(1f, Time.timeScale);
        // The billboard's forward matches the camera's forward within 0.001.
        Lib.Near(cam.transform.forward, face.forward, 0.001f);

        GameObject fly = new GameObject("fly");
        Actor actor = fly.AddComponent<Actor>();
        fly.AddComponent<ActorController>().install(false);
        // install(false) leaves the Actor disabled.
        Assert.False(actor.enabled);

        var log = World.CaptureLog();
        new GameObject("os").AddComponent<PrintOSInfo>();
        // Starting PrintOSInfo logs the camera's pixel width, equal to Screen.width.
        Assert.Contains("Camera.main.pixelWidth=" + Screen.width, log.ToString());
    }

    [Fact]
    public void Config_ReturnsValuesUnwrappedOrTheDefault()
    {
        World.Fresh();
        Config config = new GameObject("config").AddComponent<Config>();
        GameObject target = new GameObject("target");
        config.configs["speed"] = 2.5f;
        config.configs["layer"] = new Config.LayerMask { value = 3 };
        config.configs["tag"] = new Config.Tag { value = "Enemy" };
        config.configs["target"] = new Config.Pair(Config.ValueTypeEnum.GameObject) { obj = target };
        config.configs["none"] = null;
        Assert.Equal(2.5f, config.get("speed"));
        // Layer 3 comes back as 8, that is 1 << 3, the layer's mask bit.
        Assert.Equal(8, config.get("layer"));
        Assert.Equal("Enemy", config.get("tag"));
        Assert.Same(target, config.get("target"));
        // A key stored as null returns null, not the fallback.
        Assert.Null(config.get("none", "fallback"));
        Assert.Equal("fallback", config.get("missing", "fallback"));
        // A missing key with no default throws.
        Assert.Throws<Exception>(() => config.get("missing"));
    }

    [Fact]
    public void GameInfoSerialize_SavedGameIsReadAtTheNextStartAndABadFileDropped()
    {
        string dir = Fresh();
        RunSave save = new GameObject("save").AddComponent<RunSave>();
        save.gameInfo = new SavedRun { level = 4, time = 12.5f };
        // saveToMemory writes the save file.
        save.saveToMemory();
        Fresh(dir);
        RunSave again = new GameObject("save").AddComponent<RunSave>();
        // The new component has loaded the saved values on start.
        Assert.Equal(4, ((SavedRun)again.gameInfo).level);
        Assert.Equal(12.5f, ((SavedRun)again.gameInfo).time);
        // The save file is overwritten with truncated XML.
        File.WriteAllText(again.getFileName(), "<SavedRun><level>");
        Fresh(dir);
        new GameObject("save").AddComponent<RunSave>();
        // The component made at the next start removes the unreadable save.
        Assert.False(File.Exists(Path.Combine(dir, "lastGameInfo.xml")));
    }
}
