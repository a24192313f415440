using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.SurfaceExtensions;
using OblaVio.Transformations;

namespace Obtevia.GeometryOperations
{
    public static class LeadSurfaceUtilities
    {
        /// <summary>
        /// Returns the distance between the two lead surfaces
        /// </summary>
        public static double DistanceBetween(this LeadSurfaces leadSurfaces)
        {
            IwSurface refSurface = leadSurfaces.GetReferenceSurface();
            IwSurface oppSurface = leadSurfaces.GetOpposingSurface();

            if (refSurface == null || oppSurface == null)
            {
                throw new ArgumentException("One of the surfaces of lead surfaces is not known.");
            }

            // The distance is measured from the middle of the opposing surface's natural domain
            // only, so it assumes the two lead surfaces are roughly parallel.
            oppSurface.EvaluatePoint(oppSurface.NaturalUVDomain.Mid, out var pnt);
            return OblaVio.SurfaceAnalysis.SurfaceAnalysis.DistanceToPoint(refSurface, pnt, true);
        }

        /// <summary>
        /// Returns surface representative of the mid surface
        /// The surface's position is the mid position between 
        /// the surface that corresponds to specific objecttype(provided as input to LeadSurfaces constructor) and brep
        /// </summary>
        public static IwSurface GetMidSurface(this LeadSurfaces leadSurfaces, in LabeledBrep labeledBrep)
        {
            // Half the distance between the lead surfaces places the surface in the middle of the
            // element.
            return leadSurfaces.GetIntermediateSurface(labeledBrep, 0.5);
        }

        /// <summary>
        /// Get the intermediate surface, a surface that we want to push through the brep
        /// <param name="relDistToRef">Location of the intermediate surface relative to the distance between the two lead surfaces. 0 is at the ref surface.</param>
        /// </summary>
        public static IwSurface GetIntermediateSurface(this LeadSurfaces leadSurfaces, in LabeledBrep labeledBrep,
            double relDistToRef)
        {
            // The lead surfaces live in transformed space while the offset is applied to the
            // untransformed brep, so the distance is divided by the scale magnitude; for a
            // distance of 0.3 and a scale of -2, the offset length is 0.15.
            double dist = leadSurfaces.DistanceBetween() / Math.Abs(labeledBrep.Transformation.Scale);

            // Do the calculations on the untransformed brep
            TransformSRT invertedTransform = labeledBrep.Transformation.Invert();
            // With an interpolating fit the reference surface is used directly, brought back into
            // brep space by the inverted transform.
            var refSurface = leadSurfaces.ObtainedByInterpolatingFitting
                // Reference already corresponds to the requested label
                ? new LeadSurfaces.BooleanBase(leadSurfaces.GetReferenceSurface().GetTransformed(invertedTransform), false,
                    leadSurfaces.ReferenceSurfaceNormalIsOutward())
                // Need to select the other surface
                : leadSurfaces.GetBaseSurfaceForBooleans(labeledBrep);

            if (refSurface.Surface == null)
            {
                return null;
            }

            if (labeledBrep.Brep.CalculateBoundingBox() is not { } bbox)
            {
                return null;
            }

            List<PointExtension> bboxExtensions = bbox.GetBBoxExtensions(refSurface.Surface);
            // The offset moves away from the outward normal, into the element; relDistToRef 0.5
            // with dist 0.15 gives an offset of -0.075 when the normal points outward and 0.075
            // otherwise.
            double distToOffset = refSurface.NormalIsOutward ? -relDistToRef * dist : relDistToRef * dist;
            // The offset surface is extended to cover the brep's bounding box so that it can later
            // cut through the whole brep.
            var offsets = refSurface.Surface.OffsetAndExtendSurface(distToOffset, bboxExtensions, 0.1, labeledBrep.Brep.GetTolerance());
            // Zero or several offset pieces are treated as a failure rather than picking one.
            if (offsets.Count() != 1)
            {
                throw new InvalidOperationException("Failed to construct single offset surface in GetMidSurface");
            }

            return offsets[0].OffsetSurface;
        }

        /// <summary>
        /// Returns the brep of the trimmed mid surface
        /// The surface's position is the mid position between 
        /// the surface that corresponds to specific objecttype(provided as input to LeadSurfaces constructor) and brep
        /// </summary>
        public static Brep GetTrimmedMidSurface(this LeadSurfaces leadSurfaces, in LabeledBrep labeledBrep)
        {
            // The mid surface is in the brep's untransformed space, so it is intersected with the
            // untransformed brep.
            IwSurface midSurf = GetMidSurface(leadSurfaces, labeledBrep);
            if (midSurf == null)
            {
                return Brep.Empty();
            }

            Brep brepInner = labeledBrep.Brep;

            // The result is the section of the brep lying on the mid surface.
            return OblaVio.Booleans.CutOperations.IntersectWithSurface(brepInner,
                 midSurf) ?? Brep.Empty();
        }
    }
}
