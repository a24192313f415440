using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace OblaVio.SurfOfExtrusionUnifier
{
    public static partial class SurfOfExtrusionUnifier
    {
        /// <summary>
        /// Moves every other profile along the plane normal of the base profile onto the base
        /// profile's plane (the profiles are planar and normal to the common extrusion, as
        /// CanBeUnited checked), so that they can be joined in that plane.
        /// </summary>
        private static void MoveOtherCurvesToBasePlane(IwCurve baseCurve, List<IwCurve> curves, double distTol)
        {
            if (!baseCurve.IsPlanar(distTol, out _, out var planeNormal) || planeNormal.Length() < 1e-14)
                return;
            planeNormal.Unitize();
            var planePoint = baseCurve.StartPoint;
            foreach (var curve in curves)
            {
                double offset = (planePoint - curve.StartPoint).Dot(planeNormal);
                if (System.Math.Abs(offset) <= 1e-14)
                    continue;
                curve.Transform(new IwAxis2Placement(offset * planeNormal, IwVector3d.UnitX, IwVector3d.UnitY));
            }
        }

        /// <summary>
        /// The domain and extrusion vector of the united surface: u over the joined profile, v
        /// from the lowest to the highest point of all patches along the first patch's extrusion
        /// vector (measured from the profile's plane, in units of that vector).
        /// </summary>
        private static (IwExtent2d domain, IwVector3d extrVec) CalculateNewSurfaceParams(IwCurve baseCurve, List<IwSurfOfExtrusion> extrSurfaces)
        {
            var extrVec = extrSurfaces[0].ExtrusionVec;
            var (maxPt, minPt) = MaxMinAlongExtrusion(extrSurfaces);
            double squared = extrVec.Dot(extrVec);
            var basePoint = baseCurve.StartPoint;
            double vMin = (minPt - basePoint).Dot(extrVec) / squared;
            double vMax = (maxPt - basePoint).Dot(extrVec) / squared;
            var u = baseCurve.NaturalInterval;
            var domain = new IwExtent2d(new IwVector2d(u.Min, vMin), new IwVector2d(u.Max, vMax));
            return (domain, extrVec);
        }
    }
}
