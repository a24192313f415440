/*
 * Builds a new face on the surface of a given face that encloses a point, bounded by
 * caller-supplied extendable curves plus curves from the face's first trim loop. Each loop curve
 * is tested with RequireExtension against the supplied curves. Curves that pass the test are added
 * to the bounding set, carrying extension flags set by their neighbours through FindPosToExtend.
 * The set is intersected and extended, and the loop around the point's UV is lifted onto the
 * surface and converted to a brep. GetArgMax separately finds the curve point lying furthest along
 * a direction.
 */
using System.Collections.Generic;
using System.Linq;
using OblaVio.BrepTranslation;
using OblaVio.Geometry;
using OblaVio.SurfaceAnalysis;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia.CalculationBasis;
using Obtevia.Utils;
using ObjectPool = Obtevia.ObjectPool;

namespace Obtevia.Procedures;

internal static partial class ExtensionUtils {
  public const int InflationFactor = 5;

  /// <summary>
  /// Merges the bounding boxes of all curves and returns the diagonal length of the combined
  /// extent, or null when the builder yields no extent.
  /// </summary>
  private static double? CalculateDiag(IEnumerable<IwCurve> boundingCurves) {
    IwExtent3dBuilder domain = new();
    foreach (IwCurve boundingCurve in boundingCurves)
      domain.AddExtent(boundingCurve.CalculateBoundingBox());

    return domain.ToExtent(0)?.DiagonalVector.Length();
  }

  /// <summary>
  /// Tangents are rotated into in-plane normals by crossing with UnitZ. The first returned flag is
  /// true when the start normal has a positive dot with the previous curve's end tangent. The
  /// second is true when the end normal has a positive dot with the reversed start tangent of the
  /// next curve.
  /// </summary>
  private static (bool extendStart, bool extendEnd) FindPosToExtend(IwCurve prevCurve, IwCurve curve, IwCurve nextCurve) {
    prevCurve.Evaluate1st(prevCurve.NaturalInterval.Max, true, out IwVector3d _, out IwVector3d prevDir);
    nextCurve.Evaluate1st(nextCurve.NaturalInterval.Min, true, out IwVector3d _, out IwVector3d nextDir);
    nextDir = -nextDir;
    curve.Evaluate1st(curve.NaturalInterval.Min, true, out IwVector3d _, out IwVector3d minDir);
    curve.Evaluate1st(curve.NaturalInterval.Max, true, out IwVector3d _, out IwVector3d maxDir);
    minDir = minDir.Normalize().CrossProduct(IwVector3d.UnitZ);
    maxDir = maxDir.Normalize().CrossProduct(IwVector3d.UnitZ);
    bool extendEnd = minDir.Dot(prevDir) > 0;
    bool extendStart = maxDir.Dot(nextDir) > 0;
    return (extendEnd, extendStart);
  }

