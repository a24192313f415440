using OblaVio.MathUtilities;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Teltazo.SolidsSharp.Core {
    /// <summary>
    /// Use this for part extents, UV extents of surfaces,
    /// UVW extent of a Volume.
    /// </summary>
    public struct IwExtent2dBuilder {
        /// <summary>
        /// The default struct has _isValid false, so the first point or extent added sets both
        /// corners instead of being compared with (0,0).
        /// </summary>
        IwVector2d _min;
        IwVector2d _max;
        bool _isValid;

        public void AddPoint(in IwVector2d point) {
            if(!_isValid) {
                _min = point;
                _max = point;
                _isValid = true;
            }
            else
            {
                // Each axis is updated on its own, so min and max may come from different points.
                if(point.x < _min.x)
                    _min.x = point.x;
                if(point.y < _min.y)
                    _min.y = point.y;

                if(point.x > _max.x)
                    _max.x = point.x;
                if(point.y > _max.y)
                    _max.y = point.y;
            }
        }

        /// <summary>
        /// Add only if not null, actually most tools return nullable extents and we want to
        /// totally ignore them.
        /// </summary>
        public void AddExtent(in IwExtent2d? optExtent) {
            // A null extent leaves the builder untouched, including an empty one.
            if(optExtent != null)
                AddExtent(optExtent.Value);
        }

        public void AddExtent(in IwExtent2d extent) {
            if(!_isValid) {
                _min = extent.Min;      //copy
                _max = extent.Max;      //copy
                _isValid = true;
            }
            else
            {
                if(extent.Min.x < _min.x)
                    _min.x = extent.Min.x;
                if(extent.Min.y < _min.y)
                    _min.y = extent.Min.y;

                if(extent.Max.x > _max.x)
                    _max.x = extent.Max.x;
                if(extent.Max.y > _max.y)
                    _max.y = extent.Max.y;
            }
        }

        /// <summary>
        /// Returns null when nothing was added, so callers can tell "no geometry" apart from a
        /// zero-size box at the origin.
        /// </summary>
        public readonly IwExtent2d? ToExtent() => _isValid? new IwExtent2d(_min, _max) : (IwExtent2d?)null;
    }

    public readonly struct IwExtent2d {
        readonly IwVector2d _min, _max;
        public IwVector2d Min => _min;
        public IwVector2d Max => _max;
        public IwVector2d Mid => (_max + _min) * 0.5;       //mid (u,v)
        public double MidU => (_max.x + _min.x) * 0.5;      //mid u
        public double MidV => (_max.y + _min.y) * 0.5;      //mid v
        public IwVector2d DiagonalVector => _max - _min;

        public IwExtent2d(in IwVector2d min, in IwVector2d max, bool canSwap = false) {
            // Order is checked per axis, so a single inverted axis is enough to swap or throw.
            // With swap, min (3,1) and max (1,4) become (1,1) and (3,4).
            if(min.x > max.x || min.y > max.y) {
                if(canSwap)   //swap to keep our invariant
                {
                    _min = new IwVector2d(System.Math.Min(min.x, max.x), System.Math.Min(min.y, max.y));
                    _max = new IwVector2d(System.Math.Max(min.x, max.x), System.Math.Max(min.y, max.y));
                }
                else
                    throw new IwException("Interval min should not be greater than max.");
            }
            else
            {
                _min = min;
                _max = max;
            }
        }

        public IwExtent2d(in IwVector2d minmax) {
            _min = minmax;
            _max = minmax;
        }

        public IwExtent2d(in IwVector3d minmax) {
            _min = new IwVector2d(minmax);
            _max = new IwVector2d(minmax);
        }

        /// <summary>
        /// No order check is made here; the 1D extents are assumed to already satisfy min &lt;=
        /// max.
        /// </summary>
        public IwExtent2d(in IwExtent1d xExtent, in IwExtent1d yExtent) {
            _min = new IwVector2d(xExtent.Min, yExtent.Min);
            _max = new IwVector2d(xExtent.Max, yExtent.Max);
        }

        public IwExtent2d(IEnumerable<IwVector2d> points) {
            if(!points.Any())
                throw new IwException("Cannot initialize interval by empty values.");

            // Starts near the double limit rather than at infinity, so any finite input replaces
            // both bounds. Any() and the loop enumerate the sequence twice.
            _min.x = _min.y = 1.7976931348623158e+307;
            _max.x = _max.y = -1.7976931348623158e+307;
            foreach(var p in points) {
                if(p.x < _min.x)
                    _min.x = p.x;
                if(p.y < _min.y)
                    _min.y = p.y;
                if(p.x > _max.x)
                    _max.x = p.x;
                if(p.y > _max.y)
                    _max.y = p.y;
            }
        }

        /// <summary>
        /// Copy constructor using z-up right-handed world coordinate system.
        /// </summary>
        public IwExtent2d(in IwExtent3d original) {
            _min = new IwVector2d(original.Min);
            _max = new IwVector2d(original.Max);
        }

        /// <summary>
        /// Intersect extents with a line. Extents are treated as closed (boundaries are included) and  lines are treated as unbounded.
        /// </summary>
        /// <param name="linePoint">A point on the line.</param>
        /// <param name="lineVector">A direction vector for the line. This can be any vector in the space of the UV-extents. It is not
        /// assumed to be normalized.</param>
        /// <param name="numFound">Number of intersections found. Can be 0, 1 or 2.</param>
        /// <param name="tEnter">If 1 or 2 intersections are found this is the first parameter which intersects the extents.
        /// If only 1 intersection is found this equals tExit.</param>
        /// <param name="tExit">If 1 or 2 intersections are found this is the second parameter which intersects the extents.
        /// If only 1 intersection is found this equals tEnter.</param>
        public void IntersectLine(in IwVector2d linePoint, in IwVector2d lineVector,
                                  out int numFound, out double tEnter, out double tExit, double tol = 1e-10) {
            numFound = 0;
            tEnter = 0.0;
            tExit = 0.0;
            var lineVec = lineVector;
            // A zero direction gives no line, so numFound stays 0.
            if(lineVec.IsZeroVector())
                return;
            //first calculate the four possible intersections with the lines making up the extents
            IwVector2d tIntFirstU, tIntLastU;
            // t is sorted per axis so the First value is where the line enters the slab and the
            // Last value is where it leaves, whatever the sign of the direction. Near-zero
            // components count as parallel.
            if(lineVector.x > 1e-10) {
                tIntFirstU.x = (_min.x - linePoint.x) / lineVector.x; //intersection with left
                tIntLastU.x = (_max.x - linePoint.x) / lineVector.x; //intersection with right
            }
            else if(lineVector.x < -1e-10) {
                tIntLastU.x = (_min.x - linePoint.x) / lineVector.x; //intersection with left
                tIntFirstU.x = (_max.x - linePoint.x) / lineVector.x; //intersection with right
            }
            else {
                // A line parallel to an axis never leaves that slab, so it is given an unbounded
                // interval. Whether it lies inside is settled by the midpoint test below.
                tIntFirstU.x = -1.7976931348623158e+307;
                tIntLastU.x = 1.7976931348623158e+307;
            }

            if(lineVector.y > 1e-10) {
                tIntFirstU.y = (_min.y - linePoint.y) / lineVector.y; //intersection with top
                tIntLastU.y = (_max.y - linePoint.y) / lineVector.y; //intersection with bottom
            }
            else if(lineVector.y < -1e-10) {
                tIntLastU.y = (_min.y - linePoint.y) / lineVector.y; //intersection with top
                tIntFirstU.y = (_max.y - linePoint.y) / lineVector.y; //intersection with bottom
            }
            else {
                tIntFirstU.y = -1.7976931348623158e+307;
                tIntLastU.y = 1.7976931348623158e+307;
            }

            //check whether the line's point met in the interval of the other coordinate to determine if it found two,
            //one or zero intersections
            double tEnterU = System.Math.Max(tIntFirstU.x, tIntFirstU.y);
            double tExitU = System.Math.Min(tIntLastU.x, tIntLastU.y);
            // If the midpoint of the entry/exit span is not inside the box, the line misses it.
            // This also rejects a parallel line lying outside its slab.
            var midPoint = linePoint + 0.5 * (tEnterU + tExitU) * lineVector;        
            if(!ContainsPoint2d(midPoint, tol)) {
                numFound = 0;
                return;
            }
            var dp = tExitU - tEnterU;
            // The span is scaled by the direction length, so the test for a single hit compares a
            // real distance, not a parameter difference.
            double denom = dp * lineVec.Length();
            if(DoubleCompare.Zero(denom, tol))    //added tolerance
            {
                numFound = 1;
                tEnter = tEnterU;
                tExit = tExitU;
            }
            else {
                // A reversed span (entry after exit) means the line misses the box.
                if(tEnterU < tExitU) {
                    //two intersections found          
                    numFound = 2;
                    tEnter = tEnterU;
                    tExit = tExitU;
                }
                else {
                    numFound = 0;
                    return;
                }
            }            
        }

        public IwExtent2d GetWithAddedPoint(in IwVector2d point) {
            var min = new IwVector2d(System.Math.Min(_min.x, point.x), System.Math.Min(_min.y, point.y));
            var max = new IwVector2d(System.Math.Max(_max.x, point.x), System.Math.Max(_max.y, point.y));
            return new IwExtent2d(min, max);
        }

        /// <summary>
        /// Is the point contained in this extent with a tolearnce.
        /// The tolerance is applied equally to each comparison.
        /// </summary>
        public bool ContainsPoint2d(in IwVector2d point, double tol = 1e-10) {
            return DoubleCompare.GreaterOrEqual(point.x, _min.x, tol) &&
                   DoubleCompare.LessOrEqual(point.x, _max.x, tol) &&
                   DoubleCompare.GreaterOrEqual(point.y, _min.y, tol) &&
                   DoubleCompare.LessOrEqual(point.y, _max.y, tol);
        }

        public bool ContainsPoint2d(in IwVector2d point, double uTol, double vTol) {            
            return DoubleCompare.GreaterOrEqual(point.x, _min.x, uTol) &&
                   DoubleCompare.LessOrEqual(point.x, _max.x, uTol) &&
                   DoubleCompare.GreaterOrEqual(point.y, _min.y, vTol) &&
                   DoubleCompare.LessOrEqual(point.y, _max.y, vTol);
        }

        /// <summary>
        /// Clamp (saturate) the point at min/max values.
        /// </summary>
        public IwVector2d ClampPoint2d(in IwVector2d point) {
            // No tolerance is used; each axis is clamped on its own.
            double u = (point.x < _min.x) ? _min.x : (point.x > _max.x) ? _max.x : point.x;
            double v = (point.y < _min.y) ? _min.y : (point.y > _max.y) ? _max.y : point.y;
            return new IwVector2d(u, v);
        }

        /// <param name="rLinePoint">A point on the line</param>
        /// <param name="rLineVec">A direction vector for the line. This can be any vector in the parameter space of the extent. It
        /// is not assumed to be a unit vector.</param>
        /// <param name="dLineParam">Limiting parameter on the line.</param>
        public double ClipLine2d(IwVector2d rLinePoint, IwVector2d rLineVec, double dLineParam) {
            double dSign = 1.0;
            if(dLineParam < 0.0)
                dSign = -1.0;

            // Tolerate very small negative point movements along extent bounds.
            if(IwMath.AreSame(_min.x, rLinePoint.x) && (rLineVec.x * dSign < -1e-8))
                return 0.0;

            if(IwMath.AreSame(_min.y, rLinePoint.y) && (rLineVec.y * dSign < -1e-8))
                return 0.0;

            if(IwMath.AreSame(_max.x, rLinePoint.x) && (rLineVec.x * dSign > 1e-8))
                return 0.0;

            if(IwMath.AreSame(_max.y, rLinePoint.y) && (rLineVec.y * dSign > 1e-8))
                return 0.0;


            double rHitParam = dLineParam;
            double dIwEps = 1e-9;

            var rHitPoint = rLinePoint + dLineParam * rLineVec;
            // If the full step ends inside the box (within 1e-9), it is kept unchanged.
            if(ContainsPoint2d(rHitPoint, dIwEps))
                return rHitParam;

            if(rHitPoint.x < _min.x - dIwEps) {
                // The step is shortened by the ratio of the distance to the bound over the
                // distance to the overshoot point. An x of 0 stepping to 4 with the bound at 2
                // halves the parameter. The y pass then clips the already shortened point.
                rHitParam = rHitParam * (_min.x - rLinePoint.x) / (rHitPoint.x - rLinePoint.x);
                rHitPoint = rLinePoint + rHitParam * rLineVec;
            }
            else if(rHitPoint.x > _max.x + dIwEps) {
                rHitParam = rHitParam * (_max.x - rLinePoint.x) / (rHitPoint.x - rLinePoint.x);
                rHitPoint = rLinePoint + rHitParam * rLineVec;
            }

            if(rHitPoint.y < _min.y - dIwEps) {
                rHitParam = rHitParam * (_min.y - rLinePoint.y) / (rHitPoint.y - rLinePoint.y);
                rHitPoint = rLinePoint + rHitParam * rLineVec;
            }
            else if(rHitPoint.y > _max.y + dIwEps) {
                rHitParam = rHitParam * (_max.y - rLinePoint.y) / (rHitPoint.y - rLinePoint.y);
                rHitPoint = rLinePoint + rHitParam * rLineVec;
            }
            return rHitParam;
        }

        /// <summary>
        /// Two extents are disjoint only if they do not overlap.
        /// </summary>
        /// <param name="tol">Absolute tolerance</param>
        public bool AreDisjoint(in IwExtent2d other, double tol = 1e-10) {
            return DoubleCompare.Greater(_min.x, other._max.x, tol) ||
                   DoubleCompare.Less(_max.x, other._min.x, tol) ||
                   DoubleCompare.Greater(_min.y, other._max.y, tol) ||
                   DoubleCompare.Less(_max.y, other._min.y, tol);            
        }

        /// <summary>
        /// Is this interval fully within (not necessary inside) the other interval.
        /// </summary>
        /// <param name="tol">Absolute tolerance</param>
        public bool IsContainedBy(in IwExtent2d other, double tol = 1e-10) {
            return DoubleCompare.GreaterOrEqual(_min.x, other._min.x, tol) &&
                   DoubleCompare.LessOrEqual(_max.x, other._max.x, tol) &&
                   DoubleCompare.GreaterOrEqual(_min.y, other._min.y, tol) &&
                   DoubleCompare.LessOrEqual(_max.y, other._max.y, tol);
        }

        public bool IsTouchingOnePointAt2DCorner(in IwExtent2d other, double tol = 1e-10) {
            // Requires an opposite-side match on both axes, so the boxes share only a corner
            // (within tol) rather than an edge span.
            return (DoubleCompare.Equal(this.Min.x, other.Max.x, tol) || DoubleCompare.Equal(this.Max.x, other.Min.x, tol)) &&
                   (DoubleCompare.Equal(this.Min.y, other.Max.y, tol) || DoubleCompare.Equal(this.Max.y, other.Min.y, tol));
        }

        public IwExtent1d GetXInterval() => new IwExtent1d(_min.x, _max.x);

        public IwExtent1d GetYInterval() => new IwExtent1d(_min.y, _max.y);

        public bool IsPoint2dOnBoundary(in IwVector2d point, double tol = 1e-10) {
            //determine if the point is on the interval boundary
            return (DoubleCompare.LessOrEqual(point.x, _min.x, tol) || DoubleCompare.GreaterOrEqual(point.x, _max.x, tol) ||
                    DoubleCompare.LessOrEqual(point.y, _min.y, tol) || DoubleCompare.GreaterOrEqual(point.y, _max.y, tol))
                   && (DoubleCompare.GreaterOrEqual(point.x, _min.x, tol) &&
                       DoubleCompare.LessOrEqual(point.x, _max.x, tol) &&
                       DoubleCompare.GreaterOrEqual(point.y, _min.y, tol) &&
                       DoubleCompare.LessOrEqual(point.y, _max.y, tol));
        }

        /// <summary>
        /// Determine if point is on the interval boundary
        /// 1: u is at the minimum, 4: v is at the minimum, 8: u is at the maximum, 16: v is at the maximum.
        /// The boundary id are a bit mask so that a corner may belong to two edges.
        /// </summary>
        /// <param name="pt">Point to check</param>
        /// <param name="uTol">U tolerance</param>
        /// <param name="vTol">V tolerance</param>
        public byte BoundaryIdIfOnBoundary(in IwVector2d pt, double uTol, double vTol) {
            // Bit 0x02 is never set. A corner sets two bits, for example min u and max v gives
            // 0x11.
            byte boundaryId = 0;
            if(DoubleCompare.Equal(pt.x, _min.x, uTol))
                boundaryId |= 0x01;

            if(DoubleCompare.Equal(pt.y, _min.y, vTol))    //Note: v is 'up'
                boundaryId |= 0x04;

            if(DoubleCompare.Equal(pt.x, _max.x, uTol))
                boundaryId |= 0x08;

            if(DoubleCompare.Equal(pt.y, _max.y, vTol))    //Note: v is 'up'
                boundaryId |= 0x10;

            return boundaryId;
        }

        /// <summary>
        /// Given a point in the parameter space of this extent,
        /// compute its actual parmater (eg actual UV) in this extent.
        /// </summary>
        /// <param name="pointInThisDomain">Point in this extent in parameter space which we want to map to the other extent in its parameter space.</param>
        /// <param name="other"></param>
        /// <param name="switchParameters">Swap the parameters (handy when holder == dependent)</param>
        /// <returns>point in the other extent in its parameter space.</returns>
        public IwVector2d Point2dMapToDomain(in IwVector2d pointInThisDomain, in IwExtent2d other, bool switchParameters) {
            // Normalizing against this extent and evaluating in the other maps corresponding
            // positions. The centre of this box maps to the centre of the other.
            var locp = Invert(pointInThisDomain); //Create the corresponding normalized point in the other space.

            if(!switchParameters)
                return other.Evaluate(locp.x, locp.y); //point on the other in (u,v)
            else
                return other.Evaluate(locp.y, locp.x);
        }

        public IwExtent1d? TrimLine2d(in IwVector2d linePoint, in IwVector2d lineVec, double tol = 1e-10) {
            IntersectLine(linePoint, lineVec, out var nFound, out var dT0, out var dT1, tol);
            switch(nFound) {
            case 0:
                return null;
            case 1:
                return new IwExtent1d(dT0, dT0);
            default:
                // Passing canSwap true guards against tEnter > tExit by reordering.
                return new IwExtent1d(dT0, dT1, true);
            }
        }

        public IwExtent2d GetWithNewInterval(int lInterval, in IwExtent1d interval) {
            // 0 replaces the x (u) interval; any other value replaces y.
            if(lInterval == 0) {
                var vi = GetYInterval();
                return new IwExtent2d(interval, vi);
            }
            else
            {
                var ui = GetXInterval();
                return new IwExtent2d(ui, interval);
            }
        }

        public IwVector2d Evaluate(double normX, double normY) {
            return new IwVector2d(_min.x + normX * (_max.x - _min.x), _min.y + normY * (_max.y - _min.y));
        }

        /// <summary>
        /// This is the opposite of the evaluate function. It calculates the normalized coordinates of the input point.
        /// Inputting the extent's minimum point returns (0,0), inputting the
        /// extent's maximum point returns (1,1).
        /// </summary>
        public IwVector2d Invert(in IwVector2d point) {
            var temprPoint = point - _min;
            var extentDiag = _max - _min;
            // A zero-width axis divides by zero and gives an infinity or NaN. For [0,4]x[0,2],
            // (1,1) gives (0.25,0.5).
            temprPoint.x /= extentDiag.x;
            temprPoint.y /= extentDiag.y;
            return temprPoint;
        }

        public IwExtent2d Union(in IwExtent2d other) {
            var min = new IwVector2d(System.Math.Min(_min.x, other._min.x), System.Math.Min(_min.y, other._min.y));
            var max = new IwVector2d(System.Math.Max(_max.x, other._max.x), System.Math.Max(_max.y, other._max.y));
            return new IwExtent2d(min, max);
        }

        public IwExtent2d? Intersect(in IwExtent2d other) {
            // Tolerance 0 keeps boxes that only touch, giving a degenerate result.
            if(AreDisjoint(other, 0.0))
                return null;

            var min = new IwVector2d(System.Math.Max(_min.x, other._min.x), System.Math.Max(_min.y, other._min.y));
            var max = new IwVector2d(System.Math.Min(_max.x, other._max.x), System.Math.Min(_max.y, other._max.y));
            return new IwExtent2d(min, max);
        }

        /// <summary>
        /// A negative expansion beyond half the size inverts the box and makes the constructor
        /// throw.
        /// </summary>
        public IwExtent2d GetAbsoluteExpanded(double expansionX, double expansionY) {
            var expansion = new IwVector2d(expansionX, expansionY);
            var min = _min - expansion;
            var max = _max + expansion;
            return new IwExtent2d(min, max);
        }

        /// <param name="expansionFactor">eg 0.05 is 5%</param>
        public IwExtent2d GetRelativeExpanded(double expansionFactor) {
            // Each axis grows by the factor times its own size on both sides. A 10x4 box with 0.05
            // grows by 0.5 and 0.2 per side.
            var expansion = DiagonalVector * expansionFactor;
            var min = _min - expansion;
            var max = _max + expansion;
            return new IwExtent2d(min, max);
        }

        //for point.x = point.y, point.y = point.x and not point = (point.y, point.x)
        public IwExtent2d GetSwapped() {
            var min = new IwVector2d(_min.y, _min.x);
            var max = new IwVector2d(_max.y, _max.x);
            return new IwExtent2d(min, max);
        }

        /// <summary>
        /// Order is min, (min x, max y), (max x, min y), max; this is not a perimeter walk.
        /// </summary>
        public IEnumerable<IwVector2d> EnumerateCorners() {
            yield return _min;
            yield return new IwVector2d(_min.x, _max.y);
            yield return new IwVector2d(_max.x, _min.y);
            yield return _max;
        }

        public override string ToString() {
            var sb = new System.Text.StringBuilder();

            sb.Append("IwExtent2d - Min:");
            sb.Append(_min.ToString());
            sb.Append(" Max: ");
            sb.Append(_max.ToString());
            return sb.ToString();
        }

        #region extras to help code port from C++
        public void Draw() {
            Gfx.DrawPoint(Evaluate(0.0, 0.0));
            Gfx.DrawLine(Evaluate(0.0, 0.0), Evaluate(1.0, 0.0));
            Gfx.DrawLine(Evaluate(1.0, 0.0), Evaluate(1.0, 1.0));
            Gfx.DrawLine(Evaluate(1.0, 1.0), Evaluate(0.0, 1.0));
            Gfx.DrawLine(Evaluate(0.0, 1.0), Evaluate(0.0, 0.0));
        }
        #endregion
    }
}
