/*
 * Fills the reset pop-up whenever its window is shown: onShow first writes the expected pioneer,
 * settler and card gains, then chooses which buttons and texts to show from whether a reset is
 * allowed and the device is online. When the next city starts a new area of 60, checkChangeArea
 * replaces the gains written earlier with empty values and a new description, so the call order in
 * onShow matters. RESET_X_LEFT_POS moves the plain reset button left to make room for the gold
 * one.
 */
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.Pioneers;
using WildWestSaga.WindowHandlers;

namespace WildWestSaga.PopUpReset
{
    public class PopUpResetHandler : MonoBehaviour
    {
        private WindowHandlerBase window;

        [SerializeField]
        private PioneersManager pionMan;

        [SerializeField]
        private RectTransform simpleResetBtnT;

        [SerializeField]
        public GameObject resetBtnGo;

        [SerializeField]
        private Text resetGoldCostTxt;

        [Tooltip("Text to show in pop up when going west.")]
        [SerializeField]
        private Text descriptionTxt;

        [SerializeField]
        public GameObject goldResetBtnGo;

        [SerializeField]
        private GameObject NoConnectionGo;

        [SerializeField]
        private CardsProgressHandler cardsProgress;

        [SerializeField]
        private ProgressHandler pioneersProgress;

        [SerializeField]
        private ProgressHandler supportersProgress;

        [SerializeField]
        private GameObject descriptionWhenNotAvailableGo;

        [SerializeField]
        private Text targetPioneersWhenNotAvailable;

        private const float RESET_X_LEFT_POS = -200f;

        private void Awake()
        {
            window = GetComponent<WindowHandlerBase>();
            window.ShowWindowEvent += onShow;
        }

        private void updateProgressValues()
        {
            // Cards shown are those the pioneers manager computes for the reset plus the booster
            // amount kept in progress data.
            int cardsEarned = pionMan.CalculateCardsEarnedForReset() + GameManager.Instance.progressData.CardsResetEarnedBooster;
            cardsProgress.UpdateAmount(cardsEarned);

            // Current and claimable pioneers are pooled, and a floored share by the city's settler
            // percentage moves to settlers. With 100 current, 50 claimable and 0.1, supAdded is
            // 15; 15 is passed to RemoveAmount on the pool of 150, and with 20 settlers the new
            // settlers value is 35.
            InfiniteNumber supporters = new InfiniteNumber(pionMan.CurrentData.CurrentPioneers.Amount + pionMan.CurrentData.ClaimPioneers.Amount);
            double supAdded = System.Math.Floor(supporters.Amount * pionMan.GetSettlersPercentageOfCurrentCity());
            supporters.RemoveAmount(supAdded);

            InfiniteNumber newSupporters = new InfiniteNumber(pionMan.CurrentData.Settlers.Amount + supAdded);
            pioneersProgress.UpdateAmount(pionMan.CurrentData.CurrentPioneers, supporters);
            supportersProgress.UpdateAmount(pionMan.CurrentData.Settlers, newSupporters);
        }

        private void checkResetButtons()
        {
            //In case the boost button was clicked to play the video, and the ad wasn't watched. Just to guarantee it's interactable again.
            resetBtnGo.GetComponent<Button>().interactable = true;
            goldResetBtnGo.GetComponent<Button>().interactable = true;

            // Three outcomes: reset allowed and online shows the reset button, with the gold
            // button left to checkChangeArea; allowed but offline shows only the no-connection
            // notice; not allowed hides all three and shows the population target instead.
            if (pionMan.CanReset())
            {
                bool hasInternet = (Application.internetReachability != NetworkReachability.NotReachable);
                if (hasInternet)
                {
                    resetBtnGo.SetActive(true);
                    NoConnectionGo.SetActive(false);
                    checkChangeArea();
                }
                else
                {
                    resetBtnGo.SetActive(false);
                    goldResetBtnGo.SetActive(false);
                    NoConnectionGo.SetActive(true);
                }

                descriptionWhenNotAvailableGo.SetActive(false);
                targetPioneersWhenNotAvailable.gameObject.SetActive(false);
            }
            else
            {
                resetBtnGo.SetActive(false);
                goldResetBtnGo.SetActive(false);
                NoConnectionGo.SetActive(false);

                descriptionWhenNotAvailableGo.SetActive(true);
                targetPioneersWhenNotAvailable.gameObject.SetActive(true);

                // Shows claimable over target pioneers, both from ToStringMinimal with the same
                // arguments.
                targetPioneersWhenNotAvailable.text = "Population target\n" +
                                                      pionMan.CurrentData.ClaimPioneers.ToStringMinimal("0.##", false, 3) +
                                                      " / " +
                                                      pionMan.CurrentData.TargetPioneers.ToStringMinimal("0.##", false, 3);
            }
        }

        private void onShow()
        {
            updateProgressValues();
            checkResetButtons();
        }

        private void checkChangeArea()
        {
            // Cost is looked up for the city the reset leads to, one past the current index, and
            // is set even on a frontier jump where the gold button is hidden.
            resetGoldCostTxt.text = GameProgressStatics.GetGoldCostOfReset(pionMan.CurrentData.CityIndex + 1).ToString();
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                //This number should be the city number that is going to be reached, either next city or jumping the frontier.
                bool isJumpingFrontier = ((pionMan.CurrentData.CityIndex + 1) % 60 == 0);
                int area = ((pionMan.CurrentData.CityIndex + 1) / 60) + 1;
                goldResetBtnGo.SetActive(!isJumpingFrontier);
                if (isJumpingFrontier)
                {
                    // With the gold button hidden, the plain reset button is centred at x 0.
                    simpleResetBtnT.anchoredPosition = new Vector2(0, simpleResetBtnT.anchoredPosition.y);
                    descriptionTxt.text = "Your journey is taking you further into the Frontier! Build new townships and expand your enterprise with new types of business!\n"
                                        + "You reached Area " + area.ToString() + " !";

                    // Overwrites the gains written by updateProgressValues with default
                    // InfiniteNumber values, since this runs after it.
                    pioneersProgress.UpdateAmount(pionMan.CurrentData.CurrentPioneers, new InfiniteNumber());
                    supportersProgress.UpdateAmount(pionMan.CurrentData.Settlers, new InfiniteNumber());
                }
                else
                {
                    // Moves the plain button left so the gold button fits beside it.
                    simpleResetBtnT.anchoredPosition = new Vector2(RESET_X_LEFT_POS, simpleResetBtnT.anchoredPosition.y);
                    descriptionTxt.text = "When you Go West, you sell your businesses to claim Pioneers and Settlers! Settlers increase profits, while Pioneers increase profits and unlock new upgrades.";
                }
            }
        }
    }
}
