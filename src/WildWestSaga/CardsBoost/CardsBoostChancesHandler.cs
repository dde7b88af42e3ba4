/*
 * Shows each card quality's chance as a percentage on its own entry and hides entries whose chance
 * is zero or less.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.CardsBoost
{
    public class CardsBoostChancesHandler : MonoBehaviour
    {
        [SerializeField] private GameObject[] chancesGo;
        private Text[] chancesTxt;
        private void Awake()
        {
            chancesTxt = new Text[chancesGo.Length];
            for (int i = 0; i < chancesGo.Length; i++)
            {
                // Texts are cached once. UpdateChances then needs an array with at least as many
                // values as chancesGo has entries.
                chancesTxt[i] = chancesGo[i].GetComponentInChildren<Text>();
            }
        }

        public void UpdateChances(int[] chances)
        {
            for (int i = 0; i < chancesTxt.Length; i++)
            {
                chancesGo[i].gameObject.SetActive(chances[i] > 0);
                chancesTxt[i].text = chances[i] + "%";
            }
        }
    }
}
