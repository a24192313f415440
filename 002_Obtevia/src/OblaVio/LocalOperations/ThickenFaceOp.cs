using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Brep;
using OblaVio.BrepVariants;

namespace OblaVio.LocalOperations
{
    /// <summary>
    /// Extension entry point that thickens a single face into a solid.
    /// </summary>
    public static class ThickenFaceOp
    {
        /// <summary>
        /// isCanceledWithYield is handed to the thickener so a long run can yield and be cancelled.
        /// </summary>
        public static async Task<Brep> ThickenFace(this Face face, double thickness, double tol, 
                                                                    Func<Task<bool>> isCanceledWithYield)
        {
            var o = new FaceThickener(face, isCanceledWithYield);
            return await o.Run(thickness, tol);
        }

        #region helper methods

        /// <summary>
        /// adds the local Op face information the local op creation requires to process a face
        /// </summary>
        /// <param name="originalFace">Face the orientation and location are taken from</param>
        /// <param name="faceForOperation">Face to be thickened</param>
        public static void TagFaceBeforeOperation(IwFace originalFace, IwFace faceForOperation, int idx = 0)
        {
            // The face is tagged as Original and moved Outward, taking its orientation and
            // location from originalFace rather than from the face being thickened; it has no
            // bounding faces and idx defaults to 0.
            var faceInfo = new LocalOpFaceInfo(idx, FaceType.Original,
                               originalFace.OrientationFromBrep(),
                                    originalFace.LocationFromBrep(),
                                            MoveType.Outward, false, new List<FaceBoundById>(), null);
            faceForOperation.AddLocalOpFaceInfo(faceInfo);
        }

        #endregion
    }
}
