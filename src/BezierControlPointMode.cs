/// <summary>
/// Constraint mode for Bezier control points: Free, Aligned or Mirrored.
/// </summary>
public enum BezierControlPointMode {
	Free,
	Aligned,
	Mirrored
}
