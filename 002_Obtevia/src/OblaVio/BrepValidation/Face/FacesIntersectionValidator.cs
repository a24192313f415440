/*
 * Finds faces of a body that intersect improperly. Each face's bounding box queries the cache's
 * face tree, and every pair of faces in the result is tested once. Pairs whose boxes miss each
 * other by more than their summed tolerance are skipped, and the rest are intersected. Each
 * intersection curve is classified against both faces and judged by IsImproperIntersection.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Surface;
using System;
using System.Collections.Generic;
using System.Linq;
using OblaVio.MathUtilities;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace OblaVio.BrepValidation.Face
{
  internal partial class FacesIntersectionValidator : ValidatorBase<IwBrep>
  {
    public FacesIntersectionValidator(ValidatorOptions options) : base(options, DefectSeverity.Information) { }

    protected override IEnumerable<Defect> ProcessValidation(IwBrep brep)
    {
      var cache = brep.GetCache(true);
      cache.GetBBox(out var brepBbox);
      // Both orders of a pair are stored, so (A, B) met in one query and (B, A) met in a later one
      // are intersected only once.
      var checkedPairs = new HashSet<(IwFace first, IwFace second)>();

      foreach (IwFace face in brep.EnumerateFaces())
      {
        var faceBbox = face.CalculateBoundingBox(true);
        if (faceBbox == null)
          continue;

        var facesInBbox = cache.FaceTree.EnumerateObjectsInBox(faceBbox.Value).ToList();
        // Pairs are taken among all faces in the query result, including pairs that do not contain
        // the current face.
        for (int i = 0; i < facesInBbox.Count - 1; ++i)
        {
          var stitFace = (IwFace)facesInBbox[i];
          if (stitFace == null)
            continue;
          for (int j = i + 1; j < facesInBbox.Count; ++j)
          {
            var otherStitFace = (IwFace)facesInBbox[j];
            if (otherStitFace == null)
              continue;

            if (checkedPairs.Contains((stitFace, otherStitFace)))
              continue;
            checkedPairs.Add((stitFace, otherStitFace));
            checkedPairs.Add((otherStitFace, stitFace));

            var bbox = stitFace.CalculateBoundingBox(true);
            var otherBbox = otherStitFace.CalculateBoundingBox(true);
            if (bbox == null || otherBbox == null)
              continue;

            // With tolerances of 0.001 and 0.002, the pair uses 0.003 for the box test,
            // intersection and classification, and 300 for the improper check.
            var tolerance = stitFace.Tolerance + otherStitFace.Tolerance;
            if (!AreBoxesIntersecting(bbox.Value, otherBbox.Value, tolerance))
              continue;

            var curves = new List<IwCurve>();
            stitFace.FaceIntersect(otherStitFace, tolerance, 1e-10, curves, null, null, null, null, null);
            for (int curveIdx = 0; curveIdx < curves.Count; ++curveIdx)
            {
              var curve = curves[curveIdx];
              var cc1 = new IwCurveClass(curve, curve.NaturalInterval, null, tolerance);
              // A fresh IwCurveClass is built for each face. A defect is yielded for each curve
              // where either classification is improper, so one pair can be reported several
              // times.
              stitFace.CurveOnClassify(false, cc1);

              var cc2 = new IwCurveClass(curve, curve.NaturalInterval, null, tolerance);
              otherStitFace.CurveOnClassify(false, cc2);

              if (IsImproperIntersection(stitFace, otherStitFace, cc1, tolerance * 100000.0) || IsImproperIntersection(stitFace, otherStitFace, cc2, tolerance * 100000.0))
                yield return new Defect(DefectType.ImproperFaceFaceIntersection, stitFace, otherStitFace);
            }
          }
        }
      }
    }

    /// <summary>
    /// The first face's edges go into a set for quick lookup, and the filter over the second face's
    /// edges runs lazily when the result is enumerated.
    /// </summary>
    private static IEnumerable<IwEdge> getCommonEdges(IwFace face, IwFace otherFace)
    {
      var edges = face.EnumerateEdges().ToHashSet();
      return otherFace.EnumerateEdges().Where(e => edges.Contains(e));
    }

    /// <summary>
    /// Per axis, the boxes overlap when either box's minimum lies within the other's range, with
    /// each bound compared using the tolerance. For example, x ranges [0, 1] and [0.5, 2] overlap
    /// because 0.5 falls in [0, 1].
    /// </summary>
    private static bool AreBoxesIntersecting(in IwExtent3d box, in IwExtent3d otherBox, double tolerance) =>
      (DoubleCompare.LessOrEqual(box.Min.x, otherBox.Max.x, tolerance) && DoubleCompare.LessOrEqual(otherBox.Min.x, box.Min.x, tolerance) || DoubleCompare.LessOrEqual(otherBox.Min.x, box.Max.x, tolerance) && DoubleCompare.LessOrEqual(box.Min.x, otherBox.Min.x, tolerance)) &&
      (DoubleCompare.LessOrEqual(box.Min.y, otherBox.Max.y, tolerance) && DoubleCompare.LessOrEqual(otherBox.Min.y, box.Min.y, tolerance) || DoubleCompare.LessOrEqual(otherBox.Min.y, box.Max.y, tolerance) && DoubleCompare.LessOrEqual(box.Min.y, otherBox.Min.y, tolerance)) &&
      (DoubleCompare.LessOrEqual(box.Min.z, otherBox.Max.z, tolerance) && DoubleCompare.LessOrEqual(otherBox.Min.z, box.Min.z, tolerance) || DoubleCompare.LessOrEqual(otherBox.Min.z, box.Max.z, tolerance) && DoubleCompare.LessOrEqual(box.Min.z, otherBox.Min.z, tolerance));
  }
}
