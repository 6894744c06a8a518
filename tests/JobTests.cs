/*
 * Plays whole jobs of the game through frames of held keys and checks what a player would see:
 * shown texts, timer and score texts, GameController's static scores and free spots, values on
 * named objects, and the sounds written to the console. Most tests call Go first, which turns off
 * random spawns and runs the countdown, then spawn packages or powerups by hand and set players
 * straight onto them. Frame counts read as 50 a second, as 31 * 50 for a 31-second wait shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the game, played through play's scene.</summary>
public class JobTests : Match
{
	[Theory]
	[InlineData(KeyCode.Space)]
	[InlineData(KeyCode.Return)]
	public void MoveStartsTheCountdownThenTheMatch(KeyCode move)
	{
		Frames(10);
		// Before any move only the start prompt shows and no free spots are listed yet.
		Assert.Equal(new[] { "StartGameText" }, ShownTexts());
		Assert.Empty(GameController.EmptySpots);

		Frames(1, move);
		Text countdown = Find("CountdownTimerText").GetComponent<Text>();
		List<string> shown = new List<string>();
		while (countdown.text != "GO!")
		{
			Frames(1);
			if (shown.LastOrDefault() != countdown.text)
				shown.Add(countdown.text);
		}
		Assert.Equal(new[] { "3", "2", "1", "GO!" }, shown);
		// Both sides are sorted because ShownTexts follows scene object order, which this test
		// does not fix.
		Assert.Equal(new[] { "Player1ScoreText", "Player2ScoreText", "CountdownTimerText", "GameTimerText" }.OrderBy(n => n), ShownTexts().OrderBy(n => n));
		Assert.Equal("1:00", Find("GameTimerText").GetComponent<Text>().text);
		// 300 cells, less the seven of the wall and the two the players stand on
		Assert.Equal(291, GameController.EmptySpots.Count);
		Assert.True(GameController.GameStart);
	}

	[Theory]
	[InlineData(120, 50, "Player1WinsText")]
	[InlineData(50, 120, "Player2WinsText")]
	[InlineData(80, 80, "ItsADrawText")]
	public void RoundRunsOutFadesShowsTheResultAndRestarts(int player1Score, int player2Score, string result)
	{
		Go();
		// The score texts read these statics, as the Player2 check after 1500 frames, about thirty
		// seconds, shows.
		GameController.Player1Score = player1Score;
		GameController.Player2Score = player2Score;
		Frames(1500);
		Assert.Equal("0:29", Find("GameTimerText").GetComponent<Text>().text);
		Assert.Equal(player2Score.ToString(), Find("Player2ScoreText").GetComponent<Text>().text);

		Image fade = Find("FadeToBlackImage").GetComponent<Image>();
		// The fade starts only once the timer has run out, and the result stays hidden until alpha
		// reaches 1, appearing one frame later.
		while (fade.color.a == 0)
			Frames(1);
		Assert.Equal("0:00", Find("GameTimerText").GetComponent<Text>().text);
		while (fade.color.a < 1)
		{
			Assert.DoesNotContain(result, ShownTexts());
			Frames(1);
		}
		Frames(1);
		Assert.Contains(result, ShownTexts());

		// This instance is kept because the restart brings a new scene, and the loop below waits
		// until the object found by name is a different GameController.
		GameController round = Find("GameController").GetComponent<GameController>();
		// The result is still showing 250 frames, five seconds, later.
		Frames(250);
		Assert.Contains(result, ShownTexts());
		while (Find("GameController").GetComponent<GameController>() == round)
			Frames(1);
		Frames(1);
		// Match's constructor reset these statics before the test, so the zeros, false and empty
		// list here come from the game's own restart.
		Assert.Equal(0, GameController.Player1Score + GameController.Player2Score);
		Assert.False(GameController.GameStart);
		Assert.Empty(GameController.EmptySpots);
		Assert.Equal(new[] { "StartGameText" }, ShownTexts());
	}

	[Fact]
	public void PlayerPedalsDashesIsCappedWrapsAndFacesItsWay()
	{
		Go();
		Rigidbody2D body = Find("Player1").GetComponent<Rigidbody2D>();
		Transform sprite = Find("Player1").transform.Find("Sprite");
		Frames(1, Axis("Horizontal_1", -1), KeyCode.Space);
		Frames(5, Axis("Horizontal_1", -1), KeyCode.Space);
		// Six frames of pedalling left reach -50 and go no further, and the sprite turns to 180
		// degrees to face left.
		Assert.Equal(new Vector2(-50, 0), body.velocity);
		Assert.Equal(180, sprite.rotation.eulerAngles.z, 3);

		Frames(1, KeyCode.LeftShift);
		// The dash adds -400 to the -50 of pedalling.
		Assert.Equal(-450, body.velocity.x, 3);
		// No pedalling during the cooldown
		Frames(1, Axis("Horizontal_1", -1), KeyCode.Space);
		Assert.Equal(-450, body.velocity.x, 3);
		Assert.Contains("Player1/DashSound", Sounds.ToString());

		// Out at the left edge and in at the right, then through the other player and the wall
		float rightmost = -320;
		for (int i = 0; i < 80; i++)
		{
			Frames(1);
			rightmost = Math.Max(rightmost, body.transform.position.x);
		}
		// The greatest x seen is exactly 320, so the wrap puts the body on the right edge itself.
		Assert.Equal(320, rightmost);
		Assert.Contains("Player1/PlayerSound", Sounds.ToString());
		Assert.Contains("Player1/WallSound", Sounds.ToString());

		Frames(1, KeyCode.LeftShift);
		// A second dash from -450 would reach -850, so -500 is the speed cap.
		Assert.Equal(new Vector2(-500, 0), body.velocity);
	}

	[Fact]
	public void PackagesAppearAfterGoOnFreeSpotsWithTargetRewardAndGlow()
	{
		Frames(300);
		// No package spawns before the match starts, even after 300 frames.
		Assert.Empty(All<Package>());

		Go(spawning: true);
		Frames(1000);
		Package[] packages = All<Package>();
		// 1000 frames, twenty seconds, yield between one and five packages.
		Assert.InRange(packages.Length, 1, 5);
		foreach (Package package in packages)
		{
			Vector2 position = package.transform.position;
			Assert.Contains(position, GameController.EmptySpots);
			Assert.Contains(package.Target, GameController.EmptySpots);
			// The reward is the spot-to-target distance cut to a whole number: 95.7 gives 95.
			Assert.Equal((int)Vector2.Distance(position, package.Target), package.ScoreReward);
			// Glow size rises linearly with the reward, from 0.75 at 0 to 3 at 640; a reward of
			// 320 gives 1.875.
			Assert.Equal(0.75f + 2.25f * package.ScoreReward / 640, package.Particles.startSize, 4);
		}
	}

	[Fact]
	public void PlayerCarriesAPackageToItsTargetForTheReward()
	{
		Go();
		Package package = Carry("Player1");
		Assert.Same(Find("Player1"), package.Carrier);
		Assert.Equal(package.Target, (Vector2)Find("PackageTarget").transform.position);

		// Riding onto the target pays the reward on the next frame.
		Place("Player1", package.Target);
		Frames(1);
		Assert.Equal(package.ScoreReward, GameController.Player1Score);
		Assert.Null(Find("Package"));
		Assert.Null(Find("PackageTarget"));
		Assert.Equal(Color.yellow, Find("PackageExplosion").GetComponent<ParticleSystem>().startColor);
	}

	[Fact]
	public void GuideLineLeadsAroundTheWallToTheTargetWhileCarrying()
	{
		Go();
		// The target goes to (112, 0), across the wall from where the player will stand, so the
		// line has to bend around it.
		Package package = Spawn("Package").GetComponent<Package>();
		package.Target = new Vector2(112, 0);
		Place("Player1", package.transform.position);
		// One frame picks the package up, then the player moves left of the wall and one more
		// frame redraws the line.
		Frames(1);
		Place("Player1", new Vector2(-144, 0));
		Frames(1);

		LineRenderer line = Find("Player1").GetComponent<LineRenderer>();
		Vector3[] points = Enumerable.Range(0, line.positionCount).Select(line.GetPosition).ToArray();
		Assert.True(line.enabled);
		Assert.Equal(new Vector3(-144, 0, 0), points.First());
		Assert.Equal(new Vector3(112, 0, 0), points.Last());
		// No point lies on the wall, the segment x = -16 with |y| up to 96, and some point passes
		// beyond one of its ends.
		Assert.DoesNotContain(points, p => p.x == -16 && Math.Abs(p.y) <= 96);
		Assert.Contains(points, p => Math.Abs(p.y) > 96);

		Place("Player1", package.Target);
		Frames(1);
		// Delivering the package turns the line off.
		Assert.False(line.enabled);
	}

	[Fact]
	public void FasterEmptyHandedPlayerStealsThePackageAndItsGuideLine()
	{
		Go();
		Package package = Carry("Player1");
		// Player2 starts 34 units right of the motionless carrier and rides left into it for five
		// frames.
		Place("Player2", package.transform.position + new Vector3(34, 0, 0));
		Frames(5, Axis("Horizontal_2", -1), KeyCode.Return);

		Assert.Same(Find("Player2"), package.Carrier);
		Assert.True(Find("Player2").GetComponent<LineRenderer>().enabled);
		// Player1's line turns off only one frame after the steal.
		Frames(1);
		Assert.False(Find("Player1").GetComponent<LineRenderer>().enabled);
	}

	[Fact]
	public void PowerupsAppearEveryTenToThirtySecondsWhileUnderTheCap()
	{
		Go(spawning: true);
		// 31 seconds passes the longest 30-second wait, so at least one powerup must have
		// appeared.
		Frames(31 * 50);
		Powerup[] powerups = All<Powerup>();
		Assert.InRange(powerups.Length, 1, 3);
		Assert.All(powerups, p => Assert.NotEqual(CompDevPowerup.None, p.PowerupType));
		Assert.All(powerups, p => Assert.Contains((Vector2)p.transform.position, GameController.EmptySpots));

		// Capping at the present count must stop any further spawn for another 31 seconds.
		Find("Spawners").GetComponent<PowerupSpawner>().MaxPowerups = powerups.Length;
		Frames(31 * 50);
		Assert.Equal(powerups.Length, All<Powerup>().Length);
	}

	[Fact]
	public void PlayerHoldingNoPowerupTakesOneAndScores()
	{
		Go();
		Powerup powerup = Take("Player1", CompDevPowerup.Stop);
		Assert.Same(Find("Player1"), powerup.Holder);
		Assert.Equal(Powerup.PICKUP_POINT_VALUE, GameController.Player1Score);
	}

	[Theory]
	[InlineData(CompDevPowerup.Stop, CompDevHazard.Stop)]
	[InlineData(CompDevPowerup.Boost, CompDevHazard.Boost)]
	[InlineData(CompDevPowerup.Leech, CompDevHazard.Leech)]
	[InlineData(CompDevPowerup.Teleport, CompDevHazard.Teleport)]
	[InlineData(CompDevPowerup.Pulse, CompDevHazard.Pulse)]
	public void UsePowerupLeavesItsHazardInThePlayersColour(CompDevPowerup type, CompDevHazard hazardType)
	{
		Go();
		Take("Player2", type);
		// RightControl uses player 2's powerup.
		Frames(1, KeyCode.RightControl);

		Hazard hazard = Assert.Single(All<Hazard>());
		Assert.Equal(hazardType, hazard.HazardType);
		Assert.Same(Find("Player2"), hazard.Owner);
		Assert.Equal(Find("Player2").transform.position, hazard.transform.position);
		Assert.Equal(Find("Player2").transform.Find("Sprite").GetComponent<SpriteRenderer>().color, hazard.GetComponent<SpriteRenderer>().color);
		Assert.Empty(All<Powerup>());
	}

	[Theory]
	[InlineData(CompDevPowerup.Stop)]
	[InlineData(CompDevPowerup.Boost)]
	[InlineData(CompDevPowerup.Leech)]
	[InlineData(CompDevPowerup.Pulse)]
	[InlineData(CompDevPowerup.Teleport)]
	public void OtherPlayerSpringsTheHazardForTheOwner(CompDevPowerup type)
	{
		Go();
		Take("Player1", type);
		// E uses player 1's powerup.
		Frames(1, KeyCode.E);
		Frames(1);
		Hazard hazard = All<Hazard>().Single();
		// The hazard's z rotation in radians gives the Boost direction: at 90 degrees the expected
		// push is (0, 400).
		float spin = hazard.transform.rotation.eulerAngles.z * Mathf.Deg2Rad;

		Rigidbody2D body = Find("Player2").GetComponent<Rigidbody2D>();
		Place("Player2", hazard.transform.position + new Vector3(24, 0, 0));
		// Player2 starts 24 units right of the hazard and pedals left into it; one frame of
		// pedalling alone gives -50, as the freeze-beam test shows, so push is what the hazard
		// added.
		Frames(1, Axis("Horizontal_2", -1), KeyCode.Return);

		Vector2 push = body.velocity - new Vector2(-50, 0);
		switch (type)
		{
		case CompDevPowerup.Stop:
			Assert.Equal(Vector2.zero, body.velocity);
			break;
		case CompDevPowerup.Boost:
			Assert.Equal(400 * Mathf.Cos(spin), push.x, 2);
			Assert.Equal(400 * Mathf.Sin(spin), push.y, 2);
			break;
		case CompDevPowerup.Leech:
			Assert.Equal(-Hazard.LEECH_SUBTRACT_VALUE, GameController.Player2Score);
			break;
		case CompDevPowerup.Pulse:
			// Pulse pushes Player2 straight away from the hazard, which is to its left.
			Assert.Equal(new Vector2(400, 0), push);
			break;
		case CompDevPowerup.Teleport:
			Assert.Contains((Vector2)body.transform.position, GameController.EmptySpots);
			Assert.Equal(body.transform.position, Find("TeleportEffect").transform.position);
			break;
		}
		// The owner scores once for the pickup and again when the other player springs the hazard.
		Assert.Equal(Powerup.PICKUP_POINT_VALUE + Hazard.POINT_VALUE, GameController.Player1Score);
		Assert.Contains("Player2/HazardSound", Sounds.ToString());
		Frames(1);
		// The sprung hazard is gone a frame later.
		Assert.Empty(All<Hazard>());
	}

	[Fact]
	public void FreezeBeamFreezesTheOtherPlayerAhead()
	{
		Go();
		Take("Player1", CompDevPowerup.FreezeBeam);
		Place("Player1", new Vector2(48, 64));
		Place("Player2", new Vector2(208, 64));
		// Both players share the row y = 64 with Player2 160 units to the right, and a frame of
		// pedalling right turns Player1 to face it before E fires.
		Frames(1, Axis("Horizontal_1", 1), KeyCode.Space);
		Frames(1, KeyCode.E);

		LineRenderer beam = Find("FreezeBeam").GetComponent<LineRenderer>();
		Assert.Equal(Find("Player2").transform.position, beam.GetPosition(1));
		Assert.Equal(beam.GetPosition(1), Find("FreezeBeamExplosion").transform.position);
		Assert.Equal(Color.blue, Find("FreezeBeamExplosion").GetComponent<ParticleSystem>().startColor);

		Rigidbody2D body = Find("Player2").GetComponent<Rigidbody2D>();
		// Frozen, Player2 cannot pedal at all; after 100 more frames, two seconds, pedalling gives
		// 50 again.
		Frames(1, Axis("Horizontal_2", 1), KeyCode.Return);
		Assert.Equal(Vector2.zero, body.velocity);
		Frames(100);
		Frames(1, Axis("Horizontal_2", 1), KeyCode.Return);
		Assert.Equal(new Vector2(50, 0), body.velocity);
	}

	[Fact]
	public void PulseTakesPulseRadiusAndEndsAfterPulseDuration()
	{
		Go();
		Take("Player1", CompDevPowerup.Pulse);
		Frames(1, KeyCode.E);
		Frames(1);
		GameObject pulse = Find("Pulse");
		Assert.Equal(96, pulse.GetComponent<CircleCollider2D>().radius);
		Assert.Equal(96, pulse.GetComponent<ParticleSystem>().shape.radius);
		// The pulse still exists 20 frames after it was first found and is gone by 30, which
		// bounds its duration.
		Frames(20);
		Assert.NotNull(Find("Pulse"));
		Frames(10);
		Assert.Null(Find("Pulse"));

		// Within reach, well past a plain hazard's
		Take("Player1", CompDevPowerup.Pulse);
		Frames(1, KeyCode.E);
		Frames(1);
		Place("Player2", Find("Player1").transform.position + new Vector3(80, 0, 0));
		Frames(1);
		// The push points away from the pulse's centre, to the right.
		Assert.Equal(new Vector2(400, 0), Find("Player2").GetComponent<Rigidbody2D>().velocity);
	}
}
