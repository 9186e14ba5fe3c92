/*
 * Checks the game's rules at their limits: an empty or full honey bar, a punch on a nearly empty
 * bee, a bee hit by its own shot, a menu without enough players in the needed slots, and a tie at
 * time out. Each test starts a fresh level through `Play.Level` and reads the results from the
 * scene and the log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the game rests on, at their edges.
public class RuleTests
{
	[Fact]
	public void HoneyBarRefusesGoingBelowEmptyAndClipsAtFull()
	{
		Play.Level(2);
		Engine.Step();
		HoneyBarScript bar = Play.Find<HoneyBarScript>("Honey bar P1");
		// Taking 0.5 from an empty bar reports empty and leaves the honey at 0.
		Assert.Equal(HoneyBarScript.barState.empty, bar.ChangeHoney(-0.5f));
		Assert.Equal(0, bar.currentHoney);
		Assert.Equal(HoneyBarScript.barState.normal, bar.ChangeHoney(4.75f));
		// Adding 0.5 to 4.75 would make 5.25, so the bar clips to 5 and reports full.
		Assert.Equal(HoneyBarScript.barState.full, bar.ChangeHoney(0.5f));
		Assert.Equal(5, bar.currentHoney);
	}

	[Fact]
	public void PunchOnANearlyEmptyBeeTakesWhatIsLeftAsPollen()
	{
		Play.Level(2);
		Engine.Step();
		Play.Find<HoneyBarScript>("Honey bar P2").ChangeHoney(0.5f);
		GameObject.Find("Bee P2").SendMessage("TakeAPunch", -1f);
		Assert.Equal(0, Play.Find<HoneyBarScript>("Honey bar P2").currentHoney);
		// The 0.5 left in the bar leaves the bee as two pollen.
		Assert.Equal(2, Engine.Scene.Count(g => g.tag == "Pollen"));
	}

	[Fact]
	public void OwnShotRefundsItsCostInsteadOfSticking()
	{
		Play.Level(2);
		Engine.Step();
		GameObject.Find("Bee P2").SendMessage("Stick", 1);
		// The bar gains 0.5 back, and the bee shows no mess and has no drag.
		Assert.Equal(0.5f, Play.Find<HoneyBarScript>("Honey bar P2").currentHoney);
		Assert.False(Play.Find<SkinnedMeshRenderer>("Mess P2").enabled);
		Assert.Equal(0, Play.Find<Rigidbody>("Bee P2").drag);
	}

	[Fact]
	public void MenuStartsNothingWithP1AndP3Ready()
	{
		Play.Level(0);
		Play.Press("P1_Start");
		Play.Press("P3_Start");
		Play.For(5);
		Assert.NotNull(GameObject.Find("Menu"));
		// The only load in the log is the menu's own, so P1 and P3 ready starts nothing.
		Assert.Equal(1, Play.Count("load level"));
	}

	[Fact]
	public void TimeOutWithASharedTopScoreShowsTheTie()
	{
		Play.Level(2);
		Play.PlaceBee("P1", Play.Hive("P1"));
		Play.PlaceBee("P2", Play.Hive("P2"));
		Play.For(3.1f);
		Play.Find<HoneyBarScript>("Honey bar P1").ChangeHoney(1);
		Play.Find<HoneyBarScript>("Honey bar P2").ChangeHoney(1);
		Play.For(60);
		Assert.Equal("1", Play.Find<GUIText>("Hive P2 score").text);
		// Both hives bank 1, so the shared top score shows the tie picture.
		Assert.Equal("Tie", Play.Find<GUITexture>("Win screen").texture.name);
	}
}
