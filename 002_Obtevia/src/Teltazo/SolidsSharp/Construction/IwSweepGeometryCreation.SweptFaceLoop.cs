using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public abstract partial class IwSweepGeometryCreation
    {
        /// <summary>
        /// The trimming loop of an edge's swept face from its four sides: the start curve along
        /// its direction, the end vertex's curve, the new edge curve backwards and the start
        /// vertex's curve backwards (a side whose vertex does not move has no curve and is left
        /// out). The surface is reversed first when its normal at the start vertex points
        /// against crNormalAtStart (a zero vector keeps it); the UV curves are the 3D curves
        /// dropped onto the surface (left null when a drop gives no single curve).
        /// </summary>
        protected static void LoadSweptFaceLoop(ref IwSurface rpSurface, IwCurve pStartCurve, IwCurve pStartVertexCurve,
            IwCurve pEndVertexCurve, IwCurve pNewEdgeCurve, IwVector3d crStartPoint, IwVector3d crNormalAtStart, double dTolerance,
            List<IwCurve> r3DTrimmingCurves, List<IwCurve> rUVTrimmingCurves, List<IwOrientationType> rOrients)
        {
            if (!crNormalAtStart.IsZeroVector())
            {
                IwVector2d? uv = rpSurface.DropPoint(crStartPoint);
                if (uv.HasValue)
                {
                    rpSurface.EvaluateNormal(uv.Value, true, true, out IwVector3d vNormal);
                    if (vNormal.Dot(crNormalAtStart) < 0.0)
                    {
                        rpSurface.Reverse(IwSrfParamType.VDirection);
                    }
                }
            }
            r3DTrimmingCurves.Clear();
            rUVTrimmingCurves.Clear();
            rOrients.Clear();
            var sides = new (IwCurve curve, IwOrientationType orient)[]
            {
                (pStartCurve, IwOrientationType.SameOrientation),
                (pEndVertexCurve, IwOrientationType.SameOrientation),
                (pNewEdgeCurve, IwOrientationType.OppositeOrientation),
                (pStartVertexCurve, IwOrientationType.OppositeOrientation),
            };
            IwSurface pSurface = rpSurface;
            foreach ((IwCurve curve, IwOrientationType orient) in sides)
            {
                if (curve == null)
                {
                    continue;
                }
                r3DTrimmingCurves.Add(curve);
                rOrients.Add(orient);
                var dropped = new List<IwCurve>();
                pSurface.DropCurve(pSurface.NaturalUVDomain, curve, curve.NaturalInterval, dTolerance, out _, out _, dropped);
                rUVTrimmingCurves.Add(dropped.Count == 1 ? dropped[0] : null);
            }
        }

        /// <summary>The edge's curve copied and trimmed to the edge's interval.</summary>
        protected static IwCurve TrimmedEdgeCurve(IwEdge pEdge)
        {
            pEdge.Curve.Copy(out IwCurve pCopy);
            IwExtent1d vInterval = pEdge.Interval;
            pCopy.Trim(ref vInterval);
            return pCopy;
        }
    }
}
