/*
 * Base for the upgrade buttons: it holds the UI component references and the list index of the
 * shown upgrade, and animates the buy button in or out when IsAvailable changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.Upgrades.UpgradesHandler
{
  public class BaseUpgradeHandler : MonoBehaviour
  {
    [SerializeField]
    protected ComponentsReferences componentsRefs;

    /// <summary>
    /// Index of the shown upgrade in its source list, set by the subclasses' SetUpgrade.
    /// </summary>
    protected int upgradeIndex;

    public bool IsAvailable{get; protected set;}

    public int UpgradeIndex{get{return this.upgradeIndex;}}

    #region Setup

    ///<summary>
    /// Set ui buy clicked available
    /// </summary>
    protected void changeBuyAvailability()
    {
      // Runs only when interactable differs from IsAvailable, so repeated checks with the same
      // result don't restart the tweens.
      if(this.componentsRefs.UpgradeBtn.interactable != this.IsAvailable){
        this.componentsRefs.UpgradeBtn.interactable = this.IsAvailable;

        var rect = this.componentsRefs.UpgradeBtn.GetComponent<RectTransform>();
        var shadowRect = this.componentsRefs.UpgradeBtnShadow;
        var targetPos = Vector3.zero;
        if(this.IsAvailable){
          LeanTween.move(rect, targetPos, CommonStatics.STANDARD_ANIMATION_TIME);

          LeanTween.move(shadowRect, new Vector3(8.2f, 6.5f, 0f), CommonStatics.STANDARD_ANIMATION_TIME * 0.6f);
        }else{
          // An unavailable button slides left by its own width.
          targetPos.x -= rect.sizeDelta.x;
          LeanTween.move(rect, targetPos, CommonStatics.STANDARD_ANIMATION_TIME);

          // The shadow waits 40% of the standard time and then moves for 60%, so with a time T it
          // ends at T, together with the button.
          LeanTween.move(shadowRect, new Vector3(-32f, 6.5f, 0f), CommonStatics.STANDARD_ANIMATION_TIME* 0.6f)
              .setDelay(CommonStatics.STANDARD_ANIMATION_TIME * 0.4f);
        }
      }
    }
    #endregion

    [System.Serializable]
    public struct ComponentsReferences
    {
      public Text NameText;
      public Text DescriptionText;
      public Text CostText;

      public Button UpgradeBtn;
      public Image IconImg;
      public RectTransform UpgradeBtnShadow;
    }
  }
}
