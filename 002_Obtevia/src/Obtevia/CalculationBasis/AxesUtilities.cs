/*
 * Picks a guide curve for an element by its IFC class; only railings get one, and every other
 * class yields null. For a railing, each brep's axis is computed with a predicate that checks, in
 * placed coordinates, whether a curve runs along Z within 10 degrees. The longest axis wins and is
 * passed through the inverse of its brep's transformation, unless that transformation is the
 * identity.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia.GeometryOperations;
using Obtevia.MicroIfc;
using OblaVio.BrepVariants;
using OblaVio.Transformations;
using System.Collections.Generic;

namespace Obtevia.CalculationBasis
{
    public static class AxesUtilities
    {
        public static IwCurve GetGuideCurveByIfcClassId(this IList<LabeledBrep> labeledBreps, bool cutAxis, ObjectId objId, double tol)
        {
            switch (objId.AsIfcObjectDefinitionEnum)
            {
                case IfcObjectDefinitionEnum.IfcRailing:
                    return labeledBreps.GetRailingGuideCurve(cutAxis, tol);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Whether the curve, placed with the transformation, runs along the Z axis (up or down)
        /// within angleTol radians: its chord is that close to Z and its middle point stays
        /// within the same angle of the chord.
        /// </summary>
        private static bool IsZAA(this IwCurve curve, TransformSRT transform, double angleTol)
        {
            curve.GetEnds(out var start, out var end);
            var s = transform.TransformPoint(start);
            var e = transform.TransformPoint(end);
            var chord = e - s;
            var length = chord.Length();
            // A closed or degenerate curve has a zero chord; rejecting it here also keeps the
            // division below from dividing by zero.
            if (length == 0)
                return false;
            if (System.Math.Abs(chord.z) < length * System.Math.Cos(angleTol))
                return false;
            var middle = transform.TransformPoint(curve.MidPoint);
            // This is the middle point's distance from the chord line: the cross-product area
            // divided by the chord length. For a length of 2 at 10 degrees, the bound below is
            // about 0.35.
            var offChord = IwVector3d.Cross(middle - s, chord).Length() / length;
            return offChord <= length * System.Math.Sin(angleTol);
        }

        private static IwCurve GetRailingGuideCurve(this IList<LabeledBrep> labeledBreps, bool cutAxis, double tol)
        {
            TransformSRT currentTransform = TransformSRT.Identity();
            double angleTol = IwMath.DegreesToRadians(10);
            IwCurve longestCurve = null;
            // Starting at -1 means a brep without an axis (length -1) never wins, so if no brep
            // has an axis the result is null. On equal lengths, the earlier axis stays.
            double longestCurveLength = -1;
            TransformSRT transformOfLongestCurve = TransformSRT.Identity();

            foreach (var labeledBrep in labeledBreps)
            {
                currentTransform = labeledBrep.Transformation;
                // The lambda captures the variable currentTransform, not a copy, so it reads
                // whatever value is set when it runs.
                var axis = AxisDetection.CalculateAxisInfo(labeledBrep.Brep, cutAxis, tol, crv => crv.IsZAA(currentTransform, angleTol))?.Axis;
                var length = axis?.Length(axis.NaturalInterval, tol) ?? -1;
                if (length > longestCurveLength)
                {
                    longestCurve = axis;
                    longestCurveLength = length;
                    transformOfLongestCurve = currentTransform;
                }
            }

            if (!transformOfLongestCurve.IsIdentity)
            {
                return transformOfLongestCurve.Invert().GetTransformedCurve(longestCurve);
            }
            else
            {
                return longestCurve;
            }
        }
    }
}
