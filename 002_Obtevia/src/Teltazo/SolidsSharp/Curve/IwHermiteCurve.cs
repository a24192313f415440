using System;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    public partial class IwHermiteCurve : IwCurve
    {
        private Data m_data;

        /// <summary>
        /// Constructs an IwHermiteCurve object with arbitrary control points.
        /// </summary>
        public IwHermiteCurve()
            : base(3)
        {
            // The default shape starts at the origin and ends at (2,0,0), leaning up at the start
            // and down at the end. It lies in the XY plane even though the dimension is 3.
            m_data = new Data(new IwVector3d(0, 0, 0),
                                           new IwVector3d(1, 1, 0),
                                           new IwVector3d(2, 0, 0),
                                           new IwVector3d(1, -1, 0),
                                           /*bFast*/ false);
        }

        /// <summary>
        /// Construct an IwHermiteCurve object between specified points with specified interior control point directions.
        /// </summary>
        /// <param name="crP1"> (I) Start point </param>
        /// <param name="crV1"> (I) Direction vector from start point to interior point </param>
        /// <param name="crP2"> (I) End point </param>
        /// <param name="crV2"> (I) Direction vector from end point to interior point </param>
        /// <param name="lDimension"> (I) Dimension of the curve </param>
        public IwHermiteCurve(IwVector3d crP1,
                              IwVector3d crV1,
                              IwVector3d crP2,
                              IwVector3d crV2,
                              byte lDimension)
            : base(lDimension)
        {
            // bFast false lets Data correct the points for round-off, unlike InitFast.
            m_data = new Data(crP1, crV1, crP2, crV2, /*bFast*/ false);
        }

        /// <summary>
        /// Initialize an IwHermiteCurve object between specified points with specified interior control point directions.
        /// </summary>
        /// <param name="crP1"> (I) Start point </param>
        /// <param name="crV1"> (I) Direction vector from start point to interior point </param>
        /// <param name="crP2"> (I) End point </param>
        /// <param name="crV2"> (I) Direction vector from end point to interior point </param>
        public void Init(IwVector3d crP1,
                          IwVector3d crV1,
                          IwVector3d crP2,
                          IwVector3d crV2)
        {
            // Init replaces the whole Data value, so no earlier state, such as cached
            // coefficients, carries over.
            m_data = new Data(crP1, crV1, crP2, crV2, /*bFast*/ false);
        }

        /// <summary>
        /// Initialize an IwHermiteCurve object between specified points with specified interior control point directions
        /// without correcting the points for round-off error. Loss of parameterization is possible.
        /// </summary>
        /// <param name="crP1"> (I) Start point </param>
        /// <param name="crV1"> (I) Direction vector from start point to interior point </param>
        /// <param name="crP2"> (I) End point </param>
        /// <param name="crV2"> (I) Direction vector from end point to interior point </param>
        public void InitFast(IwVector3d crP1,
                        IwVector3d crV1,
                        IwVector3d crP2,
                        IwVector3d crV2)
        {
            // Skipping round-off correction is cheaper, but the curve may no longer run exactly
            // from crP1 at 0 to crP2 at 1.
            m_data = new Data(crP1, crV1, crP2, crV2, /*bFast*/ true);
        }

        /// <summary>
        /// Construct an IwHermiteCurve object between specified points with specified interior control point directions.
        /// </summary>
        /// <param name="crP1"> (I) Start point </param>
        /// <param name="crV1"> (I) Direction vector from start point to interior point </param>
        /// <param name="crP2"> (I) End point </param>
        /// <param name="crV2"> (I) Direction vector from end point to interior point </param>
        /// <param name="lDimension"> (I) Dimension of the curve </param>
        public IwHermiteCurve(IwVector2d crP1,
                              IwVector2d crV1,
                              IwVector2d crP2,
                              IwVector2d crV2,
                              byte lDimension)
            : base(lDimension)
        {
            m_data = new Data(crP1, crV1, crP2, crV2, /*bFast*/ false);
        }

        /// <summary>
        /// Computes bounding box of the curve under the interval.
        ///
        /// Input:  interval => The interval of domain
        ///               tightBBox => Whether to compute a tight bound box
        ///
        /// Output: Bounding Box (Null if there is no curve for the interval)
        /// </summary>
        public override IwExtent3d? CalculateBoundingBox(in IwExtent1d interval,
                        bool tightBBox = false)
        {
            // Four points fill the span, which the loop below then reads. The curve lies inside
            // the hull of the Bezier control polygon, so four points are enough to bound it.
            Span<IwVector3d> points = stackalloc IwVector3d[4];
            FillWithBoundingPoint(points);

            var builder = new IwExtent3dBuilder();

            // Neither interval nor tightBBox is read here, so the box always covers the whole
            // curve on [0,1] and may be looser than the true bound.
            for (uint i = 0; i < 4; i++)
            {
                builder.AddPoint(points[(int)i]);
            }

            // A zero argument adds no padding to the extent built from the four points.
            return builder.ToExtent(0);
        }

        /// <summary>
        /// Computes bounding box of the curve under the interval.
        ///
        /// Input:  interval => The interval of domain
        ///               tightBBox => Whether to compute a tight bound box
        ///               basis => Reference basis of the box
        ///
        /// Output: Bounding Box (Null if there is no curve for the interval)
        /// </summary>
        public override IwPseudoBox? CalculatePseudoBox(in IwExtent1d interval,
                        bool tightBBox, in IwBasis basis)
        {
            var builder = new IwPseudoBoxBuilder(basis);

            // This follows the same four-point hull logic as CalculateBoundingBox, but the points
            // are measured against the given basis instead of world axes.
            Span<IwVector3d> points = stackalloc IwVector3d[4];
            FillWithBoundingPoint(points);

            for (uint i = 0; i < 4; i++)
            {
                builder.AddPoint(points[(int)i]);
            }

            return builder.ToPseudoBox(0);
        }

        /// <summary>
        /// Computes the angle swept by a hermite curve in degrees.
        /// </summary>
        public double ComputeAngleSpannedInDegrees()
        {
            // Only the end directions are compared, not the interior shape. Parallel directions
            // give 0 degrees, and opposite directions give 180.
            return m_data.m_vD1.AngleBetweenInDegrees(m_data.m_vD2);
        }

        /// <summary>
        /// Returns four-point Bezier that matches the Hermite Curve.
        /// The points returned define the control polygon of the Bezier spline.
        /// </summary>
        /// <param name="rP1"> (O) Start Point of Bezier curve </param>
        /// <param name="rP2"> (O) Second Point of Bezier curve </param>
        /// <param name="rP3"> (O) Third Point of Bezier curve </param>
        /// <param name="rP4"> (O) End Point of Bezier curve </param>
        public void GetBezierPoints(out IwVector3d rP1, out IwVector3d rP2, out IwVector3d rP3, out IwVector3d rP4)
        {
            m_data.GetBezierPoints(out rP1, out rP2, out rP3, out rP4);
        }

        /// <summary>
        /// Returns the natural domain of the curve.
        /// </summary>
        public override IwExtent1d NaturalInterval
        {
            get
            {
                // [0,1] until the curve is trimmed or reparameterized; the data are always
                // evaluated over [0,1] (see ToDataParameter).
                return m_vInterval;
            }
        }

        /// <summary>
        /// Evaluates the curve at a specified parameter value.
        ///
        /// Input:  dParameter => the parameter at which to evaluate the curve
        ///
        /// Output: rPoint     => the point from the curve
        /// </summary>
        public override void EvaluatePoint(double dParameter,
                         out IwVector3d rPoint)
        {
            m_data.EvaluatePoint(ToDataParameter(dParameter), out rPoint);
        }
        /// <summary>
        /// Draws the curve polygon.
        /// </summary>
        public void DrawPolygon()
        {
            GetBezierPoints(out IwVector3d p1, out IwVector3d p2, out IwVector3d p3, out IwVector3d p4);
            // The same four points are used both as the polygon and as the marker set, so control
            // points and edges line up.
            var points = new System.Collections.Generic.List<IwVector3d>(4) { p1, p2, p3, p4 };
            Gfx.DrawPolyLine(points);
            Gfx.DrawPoints(points);

        }

        /// <summary>
        /// The structure defining a Hermite Curve.
        /// </summary>
        public partial struct Data
        {
            public IwVector3d m_vP1;  // Start Point
            public IwVector3d m_vD1;
            public IwVector3d m_vP2;  // End Point
            public IwVector3d m_vD2;
            /// <summary>
            /// m_vC and m_vD are filled by Data from the inputs. Changing m_vP1..m_vD2 by hand does
            /// not refresh them.
            /// </summary>
            public IwVector3d m_vC;
            public IwVector3d m_vD;
        };
    }
}
