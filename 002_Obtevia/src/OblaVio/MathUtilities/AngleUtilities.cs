using System;
using System.Collections.Generic;
using System.Linq;
using OblaVio;
using static OblaVio.MathUtilities.AngleUtilities;
using Teltazo.SolidsSharp.Core;

namespace OblaVio.MathUtilities
{
    /// <summary>
    /// Extension helpers for angle intervals in degrees; new intervals built here always carry
    /// AngleTolDegrees as their tolerance.
    /// </summary>
    public static class AngleUtilities
    {
        #region Angles in degrees

        public const double AngleTolDegrees = 0.01;

        /// <summary>
        /// Compute the minimal angle interval that contains both intervals.
        /// </summary>
        /// <param name="intv1"></param>
        /// <param name="intv2"></param>
        /// <returns>The convex union of both intervals. If the second interval covers both ends of the first one, the full angle is returned.</returns>
        public static AngleInterval ConvexUnion(this AngleInterval intv1, AngleInterval intv2)
        {
            double angleTol = Math.Max(intv1.AngleTol, intv2.AngleTol);
            double length1 = intv1.Length;
            double length2 = intv2.Length;
            // The shorter interval is tested for containment in the longer one, so each pair needs
            // only one containment check.
            if (length1.Less(length2, angleTol))
            {
                if (intv1.IsContainedIn(intv2)) { return intv2; }
            }
            else if (intv2.IsContainedIn(intv1)) { return intv1; }

            if (intv1.Contains(intv2.StartAngle))
            {
                if (intv1.Contains(intv2.EndAngle))
                {
                    // Each interval holds one end of the other, so together they wrap the whole
                    // circle.
                    return new AngleInterval(0, 360, AngleTolDegrees);
                }

                return new AngleInterval(intv1.StartAngle, intv2.EndAngle, AngleTolDegrees);
            }

            if (intv1.Contains(intv2.EndAngle))
            {
                return new AngleInterval(intv2.StartAngle, intv1.EndAngle, AngleTolDegrees);
            }

            // Disjoint intervals: the union is closed across whichever gap is shorter, ties going
            // to opt1.
            AngleInterval opt1 = new AngleInterval(intv1.StartAngle, intv2.EndAngle, AngleTolDegrees);
            AngleInterval opt2 = new AngleInterval(intv2.StartAngle, intv1.EndAngle, AngleTolDegrees);

            if (opt1.Length.LessOrEqual(opt2.Length, angleTol))
            {
                return opt1;
            }

            return opt2;
        }

        /// <summary>
        /// Minimal extension of the interval given such that it contains the given value. The interval may contain more than one value that is equivalent to the given value modulo 360.
        /// </summary>
        /// <param name="intv"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static AngleInterval ExtendToInclude(this AngleInterval intv, double angle)
        {
            if (intv.Contains(angle)) { return intv; }

            // The interval can grow either forward to the angle or backward from it; the shorter
            // growth wins, so the result can wrap past 360.
            AngleInterval opt1 = new AngleInterval(intv.StartAngle, angle, AngleTolDegrees);
            AngleInterval opt2 = new AngleInterval(angle, intv.EndAngle, AngleTolDegrees);

            if (opt1.Length.LessOrEqual(opt2.Length, intv.AngleTol))
            {
                return opt1;
            }

            return opt2;
        }

        /// <summary>
        /// Returns the distance between the angle interval and the angle.
        /// This is how much the interval needs to be extended to contain the angle.
        /// </summary>
        /// <param name="intv"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static double DistanceTo(this AngleInterval intv, double angle)
        {
            // Zero when the angle is already contained, since ExtendToInclude then returns the
            // interval unchanged.
            return intv.ExtendToInclude(angle).Length - intv.Length;
        }

        /// <summary>
        /// Inflate the angle interval by a specific angle on both sides.
        /// If the interval is inflated such that it becomes equal to the full angle, this is returned instead.
        /// </summary>
        /// <param name="intv"></param>
        /// <param name="inflateAngle"></param>
        /// <returns></returns>
        public static AngleInterval Inflate(this AngleInterval intv, double inflateAngle)
        {
            // Growing by inflateAngle on both sides adds 2 * inflateAngle; for example 350 + 2 * 5
            // reaches 360, so the full circle is returned.
            if ((intv.Length + 2 * inflateAngle).GreaterOrEqual(360.0, intv.AngleTol))
            {
                return new AngleInterval(0, 360, AngleTolDegrees);
            }

            return new AngleInterval(intv.StartAngle - inflateAngle, intv.EndAngle + inflateAngle, AngleTolDegrees);
        }

        public static AngleInterval MinimalInterval(double angle1, double angle2)
        {
            AngleInterval opt1 = new AngleInterval(angle1, angle2, AngleTolDegrees);
            AngleInterval opt2 = new AngleInterval(angle2, angle1, AngleTolDegrees);
            // Of the two arcs between the angles the shorter one is chosen, for example 10 and 350
            // give the 20 degree arc through 0.
            return opt1.Length.LessOrEqual(opt2.Length, AngleTolDegrees) ? opt1 : opt2;
        }

