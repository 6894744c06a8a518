/*
 * Holds one controller binding as either a key or a named axis; the constructor used sets IsAxis
 * and blanks the other field, to KeyCode.None or an empty string.
 */
using UnityEngine;

/// <summary>
/// Class for mapping device inputs.
/// </summary>
[System.Serializable]
public class ControllerMappedInput
{
    public bool IsAxis;
    public KeyCode Key;
    public string Axis;

    public ControllerMappedInput(KeyCode key)
    {
        this.IsAxis = false;
        Key = key;
        Axis = string.Empty;
    }

    public ControllerMappedInput(string axis)
    {
        this.IsAxis = true;
        Key = KeyCode.None;
        Axis = axis;
    }
}
