using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwShell
    {
        /// <summary>
        /// Splits a face shell into its connected components: the component of the first
        /// faceuse stays in this shell, every other one moves into a new shell of the same region.
        /// </summary>
        public void SplitShell()
        {
            if (FaceuseList == null || FaceuseList.Count == 0)
                return;
            var pRegion = Region;
            var pTraverser = new IwTopologyTraverser();
            var aComponent = new List<IwFaceuse>();
            var sRemaining = new HashSet<IwFaceuse>(EnumerateFaceuses());
            bool bFirst = true;
            while (sRemaining.Count > 0)
            {
                var pSeed = bFirst ? FaceuseList.ListHead : sRemaining.First();
                pTraverser.FaceuseTraversal(pSeed, out _, aComponent);
                var aMembers = aComponent.Where(sRemaining.Contains).ToList();
                if (!aMembers.Contains(pSeed))
                    aMembers.Add(pSeed);
                foreach (var pFaceuse in aMembers)
                    sRemaining.Remove(pFaceuse);
                if (!bFirst && pRegion != null)
                {
                    var pNewShell = new IwShell();
                    pNewShell.SetShellType(IwTopologyType.IwFaceuse);
                    pRegion.ShellList.PostInsert(pNewShell);
                    foreach (var pFaceuse in aMembers)
                    {
                        Remove(pFaceuse);
                        pNewShell.PostInsert(pFaceuse);
                    }
                }
                bFirst = false;
            }
        }

        /// <summary>
        /// Sets the orientation of each face shell of a connected set: SameOrientation when its
        /// faceuse normals point out of the volume the faces enclose, OppositeOrientation when
        /// they point into it (the shell bounds the inside). A ray from a point of one of the
        /// shell's faces, fired along that faceuse's normal, crosses the shell's own faces an odd
        /// number of times exactly when the normal points inside (the faces of other shells, which
        /// bound other regions of a many-region brep, don't count); ambiguous rays are fired again
        /// tilted, and a shell whose rays all stay ambiguous keeps an unknown orientation.
        /// </summary>
        public static void CalculateOrientation(IwShape shape, List<IwShell> shells, double dTolerance)
        {
            foreach (var pShell in shells)
            {
                pShell._orientation = IwOrientationType.UnknownOrientation;
                if (!pShell.IsFaceuseShell() || pShell.FaceuseList == null)
                    continue;
                var aFaces = pShell.EnumerateFaceuses().Select(fu => fu.Face)
                    .Where(face => face.UpwardFaceuse?.Shell != face.UpwardFaceuse?.OtherFaceuse?.Shell)
                    .ToList();
                int lTriedFaces = 0;
                foreach (var pFaceuse in pShell.EnumerateFaceuses())
                {
                    var pFace = pFaceuse.Face;
                    if (pFaceuse.OtherFaceuse?.Shell == pShell)
                        continue;
                    if (!my_find_face_point(pFace, out IwVector3d vPoint, out IwVector3d vNormal))
                        continue;
                    if (pFaceuse.Orientation == IwOrientationType.OppositeOrientation)
                        vNormal = -vNormal;
                    var eOrientation = my_orientation_by_parity(aFaces, vPoint, vNormal, Math.Max(dTolerance, pFace.Tolerance));
                    if (eOrientation != IwOrientationType.UnknownOrientation)
                    {
                        pShell._orientation = eOrientation;
                        break;
                    }
                    if (++lTriedFaces >= 5)
                        break;
                }
            }
        }

        private static bool my_find_face_point(IwFace pFace, out IwVector3d rPoint, out IwVector3d rNormal)
        {
            rPoint = default;
            rNormal = default;
            var sDomain = pFace.UVDomain;
            for (int k = 0; k < 26; k++)
            {
                IwVector2d vUV = k == 0 ? sDomain.Mid : sDomain.Evaluate(((k - 1) % 5 + 0.5) / 5.0, ((k - 1) / 5 + 0.5) / 5.0);
                IwPointClass sClass = default;
                pFace.PointClassify(vUV, true, true, ref sClass);
                if (sClass.PointClass != IwPointClassType.Face)
                    continue;
                pFace.Surface.EvaluateNormal(vUV, true, true, out IwVector3d vNormal);
                if (vNormal.Unitize() != IwStatus.Success)
                    continue;
                pFace.Surface.EvaluatePoint(vUV, out rPoint);
                rNormal = vNormal;
                return true;
            }
            return false;
        }

        private static IwOrientationType my_orientation_by_parity(List<IwFace> aFaces, IwVector3d crPoint,
            IwVector3d crNormal, double dTolerance)
        {
            IwVector3d vSide1 = crNormal.CrossProduct(Math.Abs(crNormal.x) < 0.9 ? IwVector3d.UnitX : IwVector3d.UnitY);
            vSide1.Unitize();
            IwVector3d vSide2 = crNormal.CrossProduct(vSide1);
            for (int lTry = 0; lTry < 6; lTry++)
            {
                // Tilted rays stay on the normal's side of the face.
                double dTilt = 0.17 * lTry;
                IwVector3d vRay = crNormal + vSide1 * (dTilt * Math.Cos(2.1 * lTry)) + vSide2 * (dTilt * Math.Sin(2.1 * lTry));
                int lCrossings = IwShape.CountRayCrossings(aFaces, crPoint, vRay, dTolerance, 10.0 * dTolerance);
                if (lCrossings < 0)
                    continue;
                return (lCrossings & 1) == 1 ? IwOrientationType.OppositeOrientation : IwOrientationType.SameOrientation;
            }
            return IwOrientationType.UnknownOrientation;
        }

        /// <summary>
        /// Draws the faceuses of a face shell, or the edge or vertex of a wire or vertex shell.
        /// </summary>
        public override void Draw()
        {
            if (FaceuseList != null)
            {
                foreach (var pFaceuse in EnumerateFaceuses())
                    pFaceuse.Draw();
            }
            else if (Edgeuse != null)
                Edgeuse.Edge?.Draw();
            else if (Vertexuse != null)
                Vertexuse.Vertex?.Draw();
        }
    }
}
