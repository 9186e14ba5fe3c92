/*
 * Drives whole levels through the shared `Play` helpers and checks each part of the game by what
 * the log, the scene and the GUI objects show afterwards. Each test starts its own level with
 * `Play.Level`, which resets the world and clears the log. It then steps frames, either one at a
 * time with `Engine.Step` or in stretches with `Play.For`, and holds buttons with `Input.Set` or
 * taps them with `Play.Press`. Several tests rely on the three-second count-in, so they first wait
 * 3.1 seconds before giving input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each part of the game, each through the start's levels, the input and the frame loop.
public class GameTests
{
	[Fact]
	public void MenuStartsThreePlayersAtOnceAndTwoAfterTheWait()
	{
		// Level 0 is the menu; each `Press` holds a button for exactly one frame.
		Play.Level(0);
		Play.Press("P1_Start");
		Play.Press("P2_Start");
		// With two players ready the match does not start yet; P2's waiter only shows its ready
		// picture.
		Assert.Equal("P2 ready", Play.Find<GUITexture>("Waiter P2").texture.name);
		Play.Press("P3_Start");
		// A third start begins the match at once, so player three's bee exists without any wait.
		Assert.NotNull(GameObject.Find("Bee P3"));

		string input = Path.GetTempFileName();
		// The script presses and releases P1 and P2 start between 0.5 and 0.8 seconds, and carries
		// a full-line and a trailing `#` comment. It gives a late axis value so the run lasts past
		// the wait.
		File.WriteAllText(input, "# two ready\n0.5 P1_Start 1\n0.6 P1_Start 0\n0.7 P2_Start 1 # P2\n0.8 P2_Start 0\n4 P1_LH 0\n");
		Play.Fresh();
		Program.Main(new[] { input });
		// Level 2 loads at 3.72 seconds, about three seconds after the second player's start at
		// 0.7.
		Assert.Contains("3.72 load level 2", Play.Log);
		Assert.NotNull(GameObject.Find("Bee P2"));
		// Only the ready players get bees, so P3 stays absent.
		Assert.Null(GameObject.Find("Bee P3"));
	}

	[Fact]
	public void MatchCountsInRunsTheClockWithLoopingMusicAndEndsOnTheBestHive()
	{
		Play.Level(2);
		// The bee starts on its own hive, so the honey added later is banked as score.
		Play.PlaceBee("P1", Play.Hive("P1"));
		GUIText timer = Play.Find<GUIText>("Timer");
		Play.For(0.02f);
		Assert.Equal("3", timer.text);
		Assert.Contains("play FSM: count-in", Play.Log);
		// At 0.02 + 3.06 = 3.08 seconds the count-in is over, and the minute clock has already
		// ticked to 0:59.
		Play.For(3.06f);
		Assert.Equal("0:59", timer.text);
		Play.Find<HoneyBarScript>("Honey bar P1").ChangeHoney(5);
		Play.For(60);
		Assert.Equal("P1 wins", Play.Find<GUITexture>("Win screen").texture.name);
		Assert.True(Play.Find<GUITexture>("Win screen").enabled);
		Assert.Equal("0:00", timer.text);
		// The clock stops at 0:00 and never shows a negative value.
		Assert.DoesNotContain("text Timer: -1", Play.Log);
		foreach (string line in new[] { "normal music", "Beeper: beep", "FSM: intense music", "text Timer: 0:10", "text Timer: 0:09", "victory music" })
		{
			Assert.Contains(line, Play.Log);
		}
		Assert.Equal(3, Play.Count("play FSM: last ten seconds music"));
		Play.Press("P2_Start");
		Assert.NotNull(GameObject.Find("Menu"));
	}

	[Fact]
	public void FlowersSpawnInTheArenaUnderTheCapSprayAndGo()
	{
		Play.Level(1);
		int most = 0;
		// Each of the 2000 frames checks the cap of four live flowers and the radius of 4, with
		// 0.001 of float slack. Dying flowers are left out of both checks.
		for (int frame = 0; frame < 2000; frame++)
		{
			Engine.Step();
			List<FlowerScript> blooming = Engine.Scene.Select(g => g.GetComponent<FlowerScript>()).Where(f => f != null && !f.isDying).ToList();
			Assert.True(blooming.Count <= 4);
			Assert.All(blooming, f => Assert.True(f.transform.position.magnitude <= 4.001f));
			most = Math.Max(most, blooming.Count);
		}
		Assert.Equal(4, most);
		// More than four flowers are created in total, so flowers that go are replaced.
		Assert.True(Play.Count("instantiate Daisy") + Play.Count("instantiate Tulip") > 4);
		Assert.True(Play.Count("destroy Daisy") + Play.Count("destroy Tulip") > 0);
		Assert.Contains("instantiate Pollen", Play.Log);
	}

	[Fact]
	public void SticksFlyTurnAndSquashTheBeeOnlyAfterTheCountIn()
	{
		Play.Level(1);
		Transform bee = Play.Find<Transform>("Bee P3");
		Input.Set("P3_LH", 1);
		// The stick is held through the count-in, and the bee must not move before 3 seconds.
		Play.For(2.9f);
		Assert.Equal(0, bee.position.x, 3);
		Play.For(0.2f);
		float start = bee.position.x;
		Play.For(1);
		// With the left stick alone the bee covers about 6 units in one second.
		Assert.Equal(6, bee.position.x - start, 1);
		Assert.Equal(90, bee.localEulerAngles.y, 1);
		Assert.True(bee.localScale.z > 1 && bee.localScale.x < 1);
		Input.Set("P3_RH", 1);
		Play.For(0.1f);
		start = bee.position.x;
		Play.For(1);
		// With both sticks held it covers about 3 units per second.
		Assert.Equal(3, bee.position.x - start, 1);
		// Bee P1, which gets no input, stays exactly where it started.
		Assert.Equal(new Vector3(-3, 0.5f, -2), Play.Find<Transform>("Bee P1").position);
	}

	[Fact]
	public void PollenLandsHomesOnANearBeeFillsItAndGoesAfterItsLife()
	{
		Play.Level(2);
		Play.PlaceBee("P1", new Vector3(0, 0.5f, 0));
		bool landed = false, homed = false;
		Dictionary<GameObject, float> born = new Dictionary<GameObject, float>();
		for (int frame = 0; frame < 1500; frame++)
		{
			Engine.Step();
			foreach (GameObject pollen in Engine.Scene.Where(g => g.tag == "Pollen"))
			{
				// `TryAdd` keeps the first frame each pollen is seen, so its age can be checked
				// against the 15-second life.
				born.TryAdd(pollen, Time.time);
				Assert.True(Time.time - born[pollen] <= 15.001f);
				// Landing means resting near the floor with no velocity; homing means moving at a
				// speed of exactly 4 toward a bee.
				landed |= pollen.transform.position.y < 0.2f && pollen.rigidbody.velocity == Vector3.zero;
				homed |= Math.Abs(pollen.rigidbody.velocity.magnitude - 4) < 0.001f;
			}
		}
		Assert.True(landed);
		Assert.True(homed);
		Assert.True(Play.Find<HoneyBarScript>("Honey bar P1").currentHoney >= 1);
	}

	[Fact]
	public void HoneyBarLightsFullChunksAndFillsThePartialOne()
	{
		Play.Level(2);
		Engine.Step();
		HoneyBarScript bar = Play.Find<HoneyBarScript>("Honey bar P1");
		// Ten additions of 0.25 make 2.5 honey.
		for (int pollen = 0; pollen < 10; pollen++)
		{
			bar.ChangeHoney(0.25f);
		}
		Play.For(1);
		Assert.Equal(new[] { "lit", "lit", "unlit", "unlit", "unlit" }, bar.overChunks.Select(c => c.guiTexture.texture.name));
		// At 2.5 honey, chunks of 32 pixels read 32, 32 and 16 for the half chunk, and the half
		// chunk stays unlit.
		Assert.Equal(new[] { 32f, 32f, 16f, 0f, 0f }, bar.chunks.Select(c => MathF.Round(c.guiTexture.pixelInset.height)));
		// Adding 0.5 makes 3.0, which completes and lights the third chunk.
		bar.ChangeHoney(0.5f);
		Assert.Equal("lit", bar.overChunks[2].guiTexture.texture.name);
		// Taking one honey leaves 2.0, so the third chunk goes unlit and empty.
		Play.Find<BeeScript>("Bee P1").ReduceHoneyByOne();
		Play.For(1);
		Assert.Equal("unlit", bar.overChunks[2].guiTexture.texture.name);
		Assert.Equal(0, MathF.Round(bar.chunks[2].guiTexture.pixelInset.height));
		bar.ChangeHoney(0.25f);
		// The result is 2.0 + 0.25 − 0.5 = 1.75: one lit chunk and a second one 0.75 × 32 = 24
		// pixels high.
		bar.ChangeHoney(-0.5f);
		Play.For(1);
		Assert.Equal(new[] { "lit", "unlit", "unlit", "unlit", "unlit" }, bar.overChunks.Select(c => c.guiTexture.texture.name));
		Assert.Equal(new[] { 32f, 24f, 0f, 0f, 0f }, bar.chunks.Select(c => MathF.Round(c.guiTexture.pixelInset.height)));
	}

	[Fact]
	public void ShotsCostHoneyOncePerCooldownAndStickARivalWhoCanStruggleFree()
	{
		Play.Level(2);
		Play.PlaceBee("P1", new Vector3(0, 0.5f, 0));
		Play.PlaceBee("P2", new Vector3(-3, 0.5f, 0));
		Play.For(3.1f);
		HoneyBarScript bar = Play.Find<HoneyBarScript>("Honey bar P1");
		bar.ChangeHoney(2);
		Input.Set("P1_RH", 1);
		Input.Set("P1_Shoot", -1);
		// Holding fire for 0.7 seconds gives exactly two shots, each costing 0.5, so the bar drops
		// from 2 to 1.
		Play.For(0.7f);
		Input.Set("P1_Shoot", 0);
		Assert.Equal(2, Play.Count("instantiate Shot(Clone)"));
		Assert.Equal(2, Play.Count("destroy Shot(Clone)"));
		Assert.Equal(1, bar.currentHoney, 3);
		Rigidbody rival = Play.Find<Rigidbody>("Bee P2");
		Assert.True(Play.Find<SkinnedMeshRenderer>("Mess P2").enabled);
		// A stuck rival is slowed by a drag between 30 and 40.
		Assert.InRange(rival.drag, 30, 40);
		Play.Press("P2_Punch");
		// Two punches from the stuck bee free it once two seconds have passed.
		Play.Press("P2_Punch");
		Play.For(2);
		Assert.Equal(0, rival.drag);
		Assert.False(Play.Find<SkinnedMeshRenderer>("Mess P2").enabled);
	}

	[Fact]
	public void PunchesChainAndKnockHoneyOutOfARivalAsPollenThatStays()
	{
		Play.Level(2);
		Play.PlaceBee("P1", new Vector3(0, 0.5f, 0));
		Play.PlaceBee("P2", new Vector3(0, 0.5f, 1.5f));
		Play.For(3.1f);
		HoneyBarScript rivalBar = Play.Find<HoneyBarScript>("Honey bar P2");
		rivalBar.ChangeHoney(3);
		Play.Press("P1_Punch");
		// The step between presses lets the second punch chain onto the first.
		Engine.Step();
		Play.Press("P1_Punch");
		Assert.Equal(2, rivalBar.currentHoney, 3);
		// One honey knocked out of the rival becomes four pollen, marked so they do not home on a
		// bee.
		Assert.Equal(4, Engine.Scene.Count(g => g.tag == "Pollen" && g.GetComponent<PollenScript>().dontFollow));
		Assert.Contains("play Fist P1: punch", Play.Log);
		Play.For(0.4f);
		Assert.Contains("Bee P1: PunchNumber = 2", Play.Log);
		// The second punch of the chain takes another honey.
		Assert.Equal(1, rivalBar.currentHoney, 3);
		Play.For(0.4f);
		// After the chain the fist's collider is off.
		Assert.False(Play.Find<Collider>("Fist P1").enabled);
	}

	[Fact]
	public void HiveGrowsInTakesItsBeesHoneyInItsColourAndWinsAtTheWinAmount()
	{
		Play.Level(2);
		Play.PlaceBee("P1", Play.Hive("P1"));
		Play.For(0.02f);
		Transform model = Play.Find<Transform>("Hive model P1");
		// The hive model starts at scale 0 and grows in from there.
		Assert.Equal(0, model.localScale.x);
		HoneyBarScript bar = Play.Find<HoneyBarScript>("Honey bar P1");
		bar.ChangeHoney(5);
		Play.For(2.6f);
		Assert.Equal("5", Play.Find<GUIText>("Hive P1 score").text);
		// Standing on the hive moves the whole bar into the score.
		Assert.Equal(0, bar.currentHoney);
		Assert.True(model.localScale.x > 0.1f);
		Assert.Equal(0.8f, GameObject.Find("Honey fly(Clone)").particleSystem.startColor.g);
		bar.ChangeHoney(5);
		Play.For(2.6f);
		// A second deposit of 5 brings the score to 10, which ends the match with P1's win.
		Assert.Equal("10", Play.Find<GUIText>("Hive P1 score").text);
		Assert.Equal("P1 wins", Play.Find<GUITexture>("Win screen").texture.name);
	}
}
