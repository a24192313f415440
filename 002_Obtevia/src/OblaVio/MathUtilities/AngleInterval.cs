namespace OblaVio.MathUtilities
{
    public struct AngleInterval
    {
        /// <summary>
        /// Angle in the range [0, 360[
        /// </summary>
        public readonly double StartAngle;

        /// <summary>
        /// Angle in the range [0, 360[
        /// </summary>
        public readonly double EndAngle;
        /// <summary>
        /// Length runs from the start to the end angle.
        /// </summary>
        public readonly double Length;
        public readonly double AngleTol;

        public AngleInterval(double startAngle, double endAngle, double angleTol = 0.01)
        {
            AngleTol = angleTol;
            StartAngle = AngleUtilities.NormalizeAngle(startAngle, angleTol);
            EndAngle = AngleUtilities.NormalizeAngle(endAngle, angleTol);
            if (DoubleCompare.Equal(StartAngle, EndAngle, angleTol))
            {
                // Start and end angles within tolerance of each other mean a full circle, not an
                // empty interval.
                Length = 360;
            }
            else
            {
                Length = AngleUtilities.AngleDiff(StartAngle, EndAngle, angleTol);
            }
        }

        /// <summary>
        /// Half the length is added to the start, so an interval from 350 to 10 has length 20 and
        /// its middle wraps round to 0.
        /// </summary>
        public double MidAngle => AngleUtilities.NormalizeAngle(StartAngle + 0.5 * Length, AngleTol);

        public bool Contains(double angle)
        {
            var diff = AngleUtilities.AngleDiff(StartAngle, angle, AngleTol);
            // An angle is inside when its distance from the start does not go past the length, up
            // to the tolerance.
            return DoubleCompare.LessOrEqual(diff, Length, AngleTol);
        }

        /// <summary>
        /// Checks whether this interval is contained in intvOther
        /// </summary>
        public bool IsContainedIn(AngleInterval intvOther)
        {
            // The start must lie inside intvOther, and the rest of this interval must end before
            // intvOther ends, measured from the start of intvOther.
            if (intvOther.IsFull())
            {
                return true;
            }
            var offset = AngleUtilities.AngleDiff(intvOther.StartAngle, StartAngle, AngleTol);
            if (DoubleCompare.Equal(offset, 360, AngleTol))
            {
                offset = 0;
            }
            return DoubleCompare.LessOrEqual(offset + Length, intvOther.Length, AngleTol);
        }

        public bool IsFull()
        {
            return DoubleCompare.Equal(Length, 360, AngleTol);
        }
    }
}
