// Stand-in for the LeanTween asset's LeanTweenType (no asset here): the easing curves the game uses.
public enum LeanTweenType
{
    linear,
    easeOutQuart,
    easeInBack,
    easeOutBack,
    easeInOutBack,
    easeInElastic,
    easeOutExpo,
    easeOutSine
}
