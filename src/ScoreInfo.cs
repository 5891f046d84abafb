/*
 * Plain score record saved in the leaderboard XML, holding a numeric score for sorting, a display
 * string and a money amount.
 */
using UnityEngine;

public class ScoreInfo {
    public int score;
    public string scoreStr;
    public int money;
    public ScoreInfo(int s, string str, int m) {
        this.money = m;
        this.score = s;
        this.scoreStr = str;
    }
    public ScoreInfo(int s, string str) {
        this.score = s;
        this.scoreStr = str;
    }
    /// <summary>
    /// XmlSerializer needs this parameterless constructor to rebuild entries.
    /// </summary>
    public ScoreInfo() { }

    /// <summary>
    /// Expects go to have a child named score with a TextMesh; it shows scoreStr, not score.
    /// </summary>
    public virtual void initLeaderboardUI(GameObject go) {
        go.transform.Find("score").GetComponent<TextMesh>().text = scoreStr;
    }
}
