using OblaVio.BrepAnalysis;
using OblaVio.BrepSimplification;
using OblaVio.BrepValidation;
using OblaVio.BrepVariants;
using OblaVio.Creation;
using OblaVio.LocalOperations;
using System;
using System.Collections.Generic;
using System.Linq;

using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

using Obtevia.Graph;

using Face = Teltazo.SolidsSharp.Brep.IwFace;
using Faceuse = Teltazo.SolidsSharp.Brep.IwFaceuse;
using Region = Teltazo.SolidsSharp.Brep.IwRegion;

using Vector2d = Teltazo.SolidsSharp.Core.IwVector2d;
using Vector3d = Teltazo.SolidsSharp.Core.IwVector3d;
using Surface = Teltazo.SolidsSharp.Surface.IwSurface;

namespace OblaVio.Booleans.IntersectionGraph
{
    /// <summary>
    /// Creates a boolean between two <see cref="ValidIwBrep"/> using the <see cref="IntersectionGraph"/>.
    /// </summary>
    public class IGBoolean : IGBooleanBase
    {
        #region Nested types

        /// <summary>
        /// Implementation of <see cref="IFaceFilter"/> to be used in conjunction with the <see cref="IGBoolean"/>.
        /// </summary>
        public class FaceFilter : IFaceFilter
        {
            /// <inheritdoc />
            public virtual bool Accept( PreviewFace face ) => AcceptFace(face);

