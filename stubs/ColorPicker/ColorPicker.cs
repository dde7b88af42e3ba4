// Stand-in for the HSV Color Picker asset's ColorPicker (no asset here): a component whose colour change event the game listens to.
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class ColorChangedEvent : UnityEvent<Color>
{
}

public class ColorPicker : MonoBehaviour
{
    public ColorChangedEvent onValueChanged = new ColorChangedEvent();
}
