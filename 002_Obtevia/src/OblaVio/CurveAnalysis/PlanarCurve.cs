/*
 * Wraps one coedge's trim curve together with its face's unbounded surface, so callers can
 * evaluate it in the curve's own 2D space and map results back to 3D. Build picks the form: on a
 * planar face the edge curve serves as both planar and 3D curve, which IsSimpleCurve detects by
 * reference. Other faces use the UV trim curve, and the 3D curve is derived lazily. Most methods
 * branch on IsSimpleCurve, passing points through unchanged in the simple case and going through
 * the surface otherwise.
 */
using System;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia.Utils;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.SurfaceAnalysis;
namespace OblaVio.CurveAnalysis
{
    public struct PlanarCurve
    {


        private readonly IwCurve _planarCurve;
        public IwCurve Curve => _planarCurve;



        private readonly IwExtent1d _planarCurveInterval;
        public IwExtent1d PlanarCurveInterval => _planarCurveInterval;


        private readonly IwOrientationType _orientation;

        public IwOrientationType Orientation => _orientation;

        private readonly Face? _face;
        public Face? Face => _face;

        private readonly IwSurface _surface;
        public IwSurface UnboundedSurface => _surface;


        /// <summary>
        /// Equals _planarCurve on planar faces and is null otherwise. The getter fills it on first
        /// use by pushing the trim curve through the surface, and stores it on this struct
        /// instance. A failed NURBS conversion leaves it null, so the next call tries again.
        /// </summary>
        IwCurve _curve3d;
        public IwCurve Curve3d
        {
            get
            {
                if (_curve3d == null) 
                {
                    var crvOnSurf = new IwCrvOnSurf(_planarCurve, _surface);
                    var nurbsCurve = crvOnSurf.NurbsCurve;
                    _curve3d = nurbsCurve != null ? new IwBSplineCurve(3, nurbsCurve) : null;
                }
                return _curve3d;
            }
        }

        private readonly double _tol3d;

        /// <summary>
        /// Stays null until DefaultTolerance first runs; the getter then computes it from _tol3d
        /// and keeps it.
        /// </summary>
        private Tolerance? _defaultTolerance;

        public Tolerance DefaultTolerance
        {
            get
            {
                if (_defaultTolerance is { } defaultTolerance)
                {
                    return defaultTolerance;
                }
                _defaultTolerance = GetDefaultTolerance(_tol3d);
                return _defaultTolerance.Value;
            }
        }


        public Tolerance GetDefaultTolerance(double tol3d)
        {
            if (IsSimpleCurve()) {
                return new Tolerance(tol3d, tol3d);
            }

            // Lambdas inside a struct cannot capture this, so they use a local copy instead.
            var self = this;
            // Samples seven normalized positions from start to end and maps each into the
            // interval. It keeps the largest tolerance, judged by the planar part alone, and Max
            // skips samples where the surface gave no UV tolerance.
            var b = Std.Enumerate(0, 0.25, 0.33, 0.5, 0.66, 0.75, 1)
                        .Select(u => self.PlanarCurveInterval.Evaluate(u))
                        .Select(u => self.GetTolerance(u, tol3d))
                        .Max();
            return b.Value;
        }

        public PlanarCurve(IwCurve planarCurve, IwExtent1d planarCurveInterval, IwOrientationType orientation, IwCurve curve3d, Face? face, IwSurface surface, double tol3d)
        {
            _planarCurve = planarCurve;
            _planarCurveInterval = planarCurveInterval;
            _orientation = orientation;
            _curve3d = curve3d;
            _face = face;
            _surface = surface;
            _tol3d = tol3d;
            _defaultTolerance = null;
        }

        public IwVector3d EvaluatePlanar(in double normalizedParameter)
        {
            double normalizedCurveParameter = normalizedParameter;
            // Reversed coedges run the curve backwards, so 0.25 becomes 0.75 before it is mapped
            // into the interval. The derivative from Evaluate1st is discarded.
            if (Orientation == IwOrientationType.OppositeOrientation)
            {
                normalizedCurveParameter = 1.0 - normalizedCurveParameter;
            }
            _planarCurve.Evaluate1st(PlanarCurveInterval.Evaluate(normalizedCurveParameter), true, out var result, out _);

            return result;
        }

