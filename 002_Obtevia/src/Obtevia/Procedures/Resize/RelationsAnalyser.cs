/*
 * Builds an undirected graph of relations between the planar faces of selected window or door
 * products, their opening faces and related voids, and then reads connected groups of faces back
 * out of it. Initialize runs a fixed sequence: overall extents in the opening basis, checks on the
 * outermost side faces, sorting of instance paths into frames, glass panels and linear elements, a
 * spatial tree of all faces, detection of rigid and symmetric-placement parts, and finally the
 * relation passes. Edges go in through AddGraphEdge, which shares the addedEdges set and
 * PathsToVertex, so a face pair keeps the relation type of the first pass that links it. Several
 * passes leave out parts that are keys of RigidParts. The component queries never walk
 * eOppositeSides edges.
 */
using static Obtevia.GeometryTable;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia.CalculationBasis;
using Obtevia.FloodFill;
using Obtevia.Graph;
using Obtevia.GeometryOperations;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.RecognitionUtils;
using Obtevia.Utils;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.ClashDetection;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.Procedures.Resize
{
    public partial class RelationsAnalyser
    {
        /// <summary>
        /// A box around a set of instance paths, measured in an opening basis and built by
        /// GetExtentForPaths. Width, Height and Thickness are the components of the box diagonal
        /// along AxisX, AxisY and the basis Z axis. SideFaces holds the planar faces nearest to the
        /// box sides that face ±AxisX and ±AxisY.
        /// </summary>
        public struct ExtentsInformation
        {
            public IwVector3d AxisX { get; set; }

            public IwVector3d AxisY { get; set; }

            public double Width { get; set; }

            public double Height { get; set; }

            public double Thickness { get; set; }

            /// <summary>
            /// Keyed by face path, which is the instance path plus the face's index in the
            /// transformed brep's enumeration. For each of the four in-plane directions only the
            /// faces at the smallest distance from Min (for -X and -Y) or from Max (for +X and +Y)
            /// are kept, so several coplanar faces can share one side.
            /// </summary>
            public Dictionary<FullSubentPath, Face> SideFaces { get; set; }

            public IwVector3d Min { get; set; }

            public IwVector3d Max { get; set; }

            /// <summary>
            /// Each corner is Min plus the diagonal's projections on the two axes. The thickness
            /// component is dropped, so all four corners lie in the plane through Min spanned by
            /// AxisX and AxisY. For example, Min (0,0,0), Max (2,1,0.1) and unit X and Y axes give
            /// xLength 2 and yLength 1. The corners are then (0,0,0), (0,1,0), (2,1,0) and (2,0,0),
            /// yielded as bottom-left, top-left, top-right and bottom-right.
            /// </summary>
            public readonly IEnumerable<(ECornerType, IwVector3d)> EnumerateCorners()
            {
                var normal = IwVector3d.Cross(AxisX, AxisY);
                var diagonalVector = Max - Min;

                var xLength = diagonalVector.Dot(AxisX);
                var yLength = diagonalVector.Dot(AxisY);

                var botLeft = Min;
                var topLeft = Min + AxisY * yLength;
                var topRight = Min + AxisX * xLength + AxisY * yLength;
                var botRight = Min + AxisX * xLength;

                // In IFC's right-handed x-y plane:
                // topLeft ---> topRight
                //    ^   E      |
                //    |   A      v
                // botLeft <--- botRight
                yield return (ECornerType.eBottomLeft, botLeft);
                yield return (ECornerType.eTopLeft, topLeft);
                yield return (ECornerType.eTopRight, topRight);
                yield return (ECornerType.eBottomRight, botRight);
            }
        }
        /// <summary>
        /// Filled by FindLinearProducts for instance paths that CalculateAxisInfo can describe by
        /// an axis. SideFaces are the faces the axis info reports as sides, and ProfileFaces are
        /// every other face index of the same brep, so the two sets split the brep's faces between
        /// them.
        /// </summary>
        public struct LinearElementInformation
        {
            public InstancePath Path { get; set; }

            public IwCurve Axis { get; set; }

            /// <summary>
            /// This is Axis cast to IwLine, or null when the axis is some other curve.
            /// HasNotSupportedProducts makes Initialize fail on any such element, so after a
            /// successful Initialize it is set for every entry.
            /// </summary>
            public IwLine AxialLine { get; set; }

            public HashSet<FullSubentPath> ProfileFaces { get; set; }

            public HashSet<FullSubentPath> SideFaces { get; set; }
        }
        /// <summary>
        /// Built by FindFrames. Thickness, Width and Height are copied from the overall Extents,
        /// not measured on the frame part itself.
        /// </summary>
        public struct FrameInformation
        {
            public InstancePath Path { get; set; }

            public double Thickness { get; set; }

            public double Width { get; set; }

            public double Height { get; set; }
        }
        /// <summary>
        /// Built by FindGlassProducts from the panel's own extents. Body is the brep already moved
        /// into model coordinates by its transformation. The neighbour sets and weights are filled
        /// in later by FindNeighbors.
        /// </summary>
        public struct GlassElementInformation
        {
            public InstancePath Path { get; set; }

            public double Thickness { get; set; }

            public double Width { get; set; }

            public double Height { get; set; }

            public int Rows { get; set; }

            public int Cols { get; set; }

            public Brep Body { get; set; }

            /// <summary>
            /// Indices into GlassElements in the height-descending order that FindNeighbors sorts
            /// the list into. Null for panels that FindNeighbors skips because they are in
            /// RigidParts.
            /// </summary>
            public HashSet<int> RowNeighbors { get; set; }

            public HashSet<int> ColNeighbors { get; set; }

            /// <summary>
            /// The summed thickness × width of this panel and its row neighbours, divided by this
            /// panel's thickness × height, as computed in FindNeighbors. WriteRelationsToLog prints
            /// it multiplied by 100.
            /// </summary>
            public double RowWeight { get; set; }

            public double ColWeight { get; set; }

            public Dictionary<FullSubentPath, Face> SideFaces { get; set; }

        }

        /// <summary>
        /// Flood-fill rule over faces. A face is accepted when it is not in the visited set and its
        /// normal is neither parallel nor antiparallel to axisZ, so faces looking along the Z axis
        /// stop the fill. The visited set belongs to the caller; this class only reads it.
        /// </summary>
        private class SideFacesFloodFillCondition(HashSet<Face> visitedFaces, IwVector3d axisZ) : FloodFillConditions<Face>
        {
            private readonly HashSet<Face> _visitedFaces = visitedFaces;
            private readonly IwVector3d _axisZ = axisZ;

            public override bool Acceptable(Face face)
            {
                return !_visitedFaces.Contains(face) && IsNormalAcceptable(face.GetFaceNormal());
            }

            public override IEnumerable<Face> EnumerateAdjacent(Face face)
            {
                // Neighbours are filtered on the same visited set, so faces already visited are
                // never offered again, even before Acceptable is asked about them.
                return face.EnumerateAdjacentFaces(false).Where(f => !_visitedFaces.Contains(f));
            }

            private bool IsNormalAcceptable(IwVector3d normal)
            {
                return !normal.IsBiparallel(_axisZ);
            }
        }

        /// <summary>
        /// Corner labels yielded by ExtentsInformation.EnumerateCorners.
        /// </summary>
        public enum ECornerType
        {
            eTopLeft,
            eTopRight,
            eBottomLeft,
            eBottomRight
        }

        /// <summary>
        /// Edge labels of RelationsGraph. eCoincident comes from AddCoplanarFacesRelations, and
        /// eClosestParallel from the two opening-face passes. eClosestAntiparallel comes from
        /// AddClosestAntiParallelFaceRelations, and eInterpenetration from
        /// AddClosestFacesRelations. eOppositeSides comes from the glass-panel and linear-element
        /// passes, and these edges are never crossed by the connectivity searches.
        /// </summary>
        public enum ERelationType
        {
            eCoincident,
            eClosestParallel,
            eClosestAntiparallel,
            eThickness,
            eInterpenetration,
            eMiter,
            eOppositeSides,
            eRigidConnection,
        }

        /// <summary>
        /// The overall box of the selected windows and doors. Its axes are the reference for the
        /// direction tests in the relation passes, so Initialize sets it before any classification
        /// step.
        /// </summary>
        public ExtentsInformation Extents { get; set; }

        /// <summary>
        /// A face gets a vertex only when the first edge touching it is added. Faces with no
        /// relation are therefore absent, and GetConnectivityComponent(FullSubentPath) returns null
        /// for them.
        /// </summary>
        public Dictionary<FullSubentPath, int> PathsToVertex { get; set; } = [];

        /// <summary>
        /// Vertices carry (face path, face). AddGraphEdge stores each relation as two directed
        /// edges, one each way, each with weight 1.
        /// </summary>
        public Graph<(FullSubentPath, Face?), ERelationType> RelationsGraph { get; set; }

        /// <summary>
        /// One map per recorded loop, from face path to face. Initialize drops every key of every
        /// map from the face list before the relation passes run.
        /// </summary>
        public List<Dictionary<FullSubentPath, Face>> SymmetricPlacementLoops { get; set; } = [];

        /// <summary>
        /// Instance paths owning any face of a recorded loop. Initialize removes all faces of these
        /// parts from the relation passes.
        /// </summary>
        public HashSet<InstancePath> SymmetricPlacementParts { get; set; } = [];

        public Dictionary<InstancePath, FrameInformation> Frames { get; set; } = [];

        public List<LinearElementInformation> LinearElements { get; set; } = [];

        public List<GlassElementInformation> GlassElements { get; set; } = [];

        /// <summary>
        /// Re-enumerated on every use, so each Contains call in AddSelfIntersectionRelations scans
        /// GlassElements again.
        /// </summary>
        public IEnumerable<InstancePath> GlassProducts => GlassElements.Select(ge => ge.Path);

        public HashSet<FullSubentPath> MiterFaces { get; set; } = [];

        /// <summary>
        /// Maps an instance path to a set of other instance paths, and a value may itself be a key,
        /// which FindAllowedHosts follows recursively. Several passes skip faces of key parts, and
        /// FindNeighbors gives key panels no neighbours.
        /// </summary>
        public Dictionary<InstancePath, HashSet<InstancePath>> RigidParts { get; set; } = [];

        public RelationsAnalyser() {}

        /// <summary>
        /// Returns false at the first failing step; errors may be null, in which case messages are
        /// dropped. The call order is required: FindFrames reads Extents, FindGlassProducts skips
        /// paths already in Frames, and FindLinearProducts skips both frames and glass.
        /// FindNeighbors reads RigidParts after the rigid-part detection has run. A failure of
        /// FillSpatialTree returns false without adding any error.
        /// </summary>
        public async Task<bool> Initialize(IEnumerable<QGuid> products, HashSet<FullSubentPath> openingFaces, IwBasis openingBasis,
            HashSet<QGuid> relatedVoids, Model model, ScopeFilter scopeFilter, ErrorCollection errors)
        {
            // Only products that are, or whose parent is, a window or door count toward these
            // extents.
            var extentsAndBrepsOpt = await FindExtents(model, scopeFilter, products, openingBasis);

            if (extentsAndBrepsOpt == null)
            {
                errors?.AddError(new CalculationError(QLogLevel.Error, "Failed to find extents."));
                return false;
            }

            Extents = extentsAndBrepsOpt.Value;

            // It meaningless to find other products if selected one doesn't meet requirements
            if (await HasNotSupportedFaces(Extents, errors))
            {
                // This general error follows the specific warning that HasNotSupportedFaces has
                // already added.
                errors?.AddError(new CalculationError(QLogLevel.Error, "Selected product has not supported faces."));
                return false;
            }

            Frames = await FindFrames(products, model);
            GlassElements = await FindGlassProducts(products, openingBasis, model, scopeFilter);
            LinearElements = await FindLinearProducts(products, model);

            // Any linear element whose axis isn't an IwLine makes this true and stops the run.
            if (await HasNotSupportedProducts(LinearElements, Extents, errors))
            {
                errors?.AddError(new CalculationError(QLogLevel.Error, "Some of selected products are not supported."));
                return false;
            }

            // A fresh graph and vertex map are made on every run, so vertex ids from an earlier
            // run can't mix with new ones.
            RelationsGraph = new UndirectedGraph<(FullSubentPath, Face?), ERelationType>();
            PathsToVertex = [];

            // Holds both orderings of every linked face pair and is shared by all passes below.
            // The first pass that links two faces fixes their relation type, and no later pass can
            // add a second edge between them.
            var addedEdges = new HashSet<(FullSubentPath, FullSubentPath)>();
            // The tree covers the selected products plus the related voids, and the opening faces
            // are added on top.
            var info = await FillSpatialTree(CombineProducts(products, relatedVoids), openingFaces, model, scopeFilter);

            if (info == null)
            {
                return false;
            }

            var (modelExtents, spatialTree) = info.Value;
            // Only faces on planar surfaces take part. Each item is (face path, face, surface),
            // and the same list feeds every pass.
            var faces = spatialTree.EnumerateObjects().Where(f => f.Item2.IsPlanar()).ToList();
            // Taken before symmetric-placement faces are filtered out, so AddRigidParts still sees
            // those products.
            var allProducts = faces.Select(item => item.Item1.InstancePath).ToHashSet();

            // DetectUnsupportedParts leaves out parts that are keys of RigidParts at the moment it
            // runs, so these two calls keep this order.
            await DetectRigidParts(faces, openingFaces, relatedVoids, spatialTree);
            await DetectUnsupportedParts(faces, openingFaces, relatedVoids);

            var forbiddenLoops = SymmetricPlacementLoops
                .SelectMany(l => l.Keys)
                .ToHashSet();

            // Removes faces of symmetric-placement parts and any face that belongs to a recorded
            // loop.
            faces = faces.Where(item => !SymmetricPlacementParts.Contains(item.Item1.InstancePath) && !forbiddenLoops.Contains(item.Item1)).ToList();
            
            // The passes run in this order because addedEdges lets the first link between two
            // faces win. Opening-to-opening links therefore go in first.
            AddRelationsBetweenOpeningFaces(RelationsGraph, faces, openingFaces, addedEdges);
            AddThicknessRelations(RelationsGraph, faces, modelExtents, spatialTree, addedEdges);

            AddClosestParallelFaceRelations(RelationsGraph, faces, openingFaces, relatedVoids, addedEdges);
            AddClosestOpeningParallelFaceRelations(RelationsGraph, faces, openingFaces, relatedVoids, addedEdges);
            AddClosestAntiParallelFaceRelations(RelationsGraph, faces, openingFaces, addedEdges);
            AddCoplanarFacesRelations(RelationsGraph, faces, addedEdges);
            AddSelfIntersectionRelations(RelationsGraph, faces, spatialTree, addedEdges);
            AddGlassPanelsEdges(RelationsGraph, addedEdges);
            AddLinearElementsOppositeFaces(RelationsGraph, faces, addedEdges);
            await AddRigidParts(allProducts, openingFaces, faces, addedEdges);

            // Runs last and sorts GlassElements in place by height, so the neighbour indices it
            // stores refer to the final order of the list.
            await FindNeighbors(GlassElements, openingBasis.XAxis, openingBasis.YAxis);
            return true;
        }

        /// <summary>
        /// Lazily yields one list of (face path, face) for each group of vertices reachable through
        /// any edge except eOppositeSides. Each vertex is marked before its search, and every
        /// vertex the search finds is marked after it. No found vertex starts a second search, so
        /// components are not repeated. The pooled set goes back to the pool when the enumeration
        /// ends or is disposed.
        /// </summary>
        public IEnumerable<List<(FullSubentPath, Face?)>> GetConnectivityComponents()
        {
            using var _2 = ObjectPool.CheckoutHashSet(RelationsGraph.VerticesNumber, out HashSet<int> visited);

            foreach (var vertex in RelationsGraph.EnumerateVertices())
            {
                if (!visited.Add(vertex.Key))
                {
                    continue;
                }

                // Skipping eOppositeSides keeps the opposite sides of a glass panel or linear
                // element in different components, even though the graph links them.
                var vertices = RelationsGraph.BreadthFirstSearch(vertex, edge => edge.Attribute != ERelationType.eOppositeSides).ToList();
                visited.UnionWith(vertices.Select(c => c.Key));

                yield return vertices.Select(c => c.Attribute).ToList();
            }
        }

        /// <summary>
        /// With requiredRelation set, only edges of that type are walked. eOppositeSides is still
        /// excluded, so passing that type reaches no neighbours at all.
        /// </summary>
        public List<(FullSubentPath, Face?)> GetConnectivityComponent(int vertexId, ERelationType? requiredRelation = null)
        {
            var vertex = RelationsGraph.GetVertex(vertexId);

            return RelationsGraph.BreadthFirstSearch(vertex, edge => edge.Attribute != ERelationType.eOppositeSides && (!requiredRelation.HasValue || edge.Attribute == requiredRelation.Value)).Select(c => c.Attribute).ToList();
        }

        /// <summary>
        /// Returns null when the face never received a vertex, that is, when no pass related it to
        /// another face.
        /// </summary>
        public List<(FullSubentPath, Face?)> GetConnectivityComponent(FullSubentPath fsp, ERelationType? requiredRelation = null)
        {
            if (!PathsToVertex.TryGetValue(fsp, out var vertexId))
            {
                return null;
            }

            return GetConnectivityComponent(vertexId, requiredRelation);
        }

        /// <summary>
        /// Checks +axisX, -axisX, +axisY and -axisY in that order and returns the first axis the
        /// normal matches. Minus sides return the negated axis unless distinguishAntiParallel is
        /// false. With both angles zero, a match means exactly parallel; otherwise the normal must
        /// point into the axis's half-space and its angle must lie in [minAngle, maxAngle].
        /// Example: normal (-1,0,0) with axisX (1,0,0) fails +X on the dot product and matches -X.
        /// It returns (-1,0,0), or (1,0,0) when not distinguishing. With zero angles, a normal
        /// along Z or at 45° gives null.
        /// </summary>
        public static IwVector3d? GetCorrespondingDirection(Face face, IwVector3d axisX, IwVector3d axisY,
            bool distinguishAntiParallel = true, double minAngle = 0, double maxAngle = 0)
        {
            var normal = face.GetFaceNormal();

            if (IsAcceptable(normal, axisX, minAngle, maxAngle))
            {
                return axisX;
            }
            else if (IsAcceptable(normal, -axisX, minAngle, maxAngle))
            {
                return distinguishAntiParallel ? -axisX : axisX;
            }

            if (IsAcceptable(normal, axisY, minAngle, maxAngle))
            {
                return axisY;
            }
            else if (IsAcceptable(normal, -axisY, minAngle, maxAngle))
            {
                return distinguishAntiParallel ? -axisY : axisY;
            }

            return null;
        }

        /// <summary>
        /// Runs the same test against the axes of Extents with exact parallelism, so it is only
        /// meaningful after Initialize has set Extents.
        /// </summary>
        public IwVector3d? GetCorrespondingDirection(Face face, bool distinguishAntiParallel = true)
        {
            return GetCorrespondingDirection(face, Extents.AxisX, Extents.AxisY, distinguishAntiParallel);
        }

        /// <summary>
        /// Writes a plain-text dump of the analysis, replacing any existing file at the path. It
        /// needs a completed Initialize, because Extents.SideFaces and RelationsGraph are
        /// dereferenced. Connected components are recomputed here, not cached.
        /// </summary>
        public void WriteRelationsToLog(string path)
        {
            using var stream = new StreamWriter(path);

            stream.WriteLine("External faces:");
            stream.WriteLine(string.Join(",", Extents.SideFaces.Keys));
            stream.WriteLine("");
            stream.WriteLine("Frame elements:");
            stream.WriteLine(string.Join(",", Frames));
            stream.WriteLine("");
            stream.WriteLine("Glass elements:");
            
            foreach (var glassElement in GlassElements)
            {
                stream.WriteLine($"{glassElement.Path}");
                // Panels skipped as rigid in FindNeighbors have null neighbour sets and print
                // "none".
                var rowNeighbors = glassElement.RowNeighbors.IsNullOrEmpty() ? "none" : string.Join(",", glassElement.RowNeighbors);
                var colNeighbors = glassElement.ColNeighbors.IsNullOrEmpty() ? "none" : string.Join(",", glassElement.ColNeighbors);
                // Weights are ratios, so a RowWeight of 0.75 prints as 75%.
                stream.WriteLine($"\twidth {glassElement.Width} ({glassElement.RowWeight * 100}%) Neighbors {rowNeighbors}");
                stream.WriteLine($"\theight {glassElement.Height} ({glassElement.ColWeight * 100}%) Neighbors {colNeighbors}");
            }

            stream.WriteLine("");
            stream.WriteLine("Linear elements:");
            stream.WriteLine(string.Join(",", LinearElements.Select(info => info.Path)));
            stream.WriteLine("");
            stream.WriteLine("Rigid elements:");
            stream.WriteLine(string.Join(";", RigidParts.Select(info => $"{info.Key} on {string.Join(",", info.Value)}")));
            stream.WriteLine("");
            stream.WriteLine("Symmetric placement elements:");
            stream.WriteLine(string.Join(",", SymmetricPlacementParts));
            stream.WriteLine("");
            stream.WriteLine("Relation graph:");

            foreach (var edge in RelationsGraph.EnumerateEdges())
            {
                stream.WriteLine($"{edge.Start.Attribute.Item1} - {edge.End.Attribute.Item1} ({edge.Attribute})");
            }

            stream.WriteLine();
            stream.WriteLine("Connectivity components:");

            foreach (var comp in GetConnectivityComponents())
            {
                stream.WriteLine(string.Join(", ", comp.Select(v => v.Item1)));
            }
        }

        /// <summary>
        /// Resolves each guid to its parent when one exists and keeps only windows and doors. It
        /// gathers their instance paths, aggregates included, and measures them together in the
        /// opening basis. Returns null when GetExtentForPaths finds no extents.
        /// </summary>
        private static async Task<ExtentsInformation?> FindExtents(Model model, ScopeFilter scopeFilter, IEnumerable<QGuid> guids,
            IwBasis basis)
        {
            var declarations = await model.GetDeclarationTable();
            var relations = await model.GetRelationTable();
            var allPaths = new HashSet<InstancePath>();
            var geomTable = await model.GetGeometry();

            foreach (var guid in guids)
            {
                var parent = relations.GetParent(guid, scopeFilter);
                // Selecting one part of a window therefore measures the whole window.
                var product = parent.IsValid ? parent : guid;

                if (declarations.IsWindowOrDoor(product))
                {
                    var paths = await product.CollectInstancePathsWithAggregates(geomTable, relations, scopeFilter);

                    if (paths != null)
                    {
                        allPaths.UnionWith(paths);
                    }
                }
            }

            // Loads geometry for all paths at once, before GetExtentForPaths fetches each brep.
            geomTable.Prefetch(allPaths);

            var extentsAndBrepsOpt = await GetExtentForPaths(allPaths, basis);

            if (!extentsAndBrepsOpt.HasValue)
            {
                return null;
            }

            var info = extentsAndBrepsOpt.Value;

            info.Min = info.Min.ProjectPointToPlane(info.Min, basis.ZAxis);
            info.Max = info.Max.ProjectPointToPlane(info.Max, basis.ZAxis);

            return info;
        }
        /// <summary>
        /// True means the selection is rejected. That happens when there are no side faces, or when
        /// a side face is non-planar, faces neither along AxisX nor along AxisY, or has a
        /// non-planar adjacent face. The first failing face adds one warning and ends the check.
        /// </summary>
        private static async Task<bool> HasNotSupportedFaces(ExtentsInformation extents, ErrorCollection errors)
        {
            if (extents.SideFaces.Count == 0)
            {
                errors?.AddError(new CalculationError(QLogLevel.Error, "No external faces matching main axes were found"));
                return true;
            }

            // Side faces are grouped by instance path, so each brep is loaded and transformed once
            // and its faces are fetched by index.
            foreach (var group in extents.SideFaces.Keys.GroupBy(fsp => fsp.InstancePath, fsp => fsp.SubentId.Id, (path, ids) => new { Path = path, Ids = ids.ToList() }))
            {
                var labeledBrep = await group.Path.GetBrep();

                // Faces come from the transformed clone, so their normals are in the same
                // coordinates as the extents axes.
                foreach (var face in labeledBrep.Brep.GetTransformedClone(labeledBrep.Transformation).GetFaces(group.Ids))
                {
                    if (!face.IsPlanar())
                    {
                        errors?.AddError(new CalculationError(QLogLevel.Warning, "Some of external faces are not planar."));
                        return true;
                    }

                    var normal = face.GetFaceNormal();

                    if (!normal.IsBiparallel(extents.AxisX) && !normal.IsBiparallel(extents.AxisY))
                    {
                        errors?.AddError(new CalculationError(QLogLevel.Warning, "Some of external faces are not faced towards main product's axes."));
                        return true;
                    }

                    foreach (var adjFace in face.EnumerateAdjacentFaces(false))
                    {
                        if (!adjFace.IsPlanar())
                        {
                            errors?.AddError(new CalculationError(QLogLevel.Warning, "Some of external faces have non-planar adjacent faces."));
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// For each instance path that is neither a frame nor a glass panel, a successful
        /// CalculateAxisInfo makes it a linear element. Its side faces come from the axis info, and
        /// every other face index becomes a profile face. For a six-face brep with side ids 0 to 3,
        /// faces 4 and 5 are profile faces. It runs after FindFrames and FindGlassProducts, whose
        /// results it reads.
        /// </summary>
        private async Task<List<LinearElementInformation>> FindLinearProducts(IEnumerable<QGuid> toExamine, Model model)
        {
            var linearElements = new List<LinearElementInformation>();
            var geomTable = await model.GetGeometry();

            var glassItems = GlassElements.Select(info => info.Path).ToHashSet();

            foreach (var productToExamine in toExamine)
            {
                var instancePaths = await geomTable.CollectInstancePaths(productToExamine);

                if (instancePaths == null)
                {
                    continue;
                }

                foreach (var path in instancePaths)
                {
                    if (Frames.ContainsKey(path) || glassItems.Contains(path))
                    {
                        continue;
                    }

                    var labeledBrep = await path.GetBrep();
                    var axisInfo = labeledBrep.Brep.CalculateAxisInfo(cutAxis: true);

                    if (axisInfo != null)
                    {
                        var info = new LinearElementInformation()
                        {
                            Path = path,
                            Axis = axisInfo.Axis,
                            AxialLine = axisInfo.Axis as IwLine,
                            SideFaces = axisInfo.GetSideFaceIds().Select(id => new FullSubentPath(path, new SubentId(id, SubentId.EType.Face))).ToHashSet(),
                            ProfileFaces = []
                        };

                        // Face paths are built from plain face indices, the same scheme
                        // FillSpatialTree uses for its ids. This lets
                        // AddLinearElementsOppositeFaces match tree faces against these sets.
                        for (var faceIdx = 0; faceIdx < labeledBrep.Brep.FacesCount(); faceIdx++)
                        {
                            var faceId = new FullSubentPath(path, new SubentId(faceIdx, SubentId.EType.Face));

                            if (!info.SideFaces.Contains(faceId))
                            {
                                info.ProfileFaces.Add(faceId);
                            }
                        }

                        linearElements.Add(info);
                    }
                }
            }

            return linearElements;
        }

        /// <summary>
        /// Fills RowNeighbors, ColNeighbors, RowWeight and ColWeight for each panel not in
        /// RigidParts. It awaits nothing and finishes synchronously. In each pass, neighbours are
        /// found only among later panels and only by exact size equality. Example row pass: heights
        /// 2, 1 and 1, all with width 0.5 and thickness 0.01. The first panel gets neighbours {1,
        /// 2} and a summed thickness × width of 0.015. Its RowWeight is 0.015 / 0.01 / 2 = 0.75.
        /// </summary>
        private async Task FindNeighbors(List<GlassElementInformation> glassProducts, IwVector3d axisX, IwVector3d axisY)
        {
            // The list is sorted by height, largest first. The indices stored in RowNeighbors are
            // positions in this height-sorted order. The column pass further down visits the
            // panels in width order without reordering the list, so ColNeighbors indices refer to
            // the same order.
            glassProducts.Sort((e1, e2) => e2.Height.CompareTo(e1.Height));

            // This code searches for rows
            // It get all panels with the biggest height firstly,
            // and for this values it searches for nearly space panels with
            // the same height.
            for (var i = 0; i < glassProducts.Count; i++)
            {
                // Elements are structs, so this is a copy that has to be written back into the
                // list after it is changed.
                var element = glassProducts[i];

                // Rigid panels keep null neighbour sets and zero weights.
                if (isUsingPanel(element))
                {
                    continue;
                }

                var verticalNeighbors = new HashSet<int>();
                var influentVolume = element.Thickness * element.Width;
                var width = element.Width;

                // Only later panels, which are not taller, are examined. The relation is therefore
                // one-sided: the taller panel lists the shorter one, not the reverse.
                for (var j = i + 1; j < glassProducts.Count; j++)
                {
                    var neighborElement = glassProducts[j];

                    if (isUsingPanel(neighborElement))
                    {
                        continue;
                    }

                    // double.Equals is exact, so widths that differ only by rounding are not row
                    // neighbours.
                    if (!width.Equals(neighborElement.Width))
                    {
                        // A panel must be of the same acceptable width
                        continue;
                    }

                    verticalNeighbors.Add(j);
                    influentVolume += neighborElement.Thickness * neighborElement.Width;
                }

                element.RowNeighbors = verticalNeighbors;
                element.RowWeight = influentVolume / element.Thickness / element.Height;
                glassProducts[i] = element;
            }

            // Panel indices ordered by width, largest first. The list itself stays in height
            // order, so byWidth[i] maps a width rank to a list index. OrderByDescending is stable,
            // so equal widths keep their height order.
            var byWidth = Enumerable.Range(0, glassProducts.Count).OrderByDescending(k => glassProducts[k].Width).ToList();

            // This code searches for cols
            // It get all panels with the biggest width firstly,
            // and for this values it searches for nearly space panels with 
            // the same width.
            for (var i = 0; i < glassProducts.Count; i++)
            {
                var element = glassProducts[byWidth[i]];

                if (isUsingPanel(element))
                {
                    continue;
                }

                var horizontalNeighbors = new HashSet<int>();
                var influentVolume = element.Thickness * element.Height;
                var height = element.Height;

                for (var j = i + 1; j < glassProducts.Count; j++)
                {
                    var neighborElement = glassProducts[byWidth[j]];

                    if (isUsingPanel(neighborElement))
                    {
                        continue;
                    }

                    if (!height.Equals(neighborElement.Height))
                    {
                        // A panel must be of the same acceptable height
                        continue;
                    }

                    // Stores the list index, not the width rank, so it matches the index scheme of
                    // RowNeighbors.
                    horizontalNeighbors.Add(byWidth[j]);
                    influentVolume += neighborElement.Thickness * neighborElement.Height;
                }

                element.ColNeighbors = horizontalNeighbors;
                // Example: height 1, width 0.5 and thickness 0.01, with one later same-height
                // neighbour of thickness 0.01. The sum is 0.01 + 0.01, and (0.01 + 0.01) / 0.01 /
                // 0.5 = 4.
                element.ColWeight = influentVolume / element.Thickness / element.Width;
                glassProducts[byWidth[i]] = element;
            }

            bool isUsingPanel(GlassElementInformation e)
            {
                return RigidParts.ContainsKey(e.Path);
            }
        }

        /// <summary>
        /// Resolves each product to its parent, drops duplicates, and for products belonging to a
        /// window or door measures every instance path on its own. A path that is not a frame
        /// becomes a panel when CalculateAxisInfo succeeds and either of two tests holds. Either
        /// its thickness equals the smallest one found, or its longer side is at most five times
        /// the shorter. For example, 1.2 × 0.8 (ratio 1.5) is kept whatever its thickness, while
        /// 3.0 × 0.05 (ratio 60) is kept only at the minimum thickness.
        /// </summary>
        private async Task<List<GlassElementInformation>> FindGlassProducts(IEnumerable<QGuid> toExamine,
          IwBasis basis, Model model, ScopeFilter scopeFilter)
        {
            var glassProducts = new List<GlassElementInformation>();
            var geomTable = await model.GetGeometry();
            var relations = await model.GetRelationTable();

            var foundExtents = new List<(InstancePath, ExtentsInformation)>();

            // Distinct keeps a window selected through several of its children from being examined
            // more than once.
            foreach (var productToExamine in toExamine.Select(product =>
            {
                var parent = relations.GetParent(product, scopeFilter);
                return parent.IsValid ? parent : product;
            }).Distinct())
            {
                if (await IsRelatedToWindowOrDoor(productToExamine, model, scopeFilter))
                {
                    var instancePaths = await geomTable.CollectInstancePaths(productToExamine);

                    if (instancePaths == null)
                    {
                        continue;
                    }

                    foreach (var path in instancePaths)
                    {
                        var extentsAndBrepsOpt = await GetExtentForPaths(path.ToEnumerable(), basis);

                        if (extentsAndBrepsOpt.HasValue)
                        {
                            foundExtents.Add((path, extentsAndBrepsOpt.Value));
                        }
                    }
                }
            }

            // With no extents at all, an empty list is returned.
            if (foundExtents.IsNullOrEmpty())
            {
                return glassProducts;
            }

            // The smallest thickness over every measured path, frames included.
            var minThickness = double.MaxValue;

            foreach (var (_, extent) in foundExtents)
            {
                minThickness = Math.Min(minThickness, extent.Thickness);
            }

            foreach (var (path, extent) in foundExtents)
            {
                if (Frames.ContainsKey(path))
                {
                    continue;
                }

                // glass panels have the minimal thickness or there is no big difference
                // between width and height
                var whRatio = Math.Max(extent.Width, extent.Height) / Math.Min(extent.Width, extent.Height);

                // The thickness test is exact double equality. Because the ratio test is written
                // as !(ratio > 5), a NaN ratio from a box with zero width and height also passes.
                if (extent.Thickness.Equals(minThickness) || !(whRatio > 5))
                {
                    var labeledBrep = await path.GetBrep();
                    var axisInfo = labeledBrep.Brep.CalculateAxisInfo(cutAxis: true);

                    // The axis info only decides acceptance; none of its data is stored in the
                    // panel.
                    if (axisInfo != null)
                    {
                        // Body is kept in model coordinates, matching the faces in the spatial
                        // tree.
                        var transformedBrep = labeledBrep.Brep.GetTransformedClone(labeledBrep.Transformation);

                        var info = new GlassElementInformation
                        {
                            Thickness = extent.Thickness,
                            Path = path,
                            Width = extent.Width,
                            Height = extent.Height,
                            Body = transformedBrep,
                            SideFaces = extent.SideFaces
                        };

                        glassProducts.Add(info);
                    }
                }
            }

            return glassProducts;
        }

        /// <summary>
        /// Classifies instance paths without an axis as frames when, among their planar faces, at
        /// most two have normals parallel or antiparallel to AxisX and at most two to AxisY. A path
        /// with three such faces along AxisX is not a frame. A path with none along either axis
        /// still is, because All over an empty count map is true. Every frame gets the overall
        /// Extents sizes.
        /// </summary>
        private async Task<Dictionary<InstancePath, FrameInformation>> FindFrames(IEnumerable<QGuid> toExamine, Model model)
        {
            var frames = new Dictionary<InstancePath, FrameInformation>();
            var geomTable = await model.GetGeometry();
            var counts = new Dictionary<IwVector3d, int>();

            var directions = new[] { Extents.AxisX, Extents.AxisY };

            foreach (var productToExamine in toExamine)
            {
                var instancePaths = await geomTable.CollectInstancePaths(productToExamine);

                if (instancePaths == null)
                {
                    continue;
                }

                foreach (var path in instancePaths)
                {
                    var labeledBrep = await path.GetBrep();
                    var axisInfo = labeledBrep.Brep.CalculateAxisInfo(cutAxis: true);

                    if (axisInfo == null)
                    {
                        // The count map is shared with Increment and is reset for each path.
                        counts.Clear();

                        foreach (var face in labeledBrep.Brep.GetTransformedClone(labeledBrep.Transformation).GetFaces())
                        {
                            if (!face.IsPlanar())
                            {
                                continue;
                            }

                            var normal = face.GetFaceNormal();

                            foreach (var dir in directions)
                            {
                                if (IsBiparallelAcceptable(normal, dir))
                                {
                                    Increment(dir);
                                }
                            }
                        }

                        if (counts.All(kv => kv.Value <= 2)) // 0, 1 or 2 opposite faces
                        {
                            var frameInfo = new FrameInformation
                            {
                                Path = path,
                                Thickness = Extents.Thickness,
                                Width = Extents.Width,
                                Height = Extents.Height
                            };

                            frames.Add(path, frameInfo);
                        }
                    }
                }
            }

            return frames;

            void Increment(IwVector3d dir)
            {
                counts[dir] = counts.TryGetValue(dir, out var count) ? count + 1 : 1;
            }
        }

        /// <summary>
        /// Returns the index of the loop whose bounding box contains the boxes chosen before it.
        /// The first loop that has a box becomes the candidate, and a later loop replaces it only
        /// when its box contains the candidate's box. For boxes A, then B enclosing A, then C
        /// inside B, the result is B's index. Returns -1 when no loop has a box.
        /// </summary>
        private static int FindOuterLoopIndex(List<HashSet<Face>> loops)
        {
            int result = -1;
            IwExtent3d? maxExtents = null;

            for (var loopIdx = 0; loopIdx < loops.Count; loopIdx++)
            {
                var builder = new IwExtent3dBuilder();

                foreach (var face in loops[loopIdx])
                {
                    var extents = face.CalculateBoundingBox();
                    builder.AddExtent(in extents);
                }

                var loopExtents = builder.ToExtent();
                if (loopExtents == null)
                {
                    continue;
                }

                if (maxExtents != null)
                {
                    if (!maxExtents.Value.IsContainedBy(loopExtents.Value))
                    {
                        continue;
                    }
                }

                maxExtents = loopExtents;
                result = loopIdx;
            }

            return result;
        }

        /// <summary>
        /// A planar face yields its single normal. A curved face yields normals at points sampled
        /// along its edges, skipping points where no normal is found, so it may yield nothing.
        /// </summary>
        private static IEnumerable<IwVector3d> EnumerateSampleNormals(Face face)
        {
            if (face.IsPlanar())
            {
                yield return face.GetFaceNormal();
            }
            else
            {
                foreach (var (point, _) in face.SampleEdges())
                {
                    var normal = face.GetFaceNormalInPoint(point, face.GetTolerance());

                    if (normal != null)
                    {
                        yield return normal.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Projects the normal onto the plane perpendicular to axisZ and accepts it when the
        /// projection is parallel or antiparallel to axisX or axisY. With isZeroAcceptable set, a
        /// normal along axisZ, whose projection is zero, also passes. With unit X and Y axes,
        /// (1,1,0) fails.
        /// </summary>
        private static bool IsNormalAcceptable(IwVector3d normal, IwVector3d axisX, IwVector3d axisY, IwVector3d axisZ, bool isZeroAcceptable)
        {
            var projNormal = normal.ProjectOnPlane(axisZ);

            if (!isZeroAcceptable || !projNormal.IsZeroVector())
            {
                if (!projNormal.IsBiparallel(axisX) && !projNormal.IsBiparallel(axisY))
                {
                    return false;
                }
            }


            return true;
        }

        /// <summary>
        /// Every face of the loop must have acceptable sample normals. A curved face that fails
        /// rejects the loop. A planar face that fails is tolerated only when exactly two of its
        /// planar neighbours have acceptable normals and those two face opposite ways once
        /// projected onto the plane perpendicular to axisZ. Curved faces may have normals along
        /// axisZ; planar ones may not. A face with no sample normals passes.
        /// </summary>
        private static bool IsLoopAcceptable(IEnumerable<Face> loop, IwVector3d axisX, IwVector3d axisY, IwVector3d axisZ)
        {
            foreach (var face in loop)
            {
                // Planarity of any adjacent face isn't checked:
                // they only obstruct the view and have no meaning for the use case

                if (!EnumerateSampleNormals(face).All(n => IsNormalAcceptable(n, axisX, axisY, axisZ, !face.IsPlanar())))
                {
                    if (!face.IsPlanar())
                    {
                        // Any line of sight must not be obstructed by faces,
                        // which aren't satisfy acceptance criteria.
                        // Note: found loop will be ignored in this case.

                        return false;
                    }

                    // Collects the planar neighbours of the failing face whose normals pass the
                    // strict test. The set's order is unspecified, but the antiparallel check is
                    // symmetric, so which neighbour comes first doesn't matter.
                    var parBrep = new HashSet<Face>();
                    foreach (var planar in face.EnumerateAdjacentFaces(false))
                    {
                        if (planar.IsPlanar())
                        {
                            if (!EnumerateSampleNormals(planar).Any(n => !IsNormalAcceptable(n, axisX, axisY, axisZ, false)))
                            {
                                parBrep.Add(planar);
                            }
                        }
                    }

                    // Only one frame (opposite to adjacent) is acceptable;
                    // some panels (<frame><panel><...><panel><frame>)
                    // are ignored (otherwise extents will be infinity)
                    if (parBrep.Count != 2 || !ParallelPlees(parBrep.ElementAt(0), parBrep.ElementAt(1)))
                    {
                        return false;
                    }
                }

                // Compares the two neighbours' normals after dropping their axisZ components; the
                // two must be antiparallel.
                bool ParallelPlees(Face f1, Face f2)
                {
                    var n1 = f1.GetFaceNormal().ProjectOnPlane(axisZ);
                    var n2 = f2.GetFaceNormal().ProjectOnPlane(axisZ);

                    return n1.IsAntiparallel(n2);
                }
            }

            return true;
        }

        /// <summary>
        /// Examines each face of a part that is not in RigidParts, owns no opening face and is not
        /// a related void. It takes the face's loops of adjacent faces, and needs at least two
        /// loops that have extents. Those loops are visited from the largest box perimeter down.
        /// For every loop that IsLoopAcceptable passes, each other loop made only of frame
        /// candidates is recorded in SymmetricPlacementLoops, and its parts in
        /// SymmetricPlacementParts. The same loop can be recorded again from another face or
        /// another accepted loop.
        /// </summary>
        private async Task DetectUnsupportedParts(List<(FullSubentPath, Face, IwSurface)> allFaces,
            HashSet<FullSubentPath> openingFaces, HashSet<QGuid> relatedVoids)
        {
            // Maps each examined face back to its path. Only the planar faces passed in are
            // present.
            var loopFaceToPath = allFaces.ToDictionary(item => item.Item2, item => item.Item1);
            // Parts that are never examined: keys of RigidParts and every part that owns an
            // opening face.
            var forbidden = new HashSet<InstancePath>(RigidParts.Keys);

            forbidden.UnionWith(openingFaces.Select(fsp => fsp.InstancePath));

            foreach (var (fsp, face, _) in allFaces)
            {
                // Related voids are recognised by their product, whatever path their body has.
                if (forbidden.Contains(fsp.InstancePath) || (relatedVoids != null && relatedVoids.Contains(fsp.ProductGuid)))
                {
                    continue;
                }

                var loops = GetAdjacentFaceLoops(face, filterNonPlanar: false);

                if (loops.Count < 2)
                {
                    continue;
                }

                // Loops with no extents are dropped, but the original loop index is kept as the
                // key, so loops[loopId] still finds the right loop.
                var loopIndices = loops.Select((loop, id) => new { Indice = id, Extents = CalculateLoopExtents(loop) })
                                       .Where(info => info.Extents != null)
                                       .ToDictionary(info => info.Indice, info => info.Extents.Value);

                if (loopIndices.Count < 2)
                {
                    continue;
                }

                // Faces with the biggest extents first
                var sortedLoopIndices = loopIndices.OrderByDescending(kv => BoxPerimeter(kv.Value))
                                                   .Select(kv => kv.Key).ToList();

                foreach (var loopId in sortedLoopIndices)
                {
                    var loop = loops[loopId];

                    // The plane normal passed in is the cross product of the two extents axes.
                    if (!IsLoopAcceptable(loop, Extents.AxisX, Extents.AxisY, IwVector3d.Cross(Extents.AxisX, Extents.AxisY)))
                    {
                        continue;
                    }

                    // Another loop qualifies only when IsFrameCandidate holds for all of its
                    // faces.
                    var otherLoops = sortedLoopIndices.Where(id => id != loopId)
                                                      .Select(id => loops[id])
                                                      .Where(l => l.All(IsFrameCandidate))
                                                      .ToList();

                    foreach (var otherLoop in otherLoops)
                    {
                        // Faces outside the examined set (non-planar ones) have no path and are
                        // left out of the loop.
                        SymmetricPlacementLoops.Add(otherLoop
                            .Where(f => loopFaceToPath.ContainsKey(f))
                            .Select(f => (fsp: loopFaceToPath[f], f))
                            .ToDictionary(item => item.fsp, item => item.f));

                        foreach (var loopFace in otherLoop)
                        {
                            // Faces missing from the map, or with an empty path, mark no part.
                            if (loopFaceToPath.TryGetValue(loopFace, out var loopFsp) && !loopFsp.IsEmpty())
                            {
                                SymmetricPlacementParts.Add(loopFsp.InstancePath);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For every planar opening face, finds the nearest other planar opening face whose normal
        /// points the same way and links the two with eClosestParallel. The distance is measured
        /// from the original plane's point to the candidate plane. On a tie the first candidate is
        /// kept. Opposite sides of the opening are not paired here, because their normals are
        /// antiparallel.
        /// </summary>
        private void AddRelationsBetweenOpeningFaces(Graph<(FullSubentPath, Face?), ERelationType> relationsGraph, List<(FullSubentPath, Face, IwSurface)> faces, HashSet<FullSubentPath> openingFaces, HashSet<(FullSubentPath, FullSubentPath)> addedEdges)
        {
            if (openingFaces.IsNullOrEmpty()) return;

            for (var originalIdx = 0; originalIdx < faces.Count; originalIdx++)
            {
                var (originalPath, originalFace, originalSurface) = faces[originalIdx];

                if (openingFaces.Contains(originalPath) && originalSurface is IwPlane originalPlane)
                {
                    FullSubentPath? closestPath = null;
                    Face? closestFace = null;
                    var closestDistance = double.MaxValue;

                    for (var pairIdx = 0; pairIdx < faces.Count; pairIdx++)
                    {
                        var (pairPath, pairFace, pairSurface) = faces[pairIdx];
                        if (!originalPath.Equals(pairPath) && openingFaces.Contains(pairPath) && pairSurface is IwPlane pairPlane)
                        {
                            if (!OblaVio.MathUtilities.VectorCompare.IsParallel(originalFace.GetFaceNormal(), pairFace.GetFaceNormal()))
                            {
                                continue;
                            }

                            var distance = pairPlane.DistanceToPoint(originalPlane.Point, true, true);

                            if (distance < closestDistance)
                            {
                                closestPath = pairPath;
                                closestFace = pairFace;
                                closestDistance = distance;
                            }
                        }
                    }

                    if (closestFace.HasValue && closestPath != null)
                    {
                        AddGraphEdge(relationsGraph, originalPath, originalFace, closestPath.Value, closestFace.Value, ERelationType.eClosestParallel, addedEdges);
                    }
                }
            }
        }

        /// <summary>
        /// For every planar opening face that faces ±AxisX or ±AxisY, finds the nearest planar face
        /// with an antiparallel normal and links the two with eClosestParallel. The candidate must
        /// not be an opening face, a part in RigidParts or a related void. On equal distance the
        /// later candidate replaces the earlier one.
        /// </summary>
        private void AddClosestOpeningParallelFaceRelations(Graph<(FullSubentPath, Face?), ERelationType> relationsGraph, List<(FullSubentPath, Face, IwSurface)> faces, HashSet<FullSubentPath> openingFaces, HashSet<QGuid> relatedVoids,
            HashSet<(FullSubentPath, FullSubentPath)> addedEdges)
        {
            if (openingFaces.IsNullOrEmpty()) return;

            for (var originalIdx = 0; originalIdx < faces.Count; originalIdx++)
            {
                var (originalPath, originalFace, originalSurface) = faces[originalIdx];

                if (openingFaces.Contains(originalPath) && originalSurface is IwPlane originalPlane)
                {
                    var fn = originalFace.GetFaceNormal();

                    // Opening faces facing neither extents axis start no search.
                    if (!(fn.IsBiparallel(Extents.AxisX) || fn.IsBiparallel(Extents.AxisY)))
                    {
                        continue;
                    }
                    FullSubentPath? closestPath = null;
                    Face? closestFace = null;
                    var closestDistance = double.MaxValue;

                    for (var pairIdx = 0; pairIdx < faces.Count; pairIdx++)
                    {
                        var (pairPath, pairFace, pairSurface) = faces[pairIdx];
                        if (!originalPath.Equals(pairPath) && pairSurface is IwPlane pairPlane
                            && !openingFaces.Contains(pairPath) && !RigidParts.ContainsKey(pairPath.InstancePath))
                        {
                            // Faces of related-void products are never chosen as the pair.
                            if (!relatedVoids.IsNullOrEmpty() && relatedVoids.Contains(pairPath.ProductGuid))
                            {
                                continue;
                            }

                            if (originalFace.GetFaceNormal().IsAntiparallel(pairFace.GetFaceNormal()))
                            {
                                var distance = pairPlane.DistanceToPoint(originalPlane.Point, true, true);

                                if (distance < closestDistance || distance.Equal(closestDistance))
                                {
                                    closestPath = pairPath;
                                    closestFace = pairFace;
                                    closestDistance = distance;
                                }
                            }
                        }
                    }

                    if (closestFace.HasValue && closestPath != null)
                    {
                        AddGraphEdge(relationsGraph, originalPath, originalFace, closestPath.Value, closestFace.Value, ERelationType.eClosestParallel, addedEdges);
                    }
                }
            }
        }

        /// <summary>
        /// For each planar face that faces ±AxisX or ±AxisY and is not in RigidParts, looks for the
        /// nearest planar face on the same axis, parallel or antiparallel. Candidates must not be
        /// in RigidParts and must not be opening faces. Opening faces can start a search but are
        /// never its pair. An edge is added only when the nearest face is antiparallel, and on a
        /// distance tie an antiparallel candidate wins. Example: a +X face with a -X face 0.5 away
        /// and a +X face 0.3 away gets no edge. With both 0.3 away, the -X face is linked.
        /// </summary>
        private void AddClosestAntiParallelFaceRelations(Graph<(FullSubentPath, Face?), ERelationType> relationsGraph, List<(FullSubentPath, Face, IwSurface)> faces, HashSet<FullSubentPath> openingFaces, HashSet<(FullSubentPath, FullSubentPath)> addedEdges)
        {
            for (var originalIdx = 0; originalIdx < faces.Count; originalIdx++)
            {
                var (originalPath, originalFace, originalSurface) = faces[originalIdx];

                if (originalSurface is IwPlane originalPlane)
                {
                    var originalDirection = GetCorrespondingDirection(originalFace, Extents.AxisX, Extents.AxisY);

                    if (originalDirection != null && !RigidParts.ContainsKey(originalPath.InstancePath))
                    {
                        FullSubentPath? closestPath = null;
                        Face? closestFace = null;
                        IwVector3d? closestDirection = null;
                        var closestDistance = double.MaxValue;

                        for (var pairIdx = 0; pairIdx < faces.Count; pairIdx++)
                        {
                            var (pairPath, pairFace, pairSurface) = faces[pairIdx];

                            if (!originalPath.Equals(pairPath) && !RigidParts.ContainsKey(pairPath.InstancePath))
                            {
                                if (openingFaces.IsNullOrEmpty() || !openingFaces.Contains(pairPath))
                                {
                                    if (pairSurface is IwPlane pairPlane)
                                    {
                                        var pairDirection = GetCorrespondingDirection(pairFace, Extents.AxisX, Extents.AxisY);

                                        if (pairDirection != null)
                                        {
                                            var isParallel = originalDirection.Value.IsParallel(pairDirection.Value);
                                            var isAntiParallel = originalDirection.Value.IsAntiparallel(pairDirection.Value);

                                            if (isParallel || isAntiParallel)
                                            {
                                                var distance = pairPlane.DistanceToPoint(originalPlane.Point, true, true);

                                                if (distance < closestDistance || (distance.Equal(closestDistance) && isAntiParallel))
                                                {
                                                    closestPath = pairPath;
                                                    closestFace = pairFace;
                                                    closestDistance = distance;
                                                    closestDirection = pairDirection;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The edge is added only when the closest face found points the opposite
                        // way.
                        if (closestFace.HasValue && closestPath != null && closestDirection.HasValue
                            && originalDirection.Value.IsAntiparallel(closestDirection.Value))
                        {
                            AddGraphEdge(relationsGraph, originalPath, originalFace, closestPath.Value, closestFace.Value, ERelationType.eClosestAntiparallel, addedEdges);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each planar face of firstGroup that faces ±AxisX or ±AxisY, finds the nearest planar
        /// face of secondGroup on the same axis, either side. For each signed direction, only the
        /// pair with the smallest distance over the whole group survives. At most four
        /// eInterpenetration edges are added, one each for ±AxisX and ±AxisY. On a tie the pair
        /// found first is kept.
        /// </summary>
        private void AddClosestFacesRelations(Graph<(FullSubentPath, Face?), ERelationType> relationsGraph, List<(FullSubentPath, Face, IwSurface)> firstGroup, List<(FullSubentPath, Face, IwSurface)> secondGroup, HashSet<(FullSubentPath, FullSubentPath)> addedEdges)
        {
            var corrIdxPairs = new Dictionary<IwVector3d, (FullSubentPath, Face, FullSubentPath, Face, double)>();

            foreach (var (firstPath, firstFace, firstSurface) in firstGroup)
            {
                if (firstSurface is IwPlane firstPlane)
                {
                    var firstDirection = GetCorrespondingDirection(firstFace, Extents.AxisX, Extents.AxisY);

                    if (firstDirection != null)
                    {
                        FullSubentPath? closestPath = null;
                        Face? closestFace = null;
                        var closestDistance = double.MaxValue;

                        foreach (var (secondPath, secondFace, secondSurface) in secondGroup)
                        {
                            if (!firstPath.Equals(secondPath))
                            {
                                if (secondSurface is IwPlane secondPlane)
                                {
                                    var secondDirection = GetCorrespondingDirection(secondFace, Extents.AxisX, Extents.AxisY);

                                    if (secondDirection != null)
                                    {
                                        if (firstDirection.Value.IsBiparallel(secondDirection.Value))
                                        {
                                            var distance = secondPlane.DistanceToPoint(firstPlane.Point, true, true);

                                            if (distance < closestDistance)
                                            {
                                                closestPath = secondPath;
                                                closestFace = secondFace;
                                                closestDistance = distance;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (closestPath != null && closestFace.HasValue)
                        {
                            var closestDirection = GetCorrespondingDirection(closestFace.Value, Extents.AxisX, Extents.AxisY);

                            if (closestDirection != null && firstDirection.Value.IsBiparallel(closestDirection.Value))
                            {
                                if (!corrIdxPairs.TryGetValue(firstDirection.Value, out var prevValue))
                                {
                                    // New direction in map
                                    corrIdxPairs[firstDirection.Value] = (firstPath, firstFace, closestPath.Value, closestFace.Value, closestDistance);
                                }
                                else if (prevValue.Item5 > closestDistance)
                                {
                                    // New min distance for some direction
                                    corrIdxPairs[firstDirection.Value] = (firstPath, firstFace, closestPath.Value, closestFace.Value, closestDistance);
                                }
                            }
                        }
                    }
                }
            }

            // One edge is added per signed direction that found a pair.
            foreach (var (_, (firstPath, firstFace, closestPath, closestFace, _)) in corrIdxPairs)
            {
                AddGraphEdge(relationsGraph, firstPath, firstFace, closestPath, closestFace, ERelationType.eInterpenetration, addedEdges);
            }
        }

        /// <summary>
        /// Links planar faces not in RigidParts that lie on the same plane: biparallel normals and
        /// zero plane distance within the original face's tolerance. Faces facing AxisX or AxisY
        /// are linked at once. Faces in other orientations are linked only when a sample point of
        /// one face, cast along the normal, hits the other face. A face taken as a pair is marked
        /// used and never starts or joins another search. Coplanar faces 0, 3 and 7 therefore give
        /// only the edges 0–3 and 0–7.
        /// </summary>
        private void AddCoplanarFacesRelations(Graph<(FullSubentPath, Face?), ERelationType> relationsGraph, List<(FullSubentPath, Face, IwSurface)> faces, HashSet<(FullSubentPath, FullSubentPath)> addedEdges)
        {
            // For each sample, intersects the line through it along dir with the surface. It
            // returns true as soon as an intersection lies on the face, and an empty sample set
            // counts as a hit.
            bool HasHit(IEnumerable<IwVector3d> samplePoints, Face face, IwSurface surface, IwVector3d dir, double tol)
            {
                var hasAnySample = false;

                foreach (var sample in samplePoints)
                {
                    hasAnySample = true;

                    foreach (var point in surface.IntersectWithLine(sample, dir, tol))
                    {
                        if (face.IsPointOnFace(point, true, tol))
                        {
                            return true;
                        }
                    }
                }

                // Without any sample the face is treated as hit
                return !hasAnySample;
            }

            var usedIndices = new HashSet<int>();

            for (var originalIdx = 0; originalIdx < faces.Count; originalIdx++)
            {
                var (originalPath, originalFace, originalSurface) = faces[originalIdx];

                if (RigidParts.ContainsKey(originalPath.InstancePath))
                {
                    continue;
                }

                // The Add both checks and marks: a face already used as a pair is skipped, and
                // this face is marked before its own search.
                if (originalSurface is IwPlane originalPlane && usedIndices.Add(originalIdx))
                {
                    // Computed once per original face and reused in every pair test.
                    var originalSamplePoints = originalFace.GetSamplePoints(originalSurface, 15).ToList();
                    var originalTol = originalFace.GetTolerance();

                    for (var pairIdx = originalIdx + 1; pairIdx < faces.Count; pairIdx++)
                    {
                        if (!usedIndices.Contains(pairIdx))
                        {
                            var (pairPath, pairFace, pairSurface) = faces[pairIdx];

                            if (RigidParts.ContainsKey(pairPath.InstancePath))
                            {
                                continue;
                            }

                            if (pairSurface is IwPlane pairPlane && OblaVio.MathUtilities.VectorCompare.IsBiparallel(originalPlane.Normal, pairPlane.Normal) && pairPlane.DistanceToPoint(originalPlane.Point, true, true).Zero(originalFace.GetTolerance())) // pair planes belong to the same plane
                            {
                                var pairTol = pairFace.GetTolerance();

                                // The pair is rejected only when its normal faces neither axis and
                                // neither face's samples hit the other face.
                                if (!OblaVio.MathUtilities.VectorCompare.IsBiparallel(pairPlane.Normal, Extents.AxisX) && !OblaVio.MathUtilities.VectorCompare.IsBiparallel(pairPlane.Normal, Extents.AxisY)
                                    && !HasHit(originalSamplePoints, pairFace, pairSurface, pairPlane.Normal, pairTol) 
                                    && !HasHit(pairFace.GetSamplePoints(pairSurface, 15), originalFace, originalSurface, originalPlane.Normal, originalTol))
                                {
                                    continue;
                                }
                                
                                usedIndices.Add(pairIdx);
                                AddGraphEdge(relationsGraph, originalPath, originalFace, pairPath, pairFace, ERelationType.eCoincident, addedEdges);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds relations between glass panels and the products that interpenetrate them
        /// </summary>
        private void AddSelfIntersectionRelations(Graph<(FullSubentPath, Face?), ERelationType> relationsGraph, List<(FullSubentPath, Face, IwSurface)> faces, IwTree<(FullSubentPath, Face, IwSurface)> spatialTree, HashSet<(FullSubentPath, FullSubentPath)> addedEdges)
        {
            // Holds both orderings of each (panel, product) pair. Two overlapping glass panels are
            // therefore clashed only once, whichever is met first.
            var handled = new HashSet<(InstancePath, InstancePath)>();
            var pathToFaces = faces.GroupBy(item => item.Item1.InstancePath, item => item, (path, l) => 
              new { Path = path, Faces = l.ToList() });

            foreach (var glassPanelGroup in pathToFaces)
            {
                if (!GlassProducts.Contains(glassPanelGroup.Path))
                {
                    continue;
                }

                if (glassPanelGroup.Faces.Count == 0)
                {
                    continue;
                }

                // The brep is taken from the first face, and the bounding box of that whole brep
                // selects the candidates from the tree.
                var (_, face, _) = glassPanelGroup.Faces.First();
                var brep = face.Brep;

                var extentsOption = brep.CalculateBoundingBox();

                if (extentsOption == null)
                {
                    continue;
                }

                // Candidates come from the full spatial tree, so they include curved faces,
                // opening faces and faces removed from the relation passes.
                // AddClosestFacesRelations ignores the non-planar ones.
                foreach (var group in spatialTree.EnumerateObjectsInBox(extentsOption.Value).GroupBy(item => item.Item1.InstancePath,
                    item => item, (path, l) => new { Path = path, Faces = l.ToList() }))
                {
                    // Skips the panel itself and products in RigidParts.
                    if (glassPanelGroup.Path.Equals(group.Path) || RigidParts.ContainsKey(group.Path))
                    {
                        continue;
                    }

                    if (group.Faces.Count == 0)
                    {
                        continue;
                    }

                    if (!handled.Add((glassPanelGroup.Path, group.Path)) || !handled.Add((group.Path, glassPanelGroup.Path)))
                    {
                        // Already checked pair
                        continue;
                    }

                    (_, face, _) = group.Faces.First();
                    var possibleInterpenetratedBrep = face.Brep;

                    var options = new ClashOptions(ClashMode.Regular);

                    // A regular clash of the two breps; any common point counts as
                    // interpenetration.
                    var clashInfo = brep.Clash(possibleInterpenetratedBrep, options);

                    if (clashInfo.HaveCommonPoints())
                    {
                        // The other product's faces are the first group, so they start the
                        // searches and the panel's faces are the candidates.
                        AddClosestFacesRelations(relationsGraph, group.Faces, glassPanelGroup.Faces, addedEdges);
                    }
                }
            }
        }

        /// <summary>
        /// For each glass panel, links every pair of its planar side faces with antiparallel
        /// normals with eOppositeSides, which pairs the two X sides and the two Y sides. Each pair
        /// is met twice, and AddGraphEdge ignores the second time. Vertices are created here even
        /// for faces missing from the filtered face list.
        /// </summary>
        private void AddGlassPanelsEdges(Graph<(FullSubentPath, Face?), ERelationType> relationsGraph, HashSet<(FullSubentPath, FullSubentPath)> addedEdges)
        {
            foreach (var info in GlassElements)
            {
                foreach (var (path, face) in info.SideFaces)
                {
                    if (face.IsPlanar())
                    {
                        var normal = face.GetFaceNormal();

                        foreach (var (outerPath, outerFace) in info.SideFaces)
                        {
                            if (!path.Equals(outerPath) && outerFace.IsPlanar() && normal.IsAntiparallel(outerFace.GetFaceNormal()))
                            {
                                AddGraphEdge(relationsGraph, path, face, outerPath, outerFace, ERelationType.eOppositeSides, addedEdges);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Takes each planar side or profile face of a linear element that lies within 20° of
        /// ±AxisX or ±AxisY. It links that face with eOppositeSides to every later face of the same
        /// instance path whose direction points the other way. Example: faces tilted 10° from +X
        /// and from -X get directions +X and -X, a dot product of -1, and are linked. A +X face and
        /// a +Y face have a dot product of 0 and are not linked.
        /// </summary>
        private void AddLinearElementsOppositeFaces(Graph<(FullSubentPath, Face?), ERelationType> relationsGraph, List<(FullSubentPath, Face, IwSurface)> faces, HashSet<(FullSubentPath, FullSubentPath)> addedEdges)
        {
            var sideFaces = LinearElements.SelectMany(le => le.SideFaces).ToHashSet();
            var profileFaces = LinearElements.SelectMany(le => le.ProfileFaces).ToHashSet();

            for (var mainIdx = 0; mainIdx < faces.Count; mainIdx++)
            {
                var (mainPath, mainFace, _) = faces[mainIdx];

                if (!sideFaces.Contains(mainPath) && !profileFaces.Contains(mainPath))
                {
                    continue;
                }

                if (!mainFace.IsPlanar())
                {
                    continue;
                }

                var direction = GetCorrespondingDirection(mainFace, Extents.AxisX, Extents.AxisY, true, -20, 20);

                if (direction == null)
                {
                    continue;
                }

                for (var pairIdx = mainIdx + 1; pairIdx < faces.Count; pairIdx++)
                {
                    var (pairPath, pairFace, _) = faces[pairIdx];

                    // Both faces share one instance path, so this check also keeps rigid originals
                    // from being linked.
                    if (RigidParts.ContainsKey(pairPath.InstancePath))
                    {
                        continue;
                    }

                    if (mainPath.InstancePath != pairPath.InstancePath)
                    {
                        continue;
                    }

                    var pairDirection = GetCorrespondingDirection(pairFace, Extents.AxisX, Extents.AxisY, true, -20, 20);

                    if (pairDirection == null)
                    {
                        continue;
                    }

                    if (!pairDirection.Value.Dot(direction.Value).NonNegative(0.0001))
                    {
                        AddGraphEdge(relationsGraph, mainPath, mainFace, pairPath, pairFace, ERelationType.eOppositeSides, addedEdges);
                    }
                }
            }
        }

        /// <summary>
        /// Collects into hosts the instance paths reached from part through RigidParts that are not
        /// keys themselves, following keys recursively. For A→{B, C} and B→{D}, hosts gains C and
        /// D. A part that is not a key leaves hosts unchanged.
        /// </summary>
        private void FindAllowedHosts(InstancePath part, HashSet<InstancePath> hosts)
        {
            if (!RigidParts.TryGetValue(part, out var set))
            {
                return;
            }

            foreach (var ins in set)
            {
                if (!RigidParts.ContainsKey(ins))
                {
                    // Really solid
                    hosts.Add(ins);
                }
                else
                {
                    // A collection
                    FindAllowedHosts(ins, hosts);
                }
            }
        }

        /// <summary>
        /// Returns early when the pair, in either order, was linked before. Both orderings are
        /// added together, so a path paired with itself is also rejected. Each face gets a vertex
        /// on first use and keeps the face given at that time. The relation is stored as two
        /// directed edges.
        /// </summary>
        private void AddGraphEdge(Graph<(FullSubentPath, Face?), ERelationType> relationsGraph,
            FullSubentPath path1, Face? f1, FullSubentPath path2, Face? f2, ERelationType relationType, HashSet<(FullSubentPath, FullSubentPath)> addedEdges)
        {
            if (!addedEdges.Add((path1, path2)) || !addedEdges.Add((path2, path1)))
            {
                return;
            }

            if (!PathsToVertex.TryGetValue(path1, out var vertex1))
            {
                vertex1 = relationsGraph.AddVertex((path1, f1)).GetValueOrDefault();
                PathsToVertex[path1] = vertex1;
            }

            if (!PathsToVertex.TryGetValue(path2, out var vertex2))
            {
                vertex2 = relationsGraph.AddVertex((path2, f2)).GetValueOrDefault();
                PathsToVertex[path2] = vertex2;
            }

            relationsGraph.AddEdge(vertex1, vertex2, 1.0, relationType);
            relationsGraph.AddEdge(vertex2, vertex1, 1.0, relationType);
        }

        /// <summary>
        /// Visits every planar face of every path whose normal is perpendicular to the basis Z axis
        /// and lies along ±XAxis or ±YAxis. Faces facing -X or -Y are measured against minPoint,
        /// and those facing +X or +Y against maxPoint. AddBorderFace keeps only the faces at the
        /// smallest distance for each direction. The map has at most four entries, and face ids are
        /// positions in the enumeration of the transformed brep.
        /// </summary>
        private static async Task<Dictionary<IwVector3d, BorderFaces>> FindBorderFaces(IEnumerable<InstancePath> breps, IwVector3d minPoint, IwVector3d maxPoint, IwBasis basis)
        {
            var borderFaceMap = new Dictionary<IwVector3d, BorderFaces>();

            foreach (var curPath in breps)
            {
                var labeledBrep = await curPath.GetBrep();

                var faces = labeledBrep.Brep.GetTransformedClone(labeledBrep.Transformation).EnumerateFaces();
                var idx = -1;

                foreach (var face in faces)
                {
                    idx++;

                    if (!face.IsPlanar())
                    {
                        continue;
                    }

                    var normal = face.GetFaceNormal();

                    // Product are composed from two different
                    // group of aggregates - windows and frame
                    // Window: a glass panel, alluminium parts
                    // (like a handle, a grip strips) aggregates
                    // Frame: aggregates that contains by full body extents

                    if (normal.Dot(basis.ZAxis).Zero())
                    {
                        // Only faces exactly along one of the in-plane axes are border candidates;
                        // the checks below choose which of the four sides they belong to.
                        if (normal.IsBiparallel(basis.XAxis) || normal.IsBiparallel(basis.YAxis))
                        {
                            if (normal.IsParallel(-basis.XAxis))
                            {
                                AddBorderFace(minPoint, -basis.XAxis, curPath, face, idx, ref borderFaceMap);
                            }
                            else if (normal.IsParallel(-basis.YAxis))
                            {
                                AddBorderFace(minPoint, -basis.YAxis, curPath, face, idx, ref borderFaceMap);
                            }
                            else if (normal.IsParallel(basis.XAxis))
                            {
                                AddBorderFace(maxPoint, basis.XAxis, curPath, face, idx, ref borderFaceMap);
                            }
                            else if (normal.IsParallel(basis.YAxis))
                            {
                                AddBorderFace(maxPoint, basis.YAxis, curPath, face, idx, ref borderFaceMap);
                            }
                        }
                    }
                }
            }

            return borderFaceMap;
        }

        /// <summary>
        /// The smallest distance found so far for one direction, together with every face at
        /// exactly that distance.
        /// </summary>
        private struct BorderFaces
        {
            public BorderFaces(double distance, IEnumerable<(FullSubentPath, Face)> faces)
            {
                Distance = distance;
                Faces = faces.ToList();
            }

            public double Distance { get; set; }

            public List<(FullSubentPath, Face)> Faces { get; set; }
        }

        /// <summary>
        /// Measures the paths in the basis. Width, Height and Thickness are the diagonal of the
        /// extents projected on XAxis, YAxis and ZAxis; in an axis-aligned basis, diagonal (1.2,
        /// 2.1, 0.07) gives 1.2, 2.1 and 0.07. SideFaces collects the faces of every direction that
        /// FindBorderFaces returns. Returns null when no extents are found.
        /// </summary>
        private static async Task<ExtentsInformation?> GetExtentForPaths(IEnumerable<InstancePath> paths, IwBasis basis)
        {
            var info = new ExtentsInformation
            {
                AxisX = basis.XAxis,
                AxisY = basis.YAxis,
                SideFaces = []
            };

            var extentsOption = await RecognitionUtilities.GetExtentsForPaths(paths, basis);

            if (extentsOption == null)
            {
                return null;
            }

            var extents = extentsOption.Value;
            var diagonal = extents.DiagonalVector;

            info.Width = diagonal.Dot(basis.XAxis);
            info.Height = diagonal.Dot(basis.YAxis);
            info.Thickness = diagonal.Dot(basis.ZAxis);

            info.Min = extents.Min;
            info.Max = extents.Max;

            var borderFaces = await FindBorderFaces(paths, extents.Min, extents.Max, basis);

            foreach (var (_, faces) in borderFaces)
            {
                foreach (var (fsp, face) in faces.Faces)
                {
                    info.SideFaces.Add(fsp, face);
                }
            }

            return info;
        }

        /// <summary>
        /// Returns null when there are no products or none of them has extents. The tree is sized
        /// by the union of all product boxes. Every face of every instance path that has a bounding
        /// box goes in, planar or not, with ids numbered in enumeration order. The planar opening
        /// faces are then added under their given ids.
        /// </summary>
        private static async Task<(IwExtent3d, IwTree<(FullSubentPath, Face, IwSurface)>)?> FillSpatialTree(IEnumerable<QGuid> products, HashSet<FullSubentPath> openingFaces, Model model, ScopeFilter scopeFilter)
        {
            if (products.IsNullOrEmpty())
            {
                return null;
            }

            var geomTable = await model.GetGeometry();
            var relations = await model.GetRelationTable();

            var bboxBuilder = new IwExtent3dBuilder();

            foreach (var product in products)
            {
                // Products without extents don't enlarge the model box.
                var extentsOpt = await product.GetExtents(false, geomTable, relations, scopeFilter);

                if (extentsOpt != null)
                {
                    var extents = extentsOpt.Value;
                    bboxBuilder.AddExtent(in extents);
                }
            }

            var extentsModelOpt = bboxBuilder.ToExtent();

            if (extentsModelOpt == null)
            {
                return null;
            }

            var modelExtents = extentsModelOpt.Value;
            var spatialTree = new IwTree<(FullSubentPath, Face, IwSurface)>(modelExtents);

            foreach (var productToExamine in products)
            {
                var instancePaths = await geomTable.CollectInstancePaths(productToExamine);

                if (instancePaths == null)
                {
                    continue;
                }

                foreach (var path in instancePaths)
                {
                    var labeledBrep = await path.GetBrep();
                    var transformedBrep = labeledBrep.Brep.GetTransformedClone(labeledBrep.Transformation);

                    var id = -1;
                    foreach (var face in transformedBrep.EnumerateFaces())
                    {
                        id++;
                        var surface = face.GetSurface(true);

                        var extents = face.CalculateBoundingBox();

                        if (extents != null)
                        {
                            var faceId = new FullSubentPath(path, new SubentId(id, SubentId.EType.Face));

                            spatialTree.AddToSpatialTree(extents.Value, (faceId, face, surface));
                        }
                    }
                }
            }

            // Opening faces are added even when their product is not among the products; curved
            // opening faces are left out.
            if (!openingFaces.IsNullOrEmpty())
            {
                foreach (var group in openingFaces.GroupBy(fsp => fsp.InstancePath, fsp => fsp.SubentId.Id, (path, ids) => new { Path = path, Ids = ids.ToList() }))
                {
                    var labeledBrep = await group.Path.GetBrep();
                    var transformedBrep = labeledBrep.Brep.GetTransformedClone(labeledBrep.Transformation);

                    var id = -1;
                    foreach (var face in transformedBrep.GetFaces(group.Ids))
                    {
                        // The counter advances before the planarity skip, so it stays aligned with
                        // group.Ids. This maps each returned face back to its id as long as
                        // GetFaces returns faces in the order of the ids.
                        id++;

                        var surface = face.GetSurface(true);

                        if (!face.IsPlanar())
                        {
                            // Opening must only consist of planar faces
                            continue;
                        }

                        var extents = face.CalculateBoundingBox();

                        if (extents != null)
                        {
                            var faceId = new FullSubentPath(group.Path, new SubentId(group.Ids[id], SubentId.EType.Face));

                            spatialTree.AddToSpatialTree(extents.Value, (faceId, face, surface));
                        }
                    }
                }
            }

            return (modelExtents, spatialTree);
        }

        /// <summary>
        /// Returns true, after adding a warning, at the first linear element whose axis isn't an
        /// IwLine. An empty list gives false. Nothing is awaited.
        /// </summary>
        private static async Task<bool> HasNotSupportedProducts(IEnumerable<LinearElementInformation> linearElements, ExtentsInformation extents, ErrorCollection errors)
        {
            foreach (var info in linearElements)
            {
                if (info.Axis is not IwLine)
                {
                    errors?.AddError(new CalculationError(QLogLevel.Warning, "Some of products of extrusion have non-linear path."));
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Looks at the parent if one exists, otherwise at the product itself. It is true only when
        /// that declaration is an IfcWindow or an IfcDoor, and a null declaration gives false.
        /// </summary>
        private static async Task<bool> IsRelatedToWindowOrDoor(QGuid product, Model model, ScopeFilter scopeFilter)
        {
            var relations = await model.GetRelationTable();
            var declarations = await model.GetDeclarationTable();

            var parent = relations.GetParent(product, scopeFilter);
            var purposeProduct = parent.IsValid ? parent : product;
            var purposeProductDeclaration = declarations.Get(purposeProduct);

            if (purposeProductDeclaration.IsNull)
            {
                return false;
            }

            return purposeProductDeclaration.IsOfType(IfcObjectDefinitionEnum.IfcWindow) || purposeProductDeclaration.IsOfType(IfcObjectDefinitionEnum.IfcDoor);
        }

        /// <summary>
        /// When one input is empty, the other is returned as it is. Two non-empty inputs are merged
        /// by Union, which drops duplicates, so {a, b} and {b, c} give a, b, c.
        /// </summary>
        internal static IEnumerable<QGuid> CombineProducts(IEnumerable<QGuid> products, IEnumerable<QGuid> relatedVoids)
        {
            if (products.IsNullOrEmpty() && relatedVoids.IsNullOrEmpty())
            {
                return Enumerable.Empty<QGuid>();
            }
            else if (relatedVoids.IsNullOrEmpty())
            {
                return products;
            }
            else if (products.IsNullOrEmpty())
            {
                return relatedVoids;
            }

            return products.Union(relatedVoids);
        }

        /// <summary>
        /// Requires a positive dot product, so an opposite normal always fails. With both angles
        /// zero the normal must be parallel to the axis. Otherwise its angle to the axis must lie
        /// within [minAngle, maxAngle]; for the range -20 to 20, 15° passes and 25° fails.
        /// </summary>
        internal static bool IsAcceptable(IwVector3d normal, IwVector3d axis, double minAngle, double maxAngle)
        {
            if (!normal.Dot(axis).Positive())
            {
                return false;
            }

            if (minAngle.Zero() && maxAngle.Zero())
            {
                return normal.IsParallel(axis);
            }

            var angleInDegrees = normal.AngleBetweenInDegrees(axis);
            return angleInDegrees.GreaterOrEqual(minAngle) && angleInDegrees.LessOrEqual(maxAngle);
        }

        /// <summary>
        /// The direction is first flipped onto the axis's side, so opposite vectors are treated
        /// alike. For example, (-1,0,0) against (1,0,0) becomes (1,0,0) and passes.
        /// </summary>
        internal static bool IsBiparallelAcceptable(IwVector3d direction, IwVector3d axis, double minAngle = 0, double maxAngle = 0)
        {
            var dir = direction.Dot(axis).Negative() ? -direction : direction;

            if (minAngle.Zero() && maxAngle.Zero())
            {
                return dir.IsBiparallel(axis);
            }

            var angleInDegrees = dir.AngleBetweenInDegrees(axis);
            return angleInDegrees.GreaterOrEqual(minAngle) && angleInDegrees.LessOrEqual(maxAngle);
        }

        /// <summary>
        /// Measures the distance from the face's surface to the given box corner and keeps only the
        /// nearest faces per direction. An exactly equal distance appends the face, a smaller one
        /// replaces the list, and a larger one is ignored. For faces at 0, 0.05 and again 0 facing
        /// -X, the list ends with the two faces at 0.
        /// </summary>
        private static void AddBorderFace(IwVector3d point, IwVector3d dir, InstancePath curPath, Face face, int idx, ref Dictionary<IwVector3d, BorderFaces> borderFaces)
        {
            var point3 = face.GetSurface(false).DistanceToPoint(point, true, true);

            var fsp = new FullSubentPath(curPath, new SubentId(idx, SubentId.EType.Face));

            if (borderFaces.TryGetValue(dir, out var value))
            {
                if (value.Distance.Equals(point3))
                {
                    value.Faces.Add((fsp, face));
                    // Writing the struct back keeps the stored entry current; its face list is the
                    // same List object either way.
                    borderFaces[dir] = value;
                }
                else if (value.Distance > point3)
                {
                    borderFaces[dir] = new BorderFaces(point3, new[] { (fsp, face) });
                }
            }
            else
            {
                borderFaces[dir] = new BorderFaces(point3, new[] { (fsp, face) });
            }
        }
    }
}
