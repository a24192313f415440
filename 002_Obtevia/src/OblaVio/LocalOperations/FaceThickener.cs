using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Brep;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;

namespace OblaVio.LocalOperations
{
    /// <summary>
    /// Thickens one face into a solid.
    /// </summary>
    public sealed class FaceThickener
    {
        private readonly Face _face;
        private readonly Func<Task<bool>> _isCanceledWithYield;

        public FaceThickener(Face face, Func<Task<bool>> isCanceledWithYield)
        {
            _face = face;
            _isCanceledWithYield = isCanceledWithYield;
        }

        /// <summary>
        /// The solid between the face and its copy moved by the thickness along the face's
        /// outward normal (to the other side for a negative thickness), closed by walls along the
        /// face boundary: the face is copied alone into a new body, tagged as the original face
        /// of a local operation, and offset with open edges allowed, which for a lone open face
        /// gives exactly that solid. Empty for a null face, a thickness within the tolerance, or
        /// a cancelled run.
        /// </summary>
        public async Task<Brep> Run(double thickness, double tol)
        {
            if (_face.IsNull() || DoubleCompare.Zero(thickness, tol))
                return Brep.Empty();

            var single = _face.Brep.CopyFaces(new List<Face> { _face });
            if (single.IsEmpty())
                return Brep.Empty();

            var options = new FaceOffsetOptions { AllowOpenEdges = true, LocalOpAttrsWereExternallyAttached = false };
            if (single.Get() is IwBrep iwBrep && _face.Get() is IwFace original)
            {
                var faces = iwBrep.GetFaces();
                if (faces.Count == 1)
                {
                    ThickenFaceOp.TagFaceBeforeOperation(original, faces[0]);
                    options.LocalOpAttrsWereExternallyAttached = true;
                }
            }

            return await single.OffsetFaces(new List<int> { 0 }, thickness, _isCanceledWithYield, options);
        }
    }
}
