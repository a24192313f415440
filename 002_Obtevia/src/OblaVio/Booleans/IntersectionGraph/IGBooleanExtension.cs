/*
 * Provides boolean union, intersection and subtraction as extension methods at three levels: Brep,
 * Face and IwBrep. Convenience overloads wrap a single tool in a list or fix the operation type,
 * and every call funnels into one Boolean method per level. The Brep and Face versions settle
 * empty inputs first, convert each operand with GetRegularBrep, call the IwBrep Boolean, and
 * translate the result back to a poly brep when the blank was one. The IwBrep Boolean picks a
 * common tolerance and lowers operand tolerances to it. It then drops tools whose bounding boxes
 * miss the blank for intersection and subtraction, and hands the work to IGBoolean or IGBoolean2D
 * by mode. When the factory supplies a BooleanReplay, it records the inputs and the result; the
 * Brep level passes createReplay false, so the inner call does not start a second replay.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Obtevia;
using Obtevia.Telemetry;
using OblaVio.Booleans;
using OblaVio.BrepTranslation;
using OblaVio.BrepVariants;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.Booleans.IntersectionGraph
{
    /// <summary>
    /// At the Brep and Face levels an empty outcome is returned as Brep.Empty() and an exception as
    /// null, while at the IwBrep level a null brep stands for an empty outcome.
    /// </summary>
    public static class IGBooleanExtension
    {
        /// <summary>
        /// Wraps the single tool in a one-element list, so that all empty-input checks live in the
        /// list overload and, through it, in Boolean.
        /// </summary>
        public static Brep? UniteWith(
            this Brep blank,
            Brep tool,
            IGBooleanMode mode = IGBooleanMode.Region,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return UniteWith(
                blank,
                new List<Brep>() { tool },
                mode,
                tolerance,
                angleToleranceRadians);
        }

        public static Brep? UniteWith(
            this Brep blank,
            IList<Brep> tools,
            IGBooleanMode mode = IGBooleanMode.Region,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return blank.Boolean(
                tools,
                IGBooleanType.Union,
                mode,
                tolerance,
                angleToleranceRadians);
        }

        /// <summary>
        /// Starts from an empty blank so that the empty-blank branch in Boolean promotes the first
        /// non-empty brep to blank and unites the rest into it: for [E, A, B] with E empty, this
        /// becomes A.UniteWith([B]).
        /// </summary>
        public static Brep? UnionBreps(
            this IList<Brep> breps,
            IGBooleanMode mode = IGBooleanMode.Region,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return Brep.Empty().Boolean(
                breps,
                IGBooleanType.Union,
                mode,
                tolerance,
                angleToleranceRadians);
        }

        public static Brep? UniteWith(
            this Face blank,
            Face tool,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return UniteWith(
                blank,
                new List<Face>() { tool },
                tolerance,
                angleToleranceRadians);
        }

        /// <summary>
        /// Faces are combined through the Face Boolean, which always uses Shell mode, so these
        /// overloads take no mode parameter.
        /// </summary>
        public static Brep? UniteWith(
            this Face blank,
            IList<Face> tools,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return blank.Boolean(
                tools,
                IGBooleanType.Union,
                tolerance,
                angleToleranceRadians);
        }

        /// <summary>
        /// Passes Face.Empty() as blank; the union path in the Face Boolean swaps in the first
        /// non-null tool when the blank reports IsNull.
        /// </summary>
        public static Brep? UnionFaces(
            this IList<Face> faces,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return Face.Empty().Boolean(
                faces,
                IGBooleanType.Union,
                tolerance,
                angleToleranceRadians);
        }

        /// <summary>
        /// The result is empty whenever any tool's bounding box misses the blank's, because the
        /// IwBrep Boolean then returns null and the Brep Boolean maps that to Brep.Empty().
        /// </summary>
        public static Brep? IntersectWith(
            this Brep blank,
            Brep tool,
            IGBooleanMode mode = IGBooleanMode.Region,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return blank.IntersectWith(
                new List<Brep>() { tool },
                mode,
                tolerance,
                angleToleranceRadians);
        }

        public static Brep? IntersectWith(
            this Brep blank,
            IList<Brep> tools,
            IGBooleanMode mode = IGBooleanMode.Region,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return blank.Boolean(
                tools,
                IGBooleanType.Intersection,
                mode,
                tolerance,
                angleToleranceRadians);
        }

        public static Brep? IntersectWith(
            this Face blank,
            Face tool,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return blank.IntersectWith(
                new List<Face>() { tool },
                tolerance,
                angleToleranceRadians);
        }

        public static Brep? IntersectWith(
            this Face blank,
            IList<Face> tools,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return blank.Boolean(
                tools,
                IGBooleanType.Intersection,
                tolerance,
                angleToleranceRadians);
        }

        /// <summary>
        /// Tools whose bounding boxes do not touch the blank are dropped first, so subtracting only
        /// distant tools returns the blank unchanged.
        /// </summary>
        public static Brep? Subtract(
            this Brep blank,
            Brep tool,
            IGBooleanMode mode = IGBooleanMode.Region,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return blank.Subtract(
                new List<Brep>() { tool },
                mode,
                tolerance,
                angleToleranceRadians);
        }

        public static Brep? Subtract(
            this Brep blank,
            IList<Brep> tools,
            IGBooleanMode mode = IGBooleanMode.Region,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return blank.Boolean(
                tools,
                IGBooleanType.Subtraction,
                mode,
                tolerance,
                angleToleranceRadians);
        }

        public static Brep? Subtract(
            this Face blank,
            Face tool,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return blank.Subtract(
                new List<Face>() { tool },
                tolerance,
                angleToleranceRadians);
        }

        public static Brep? Subtract(
            this Face blank,
            IList<Face> tools,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return blank.Boolean(
                tools,
                IGBooleanType.Subtraction,
                tolerance,
                angleToleranceRadians);
        }

        /// <summary>
        /// Single-tool form of the general Boolean; type selects union, intersection or
        /// subtraction.
        /// </summary>
        public static Brep? Boolean(
            this Brep blank,
            Brep tool,
            IGBooleanType type,
            IGBooleanMode mode = IGBooleanMode.Region,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return blank.Boolean(
                new List<Brep>() { tool },
                type,
                mode,
                tolerance,
                angleToleranceRadians);
        }

        /// <summary>
        /// Settles empty operands here, converts the rest to regular breps for the IwBrep Boolean,
        /// and catches any exception from the whole sequence. For empty results it returns
        /// Brep.Empty() rather than null, so that null signals only a failure.
        /// </summary>
        public static Brep? Boolean(
            this Brep blank,
            IList<Brep> tools,
            IGBooleanType type,
            IGBooleanMode mode = IGBooleanMode.Region,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            // Both this scope and the replay below are declared with using, so they end on every
            // return path, including the one from the catch block.
            using var namedScope = QLog.NamedScope(QLogArea.SolidsExtensions, nameof(IGBooleanExtension) + '.' + nameof(Boolean));

            using BooleanReplay? booleanReplay = ReplayFactory.MakeReplay(BooleanReplay.Name, QLogLevel.Debug, QLogArea.SolidsExtensions) as BooleanReplay;
            // The as cast gives null when the factory's result is not a BooleanReplay, and every
            // recording call then drops out through the null checks and the ?. calls.
            if (booleanReplay is not null)
            {
                booleanReplay.SetBlank(blank);
                booleanReplay.SetTools(tools);
                // The replay stores the operation in its IwBooleanOperationType form, converted by
                // ToIW.
                booleanReplay.SetBooleanOperation(type.ToIW());
                if (tolerance.HasValue)
                {
                    booleanReplay.SetTolerance(tolerance.Value);
                }

                if (angleToleranceRadians.HasValue)
                {
                    booleanReplay.SetAngularToleranceRadians(angleToleranceRadians.Value);
                }

                booleanReplay.SetIsIGBoolean(true);
            }

            try
            {
                // With an empty blank, only union can yield anything: it becomes the union of the
                // tools alone.
                if (blank.IsEmpty())
                {
                    if (type is IGBooleanType.Union)
                    {
                        // For tools [E, A, B] with E empty, this gives [A, B], and the recursive
                        // call is A.UniteWith([B]); a single non-empty tool A becomes
                        // A.UniteWith([]), which returns A unchanged through the no-tools branch.
                        var nonEmptyTools = tools.Where(t => !t.IsEmpty()).ToList();
                        var unionResult = nonEmptyTools[0].UniteWith(
                            nonEmptyTools.GetRange(1, nonEmptyTools.Count - 1),
                            mode,
                            tolerance,
                            angleToleranceRadians);
                        booleanReplay?.SetResult(unionResult);
                        return unionResult;
                    }
                    else
                    {
                        // Intersecting with an empty blank, or subtracting from one, gives an
                        // empty brep.
                        return Brep.Empty();
                    }
                }

                // A list that is missing, has no entries or holds only empty breps counts as
                // having no tools.
                if (tools is null || tools.Count == 0 || tools.All(t => t.IsEmpty()))
                {
                    // Intersection with nothing is empty, while union or subtraction with nothing
                    // returns the blank as is.
                    if (type is IGBooleanType.Intersection)
                    {
                        return Brep.Empty();
                    }
                    else
                    {
                        booleanReplay?.SetResult(blank);
                        return blank;
                    }
                }

                // Empty tools are filtered before conversion, so only real operands reach the
                // IwBrep Boolean.
                var convertedBlank = blank.GetRegularBrep(false);
                var convertedTools = tools
                    .Where(t => !t.IsEmpty())
                    .Select(t => t.GetRegularBrep(false))
                    .ToList();

                // If any operand fails to convert, the whole operation yields an empty brep rather
                // than a partial result.
                if (convertedBlank is null || convertedTools.Contains(null!))
                {
                    return Brep.Empty();
                }

                // createReplay is false because this method already recorded the replay; without
                // it, one call would produce two replays.
                var result = convertedBlank.Boolean(convertedTools, type, mode, tolerance, angleToleranceRadians, createReplay: false);

                if (result is null)
                {
                    return Brep.Empty();
                }

                // If the caller's blank is a poly brep, the result is translated back to that
                // form; if translation returns null, the regular result is returned instead.
                if (blank.Is<IwPolyBrep>())
                {
                    var polyBrep = BrepToPolyTranslation.TranslateToPolyBrep(result);
                    if (polyBrep is not null)
                    {
                        booleanReplay?.SetResult(polyBrep);
                        return polyBrep;
                    }
                }

                booleanReplay?.SetResult(result);
                return result;
            }
            catch (Exception e)
            {
                // Any exception from conversion, the boolean itself or translation is sent to
                // telemetry and becomes a null result.
                QTelemetry.TrackException(QLogLevel.Error, e);
                return null;
            }
        }

        /// <summary>
        /// Face counterpart of the Brep Boolean. Null faces play the role of empty breps, each face
        /// is converted to a brep before the IwBrep Boolean runs, and Shell mode is always used.
        /// </summary>
        public static Brep? Boolean(
            this Face blank,
            IList<Face> tools,
            IGBooleanType type,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            using var namedScope = QLog.NamedScope(QLogArea.SolidsExtensions, nameof(IGBooleanExtension) + '.' + nameof(Boolean));
            // The tools are checked before the blank, so a union of a null blank with no usable
            // tools reaches the return below with a null blank and gives null.
            if (tools is null || tools.Count == 0 || tools.All(t => t.IsNull()))
            {
                if (type is IGBooleanType.Intersection)
                {
                    return Brep.Empty();
                }
                else
                {
                    // Union or subtraction with no tools returns the blank converted to a brep.
                    return blank.IsNull() ? null : (Brep?)blank.ConvertToBrep();
                }
            }

            // With a null blank, union promotes the first non-null tool to blank and keeps the
            // rest in order as tools. Null entries among the rest are filtered below.
            if (blank.IsNull())
            {
                if (type is IGBooleanType.Union)
                {
                    // The no-tools check above has already returned when every tool is null, so
                    // this scan stops at an index within the list; for [null, A, null, B], first
                    // is 1, blank becomes A, remainingTools is [null, B], and the filter below
                    // leaves [B].
                    int first = 0;
                    while (tools[first].IsNull())
                    {
                        first++;
                    }

                    blank = tools[first];
                    var remainingTools = new List<Face>(tools.Count - 1);
                    for (int i = first + 1; i < tools.Count; i++)
                    {
                        remainingTools.Add(tools[i]);
                    }

                    tools = remainingTools;
                }
                else
                {
                    // Intersection or subtraction with a null blank gives an empty brep.
                    return Brep.Empty();
                }
            }

            // Faces are converted to breps before regularising, using the same GetRegularBrep call
            // as the Brep path.
            var convertedBlank = blank.ConvertToBrep().GetRegularBrep(false);
            var convertedTools = tools
                .Where(t => !t.IsNull())
                .Select(t => t.ConvertToBrep().GetRegularBrep(false))
                .ToList();

            // A failed conversion of any operand makes the result empty, as on the Brep path.
            if (convertedBlank is null || convertedTools.Contains(null!))
            {
                return Brep.Empty();
            }

            // Conversion runs before this try, so only exceptions from the boolean and from
            // translation are caught and turned into null.
            try
            {
                // Unlike the Brep path, this call passes no createReplay argument, so replay
                // creation follows that method's default.
                var result = convertedBlank.Boolean(convertedTools, type, IGBooleanMode.Shell, tolerance, angleToleranceRadians);
                if (result is null)
                {
                    return Brep.Empty();
                }

                // A poly-brep blank gets a poly-brep result when translation succeeds, as on the
                // Brep path.
                if (blank.Is<IwPolyBrep>())
                {
                    var polyBrep = BrepToPolyTranslation.TranslateToPolyBrep(result);
                    if (polyBrep is not null)
                    {
                        return polyBrep;
                    }
                }

                return result;
            }
            catch (Exception e)
            {
                // Exceptions are sent to telemetry and the caller gets null.
                QTelemetry.TrackException(QLogLevel.Error, e);
                return null;
            }
        }

        public static IwBrep UniteWith(
            this IwBrep blank,
            IwBrep tool,
            IGBooleanMode mode = IGBooleanMode.Region,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return blank.UniteWith(
                new List<IwBrep>() { tool },
                mode,
                tolerance,
                angleToleranceRadians);
        }

        public static IwBrep UniteWith(
            this IwBrep blank,
            IList<IwBrep> tools,
            IGBooleanMode mode = IGBooleanMode.Region,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return blank.Boolean(
                tools,
                IGBooleanType.Union,
                mode,
                tolerance,
                angleToleranceRadians);
        }

        /// <summary>
        /// A null blank triggers the promotion path in the IwBrep Boolean, playing the role that
        /// Brep.Empty() plays in the Brep UnionBreps.
        /// </summary>
        public static IwBrep UnionBreps(
            this IList<IwBrep> breps,
            IGBooleanMode mode = IGBooleanMode.Region,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return ((IwBrep)null!).Boolean(
                breps,
                IGBooleanType.Union,
                mode,
                tolerance,
                angleToleranceRadians);
        }

        public static IwBrep IntersectWith(
            this IwBrep blank,
            IwBrep tool,
            IGBooleanMode mode = IGBooleanMode.Region,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return blank.IntersectWith(
                new List<IwBrep>() { tool },
                mode,
                tolerance,
                angleToleranceRadians);
        }

        public static IwBrep IntersectWith(
            this IwBrep blank,
            IList<IwBrep> tools,
            IGBooleanMode mode = IGBooleanMode.Region,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return blank.Boolean(
                tools,
                IGBooleanType.Intersection,
                mode,
                tolerance,
                angleToleranceRadians);
        }

        public static IwBrep Subtract(
            this IwBrep blank,
            IwBrep tool,
            IGBooleanMode mode = IGBooleanMode.Region,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return blank.Subtract(
                new List<IwBrep>() { tool },
                mode,
                tolerance,
                angleToleranceRadians);
        }

        public static IwBrep Subtract(
            this IwBrep blank,
            IList<IwBrep> tools,
            IGBooleanMode mode = IGBooleanMode.Region,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return blank.Boolean(
                tools,
                IGBooleanType.Subtraction,
                mode,
                tolerance,
                angleToleranceRadians);
        }

        /// <summary>
        /// Single-tool form of the IwBrep Boolean.
        /// </summary>
        public static IwBrep Boolean(
            this IwBrep blank,
            IwBrep tool,
            IGBooleanType type,
            IGBooleanMode mode = IGBooleanMode.Region,
            double? tolerance = null,
            double? angleToleranceRadians = null)
        {
            return blank.Boolean(
                new List<IwBrep>() { tool },
                type,
                mode,
                tolerance,
                angleToleranceRadians);
        }

        /// <summary>
        /// Core operation at the IwBrep level. It settles null operands, picks one tolerance for
        /// all operands and lowers larger tolerances to it, and filters tools by bounding-box
        /// overlap for intersection and subtraction. It then runs IGBoolean for Region mode or
        /// IGBoolean2D for Shell mode. Null input and a null result both stand for emptiness here.
        /// </summary>
        public static IwBrep? Boolean(
            this IwBrep blank,
            IList<IwBrep> tools,
            IGBooleanType type,
            IGBooleanMode mode = IGBooleanMode.Region,
            double? tolerance = null,
            double? angleToleranceRadians = null,
            bool createReplay = true)
        {
            using BooleanReplay? booleanReplay = createReplay ? ReplayFactory.MakeReplay(BooleanReplay.Name, QLogLevel.Debug, QLogArea.SolidsExtensions) as BooleanReplay : null;
            // Callers that already record a replay pass createReplay false, which leaves
            // booleanReplay null and skips all recording.
            if (booleanReplay is not null)
            {
                booleanReplay.SetBlank(blank);
                booleanReplay.SetTools(tools);
                booleanReplay.SetBooleanOperation(type.ToIW());
                if (tolerance.HasValue)
                {
                    booleanReplay.SetTolerance(tolerance.Value);
                }

                if (angleToleranceRadians.HasValue)
                {
                    booleanReplay.SetAngularToleranceRadians(angleToleranceRadians.Value);
                }

                booleanReplay.SetIsIGBoolean(true);
            }

            // A null blank is an empty blank: union reduces to the union of the non-null tools,
            // and every other type gives null.
            if (blank is null)
            {
                if (type is IGBooleanType.Union)
                {
                    var nonEmptyTools = tools.Where(t => t is not null).ToList();
                    // The first non-null tool becomes the new blank and the rest become its tools;
                    // for [null, A, B], this is A.UniteWith([B]).
                    var unionResult = nonEmptyTools[0].UniteWith(
                        nonEmptyTools.GetRange(1, nonEmptyTools.Count - 1),
                        mode,
                        tolerance,
                        angleToleranceRadians);
                    booleanReplay?.SetResult(unionResult);
                    return unionResult;
                }
                else
                {
                    return null;
                }
            }

            // No usable tools: intersection gives null (empty), and union or subtraction return
            // the blank unchanged.
            if (tools is null || tools.Count == 0 || tools.All(t => t is null))
            {
                if (type is IGBooleanType.Intersection)
                {
                    return null;
                }
                else
                {
                    booleanReplay?.SetResult(blank);
                    return blank;
                }
            }

            // Nulls are removed once here, so the tolerance minimum and the bounding-box checks
            // below never see them.
            tools = tools.Where(t => t is not null).ToList();
            // Without an explicit tolerance, the smallest operand tolerance is used: with a blank
            // at 0.01 and tools at 0.001 and 0.005, tol is 0.001.
            var tol = tolerance ?? Math.Min(blank.Tolerance, tools.Min(t => t.Tolerance));
            // Union keeps every tool, since a tool that is disjoint from the blank still adds to
            // the result; the other types keep only tools whose bounding boxes touch the blank.
            var toolsToUse = (type is IGBooleanType.Union)
                ? tools
                : GetIntersectingTools(blank, tools, tol);

            // An intersection is empty as soon as one tool misses the blank, so any dropped tool
            // makes the whole result null.
            if (type is IGBooleanType.Intersection && tools.Count != toolsToUse.Count)
            {
                return null;
            }

            // When no tool touches the blank, subtraction removes nothing and the blank is
            // returned as is.
            if (type is IGBooleanType.Subtraction && toolsToUse.Count == 0)
            {
                return blank;
            }

            // Only tolerances above tol are lowered; in the example above, the blank at 0.01 and
            // the tool at 0.005 drop to 0.001.
            if (tol < blank.Tolerance)
            {
                ReduceTolerances(blank, tol);
            }

            // This loops over all non-null tools, including those left out of toolsToUse.
            foreach (var tool in tools)
            {
                if (tol < tool.Tolerance)
                {
                    ReduceTolerances(tool, tol);
                }
            }

            IGBooleanBase? ig = null;
            // Region mode runs IGBoolean and Shell mode runs IGBoolean2D; any other mode value
            // throws.
            if (mode is IGBooleanMode.Region)
            {
                ig = new IGBoolean(blank, toolsToUse, tol, angleToleranceRadians);
            }
            else if (mode is IGBooleanMode.Shell)
            {
                ig = new IGBoolean2D(blank, toolsToUse, tol, angleToleranceRadians);
            }
            else
            {
                throw new NotImplementedException($"Boolean mode {mode} has not been implemented");
            }

            // The result of PerformBoolean is recorded and returned as is, including null.
            var result = ig.PerformBoolean(type);
            booleanReplay?.SetResult(result);
            return result;
        }

        /// <summary>
        /// Maps the Iw operation enum to the IG one: Intersection and InverseDifference both become
        /// Intersection, Difference becomes Subtraction, and any other value throws.
        /// </summary>
        public static IGBooleanType ToIG(this IwBooleanOperationType type)
        {
            return type switch
            {
                IwBooleanOperationType.Union => IGBooleanType.Union,
                IwBooleanOperationType.Intersection => IGBooleanType.Intersection,
                IwBooleanOperationType.InverseDifference => IGBooleanType.Intersection,
                IwBooleanOperationType.Difference => IGBooleanType.Subtraction,
                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// Reverse mapping, used to store the operation in a replay; Subtraction becomes
        /// Difference, and any value beyond the three handled ones throws.
        /// </summary>
        public static IwBooleanOperationType ToIW(this IGBooleanType type)
        {
            return type switch
            {
                IGBooleanType.Union => IwBooleanOperationType.Union,
                IGBooleanType.Intersection => IwBooleanOperationType.Intersection,
                IGBooleanType.Subtraction => IwBooleanOperationType.Difference,
                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// Lowers a brep's tolerance to goalTol and then revalidates its tolerances; it is called
        /// only when goalTol is below the brep's current tolerance.
        /// </summary>
        private static void ReduceTolerances(IwBrep brep, double goalTol)
        {
            // The edit scope wraps both the tolerance change and the revalidation, and is disposed
            // when the method returns.
            using var editScope = new IwAObject.EditScoper(brep, false);

            brep.SetTolerance(goalTol, true);

            // Runs after SetTolerance, so validation works against the new, smaller tolerance.
            brep.ValidateAndUpdateTolerances(
                false,
                true,
                null,
                out _,
                out _,
                out _,
                null);
        }

        /// <summary>
        /// Returns, in their original order, the tools whose bounding box touches the blank's
        /// within tolToUse. Tools without a bounding box are left out.
        /// </summary>
        private static IList<IwBrep> GetIntersectingTools(
            IwBrep blank,
            IList<IwBrep> tools,
            double tolToUse)
        {
            var intersectingTools = new List<IwBrep>();
            var blankBoundingBox = blank.CalculateBoundingBox();

            // Without a blank bounding box the list stays empty, so intersection returns null and
            // subtraction returns the blank.
            if (blankBoundingBox is null)
            {
                return intersectingTools;
            }

            foreach (var tool in tools)
            {
                var toolBoundingBox = tool.CalculateBoundingBox();
                // AreDisjoint is given tolToUse, so the tolerance decides when nearby boxes count
                // as touching rather than disjoint.
                if (toolBoundingBox is not null
                    && !blankBoundingBox.Value.AreDisjoint(toolBoundingBox.Value, tolToUse))
                {
                    intersectingTools.Add(tool);
                }
            }

            return intersectingTools;
        }
    }
}
