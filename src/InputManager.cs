using UnityEngine;

/// <summary>
/// Reads each player's CompDevInputs from the keyboard, or from that player's own gamepad in the
/// layout of the OS it runs on. Gamepad index 0 is player 1 and joystick 1.
/// </summary>
public class InputManager : MonoBehaviour
{
	public static InputManager Instance;

	public InputMode Mode = InputMode.Keyboard;

	// One entry per CompDevInput. KeyboardKeys holds one key per player.
	public CompDevMappedInput[] MappedInputs = {
		new CompDevMappedInput { MappedCompDevInput = CompDevInput.Move, KeyboardKeys = new[] { KeyCode.Space, KeyCode.Return }, ControllerInput = ControllerCode.A },
		new CompDevMappedInput { MappedCompDevInput = CompDevInput.Dash, KeyboardKeys = new[] { KeyCode.LeftShift, KeyCode.RightShift }, ControllerInput = ControllerCode.X },
		new CompDevMappedInput { MappedCompDevInput = CompDevInput.UsePowerup, KeyboardKeys = new[] { KeyCode.E, KeyCode.RightControl }, ControllerInput = ControllerCode.B },
		new CompDevMappedInput { MappedCompDevInput = CompDevInput.DirectionHorizontal, IsKeyboardAxis = true, KeyboardAxis = KeyboardAxisCode.Horizontal,
			IsControllerAxis = true, ControllerInput = ControllerCode.LeftStickHorizontalAxis },
		new CompDevMappedInput { MappedCompDevInput = CompDevInput.DirectionVertical, IsKeyboardAxis = true, KeyboardAxis = KeyboardAxisCode.Vertical,
			IsControllerAxis = true, ControllerInput = ControllerCode.LeftStickVerticalAxis },
	};

	private OS CurrentOS;

	void Awake()
	{
		Instance = this;

		if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
			CurrentOS = OS.Mac;
		else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
			CurrentOS = OS.Windows;
		else
			CurrentOS = OS.Linux;
	}

	public bool GetCompDevInputButton(CompDevInput input, int gamePadIndex, ButtonStateType state)
	{
		KeyCode key = KeyCode.None;
		CompDevMappedInput mapped = GetMappedInput(input);

		if (Mode == InputMode.Keyboard && !mapped.IsKeyboardAxis && gamePadIndex < mapped.KeyboardKeys.Length)
		{
			key = mapped.KeyboardKeys[gamePadIndex];
		}
		else if (Mode == InputMode.Controller && !mapped.IsControllerAxis)
		{
			// Joystick n's buttons start at Joystick1Button0 + 20 * (n - 1).
			KeyCode button = GetControllerInput(mapped.ControllerInput).Key;
			if (button != KeyCode.None)
				key = KeyCode.Joystick1Button0 + 20 * gamePadIndex + (button - KeyCode.JoystickButton0);
		}

		if (key == KeyCode.None)
			return false;

		switch (state)
		{
		case ButtonStateType.Down:
			return Input.GetKeyDown(key);
		case ButtonStateType.Up:
			return Input.GetKeyUp(key);
		default:
			return Input.GetKey(key);
		}
	}

	/// <summary>
	/// Axes are named after the axis and the player's number, e.g. "Horizontal_1" or
	/// "LeftStickVertical_2".
	/// </summary>
	public float GetCompDevInputAxis(CompDevInput input, int gamePadIndex)
	{
		CompDevMappedInput mapped = GetMappedInput(input);
		string suffix = "_" + (gamePadIndex + 1);

		if (Mode == InputMode.Keyboard && mapped.IsKeyboardAxis)
			return Input.GetAxis(mapped.KeyboardAxis + suffix);
		if (Mode == InputMode.Controller && mapped.IsControllerAxis)
			return Input.GetAxis(GetControllerInput(mapped.ControllerInput).Axis + suffix);
		return 0;
	}

	private CompDevMappedInput GetMappedInput(CompDevInput input)
	{
		return System.Array.Find(MappedInputs, m => m.MappedCompDevInput == input);
	}

	/// <summary>
	/// The button or axis for a ControllerCode on this OS. Buttons are the JoystickButton codes of
	/// any pad.
	/// </summary>
	private ControllerMappedInput GetControllerInput(ControllerCode code)
	{
		int macOffset = CurrentOS == OS.Mac ? 16 : 0;

		switch (code)
		{
		case ControllerCode.A:
			return new ControllerMappedInput(KeyCode.JoystickButton0 + macOffset);
		case ControllerCode.B:
			return new ControllerMappedInput(KeyCode.JoystickButton0 + macOffset + 1);
		case ControllerCode.X:
			return new ControllerMappedInput(KeyCode.JoystickButton0 + macOffset + 2);
		case ControllerCode.LeftStickHorizontalAxis:
			return new ControllerMappedInput("LeftStickHorizontal");
		case ControllerCode.LeftStickVerticalAxis:
			return new ControllerMappedInput("LeftStickVertical");
		default:
			return new ControllerMappedInput(KeyCode.None);
		}
	}
}
