/*
 * Validates the upward faceuse of a face. It first checks the face and mate links, then the mate,
 * faceuse and loop links on both sides of each loopuse. Finally it checks either the vertexuses of
 * a vertex loopuse or the orientation of an edge loop. Orientation is judged from the sign of the
 * area of a polygon sampled along the loop's UV trim curves, in the direction each edgeuse runs.
 */
using Teltazo.SolidsSharp.Brep;
using System.Collections.Generic;
using OblaVio.MathUtilities;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Core;
using OblaVio.CurveAnalysis;
using Obtevia;

namespace OblaVio.BrepValidation.Face
{
  public class FaceOrientationValidator : ValidatorBase<IwFace>
  {
    public FaceOrientationValidator(ValidatorOptions options) : base(options, DefectSeverity.Information) { }

    protected override IEnumerable<Defect> ProcessValidation(IwFace face)
    {
      foreach (var defect in ValidateFaceuse(face.UpwardFaceuse))
        yield return defect;
    }

    protected IEnumerable<Defect> ValidateFaceuse(IwFaceuse faceuse)
    {
      if (faceuse.Face == null)
      {
        yield return new Defect(DefectType.FaceuseHasNullFace, faceuse);
        // Loopuse checks need both the face and the mate, so a missing one ends validation of the
        // faceuse with a single defect.
        yield break;
      }
      if (faceuse.m_pFUMate == null)
      {
        yield return new Defect(DefectType.FaceuseHasNullMate, faceuse);
        yield break;
      }

      foreach (var loopuse in faceuse.EnumerateLoopuses())
      {
        if (loopuse.m_pLUMate == null)
        {
          yield return new Defect(DefectType.LoopuseHasNullMate, loopuse);
          // Each break ends the walk over loopuses, so after the first broken link no later
          // loopuse is checked.
          break;
        }

        if (loopuse.m_pLUMate.m_pLUMate == null)
        {
          yield return new Defect(DefectType.LoopuseHasNullMate, loopuse.m_pLUMate);
          break;
        }

        if (loopuse.Faceuse == null)
        {
          yield return new Defect(DefectType.LoopuseHasNullFaceuse, loopuse);
          break;
        }

        if (loopuse.m_pLUMate.Faceuse == null)
        {
          yield return new Defect(DefectType.LoopuseHasNullFaceuse, loopuse.m_pLUMate);
          break;
        }

        if (loopuse.Loop == null)
        {
          yield return new Defect(DefectType.LoopuseHasNullLoop, loopuse);
          break;
        }

        if (loopuse.m_pLUMate.Loop == null)
        {
          yield return new Defect(DefectType.LoopuseHasNullLoop, loopuse.m_pLUMate);
          break;
        }

        // A vertex loopuse has no edgeuses to sample, so it is checked for vertexuses instead of
        // orientation.
        if (loopuse.IsVertexLoopuse())
        {
          if (loopuse.Vertexuse == null)
          {
            yield return new Defect(DefectType.VertexLoopuseHasNullVertexuse, loopuse);
            break;
          }
          if (loopuse.m_pLUMate.Vertexuse == null)
          {
            yield return new Defect(DefectType.VertexLoopuseHasNullVertexuse, loopuse.m_pLUMate);
            break;
          }
        }
        else
        {
          foreach (var defect in ValidateLoopuseOrientation(loopuse))
            yield return defect;
        }
      }
    }

    protected IEnumerable<Defect> ValidateLoopuseOrientation(IwLoopuse loopuse)
    {
      var samplingPoints = new List<IwVector2d>(loopuse.EdgeusesCount() * Options.SamplingResolution);
      foreach (var edgeuse in loopuse.EnumerateEdgeuses())
      {
        var uvTrimCurve = edgeuse.UVTrimCurve;
        if (uvTrimCurve == null)
        {
          // A missing trim curve is built on demand. If that fails, the loop's polygon would be
          // incomplete, so its orientation is not judged.
          edgeuse.CreateUVTrimCurve(out var _, out uvTrimCurve);
          if (uvTrimCurve == null)
          {
            yield return new Defect(DefectType.CannotCreateUVTrimCurveForEdgeuse, edgeuse);
            yield break;
          }
        }

        // Reversed edgeuses are sampled from end to start so that the points follow the loop's
        // direction.
        var isForward = edgeuse.Orientation == IwOrientationType.SameOrientation;
        if (uvTrimCurve.IsLine())
        {
          samplingPoints.Add(new IwVector2d(isForward ? uvTrimCurve.StartPoint : uvTrimCurve.EndPoint));
          samplingPoints.Add(new IwVector2d(isForward ? uvTrimCurve.EndPoint : uvTrimCurve.StartPoint));
        }
        else
        {
          // With a resolution of 4 and an interval of [0, 2], the step is 0.5. A forward edgeuse
          // gives 0, 0.5, 1, 1.5, 2, and a reversed one gives 2 down to 0.
          double step = uvTrimCurve.NaturalInterval.Length / Options.SamplingResolution;
          for (int i = 0; i <= Options.SamplingResolution; ++i)
          {
            double param = isForward ? uvTrimCurve.NaturalInterval.Min : uvTrimCurve.NaturalInterval.Max;
            param = isForward ? param + i * step : param - i * step;
            samplingPoints.Add(new IwVector2d(uvTrimCurve.EvaluatePoint(param)));
          }
        }
      }

      var area = Misc.GetSignedPolygonArea(samplingPoints);

      // The outer loopuse must give an area above 1e-10 and any other loopuse one at or below it.
      // A mismatch either way is a defect.
      if ((loopuse == loopuse.Faceuse.OuterLoopuse) ^ DoubleCompare.Positive(area, 1e-10))
        yield return new Defect(DefectType.LoopuseIsOrientedIncorrectly, loopuse);
    }
  }
}
