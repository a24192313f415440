// IwBrepToRevit.SphereTorusExtrusion.cs
using System;
using Autodesk.Revit.DB;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace RevitGeometryTranslation.ObteviaToRevit
{
    public static partial class IwBrepToRevit
    {
        /// <summary>
        /// Converts an IwSphere to a Revit RevolvedSurface: the meridian at the domain's first longitude, a half
        /// circle from the south to the north pole, turned about the sphere's axis. Running towards the north pole,
        /// it gives the revolved surface an outward normal, as the sphere has.
        /// </summary>
        private static Surface ToRevitImpl(this IwSphere sphere, IwExtent2d uvDomain, out bool surfaceFlipped)
        {
            var analytic = (IwAnalyticSurface)sphere;
            surfaceFlipped = analytic.SwapUVFlag;
            var position = analytic.Position;
            IwVector3d radial = RadialDirection(position, analytic.SwapUVFlag ? uvDomain.Min.y : uvDomain.Min.x);
            Curve meridian = Ellipse.CreateCurve(position.Origin.ToRevit(), sphere.Radius, sphere.Radius,
                radial.ToRevit(), position.ZAxis.ToRevit(), -Math.PI / 2, Math.PI / 2);
            return RevolvedSurface.Create(position.Origin.ToRevit(), position.ZAxis.ToRevit(), meridian);
        }

        /// <summary>
        /// Converts an IwTorus to a Revit RevolvedSurface: the tube's circle at the domain's first angle, turned about
        /// the torus's axis. The circle starts on its outer side and turns towards the axis direction, which gives an
        /// outward normal, as the torus has.
        /// </summary>
        private static Surface ToRevitImpl(this IwTorus torus, IwExtent2d uvDomain, out bool surfaceFlipped)
        {
            var analytic = (IwAnalyticSurface)torus;
            surfaceFlipped = analytic.SwapUVFlag;
            var position = analytic.Position;
            IwVector3d radial = RadialDirection(position, analytic.SwapUVFlag ? uvDomain.Min.y : uvDomain.Min.x);
            IwVector3d tubeCenter = position.Origin + radial * torus.MajorRadius;
            Curve tube = Ellipse.CreateCurve(tubeCenter.ToRevit(), torus.MinorRadius, torus.MinorRadius,
                radial.ToRevit(), position.ZAxis.ToRevit(), 0, 2 * Math.PI);
            return RevolvedSurface.Create(position.Origin.ToRevit(), position.ZAxis.ToRevit(), tube);
        }

        /// <summary>
        /// Converts an IwSurfOfExtrusion to a Revit RuledSurface between its generator moved to the two ends of the
        /// extrusion, over the surface's own domain (Revit has no surface of extrusion). Its rulings run along the
        /// extrusion, so the normal is the extrusion's unless the surface swaps U and V.
        /// </summary>
        private static Surface ToRevitImpl(this IwSurfOfExtrusion extrusion, out bool surfaceFlipped)
        {
            var analytic = (IwAnalyticSurface)extrusion;
            surfaceFlipped = analytic.SwapUVFlag;
            IwExtent2d domain = analytic.SwapUVFlag ? extrusion.NaturalUVDomain.GetSwapped() : extrusion.NaturalUVDomain;
            var interval = new IwExtent1d(domain.Min.x, domain.Max.x, false);
            Curve Profile(double height)
            {
                IwCurve moved = extrusion.GenCurve.Copy();
                moved.Transform(IwAxis2Placement.Translation(extrusion.ExtrusionVec * height));
                return moved.ToRevit(interval);
            }
            return RuledSurface.Create(Profile(domain.Min.y), Profile(domain.Max.y));
        }

        /// <summary>The direction at an angle (degrees) from the X axis towards the Y axis of a position.</summary>
        private static IwVector3d RadialDirection(IwAxis2Placement position, double angleDeg)
        {
            double angle = IwMath.DegreesToRadians(angleDeg);
            return position.XAxis * Math.Cos(angle) + position.YAxis * Math.Sin(angle);
        }
    }
}
