/// <summary>
/// Declares the enumerations used by input code: gamepad buttons and axes, which input mode is
/// active, the two keyboard axes, and the three host operating systems.
/// </summary>
public enum ControllerCode {
	None,
	LeftBumper,
	RightBumper,
	Back,
	Start,
	XboxButton,
	Y,
	X,
	A,
	B,
	DPadUp,
	DPadDown,
	DPadLeft,
	DPadRight,
	LeftStickClick,
	RightStickClick,
	LeftStickHorizontalAxis,
	LeftStickVerticalAxis,
	RightStickHorizontalAxis,
	RightStickVerticalAxis,
	LeftTriggerAxis,
	RightTriggerAxis,
	DPadHorizontalAxis,
	DPadVerticalAxis,
}

public enum InputMode {
	None,
	Keyboard,
	Controller,
}

public enum KeyboardAxisCode {
	Horizontal,
	Vertical,
}

public enum OS {
	Mac,
	Windows,
	Linux,
}
