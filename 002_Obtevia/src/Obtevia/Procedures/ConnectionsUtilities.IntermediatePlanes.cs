using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia.GeometryOperations;

namespace Obtevia.Procedures
{
    public static partial class ConnectionsUtilities
    {
        /// <summary>
        /// The plane of a face given by lead coordinates: each point (x, y) is the line where the
        /// plane at fraction x between the target's reference (0) and opposing (1) lead surfaces
        /// meets the plane at fraction y between the face's own product's lead surfaces; the face
        /// plane runs through both lines. Null for lead surfaces that are not planes, for
        /// parallel lead planes and for coinciding lines.
        /// </summary>
        private static IwSurface PlaneFromLeadCoordinates(in LeadCoordinates leadCoordinates, LeadSurfaces ownLeadSurfaces, LeadSurfaces targetLeadSurfaces)
        {
            if (!TryIntermediatePlane(targetLeadSurfaces, out var targetRef, out var targetNormal, out var targetThickness) ||
                !TryIntermediatePlane(ownLeadSurfaces, out var ownRef, out var ownNormal, out var ownThickness))
                return null;

            var direction = targetNormal.CrossProduct(ownNormal);
            double lengthSquared = direction.LengthSquared();
            if (lengthSquared < 1e-12)
                return null;

            IwVector3d LinePoint(IwVector2d coordinate)
            {
                double h1 = targetNormal.Dot(targetRef) + coordinate.x * targetThickness;
                double h2 = ownNormal.Dot(ownRef) + coordinate.y * ownThickness;
                return (ownNormal.CrossProduct(direction) * h1 + direction.CrossProduct(targetNormal) * h2) * (1.0 / lengthSquared);
            }

            var first = LinePoint(leadCoordinates.FirstPoint);
            var second = LinePoint(leadCoordinates.SecondPoint);
            var normal = direction.CrossProduct(second - first);
            if (normal.LengthSquared() < 1e-20)
                return null;
            return new IwPlane(first, normal.Normalize());
        }

        /// <summary>
        /// The reference plane's point and unit normal and the signed distance of the opposing
        /// plane along that normal; false unless both lead surfaces are planes.
        /// </summary>
        private static bool TryIntermediatePlane(LeadSurfaces leadSurfaces, out IwVector3d referencePoint, out IwVector3d normal, out double thickness)
        {
            referencePoint = IwVector3d.Zero;
            normal = IwVector3d.Zero;
            thickness = 0;
            if (leadSurfaces == null || leadSurfaces.GetReferenceSurface() is not IwPlane reference || leadSurfaces.GetOpposingSurface() is not IwPlane opposing)
                return false;
            referencePoint = reference.Position.Origin;
            normal = reference.Position.ZAxis.Normalize();
            thickness = (opposing.Position.Origin - referencePoint).Dot(normal);
            return true;
        }
    }
}
