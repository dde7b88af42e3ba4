/*
 * Fills the statistics panel from money, reset, unlock and score values that callers push in.
 * Every figure is written to two Text components, a front copy and a back copy, which are updated
 * together. Money figures go through InfiniteNumber formatting, while counts and the score use
 * whole numbers grouped in thousands. Enabling the panel asks the score handler to show the
 * current score.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.Profile
{
    public class StatisticsController : MonoBehaviour
    {
        [SerializeField]
        private Text scoreText;

        [SerializeField]
        private Text cashText;

        [SerializeField]
        private Text sessionCityText;

        [SerializeField]
        private Text areaEarningsText;

        [SerializeField]
        private Text totalResetsText;

        [SerializeField]
        private Text totalInvestorsText;

        [SerializeField]
        private Text sacrificedText;

        [SerializeField]
        private Text unlocksEarnedText;

		[SerializeField]
		private Text scoreTextBack;

		[SerializeField]
		private Text cashTextBack;

		[SerializeField]
		private Text sessionCityTextBack;

		[SerializeField]
		private Text areaEarningsTextBack;

		[SerializeField]
		private Text totalResetsTextBack;

		[SerializeField]
		private Text totalInvestorsTextBack;

		[SerializeField]
		private Text sacrificedTextBack;

		[SerializeField]
		private Text unlocksEarnedTextBack;

		/// <summary>
		/// Scratch value reused so that city and area profits are each wrapped once and then
		/// written to both copies.
		/// </summary>
		private InfiniteNumber temNum;

        public void OnEnable()
        {
            GameManager.Instance.scoreHandler.ShowNewScore();
        }

        public void UpdateMoney(MoneyHandler money)
        {
            updateTextWithInfiniteNumber(cashText, money.Cash);
            updateTextWithInfiniteNumber(cashTextBack, money.Cash);

            // CityProfits is wrapped in a new InfiniteNumber before formatting; the same happens
            // for AreaProfits below.
            temNum = new InfiniteNumber(money.CityProfits);
            updateTextWithInfiniteNumber(sessionCityText, temNum);
            updateTextWithInfiniteNumber(sessionCityTextBack, temNum);

            temNum = new InfiniteNumber(money.AreaProfits);
            updateTextWithInfiniteNumber(areaEarningsText, temNum);
            updateTextWithInfiniteNumber(areaEarningsTextBack, temNum);

            updateTextWithInfiniteNumber(totalInvestorsText, money.InvestorsManager.CurrentData.CurrentPioneers);
            updateTextWithInfiniteNumber(totalInvestorsTextBack, money.InvestorsManager.CurrentData.CurrentPioneers);

            updateTextWithInfiniteNumber(sacrificedText, money.InvestorsManager.CurrentData.SacrificedPioneers);
            updateTextWithInfiniteNumber(sacrificedTextBack, money.InvestorsManager.CurrentData.SacrificedPioneers);
        }

        public void UpdateResetsCount(int newCount)
        {
            // "n0" groups thousands and drops decimals; under an English culture, 12345 becomes
            // "12,345".
            totalResetsText.text = newCount.ToString("n0");
            totalResetsTextBack.text = newCount.ToString("n0");
        }

        public void UpdateUnlocksEarned(int newUnlocksEarned)
        {
            unlocksEarnedText.text = newUnlocksEarned.ToString("n0");
            unlocksEarnedTextBack.text = newUnlocksEarned.ToString("n0");
        }

        private void updateTextWithInfiniteNumber(Text textComp, InfiniteNumber value)
        {
            // Amounts under 1000, such as 950, use the first formatting branch; 1000 or more, such
            // as 1500, use "n2" with the flag off. Both branches pass 3.
            if(value.Amount < 1000)
            {
                textComp.text = value.ToStringMinimal(string.Empty, true, 3);
            }
            else
            {
                textComp.text = value.ToStringMinimal("n2", false, 3);

            }
        }

        public void UpdateScore(CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble newScore)
        {
            scoreText.text = newScore.ToString("n0");
            scoreTextBack.text = newScore.ToString("n0");
        }
    }
}
