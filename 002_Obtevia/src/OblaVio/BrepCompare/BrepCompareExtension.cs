using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using OblaVio.BrepVariants;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace OblaVio.BrepCompare
{
    /// <summary>
    /// Collection of utility function that are required for testing the comparison algorithms
    /// </summary>
    public static class BrepCompareUtils
    {
        /// <summary>
        /// Compare two extents for equality
        /// </summary>
        /// <param name="extent">self</param>
        /// <param name="otherExtent">other extent</param>
        /// <param name="tolerance">optional tolerance</param>
        /// <returns>true, if equal</returns>
        public static bool Equal(this IwExtent3d extent, IwExtent3d otherExtent, Tolerance? tolerance = null)
        {
            // The default linear tolerance is 1E-6 when none is given.
            var linearTolerance = tolerance is not null ? tolerance.Linear : 1E-6;
            // Both corners must agree within the linear tolerance for the extents to be equal.
            return MathUtilities.VectorCompare.Equal(extent.Min, otherExtent.Min, linearTolerance) && MathUtilities.VectorCompare.Equal(extent.Max, otherExtent.Max, linearTolerance);
        }
    }

    public static class BrepCompareExtension
    {
        /// <summary>
        /// Provide a quick approximation to the equality of two Breps by looking at a set of select properties
        /// This function is useful to match a Brep with its reference Brep out of a list of non-matching Breps
        /// </summary>
        /// <param name="brepVar1">self</param>
        /// <param name="brepVar2">other Brep</param>
        /// <returns>true, if probably equal</returns>
        public static bool ProbablyEqual(this Brep brepVar1, Brep brepVar2)
        {
            // Only models of the same kind are compared. Mixing a precise model with a polygonal
            // one always returns false.
            if (brepVar1.Is<IwBrep>() && brepVar2.Is<IwBrep>())
                return ProbablyEqual(brepVar1.Get<IwBrep>(), brepVar2.Get<IwBrep>());
            if (brepVar1.Is<IwPolyBrep>() && brepVar2.Is<IwPolyBrep>())
                return ProbablyEqual(brepVar1.Get<IwPolyBrep>(), brepVar2.Get<IwPolyBrep>());
            
            return false;
        }
        
        public static bool ProbablyEqual(this IwBrep brep1, IwBrep brep2)
        {
            // check if the topology is compatible
            if (brep1.GetRegions().Count != brep2.GetRegions().Count)
                return false;
            
            if (brep1.GetShells().Count != brep2.GetShells().Count)
                return false;
            
            if (brep1.GetFaces().Count != brep2.GetFaces().Count)
                return false;
            
            var vertices1 = brep1.GetVertices();
            var vertices2 = brep2.GetVertices();
                            
            if (vertices1.Count != vertices2.Count)
                return false;
            
            // check that the bounding boxes are identical
            var extent3Opt = brep1.CalculateBoundingBox();
            // Without a bounding box there is no centre point for the mass properties, so the
            // models are treated as different.
            if (!extent3Opt.HasValue)
                return false;
            
            var extent = extent3Opt.Value;
            
            // check that the vertices are identical, so sort all vertices
            var distTol = System.Math.Max(brep1.Tolerance, brep2.Tolerance);
            var comparer = new MathUtilities.Vector3dComparer(distTol);
            
            var vertexList1 = vertices1.Select(v => v.Point).ToList();
            var vertexList2 = vertices2.Select(v => v.Point).ToList();
            // Vertex order from the model is not stable, so both lists are sorted with the same
            // tolerant ordering before being compared pairwise. The sort and the comparer both use
            // the larger of the two model tolerances, so the check is only as strict as the looser
            // model.
            vertexList1.Sort((v1, v2) => MathUtilities.VectorCompare.Compare(v1, v2, distTol));
            vertexList2.Sort((v1, v2) => MathUtilities.VectorCompare.Compare(v1, v2, distTol));
            if (!vertexList1.SequenceEqual(vertexList2, comparer))
                return false;
            
            // compare some selected volume properties
            const double precision = 1.0E-4;
            const double tolerance = 1.0E-3;
            // The four zeros and the solid-region face area behaviour are passed unchanged to both
            // property computations, so the two results stay comparable.
            var massPropertyBehaviour = new IwMassPropertyBehavior(
                0.0, 0.0, 0.0, 0.0, IwMassPropertyBehavior.EFaceAreaBehaviour.eSolidRegion);
            var centerOfGravity1 = new List<IwVector3d>();
            // Both models are measured about the same point, the middle of the first model's
            // bounding box. Their results are therefore comparable even if the models sit at
            // different places.
            brep1.ComputePreciseProperties(
                precision, extent.Mid, massPropertyBehaviour, false, 
                out var volume1, out var property1, out var _,
                out var hirnerSteinerOffset, centerOfGravity1); 
            
            var centerOfGravity2 = new List<IwVector3d>();
            brep2.ComputePreciseProperties(
                precision, extent.Mid, massPropertyBehaviour, false, 
                out var volume2, out var property2, out var _,
                out var hirnerSteinerOffset2, centerOfGravity2);
            
            // The volume tolerance is relative to the first volume, e.g. volume 500 and tolerance
            // 1E-3 give an allowed difference of 0.5. A zero volume allows no difference at all.
            if (!MathUtilities.DoubleCompare.Equal(volume1, volume2, volume1 * tolerance))
                return false;
            
            // The property uses the same relative rule as the volume, scaled by the first model's
            // value.
            if (!MathUtilities.DoubleCompare.Equal(property1, property2, property1 * tolerance))
                return false;
            
            // The offsets must agree on being zero before their values are compared. Without this,
            // a zero and a non-zero offset would compare within a tolerance of zero times the
            // length and could pass by chance.
            if (hirnerSteinerOffset.IsZeroVector(1.0E-10) != hirnerSteinerOffset2.IsZeroVector(1.0E-10))
                return false;
            
            // The offsets are compared only when both are non-zero. The tolerance scales with the
            // first offset's length, e.g. length 20 and tolerance 1E-3 allow a difference of 0.02.
            if (!hirnerSteinerOffset.IsZeroVector(1.0E-10) && !hirnerSteinerOffset2.IsZeroVector(1.0E-10) && 
                !MathUtilities.VectorCompare.Equal(hirnerSteinerOffset, hirnerSteinerOffset2, hirnerSteinerOffset.Length() * tolerance))
                return false;
            
            return true;
        }
        
        public static bool ProbablyEqual(this IwPolyBrep polyBrep1, IwPolyBrep polyBrep2)
        {
            // check if the topology is compatible
            if (polyBrep1.RegionList.Count != polyBrep2.RegionList.Count)
                return false;
            
            if (polyBrep1.ShellsCount() != polyBrep2.ShellsCount())
                return false;
            
            var faces1 = polyBrep1.GetPolyFaces();
            var faces2 = polyBrep2.GetPolyFaces();
            
            if (faces1.Count != faces2.Count)
                return false;
            
            // check that the face normals are identical, so sort all directions
            var normalList1 = faces1.Select(f => f.GetNormal()).ToList();
            var normalList2 = faces2.Select(f => f.GetNormal()).ToList();
            var distTol = System.Math.Max(polyBrep1.Tolerance, polyBrep2.Tolerance);
            var comparer = new MathUtilities.Vector3dComparer(distTol);
            // Normals are sorted the same way as points, with the distance tolerance of the models
            // used as an angular measure on the normal vectors.
            normalList1.Sort((v1, v2) => MathUtilities.VectorCompare.Compare(v1, v2, distTol));
            normalList2.Sort((v1, v2) => MathUtilities.VectorCompare.Compare(v1, v2, distTol));
            if (!normalList1.SequenceEqual(normalList2, comparer))
                return false;
            
            // check that the vertices are identical, so sort all vertices
            var pointList1= polyBrep1.GetVertices().Select(v => v.Point).ToList();
            var pointList2= polyBrep2.GetVertices().Select(v => v.Point).ToList();
            // check also that the edge midpoints are identical
            // note: for truncated models we rely on comparing the edge midpoints as template is not orientated in the center of the global coordinate system
            pointList1.AddRange(polyBrep1.EnumerateEdges().Select(e => { e.EvaluatePoint(0.5, out var midPoint); return midPoint; }));
            pointList2.AddRange(polyBrep2.EnumerateEdges().Select(e => { e.EvaluatePoint(0.5, out var midPoint); return midPoint; }));
            pointList1.Sort((v1, v2) => MathUtilities.VectorCompare.Compare(v1, v2, distTol));
            pointList2.Sort((v1, v2) => MathUtilities.VectorCompare.Compare(v1, v2, distTol));
            if (!pointList1.SequenceEqual(pointList2, comparer))
                return false;
            
            return true;
        }
        
        /// <summary>
        /// Provides a quick approximation to the equality of two Breps by comparing the length of the breps list
        /// and the quick equality of each of the breps in the list
        /// </summary>
        /// <param name="breps">self</param>
        /// <param name="referenceBreps">other Brep</param>
        /// <returns>true, if probably equal</returns>
        public static bool ProbablyEqual(this IList<Brep> breps, IList<Brep> referenceBreps)
        {
            // Lists of different length never match. Two empty lists match.
            if (breps.Count != referenceBreps.Count)
                return false;

            var matched = new HashSet<Brep>(); // to avoid double comparing
            
            foreach (var brep in breps)
            {
                // An empty model marks "no match yet". It stays empty when every unmatched
                // reference fails the quick check.
                var matchedReference = Brep.Empty();
                foreach (var referenceBrep in referenceBreps)
                {
                    // Each reference can be claimed once, so two equal models in the list need two
                    // equal references. The first matching reference is taken greedily, without
                    // backtracking, so the result can depend on list order when quick checks
                    // overlap.
                    if (matched.Contains(referenceBrep))
                        continue;
                    if (brep.ProbablyEqual(referenceBrep))
                    {
                        matched.Add(referenceBrep);
                        matchedReference = referenceBrep;
                        break;
                    }
                }
                if (matchedReference.IsEmpty()) // brep cannot be matched with any reference
                    return false;
            }
            return true;
        }
        
        /// <summary>
        /// Compare two Bbreps
        /// </summary>
        /// <param name="brep">self</param>
        /// <param name="reference">other Brep</param>
        /// <param name="matchLevel">equality level during comparison</param>
        /// <param name="tolerance">the tolerance used for comparison, has default values per type if no value is passed</param>
        /// <param name="output"> stream to write difference report into (defaults to Console if not provided) </param>
        /// <param name="compareWithAttributes"> optional switch for comparing based on Brep attributes in addition to geometry, defaults to false </param>
        /// <returns>true, if matches</returns>
        public static bool Equal(this Brep brep, Brep reference,
            MatchLevelType matchLevel = MatchLevelType.Exact, Tolerance? tolerance = null, TextWriter output = null, bool compareWithAttributes = false)
        {
            // Same rule as the quick check: mixed model kinds are never equal.
            if (brep.Is<IwBrep>() && reference.Is<IwBrep>())
                return brep.Get<IwBrep>().Equal(
                    reference.Get<IwBrep>(), matchLevel, tolerance, output, compareWithAttributes);
            if (brep.Is<IwPolyBrep>() && reference.Is<IwPolyBrep>())
                return brep.Get<IwPolyBrep>().Equal(
                    reference.Get<IwPolyBrep>(), matchLevel, tolerance, output, compareWithAttributes);
            
            return false;
        }

        /// <summary>
        /// Compare two Bbreps
        /// </summary>
        /// <param name="brep">self</param>
        /// <param name="reference">other Brep</param>
        /// <param name="matchLevel">equality level during comparison</param>
        /// <param name="tolerance">the tolerance used for comparison, has default values per type if no value is passed</param>
        /// <param name="output"> stream to write difference report into (defaults to Console if not provided) </param>
        /// <param name="compareWithAttributes"> optional switch for comparing based on Brep attributes in addition to geometry, defaults to false </param>
        /// <returns>true, if matches</returns>
        public static bool Equal(this IwBrep brep, IwBrep reference, 
            MatchLevelType matchLevel = MatchLevelType.Exact, Tolerance? tolerance = null, TextWriter output = null, bool compareWithAttributes = false)
        {
            // Tolerance and reporter are set only when given, so the comparer keeps its own
            // defaults otherwise.
            var compare = new BrepCompare { MatchLevel = matchLevel };
            if (tolerance is not null)
                compare.Tolerance = tolerance;
            if (output is not null)
                compare.Reporter = new Reporter(output);
            compare.CompareWithAttributes = compareWithAttributes;
            return compare.Compare(brep, reference);
        }
        
        /// <summary>
        /// Compare two PolyBreps
        /// </summary>
        /// <param name="brep">self</param>
        /// <param name="reference">other Brep</param>
        /// <param name="matchLevel">equality level during comparison</param>
        /// <param name="tolerance">the tolerance used for comparison, has default values per type if no value is passed</param>
        /// <param name="output"> stream to write difference report into (defaults to Console if not provided) </param>
        /// <param name="compareWithAttributes"> optional switch for comparing based on Brep attributes in addition to geometry, defaults to false </param>
        /// <returns>true, if matches</returns>
        public static bool Equal(this IwPolyBrep brep, IwPolyBrep reference, 
            MatchLevelType matchLevel = MatchLevelType.Exact, Tolerance? tolerance = null, TextWriter output = null, bool compareWithAttributes = false)
        {
            var compare = new PolyBrepCompare() { MatchLevel = matchLevel };
            if (tolerance is not null)
                compare.Tolerance = tolerance;
            if (output is not null)
                compare.Reporter = new Reporter(output);
            compare.CompareWithAttributes = compareWithAttributes;
            return compare.Compare(brep, reference);
        }
        
        /// <summary>
        /// The Equal function of the base class compares the breps in list with the corresponding breps in the reference list,
        /// but not how the breps made it into the list
        /// This function matches the list of breps based on length and matches in order that is taken into account
        /// </summary>
        /// <param name="breps">self</param>
        /// <param name="referenceBreps">other Brep</param>
        /// <param name="matchLevel">equality level during comparison</param>
        /// <param name="tolerance">the tolerance used for comparison, has default values per type if no value is passed</param>
        /// <param name="output"> stream to write difference report into (defaults to Console if not provided) </param>
        /// <returns>true, if matches</returns>
        public static bool Equal(this IList<Brep> breps, IList<Brep> referenceBreps,
            MatchLevelType matchLevel = MatchLevelType.Exact, Tolerance? tolerance = null, TextWriter output = null)
        {
            var nBreps = breps.Count;
            if (referenceBreps.Count != nBreps)
                return false;

            // These hold indices rather than models, so references that are equal objects are
            // still tracked separately.
            var matched = new HashSet<int>();
            
            // Helper: try to find match for a brep and output the index if found
            int FindMatching(Brep brep)
            {
                for (var i = 0; i < nBreps; i++)
                {
                    if (!matched.Contains(i))
                    {
                        var referenceBrep = referenceBreps[i];
                        // Each candidate pair gets a fresh comparison. The match level,
                        // tolerance and output parameters of this method are passed to it.
                        if (brep.Equal(referenceBrep, matchLevel, tolerance, output))
                        {
                            return i;
                        }
                    }
                } 
                // Minus one means no unmatched reference passed the comparison.
                return -1;
            }
            
            // The search is greedy in the order of the list. A model takes the first free
            // reference that matches, and that reference is not reconsidered for later models.
            foreach (var brep in breps)
            {
                var match = FindMatching(brep);
                if (match < 0)
                    return false;
                matched.Add(match);
            }
            return true;
        }
    }
}
