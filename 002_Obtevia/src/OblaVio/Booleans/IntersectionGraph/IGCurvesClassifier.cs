using System.Collections.Generic;
using System.Linq;
using OblaVio.MathUtilities;
using OblaVio.BrepVariants;

using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Brep;


namespace OblaVio.Booleans.IntersectionGraph {
/// <summary>
/// Keeps only the parts of surface-intersection curves that are classified as lying on both faces,
/// trimming each curve to those parts.
/// </summary>
public class IGCurvesClassifier : IIntersectionCurvesAnalyzer
  {
    public List<IwCurve> AnalyzeCurves(List<IwCurve> curves, IwSurface surface, Face? optFace, IwSurface otherSurface, Face? optOtherFace, double tol3d)
    {
      if (curves.Count == 0)
        return curves;

      // seemingly this can lead to inconsistent results not resulting the union being a valid shell for some unknown reason at a later point
      if (surface is IwPlane && surface.OwningFace == null && otherSurface is IwPlane && otherSurface.OwningFace == null)
        return curves;

      //
      // Get the loops, where possible use the faces to make use of caching!
      //
      List<(IwSurface surface, List<List<IGTopologyAnalysis.BoundaryCurve>> loops)> faceInfos = new()
      {
        (surface, GetLoops(surface, optFace)),
        (otherSurface, GetLoops(otherSurface, optOtherFace)),
      };

      List<IwCurve> newCurves = new(curves.Count);

      foreach (IwCurve c in curves)
      {
        // Classifies each curve against the loops of both surfaces and splits it into intervals,
        // each marked as on or off the faces.
        var classes = IGTopologyAnalysis.ClassifyCurve(c, faceInfos, tol3d, true, true);
        // One input curve may give several output curves, one per interval that lies on the faces.
        foreach (IGTopologyAnalysis.IntervalClass cl in classes.Where(cl => cl.OnFace))
        {
          var trimmedInterval = cl.Interval;
          // Don't add zero length intervals
          // There can also be cases where the interval is really small because it starts/ends on a vertex.
          if (!trimmedInterval.Length.Zero(cl.StartTolerance + cl.EndTolerance))
          {
            // A whole-curve interval is kept as the original object, so curves that need no
            // trimming are never copied.
            if (cl.Interval.Equal(c.NaturalInterval, 1e-10))
            {
              // if the whole curve was classified don't re-create or trim the curve (calling TrimUnchecked on BSplines can lead to parts of the curve being lost)
              newCurves.Add(c);
            }
            else if (c is IwBSplineCurve bspline)
            {
              // make a copy, the curves of the purge breps aren't supposed to be modified
              bspline = (IwBSplineCurve)bspline.Copy();
              // Reset because TrimWithoutSnappingToKnots takes the interval by ref, and the curve
              // is cut to that exact interval without moving its ends to knots.
              trimmedInterval = cl.Interval;
              bspline.TrimWithoutSnappingToKnots(ref trimmedInterval);
              newCurves.Add(bspline);
            }
            else
            {
              newCurves.Add(c.MakeTrimmedCopy(cl.Interval));
            }
          }
        }
      }

      // The result can be empty even when the input is not, if no interval lies on both faces.
      return newCurves;
    }

    /// <summary>
    /// Loops are cached per face when a face is given and per raw surface otherwise; a face takes
    /// precedence over its surface.
    /// </summary>
    List<List<IGTopologyAnalysis.BoundaryCurve>> GetLoops(IwSurface surface, Face? face)
    {
      List<List<IGTopologyAnalysis.BoundaryCurve>> loops;
      if (face.HasValue)
      {
        if (!_faceBoundaryCache.TryGetValue(face.Value, out loops))
        {
          loops = IGTopologyAnalysis.GetLoops(face.Value);
          // The cached list is handed out shared, so callers must not modify it.
          _faceBoundaryCache.Add(face.Value, loops);
        }
      }
      else
      {
        if (!_rawSurfaceBoundaryCache.TryGetValue(surface, out loops))
        {
          loops = IGTopologyAnalysis.GetLoops(surface);
          _rawSurfaceBoundaryCache.Add(surface, loops);
        }
      }

      return loops;
    }

    Dictionary<Face, List<List<IGTopologyAnalysis.BoundaryCurve>>> _faceBoundaryCache = new();
    Dictionary<IwSurface, List<List<IGTopologyAnalysis.BoundaryCurve>>> _rawSurfaceBoundaryCache = new();
  }

  public class PreviewFace
  {
    public IwSurface Surface { get; }
    public List<PreviewLoop> Loops { get; }

    public PreviewFace(IwSurface surface, List<PreviewLoop> loops)
    {
      Surface = surface;
      Loops = loops;
    }
  }

  public class PreviewLoop
  {
    public List<(IwEdge Edge, IwOrientationType Orientation)> Edgeuses;
    public IList<IwVector2d> Polygon;
    public IwLoopuse OriginalLoop;

    public PreviewLoop(List<(IwEdge edge, IwOrientationType orientation)> edgeuses, IList<IwVector2d> polygon)
    {
      Edgeuses = edgeuses;
      Polygon = polygon;
    }

    public PreviewLoop(IwLoopuse originalLoop)
    {
      OriginalLoop = originalLoop;
    }
  }

  /// <summary>
  /// Mappings are created by the field initializers, so a result made with the brep constructor
  /// always has non-null dictionaries.
  /// </summary>
  public struct IGDBCResult
  {
    public IwBrep Brep;
    public Dictionary<IwEdge, IwEdge> EdgesMapping = new();
    public Dictionary<IwVertex, IwVertex> VerticesMapping = new();
    public Dictionary<IwSurface, List<IwFace>> FacesMapping = new();

    public IGDBCResult(IwBrep brep)
    {
      Brep = brep;
    }
  }
}
