/*
 * Checks TimedExecution firing patterns over repeated calls and StringUtils.stringToVector3
 * parsing of comma-separated triples.
 */
using BelnoTec.Utils;
using UnityEngine;
using Xunit;

public class UtilsTests {
	public UtilsTests() {
		Frames.Reset();
	}

	[Fact]
	public void TimedExecutionCallsEveryPeriodAndAlternates() {
		TimedExecution t = new TimedExecution();
		int calls = 0;
		string order = "";
		bool[] fired = new bool[5];
		for (int i = 0; i < 5; i++) {
			fired[i] = t.ExecuteEvery(100, .07f, () => calls++);
		}
		Assert.Equal(new[] { false, true, true, false, true }, fired);
		Assert.Equal(3, calls);

		TimedExecution tog = new TimedExecution();
		for (int i = 0; i < 3; i++) {
			// Three calls yield ABA, so the two actions alternate, starting with the first.
			tog.ToggleEvery(50, .06f, () => order += "A", () => order += "B");
		}
		Assert.Equal("ABA", order);
	}

	[Fact]
	public void StringToVector3ReadsThreeNumbersOrGivesZero() {
		Assert.Equal(new Vector3(1, -2.5f, 3), StringUtils.stringToVector3("1,-2.5,3"));
		// Fewer than three parts, an empty string or null all give Vector3.zero rather than
		// throwing.
		Assert.Equal(Vector3.zero, StringUtils.stringToVector3("1,2"));
		Assert.Equal(Vector3.zero, StringUtils.stringToVector3(""));
		Assert.Equal(Vector3.zero, StringUtils.stringToVector3(null));
	}
}
