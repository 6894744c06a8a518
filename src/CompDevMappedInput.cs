using UnityEngine;

/// <summary>
/// Data structure to map CompDevInput to the different types of input.
/// </summary>
[System.Serializable]
public class CompDevMappedInput
{
    public CompDevInput MappedCompDevInput;

    public bool IsKeyboardAxis;
    public KeyboardAxisCode KeyboardAxis;

    public KeyCode[] KeyboardKeys;

    public bool IsControllerAxis;
    public ControllerCode ControllerInput;
}
