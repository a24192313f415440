using Teltazo.SolidsSharp.Core;
using OblaVio.BrepVariants;

namespace OblaVio.ClashDetection
{
    public static class ClashDetectionExtension
    {
        /// <summary>
        /// Compute Clash (often just called as a Collision) detection between two Breps.
        /// </summary>
        /// <param name="other">Other Brep.</param>
        public static BrepClashResult Clash(this Brep brep, Brep other, ClashOptions options)
        {
            var engine = new BrepClashDetector(options);
            return engine.Run(brep, other);
        }
        
        /// <summary>
        /// Compute Clash (often just called as a Collision) detection between a Brep and a Face.
        /// </summary>
        /// <param name="optFaceExtents">If face was not already part of clash detection elsewhere, provide extents manually to improve performance.</param>
        public static BrepClashResult Clash(
            this Brep brep, Face face, IwExtent3d? optFaceExtents, ClashOptions options)
        {
            // With no extents given, the face's bounding box is computed; a face with no bounding
            // box throws instead of returning an Error result.
            var extents = optFaceExtents ?? face.CalculateBoundingBox();
            if (!extents.HasValue)
                throw new IwException("Cannot get bbox");
            var engine = new BrepClashDetector(options);
            return engine.Run(brep, face, extents.Value);
        }

        /// <summary>
        /// Compute Clash (often just called as a Collision) detection between two Faces.
        /// </summary>
        public static FaceClashResult Clash(this Face face, Face otherFace, in ClashOptions options)
        {
            // Face pairs skip the spatial trees and the tolerance setup entirely.
            var engine = new FaceClashDetector(options);
            return engine.Run(face, otherFace);
        }
    }
}
