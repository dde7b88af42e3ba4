/*
 * Drives one leaderboard row: it writes the rank, name and score into its two labels, keeps copies
 * in public fields, and tints its background to mark a highlighted row.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.Ranks
{
    public class RankRowHandler : MonoBehaviour
    {
        [SerializeField] Text nameTxt;
        [SerializeField] Text scoreTxt;
        [SerializeField] public Image bg;

        public string username;
        public int position;
        public double score;

        public int Rank { get; private set; }

        public void UpdatePlayerData(int newRank, string userName, double score)
        {
            Rank = newRank;
            nameTxt.text = Rank.ToString() + ". " + userName;
            // The n0 format adds group separators and shows no decimals, e.g. 12345.6 shows as
            // 12,346 under an English culture.
            scoreTxt.text = score.ToString("n0");
            username = userName;
            position = newRank;
            this.score = score;
        }

        public void HighlightBg(bool highlight)
        {
            bg.color = highlight ? new Color32(255, 58, 0, 146) : new Color32(255, 255, 255, 39);
        }
    }
}