        public static double ElevationAngleDegrees(this IwVector3d vec)
        {
            double len = vec.Length();
            // A zero vector has no direction, so 0 is returned rather than dividing by zero.
            if (DoubleCompare.Zero(len))
            {
                return 0;
            }

            double argumentToAsin = vec.z / len;
            return IwMath.RadiansToDegrees(IwMath.ArcSine(argumentToAsin));
        }

        public static double AngleDiff(double angle1, double angle2, double angleTol)
        {
            double normed1 = NormalizeAngle(angle1, angleTol);
            double normed2 = NormalizeAngle(angle2, angleTol);
            // The difference is measured from angle1 to angle2 counterclockwise and lands in [0,
            // 360], for example AngleDiff(350, 10) is 20.
            return NormalizeAngle(normed2 - normed1, angleTol);
        }

        // Normalizes an angle in degrees to be inside [0, 360].
        // When the angle is close to zero, but rounds to too small a
        // negative number, then the modulo operation and then adding 360
        // produces a number almost equal below 360.
        // This function rounds up to zero instead if the input is close
        // and different from 360.
        public static double NormalizeAngle(double angle, double angleTol = AngleTolDegrees)
        {
            if (angle.GreaterOrEqual(0, angleTol) &&
                angle.LessOrEqual(360, angleTol))
            {
                // Values within tolerance of the range are clamped to 0 or 360, so -0.001 becomes
                // 0 rather than 359.999.
                return angle < 0 ? 0 :
                       angle > 360 ? 360 :
                       angle;
            }

            angle = angle % 360;
            // C# % keeps the sign of the dividend, so adding 360 and taking the modulo again lifts
            // negatives into [0, 360): -90 becomes 270.
            angle = (angle + 360) % 360;
            return angle;
        }

        public static AngleInterval? IntervalOfOrderedPoints(List<IwVector2d> points, double angleTol)
        {
            // Remove points at the center, they don't determine an angle.
            List<IwVector2d> pointsInOrder = points.Where(p => !p.Equal(0, 0)).ToList();
            AngleInterval? interval = null;
            int nPoints = pointsInOrder.Count();

            // Fewer than two points off the center give no pair to span, so the result is null.
            if (nPoints < 2)
            {
                return null;
            }

            // Keep track of a batch of full turns at the same angle.
            // This could happen if we take continuous angles, but also if the points
            // are always at the same angle.
            List<double> fullTurnStart = new List<double>();

            for (int i = 0; i < nPoints - 1; i++)
            {
                IwVector2d point = pointsInOrder[i];
                IwVector2d nextPoint = pointsInOrder[i + 1];
                double pointAngle = point.PolarAngleDegrees();
                double nextPointAngle = nextPoint.PolarAngleDegrees();

                // Consecutive points at the same angle add no span; before a first interval exists
                // they are kept in fullTurnStart and merged later.
                if (pointAngle.Equal(nextPointAngle, angleTol))
                {
                    if (interval == null)
                    {
                        fullTurnStart.Add(pointAngle);
                    }
                    else
                    {
                        interval = interval.Value.ExtendToInclude(pointAngle);
                    }
                }
                else if (AngleDiff(pointAngle, nextPointAngle, angleTol).Equal(180, angleTol))
                {
                    // The angle difference is 180 degrees.
                    // This means we can't know for sure which side got seen.
                    // Take both options.
                    if (interval == null)
                    {
                        fullTurnStart.Add(pointAngle);
                        fullTurnStart.Add(nextPointAngle);
                    }
                    else
                    {
                        interval = interval.Value.ExtendToInclude(pointAngle);
                        interval = interval.Value.ExtendToInclude(nextPointAngle);
                    }
                }
                else
                {
                    AngleInterval newAngle = MinimalInterval(pointAngle, nextPointAngle);
                    if (interval == null)
                    {
                        interval = newAngle;
                        // Angles gathered before the first real span are folded in now that there
                        // is an interval to extend.
                        foreach (double eq in fullTurnStart)
                        {
                            interval = interval.Value.ExtendToInclude(eq);
                        }

                        fullTurnStart.Clear();
                    }
                    else
                    {
                        interval = interval.Value.ConvexUnion(newAngle);
                    }
                }
            }

            // Still null when every pair was equal or opposite, since such pairs never create an
            // interval.
            return interval;
        }

        /// <summary>
        /// For an angle in [0,360), get the start of the quadrant that contains it.
        /// The given angle needs to be normalized first.
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static double StartOfQuadrant(double angle)
        {
            // Checks run in order, so a boundary angle such as 90 falls into the earlier quadrant
            // when Contains includes both ends.
            if (new AngleInterval(0, 90, AngleTolDegrees).Contains(angle))
            {
                return 0;
            }
            if (new AngleInterval(90, 180, AngleTolDegrees).Contains(angle))
            {
                return 90;
            }
            if (new AngleInterval(180, 270, AngleTolDegrees).Contains(angle))
            {
                return 180;
            }
            return 270;
        }
        #endregion
    }
}
