// Stand-in for the Unity engine (not Unity itself): keys and axes as the host holds them (Host.Hold), read a frame
// at a time. KeyCode keeps Unity's numbers for the codes it names: those the game and its players use.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		private static HashSet<KeyCode> now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		private static Dictionary<string, float> axesNow = new Dictionary<string, float>();

		public static bool GetKey(KeyCode key) => now.Contains(key);
		public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !before.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !now.Contains(key) && before.Contains(key);
		public static float GetAxis(string axisName) => axesNow.TryGetValue(axisName, out float value) ? value : 0;
		public static float GetAxisRaw(string axisName) => GetAxis(axisName);

		internal static void NextFrame()
		{
			before = now;
			now = new HashSet<KeyCode>(held);
			axesNow = axes;
		}
	}

	/// <summary>Twenty codes to a joystick: JoystickButton0 is any pad's, Joystick1Button0 the first pad's.</summary>
	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Space = 32,
		E = 101,
		RightShift = 303, LeftShift, RightControl,
		JoystickButton0 = 330,
		Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button16 = 366, Joystick1Button17, Joystick1Button18,
		Joystick2Button0 = 370, Joystick2Button1, Joystick2Button2, Joystick2Button16 = 386, Joystick2Button17, Joystick2Button18,
	}
}
