using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Surface
{
    public partial class BSplineSurfaceData
    {
        /// <summary>
        /// The Euclidean control points of the sub-net whose spans cover the UV domain (by the
        /// convex-hull property the patch over the domain lies in their hull).
        /// </summary>
        private List<List<IwVector3d>> my_sub_net(in IwExtent2d uvDomain)
        {
            GetBounds(uvDomain, out int u0, out int v0, out int u1, out int v1);
            u0 = System.Math.Max(u0, 0);
            v0 = System.Math.Max(v0, 0);
            u1 = System.Math.Min(u1, ControlPoints.Count - 1);
            v1 = System.Math.Min(v1, ControlPoints[0].Count - 1);
            var net = new List<List<IwVector3d>>(u1 - u0 + 1);
            for (int i = u0; i <= u1; i++)
            {
                var row = new List<IwVector3d>(v1 - v0 + 1);
                for (int j = v0; j <= v1; j++)
                    row.Add(IwNurbsSurface.GetEuclideanControlPoint(ControlPoints, Weights, i, j));
                net.Add(row);
            }
            return net;
        }

        /// <summary>
        /// A box holding the patch over the UV domain, oriented along the base surface's pseudo
        /// box basis: the box of the sub-net's control points.
        /// </summary>
        public IwPseudoBox? CalculatePseudoBox(in IwExtent2d uvDomain)
        {
            IwBasis basis = _baseSurface.GetPseudoBoxBasis(uvDomain);
            var builder = new IwPseudoBoxBuilder(in basis);
            foreach (List<IwVector3d> row in my_sub_net(uvDomain))
                foreach (IwVector3d p in row)
                    builder.AddPoint(in p);
            return builder.ToPseudoBox();
        }

        /// <summary>
        /// A polar box bounding the normals of the patch over the UV domain: the directions of
        /// the cross products of the sub-net's u and v control polygon edges.
        /// </summary>
        public IwPolarBox? CalculatePolarBox(in IwExtent2d uvDomain)
        {
            List<List<IwVector3d>> net = my_sub_net(uvDomain);
            var uEdges = new List<IwVector3d>();
            var vEdges = new List<IwVector3d>();
            for (int i = 0; i < net.Count; i++)
            {
                for (int j = 0; j < net[i].Count; j++)
                {
                    if (i + 1 < net.Count)
                        uEdges.Add(net[i + 1][j] - net[i][j]);
                    if (j + 1 < net[i].Count)
                        vEdges.Add(net[i][j + 1] - net[i][j]);
                }
            }
            var builder = new IwPolarBoxBuilder();
            foreach (IwVector3d du in uEdges)
                foreach (IwVector3d dv in vEdges)
                    builder.AddVector(du.CrossProduct(dv));
            return builder.ToPolarBox();
        }
    }
}
