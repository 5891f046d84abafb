using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// The data files (Prop.bytes, Iap.bytes, User.bytes) ship in the streaming-assets folder and are
/// read from the persistent data folder. Each holds JSON encrypted with GameTool.Encrypt(json, true).
/// </summary>
public static class GameDataManager
{
    static readonly string[] files = { "Prop.bytes", "Iap.bytes", "User.bytes" };

    /// <summary>
    /// Copies the shipped files that are missing; an existing file, User.bytes above all, is kept.
    /// Also makes the avatar folder.
    /// </summary>
    public static void CopyData()
    {
        Directory.CreateDirectory(GetUserPath());
        foreach (string name in files)
        {
            string dest = Path.Combine(getFilePathURL(), name);
            if (!File.Exists(dest))
                File.Copy(Path.Combine(Application.streamingAssetsPath, name), dest);
        }
    }

    public static string getFilePathURL()
    {
        return Application.persistentDataPath;
    }

    public static string ReadDecryptFile(string path, string fileName)
    {
        return GameTool.Decrypt(File.ReadAllText(Path.Combine(path, fileName)), true);
    }

    /// <summary>
    /// Writes the current User in the shape UserData.loadData reads, with "" for a null field.
    /// </summary>
    public static void SaveDataThread()
    {
        User u = UserData.getUserData();
        JsonData user = new JsonData();
        user["id"] = u.getUserID() ?? "";
        user["sid"] = u.getSID() ?? "";
        user["name"] = u.getName() ?? "";
        user["money"] = u.getMoney() ?? "";
        user["attack"] = u.getAttack() ?? "";
        user["double"] = u.getDouble() ?? "";
        user["star"] = u.getStar() ?? "";
        user["closestool"] = u.getClosestool() ?? "";
        user["score"] = u.getScore() ?? "";
        user["scoretime"] = u.getScoreTime() ?? "";
        user["headurl"] = u.getHeadURL() ?? "";
        user["fbid"] = u.getFBID() ?? "";
        JsonData root = new JsonData();
        root["User"] = user;
        string text = GameTool.Encrypt(root.ToJson(), true);
        File.WriteAllText(Path.Combine(getFilePathURL(), "User.bytes"), text);
    }

    public static string GetUserPath()
    {
        return Path.Combine(Application.persistentDataPath, "UserHead");
    }
}
