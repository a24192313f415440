using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwVariationalCurve
    {
        /// <summary>
        /// A copy of the unclamped curve whose ends are clamped again on its natural interval:
        /// the end knots get multiplicity degree+1 and the control points outside are dropped,
        /// so the shape on the interval is kept. The source curve is left as it is.
        /// </summary>
        public static IwStatus CreateClampCurveFromUnclampCurve(IwBSplineCurve unclampCurve, out IwBSplineCurve clampCurve)
        {
            clampCurve = null;
            if (unclampCurve == null)
                return IwStatus.Error;
            // The NURBS data is made first, so the copy carries it.
            _ = unclampCurve.NurbsCurve;
            clampCurve = new IwBSplineCurve(unclampCurve);
            clampCurve.ClampEnds();
            return IwStatus.Success;
        }
    }
}
