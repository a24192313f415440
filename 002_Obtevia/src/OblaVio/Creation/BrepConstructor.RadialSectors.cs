using System;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace OblaVio.Creation
{
    public partial class BrepConstructor
    {
        // Angles (radians) closer than this count as the same direction around the edge.
        private const double RadialAngleTolerance = 1E-7;

        /// <summary>
        /// Classifies an edgeuse against the radial sector that starts at the face of
        /// <paramref name="sectorStart"/> and turns counterclockwise about the edge's direction
        /// until the face of <paramref name="sectorEnd"/> (the sector a same-oriented edgeuse and
        /// its radial enclose: the binormal of a same-oriented edgeuse turned a quarter turn about
        /// the edge is its faceuse normal, pointing into the sector).
        /// </summary>
        /// <param name="normalizedParameter">Where on the edge to classify, 0 at the start of the
        /// edge's interval and 1 at its end.</param>
        /// <param name="sectorStart">Edgeuse whose face starts the sector.</param>
        /// <param name="sectorEnd">Edgeuse whose face ends the sector (usually the start's radial).</param>
        /// <param name="edgeuseToClassify">Edgeuse whose face is classified.</param>
        /// <returns>IsInside or IsOutside of the sector, coincident with its start or its end
        /// (radial) face, or Unknown when a face direction can't be evaluated there.</returns>
        public static ERadialSectorClassification RadialSectorClassify(
            double normalizedParameter, IwEdgeuse sectorStart, IwEdgeuse sectorEnd, IwEdgeuse edgeuseToClassify)
        {
            var edge = sectorStart.Edge;
            if (edge?.Curve is null || sectorEnd is null || edgeuseToClassify is null)
                return ERadialSectorClassification.Unknown;

            double parameter = edge.Interval.Evaluate(normalizedParameter);
            edge.Curve.Evaluate1st(parameter, true, out IwVector3d point, out IwVector3d axis);
            if (axis.Length() < 1E-12)
                return ERadialSectorClassification.Unknown;
            axis.Unitize();

            if (!TryGetFaceDirection(sectorStart, point, axis, 0.0, out var start) ||
                !TryGetFaceDirection(sectorEnd, point, axis, 0.0, out var end) ||
                !TryGetFaceDirection(edgeuseToClassify, point, axis, 0.0, out var toClassify))
                return ERadialSectorClassification.Unknown;

            double endAngle = CcwAngle(start, end, axis);
            double angle = CcwAngle(start, toClassify, axis);

            // Faces leaving the edge tangentially to each other are told apart a little further
            // into the faces, at growing distances.
            double tolerance = Math.Max(edge.Tolerance, 1E-6);
            for (double distance = 10.0 * tolerance; distance <= 1E4 * tolerance; distance *= 10.0)
            {
                bool startTie = IsSameAngle(angle, 0.0);
                bool endTie = IsSameAngle(angle, endAngle);
                bool sectorTie = IsSameAngle(endAngle, 0.0) && !ReferenceEquals(sectorStart, sectorEnd);
                if (!startTie && !endTie && !sectorTie)
                    break;
                if (!TryGetFaceDirection(sectorStart, point, axis, distance, out start) ||
                    !TryGetFaceDirection(sectorEnd, point, axis, distance, out end) ||
                    !TryGetFaceDirection(edgeuseToClassify, point, axis, distance, out toClassify))
                    break;
                endAngle = CcwAngle(start, end, axis);
                angle = CcwAngle(start, toClassify, axis);
            }

            // A sector ending at its own start face (a single face around the edge) is the full turn.
            if (IsSameAngle(endAngle, 0.0))
                endAngle = ReferenceEquals(sectorStart, sectorEnd) || sectorStart.Faceuse == sectorEnd.Faceuse
                    ? 2.0 * Math.PI
                    : 0.0;

            if (IsSameAngle(angle, 0.0))
                return ERadialSectorClassification.IsCoincidentWithSectorStart;
            if (IsSameAngle(angle, endAngle))
                return ERadialSectorClassification.IsCoincidentWithRadial;
            return angle < endAngle ? ERadialSectorClassification.IsInside : ERadialSectorClassification.IsOutside;
        }

        private static bool IsSameAngle(double a, double b)
        {
            double d = Math.Abs(a - b);
            return d <= RadialAngleTolerance || Math.Abs(d - 2.0 * Math.PI) <= RadialAngleTolerance;
        }

        // Counterclockwise angle about the axis from one direction to the other, in [0, 2pi).
        private static double CcwAngle(IwVector3d from, IwVector3d to, IwVector3d axis)
        {
            double angle = Math.Atan2(axis.Dot(from.CrossProduct(to)), from.Dot(to));
            if (angle < 0.0)
                angle += 2.0 * Math.PI;
            return angle;
        }

        /// <summary>
        /// The direction in which the edgeuse's face leaves the edge at the point, flattened onto
        /// the plane normal to the edge. With a zero distance it is the face binormal (surface
        /// normal of the faceuse crossed with the edgeuse's direction); otherwise it is the chord to
        /// the face's surface point found that far along the binormal, which separates faces that
        /// leave the edge tangentially.
        /// </summary>
        private static bool TryGetFaceDirection(IwEdgeuse edgeuse, IwVector3d point, IwVector3d axis, double distance, out IwVector3d direction)
        {
            direction = IwVector3d.Zero;
            var edge = edgeuse.Edge;
            var surface = edgeuse.Face?.Surface;
            var faceuse = edgeuse.Faceuse;
            if (edge?.Curve is null || surface is null || faceuse is null)
                return false;

            // The edgeuse may belong to another edge lying on the same curve piece: its parameter
            // is the one of the point on its own curve.
            edge.Curve.DropPoint(edge.Interval, point, null, IwMath.DoubleMax, null, out bool dropped, out double parameter, out _);
            if (!dropped)
                return false;

            if (!EvaluateBinormal(parameter, edge.Curve, edgeuse.Orientation, surface, faceuse.Orientation,
                    out IwVector3d onSurface, out IwVector3d binormal, out _))
                return false;
            if (binormal.Length() < 1E-12)
                return false;

            direction = binormal;
            if (distance > 0.0)
            {
                if (!surface.DropPoint(onSurface + distance * binormal, out IwVector2d uv))
                    return false;
                surface.EvaluateNormal(uv, true, true, out IwVector3d stepped, out _);
                var chord = stepped - onSurface;
                if (chord.Length() > 1E-12)
                    direction = chord;
            }

            direction = direction - direction.Dot(axis) * axis;
            if (direction.Length() < 1E-12)
                return false;
            direction.Unitize();
            return true;
        }
    }
}
