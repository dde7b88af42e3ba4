/*
 * An empty ScriptableObject with only a default constructor and no state.
 */
using CodeStage.AntiCheat.Storage;
using UnityEngine;

namespace WildWestSaga
{
    public class PlayerPrefsTools : ScriptableObject
    {
        public PlayerPrefsTools()
        {
        }
    }
}
