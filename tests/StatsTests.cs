/*
 * Reading an absent stat must give zero or null and create it; destroying removes it, and
 * destroying an absent one must not throw.
 */
using Xunit;

public class StatsTests {
	public StatsTests() {
		UnityEngine.Frames.Reset();
	}

	[Fact]
	public void AMissingStatReadsAsZeroAndIsMade() {
		StatsContainer s = new StatsContainer();
		Assert.Equal(0f, s.getStatValue("none", "Life"));
		Assert.Null(s.getStatString("none", "Name"));
		Assert.True(s.statGroups["none"].stats.ContainsKey("Life"));

		s["none"].destroyStat("Life");
		s["none"].destroyStat("Never");
		Assert.False(s.statGroups["none"].stats.ContainsKey("Life"));
	}
}
