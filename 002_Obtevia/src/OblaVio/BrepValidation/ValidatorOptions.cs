/*
 * Holds on/off flags for every validation and stop rule, plus two numeric settings. The flags live
 * in a bit array indexed by the Option enum's values. The preset methods only turn flags on and
 * never clear them, and all but StopOnFirstDefect return this so calls can be chained.
 */
using System.Collections;

namespace OblaVio.BrepValidation
{
    public class ValidatorOptions
    {
        /// <summary>
        /// This is a single static instance built once. Calling Set on it changes it for every user
        /// of ForImport.
        /// </summary>
        public static ValidatorOptions ForImport = new ValidatorOptions().SetForImport();

        private BitArray _bitArray;


        public int SamplingResolution { get; set; } = 5;

        public double AngleTolDegrees { get; set; } = 1e-3;

        public enum Option
        {
            StopOnFirstError,
            StopOnFirstWarning,
            StopOnFirstInfo,
            CheckDuplicateVertices,

            CheckEdgePointers,
            CheckManifoldEdges,
            CheckAnalyticEdges,
            CheckEdgeFaceDistances,
            CheckEdgeEdgeIntersections,
            CheckEdgeSelfIntersections,
            CheckEdgeVertexTolerances,

            CheckFacePointers,
            CheckFaceOrientation,
            CheckFaceFaceIntersections,

            CheckShellsAndRegionsConsistency,
            CheckShellOrientations,
        }

        public ValidatorOptions()
        {
            // The array length equals the number of Option members (16), and since the members
            // take default values 0 to 15, each cast in Get and Set lands inside the array. Every
            // flag starts false.
            _bitArray = new BitArray( System.Enum.GetValues( typeof(Option) ).Length);
        }

        public ValidatorOptions( ValidatorOptions other )
        {
            // Only the flags are copied. SamplingResolution and AngleTolDegrees start at their
            // defaults, 5 and 1e-3, not at the other instance's values.
            _bitArray = new BitArray( other._bitArray );
        }

        public void Set(Option option, bool value)
        {
            _bitArray[(int) option] = value;
        }

        public bool Get(Option option)
        {
            return _bitArray[(int) option];

        }

        public void StopOnFirstDefect()
        {
            Set( Option.StopOnFirstError, true );
            Set( Option.StopOnFirstWarning, true );
            Set( Option.StopOnFirstInfo, true );
        }

        public ValidatorOptions SetLowest()
        {
            Set( Option.CheckEdgePointers, true );
            Set( Option.CheckFacePointers, true );

            return this;
        }

        /// <summary>
        /// With only set to true, just the three flags named here are turned on. Otherwise the
        /// SetLowest flags are turned on first.
        /// </summary>
        public ValidatorOptions SetLow(bool only = false)
        {
            if (!only)
                SetLowest();

            Set( Option.CheckDuplicateVertices, true );
            Set( Option.CheckManifoldEdges, true );
            Set( Option.CheckAnalyticEdges, true );

            return this;
        }

        public ValidatorOptions SetMedium(bool only = false)
        {
            if (!only)
                SetLow();

            Set( Option.CheckEdgeFaceDistances, true );
            Set( Option.CheckEdgeVertexTolerances, true );

            Set( Option.CheckFaceOrientation, true );

            Set( Option.CheckShellsAndRegionsConsistency, true );
            Set( Option.CheckShellOrientations, true );

            return this;
        }

        /// <summary>
        /// The calls cascade: SetHigh() calls SetMedium(), which calls SetLow(), which calls
        /// SetLowest(). Together they set 2 + 3 + 5 + 3 = 13 flags, which is every check flag and
        /// none of the three stop flags.
        /// </summary>
        public ValidatorOptions SetHigh(bool only = false)
        {
            if (!only)
                SetMedium();

            Set( Option.CheckEdgeEdgeIntersections, true );
            Set( Option.CheckEdgeSelfIntersections, true );

            Set( Option.CheckFaceFaceIntersections, true );

            return this;
        }

        /// <summary>
        /// Turns on four flags without calling any other preset. Among these, only
        /// CheckFaceOrientation and CheckShellsAndRegionsConsistency go beyond what SetLowest
        /// enables.
        /// </summary>
        public ValidatorOptions SetForImport()
        {
            Set( Option.CheckEdgePointers, true );
            Set( Option.CheckFacePointers, true );
            Set( Option.CheckFaceOrientation, true );
            Set( Option.CheckShellsAndRegionsConsistency, true );

            return this;
        }
    }
}
