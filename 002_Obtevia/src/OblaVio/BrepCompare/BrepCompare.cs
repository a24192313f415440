/*
 * Decides whether two boundary-representation solids describe the same model by building
 * one-to-one maps from the tested brep to the reference, one topological level at a time. The
 * levels run in a fixed order: vertices, edges, faces, shells, then regions. Each level looks up
 * the maps filled by the levels before it, so the order of calls in Compare must be kept. Curve
 * and surface geometry are matched through CurveCompare and SurfaceCompare, which use the
 * inherited tolerance and match level. The first mismatch is reported through the inherited
 * Reporter, and the maps stay public and are left partly filled when a comparison fails.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using OblaVio.BrepAnalysis;
using OblaVio.Booleans.IntersectionGraph;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace OblaVio.BrepCompare
{
    /// <summary>
    /// Class for checking if two brep objects represent the same model.
    /// </summary>
    public class BrepCompare : CompareBase
    {
        /// <summary>
        /// Property that defines if check of attributes on shells/regions is checked.
        /// </summary>
        public bool CompareWithAttributes { get; set; } = false;
        /// <summary>
        /// Vertices mapping from brep to reference.
        /// </summary>
        public Dictionary<IwVertex, IwVertex> VerticesMapping { get; private set; } = new Dictionary<IwVertex, IwVertex>();
        /// <summary>
        /// Edges mapping from brep to reference.
        /// </summary>
        public Dictionary<IwEdge, IwEdge> EdgesMapping { get; private set; } = new Dictionary<IwEdge, IwEdge>();
        /// <summary>
        /// Determines if edges of brep are in the same orientation as their counterparts in reference brep.
        /// </summary>
        public Dictionary<IwEdge, bool> EdgeSenses { get; private set; } = new Dictionary<IwEdge, bool>();
        /// <summary>
        /// Faces mapping from brep to reference.
        /// </summary>
        public Dictionary<IwFace, IwFace> FacesMapping { get; private set; } = new Dictionary<IwFace, IwFace>();
        /// <summary>
        /// Determines if faces of brep are in the same orientation as their counterparts in reference brep.
        /// </summary>
        public Dictionary<IwFace, bool> FaceSenses { get; private set; } = new Dictionary<IwFace, bool>();
        /// <summary>
        /// Shells mapping from brep to reference.
        /// </summary>
        public Dictionary<IwShell, IwShell> ShellsMapping { get; private set; } = new Dictionary<IwShell, IwShell>();
        /// <summary>
        /// Regions mapping from brep to reference.
        /// </summary>
        public Dictionary<IwRegion, IwRegion> RegionsMapping { get; private set; } = new Dictionary<IwRegion, IwRegion>();
        /// <summary>
        /// Default constructor.
        /// </summary>
        public BrepCompare() {}
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="other">Other object to copy from.</param>
        public BrepCompare(CompareBase other) : base(other) { }
        /// <summary>
        /// Compares if two IwBrep objects represent the same model.
        /// </summary>
        /// <param name="brep">The brep to be compared.</param>
        /// <param name="reference">The reference brep.</param>
        /// <returns>True if breps are equal.</returns>
        public bool Compare(IwBrep brep, IwBrep reference)
        {
            // The same instance, including two nulls, counts as equal without building any
            // mappings, so the mapping dictionaries keep whatever an earlier call left in them.
            if (object.ReferenceEquals(brep, reference))
                return true;

            if(brep is null || reference is null)
            {
                Reporter?.Report("BrepCompare: Null reference");
                return false;
            }

            // Brep-level attributes are checked only when CompareWithAttributes is set, and this
            // happens before any topology is matched.
            if(CompareWithAttributes && !brep.HasEqualAttributes(reference))
            {
                Reporter?.Report("BrepCompare: Different attributes on breps");
                return false;
            }

            // Compare vertices.
            VerticesMapping.Clear();
            // Each map is cleared just before its level is filled, so one instance can be reused
            // across calls; a failure stops the sequence, and later maps keep the previous call's
            // contents.
            if (!FindEqualVertices(brep, reference))
            {
                Reporter?.Report("Cannot find equal vertices");
                return false;
            }

            // Compare edges.
            EdgesMapping.Clear();
            EdgeSenses.Clear();
            // Edge matching looks up both end vertices in VerticesMapping, so it cannot run before
            // the vertices are paired.
            if (!FindEqualEdges(brep, reference))
            {
                Reporter?.Report("Cannot find equal edges");
                return false;
            }

            // Compare faces.
            FacesMapping.Clear();
            FaceSenses.Clear();
            // Face matching starts from an edge's mapped counterpart and checks edgeuse
            // orientation through EdgeSenses.
            if (!FindEqualFaces(brep, reference))
            {
                Reporter?.Report("Cannot find equal faces");
                return false;
            }

            // Compare shells.
            ShellsMapping.Clear();
            // Shell matching needs FaceSenses and FacesMapping for faceuse shells, VerticesMapping
            // for vertex shells and EdgesMapping for wire shells.
            if (!FindEqualShells(brep, reference))
            {
                Reporter?.Report("Cannot find equal shells");
                return false;
            }

            // Compare regions.
            RegionsMapping.Clear();
            // Regions are paired only through ShellsMapping.
            if (!FindEqualRegions(brep, reference))
            {
                Reporter?.Report("Cannot find equal regions");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Pairs each brep vertex with the nearest reference vertex that lies inside a tolerance
        /// box around it and has the same number of incident edges.
        /// </summary>
        private bool FindEqualVertices(IwBrep brep, IwBrep reference)
        {
            if(brep.VerticesCount() != reference.VerticesCount())
            {
                Reporter?.Report($"Number of vertices are different: actual={brep.VerticesCount()} expected={reference.VerticesCount()}");
                return false;
            }

            // The spatial tree's extent is taken from the tested brep's bounding box, and the
            // reference vertices are inserted into it.
            IwExtent3d? refExt = brep.CalculateBoundingBox();
            if(!refExt.HasValue)
            {
                Reporter?.Report("Cannot find brep bbox");
                return false;
            }
            // Put all vertices from reference to spatial tree.
            var treeRef = new IwTree<IwVertex>(refExt.Value);
            foreach (var vertexRef in reference.EnumerateVertices())
            {
                // Each reference vertex goes in under its own bounding box, computed with the
                // boolean argument set to true.
                treeRef.AddToSpatialTree(vertexRef.CalculateBoundingBox(true), vertexRef);
            }

            // To each vertex from brep pair a vertex from reference within tolerance and with the same number of edges.
            foreach (var vertex in brep.EnumerateVertices())
            {
                // Incident-edge count acts as a cheap topological filter, so coincident vertices
                // of different valence are not confused with each other.
                int edgesCount = vertex.EnumerateEdges().Count();
                // The larger of the vertex's own tolerance and the linear tolerance is used; for
                // example, a vertex tolerance of 1e-4 against a linear 1e-6 searches a box of size
                // 1e-4, and a zero vertex tolerance falls back to the linear value.
                double tol = vertex.Tolerance > Tolerance.Linear ? vertex.Tolerance : Tolerance.Linear;
                List <IwVertex> matching = treeRef.EnumerateObjectsInBox(new IwExtent3d(vertex.Point, tol)).Where(v => v.EnumerateEdges().Count() == edgesCount).ToList();
                if(matching.Count == 0)
                {
                    Reporter?.Report($"Cannot find pair for vertex: {vertex}");
                    return false;
                }
                if(matching.Count > 1)
                {
                    // When several candidates qualify, sorting by squared distance puts the
                    // closest first; squaring keeps the order of true distance without a square
                    // root.
                    matching.Sort((v1, v2) => v1.Point.DistanceBetweenSquared(vertex.Point).CompareTo(v2.Point.DistanceBetweenSquared(vertex.Point)));
                }
                // Nothing stops two brep vertices from picking the same reference vertex, since a
                // candidate is not removed once it has been chosen.
                VerticesMapping.Add(vertex, matching[0]);
            }
            return true;
        }
        /// <summary>
        /// Pairs each brep edge with a reference edge joining the mapped end vertices, whose
        /// trimmed curve matches within tolerance, and records whether the two run the same way.
        /// </summary>
        private bool FindEqualEdges(IwBrep brep, IwBrep reference)
        {
            if (brep.EdgesCount() != reference.EdgesCount())
            {
                Reporter?.Report($"Number of edges are different: actual={brep.EdgesCount()} expected={reference.EdgesCount()}");
                return false;
            }

            // Counts brep edges only so that failure messages can name the position of the edge
            // that failed.
            int index = 0;

            // To each edge from brep pair an edge from reference, according to vertex mapping.
            foreach (var edge in brep.EnumerateEdges())
            {
                // Lookups cannot miss here, because FindEqualVertices has mapped every brep vertex
                // before this runs.
                var vMapped0 = VerticesMapping[edge.StartVertex];
                var vMapped1 = VerticesMapping[edge.EndVertex];
                var matching = false;
                // Collects CurveCompare diagnostics from every candidate tried, so that a failure
                // report can show why each candidate was rejected.
                var tw = new StringWriter();

                // To each mapped edge search for a counterpart in reference and compare their curves
                foreach (var edgeMapped in EnumerateEdgesBetweenVertices(vMapped0, vMapped1))
                {
                    // There is no guarantee that edge points to the same end as edgeMapped
                    // Compare only if they do.
                    if (CompareEdges(edge, edgeMapped, out var sense, tw))
                    {
                        // Check orientation.
                        if (!IsOrientationTolerant() && !sense)
                        {
                            // Unless the inherited settings allow reversed orientation, a
                            // geometric match with opposite direction ends the whole comparison
                            // instead of trying the next candidate.
                            Reporter?.Report($"Edges are equal, but reference has opposite orientation: edge({index}): {edge}");
                            return false;
                        }

                        // Check attributes.
                        if(CompareWithAttributes && !edge.HasEqualAttributes(edgeMapped))
                        {
                            Reporter?.Report("Edges are equal but have different attributes");
                            return false;
                        }

                        // The first candidate that passes wins, and the loop breaks; later
                        // candidates between the same two vertices are not considered.
                        EdgesMapping.Add(edge, edgeMapped);
                        EdgeSenses.Add(edge, sense);
                        matching = true;
                        break;
                    }
                }

                if (!matching)
                {
                    // The report includes all candidate diagnostics gathered in tw for this edge.
                    Reporter?.Report($"Cannot find pair for edge({index}): {edge}\n{tw}");
                    return false;
                }

                ++index;
            }

            return true;
        }
        /// <summary>
        /// Pairs each brep face with a reference face adjacent to the mapped counterpart of one of
        /// its edges. The pair must agree in loop count, total edgeuse count and surface geometry,
        /// and every edgeuse must land on the paired face with a consistent orientation.
        /// </summary>
        private bool FindEqualFaces(IwBrep brep, IwBrep reference)
        {
            if (brep.FacesCount() != reference.FacesCount())
            {
                Reporter?.Report($"Number of faces are different: actual={brep.FacesCount()} expected={reference.FacesCount()}");
                return false;
            }

            int index = 0;
            // To each face from brep pair a face of the reference. Number of edges of the faces needs to be the same.
            // To each edge from brep pair a counterpart in reference with the same relation to respective faces.
            foreach (var face in brep.EnumerateFaces())
            {
                // Count edges.
                int countEdges = face.UpwardFaceuse.EnumerateLoopuses().Select(lu => lu.EnumerateEdgeuses().Count()).Sum();
                // Any edge of the face narrows the search, because its mapped counterpart must
                // border the paired reference face.
                var edge = face.EnumerateEdges().First();
                var edgeMapped = EdgesMapping[edge];
                var matching = false;
                var tw = new StringWriter();

                // Enumerate adjacent faces and search for a match.
                foreach (var faceRef in edgeMapped.EnumerateFaces())
                {
                    // Loop counts and total edgeuse counts are cheap to compare and reject
                    // candidates before the costly surface comparison.
                    if (face.LoopsCount() != faceRef.LoopsCount())
                    {
                        continue;
                    }
                    int countEdgesRef = faceRef.UpwardFaceuse.EnumerateLoopuses().Select(lu => lu.EnumerateEdgeuses().Count()).Sum();
                    if (countEdges != countEdgesRef)
                    {
                        continue;
                    }

                    // On each edgeuse search for a mapped edge and determine sense.
                    // Compare only if there is a match with all edgeuses.
                    if (CompareFaces(face, faceRef, out var sense, tw))
                    {
                        // Replacing the writer discards SurfaceCompare output for this candidate,
                        // so a final failure report shows only the edgeuse mismatch messages of
                        // the last candidate checked.
                        tw = new StringWriter();
                        bool mismatch = false;
                        foreach (var loopuse in face.UpwardFaceuse.EnumerateLoopuses())
                        {
                            foreach (var edgeuse in loopuse.EnumerateEdgeuses())
                            {
                                var useEdge = edgeuse.Edge;
                                var useEdgeMapped = EdgesMapping[useEdge];
                                // In orientation-tolerant mode it is enough that the mapped edge
                                // borders the reference face, and the direction of the edgeuse is
                                // ignored.
                                if (IsOrientationTolerant())
                                {
                                    if (useEdgeMapped.EnumerateFaces().Contains(faceRef))
                                    {
                                        continue;
                                    }
                                    tw.WriteLine("Faces have different edges.");
                                    mismatch = true;
                                    break;
                                }

                                // Expected orientation on the reference side: with EdgeSenses
                                // false (reversed edge) a same-oriented edgeuse must match an
                                // opposite-oriented one in the reference, and with true it keeps
                                // its orientation.
                                IwOrientationType ori = EdgeSenses[useEdge] ? edgeuse.Orientation : IGDirectBrepConstruction.Reverse(edgeuse.Orientation);
                                // If the surface normals disagree, the brep's upward faceuse
                                // corresponds to the reference's other faceuse.
                                var faceuseRef = sense ? faceRef.UpwardFaceuse : faceRef.UpwardFaceuse.OtherFaceuse;
                                // Requires an edgeuse of the mapped edge that belongs to exactly
                                // that reference faceuse, compared by reference, and carries the
                                // expected orientation.
                                if (!useEdgeMapped.EnumerateEdgeuses().Any(eu => object.ReferenceEquals(eu.Faceuse, faceuseRef) && eu.Orientation == ori))
                                {
                                    tw.WriteLine("Incorrectly oriented edge use found.");
                                    mismatch = true;
                                    break;
                                }
                            }
                            if (mismatch)
                            {
                                break;
                            }
                        }

                        // An edgeuse mismatch rejects only this candidate face; the next adjacent
                        // face is tried.
                        if (mismatch)
                        {
                            continue;
                        }

                        // Check attributes.
                        if (CompareWithAttributes && !face.HasEqualAttributes(faceRef))
                        {
                            Reporter?.Report("Faces are equal but have different attributes");
                            return false;
                        }

                        // Like edges, the first fully matching candidate is taken and the search
                        // stops.
                        matching = true;
                        FacesMapping.Add(face, faceRef);
                        FaceSenses.Add(face, sense);
                        break;
                    }
                }

                if (!matching)
                {
                    Reporter?.Report($"Cannot find pair for face({index}): {face}\n{tw}");
                    return false;
                }

                ++index;
            }

            return true;
        }
        /// <summary>
        /// Pairs each brep shell with the single reference shell reached by mapping its faceuses,
        /// its vertex or its wire edge, then checks that the type, faceuse count and optional
        /// attributes agree.
        /// </summary>
        private bool FindEqualShells(IwBrep brep, IwBrep reference)
        {
            if (brep.ShellsCount() != reference.ShellsCount())
            {
                Reporter?.Report($"Number of shells are different: actual={brep.ShellsCount()} expected={reference.ShellsCount()}");
                return false;
            }

            foreach (var shell in brep.EnumerateShells())
            {
                // For faceuse shells they are in the same face and in the same direction.
                // For vertex shells there is at most one vertexuse in the same vertex.
                // For wire shells there can be more than one edgeuse in a given edge.
                var shellsMapped = new HashSet<IwShell>();

                // Every faceuse of the shell must lead into the same reference shell; the set
                // collects them, and more than one entry means the faces are split differently.
                if(shell.IsFaceuseShell())
                {
                    foreach (var faceuse in shell.EnumerateFaceuses())
                    {
                        // Example: with face sense false and a SameOrientation faceuse, ori
                        // becomes reversed, so the reference faceuse is the other faceuse of the
                        // mapped face.
                        var sense = FaceSenses[faceuse.Face];
                        IwOrientationType ori = sense ? faceuse.Orientation : IGDirectBrepConstruction.Reverse(faceuse.Orientation);
                        var fMapped = FacesMapping[faceuse.Face];
                        var faceuseRef = (ori == IwOrientationType.SameOrientation) ? fMapped.UpwardFaceuse : fMapped.UpwardFaceuse.OtherFaceuse;
                        shellsMapped.Add(faceuseRef.Shell);
                    }
                }
                else if (shell.IsVertexShell())
                {
                    // All vertexuses of the mapped vertex contribute, so the pairing succeeds only
                    // if they all belong to one shell.
                    var vertex = shell.GetVertex();
                    foreach (var vertexuse in VerticesMapping[vertex].EnumerateVertexuses())
                    {
                        shellsMapped.Add(vertexuse.Shell);
                    }
                }
                else if (shell.IsWireShell())
                {
                    // All edgeuses of the mapped wire edge contribute their shells, and these must
                    // collapse to a single shell.
                    var edge = shell.GetWireEdge();
                    foreach (var edgeuse in EdgesMapping[edge].EnumerateEdgeuses())
                    {
                        shellsMapped.Add(edgeuse.Shell);
                    }
                }

                // Zero entries (for example a shell of none of the three kinds) and several
                // entries both fail.
                if(shellsMapped.Count != 1)
                {
                    Reporter?.Report($"Cannot find pair for shell: {shell}");
                    return false;
                }

                var shellRef = shellsMapped.First();

                // Kinds are compared through the shell type field, because the mapped shell was
                // found without checking its kind.
                if (shell.m_tShellType != shellRef.m_tShellType)
                {
                    Reporter?.Report($"Shells have different types: actual={shell.m_tShellType} expected={shellRef.m_tShellType}");
                    return false;
                }

                // For faceuse shells number of faceuses needs to be the same.
                if(shell.IsFaceuseShell() && shell.FaceuseList.Count != shellRef.FaceuseList.Count)
                {
                    // A mapped shell may hold extra faceuses not reached from this shell, which
                    // this count check catches.
                    Reporter?.Report($"Shells have different number of faceuses: actual={shell.FaceuseList.Count} expected={shellRef.FaceuseList.Count}");
                    return false;
                }

                // Attributes are checked only after the structural match, so the report can say
                // the shells are otherwise equal.
                if (CompareWithAttributes && !shell.HasEqualAttributes(shellRef))
                {
                    Reporter?.Report("Shells are equal but have different attributes");
                    return false;
                }

                ShellsMapping.Add(shell, shellRef);
            }

            return true;
        }
        /// <summary>
        /// Pairs regions through the shell map: all shells of a region must map into one reference
        /// region, which must agree on shell count, infinite-region status and the void flag.
        /// </summary>
        private bool FindEqualRegions(IwBrep brep, IwBrep reference)
        {
            if (brep.RegionsCount() != reference.RegionsCount())
            {
                Reporter?.Report($"Number of regions are different: actual={brep.RegionsCount()} expected={reference.RegionsCount()}");
                return false;
            }

            // Each region in brep has a respective region in reference with the same number of shells,
            // the same material and the same infinite region attributes.
            foreach (var region in brep.EnumerateRegions())
            {
                // The set removes duplicates, so several shells landing in the same reference
                // region give a count of one.
                var regionsMapped = new HashSet<IwRegion>();
                foreach (var shell in region.EnumerateShells())
                {
                    var sMapped = ShellsMapping[shell];
                    regionsMapped.Add(sMapped.Region);
                }
                // A region with no shells yields an empty set and is reported as unpaired.
                if(regionsMapped.Count != 1)
                {
                    Reporter?.Report($"Cannot find pair for region: {region}");
                    return false;
                }

                var regMapped = regionsMapped.First();

                // Shell counts must also match, so the reference region cannot hold shells that
                // nothing maps into.
                if (region.ShellsCount() != regMapped.ShellsCount())
                {
                    Reporter?.Report($"Regions have different number of shells: actual={region.ShellsCount()} expected={regMapped.ShellsCount()}");
                    return false;
                }

                // Infinite status is decided by identity with each brep's own InfiniteRegion, so
                // the flags must agree on both sides.
                bool bInfinity1 = object.ReferenceEquals(region, brep.InfiniteRegion);
                bool bInfinity2 = object.ReferenceEquals(regMapped, reference.InfiniteRegion);
                if (bInfinity1 != bInfinity2)
                {
                    Reporter?.Report("Bodies have different infinite regions");
                    return false;
                }

                // Void status is compared separately from the infinite region, as a property of
                // each region.
                if (region.IsVoidRegion != regMapped.IsVoidRegion)
                {
                    Reporter?.Report($"IsVoidRegion property of region is different: actual={region.IsVoidRegion} expected={regMapped.IsVoidRegion}");
                    return false;
                }

                if (CompareWithAttributes && !region.HasEqualAttributes(regMapped))
                {
                    Reporter?.Report("Regions are equal but have different attributes");
                    return false;
                }

                RegionsMapping.Add(region, regMapped);
            }
            return true;
        }
        /// <summary>
        /// Lazily yields the edges incident to v1 that also touch v2, in the order v1 enumerates
        /// them.
        /// </summary>
        internal static IEnumerable<IwEdge> EnumerateEdgesBetweenVertices(IwVertex v1, IwVertex v2)
        {
            foreach (var edge in v1.EnumerateEdges())
            {
                // When v1 and v2 are the same vertex, only closed edges are yielded, so an edge
                // that merely starts and ends at one point without being closed is skipped.
                if (edge.EnumerateVertices().Contains(v2))
                {
                    // Do not return degenerated edges (vertex to itself).
                    if ((!object.ReferenceEquals(v1, v2)) || edge.IsClosed())
                        yield return edge;
                }
            }
        }
        /// <summary>
        /// Tests whether two edges share trimmed geometry and reports through sense whether their
        /// directions agree; sense stays true whenever the method returns early.
        /// </summary>
        private bool CompareEdges(IwEdge edge, IwEdge edgeRef, out bool sense, TextWriter tw)
        {
            sense = true;
            // Check if curves lengths are within tolerance.
            double tol = Tolerance.Linear;
            // If one curve is degenerate within tolerance and the other is not, the edges differ.
            if (edge.Curve.IsDegenerate(tol) != edgeRef.Curve.IsDegenerate(tol))
            {
                return false;
            }
            // Two degenerate curves count as equal with sense true, since they have no usable
            // direction.
            if (edge.Curve.IsDegenerate(tol) && edgeRef.Curve.IsDegenerate(tol))
            {
                return true;
            }

            var cc = new CurveCompare();
            cc.MatchLevel = MatchLevel;
            // The linear component is pinned to the linear tolerance, while the normalized and
            // angular parts are taken from the inherited tolerance.
            cc.Tolerance = new Tolerance(tol, Tolerance.Normalized, Tolerance.AngularDegrees);
            if (tw != null) cc.Reporter = new Reporter(tw);
            // Comparing trimmed copies limits the check to the parameter ranges the edges actually
            // use, and it leaves the edges' own curves unchanged.
            var c1_trimmed = edge.Curve.MakeTrimmedCopy(edge.Interval);
            var c2_trimmed = edgeRef.Curve.MakeTrimmedCopy(edgeRef.Interval);
            if (!cc.Compare(c1_trimmed, c2_trimmed))
            {
                return false;
            }

            // Determine sense.
            edge.Curve.Evaluate1st(edge.Interval.Evaluate(0.5), true, out var P1, out var D1);
            // The point at the middle parameter of the brep edge is projected onto the reference
            // curve; a failed projection rejects the match.
            double? opt = edgeRef.Curve.GetParam(P1, tol);
            if (opt == null)
                return false;
            edgeRef.Curve.Evaluate1st(opt.Value, true, out var P2, out var D2);
            // The projected parameter must lie inside the reference edge's interval, with slack
            // 1e-10, and evaluate back to the same point within tolerance; otherwise the midpoint
            // belongs to a part of the curve outside the edge.
            if (!edgeRef.Interval.ContainsValue(opt.Value, 1e-10) || !VectorCompare.Equal(P1, P2, tol))
                return false;
            // First derivatives at matching points give the direction: for example, D1 = (1,0,0)
            // and D2 = (-1,0,0) give a dot product of -1, so sense is false, while a zero product
            // counts as the same direction.
            sense = DoubleCompare.NonNegative(D1.Dot(D2), 1e-10);
            return true;
        }
        /// <summary>
        /// Tests whether two faces share surface geometry over their UV domains and reports through
        /// sense whether their normals agree.
        /// </summary>
        private bool CompareFaces(IwFace face, IwFace faceRef, out bool sense, TextWriter tw)
        {
            sense = true;
            double tol = Tolerance.Linear;
            var sc = new SurfaceCompare();
            sc.MatchLevel = MatchLevel;
            if (tw != null) sc.Reporter = new Reporter(tw);
            sc.Tolerance = new Tolerance(tol, Tolerance.Normalized, Tolerance.AngularDegrees);
            // Surfaces are copied before trimming, so the faces' own surfaces stay untouched.
            var s1_trimmed = face.Surface.Copy();
            s1_trimmed.TrimWithDomain(face.UVDomain);
            var s2_trimmed = faceRef.Surface.Copy();
            s2_trimmed.TrimWithDomain(faceRef.UVDomain);
            if (!sc.Compare(s1_trimmed, s2_trimmed))
            {
                return false;
            }

            // Determine sense.
            var pointInFace = face.GetPointInFace();
            // Without an interior point, or if either normal cannot be computed, sense keeps its
            // default of true.
            if (pointInFace != null)
            {
                var n1 = face.Surface.GetNormalInPoint(pointInFace.Value, tol, true);
                var n2 = faceRef.Surface.GetNormalInPoint(pointInFace.Value, tol, true);
                if (n1 != null && n2 != null)
                {
                    // The normals are taken at the same parameter values on both surfaces; a
                    // negative dot product, beyond the 1e-10 slack, means the reference face
                    // points the other way.
                    sense = n1.Value.Dot(n2.Value).NonNegative(1e-10);
                }
            }
            // A surface match returns true even when sense could not be determined.
            return true;
        }
    }
}
