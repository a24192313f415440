/*
 * Declares the base that IwTLSVertexVertex builds on; its constructor passes the topology solver
 * and swap flag straight to IwTLSPoint.
 */
using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Brep;

namespace Teltazo.SolidsSharp.Performance 
{
     internal partial class IwTLSPointVertex : IwTLSPoint
    {
        internal IwTLSPointVertex(
            IwTopologySolver	rTopologySolver,
            bool		bSwapOrder) : base(rTopologySolver, bSwapOrder)
            {
            }
    
    }
}
