/*
 * Extends KongregateControl with its own static instance and a per-user progress check. When the
 * API is enabled, the current kongId is compared with the ID saved under USER_ID_PREF. If they
 * differ, all PlayerPrefs and ObscuredPrefs are wiped and the new ID is stored. The item list
 * arrives as JSON through OnItemList and is deserialized with Newtonsoft.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using Belritia.Kongregate;

namespace WildWestSaga.Kongregate
{
    public class KongregateControlWWS : KongregateControl
    {
        public static KongregateControlWWS WWSInstance;

        private List<KongItem> items;
        
        public List<KongItem> Items
        {
            get { return items; }
        }

        public bool RequiresProgressPurge { get; private set; }

        protected override void initialise()
        {
            base.initialise();

            // Only the first instance that initialises while the base Instance exists becomes
            // WWSInstance and runs the user check. Later instances skip both.
            if (KongregateControl.Instance != null && WWSInstance == null)
            {
                // Keep only this instance for WWS. This prevents referencing at the wrong object
                WWSInstance = this;
                checkUser();
            }
        }
        
        public void checkUser()
        {
            if (IsEnabled)
            {
                if (ObscuredPrefs.HasKey(USER_ID_PREF))
                {
                    PrintToJsConsole("User: " + kongId + " saved user: " + ObscuredPrefs.GetString(USER_ID_PREF));
                    if (kongId != ObscuredPrefs.GetString(USER_ID_PREF))
                    {
                        // Purge progress.
                        UnityEngine.PlayerPrefs.DeleteAll();
                        // The DeleteAll calls also remove the saved ID, so it is written back
                        // right away and the next check finds the same user.
                        ObscuredPrefs.DeleteAll();
                        ObscuredPrefs.SetString(USER_ID_PREF, kongId);
                        PrintToJsConsole("Diffrent user. PlayerPrefs deleted.");
                    }
                }
                else
                {
                    // The first run has no saved ID, so it only records the user and deletes no
                    // progress.
                    ObscuredPrefs.SetString(USER_ID_PREF, kongId);
                    PrintToJsConsole("New user " + kongId);
                }
            }
            else
            {
                PrintToJsConsole("Kong api not available.");
            }
        }

        public void OnItemList(string itemString)
        {
            // Each call replaces the whole list rather than merging into it.
            items = JsonConvert.DeserializeObject<List<KongItem>>(itemString);
        }

        public void ItemsList()
        {
        }

        public void PrintToJsConsole(string data)
        {
        }
    }
}
