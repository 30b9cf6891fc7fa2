using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/JOBS.md, on the example's levels, then the rules the jobs rest on.
public class JobTests
{
	public JobTests()
	{
		PlayerPrefs.ints.Clear();
		Input.axes.Clear();
		Input.keys.Clear();
		Input.touches = new Touch[0];
		Time.timeScale = 1;
		Debug.messages.Clear();
		Levels.Register();
	}

	static GameObject Obj(string name) => GameObject.Find(name);
	static game Game => Obj("game").GetComponent<game>();
	static string TimeShown => GUI.shown.First(i => i.style == "time").content;

	[Fact]
	public void LevelStart_HudCountsDownTheScenesTime_AndFindsTheTrailerRules()
	{
		Engine.Load(2);
		Engine.Run(1);
		Assert.Equal("01:59", TimeShown);
		Engine.Run(1);
		Assert.Equal("01:58", TimeShown);
		Assert.Equal(1, PlayerPrefs.GetInt("GameSound"));
		Assert.False(Game.isTrailer);

		Engine.Load(3);
		Assert.True(Game.isTrailer && Game.parkTrailerAsWell);
		System.Action level3 = Engine.levels[3];
		Engine.levels[3] = () => { level3(); Obj("parkspot").active = false; };
		Engine.Load(3);
		Assert.True(Game.isTrailer);
		Assert.False(Game.parkTrailerAsWell);
	}
}
