/*
 * Finds the openings that surround products such as doors and windows and records which products
 * sit inside each opening. ExamineProducts takes each product's world-space bounding box and picks
 * host construction elements. It runs a RecessedFacesDetector on host faces near the product,
 * splits the found faces into connected groups, and keeps the groups that pass validation against
 * the product geometry. The results are kept as pairs of a representative product and a face set
 * in _foundOpenings. GenerateSubtractors, GetBrepsForVisualization and GetCenterPoint read that
 * state, so they give results only after an ExamineProducts call. The static
 * UpdateOpeningRelations helpers create or reuse an IfcOpeningElement and record its relations and
 * geometry in a ModelModifications.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Numerics;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.RecognitionUtils;
using OblaVio.BoundingBoxes;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.ClashDetection;
using OblaVio.LocalOperations;
using OblaVio.MathUtilities;
using OblaVio.PointHits;
using OblaVio.Transformations;
using System.Runtime.CompilerServices;
using OblaVio.Booleans.IntersectionGraph;
using Obtevia.Utils;
using OblaVio.SurfaceAnalysis;
using static Obtevia.GeometryTable;
using static Obtevia.GeometryTable.SubentId;
using static Obtevia.GeometryTable.Geometry;
using static Obtevia.MicroIfc.RelationTable;
using static OblaVio.BrepAnalysis.BrepAnalysis;
using Brep = OblaVio.BrepVariants.Brep;
using Face = OblaVio.BrepVariants.Face;
using LabeledBrep = OblaVio.BrepVariants.LabeledBrep;
using System.Threading.Tasks;

namespace Obtevia.CalculationBasis
{
    public partial class OpeningExtractor
    {
        /// <summary>
        /// Derived geometry of one opening: an axis through the opening, two in-plane axes, a
        /// barycenter, its extents and the host products.
        /// </summary>
        public class OpeningInfo
        {
            public IwVector3d OpeningAxis { get; set; }
            public IwVector3d AxisX { get; set; }
            public IwVector3d AxisY { get; set; }
            public IwVector3d Barycenter { get; set; }
            public IwExtent3d Extents { get; set; }
            public HashSet<InstancePath> HostProducts { get; set; }
            /// <summary>
            /// Builds a basis from AxisX, AxisY and OpeningAxis, with the opening axis as the third
            /// axis. It returns null when the opening axis is a zero vector within 1e-10, so
            /// callers must handle an opening with no known direction.
            /// </summary>
            public IwBasis? Basis
            {
                get
                {
                    if (!OpeningAxis.IsZeroVector(1e-10))
                        return new IwBasis(AxisX, AxisY, OpeningAxis);
                    return null;
                }
            }
        }

        /// <summary>
        /// Model that supplies the declaration, relation, geometry and spatial tables used by every
        /// instance method.
        /// </summary>
        readonly Model _model;
        /// <summary>
        /// One entry per accepted opening: the representative product and the face set of that
        /// opening. ExamineProducts fills it and Reset clears it.
        /// </summary>
        private List<(QGuid, HashSet<FullSubentPath>)> _foundOpenings = new();
        /// <summary>
        /// Cache for GetBrepsForVisualization. It is only rebuilt after Reset has emptied it.
        /// </summary>
        private List<(List<Brep>, bool)> _visualizationBreps = new();
        /// <summary>
        /// Maps each representative product to the products found inside its openings. An entry is
        /// overwritten when the same representative comes up again.
        /// </summary>
        private Dictionary<QGuid, HashSet<QGuid>> _productsInsideOpenings = new();
        /// <summary>
        /// Tolerance passed to NearElements and to the edge-overlap test in AreConnected. The
        /// constructor overrides the initializer value.
        /// </summary>
        readonly double _tol = 0.00001;
        /// <summary>
        /// Chooses where GenerateSubtractors takes its subtractor breps from. eNone produces none.
        /// eIfcOnly uses only the geometry of the related opening element. eGeometryOnly uses only
        /// the recognized faces. eIfcThenGeometry tries the opening element first and falls back to
        /// the faces.
        /// </summary>
        public enum ESubtractorOrigin
        {
            eNone = 0,
            eIfcOnly = 1,
            eGeometryOnly = 2,
            eIfcThenGeometry = 3
        }

        /// <summary>
        /// The tolerance defaults to 1e-5. Options can be replaced after construction, and
        /// FindPossibleHosts and CalculateExpansionDistance read its BoundingBoxExpansionRatio.
        /// </summary>
        public OpeningExtractor(Model modelContext, double tol = 0.00001)
        {
            _model = modelContext;
            _tol = tol;
            Options = new OpeningExtractorOptions(0.1);  
        }

        public OpeningExtractorOptions Options { get; set; }

        public List<(QGuid, HashSet<FullSubentPath>)> FoundOpenings => _foundOpenings;

        /// <summary>
        /// Flattens all the sets into a new set on each access, so a product listed under several
        /// representatives appears once.
        /// </summary>
        public HashSet<QGuid> ProductsInsideOpenings => _productsInsideOpenings.SelectMany(item => item.Value).ToHashSet();

        /// <summary>
        /// Returns the live dictionary rather than a copy, so changes made by a caller also change
        /// the extractor's results.
        /// </summary>
        public Dictionary<QGuid, HashSet<QGuid>> RelatedObjects => _productsInsideOpenings;

        /// <summary>
        /// Returns null when the product is not a representative key, for example a product that
        /// was only found inside another product's opening.
        /// </summary>
        public HashSet<QGuid>? RelatedProducts(QGuid product)
        {
            if (_productsInsideOpenings.TryGetValue(product, out HashSet<QGuid>? relatedSet))
                return relatedSet;
            return null;
        }
        /// <summary>
        ///  Method to create an arrays of breps for a potential rendering call
        /// </summary>
        public async Task<List<(List<Brep>, bool)>> GetBrepsForVisualization(ScopeFilter scopeFilter, ESubtractorOrigin subtractorOrigin = ESubtractorOrigin.eGeometryOnly)
        {
            // Returns the cached result even if scopeFilter or subtractorOrigin differ from the
            // first call. Only Reset, or a new ExamineProducts call, clears the cache.
            if (_visualizationBreps.Count > 0)
                return _visualizationBreps;

            var subtractors = new List<(QGuid, Brep)>(FoundOpenings.Count);
            // The cancel callback always returns false, so generation here is never cancelled, and
            // no transform is applied.
            await GenerateSubtractors(subtractors, () => Task.FromResult(false), scopeFilter, null, subtractorOrigin);
            // The capacity allows one entry that holds all subtractors plus one entry per found
            // opening.
            _visualizationBreps = new List<(List<Brep>, bool)>(Math.Min(subtractors.Count, 1) + FoundOpenings.Count);
            // All subtractors go into a single entry flagged true, and each opening's face group
            // is added as its own entry flagged false. For example, two openings that both yield
            // subtractors give three entries: one with two breps, then two face-group breps.
            if (subtractors.Count > 0)
                _visualizationBreps.Add((subtractors.Select(item => item.Item2).ToList(), true));
            for (int i = 0; i < FoundOpenings.Count; ++i)
            {
                _visualizationBreps.Add((await RecognitionUtilities.MakeBrepFromFaceGroup(FoundOpenings[i].Item2), false));
            }
            return _visualizationBreps;
        }

        /// <summary>
        /// Method to clear class
        /// </summary>
        public void Reset()
        {
            // Clears all three result collections together so the openings, the visualization
            // cache and the inside-product map stay consistent.
            _foundOpenings.Clear();
            _visualizationBreps.Clear();
            _productsInsideOpenings.Clear();
        }

        /// <summary>
        /// Method to search possible openings starting from a collection of products, it can be called repeatedly
        /// </summary>
        /// <param name="products">The products of recognition</param>
        /// <param name="scopeFilter">A scope filter, null for well-formed model search</param>
        public async Task ExamineProducts(IEnumerable<QGuid> products, ScopeFilter scopeFilter)
        {
            // Each call starts from empty results, so openings found by an earlier call do not
            // carry over.
            Reset();

            DeclarationTableState declarations = await _model.GetDeclarationTable();
            RelationTableState relations = await _model.GetRelationTable();
            HashSet<QGuid> examinedProducts = new();

            // One detector is created with fixed classification settings and reused for every host
            // and product. FindOpeningFaces reads its RecessedFacesGroups right after each
            // ExamineSeedFaces call, before the next call replaces them.
            RecessedFacesDetector openingDetector =
                new(_model, new RecessedFacesDetectorOpts(true, true, true, RecessedFacesDetectorOpts.ERecessClassificationMode.ePureRecesses, RecessedFacesDetectorOpts.EOpeningClassificationMode.eKeepMinimalPossible, 30.0, 60.0));
            // Geometry for every product is prefetched before the loop, so the per-product brep
            // lookups below can use it.
            await GeometryTableQuery.Prefetch(await _model.GetGeometry(), products);
            foreach (QGuid product in products)
            {
                // A product already recorded inside an earlier opening is skipped, so the same
                // opening is not found again from a second product.
                if (examinedProducts.Contains(product))
                    continue;

                // The opening element this product fills, or an invalid guid when the product has
                // no fills relation.
                QGuid opening = relations.GetSingleRelated(product, GuidRelationEnum.FillsElementToOpening, scopeFilter);
                List<LabeledBrep> lbreps = await CalculationUtilities.GetLabeledBreps(product, true, _model, scopeFilter);
                // Labeled breps are moved into world space. The Select is lazy, so every later use
                // (extents, center point, validation) makes the transformed clones again.
                IEnumerable<Brep> productBreps = lbreps.Select(lb => lb.Brep.GetTransformedClone(lb.Transformation));
                // A null result means the product has no measurable geometry, and it is skipped.
                IwExtent3d? optBBox = GetExtentsForBreps(productBreps);
                if (optBBox == null)
                    continue;

                SpatialIfcTree spatialTree = await _model.GetSpatialTree();
                // A pooled set gathers the opening faces from all hosts of this product. It is
                // returned to the pool when the iteration ends.
                using var foundOpeningFacesCheckout = ObjectPool.CheckoutHashSet<FullSubentPath>(100, out var foundOpeningFaces);
                // When the product fills an opening whose host is known, only that host is
                // searched. Otherwise every nearby construction element is a candidate host.
                foreach (var element in FindPossibleHosts(product, opening, relations, declarations, optBBox.Value, spatialTree, scopeFilter))
                {
                    await FindOpeningFaces(relations, element, optBBox.Value, openingDetector, foundOpeningFaces, scopeFilter);
                }
                // Fallback: if the host of the related opening gave no faces, the search runs
                // again with no opening, so the nearby construction elements are tried instead.
                if (opening.IsValid && foundOpeningFaces.Count == 0)
                    foreach (var element in FindPossibleHosts(product, QGuid.Empty, relations, declarations, optBBox.Value, spatialTree, scopeFilter))
                    {
                        await FindOpeningFaces(relations, element, optBBox.Value, openingDetector, foundOpeningFaces, scopeFilter);
                    }

                using var foundOpeningCandidatesCheckout = ObjectPool.CheckoutList<HashSet<FullSubentPath>>(foundOpeningFaces.Count, out var foundOpeningCandidates);
                // An enlarged product box bounds the spatial tree used to group the found faces.
                IwExtent3d elementBox = optBBox.Value.GetRelativeExpanded(2);
                // Components come back ordered by the volume of their bounding box, largest first.
                await FindConnectivityComponents(foundOpeningFaces, elementBox, foundOpeningCandidates);

                // Candidates that do not contain the product are emptied rather than removed,
                // which keeps the list indices stable. Boundary hits are allowed in this check.
                for (int i = 0; i < foundOpeningCandidates.Count; ++i)
                    if (!await IsValidOpening(declarations, foundOpeningCandidates[i], ComputeCenterPoint(productBreps), product, productBreps, scopeFilter, true))
                        foundOpeningCandidates[i].Clear();


                // One set collects the products inside all valid candidates of this product.
                HashSet<QGuid> productsInsideOpening = new();
                foreach (var openingFaces in foundOpeningCandidates)
                    if (openingFaces.Count > 0)
                    {
                        // Empty (rejected) candidates are skipped, so only validated openings look
                        // for contained products.
                        await FindProductsInOpenings(openingFaces, productsInsideOpening, scopeFilter);
                    }

                // The product itself is chosen if it is a door or window. Otherwise the first door
                // or window found inside is chosen, and failing that the product again.
                QGuid repGuid = FindRepresentativeProduct(product, productsInsideOpening, declarations, scopeFilter);
                // If the representative was already examined, for example a door found inside an
                // earlier opening, this product is dropped to avoid a duplicate entry.
                if (examinedProducts.Contains(repGuid))
                    continue;

                // Marks every product inside the opening as examined so later iterations skip it.
                examinedProducts.UnionWith(productsInsideOpening);
                _productsInsideOpenings[repGuid] = productsInsideOpening;
                // A candidate is kept only when it is non-empty and at least one of its faces
                // belongs to a product outside the inside-set. A face set made entirely of the
                // contained products' own faces is not an opening in a host.
                foreach (var openingFaces in foundOpeningCandidates)
                    if (!openingFaces.IsNullOrEmpty() && !(await OpeningBelongsToAnyOfProducts(openingFaces, productsInsideOpening, scopeFilter)))
                        _foundOpenings.Add((repGuid, openingFaces));
            }
        }

        /// <summary>
        ///  Method to search possible openings starting from a single product, it can be called repeatedly
        /// </summary>
        /// <param name="scopeFilter">A scope filter, null for well-formed model search</param>
        public async Task ExamineProduct(QGuid product, ScopeFilter scopeFilter) => await ExamineProducts(product.ToEnumerable(), scopeFilter);

        /// <summary>
        /// Paths are reduced to their product guid, so the instance information is not used.
        /// </summary>
        public async Task ExaminePaths(IEnumerable<InstancePath> paths, ScopeFilter scopeFilter) => await ExamineProducts(paths.Select(path => path.ProductGuid), scopeFilter);
        public async Task ExaminePath(InstancePath path, ScopeFilter scopeFilter) => await ExaminePaths(path.ToEnumerable(), scopeFilter);

        /// <summary>
        /// True only when the product has a declaration of door or window type. A missing
        /// declaration gives false.
        /// </summary>
        public async Task<bool> IsDoorOrWindow(InstancePath path, ScopeFilter scopeFilter)
        {
            DeclarationTableState declarations = await _model.GetDeclarationTable();
            ObjectId objectId = declarations.Get(path.ProductGuid);
            if (objectId.IsNull)
                return false;
            return objectId.IsOfType(IfcObjectDefinitionEnum.IfcDoorType) || objectId.IsOfType(IfcObjectDefinitionEnum.IfcWindowType);
        }

        /// <summary>
        /// Adds to foundProducts every nearby product that the opening validator says lies inside
        /// the given opening. Opening properties fill the pooled lists of face patches and normals
        /// that the validator keeps and uses.
        /// </summary>
        public async Task FindProductsInOpenings(HashSet<FullSubentPath> opening, HashSet<QGuid> foundProducts, ScopeFilter scopeFilter, HashSet<QGuid>? forbiddenProducts = null)
        {
            using var foundOpeningFacesCheckout = ObjectPool.CheckoutList<(Face, IwSurface)>(opening.Count, out var openingFacePatches);
            using var openingDirectionsCheckout = ObjectPool.CheckoutList<IwVector3d>(opening.Count, out var openingFaceNormals);
            var openingInfo = await ComputeOpeningProperties(opening, scopeFilter, openingFaceNormals, openingFacePatches);
            DeclarationTableState declarations = await _model.GetDeclarationTable();
            var openingValidator = new OpeningValidator(openingInfo.Barycenter, openingInfo.Basis, openingFacePatches, openingFaceNormals, declarations);
            var relations = await _model.GetRelationTable();
            var spatialTree = await _model.GetSpatialTree();
            using var collectInstencesCheckout = ObjectPool.CheckoutHashSet<QGuid>(opening.Count, out var collectInstances);
            // Collects the products owning the opening faces and all their parents. These are
            // excluded from the check below because they form the opening rather than fill it.
            foreach (FullSubentPath subentPath in opening)
            {
                collectInstances.Add(subentPath.ProductGuid);
                collectInstances.UnionWith(CalculationUtilities.GetAllParents(subentPath.ProductGuid, relations, scopeFilter));
            }

            // If any owner or parent is already in foundProducts, the method adds nothing and
            // returns early.
            if (collectInstances.Any((product) => foundProducts.Contains(product)))
                return;

            // Precise checking is switched on here. IsValidOpening leaves it at its default of
            // false.
            openingValidator.AllowPreciseCheck = true;
            // Candidates are taken from the opening's extents. Forbidden products, the opening's
            // own owners and parents, and spaces are skipped before any geometry is loaded.
            foreach (var checkProduct in CalculationUtilities.NearElements(openingInfo.Extents, declarations, spatialTree, QGuid.Empty, _tol, scopeFilter))
            {
                // realy could be more abstract, because the found could be no element, but something else like a signal or an space
                if (forbiddenProducts is { } && forbiddenProducts.Contains(checkProduct) ||
                    collectInstances.Contains(checkProduct) || declarations.IsOfType(checkProduct, IfcObjectDefinitionEnum.IfcSpaceType))
                    continue;
                // Each candidate's breps are moved into world space before validation, matching
                // the world-space opening faces.
                var result = await CalculationUtilities.GetLabeledBreps(checkProduct, true, _model, scopeFilter);
                var checkProductBreps = result.Select(lb => lb.Brep.GetTransformedClone(lb.Transformation));
                if (await openingValidator.DoesOpeningContainProducts(checkProduct, ComputeCenterPoint(checkProductBreps), checkProductBreps))
                    foundProducts.Add(checkProduct);
            }
        }

        /// <summary>
        /// Non-face subentities are ignored, and the faces are grouped by instance path. Each group
        /// is patched into a brep and the patches are united. A null patch is skipped; if the first
        /// patch is null, the next non-null one becomes the start. A failed or empty union makes
        /// the whole result null, and no faces give null.
        /// </summary>
        public static async Task<Brep?> GenerateSubtractorFromOpening(IEnumerable<FullSubentPath> opening)
        {
            IEnumerable<(InstancePath Path, List<int> FaceIds)> groupsByPath = opening
                .Where(fsp => fsp.SubentId.Type == SubentId.EType.Face).GroupBy(fsp => fsp.InstancePath, fsp => fsp.SubentId, (path, faceIds) => (path, faceIds.Select(id => id.Id).ToList()));
            Brep? finalSubtractor = null;
            foreach (var group in groupsByPath)
            {
                var subtractorPatch = await GenerateSubtractorFromOpening(group.Path, group.FaceIds);
                if (finalSubtractor == null)
                    finalSubtractor = subtractorPatch;
                else if (subtractorPatch != null)
                {
                    Brep? newSubtractor = finalSubtractor.Value.UniteWith(subtractorPatch.Value, IGBooleanMode.Region);
                    if (newSubtractor == null || newSubtractor.Value.IsEmpty())
                        return null;
                    finalSubtractor = newSubtractor;
                }
            }
            return finalSubtractor;
        }

        /// <summary>
        /// The same union as the path-based overload, but for faces grouped by their owning brep.
        /// Each face is patched in its own brep's coordinates with no extra transform.
        /// </summary>
        public static async Task<Brep?> GenerateSubtractorFromOpening(IEnumerable<Face> opening)
        {
            Brep? finalSubtractor = null;
            foreach (var group in opening.GroupBy(face => face.Brep, face => face.GetIndex(), (brep, faceIds) => (brep, faceIds.ToList())))
            {
                var subtractorPatch = GenerateSubtractorFromOpening(group.brep, group.Item2, TransformSRT.Identity());
                if (finalSubtractor == null)
                    finalSubtractor = subtractorPatch;
                else if (subtractorPatch != null)
                {
                    Brep? newSubtractor = finalSubtractor.Value.UniteWith(subtractorPatch.Value, IGBooleanMode.Region);
                    if (newSubtractor == null || newSubtractor.Value.IsEmpty())
                        return null;
                    finalSubtractor = newSubtractor;
                }
            }
            return finalSubtractor;
        }

        /// <summary>
        /// Appends subtractors for the openings in _foundOpenings, so it needs a prior
        /// ExamineProducts call. Null results are never added.
        /// </summary>
        public async Task GenerateSubtractors(List<(QGuid, Brep)> subtractors, Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter, TransformSRT? requiredTransform = null, ESubtractorOrigin subtractorOrigin = ESubtractorOrigin.eGeometryOnly)
        {
            // eNone adds nothing.
            if (subtractorOrigin == ESubtractorOrigin.eNone)
                return;
            foreach ((QGuid openingProduct, HashSet<FullSubentPath> opening) in _foundOpenings)
            {
                // For eIfcOnly and eIfcThenGeometry, the related opening element's geometry is
                // tried first. onlyFromRelatedOpening is true, so no calculated opening is used in
                // its place.
                if (subtractorOrigin != ESubtractorOrigin.eGeometryOnly)
                {
                    Brep? subtractor = await GenerateSubtractorFromProduct(_model, openingProduct, isCanceledWithYield, scopeFilter, true);
                    if (subtractor is not null)
                    {
                        AddSubtractor(openingProduct, subtractor);
                        continue;
                    }
                    // eIfcOnly stops here when the product has no related opening geometry.
                    // eIfcThenGeometry falls through to the recognized faces.
                    if (subtractorOrigin == ESubtractorOrigin.eIfcOnly)
                        continue;
                }

                // Applies requiredTransform, when given, before storing the subtractor with its
                // product. A null subtractor is ignored.
                void AddSubtractor(QGuid product, Brep? subtractor)
                {
                    if (subtractor is null)
                        return;
                    if (requiredTransform is { } transform)
                        subtractor.Value.Transform(transform);
                    subtractors.Add((product, subtractor.Value));
                }

                // Builds the subtractor from the recognized faces by uniting the per-instance
                // patches.
                Brep? brep = await GenerateSubtractorFromOpening(opening);
                AddSubtractor(openingProduct, brep);
            }
        }

        /// <summary>
        /// Unites the world-space breps of the opening element the product fills. Without such a
        /// relation, and unless onlyFromRelatedOpening is set, it uses the opening breps from
        /// OpeningAreaCalculation. A failed union returns null, and so does an empty brep list.
        /// </summary>
        public static async Task<Brep?> GenerateSubtractorFromProduct(Model model, QGuid product, Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter, bool onlyFromRelatedOpening = false)
        {
            RelationTableState relations = await model.GetRelationTable();
            IList<LabeledBrep>? lbreps = null;
            QGuid voidGuid = relations.GetSingleRelated(product, GuidRelationEnum.FillsElementToOpening, scopeFilter);
            if (!voidGuid.IsValid)
            {
                if (onlyFromRelatedOpening)
                    return null;
                (var potentialData, var error) = await OpeningAreaCalculation.GetOpeningCalculationData(model, product, scopeFilter, isCanceledWithYield);
                // Any calculation error or missing data gives null instead of a partial
                // subtractor.
                if (error != null || potentialData == null)
                    return null;
                lbreps = potentialData.Value.OpeningBreps;
            }
            else
                lbreps = await CalculationUtilities.GetLabeledBreps(voidGuid, true, model, scopeFilter);
            Brep? subtractor = null;
            foreach (LabeledBrep lbrep in lbreps)
            {
                // Each labeled brep is cloned into world space so the union works in one
                // coordinate system.
                Brep transformedBrep = lbrep.Brep.GetTransformedClone(lbrep.Transformation);
                if (subtractor == null)
                    subtractor = transformedBrep;
                else
                {
                    Brep? newSubtractor = subtractor.Value.UniteWith(transformedBrep, IGBooleanMode.Region);
                    if (newSubtractor == null)
                        return null;
                    subtractor = newSubtractor;
                }
            }
            return subtractor;
        }

        /// <summary>
        /// Unlike the instance overload, keeps one patch per instance path instead of uniting them.
        /// The caller can then tell which wall each patch belongs to. Openings that yield no patch
        /// are left out.
        /// </summary>
        public static async Task GenerateSubtractors(List<(QGuid, HashSet<FullSubentPath>)> openings, List<(QGuid, List<(InstancePath, Brep)>)> subtractors, TransformSRT? requiredTransform = null)
        {
            foreach ((QGuid openingProduct, HashSet<FullSubentPath> opening) in openings)
            {
                IEnumerable<(InstancePath Path, List<int> FaceIds)> groupsByPath = opening.Where(fsp => fsp.SubentId.Type == SubentId.EType.Face)
                    .GroupBy(fsp => fsp.InstancePath, fsp => fsp.SubentId, (path, faceIds) => (path, faceIds.Select(id => id.Id).ToList()));
                List<(InstancePath, Brep)> wallsToPatches = new();
                foreach (var group in groupsByPath)
                {
                    Brep? subtractorPatch = await GenerateSubtractorFromOpening(group.Path, group.FaceIds);
                    if (subtractorPatch.HasValue)
                    {
                        // The optional transform is applied to each patch before it is stored.
                        if (requiredTransform.HasValue)
                            subtractorPatch.Value.Transform(requiredTransform.Value);
                        wallsToPatches.Add((group.Path, subtractorPatch.Value));
                    }
                }
                if (wallsToPatches.Count > 0)
                    subtractors.Add((openingProduct, wallsToPatches));
            }

        }

        /// <summary>
        /// Method to search the opening direction from the opening faces
        /// </summary>
        /// <param name="opening">The opening faces</param>
        /// <param name="scopeFilter">A scope filter, null for well-formed model search</param>
        /// <returns>If found a direction in 3d space, null otherwise</returns>
        public async Task<IwVector3d?> GetOpeningDirection(HashSet<FullSubentPath> opening, ScopeFilter scopeFilter)
        {
            // Returns the opening axis only when it is not a zero vector within 1e-10.
            OpeningInfo openingInfo = await ComputeOpeningProperties(opening, scopeFilter);
            if (!openingInfo.OpeningAxis.IsZeroVector(1e-10))
                return openingInfo.OpeningAxis;
            return null;
        }

        /// <summary>
        /// Method to search the basis for the opening faces
        /// </summary>
        /// <param name="opening">The opening faces</param>
        /// <param name="scopeFilter">A scope filter, null for well-formed model search</param>
        /// <returns>If found a basis in 3d space, null otherwise</returns>
        public async Task<IwBasis?> GetOpeningBasis(HashSet<FullSubentPath> opening, ScopeFilter scopeFilter)
        {
            // Null whenever the computed opening axis is zero, as OpeningInfo.Basis decides.
            OpeningInfo openingInfo = await ComputeOpeningProperties(opening, scopeFilter);
            return openingInfo.Basis;
        }

        /// <summary>
        /// Returns the barycenter of all breps of the products found inside openings, or null when
        /// there are none. It therefore depends on a prior ExamineProducts call.
        /// </summary>
        public async Task<IwVector3d?> GetCenterPoint(ScopeFilter scopeFilter)
        {
            List<LabeledBrep>? lbreps = null;
            // The list from the first product is extended with the breps of every later product.
            foreach (QGuid elementGuid in ProductsInsideOpenings)
                if (lbreps == null)
                    lbreps = await CalculationUtilities.GetLabeledBreps(elementGuid, true, _model, scopeFilter);
                else
                    lbreps.AddRange(await CalculationUtilities.GetLabeledBreps(elementGuid, true, _model, scopeFilter));
            if (lbreps.IsNullOrEmpty())
                return null;
            return ExtentsWithBarycenter.Compute(lbreps).Barycenter;
        }

        /// <summary>
        /// Maps each product to the opening element it fills. Products without a fills relation are
        /// absent, and a product listed twice makes Dictionary.Add throw.
        /// </summary>
        public static Dictionary<QGuid, QGuid> FindRelatedVoids(IEnumerable<QGuid> products, RelationTableState relations, ScopeFilter scopeFilter)
        {
            Dictionary<QGuid, QGuid> result = new();
            foreach (var product in products)
            {
                QGuid relatedOpening = relations.GetSingleRelated(product, GuidRelationEnum.FillsElementToOpening, scopeFilter);
                if (relatedOpening.IsValid)
                    result.Add(product, relatedOpening);
            }
            return result;
        }

        /// <summary>
        /// Runs a separate extractor with the default tolerance. It returns a subtractor only when
        /// exactly one opening was found; zero or several give null.
        /// </summary>
        public static async Task<Brep?> GetSubtractor(QGuid product, Model model, ScopeFilter scopeFilter)
        {
            OpeningExtractor extractor = new(model);
            await extractor.ExamineProduct(product, scopeFilter);
            return extractor.FoundOpenings.Count == 1 ? await GenerateSubtractorFromOpening(extractor.FoundOpenings.First().Item2) : null;
        }

        /// <summary>
        /// Records in modelDiff that the opening filled by product voids host. Nothing happens when
        /// host is invalid. If no subtractor is passed and a geometry update is requested, one is
        /// computed with GetSubtractor; it may be null, and then no geometry is assigned.
        /// </summary>
        public static async Task UpdateOpeningRelations(QGuid product, QGuid host, Model model, ModelModifications modelDiff, ScopeFilter scopeFilter, bool updateOpeningGeometry = true, Brep? subtractor = null, TransformSRT? finalTransform = null, MT19937 twister = null)
        {
            if (!host.IsValid)
                return;
            GeometryTable geomTable = await model.GetGeometry();
            RelationTableState relations = await model.GetRelationTable();
            PropertyTableState properties = await model.GetPropertyTable();
            GeometryTableModifications geomDiff = modelDiff.GeometryTableModifications;
            RelationTableModifications relationDiff = modelDiff.RelationTableModifications;
            QGuid opening = relations.GetSingleRelated(product, GuidRelationEnum.FillsElementToOpening, scopeFilter);
            // Name for a newly created opening element, taken from the product name.
            string openingName = properties.GetName(product) + "_opening";
            if (updateOpeningGeometry && subtractor == null)
                subtractor = await GetSubtractor(product, model, scopeFilter);
            // When the existing opening already voids this host, only its geometry may change, and
            // the relations stay as they are. With no opening the comparison is Empty against a
            // valid host, which is false.
            if ((opening.IsValid ? relations.GetSingleRelated(opening, GuidRelationEnum.VoidsSubtractionToElement, scopeFilter) : QGuid.Empty) == host)
            {
                if (updateOpeningGeometry && opening.IsValid)
                    await UpdateOpeningGeometry(opening, subtractor, finalTransform, geomTable, geomDiff);
                return;
            }
            // An existing opening tied to another host, or to none, loses its old void relation
            // before it is related to the new host below.
            if (opening.IsValid)
            {
                IfcProductUtilities.RemoveRelations(opening, GuidRelationEnum.VoidsSubtractionToElement, relationDiff, relations);
                if (updateOpeningGeometry)
                    await UpdateOpeningGeometry(opening, subtractor, finalTransform, geomTable, geomDiff);
            }
            else
            {
                // With no opening, a new IfcOpeningElement is created, made the fill target of the
                // product and tagged OPENING. Its geometry is assigned whenever a subtractor
                // exists.
                opening = await IfcProductUtilities.CreateIfcProduct(modelDiff, IfcObjectDefinitionEnum.IfcOpeningElement, openingName, null, model, twister);
                IfcProductUtilities.AddRelation(opening, product, GuidRelationEnum.FillsOpeningToElement, relationDiff);
                modelDiff.PropertyTableModifications.StringDiffs.InsertOrOverwrite(opening, new FullPropertyPathId(EntityPropertyPathEnum.IfcElement_Tag), ModificationEnum.Addition, StringProperty.Create(DefinedTypeEnum.IfcLabel, "OPENING"));
                await UpdateOpeningGeometry(opening, subtractor, default, geomTable, geomDiff);
            }
            // Each path that reaches this point ends by relating the host to the opening.
            IfcProductUtilities.AddRelation(host, opening, GuidRelationEnum.VoidsElementToSubtraction, relationDiff);
        }

        /// <summary>
        /// Wraps the overload above in a fresh ModelModifications and applies it to the model. An
        /// invalid host returns before any modification starts.
        /// </summary>
        public static async Task UpdateOpeningRelations(QGuid product, QGuid host, Model model, ScopeFilter scopeFilter, bool updateOpeningGeometry = true, Brep? subtractor = null, TransformSRT? finalTransform = null, MT19937 twister = null)
        {
            if (!host.IsValid)
                return;
            ModelModifications modelDiff = await ModelModifications.StartFrom(model);
            await UpdateOpeningRelations(product, host, model, modelDiff, scopeFilter, updateOpeningGeometry, subtractor, finalTransform, twister);
            await model.ApplyModification(modelDiff);
        }

        /// <summary>
        /// Does nothing without a subtractor. The optional final transform is applied to the
        /// subtractor before a new geometry is created and assigned to the opening.
        /// </summary>
        private static async Task UpdateOpeningGeometry(QGuid openingGuid, Brep? subtractor, TransformSRT? finalTransform, GeometryTable geomTable, GeometryTableModifications geomDiff)
        {
            if (!subtractor.HasValue)
                return;
            if (finalTransform.HasValue)
            {
                subtractor.Value.Transform(finalTransform.Value);
            }
            Geometry defaultGeometry = geomDiff.CreateGeometry(subtractor.Value);
            await geomDiff.AssignGeometry(defaultGeometry, openingGuid, geomTable);
        }

        /// <summary>
        /// Only leaves that are BrepGeometry can be patched; other leaves give null. The leaf brep
        /// is cloned before patching and the patch is moved to world space with LeafToWorld.
        /// </summary>
        private static async Task<Brep?> GenerateSubtractorFromOpening(InstancePath path, List<int> faceIds)
        {
            if (path.Leaf() is not BrepGeometry geometry)
                return null;
            return GenerateSubtractorFromOpening((await geometry.GetBrep()).Clone(), faceIds, path.LeafToWorld());
        }

        /// <summary>
        /// An empty brep gives null. Otherwise a patch is made from the listed face ids and then
        /// transformed in place into the target space.
        /// </summary>
        private static Brep? GenerateSubtractorFromOpening(Brep brep, List<int> faceIds, TransformSRT transform)
        {
            if (brep.IsEmpty())
                return null;
            Brep patch = FaceRemoval.CreatePatchForFaces(brep, faceIds);
            patch.Transform(transform);
            return patch;
        }

        /// <summary>
        /// True only when every face of the opening belongs to one of the products. An empty
        /// opening gives true, though the caller skips empty sets first.
        /// </summary>
        async Task<bool> OpeningBelongsToAnyOfProducts(HashSet<FullSubentPath> opening, HashSet<QGuid> products, ScopeFilter scopeFilter)
        {
            foreach (FullSubentPath path in opening)
            {
                if (!products.Contains(path.InstancePath.ProductGuid))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Prefers a door or window as the key for an opening: first startProduct, then the others
        /// in enumeration order, and startProduct as the last resort.
        /// </summary>
        static QGuid FindRepresentativeProduct(QGuid startProduct, IEnumerable<QGuid> otherProducts, DeclarationTableState declarations, ScopeFilter scopeFilter)
        {
            bool IsDoorOrWindow(QGuid product)
            {
                ObjectId objectId = declarations.Get(product);
                if (objectId.IsNull)
                    return false;
                return objectId.IsOfType(IfcObjectDefinitionEnum.IfcDoorType) || objectId.IsOfType(IfcObjectDefinitionEnum.IfcWindowType);
            }
            if (IsDoorOrWindow(startProduct))
                return startProduct;
            foreach (QGuid product in otherProducts)
            {
                if (IsDoorOrWindow(product))
                    return product;
            }
            return startProduct;
        }

        /// <summary>
        /// Uses an identity transform because callers pass breps already moved into world space.
        /// The caller treats a null result as a product without geometry.
        /// </summary>
        static IwExtent3d? GetExtentsForBreps(IEnumerable<Brep> breps)
        {
            IwExtent3dBuilder builder = new();
            foreach (Brep brep in breps)
            {
                TransformSRT transform = TransformSRT.Identity();
                IwExtent3d? ext = BoundingBoxUtilities.CalculateExtents(brep, transform);
                builder.AddExtent(ext);
            }
            return builder.ToExtent();
        }

        /// <summary>
        /// A lazy iterator, so the query box and the lookups run only when it is enumerated. A
        /// known host of the related opening is the only result. Otherwise the nearby elements that
        /// are construction elements are returned.
        /// </summary>
        IEnumerable<QGuid> FindPossibleHosts(QGuid product, QGuid opening, RelationTableState relations, DeclarationTableState declarations, IwExtent3d productBox, SpatialIfcTree spatialTree, ScopeFilter scopeFilter)
        {
            // The product box is widened by the configured ratio so hosts whose faces just touch
            // the product are still found.
            IwExtent3d queryBox = productBox.GetRelativeExpanded(Options.BoundingBoxExpansionRatio);

            if (opening.IsValid)
            {
                QGuid host = relations.GetSingleRelated(opening, GuidRelationEnum.VoidsSubtractionToElement, scopeFilter);
                if (host.IsValid)
                {
                    yield return host;
                    yield break;
                }
            }
            foreach (QGuid elementGuid in CalculationUtilities.NearElements(queryBox, declarations, spatialTree, product, _tol, scopeFilter))
            {
                if (declarations.IsConstructionElement(elementGuid))
                    yield return elementGuid;
            }
        }

        /// <summary>
        /// Collects the host's instance paths, including those of its aggregated parts, so each
        /// part's brep is searched separately.
        /// </summary>
        async Task<List<InstancePath>> GetPaths(RelationTableState relations, QGuid hostGuid, ScopeFilter scopeFilter)
        {
            GeometryTable geometryCache = await _model.GetGeometry();
            return await CalculationUtilities.CollectInstancePathsWithAggregates(hostGuid, geometryCache, relations, scopeFilter);
        }

        /// <summary>
        /// A face becomes a seed when it is not one of the excluded lead faces and its world-space
        /// extents come within expansionDistance of the query box. Faces without extents are
        /// skipped.
        /// </summary>
        static void FindCandidateSeedFaces(in LabeledBrep labeledBrep, in HashSet<Face> leadFaces, in IwExtent3d queryBox, HashSet<Face> foundFaces, double expansionDistance)
        {
            foreach (Face queryFace in labeledBrep.Brep.EnumerateFaces())
            {
                if (!leadFaces.Contains(queryFace))
                {
                    IwExtent3d? extentsFace = BoundingBoxUtilities.CalculateExtents(queryFace, labeledBrep.Transformation);
                    if (extentsFace == null)
                        continue;
                    if (!extentsFace.Value.AreDisjoint(queryBox, expansionDistance))
                        foundFaces.Add(queryFace);
                }
            }
        }

        /// <summary>
        /// Sample points are the edge samples plus five surface samples per face, with duplicates
        /// removed by Union.
        /// </summary>
        static IEnumerable<IwVector3d> GenerateSamplePoints(Face face) => DetectionUtilities.SampleEdges(face).Select(p => p.Item1).Union(face.GetSamplePoints(5));

        /// <summary>
        /// Method to validate one opening, it returns true if the opening contains the product
        /// </summary>
        /// <param name="declarations">The declaration table of the model</param>
        /// <param name="opening">The opening found by other methods</param>
        async Task<bool> IsValidOpening(DeclarationTableState declarations, HashSet<FullSubentPath> opening, IwVector3d productCenter, QGuid product, IEnumerable<Brep> productBreps, ScopeFilter scopeFilter, bool allowBoundaryHits)
        {
            // The opening properties fill pooled patch and normal lists. The validator then
            // decides, with the given boundary-hit rule, whether the product lies in the opening.
            using var openingFacePatchesCheckout = ObjectPool.CheckoutList<(Face, IwSurface)>(opening.Count, out var openingFacePatches);
            using var openingFaceNormalsCheckout = ObjectPool.CheckoutList<IwVector3d>(opening.Count, out var openingFaceNormals);
            var openingInfo = await ComputeOpeningProperties(opening, scopeFilter, openingFaceNormals, openingFacePatches);
            OpeningValidator validator = new(openingInfo.Barycenter, openingInfo.Basis, openingFacePatches, openingFaceNormals, declarations) { AllowBoundaryHits = allowBoundaryHits };
            return await validator.DoesOpeningContainProducts(product, productCenter, productBreps);
        }

        /// <summary>
        /// True when secondFace appears among the adjacent faces of firstFace. This only makes
        /// sense for faces of the same brep.
        /// </summary>
        static bool AreAdjacent(in Face firstFace, in Face secondFace)
        {
            Face faceToUse = firstFace;
            foreach (Face adjacentFace in faceToUse.EnumerateAdjacentFaces(false))
            {
                if (adjacentFace.Equals(secondFace))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Faces of the same brep are connected when they are topologically adjacent. Faces of
        /// different breps are connected when some pair of their edges overlaps within _tol and
        /// meets smoothly, which costs one test per edge pair.
        /// </summary>
        async Task<bool> AreConnected(Face firstFace, TransformSRT firstTransformation, Face secondFace, TransformSRT secondTransformation)
        {
            if (firstFace.Brep.Equals(secondFace.Brep))
                return AreAdjacent(firstFace, secondFace);
            foreach (Edge firstEdge in firstFace.EnumerateEdges())
                foreach (Edge secondEdge in secondFace.EnumerateEdges())
                    if (AreOverlappingEdges(firstEdge, firstTransformation, secondEdge, secondTransformation, _tol, out IwExtent1d? firstResult, out IwExtent1d? secondResult) &&
                        CalculationUtilities.IsSmoothConnection(firstEdge, firstTransformation, firstFace, firstResult.GetValueOrDefault(), secondEdge, secondTransformation, secondFace, secondResult.GetValueOrDefault(), 0.001, 0.00001))
                        return true;
            return false;
        }

        /// <summary>
        /// Splits the opening faces into connected groups and appends them to
        /// connectivityComponents, largest bounding volume first.
        /// </summary>
        async Task FindConnectivityComponents(HashSet<FullSubentPath> paths, IwExtent3d elementBox, List<HashSet<FullSubentPath>> connectivityComponents)
        {
            using var visitedGroupsCheckout = ObjectPool.CheckoutHashSet<FullSubentPath>(paths.Count, out var visitedGroups);
            IwTree<(FullSubentPath, Face)> spatialTree = new(elementBox);
            List<(FullSubentPath, Face)> allPatches = new();
            // Faces are grouped by instance path so each brep is loaded and cloned into world
            // space only once. That is why AreConnected below uses identity transforms.
            foreach ((InstancePath path, var faceIds) in paths.GroupBy(fsp => fsp.InstancePath, fsp => fsp.SubentId, (path, faceIds) => (path, faceIds.Select(id => id.Id).ToList())))
            {
                LabeledBrep labeledBrep = await path.GetBrep();
                Brep brep = labeledBrep.Brep.GetTransformedClone(labeledBrep.Transformation);
                int i = 0;
                foreach (Face face in brep.GetFaces(faceIds))
                {
                    IwExtent3d? faceBox = face.CalculateBoundingBox();
                    if (!faceBox.HasValue)
                        continue;
                    FullSubentPath newPath = new(path, new SubentId(faceIds[i++], EType.Face));
                    // A spatial tree over the face boxes limits neighbour tests to faces whose
                    // boxes overlap.
                    spatialTree.AddToSpatialTree(faceBox.Value, (newPath, face));
                    allPatches.Add((newPath, face));
                }
            }
            Queue<(FullSubentPath, Face)> patchesToInspect = new();
            // compute max volume group
            List<(double, HashSet<FullSubentPath>)> orderedGroups = new();
            // Each face not yet visited seeds a breadth-first search. A face may be queued twice
            // before it is visited, but the group is a set, so it is stored once.
            foreach ((FullSubentPath firstPath, Face firstFace) in allPatches)
            {
                if (visitedGroups.Contains(firstPath))
                    continue;
                patchesToInspect.Enqueue((firstPath, firstFace));
                HashSet<FullSubentPath> innerGroup = new();
                IwExtent3dBuilder outExtent = new();
                while (patchesToInspect.Count > 0)
                {
                    (FullSubentPath currentPath, Face currentFace) = patchesToInspect.Dequeue();
                    // Faces flagged by HasFacesBehind are skipped and not marked visited. A seed
                    // skipped this way yields an empty group with volume zero, which sorts last.
                    if (HasFacesBehind(currentFace, spatialTree))
                        continue;
                    outExtent.AddExtent(currentFace.CalculateBoundingBox());
                    innerGroup.Add(currentPath);
                    visitedGroups.Add(currentPath);
                    IwExtent3d? extents = currentFace.CalculateBoundingBox();
                    if (extents == null)
                        continue;
                    // Only overlapping-box neighbours that are not yet visited and that pass
                    // AreConnected are queued.
                    foreach ((FullSubentPath otherPath, Face otherFace) in spatialTree.EnumerateObjectsInBox(extents.Value))
                    {
                        if (visitedGroups.Contains(otherPath))
                            continue;
                        if (await AreConnected(currentFace, TransformSRT.Identity(), otherFace, TransformSRT.Identity()))
                            patchesToInspect.Enqueue((otherPath, otherFace));
                    }
                }
                IwExtent3d? theBox = outExtent.ToExtent();
                // The group's volume is that of its combined bounding box, or zero when no extent
                // was built. For example, groups of volume 2.0 and 0.5 are output in that order.
                orderedGroups.Add((theBox?.Volume() ?? 0.0, innerGroup));
            }
            // sort by region volume
            connectivityComponents.AddRange(orderedGroups.OrderByDescending(p => p.Item1).Select(p => p.Item2));
        }

        /// <summary>
        /// Starts from the box diagonal times the expansion ratio. When the host's lead surfaces
        /// are available, the distance is raised to at least the distance from the box center to
        /// each surface, so seeds reach across the wall thickness. Example: a diagonal of 2.0 with
        /// ratio 0.1 gives 0.2, and surfaces 0.3 and 0.1 away raise it to 0.3.
        /// </summary>
        async Task<double> CalculateExpansionDistance(IwExtent3d targetBox, QGuid guid, ScopeFilter scopeFilter)
        {
            double defaultDistance = targetBox.DiagonalVector.Length() * Options.BoundingBoxExpansionRatio;
            var (leadSurfaces, error) = await LeadSurfaceCalc.GetLeadSurfaces(guid, _model, await _model.GetGeometryCache(), scopeFilter);
            if (error == null)
            {
                IwVector3d centerPoint = targetBox.Mid;
                double depthReference = leadSurfaces.GetReferenceSurface().DistanceToPoint(centerPoint);
                double depthOpposing = leadSurfaces.GetOpposingSurface().DistanceToPoint(centerPoint);
                return Math.Max(defaultDistance, Math.Max(depthReference, depthOpposing));
            }
            return defaultDistance;
        }

        /// <summary>
        /// For each instance of the host, faces near the product become seeds. The recessed groups
        /// the detector finds from them are added as face subentity paths.
        /// </summary>
        async Task FindOpeningFaces(RelationTableState relations, QGuid hostGuid, IwExtent3d elementBox, RecessedFacesDetector openingDetector, HashSet<FullSubentPath> foundOpeningFaces, ScopeFilter scopeFilter)
        {
            List<InstancePath> instancesPaths = await GetPaths(relations, hostGuid, scopeFilter);
            double expansionDistance = await CalculateExpansionDistance(elementBox, hostGuid, scopeFilter);
            foreach (InstancePath instance in instancesPaths)
            {
                var (leadSurfaces, error) = await LeadSurfaceCalc.GetLeadSurfaces(instance.ProductGuid, _model, await _model.GetGeometryCache(), scopeFilter);
                LabeledBrep labeledBrep = await instance.GetBrep();
                // The reference and opposing faces of the lead surfaces are excluded from the
                // seeds. If the lead surfaces fail, nothing is excluded and null is passed to the
                // detector.
                HashSet<Face>? opposingFaces = error == null ? leadSurfaces.GetOpposingFaces(labeledBrep).ToHashSet() : null;
                HashSet<Face>? referenceFaces = error == null ? leadSurfaces.GetReferenceFaces(labeledBrep).ToHashSet() : null;
                // Capacity is at least 1, even when no lead faces exist.
                using var unwantedCheckout = ObjectPool.CheckoutHashSet<Face>(Math.Max((referenceFaces?.Count ?? 0) + (opposingFaces?.Count ?? 0), 1), out var unwanted);
                if (referenceFaces != null)
                    unwanted.UnionWith(referenceFaces);
                if (opposingFaces != null)
                    unwanted.UnionWith(opposingFaces);
                using var foundFacesCheckout = ObjectPool.CheckoutHashSet<Face>(10, out var foundFaces);
                FindCandidateSeedFaces(labeledBrep, unwanted, elementBox, foundFaces, expansionDistance);
                // Without seeds the detector is not run, so groups from the previous instance are
                // not read again.
                if (foundFaces.IsNullOrEmpty())
                    continue;
                openingDetector.ExamineSeedFaces(labeledBrep, foundFaces, referenceFaces, opposingFaces);
                foreach (var recessedGroup in openingDetector.RecessedFacesGroups)
                {
                    foreach (Face faceToAdd in recessedGroup)
                        foundOpeningFaces.Add(new FullSubentPath(instance, new SubentId(faceToAdd.GetIndex(), SubentId.EType.Face)));
                }
            }
        }

        private partial class OpeningValidator
        {
            /// <summary>
            /// Center of the opening, passed in by the caller from the computed properties.
            /// </summary>
            private readonly IwVector3d _openingCenter;
            /// <summary>
            /// Opening basis, or the axis-aligned basis when none was computed. _isOpeningCSKnown
            /// records which case applies.
            /// </summary>
            private readonly IwBasis _openingCS;
            private readonly IEnumerable<(Face, IwSurface)> _openingFaces;
            private readonly IEnumerable<IwVector3d> _directions;
            /// <summary>
            /// Pseudo box of the opening faces in _openingCS. Because the basis is never null after
            /// the fallback, it is only null when the builder produces no box.
            /// </summary>
            private readonly IwPseudoBox? _openingBox;
            private readonly DeclarationTableState _declarations;
            /// <summary>
            /// Opening brep built lazily on the first precise check and reused after that.
            /// </summary>
            private Brep? _openingBrep;
            private readonly bool _isOpeningCSKnown;

            public bool AllowBoundaryHits { get; set; } = true;

            public OpeningValidator(IwVector3d openingCenter, IwBasis? openingCS, IEnumerable<(Face, IwSurface)> openingFaces, IEnumerable<IwVector3d> directions, DeclarationTableState declarations)
            {
                _openingCenter = openingCenter;
                _isOpeningCSKnown = openingCS.HasValue;
                _openingCS = openingCS ?? IwBasis.ForAABB();
                _openingFaces = openingFaces;
                _directions = directions;
                _openingBox = GetPseudoBox(openingFaces.Select(fp => fp.Item1), _openingCS);
                _declarations = declarations;
            }

            public bool AllowPreciseCheck { get; set; }

            /// <summary>
            /// True as soon as any product brep passes the precise clash check.
            /// </summary>
            public async Task<bool> DoesOpeningContainProductsPrecise(IEnumerable<Brep> productBreps)
            {
                foreach (Brep brep in productBreps)
                {
                    if (await CheckOpeningVisibilityPrecise(brep, AllowBoundaryHits))
                        return true;
                }
                return false;
            }

            /// <summary>
            /// Builds the opening brep from the faces once. If that fails, it returns false, and
            /// the build is tried again on the next call.
            /// </summary>
            private async Task<bool> CheckOpeningVisibilityPrecise(Brep brep, bool allowTouches)
            {
                if (!_openingBrep.HasValue)
                    _openingBrep = await GenerateSubtractorFromOpening(_openingFaces.Select(fp => fp.Item1));
                if (!_openingBrep.HasValue)
                    return false;
                ClashOptions options = new(ClashMode.Regular, null);
                BrepClashType clashType = _openingBrep.Value.Clash(brep, options).Type;
                // No clash or only distance means outside. A touch counts only when touches are
                // allowed. Any other clash type counts as inside.
                return clashType switch
                {
                    BrepClashType.None or BrepClashType.NoClash or BrepClashType.NoClashWithDistance or BrepClashType.Distance => false,
                    BrepClashType.Touch or BrepClashType.TouchInside => allowTouches,
                    _ => true
                };
            }

            /// <summary>
            /// True on the first brep hit by the ray, using each brep's own tolerance.
            /// </summary>
            private static bool IsElementHit(in IwVector3d testPoint, in IwVector3d testDirection, in IEnumerable<Brep> breps)
            {
                foreach (Brep brep in breps)
                {
                    if (brep.IsHitByRay(testPoint, testDirection, brep.GetTolerance(), false).HasValue)
                        return true;
                }
                return false;
            }

            /// <summary>
            /// Merges each brep's pseudo box in the given basis. A null basis gives null.
            /// </summary>
            private static IwPseudoBox? GetPseudoBox(IEnumerable<Brep> breps, IwBasis? basis)
            {
                if (!basis.HasValue)
                    return null;
                IwPseudoBoxBuilder builder = new(basis.Value);
                foreach (Brep brep in breps)
                {
                    IwPseudoBox? box = brep.CalculatePseudoBox(true, false, false, basis.Value);
                    builder.AddBox(box);
                }
                return builder.ToPseudoBox(0);
            }

            /// <summary>
            /// Like the brep overload, but merges each face's box as an aligned box.
            /// </summary>
            private static IwPseudoBox? GetPseudoBox(IEnumerable<Face> faces, IwBasis? basis)
            {
                if (!basis.HasValue)
                    return null;
                IwPseudoBoxBuilder builder = new(basis.Value);
                foreach (Face face in faces)
                {
                    IwPseudoBox? box = face.CalculatePseudoBox(true, true, false, basis.Value);
                    builder.AddAlignedBox(box);
                }
                return builder.ToPseudoBox(0);
            }

            /// <summary>
            /// Projects the eight box corners onto the plane and returns their 2D extents. A corner
            /// that cannot be dropped adds the default point.
            /// </summary>
            private static IwExtent2d? GetProjectedExtents(in IwPseudoBox extents, in IwPlane plane)
            {
                IwExtent2dBuilder builder = new();
                Span<IwVector3d> corners = stackalloc IwVector3d[8];
                extents.CalcCorners(corners);
                foreach (IwVector3d corner in corners)
                    builder.AddPoint(plane.DropPoint(corner, null).GetValueOrDefault());
                return builder.ToExtent();
            }

            /// <summary>
            /// Compares the opening and product extents along the opening's third axis. Zero or
            /// missing opening depth accepts the product. A product more than 10 times deeper than
            /// the opening is rejected. If they overlap, the product is accepted unless it is more
            /// than 10 times deeper than the overlap; for example, depth 0.2 with overlap 0.1 gives
            /// 2 and is accepted. Without overlap, the product must be allowed to touch and must
            /// touch end to end. Doors and windows are then accepted, and other products only up to
            /// 0.75 of the opening depth.
            /// </summary>
            private bool CheckProductAndOpeningRatios(in QGuid product, in IwPseudoBox openingBox, in IwPseudoBox productBox, bool isTouchAllowed)
            {
                // Uses only the box's Min and Max points, dotted with the axis, as the projected
                // interval.
                static IwExtent1d? ProjectOnAxis(in IwPseudoBox extents, in IwVector3d axis)
                {
                    IwExtent1dBuilder builder = new();
                    builder.AddValue(extents.Min.Dot(axis));
                    builder.AddValue(extents.Max.Dot(axis));
                    return builder.ToExtent();
                }

                IwExtent1d? openingExtent = ProjectOnAxis(openingBox, openingBox.GetBasis().ZAxis);
                IwExtent1d? productExtent = ProjectOnAxis(productBox, openingBox.GetBasis().ZAxis);
                if (openingExtent.HasValue && productExtent.HasValue && !DoubleCompare.Zero(openingExtent.Value.Length, 1e-10))
                {
                    if (DoubleCompare.Greater(productExtent.Value.Length / openingExtent.Value.Length, 10, 1e-10))
                        return false;
                    IwExtent1d? overlap = openingExtent.Value.Intersect(productExtent.Value);
                    if (overlap.HasValue && !DoubleCompare.Zero(overlap.Value.Length, 1e-10))
                        return !DoubleCompare.Greater(productExtent.Value.Length / overlap.Value.Length, 10, 1e-10);
                    if (!isTouchAllowed)
                        return false;
                    if (!DoubleCompare.Equal(productExtent.Value.Min, openingExtent.Value.Max, 1e-10) &&
                        !DoubleCompare.Equal(productExtent.Value.Max, openingExtent.Value.Min, 1e-10))
                        return false;
                    if (TypesUtilities.IsWindowOrDoor(_declarations, product))
                        return true;
                    return !DoubleCompare.Greater(productExtent.Value.Length / openingExtent.Value.Length, 0.75, 1e-10);
                }
                return true;
            }
        }
    }
}
