using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Obtevia.Procedures;

internal static partial class ExtensionUtils {
  /// <summary>
  /// A boundary curve of the face needs extending (its neighbours are grown past it) when no
  /// bounding curve runs along it (none passes through its middle within tol) but some bounding
  /// curve lies within reach (the inflation length) to be extended to; a boundary curve already
  /// lying on a bounding curve stays a bound itself.
  /// </summary>
  private static bool RequireExtension(IwCurve boundaryCurve, List<IwCurve> boundingCurves, double inflationLength, double tol) {
    if (boundaryCurve == null || boundingCurves.Count == 0)
      return false;

    var middle = boundaryCurve.MidPoint;
    bool anyWithinReach = false;
    foreach (var bounding in boundingCurves) {
      if (bounding == null)
        continue;
      double t = bounding.ClosestPoint(middle, tol);
      double distance = bounding.EvaluatePoint(t).DistanceBetween(middle);
      if (distance <= tol)
        return false;
      if (distance <= inflationLength)
        anyWithinReach = true;
    }
    return anyWithinReach;
  }
}
