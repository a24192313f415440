using Teltazo.SolidsSharp.Core;
using OblaVio.MathUtilities;
using System.Diagnostics.Contracts;

namespace Teltazo.SolidsSharp.Curve
{
	public static partial class IwOffsetUtils
	{
		/// <summary>
		/// Offsets the specified curve.
		/// </summary>
		/// <param name="curve">The curve.</param>
		/// <param name="pointOnOffsettedCurve">The point on offsetted curve.</param>
		/// <param name="tolerance">The tolerance.</param>
		/// <returns>IwCurve.</returns>
		public static IwCurve Offset(IwCurve curve, IwVector3d pointOnOffsettedCurve, double tolerance)
		{
			// The parameter of the point on the base curve nearest to the given offset point is
			// found within the tolerance. The matching point then serves as the reference for the
			// offset distance.
			double closestPoint = curve.ClosestPoint(pointOnOffsettedCurve, tolerance);
			IwVector3d pointOnCurve = curve.EvaluatePoint(closestPoint);
			return Offset(curve, pointOnCurve, pointOnOffsettedCurve, tolerance);
		}

		/// <summary>
		/// Offsets the line.
		/// </summary>
		/// <param name="line">The line.</param>
		/// <param name="offsetVector">The offset vector.</param>
		/// <returns>IwCurve.</returns>
		public static IwCurve OffsetLine(IwLine line, IwVector3d offsetVector)
		{
			// A copy is moved, so the input line is left unchanged.
			line.Copy(out IwCurve result);
			// A placement built from the vector alone gives the translation applied to the copy.
			IwAxis2Placement transf = new IwAxis2Placement(offsetVector);
			result.Transform(transf);
			return result;
		}

		/// <summary>
		/// Offsets the ellipse.
		/// </summary>
		/// <param name="ellipse">The ellipse.</param>
		/// <param name="pointOnCurve">The point on curve.</param>
		/// <param name="pointOnOffsettedCurve">The point on offsetted curve.</param>
		/// <param name="tolerance">The tolerance.</param>
		/// <returns>IwCurve.</returns>
		public static IwCurve OffsetEllipse(IwEllipse ellipse, IwVector3d pointOnCurve, IwVector3d pointOnOffsettedCurve, double tolerance)
		{
			// The ellipse is passed as its placement, radii and interval, so the offset works on
			// those values rather than on the ellipse object.
			return OffsetEllipseByParameters(ellipse.Position, ellipse.XRadius, ellipse.YRadius, ellipse.NaturalInterval, pointOnCurve, pointOnOffsettedCurve, tolerance);
		}
	}
}
