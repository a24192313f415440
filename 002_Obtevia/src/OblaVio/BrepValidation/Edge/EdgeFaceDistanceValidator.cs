/*
 * Flags an edge that strays from the faces it bounds. For each face attached to the edge, points
 * sampled along the edge are measured against that face's surface. Each sample farther away than
 * the edge and face tolerances combined yields its own defect.
 */
using Teltazo.SolidsSharp.Brep;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using System.Collections.Generic;

namespace OblaVio.BrepValidation.Edge
{
  internal class EdgeFaceDistanceValidator : ValidatorBase<IwEdge>
  {
    public EdgeFaceDistanceValidator(ValidatorOptions options) : base(options, DefectSeverity.Information) { }

    protected override IEnumerable<Defect> ProcessValidation(IwEdge edge)
    {
      // Samples stop before 1.0, so with a resolution of 4 the parameters are 0, 0.25, 0.5 and
      // 0.75, and the far end is not measured.
      var samplingStep = 1.0 / Options.SamplingResolution;

      var faces = new List<IwFace>();
      edge.GetFaces(faces);
      foreach (var face in faces)
        for (double param = 0.0; param < 1.0; param += samplingStep)
        {
          edge.EvaluatePoint(param, out var norm_point);
          var distance = face.Surface.DistanceToPoint(norm_point, true);
          if (DoubleCompare.Less(edge.Tolerance + face.Tolerance, distance, 1e-10))
            yield return new Defect(DefectType.EdgeCurveHasTooBigDistanceToFace, edge, face, $"Face.DistanceToPoint(Edge[{param}])={distance} > tolerance={edge.Tolerance}");
        }
    }
  }
}
