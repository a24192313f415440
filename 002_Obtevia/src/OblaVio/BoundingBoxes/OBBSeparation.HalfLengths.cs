using System;
using Teltazo.SolidsSharp.Core;

namespace OblaVio.BoundingBoxes
{
    public static partial class OBBSeparation
    {
        private partial class SeparationDirections
        {
            /// <summary>
            /// The two boxes in the terms of the separating-axis test: the offset from the first
            /// centre to the second, each box's unit axes and half lengths along them (a box's local
            /// coordinates are projections onto its basis axes, so an axis of length l shrinks
            /// them by l), and the offset projected onto each box's axes.
            /// </summary>
            public SeparationDirections(in IwPseudoBox obb1, in IwPseudoBox obb2)
            {
                _centerVec = obb2.Mid - obb1.Mid;
                var basis1 = obb1.GetBasis();
                var basis2 = obb2.GetBasis();
                _dirs1 = basis1.GetNormalized();
                _dirs2 = basis2.GetNormalized();
                _halfLengths1 = HalfLengths(basis1, obb1.GetIntervals());
                _halfLengths2 = HalfLengths(basis2, obb2.GetIntervals());
                _dirProjs = new double?[3, 3];
                _projsOnCenter1 = new double[3];
                _projsOnCenter2 = new double[3];
                for (int i = 0; i < 3; i++)
                {
                    _projsOnCenter1[i] = _centerVec.Dot(_dirs1[i]);
                    _projsOnCenter2[i] = _centerVec.Dot(_dirs2[i]);
                }
            }

            private static double[] HalfLengths(in IwBasis basis, in IwExtent3d intervals)
            {
                var size = intervals.Max - intervals.Min;
                return new[]
                {
                    0.5 * Math.Abs(size.x) / basis[0].Length(),
                    0.5 * Math.Abs(size.y) / basis[1].Length(),
                    0.5 * Math.Abs(size.z) / basis[2].Length(),
                };
            }
        }
    }
}
