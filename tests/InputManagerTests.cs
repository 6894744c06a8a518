/*
 * Checks that InputManager reports each input for one player only. Buttons read Down on the frame
 * a key goes down, Constant while it is held and Up on the frame after release. Axes read the
 * named input suffixed with the player index plus one. Each test holds keys or axis values for
 * whole frames through Match.Frames before querying InputManager.Instance.
 */
using UnityEngine;
using Xunit;

public class InputManagerTests : Match
{
	[Fact]
	public void KeyReadsDownConstantAndUpForItsPlayerOnly()
	{
		Frames(1, KeyCode.Return);
		InputManager input = InputManager.Instance;
		Assert.True(input.GetCompDevInputButton(CompDevInput.Move, 1, ButtonStateType.Down));
		Assert.True(input.GetCompDevInputButton(CompDevInput.Move, 1, ButtonStateType.Constant));
		Assert.False(input.GetCompDevInputButton(CompDevInput.Move, 0, ButtonStateType.Constant));

		// A second held frame keeps Constant but drops Down.
		Frames(1, KeyCode.Return);
		Assert.False(input.GetCompDevInputButton(CompDevInput.Move, 1, ButtonStateType.Down));
		Assert.True(input.GetCompDevInputButton(CompDevInput.Move, 1, ButtonStateType.Constant));

		// Holding no key releases Return, so this frame reads Up.
		Frames(1);
		Assert.True(input.GetCompDevInputButton(CompDevInput.Move, 1, ButtonStateType.Up));
		Assert.False(input.GetCompDevInputButton(CompDevInput.Move, 1, ButtonStateType.Constant));
	}

	[Fact]
	public void AxisReadsByItsNameAndThePlayersNumber()
	{
		Frames(1, Axis("Horizontal_2", -1));
		InputManager input = InputManager.Instance;
		Assert.Equal(-1, input.GetCompDevInputAxis(CompDevInput.DirectionHorizontal, 1));
		Assert.Equal(0, input.GetCompDevInputAxis(CompDevInput.DirectionHorizontal, 0));
		// An input of the other kind reads nothing
		Assert.Equal(0, input.GetCompDevInputAxis(CompDevInput.Move, 1));
		Assert.False(input.GetCompDevInputButton(CompDevInput.DirectionHorizontal, 1, ButtonStateType.Constant));
	}

	[Fact]
	public void ControllerModeReadsEachPlayersOwnPad()
	{
		Scene.Start(InputMode.Controller);
		// In controller mode player index 1 reads joystick 2: its button 0 counts as Move and
		// LeftStickVertical_2 as the vertical direction.
		Frames(1, Axis("LeftStickVertical_2", 1), KeyCode.Joystick2Button0);
		InputManager input = InputManager.Instance;
		Assert.True(input.GetCompDevInputButton(CompDevInput.Move, 1, ButtonStateType.Down));
		Assert.False(input.GetCompDevInputButton(CompDevInput.Move, 0, ButtonStateType.Down));
		Assert.False(input.GetCompDevInputButton(CompDevInput.Dash, 1, ButtonStateType.Down));
		Assert.Equal(1, input.GetCompDevInputAxis(CompDevInput.DirectionVertical, 1));
		Assert.Equal(0, input.GetCompDevInputAxis(CompDevInput.DirectionVertical, 0));
	}
}
