using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.WindowHandlers;

namespace Example.Scenes
{
    /// <summary>
    /// The first-start terms pop-up's buttons and the update window's button, wired once
    /// GameManager exists.
    /// </summary>
    public static partial class MainScene
    {
        private static void BuildSave()
        {
            // TermsPopUp with its Accept and Decline buttons comes from BuildWindows, and
            // UpdateWindow from WireGameManager. Both must have run first, because Find returns
            // null for a missing child.
            GameObjectWindowHandler terms = canvas.transform.Find("TermsPopUp").GetComponent<GameObjectWindowHandler>();
            Add<Text>("Text", terms.gameObject).text = "Personalised ads help keep the saloon open. Do you accept them?";
            foreach (bool accept in new[] { true, false })
            {
                Button button = terms.transform.Find(accept ? "Accept" : "Decline").GetComponent<Button>();
                button.transform.Find("Text").GetComponent<Text>().text = accept ? "Accept" : "Decline";
                // Each lambda captures its own accept from the foreach, and it reads gameManager
                // only when clicked.
                button.onClick.AddListener(() =>
                {
                    gameManager.ChooseTerms(accept);
                    terms.Hide();
                });
            }

            UpdateWindowHandler update = canvas.transform.Find("UpdateWindow").GetComponent<UpdateWindowHandler>();
            update.Get<Button>("linkBtn").onClick.AddListener(update.OpenUpdateUrl);
        }
    }
}
