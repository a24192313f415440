using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// The state of a B-spline curve: the NURBS data it wraps, the kind of knots it was built
    /// with and the form (polyline, arc, ...) it represents.
    /// </summary>
    public partial class IwBSplineCurve : IwCurve
    {
        /// <summary>
        /// The NURBS data. Null for a curve that builds it lazily (MakeNurbCurve).
        /// </summary>
        internal IwNurbsCurve m_nurbsCurve;

        /// <summary>
        /// True when the NURBS data belongs to another object and is only lent to this curve.
        /// </summary>
        internal bool m_bNurbIsBorrowed;

        internal IwKnotType m_eKnotType = IwKnotType.UnspecifiedKnots;

        internal IwBSplineCurveForm m_eBSplineCurveForm = IwBSplineCurveForm.Unspecified;

        /// <summary>
        /// The interval stored when a curve is written without its NURBS data; the data is
        /// rebuilt and reparameterized to it once the curve is read.
        /// </summary>
        private IwExtent1d? _serializedInterval;

        /// <summary>
        /// The NURBS data, built first (MakeNurbCurve) when the curve holds none yet.
        /// </summary>
        public IwNurbsCurve NurbsCurve
        {
            get
            {
                if (m_nurbsCurve == null)
                    MakeNurbCurve();
                return m_nurbsCurve;
            }
            set
            {
                m_nurbsCurve = value;
                m_bNurbIsBorrowed = false;
            }
        }

        /// <summary>
        /// The NURBS data as held, null when it has not been built.
        /// </summary>
        public IwNurbsCurve NurbsCurvePointer => m_nurbsCurve;

        /// <summary>
        /// A curve of the given dimension whose NURBS data is set later.
        /// </summary>
        protected IwBSplineCurve(byte dimension) : base(dimension)
        {
        }

        /// <summary>
        /// Wraps the given NURBS data, which the curve then owns.
        /// </summary>
        public IwBSplineCurve(byte dimension, IwNurbsCurve nurbsCurve) : base(dimension)
        {
            m_nurbsCurve = nurbsCurve;
        }

        public IwBSplineCurve(IwNurbsCurve nurbsCurve, byte dimension) : this(dimension, nurbsCurve)
        {
        }

        /// <summary>
        /// A copy with its own NURBS data.
        /// </summary>
        public IwBSplineCurve(IwBSplineCurve sourceCurve) : base(sourceCurve)
        {
            if (sourceCurve.NurbsCurvePointer != null)
                m_nurbsCurve = new IwNurbsCurve(sourceCurve.NurbsCurvePointer);
            m_eKnotType = sourceCurve.m_eKnotType;
            m_eBSplineCurveForm = sourceCurve.m_eBSplineCurveForm;
        }

        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null)
        {
            return new IwBSplineCurve(this);
        }
    }
}
