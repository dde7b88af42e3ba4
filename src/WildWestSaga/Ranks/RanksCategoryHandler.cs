/*
 * Category selector: SelectCategory asks the shared ranks manager, reached through
 * GameManager.Instance, to switch to this categoryId, passing this handler along.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.Ranks
{
    public class RanksCategoryHandler : MonoBehaviour
    {
        [SerializeField] public UnityEngine.UI.Text titleTxt;
        [SerializeField] public int categoryId;
        [SerializeField] public Animator anim;

        public void SelectCategory()
        {
            GameManager.Instance.ranksMan.ChangeActiveCategory(categoryId, this);
        }
    }
}