            /// <inheritdoc cref="IFaceFilter.Accept(PreviewFace)"/>
            public static bool AcceptFace( PreviewFace face )
            {
                // Only loops created by the cut, with no original loop, are checked; loops copied
                // from the source faces are accepted unchanged.
                foreach(var loop in face.Loops)
                {
                    if(loop.OriginalLoop == null)
                    {
                        foreach(var preveidgeUse in loop.Edgeuses)
                        {
                            if(!HasValidBinormal(preveidgeUse.Item1 , preveidgeUse.Item2 , face.Surface))
                                return false;
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// Returns true if the given coincident <paramref name="surface"/> is valid across the given <paramref name="edge"/>
            /// based on the direction of the binormals in both halves.
            /// </summary>
            public static bool HasValidBinormal( IwEdge edge , IwOrientationType dir , Surface surface )
            {
                // A seam edge joins the surface to itself and has no adjacent face to compare, so
                // it always passes.
                if(edge.IsSeamFor(surface))
                    return true;

                // The binormal at the middle of the edge stands for the whole edge, and its point
                // is used to find the matching parameter on each original edge.
                BrepConstructor.EvaluateBinormal(edge.Interval.Evaluate(0.5) , edge.Curve ,
                    dir , surface , IwOrientationType.SameOrientation , out Vector3d point , out Vector3d binormal , out _);

                foreach(Edge edgeCopy in edge.OriginalEdges())
                {
                    if(!(edgeCopy.GetFirst() is IwEdge originalEdge) ||
                        originalEdge.IsSeamEdge())
                        continue;

                    bool adjacentEdgehasopposingBinormal = false;

                    foreach(IwEdgeuse ownerEdgeuse in originalEdge.EnumerateEdgeuses())
                    {
                        if(ownerEdgeuse.Faceuse.Orientation == IwOrientationType.NonGeometric ||
                           ownerEdgeuse.Face.Surface != surface)
                            continue;

                        // The original edge may be longer or shorter than the cut edge; when the
                        // midpoint does not lie on it within tolerance, that edge use is not
                        // compared.
                        double? t = originalEdge.Curve.GetParam(point , originalEdge.Tolerance);
                        if(!t.HasValue ||
                           !originalEdge.Interval.ContainsValue(t.Value , 1e-10))
                            continue;

                        /// evaluate with the edgeuse orientation to get the correct binormal of the face
                        BrepConstructor.EvaluateBinormal(t.Value , originalEdge.Curve , ownerEdgeuse.Orientation , ownerEdgeuse.Face.Surface ,
                            ownerEdgeuse.Faceuse.Orientation , out IwVector3d normal , out IwVector3d binormalB , out _);

                        // A negative dot product means the original face on the same surface
                        // already lies on that side of the edge, so this face would overlap it and
                        // is rejected.
                        if(binormalB.Dot(binormal) < 0)
                        {
                            adjacentEdgehasopposingBinormal = true;
                            break;
                        }
                    }

                    if(adjacentEdgehasopposingBinormal)
                        return false;
                }

                return true;
            }

            /// <inheritdoc/>
            public virtual Face? SelectCoincidentFaceToMerge( Face face , Face otherFace , IwOrientationType orientation )
            {
                Face? selectedFace = face;
                Face? otherSelectedFace = otherFace;

                /// make sure that the face from the blank body is the first one since the attributes are processed accordingly
                if(IsFaceFrom(face , BodyType.Tool) && IsFaceFrom(otherFace , BodyType.Blank))
                    (otherSelectedFace , selectedFace) = (selectedFace , otherSelectedFace);

                /// if the orientation of the coincident faces is opposite, 
                /// then also flip the surface orientation of the other face before sewing the two faces,
                /// as considering the surface attributes describe the orientation correctly relative to both half-spaces.
                if(orientation == IwOrientationType.OppositeOrientation)
                {
                    FlipAttributes(otherSelectedFace);
                    FlipAttributes(otherSelectedFace.Surface);
                }

                return selectedFace;
            }

            /// <inheritdoc cref="IGBooleanAttribute.FlipSurfaceOrientation"/>
            public void FlipAttributes( IwAObject obj )
            {
                foreach(var attr in obj.EnumerateAttributes<IGBooleanAttribute>())
                {
                    attr.FlipSurfaceOrientation();
                }
            }

            private bool IsFaceFrom( Face f , BodyType bodyType ) =>
                f.EnumerateAttributes<IGBooleanAttribute>().Any(igAttr => igAttr.BodyType == bodyType);
        }

        /// <summary>
        /// Wrapper for an attribute to be attached to the resulting face during an <see cref="IGBoolean"/>.
        /// </summary>
        public class IGBooleanAttribute : IwAttribute
        {
            /// <summary>
            /// The unique id of the original source face.
            /// </summary>
            public int FaceId { get; private set; }

            /// <summary>
            /// The body type (blank or tool) of the original source face.
            /// </summary>
            public BodyType BodyType { get; private set; }

            /// <summary>
            /// The surface orientation (n-side-to-object-interior configuration) of the original source face.
            /// </summary>
            public SurfaceOrientation SurfaceOrientation { get; private set; }

            /// <summary>
            /// Creates a new instance.
            /// </summary>
            public IGBooleanAttribute( int faceId , BodyType bodyType , SurfaceOrientation surfaceOrientation )
            {
                FaceId = faceId;
                BodyType = bodyType;
                SurfaceOrientation = surfaceOrientation;
            }

            /// <inheritdoc />
            protected override IwObject CloneImpl( CloneUtils.CloneOpts? opts = null )
                => new IGBooleanAttribute(FaceId , BodyType , SurfaceOrientation);

            /// <summary>
            /// If the surface orientation is to void or to material,
            /// it flips the orientation of the screw surface mean that describes the n-side of the surface.
            /// </summary>
            public void FlipSurfaceOrientation()
            {
                // BetweenVoid and BetweenMaterial have no n-side and are left as they are when
                // flipped.
                SurfaceOrientation = SurfaceOrientation switch
                {
                    SurfaceOrientation.ToVoid => SurfaceOrientation.ToMaterial,
                    SurfaceOrientation.ToMaterial => SurfaceOrientation.ToVoid,
                    _ => SurfaceOrientation
                };
            }

            /// <summary>
            /// Removes all the <see cref="IGBooleanAttribute"/> from the faces of the given <paramref name="brep"/>.
            /// </summary>
            public static void RemoveFrom( IwBrep brep )
            {
                foreach(Face face in brep.EnumerateFaces())
                    face.RemoveAttributes<IGBooleanAttribute>(null);
            }
        }

        /// <summary>
        /// Direct relation of a face to the other side.
        /// </summary>
        private enum RelationType
        {
            CannotDecide = 0, /// no information
            Inside , /// face meeting other face with n-side towards the volume on the inner side of the other face
            Outside /// face meeting other face with n-side towards the volume on the outer side of the other face
        }

        /// <summary>
        /// If surface orientation is 
        /// <br />- <see cref="ToVoid"/> or <see cref="ToMaterial"/>: the normal of the n-side surface with screw mean with correct direction. 
        /// <br />- <see cref="BetweenVoid"/>: the face has void on both sides. 
        /// <br />- <see cref="BetweenMaterial"/>: the face has material on both sides.
        /// </summary>
        public enum SurfaceOrientation
        {
            ToVoid = 0,
            ToMaterial ,
            BetweenVoid , /// no n-side
            BetweenMaterial /// no n-side
        }

        #endregion

        /// <summary>
        /// Relations of the regions towards blank body and tool body:<br />
        /// 1. Relation towards blank body: <b>Inside</b>: region lies within blank body. <b>Outside</b>: region lies outside of blank body.<br />
        /// 2. Relation towards tool body: See above.
        /// </summary>
        private Dictionary<Region , (RelationType , RelationType)>? _regionRelations;

        /// <summary>
        /// The region tree links each <see cref="Region"/> with its direct child <see cref="Region"/>s.<br />
        /// Child regions touch their parent regions from outside while directly having another shell that is oriented to contain
        /// the material of the parent region between the two shells.
        /// </summary>
        private Dictionary<Region , List<Region>>? _regionTree;

        private HashSet<int>? _faceIdsToSimplify;

        private int _currentAttrFaceId;

        #region Operation

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public IGBoolean( IwBrep blank , IwBrep tool ,
                          double? tolerance , double? angleToleranceRadians = null )
            : base(blank , tool , tolerance , angleToleranceRadians) { }


        /// <summary>
        /// Creates a new instance. Tools are being unioned if multiple ones are passed.
        /// </summary>
        public IGBoolean( IwBrep blank , IList<IwBrep> tools ,
                          double? tolerance , double? angleToleranceRadians = null )
            : base(blank , tools , tolerance , angleToleranceRadians) { }

        #endregion

        #region Preparation

        /// <inheritdoc />
        protected override void ValidateInput()
        {
            if(Blank == null)
                throw new ArgumentNullException("Blank body is null");
            if(!Blank.EnumerateRegions().Any(r => !r.IsVoidRegion))
                throw new ArgumentException("Blank body has no non-void regions");
            if(!Blank.InfiniteRegion.IsVoidRegion)
                throw new ArgumentException("Blank body has non-void infinite region");

            if(Tools == null || Tools.Count == 0)
                throw new ArgumentException("Boolean operation cannot be performed without tool bodies");

            foreach(var tool in Tools)
            {
                if(tool == null)
                    throw new ArgumentNullException("Tool body is null");
                if(!tool.EnumerateRegions().Any(r => !r.IsVoidRegion))
                    throw new ArgumentException("Tool body has no non-void regions");
                if(!tool.InfiniteRegion.IsVoidRegion)
                    throw new ArgumentException("Tool body has non-void infinite region");
            }
        }

        protected override void CreateAttributes( IwBrep body , BodyType bodyType )
        {
            foreach(Face face in body.EnumerateFaces())
            {
                var surfOrientation = GetSurfaceOrientation(face);

                // Ids start at 1 and keep counting across blank and tools, so each source face
                // gets a distinct id that the simplification step can track.
                face.AddAttribute(new IGBooleanAttribute(++_currentAttrFaceId , bodyType , surfOrientation));
            }
        }

        public static SurfaceOrientation GetSurfaceOrientation( Face face )
        {
            /// determine the n-side and calculate the surface orientation accordingly
            var surfOrientation = SurfaceOrientation.BetweenMaterial;
            // The region of the upward faceuse is the n-side; e.g. void above and material below
            // gives ToVoid.
            bool upperIsVoid = face.UpwardFaceuse.Shell.Region.IsVoidRegion;
            bool lowerIsVoid = face.UpwardFaceuse.OtherFaceuse.Shell.Region.IsVoidRegion;
            if(upperIsVoid && !lowerIsVoid)
                surfOrientation = SurfaceOrientation.ToVoid;
            else if(!upperIsVoid && lowerIsVoid)
                surfOrientation = SurfaceOrientation.ToMaterial;
            else if(upperIsVoid && lowerIsVoid)
                surfOrientation = SurfaceOrientation.BetweenVoid;

            return surfOrientation;
        }

        protected override void BuildIntersectionGraph()
        {
            var creator = new IntersectionGraphCreator();
            // Coincident surfaces are not cut against each other here; they are merged through
            // SelectCoincidentFaceToMerge in the face filter.
            creator.AllowCoincidentSurfacesIntersection = false;

            var otherBodies = new List<Brep>(Tools.Count + 1);
            otherBodies.Add((Brep)Blank);
            // The tools are wrapped in new Brep objects while the blank is only cast.
            otherBodies.AddRange(Tools.Select(b => new Brep(b)));
            IntersectionGraph = creator.CreateIntersectionGraph(otherBodies , true , Tolerance , AngleTolRadians);
        }

        protected override void ConstructIntermediateBrep()
        {
            var filter = new FaceFilter();

            IntermediateResult = IGDirectBrepConstruction.CreateBrep(IntersectionGraph , filter);

            _regionTree = CreateRegionTree();

            // Face ids are gathered now, while the intermediate brep still holds the faces as cut,
            // so SimplifyTopology can still find them after the result is rebuilt.
            _faceIdsToSimplify = SelectFacesForSimplification();
        }

        #endregion

        #region Direct Region Classification

        /// <summary>
        /// Classifies the regions into non-void and void regions based on the <paramref name="type"/>.
        /// </summary>
        private void MarkRegions( IGBooleanType type )
        {
            _regionRelations = CalculateRegionRelations(type);

            var intermediateBrep = IntermediateResult!.Value.Brep;
            foreach(var region in intermediateBrep.EnumerateRegions())
            {
                region.IsVoidRegion = true;

                // The infinite region always stays void, which the input checks require of every
                // source body.
                if(region == intermediateBrep.InfiniteRegion)
                    continue;

                (RelationType blankRelation, RelationType toolRelation) = _regionRelations[region];

                // Any region still undecided after inheritance makes the whole operation fail
                // rather than guess its material state.
                if(blankRelation == RelationType.CannotDecide)
                    throw new Exception("Cannot decide if region is inside or outside of blank body.");
                if(toolRelation == RelationType.CannotDecide)
                    throw new Exception("Cannot decide if region is inside or outside of tool body.");

                /// For a union, a region is void if it lies inside neither of the two bodies.
                bool blankRegionWithMaterialOnInnerSide = blankRelation == RelationType.Inside;
                bool toolRegionWithMaterialOnInnerSide = toolRelation == RelationType.Inside;
                // The three rules are applied by AND so each clears the void flag only for its own
                // operation type; a region stays void unless the rule for the given type finds it
                // material, since every region starts void.
                region.IsVoidRegion &= type != IGBooleanType.Union || !(blankRegionWithMaterialOnInnerSide | toolRegionWithMaterialOnInnerSide);

                /// A region is void if it is not inside material of both sources.
                region.IsVoidRegion &= !(type == IGBooleanType.Intersection && blankRegionWithMaterialOnInnerSide && toolRegionWithMaterialOnInnerSide);

                /// For a subtraction, a region is void if
                /// 1. it is not within the material of the blank
                /// or 2. it is within the material of the tool
                region.IsVoidRegion &= !(type == IGBooleanType.Subtraction && blankRegionWithMaterialOnInnerSide) || toolRegionWithMaterialOnInnerSide;
            }
        }

        /// <summary>
        /// Calculates the direct relations of each region and propagates the relations of all regions by building a region tree
        /// containing the parent-child connections of the regions touching each other.
        /// </summary>
        private Dictionary<Region , (RelationType , RelationType)> CalculateRegionRelations( IGBooleanType operationType )
        {
            var relations = new Dictionary<Region , (RelationType , RelationType)>();

            IwBrep intermediateBrep = IntermediateResult!.Value.Brep;
            foreach(Region region in intermediateBrep.EnumerateRegions())
            {
                var relationsBlank = RelationType.Outside;
                var relationsTool = RelationType.Outside;
                // The infinite region is always taken as outside both bodies, which matches the
                // input check that every infinite region is void.
                if(region != intermediateBrep.InfiniteRegion)
                {
                    relationsBlank = GetRegionDirectRelation(region , BodyType.Blank , operationType);
                    relationsTool = GetRegionDirectRelation(region , BodyType.Tool , operationType);
                }

                relations.Add(region , (relationsBlank , relationsTool));
            }

            // Relies on the region tree built in ConstructIntermediateBrep; calling this before
            // that step fails on the null tree.
            InheritRegionRelations(_regionTree! , relations);

            return relations;
        }

        private Dictionary<Region , List<Region>> CreateRegionTree()
        {
            var regionTree = new Dictionary<Region , List<Region>>();
            IwBrep intermediateBrep = IntermediateResult!.Value.Brep;

            var addedRegions = new HashSet<Region>();
            var queue = new Queue<Region>();
            queue.Enqueue(intermediateBrep.InfiniteRegion);
            addedRegions.Add(intermediateBrep.InfiniteRegion);
            // Breadth-first from the infinite region: each region is added once, as the child of
            // the first region reached that shares a face with it, so the result is a tree and
            // every region has at most one parent.
            while(queue.TryDequeue(out Region region))
            {
                var childRegions = new List<Region>();
                foreach(IwShell shell in region.EnumerateShells())
                {
                    foreach(Faceuse faceuse in shell.EnumerateFaceuses())
                    {
                        Region childRegion = faceuse.OtherFaceuse.Shell.Region;
                        // Regions already reached, including the region itself across faces with
                        // the same region on both sides, are skipped so the tree has no cycles.
                        if(!addedRegions.Add(childRegion))
                            continue;
                        queue.Enqueue(childRegion);
                        childRegions.Add(childRegion);
                    }
                }

                regionTree.Add(region , childRegions);
            }

            return regionTree;
        }

        private RelationType GetRegionDirectRelation( Region region , BodyType bodyType , IGBooleanType operationType )
        {
            bool blankMaterialTowardsOtherFace = false;
            bool blankVoidTowardsOtherFace = false;
            foreach(Faceuse faceuse in region.EnumerateShells().SelectMany(s => s.EnumerateFaceuses()))
            {
                // SameOrientation on this faceuse is taken to mean the surface normal points into
                // the region that owns the faceuse.
                bool surfaceOrientedTowardsMaterial = faceuse.Orientation == IwOrientationType.SameOrientation;
                foreach(IGBooleanAttribute attr in faceuse.Face.EnumerateAttributes<IGBooleanAttribute>())
                {
                    if(attr.BodyType != bodyType)
                        continue;

                    // Faces with material or void on both sides give no direction and are ignored.
                    if(attr.SurfaceOrientation == SurfaceOrientation.BetweenMaterial ||
                        attr.SurfaceOrientation == SurfaceOrientation.BetweenVoid)
                        continue;

                    /// Taking the inverse of the determined orientation if the n-side
                    /// orientation type is ToVoid, as the material is always oriented towards the other face
                    /// in this case.
                    if(attr.SurfaceOrientation == SurfaceOrientation.ToMaterial ? surfaceOrientedTowardsMaterial : !surfaceOrientedTowardsMaterial)
                    {
                        blankMaterialTowardsOtherFace = true;
                    }
                    else
                    {
                        blankVoidTowardsOtherFace = true;
                    }
                }
            }

            if(blankMaterialTowardsOtherFace && !blankVoidTowardsOtherFace)
                return RelationType.Inside;
            else if(!blankMaterialTowardsOtherFace && blankVoidTowardsOtherFace)
                return RelationType.Outside;
            else if(blankMaterialTowardsOtherFace && blankVoidTowardsOtherFace && bodyType == BodyType.Tool)
                /// if the tool defines a region touching a region from blank only with its material on either inner or outer sides
                /// (meaning the blank is directly adjacent), the following logic applies:
                /// if we intersect, blank region is outside because we get that region only if it is void in the tool and thats
                /// what the tool describes with its material there.
                /// if we subtract, blank region is inside the tool material, as the blank region is only present in the result when it
                /// is not void in the tool.
                return operationType == IGBooleanType.Intersection ? RelationType.Outside : RelationType.Inside;

            // Regions with no oriented faces of this body, or only blank faces that point both
            // ways, get CannotDecide and must inherit from their parent in InheritRegionRelations.
            return RelationType.CannotDecide;
        }

        /// <summary>
        /// Propagates a region's direct relation to each region contained in it entirely without another material shell in between the two regions.
        /// </summary>
        private void InheritRegionRelations( Dictionary<Region , List<Region>> regionTree ,
                                               Dictionary<Region , (RelationType , RelationType)> regionRelations )
        {
            ///Get the parents of the regions first.
            var parentRegions = new Dictionary<Region , Region>();
            foreach((Region parent , List<Region> childRegions) in regionTree)
            {
                for(int i = 0; i < childRegions.Count; i++)
                {
                    /// Each region occures only once as child region.
                    parentRegions.Add(childRegions[i] , parent);
                }
            }

            /// Now calculate the relations.
            /// We start at the infinite region, ofCourse, and inherit the relations.
            IwBrep intermediateBrep = IntermediateResult!.Value.Brep;
            var queue = new Queue<Region>();
            queue.Enqueue(intermediateBrep.InfiniteRegion);

            // Parents are always dequeued before their children, so a parent's relation is already
            // final when a child inherits it; a chain of undecided regions therefore takes the
            // nearest decided ancestor.
            while(queue.TryDequeue(out Region region))
            {
                /// Take the parent, if present.
                if(parentRegions.TryGetValue(region , out var parentRegion))
                {
                    /// Inherit the relations.
                    (RelationType blankRelation, RelationType toolRelation) = regionRelations[parentRegion];
                    (RelationType currentBlankRelation, RelationType currentToolRelation) = regionRelations[region];
                    // Only undecided relations are inherited; a relation found directly from faces
                    // always wins over the parent's.
                    if(currentBlankRelation == RelationType.CannotDecide)
                        currentBlankRelation = blankRelation;
                    if(currentToolRelation == RelationType.CannotDecide)
                        currentToolRelation = toolRelation;
                    regionRelations[region] = (currentBlankRelation , currentToolRelation);
                }

                /// Enqueue the child regions.
                List<Region> childRegions = regionTree[region];
                for(int i = 0; i < childRegions.Count; i++)
                    queue.Enqueue(childRegions[i]);
            }
        }

        #endregion

        /// <summary>
        /// Creates a new <see cref="ValidIwBrep"/> from the given <paramref name="operationType"/>
        /// from the constructed intermediate <see cref="IwBrep"/> by applying <see cref="MarkRegions"/> and building the body from the non-void regions. 
        /// </summary>
        protected override IwBrep? MakeResult( IGBooleanType operationType )
        {
            MarkRegions(operationType);

            var intermediateBrep = IntermediateResult!.Value.Brep;

            // When no region is material the operation yields no body, and null is returned
            // instead of an empty brep.
            if(intermediateBrep.EnumerateRegions().All(r => r.IsVoidRegion))
                return null;

            var constructor = new BrepConstructor();
            var resultBrep = constructor.CreateBrep(intermediateBrep.Tolerance);

            var opts = BrepTopologyAnalysis.ConstructorInfo.Create();
            var regionsToCombine = GetRegionsToCombine(intermediateBrep);

            var resultingRegions = new List<Region>(regionsToCombine.Count);

            foreach(var regionGroup in regionsToCombine)
            {
                // All regions in a group share the same void state, because only regions with
                // equal state are joined in GetRegionsToCombine.
                var resultingRegionIsVoid = regionGroup.First().IsVoidRegion;
                /// directly mark regions with correct void state
                var includesInfiniteRegion = regionGroup.Contains(intermediateBrep.InfiniteRegion);
                var resultRegion = constructor.CreateRegion(includesInfiniteRegion , resultingRegionIsVoid);
                resultingRegions.Add(resultRegion);

                var resultShell = constructor.CreateShell(resultRegion);

                var faceuses = regionGroup.SelectMany(r => r.EnumerateShells()).SelectMany(s => s.EnumerateFaceuses());

                // Faces between merged regions are dropped here, so only faces that divide
                // material from void build the new shells.
                BrepTopologyAnalysis.PopulateShell(resultShell , faceuses.Where(fu => !fu.Face.IsNonBoundingFace()) , constructor , ref opts);
            }

            constructor.FinalizeBrep(new EdgeUseOrderCopier(opts.EdgesCopyToOriginal , opts.EdgeUsesCopyToOriginal));

            foreach(var resultRegion in resultingRegions)
            {
                // The shell from one group can hold several disconnected parts, so it is split
                // before shells that touch at a single vertex are joined again.
                BrepRepairer.SplitShell(resultRegion.EnumerateShells().First());

                resultRegion.CombineShellsWithCommonVertex();
            }

            return resultBrep;
        }

        /// <summary>
        /// Returns the list of lists of all <see cref="Region"/> to combine by returning the list of all the
        /// connectivity components.
        /// </summary>
        private static List<List<Region>> GetRegionsToCombine( IwBrep brep )
        {
            var regionGraph = new UndirectedGraph<Region , object>();
            foreach(var region in brep.EnumerateRegions())
                regionGraph.AddVertex(region);

            foreach(Face face in brep.EnumerateFaces())
            {
                var fu = face.UpwardFaceuse;
                var region1 = fu.Shell.Region;
                var region2 = fu.OtherFaceuse.Shell.Region;

                // Only regions with the same void state are joined, so each connected group
                // becomes one region of the result and the faces between them disappear.
                if(region1.IsVoidRegion == region2.IsVoidRegion)
                    regionGraph.AddEdgeByAttr(region1 , region2 , 1 , null);
            }

            var connectivityComponentsToCombine = new List<List<Region>>();
            foreach(var component in regionGraph.GetConnectivityComponentsVertices())
            {
                var region = new List<Region>(component.Count);
                region.AddRange(component.Select(v => v.Attribute));

                connectivityComponentsToCombine.Add(region);
            }

            return connectivityComponentsToCombine;
        }

        protected override void RemoveAttributes( IwBrep body ) => IGBooleanAttribute.RemoveFrom(body);

        /// <summary>
        /// Collects the ids of the source faces whose faces in the intermediate brep of the <see cref="IGDirectBrepConstruction"/>
        /// are to be simplified.
        /// </summary>
        private HashSet<int> SelectFacesForSimplification()
        {
            Dictionary<int , List<Face>> resultFacesPerSourceId = new Dictionary<int , List<Face>>();
            Dictionary<Face , List<int>> sourceSurfaceIdsPerResultFace = new Dictionary<Face , List<int>>();
            var intermediateBrep = IntermediateResult!.Value.Brep;

            foreach(Face face in intermediateBrep.EnumerateFaces())
            {
                foreach(int surfaceId in GetFaceIds(face))
                {
                    if(resultFacesPerSourceId.TryGetValue(surfaceId , out var resultFaces))
                        resultFaces.Add(face);
                    else
                        resultFacesPerSourceId.Add(surfaceId , new List<Face> { face });

                    if(sourceSurfaceIdsPerResultFace.TryGetValue(face , out var surfaceIds))
                        surfaceIds.Add(surfaceId);
                    else
                        sourceSurfaceIdsPerResultFace.Add(face , new List<int> { surfaceId });

                }
            }

            var facesForSimplification = new HashSet<int>();
            foreach((Face resultFace, List<int> surfaceIds) in sourceSurfaceIdsPerResultFace)
            {
                // A result face carrying several source ids came from merged coincident faces; it
                // and its neighbours are marked for simplification.
                if(surfaceIds.Count > 1)
                {
                    facesForSimplification.UnionWith(surfaceIds);

                    foreach(Face adjacentFace in resultFace.EnumerateAdjacentFaces(false))
                        facesForSimplification.UnionWith(GetFaceIds(adjacentFace));
                }
            }

            foreach((int id, List<Face> resultFaces) in resultFacesPerSourceId)
            {
                // A source face cut into more than one result face is marked so the pieces can be
                // merged again.
                if(resultFaces.Count > 1)
                    facesForSimplification.Add(id);
            }

            foreach(Surface offsetTarget in IntersectionGraph!.EnumerateCoincidentGroups().SelectMany(g => g))
            {
                if(offsetTarget.OwningFace != null)
                    facesForSimplification.UnionWith(GetFaceIds(offsetTarget.OwningFace));
            }

            /// add tool faces
            foreach(Face face in intermediateBrep.EnumerateFaces())
            {
                // Every tool face is marked, so faces made by the tool always go through
                // simplification.
                if(face.EnumerateAttributes<IGBooleanAttribute>().Where(attr => attr.BodyType == BodyType.Tool).Any())
                    facesForSimplification.UnionWith(GetFaceIds(face));
            }

            return facesForSimplification;
        }

        private static IEnumerable<int> GetFaceIds( Face face )
        {
            return face.EnumerateAttributes<IGBooleanAttribute>().Select(attr => attr.FaceId);
        }

        protected override IwBrep SimplifyTopology( IwBrep brep )
        {
            List<Face> faces = brep.EnumerateFaces().Where(f => GetFaceIds(f).Any(id => _faceIdsToSimplify!.Contains(id))).ToList();
            // When no face carries a marked id the brep is returned as it is and the simplifier is
            // never called.
            if(faces.Count == 0)
                return brep;

            var opts = new Simplificator.SimplificationOptions(
                surfaceToCanonicalForm: false , curvesToAnalytics: false , surfacesToAnalytics: false ,
                topologicalEdgesAndVertices: true , mergeOnlySameCurveTypes: false ,
                shrinkGeometry: false , updateTolerances: false);

            Simplificator.Simplify(brep , faces , opts);

            return brep;
        }
    }
}
