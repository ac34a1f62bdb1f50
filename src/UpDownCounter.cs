/*
 * Holds an integer kept within a min and max, shows it in a label, and steps it by a fixed amount;
 * every Value assignment clamps before notifying listeners.
 */
using System;
using UnityEngine;

public class UpDownCounter : MonoBehaviour
{
    public UILabel displayLable;
    public System.Action<int> onValueChange;

    [SerializeField] private int _min;
    [SerializeField] private int _max;
    [SerializeField] private int _value;
    public int IncrementAmount;

    public int Min
    {
        get { return _min; }
        set
        {
            // Changing a bound re-clamps the value without notifying listeners.
            _min = value;
            RefreshLabel();
        } 
    }

    public int Max
    {
        get { return _max; }
        set
        {
            _max = value;
            RefreshLabel();
        } 
    }

    public int Value
    {
        get { return _value; }
        set
        {
            _value = value;
            RefreshLabel();
            // Listeners get the clamped value: with range 0..10, value 9 and increment 5, Next
            // passes 10.
            if (onValueChange != null)
                onValueChange(_value);
        } 
    }

    private void Start()
    {
        RefreshLabel();
    }

    void RefreshLabel()
    {
        _value = Mathf.Clamp(_value, _min, _max);
        displayLable.text = string.Empty + _value;
    }

    public void Next()
    {
        Value = _value + IncrementAmount;
    }

    public void Prev()
    {
        Value = _value - IncrementAmount;
    }
}