        public IwVector3d? EvaluatePointOnPlane(in IwVector3d planarPoint)
        {
            if (IsSimpleCurve()) 
            {
                return planarPoint;
            }
            
            // On a non-planar face, x and y are surface UV coordinates and z is ignored.
            UnboundedSurface.EvaluatePoint(new IwVector2d(planarPoint.x, planarPoint.y), out var pointOnSurface);

            return pointOnSurface;
        }

        public Tolerance? GetTolerance(double u, double? tol3d)
        {
            // A null tol3d falls back to the edge tolerance given at construction.
            var tol = tol3d ?? _tol3d;
            if (IsSimpleCurve())
            {
                return new Tolerance(tol, tol);
            }

            // Here u is a raw curve parameter, not a normalized one. The surface turns the 3D
            // tolerance into a UV tolerance at that point, and a null from it is passed through.
            _planarCurve.EvaluatePoint(u, out IwVector2d uv);

            var planarTol = UnboundedSurface.GetUVToleranceAtPoint(in uv, in tol);
            if (planarTol is {} tolerance)
            {
                return new Tolerance(tolerance, tol);
            }

            return null;
        }

        public struct Tolerance : IComparable<Tolerance>
        {
            private readonly double _planarTolerance;
            private readonly double _tol3d;
            public double Tolerance3d => _tol3d;



            public double PlanarTolerance => _planarTolerance;

            public Tolerance(double planarTolerance, double tol3d)
            {
                _planarTolerance = planarTolerance;
                _tol3d = tol3d;
            }

            /// <summary>
            /// Only the planar tolerance is compared, so values that differ in 3D tolerance can
            /// compare equal.
            /// </summary>
            public int CompareTo(Tolerance other)
            {
                return _planarTolerance.CompareTo(other._planarTolerance);
            }
        }


        /// <summary>
        /// In the simple case Face must be set and its real normal is queried; otherwise the curve
        /// lies in UV space, whose normal is +Z.
        /// </summary>
        public IwVector3d? GetPlaneNormal(IwVector3d planarPoint, in Tolerance tol)
        {
            if (IsSimpleCurve())
            {
                IwAssert.IsTrue(Face != null);
                var face = Face.Value;
                return face.GetFaceNormalInPoint(planarPoint, tol.Tolerance3d);
            }
            return new IwVector3d(0, 0, 1);
        }

        public IwVector3d DropPoint(IwVector3d point3d, double tol3d)
        {
            if (IsSimpleCurve()) {
                return point3d;
            }
            // If the projection yields nothing, the input point is returned unchanged.
            var dropped = UnboundedSurface.DropPoint(point3d);
            if (dropped == null)
            {
                return point3d;
            }

            return new IwVector3d(dropped.Value);
        }

        public bool IsLinear()
        {
            return Curve.IsLine();
        }


        /// <summary>
        /// Simple curve, i.e. 3D curve and Trim curve are the same object in memory
        /// </summary>
        public bool IsSimpleCurve()
        {
            // True only when Build passed the edge curve in both slots. A lazily derived Curve3d
            // is a new object, so it never makes this true.
            return ReferenceEquals(_planarCurve, _curve3d);
        }


        public static PlanarCurve? Build(CoEdge coEdge, PlanarCurveCache cache)
        {
            if (coEdge.IsNull())
            {
                IwAssert.Fails();
                return null;
            }
            var face = coEdge.Face;
            var edge = coEdge.Edge;
            // ok so in this function we need to return
            // the curve trim in 2d and the curve on the face in 3d

            var unboundedSurface = cache.GetUnboundedSurface(face);

            // Uses the edge curve with the edge interval in both slots, which makes IsSimpleCurve
            // true.
            if (face.IsPlanar())
            {
                var planarCurve = edge.GetEdgeCurve();
                return new PlanarCurve(planarCurve, edge.Interval, coEdge.Orientation, planarCurve, coEdge.Face, unboundedSurface, coEdge.Edge.Tolerance);
            }

            var curveIn2D = coEdge.GetUVTrimCurve();
            if (curveIn2D == null)
            {
                IwAssert.Fails();
                return null;
            }
            
            // No 3D curve is passed here; Curve3d derives it on demand.
            return new PlanarCurve(curveIn2D, curveIn2D.NaturalInterval, coEdge.Orientation, null, coEdge.Face, unboundedSurface, coEdge.Edge.Tolerance);
        }
    }



}
