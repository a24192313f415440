using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using OblaVio.MathUtilities;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.SurfaceExtensions
{
    /// <summary>
    /// A point on a surface that needs to be extended to account for fillets.
    /// Each point knows the surface vector in which the surface needs to be extended,
    /// this is the single direction a surface can be extended in.
    /// In the case when multiple vectors can be used to extend the cylinder, they
    /// all need to be combined in a single surface vector so that all edge vectors
    /// are contained in the surface
    /// </summary>
    public struct PointExtension
    {
        /// <summary>
        /// Origin of the extension; Combine only merges extensions whose start points agree within
        /// tolerance.
        /// </summary>
        public readonly IwVector3d StartPoint;
        public readonly IwVector3d Vector; // Vector such that StartPoint + offset dist * Vector represents desired point
        /// <summary>
        /// Vertices of points that are further than tolerance from each other
        /// can never be grouped together
        /// </summary>
        public readonly int GroupId;

        /// <summary>
        /// List of vectors that contribute to extension, not all of them can
        /// be used to extend this surface, but all of them need to be contained
        /// within the extension (in the flat case). So this is not just a record
        /// of which vectors were originally used to construct an extension.
        /// </summary>
        private List<IwVector3d> _constituentVectors;

        /// <summary>
        /// Single-vector extension in group 0, so it can only be combined with other group 0
        /// extensions.
        /// </summary>
        public PointExtension(IwVector3d startPoint, IwVector3d vector)
        {
            StartPoint = startPoint;
            Vector = vector;
            GroupId = 0;
            // The direction is seeded as the only constituent, so a later Combine keeps it
            // alongside the other vectors.
            _constituentVectors = new List<IwVector3d>() { vector };
        }

        public PointExtension(IwVector3d startPoint, IwVector3d vector, int groupId)
        {
            StartPoint = startPoint;
            Vector = vector;
            GroupId = groupId;
            _constituentVectors = new List<IwVector3d>() { vector };
        }

        /// <summary>
        /// Returns a point extension that represents the grouping of multiple
        /// point extensions together
        /// </summary>
        /// <param name="other"></param>
        /// <param name="tol"></param>
        /// <returns></returns>
        public PointExtension? Combine(PointExtension other, double tol)
        {
            // if groupId different, can't combine
            if(GroupId != other.GroupId)
            {
                return null;
            }

            // if start point different, also no good
            if(!VectorCompare.Equal(StartPoint, other.StartPoint, tol))
            {
                return null;
            }

            // otherwise, combine
            List<IwVector3d> vectors = new(_constituentVectors);
            foreach(IwVector3d otherVec in other._constituentVectors)
            {
                // Parallelism is tested against this extension's own vectors only, so two parallel
                // vectors that both come from other are both added.
                if (!_constituentVectors.Any(v => v.IsParallelTo(otherVec, 1e-2)))
                {
                    vectors.Add(otherVec);   
                }
            }
            // Combine returns null when the groups or start points differ; otherwise the result
            // keeps this start point.
            return new PointExtension(StartPoint, GroupId, vectors);
        }

        /// <summary>
        /// Create a copy of this point but with a different group Id
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public PointExtension GetCopyForDifferentGroup(int groupId)
        {
            // Passes the constituent list; the private constructor copies it, so the two structs
            // never share one list.
            return new PointExtension(StartPoint, groupId, _constituentVectors);
        }

        private PointExtension(IwVector3d startPoint, int groupId, List<IwVector3d> constituentVectors)
        {
            StartPoint = startPoint;
            GroupId = groupId;
            // Copied so that adding vectors to the caller's list never changes this extension.
            _constituentVectors = new List<IwVector3d>(constituentVectors);
            // Vector is the unnormalised sum of the constituents, e.g. (1,0,0) and (0,1,0) give
            // (1,1,0). Opposite vectors can cancel to zero.
            Vector = _constituentVectors.Aggregate(IwVector3d.Zero, (v1, v2) => v1 + v2);
        }
    }

    /// <summary>
    /// Offset surface paired with whether its normal points against the parent surface normal.
    /// </summary>
    public struct SurfaceOffsetInfo
    {
        public readonly IwSurface OffsetSurface;
        public readonly bool NormalFlipped;

        public SurfaceOffsetInfo(IwSurface offsetSurface, bool normalFlipped)
        {
            OffsetSurface = offsetSurface;
            NormalFlipped = normalFlipped;
        }
    }
}
