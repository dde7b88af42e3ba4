/*
 * Value type for one leaderboard entry: rank, username and score, settable only through the
 * constructor.
 */
using UnityEngine;

public struct RankInfo : System.IComparable<RankInfo>
{
    public RankInfo(int newRank, string newName, double newScore) : this()
    {
        Rank = newRank;
        Username = newName;
        Score = newScore;
    }
    public int Rank { get; private set; }
    public string Username { get; private set; }
    public double Score { get; private set; }

    /// <summary>
    /// Compares by Rank alone, so a sort gives ascending rank and entries with equal rank compare
    /// equal whatever their name or score.
    /// </summary>
    public int CompareTo(RankInfo other)
    {
        return Rank.CompareTo(other.Rank);
    }
}
