using BelnoTec.Utils;
using Xunit;

public class StatsTests {
	public StatsTests() {
		UnityEngine.Frames.Reset();
	}

	[Fact]
	public void StatsAreKeptByGroupWithTheirKind() {
		StatsContainer s = new StatsContainer();
		s.setStat_Add("perk", "Strength", 2);
		s.setStat_Mul("perk", "Speed", 1.5f);
		s.setStat_Rep("perk", "Life", 80);
		s.setStat("base", "Name", "Ann");
		s.setStat("base", "Life", 100);
		s.setStatVal("perk", "Strength", 3);

		Assert.Equal(3f, s.getStatValue("perk", "Strength"));
		Assert.Equal(statType.additive, s["perk"]["Strength"].type);
		Assert.Equal(statType.multiplicative, s.getStat("perk", "Speed").type);
		Assert.Equal(statType.substitutive, s.getStat("perk", "Life").type);
		Assert.Equal(statType.normal, s.getStat("base", "Life").type);
		Assert.Equal("Ann", s.getStatString("base", "Name"));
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

	[Fact]
	public void StatsSurviveAnXmlRoundTrip() {
		StatsContainer s = new StatsContainer();
		s.setStat_Mul("perk", "Speed", 1.5f);
		s.setStat("base", "Name", "Ann");

		StatsContainer back = StringUtils.deSerializeFromString<StatsContainer>(StringUtils.serializeToString(s));

		Assert.Equal(new[] { "perk", "base" }, back.statGroups.Keys);
		Assert.Equal(1.5f, back.getStatValue("perk", "Speed"));
		Assert.Equal(statType.multiplicative, back.getStat("perk", "Speed").type);
		Assert.Equal("Ann", back.getStatString("base", "Name"));
	}
}
