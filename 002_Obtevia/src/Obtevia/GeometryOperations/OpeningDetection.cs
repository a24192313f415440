/*
 * Finds the faces of a labeled brep that touch any opening, skipping its reference and opposing
 * lead faces. Each remaining face is sampled at one interior point. That point is mapped with each
 * opening's transformation and tested against that opening brep's surface. Matching faces are
 * reported by their index in GetFaces order.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.Transformations;

namespace Obtevia.GeometryOperations
{
    public static class OpeningDetection
    {
        /// <summary>
        /// Returns the indices of the faces of the brep, other than the lead surface faces, that lie on one of the openings
        /// </summary>
        public static List<int> DetectOpeningFaces(this LabeledBrep labeledBrep, LeadSurfaces leadSurfaces,
            List<(Brep, TransformSRT)> openings)
        {
            bool PointIsOnOpening(IwVector3d point)
            {
                // Stops at the first opening whose surface contains the point.
                foreach (var (openingBrep, transformation) in openings)
                {
                    IwVector3d transformedPoint = transformation.TransformPoint(point);
                    if (TopologyAnalysis.IsPointOnSurfaceOfBrep(openingBrep, transformedPoint, openingBrep.GetTolerance()))
                    {
                        return true;
                    }
                }

                return false;
            }

            List<int> openingFaces = new List<int>();
            List<Face> faces = labeledBrep.Brep.GetFaces();
            IList<Face> referenceFaces = leadSurfaces.GetReferenceFaces(labeledBrep);
            IList<Face> opposingFaces = leadSurfaces.GetOpposingFaces(labeledBrep);

            for (int i = 0; i < faces.Count; i++)
            {
                // Lead surface faces are excluded even when they lie on an opening.
                if (referenceFaces.Contains(faces[i]) || opposingFaces.Contains(faces[i]))
                {
                    continue;
                }

                // A face without an interior point is never reported.
                IwVector3d? pointInFace = TopologyAnalysis.GetPointInFace(faces[i]);
                if (pointInFace.HasValue && PointIsOnOpening(pointInFace.Value))
                {
                    openingFaces.Add(i);
                }
            }

            return openingFaces;
        }
    }
}
