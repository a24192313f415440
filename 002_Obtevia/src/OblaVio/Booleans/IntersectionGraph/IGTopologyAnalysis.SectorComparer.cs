using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using System;

namespace OblaVio.Booleans.IntersectionGraph {

  public static partial class IGTopologyAnalysis
  {
    /// <summary>
    /// Classifies one side of a curve parameter against a boundary curve by stepping off along the
    /// curve. Used when the curve touches the boundary tangentially, so the tangents alone can't
    /// tell the side. The curve is walked from <paramref name="param"/> (towards larger parameters
    /// when <paramref name="sameDirection"/> is true, towards smaller ones otherwise) with growing
    /// steps until the stepped point leaves the boundary curve by more than the tolerance. The
    /// point is then Inside when it lies to the left of the boundary's traversal direction about
    /// <paramref name="axis"/> (the surface normal), as the signed-angle test of ClassifySingleParam
    /// decides it, and Outside when it lies to the right. A curve that stays on the boundary up to
    /// the end of its interval is OnBoundary; nothing to step to gives Unknown.
    /// </summary>
    internal static ParamClassType ClassifyParamStepOff(
      IwCurve curve,
      double param,
      bool sameDirection,
      BoundaryCurve boundaryCurve,
      double boundaryParam,
      IwVector3d axis,
      double tol3d)
    {
      IwExtent1d interval = curve.NaturalInterval;
      double maxStepOff = MaxStepOff(curve, interval, param, sameDirection, tol3d);
      if (maxStepOff <= tol3d)
        return ParamClassType.Unknown;
      double tolerance = Math.Max(tol3d, boundaryCurve.Tolerance);
      IwCurve boundary = boundaryCurve.Curve;
      double guess = boundaryParam;
      double stepLength = Math.Min(10.0 * tolerance, maxStepOff);
      while (true)
      {
        double stepParam = FindStepOff(curve, interval, param, stepLength, maxStepOff, sameDirection);
        IwVector3d steppedPoint = curve.EvaluatePoint(stepParam);
        boundary.DropPoint(boundaryCurve.Interval, steppedPoint, null, IwMath.DoubleMax, guess, out bool success, out double droppedParam, out double distance);
        if (success && distance > tolerance)
        {
          boundary.Evaluate1st(droppedParam, true, out IwVector3d boundaryPoint, out IwVector3d boundaryTangent);
          if (boundaryCurve.Direction == DirectionAlongCurve.Opposite)
            boundaryTangent = -boundaryTangent;
          IwVector3d offset = steppedPoint - boundaryPoint;
          double side = axis.Dot(boundaryTangent.CrossProduct(offset));
          // Only a clear side counts: a point off the boundary along the normal (the curve leaving
          // the surface) tells nothing, and the walk goes on.
          if (Math.Abs(side) > 1E-10 * Math.Max(1.0, boundaryTangent.Length() * offset.Length()))
            return side > 0.0 ? ParamClassType.Inside : ParamClassType.Outside;
        }
        if (success)
          guess = droppedParam;
        // The whole remaining piece has been walked: it stays on the boundary.
        if (stepLength >= maxStepOff)
          return success ? ParamClassType.OnBoundary : ParamClassType.Unknown;
        stepLength = Math.Min(2.0 * stepLength, maxStepOff);
      }
    }

    private partial class SectorComparer
    {
      /// <summary>
      /// Orders two sectors by the counterclockwise angle (about the normal) from the seed sector's
      /// direction to theirs, so that sorting lays the sectors out around the vertex starting at the
      /// seed. Sectors leaving in the same tangent direction are told apart by the chord to a point
      /// further along each curve; sectors that still can't be told apart compare equal.
      /// </summary>
      public int Compare(SectorCurve x, SectorCurve y)
      {
        if (x.Equals(y))
          return 0;
        double angleX = this.AngleFromSeed(x, 0);
        double angleY = this.AngleFromSeed(y, 0);
        const double angleTol = 1E-9;
        int nbParamTolerances = 10;
        for (int attempt = 0; attempt < 4 && Math.Abs(angleX - angleY) <= angleTol; ++attempt)
        {
          angleX = this.AngleFromSeed(x, nbParamTolerances);
          angleY = this.AngleFromSeed(y, nbParamTolerances);
          nbParamTolerances *= 10;
        }
        if (Math.Abs(angleX - angleY) <= angleTol)
          return 0;
        return angleX < angleY ? -1 : 1;
      }

      // Counterclockwise angle in [0, 2pi) from the seed's direction to the sector's direction,
      // both flattened onto the plane of the normal. nbParamTolerances 0 uses the tangents, more
      // uses the chord from the vertex to a point that many parameter tolerances along the sector.
      private double AngleFromSeed(SectorCurve sector, int nbParamTolerances)
      {
        IwVector3d reference = this.Flatten(Direction(this._seed, nbParamTolerances));
        IwVector3d direction = this.Flatten(Direction(sector, nbParamTolerances));
        if (reference.Length() < 1E-12 || direction.Length() < 1E-12)
          return 0.0;
        double angle = Math.Atan2(this._normal.Dot(reference.CrossProduct(direction)), reference.Dot(direction));
        if (angle < 0.0)
          angle += 2.0 * Math.PI;
        // Directions within a hair of the seed count as the seed's own direction, not a full turn.
        if (2.0 * Math.PI - angle < 1E-12)
          angle = 0.0;
        return angle;
      }

      private IwVector3d Flatten(IwVector3d v)
      {
        double lengthSquared = this._normal.Dot(this._normal);
        if (lengthSquared < 1E-24)
          return v;
        IwVector3d flat = v - (this._normal.Dot(v) / lengthSquared) * this._normal;
        double length = flat.Length();
        return length < 1E-12 ? flat : (1.0 / length) * flat;
      }

      private static IwVector3d Direction(SectorCurve sector, int nbParamTolerances)
      {
        if (nbParamTolerances == 0)
        {
          sector.Curve.Evaluate1st(sector.Param, true, out IwVector3d _, out IwVector3d tangent);
          if (tangent.Length() > 1E-12)
            return sector.Direction == IwOrientationType.SameOrientation ? tangent : -tangent;
          nbParamTolerances = 10;
        }
        IwVector3d vertex = sector.Curve.EvaluatePoint(sector.Curve.NaturalInterval.ClampValue(sector.Param));
        return sector.GetPoint(nbParamTolerances) - vertex;
      }
    }
  }
}
