using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.Creation;

namespace RevitGeometryTranslation.RevitToObtevia
{
    /// <summary>
    /// The surfaces of cylindrical, conical, revolved and ruled faces. Each kernel surface covers the face's parameter
    /// box; its orientation tells whether its normal agrees with the Revit surface's normal.
    /// </summary>
    public static partial class SurfaceTranslation
    {
        private static (IwSurface surface, IwOrientationType orientation) GetIwSurface(
            this CylindricalFace cylindricalFace)
        {
            var cylinder = (CylindricalSurface)cylindricalFace.GetSurface();
            var box = cylindricalFace.GetBoundingBox();
            var (x, y, minAngle, maxAngle) = RightHandedFrame(cylinder.XDir, cylinder.YDir, cylinder.Axis, box);
            IwVector3d zAxis = cylinder.Axis.ToIwVector3d();
            // Revit's v runs along the axis from the surface origin; the kernel cylinder starts at its origin.
            IwVector3d origin = cylinder.Origin.ToIwVector3d() + zAxis * box.Min.V;
            var (startAngle, endAngle, rotation) = GetAnglesAndRotation(minAngle, maxAngle, origin, zAxis);

            IwSurface surface = SurfaceCreation.CreateCylinder(origin, x, y, cylinder.Radius, startAngle, endAngle,
                box.Max.V - box.Min.V);
            return (surface.Placed(rotation), surface.OrientationAgainst(cylindricalFace));
        }

        private static (IwSurface surface, IwOrientationType orientation) GetIwSurface(
            this ConicalFace conicalFace)
        {
            var cone = (ConicalSurface)conicalFace.GetSurface();
            var box = conicalFace.GetBoundingBox();
            XYZ axis = cone.Axis, yDir = cone.YDir;
            double minV = box.Min.V, maxV = box.Max.V;
            // Revit's v runs from the apex along the axis; a face on the other nappe (v < 0) is taken with the axis and
            // the y axis turned round, so the kernel cone grows from its bottom radius to its top radius. There the
            // point at angle u lies at angle pi - u.
            if (maxV <= 0)
            {
                axis = -axis;
                yDir = -yDir;
                (minV, maxV) = (-maxV, -minV);
                box = new BoundingBoxUV(Math.PI - box.Max.U, minV, Math.PI - box.Min.U, maxV);
            }
            var (x, y, minAngle, maxAngle) = RightHandedFrame(cone.XDir, yDir, axis, box);
            IwVector3d zAxis = axis.ToIwVector3d();
            IwVector3d origin = cone.Origin.ToIwVector3d() + zAxis * minV;
            double tan = Math.Tan(cone.HalfAngle);
            var (startAngle, endAngle, rotation) = GetAnglesAndRotation(minAngle, maxAngle, origin, zAxis);

            IwSurface surface = SurfaceCreation.CreateCone(origin, x, y, minV * tan, maxV * tan, startAngle, endAngle,
                maxV - minV);
            return (surface.Placed(rotation), surface.OrientationAgainst(conicalFace));
        }

        private static (IwSurface surface, IwOrientationType orientation) GetIwSurface(
            this RevolvedFace revolvedFace)
        {
            var revolved = (RevolvedSurface)revolvedFace.GetSurface();
            var box = revolvedFace.GetBoundingBox();
            // The profile lies at angle 0 in the plane of XDir and the axis, where the kernel expects its generator.
            IwCurve generator = revolved.GetProfileCurve().Translate();
            IwVector3d origin = revolved.Origin.ToIwVector3d();
            IwVector3d zAxis = revolved.Axis.ToIwVector3d();
            var (startAngle, endAngle, rotation) = GetAnglesAndRotation(box.Min.U, box.Max.U, origin, zAxis);

            IwSurface surface = SurfaceCreation.CreateSurfOfRevolution(generator, origin, revolved.XDir.ToIwVector3d(),
                revolved.YDir.ToIwVector3d(), startAngle, endAngle);
            return (surface.Placed(rotation), surface.OrientationAgainst(revolvedFace));
        }

        private static (IwSurface surface, IwOrientationType orientation) GetIwSurface(
            this RuledFace ruledFace)
        {
            var ruled = (RuledSurface)ruledFace.GetSurface();
            IwBSplineCurve first = ruled.GetProfileCurve(0)?.Translate().GetNURBS(false);
            IwBSplineCurve second = ruled.GetProfileCurve(1)?.Translate().GetNURBS(false);
            // A profile that shrinks to a point (the apex of a cone-like face) becomes a curve shaped like the other
            // profile with every control point on that point, so the rulings pair the two profiles point by point.
            first ??= CreatePointCurveForRuledSurface(ruled.GetProfilePoint(0).ToIwVector3d(), second);
            second ??= CreatePointCurveForRuledSurface(ruled.GetProfilePoint(1).ToIwVector3d(), first);

            // Knots closer than the tolerance would merge when the profiles are made compatible.
            double tol = Math.Min(GetMinDist(DistinctKnots(first)), GetMinDist(DistinctKnots(second)));
            IwSurface surface = IwRuledSurfaceCreator.CreateRuledSurface(first, second, IwSrfParamType.VDirection, tol);
            return (surface, surface.OrientationAgainst(ruledFace));
        }

        private static List<double> DistinctKnots(IwBSplineCurve curve)
        {
            var knots = new List<double>();
            curve.GetKnots(knots);
            return SharedUtils.GetKnots(knots).knotVector;
        }

        /// <summary>
        /// The frame's x and y axes as a right-handed frame about the axis, with the face's angle range (u of the
        /// parameter box) in that frame: a left-handed frame turns its y axis round, which runs the angles backwards.
        /// </summary>
        private static (IwVector3d x, IwVector3d y, double minAngle, double maxAngle) RightHandedFrame(
            XYZ xDir, XYZ yDir, XYZ axis, BoundingBoxUV box)
        {
            IwVector3d x = xDir.ToIwVector3d(), y = yDir.ToIwVector3d();
            if (x.CrossProduct(y).Dot(axis.ToIwVector3d()) < 0)
            {
                return (x, -y, -box.Max.U, -box.Min.U);
            }
            return (x, y, box.Min.U, box.Max.U);
        }

        /// <summary>The surface turned by the rotation GetAnglesAndRotation gave, when it gave one.</summary>
        private static IwSurface Placed(this IwSurface surface, IwAxis2Placement? rotation)
        {
            if (rotation.HasValue)
            {
                surface.Transform(rotation.Value, null);
            }
            return surface;
        }

        /// <summary>
        /// Compares the kernel surface's normal with the Revit surface's normal (not the face's) at the middle of the
        /// face's parameter box: SameOrientation when they point the same way.
        /// </summary>
        private static IwOrientationType OrientationAgainst(this IwSurface surface, Face revitFace)
        {
            var box = revitFace.GetBoundingBox();
            var derivatives = revitFace.ComputeDerivatives(new UV(0.5 * (box.Min.U + box.Max.U), 0.5 * (box.Min.V + box.Max.V)));
            IwVector2d? uv = surface.DropPoint(derivatives.Origin.ToIwVector3d());
            if (!uv.HasValue)
            {
                throw new InvalidOperationException($"The surface made for Revit face {revitFace.Id} does not pass through the face.");
            }
            double dot = surface.EvaluateNormal(uv.Value).Dot(derivatives.BasisZ.ToIwVector3d());
            return dot >= 0 ? IwOrientationType.SameOrientation : IwOrientationType.OppositeOrientation;
        }
    }
}
