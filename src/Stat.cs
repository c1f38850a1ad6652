using System;
using UnityEngine;

/// <summary>
/// A named value with a maximum; a bound bar shows CurrentValue / MaxValue. In consume_stats the
/// two values are the lower and upper bound of the amount added.
/// </summary>
[Serializable]
public class Stat
{
    public string name;
    [SerializeField] float current_value;
    public float MaxValue;

    [NonSerialized] public NiceFillBar ReferedSlider;

    public float CurrentValue
    {
        get { return current_value; }
        set
        {
            current_value = value;
            if (ReferedSlider != null)
                ReferedSlider.Value = current_value / MaxValue;
        }
    }

    public void SetCurrentValue(int value)
    {
        CurrentValue = value;
    }
}
