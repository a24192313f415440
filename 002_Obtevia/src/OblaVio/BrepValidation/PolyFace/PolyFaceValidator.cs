/*
 * Checks a polygon face in sequence: it must have loops, must not be degenerate, and must have a
 * non-zero normal. The first failure ends the check with one defect. A face that passes then has
 * each loop's orientation compared with the face normal. The outer loop must not point against the
 * normal, and inner loops must not point along it.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;

namespace OblaVio.BrepValidation.PolyFace
{
    internal class PolyFaceValidator : ValidatorBase<IwPolyFace>
    {
        public PolyFaceValidator(ValidatorOptions options) :
            base(options, DefectSeverity.Information)
        {
        }

        #region Methods

        protected override IEnumerable<Defect> ProcessValidation(IwPolyFace face)
        {
            if (face.LoopList.Count == 0)
            {
                yield return new Defect(DefectType.FaceHasNoLoops, face);
                yield break;
            }

            if (face.IsDegenerate(false))
            {
                yield return new Defect(DefectType.DegenerateFace, face);
                yield break;
            }

            // Face's normal 
            IwVector3d faceNormal = face.GetNormal();
            // Without a usable normal, the later dot products would be zero and loop orientation
            // could not be judged.
            if (faceNormal.IsZeroVector(1e-10))
            {
                yield return new Defect(DefectType.FaceHasZeroNormal, face);
                yield break;
            }

            // Check whether the loops' orientation is correct
            foreach (IwPolyLoop loop in face.EnumerateLoops())
            {
                // Loop's area vector
                IwVector3d loopCurl = IwVector3d.Zero;
                foreach (IwPolyEdge edge in loop.EnumerateEdges())
                {
                    // Each edge contributes its start point as the middle vertex v1, with v0 the
                    // previous start point and v2 the next one along the loop.
                    IwVector3d v0 = edge.StartPoint;
                    IwVector3d v1 = edge.CCWPolyEdge.StartPoint;
                    IwVector3d v2 = edge.CCWPolyEdge.CCWPolyEdge.StartPoint;
                    
                    // Summing y·(z_next − z_prev) and the rotated forms gives twice the loop's
                    // area vector. For the square (0,0),(1,0),(1,1),(0,1) traversed in that order,
                    // z sums 1 + 1 = 2, twice its area, pointing along +z.
                    loopCurl.x += v1.y * (v2.z - v0.z);
                    loopCurl.y += v1.z * (v2.x - v0.x);
                    loopCurl.z += v1.x * (v2.y - v0.y);
                }

                double loopNormalAngle = faceNormal.Dot(in loopCurl);
                // A dot product of exactly zero passes for both outer and inner loops.
                if ((loopNormalAngle > 0 && loop != face.OuterLoop) ||
                    (loopNormalAngle < 0 && loop == face.OuterLoop))
                {
                    yield return new Defect(DefectType.LoopuseIsOrientedIncorrectly, loop);
                }
            }
        }

        #endregion
    }
}
