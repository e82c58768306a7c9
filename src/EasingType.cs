/// <summary>
/// Curve shapes an ease can follow, from linear and cubic to back and elastic, plus custom,
/// animation-curve and spline options.
/// </summary>
public enum EasingType {
	Custom,
	CustomAnimationCurve,
	SplinePath,
	Linear,
	InOutCubic,
	InOutQuintic,
	InQuintic,
	InQuartic,
	InCubic,
	InQuadratic,
	OutQuintic,
	OutQuartic,
	OutCubic,
	OutInCubic,
	OutInQuartic,
	BackInCubic,
	BackInQuartic,
	OutBackCubic,
	OutBackQuartic,
	OutElasticSmall,
	OutElasticBig,
	InElasticSmall,
	InElasticBig,
	None
}
