/*
 * Maps a pushed face to its faces in the offset brep: the point at the middle of the face's
 * parameter domain is moved by the offset along the face normal there, and each offset face
 * holding that point, boundary included, is returned.
 */
using System.Collections.Generic;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using Teltazo.SolidsSharp.Core;

namespace Obtevia
{
    public static partial class Procs
    {
        private partial class PushPullFaceProcedure
        {
            /// <summary>
            /// The faces of the offset brep that the pushed face became: the middle of the
            /// original face, moved by the offset along the face's normal there, lies on them.
            /// </summary>
            private static List<GeometryTable.SubentId> GetMovedFaces(Brep brep, GeometryTable.FullSubentPath faceFsp, Brep offsetBrep, double offset)
            {
                var result = new List<GeometryTable.SubentId>();
                var faces = brep.GetFaces();
                // An id outside the face list gives an empty list instead of an exception.
                if (faceFsp.SubentId.Id < 0 || faceFsp.SubentId.Id >= faces.Count)
                    return result;

                Face face = faces[faceFsp.SubentId.Id];
                var surface = face.GetSurface();
                var middleUv = face.GetFaceDomain().Mid;
                IwVector3d middle = surface.EvaluatePoint(middleUv);
                IwVector3d? normal = face.GetFaceNormalInPoint(middle, face.GetTolerance());
                if (!normal.HasValue)
                    return result;
                // A negative offset moves the point against the normal.
                IwVector3d moved = middle + normal.Value.Normalize() * offset;

                var offsetFaces = offsetBrep.GetFaces();
                for (int i = 0; i < offsetFaces.Count; i++)
                {
                    // Boundary points count, so a moved point on an edge between faces yields each
                    // of those faces; ids are indices into offsetBrep's face list.
                    if (TopologyAnalysis.IsPointOnFace(offsetFaces[i], moved, allowBoundary: true, tol: offsetFaces[i].GetTolerance()))
                        result.Add(GeometryTable.SubentId.Create(i, GeometryTable.SubentId.EType.Face));
                }
                return result;
            }
        }
    }
}
