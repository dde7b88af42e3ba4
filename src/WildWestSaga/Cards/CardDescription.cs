/*
 * Plain data record pairing a card id with a name and an image path string.
 */
using UnityEngine;

namespace WildWestSaga.Cards
{
    public class CardDescription
    {

        public int id;
        public string name;
        public string img;

        public CardDescription(int newId, string newName, string newUrlPath)
        {
            id = newId;
            name = newName;
            img = newUrlPath;
        }
    }
}
