/*
 * Changes a suffix by sliding its label out to local X -80 and swapping the text when that slide
 * finishes. The label then slides back to 0, unless the new suffix is empty, in which case it
 * stays out.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

namespace WildWestSaga.CashMachine
{
    public class SuffixLabel : MonoBehaviour 
    {
        public Text suffix;
        public GameObject label;

        /// <summary>
        /// Starts empty, so asking for an empty suffix before any other does nothing.
        /// </summary>
        private string targetSuffix = string.Empty;
        public void setSuffix(string newSuffix)
        {
            if (targetSuffix != newSuffix)
            {
                targetSuffix = newSuffix;

                // Stops any slide still running on the label before starting the new one.
                LeanTween.cancel(label);
                LeanTween.moveLocalX(label, -80f, 0.5f).setEaseInOutBack().setOnComplete(ChangeSuffix);
            }
        }

        private void ChangeSuffix()
        {
            suffix.text = targetSuffix;

            if (targetSuffix != string.Empty)
            {
                LeanTween.moveLocalX(label, 0f, 0.5f).setEaseInOutBack();
            }
        }
    }
}