  public static IwBrep? ExtendFaceToCover(
      IwFace face,
      in IwVector3d point,
      List<ExtendableCurve> boundingCurves,
      double? openingSize,
      double tol
  ) {
    IwBrep? result;
    IwVector2d? uv = face.Surface.DropPoint(point, tol);
    if (uv is null)
      return null;
    
    // Pooled lists are returned in the nested finally blocks, innermost first, even on the early
    // null returns.
    var disposable = ObjectPool.CheckoutList(face.LoopsCount(), out List<int> loopEndIndices);
    try {
      int edgesUsesCount = face.UpwardFaceuse.EdgeusesCount();
      var disposable1 = ObjectPool.CheckoutList(edgesUsesCount, out List<IwCurve> boundary);
      try {
        var disposable2 = ObjectPool.CheckoutList(edgesUsesCount, out List<ManagedObjectPool.Checkout> ownership);
        try {
          using ListDisposer<ManagedObjectPool.Checkout> disposer = new(ownership);
          face.CreateOrientedTrimBoundary(true, true, loopEndIndices, boundary, out _, ownership);
          if (loopEndIndices.IsNullOrEmpty())
            return null;

          // Keeps only the curves of the first loop, which end at index loopEndIndices[0].
          boundary = boundary.Take(loopEndIndices[0]).ToList();

          List<ExtendableCurve> newBoundingCurves = boundingCurves.ToList();
          List<IwCurve> oldBoundingCurves = boundingCurves.Select(bc => bc.Curve).ToList();
          // The diagonal covers both the loop and the supplied curves, and serves as the length
          // passed to RequireExtension.
          double? diag = CalculateDiag(boundary.Concat(oldBoundingCurves));
          if (diag is null)
            return null;

          double inflationLength = diag.Value;

          // Every loop curve starts with both extension flags false.
          var extensionMap = boundary.ToDictionary(c => c, c => (extendStart: false, extendEnd: false));
          HashSet<IwCurve> fullExtensionCurves = new();
          for (int i = 0; i < boundary.Count; i++) {
            int idx = i;
            // Neighbours wrap cyclically: with 4 curves, i=0 gives prev 3 and next 1, and i=3
            // gives next 0.
            int prevIdx = i == 0 ? boundary.Count - 1 : i - 1;
            int nextIdx = (i + 1) % boundary.Count;
            bool shouldExtend = RequireExtension(boundary[idx], oldBoundingCurves,
              inflationLength, tol);
            // Curves that need no extension are the only loop curves added to the bounding set.
            if (!shouldExtend) {
              fullExtensionCurves.Add(boundary[idx]);
              continue;
            }

            (bool extendStart, bool extendEnd) = FindPosToExtend(boundary[prevIdx], boundary[idx], boundary[nextIdx]);
            // A curve that needs extension marks its neighbours instead. The with expression
            // changes one flag and keeps the other, so marks from both sides accumulate.
            if (extendStart)
              extensionMap[boundary[prevIdx]] = extensionMap[boundary[prevIdx]] with { extendEnd = true };

            if (extendEnd)
              extensionMap[boundary[nextIdx]] = extensionMap[boundary[nextIdx]] with { extendStart = true };
          }

          foreach (IwCurve c in fullExtensionCurves) {
            var (extendStart, extendEnd) = extensionMap[c];
            // The last argument is true whenever either end is flagged.
            newBoundingCurves.Add(new ExtendableCurve(c, extendStart, extendEnd, extendStart || extendEnd));
          }


          CurvesIntersectionsFinder finder = new(
            newBoundingCurves, openingSize,
            tol, null
          );
          var disposable3 = ObjectPool.CheckoutList<CurvesIntersection>(128, out List<CurvesIntersection> intersections);
          try {
            finder.FindIntersections(intersections);
            CurvesIntersectionsFinder.ExtendToIntersections(intersections);

            // The face point's UV, widened to a 3D vector, selects which closed region of the
            // extended curves becomes the outer boundary and holes.
            var (uvBoundary, holes) = CurvesIntersectionsFinder.FindUVBoundary(
              newBoundingCurves.Select(ec => ec.Curve).ToList(), 
              (IwVector3d)uv.Value, tol);
            if (uvBoundary is null || holes is null)
              return null;

            var surface = face.Surface;
            // A single UV tolerance, sampled at the middle of the surface's natural UV domain, is
            // used to lift all boundary and hole curves.
            double? optUVTol = SurfaceAnalysis.GetUVToleranceAtPoint(surface, surface.NaturalUVDomain.Mid, tol);
            if (optUVTol is null)
              return null;

            uvBoundary = BoundingElementsFinder.LiftCurves(uvBoundary, surface, tol, optUVTol.Value);
            List<List<IwCurve>> uvHoles = holes.Select(loop => BoundingElementsFinder.LiftCurves(loop, surface, tol, optUVTol.Value)).ToList();
            result = ObjectsToBrepConvert.ConvertToBrep(uvBoundary, uvHoles, surface, tol, false);
            CurvesIntersectionsFinder.TransferAttrsToEdges(result);
          }
          finally {
            disposable3.Dispose();
          }
        }
        finally {
          disposable2.Dispose();
        }
      }
      finally {
        disposable1.Dispose();
      }
    }
    finally {
      disposable.Dispose();
    }

    return result;
  }

  /// <summary>
  /// Runs a directed maximize over the whole curve with UnitZ and dir as axes, seeded at the curve
  /// midpoint. It returns the point at the solution parameter, or null unless exactly one solution
  /// is found.
  /// </summary>
  public static IwVector3d? GetArgMax(IwCurve curve, in IwVector3d dir, double tol) {
    IwVector3d[] axes = [
      IwVector3d.UnitZ, dir
    ];
    var disposable =
      ObjectPool.CheckoutList(4, out List<IwSolution> solutions);
    try {
      curve.GlobalPointSolve(curve.NaturalInterval, IwSolverOperationType.DirectedMaximize, curve.MidPoint,
        tol, null, axes, 
        IwSolutionRequestedType.Single, solutions);

      if (solutions.Count != 1)
        return null;

      double t = solutions[0].m_vStart[0];
      curve.EvaluatePoint(t, out IwVector3d result);
      return result;
    }
    finally {
      disposable.Dispose();
    }
  }
}
