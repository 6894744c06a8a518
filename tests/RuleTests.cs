/*
 * Checks the rules behind the jobs, one scene per test: equal speeds keep the carrier, a carrier
 * or holder takes nothing more, an owner cannot spring its own hazard, and Leech takes from
 * whichever player springs it.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : Match
{
	[Fact]
	public void NoStealAtEqualSpeed()
	{
		Go();
		Package package = Carry("Player1");
		// Player2 stands still 20 units from the motionless carrier, so their speeds tie across
		// two frames of contact.
		Place("Player2", package.transform.position + new Vector3(20, 0, 0));
		Frames(2);
		Assert.Same(Find("Player1"), package.Carrier);
	}

	[Fact]
	public void SecondPackageIsNotPickedUpWhileOneIsHeld()
	{
		Go();
		Package second = Spawn("Package").GetComponent<Package>();
		Package first = Carry("Player1");
		Place("Player1", second.transform.position);
		Frames(1);
		Assert.Null(second.Carrier);
		Assert.Same(Find("Player1"), first.Carrier);
	}

	[Fact]
	public void HeldPowerupIsNotTakenAndItsHolderTakesNoOther()
	{
		Go();
		Powerup held = Take("Player1", CompDevPowerup.Stop);
		Place("Player2", held.transform.position);
		Frames(1);
		Assert.Same(Find("Player1"), held.Holder);
		Assert.Equal(0, GameController.Player2Score);

		// Player1 still holds Stop when it rides onto this Leech powerup.
		Powerup other = Spawn("LeechPowerup").GetComponent<Powerup>();
		Place("Player1", other.transform.position);
		Frames(1);
		Assert.Null(other.Holder);
		Assert.Equal(Powerup.PICKUP_POINT_VALUE, GameController.Player1Score);
	}

	[Fact]
	public void OwnerNeverSpringsItsOwnHazard()
	{
		Go();
		Take("Player1", CompDevPowerup.Stop);
		Frames(1, KeyCode.E);
		Vector2 hazard = Find("StopHazard").transform.position;
		// Riding away and back makes a fresh enter with the hazard, which has otherwise been
		// touching its owner since the drop.
		Place("Player1", hazard + new Vector2(64, 0));
		Frames(1);
		Place("Player1", hazard);
		Frames(1);
		Assert.NotNull(Find("StopHazard"));
		Assert.Equal(Powerup.PICKUP_POINT_VALUE, GameController.Player1Score);
	}

	[Fact]
	public void LeechOfPlayerTwoTakesFromPlayerOne()
	{
		Go();
		Take("Player2", CompDevPowerup.Leech);
		Frames(1, KeyCode.RightControl);
		Place("Player1", Find("LeechHazard").transform.position);
		Frames(1);
		Assert.Equal(-Hazard.LEECH_SUBTRACT_VALUE, GameController.Player1Score);
		Assert.Equal(Powerup.PICKUP_POINT_VALUE + Hazard.POINT_VALUE, GameController.Player2Score);
	}
}
