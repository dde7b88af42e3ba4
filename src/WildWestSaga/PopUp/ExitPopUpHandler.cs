/*
 * Fills a pop-up with randomly chosen other games each time it is enabled, showing each game's
 * downloaded image and name and opening its store link when clicked. Awake caches one Image and
 * one child Text per showcase object and points the ImageDownloader at the shared base URL.
 * ShowShuffledGames then requests as many games as there are slots, and OnClickedGame reads from
 * that same selection.
 */
using Belritia;
using Belritia.ImageDownloader;
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.PopUp
{
    public class ExitPopUpHandler : SimplePopUpHandler
    {
        [Tooltip(
            "Reference to the GameObjects showcasing the games."
        )]
        [SerializeField]
        private GameObject[] GamesGO = default;

        private Image[] gamesImgs;
        private Text[] gamesTxts;

        private int showcaseLength;
        private ImageDownloader imgDownloader;

        private GameData[] gamesCurrentlyShowing;

        private void Awake()
        {
            showcaseLength = GamesGO.Length;
            gamesImgs = new Image[showcaseLength];
            gamesTxts = new Text[showcaseLength];
            for (int i = 0; i < GamesGO.Length; i++)
            {
                gamesImgs[i] = GamesGO[i].GetComponent<Image>();
                gamesTxts[i] = GamesGO[i].GetComponentInChildren<Text>();
            }

            imgDownloader = GetComponent<ImageDownloader>();
            imgDownloader.SetUrl(OtherGamesSingleton.Singleton.BaseURL);
        }

        /// <summary>
        /// i is the slot index, so it picks from the games chosen by the most recent shuffle.
        /// </summary>
        public void OnClickedGame(int i)
        {
            Application.OpenURL(gamesCurrentlyShowing[i].storeLink);
        }

        private void OnEnable()
        {
            ShowShuffledGames();
        }

        public void ShowShuffledGames()
        {
            gamesCurrentlyShowing = OtherGamesSingleton.Singleton.GetRandomGames(showcaseLength);
            for (int i = 0; i < GamesGO.Length; i++)
            {
                imgDownloader.LoadImage(gamesCurrentlyShowing[i].ImageLink, gamesImgs[i], null);
                gamesTxts[i].text = gamesCurrentlyShowing[i].Name;
            }
        }
    }
}
