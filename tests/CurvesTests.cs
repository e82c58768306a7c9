/*
 * Checks a Catmull-Rom spline through five points and cubic and quadratic Béziers against values
 * worked out by hand. Each curve is sampled with Interp and Velocity on a parameter from 0 to 1,
 * and near fails, printing both vectors, when they differ by 1e-3 or more.
 */
using UnityEngine;
using Xunit;

public class CurvesTests {
	public CurvesTests() {
		Frames.Reset();
	}

	static void near(Vector3 want, Vector3 got) {
		Assert.True((want - got).magnitude < 1e-3f, want + " != " + got);
	}

	[Fact]
	public void CRSplineRunsThroughItsInnerPoints() {
		Vector3[] p = { new Vector3(0, 0, 0), new Vector3(1, 2, 0), new Vector3(3, 3, 1), new Vector3(4, 1, 2), new Vector3(6, 0, 0) };
		CRSpline s = new CRSpline(p);
		// Changing the caller's array after construction must not move the curve, so Interp(0)
		// below still expects the old p[1].
		p[1] = Vector3.zero;

		near(new Vector3(1, 2, 0), s.Interp(0));
		near(new Vector3(3, 3, 1), s.Interp(.5f));
		near(new Vector3(4, 1, 2), s.Interp(1));
		// Velocity is the slope per section (d/du), half the chord around a point.
		near((new Vector3(4, 1, 2) - new Vector3(1, 2, 0)) * .5f, s.Velocity(.5f));
		float h = 1e-3f;
		// A central difference of Interp gives the slope over the whole parameter. Here t from 0
		// to 1 spans two sections, so dividing by 2 gives the slope per section.
		near((s.Interp(.3f + h) - s.Interp(.3f - h)) / (2 * h) / 2, s.Velocity(.3f));
	}

	[Fact]
	public void BeziersBlendTheirPointsAndSlopes() {
		Vector3 st = new Vector3(0, 0, 0), en = new Vector3(4, 0, 0), c1 = new Vector3(0, 4, 0), c2 = new Vector3(4, 4, 2);
		CubicBez cb = new CubicBez(st, en, c1, c2);
		near(st, cb.Interp(0));
		near(en, cb.Interp(1));
		// Halfway, the cubic is (st + 3·c1 + 3·c2 + en) / 8 = (16, 24, 6) / 8 = (2, 3, 0.75).
		near(new Vector3(2, 3, .75f), cb.Interp(.5f));
		near(3 * (c1 - st), cb.Velocity(0));
		near(3 * (en - c2), cb.Velocity(1));

		QuadBez qb = new QuadBez(st, en, c1);
		// Halfway, the quadratic is (st + 2·c1 + en) / 4 = (4, 8, 0) / 4 = (1, 2, 0).
		near(new Vector3(1, 2, 0), qb.Interp(.5f));
		near(2 * (c1 - st), qb.Velocity(0));
		near(2 * (en - c1), qb.Velocity(1));
	}
}
