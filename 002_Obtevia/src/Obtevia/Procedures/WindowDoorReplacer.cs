/*
 * Replaces existing window or door products with copies of a template set of products. Initialize
 * measures the template's center, opening axis, depths and default reference point, and
 * AddProductToReplace records one description per product to replace. DoReplacement then turns
 * each description's openings into subtractor patches and copies the template once per
 * description. It heals and cuts openings with each description's transform, applies all collected
 * changes together, and only then deletes the replaced products. The static Replace overloads run
 * that whole sequence on a fresh instance.
 */
using Teltazo.SolidsSharp.Core;
using Newtonsoft.Json;
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using OblaVio.BrepVariants;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace Obtevia.Procedures
{
    public partial class WindowDoorReplacer : WindowDoorMover
    {
        /// <summary>
        /// Anchor position on the product; Initialize picks eMiddleCenter as the default, or
        /// eBottomCenter when any template product is an IfcWall.
        /// </summary>
        public enum EReferencePoint
        {
            eTopLeft,
            eTopCenter,
            eTopRight,
            eMiddleLeft,
            eMiddleCenter,
            eMiddleRight,
            eBottomLeft,
            eBottomCenter,
            eBottomRight
        }

        // replaces openings of these products (these products of these descriptions are the children)
        public struct WindowDoorDescription
        {
            /// <summary>
            /// Each product paired with the opening subentities it owns;
            /// CreatePatchesForReplacedProducts turns these into subtractor patches, and Owners
            /// reads their instance paths.
            /// </summary>
            public List<(QGuid product, HashSet<GeometryTable.FullSubentPath> openings)> Openings { get; set; }
            /// <summary>
            /// Products deleted once replacement succeeds; FindProductsToSubtractFrom also keeps
            /// them out of the cut targets.
            /// </summary>
            public HashSet<QGuid> Products { get; set; }
            public List<(EReferencePoint type, IwVector3d point)> ReferencePoints { get; set; }
            public List<(IwVector3d point, TransformSRT transform)> PredefinedTransforms { get; set; }
            public IwVector3d AxisX { get; set; }
            public IwVector3d AxisY { get; set; }
            public IwVector3d AxisZ { get; set; }
            public IwVector3d Barycenter { get; set; }
            public double Depth { get; set; }
            /// <summary>
            /// Placement given to HealAndCutOpenings for this product; UpdateTransformFor and
            /// FlipTransformations overwrite it.
            /// </summary>
            public TransformSRT Transform { get; set; }
            /// <summary>
            /// Null when no reference point has been chosen for this description.
            /// </summary>
            public EReferencePoint? CurrentReferencePointType { get; set; }
        }


        /// <summary>
        /// Template axes and depths, set once by Initialize; each depth is the distance to the
        /// first opening along +Y or −Y, or 0 when none is found.
        /// </summary>
        private IwVector3d _originalAxisX;
        private IwVector3d _originalAxisY;
        private double _originalDepth;
        private double _originalFlippedDepth;

        /// <summary>
        /// Used when a caller passes no reference point of its own.
        /// </summary>
        private EReferencePoint _defaultReferencePoint;


        /// <summary>
        /// Keyed by the product being replaced; values are structs, so every change must be written
        /// back through the indexer.
        /// </summary>
        Dictionary<QGuid, WindowDoorDescription> _productsToReplace = new Dictionary<QGuid, WindowDoorDescription>();


        public WindowDoorReplacer(MT19937 twister = null)
            : base(twister)
        { }

        /// <summary>
        /// Also drops the cached template reference points, so a reused instance does not keep data
        /// from the previous template.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            _productsToReplace.Clear();
            _templateReferencePoints = null;
        }


        /// <summary>
        /// This and the following projections all read the same dictionary, so without writes in
        /// between they come in the same entry order.
        /// </summary>
        public IEnumerable<QGuid> ToReplace => _productsToReplace.Keys;

        public IEnumerable<TransformSRT> Transformations => _productsToReplace.Values.Select(data => data.Transform);

        public IEnumerable<HashSet<GeometryTable.FullSubentPath>> Openings => _productsToReplace.Values.SelectMany(data => data.Openings).Select(op => op.openings);

        /// <summary>
        /// One instance path per opening subentity, so an owner with several openings appears more
        /// than once.
        /// </summary>
        public IEnumerable<GeometryTable.InstancePath> Owners => _productsToReplace.Values.SelectMany(data => data.Openings).SelectMany(op => op.openings).Select(fsp => fsp.InstancePath);


        /// <summary>
        /// Returns a copy of the struct; changing it does not affect the stored description.
        /// </summary>
        public WindowDoorDescription? FindDescription(QGuid product) => _productsToReplace.TryGetValue(product, out var description) ? description : null;


        /// <summary>
        /// Returns false only when Initialize fails or DoReplacement fails; each product is added
        /// with the same reference point and flip setting, and the results of AddProductToReplace
        /// are not checked.
        /// </summary>
        public static async Task<bool> Replace(IEnumerable<QGuid> productsToReplace, IEnumerable<QGuid> replaceWith, Model modelContext, Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter, MT19937 twister, EReferencePoint? targetReferencePoint = null, bool flip = false, ErrorCollection replaceErrors = null)
        {
            WindowDoorReplacer replacer = new WindowDoorReplacer(twister);
            bool initialized = await replacer.Initialize(replaceWith, modelContext, scopeFilter, null);
            if(!initialized)
            {
                return false;
            }
            foreach(var product in productsToReplace)
            {
                await replacer.AddProductToReplace(product, scopeFilter, null, targetReferencePoint, flip);
            }
            bool success = await replacer.DoReplacement(replaceErrors, isCanceledWithYield, scopeFilter);
            return success;
        }
        /// <summary>
        /// Same sequence, but each product gets an explicit transform instead of a reference point
        /// and flip.
        /// </summary>
        public static async Task<bool> Replace(Dictionary<QGuid,TransformSRT> toReplace, IEnumerable<QGuid> replaceWith, Model modelContext, Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter, MT19937 twister, ErrorCollection replaceErrors = null)
        {
            WindowDoorReplacer replacer = new WindowDoorReplacer(twister);
            bool initialized = await replacer.Initialize(replaceWith, modelContext, scopeFilter, null);
            if(!initialized)
            {
                return false;
            }
            foreach(var (product, transform) in toReplace)
            {
                await replacer.AddProductToReplace(product, scopeFilter, transform);
            }
            bool success = await replacer.DoReplacement(replaceErrors, isCanceledWithYield, scopeFilter);
            return success;
        }


        public async override Task<bool> Initialize(IEnumerable<QGuid> products, Model model, ScopeFilter scopeFilter, HashSet<QGuid> allowedProducts = null)
        {
            // State is cleared before base initialization so a failed re-initialization leaves no
            // stale descriptions.
            _productsToReplace.Clear();
            _templateReferencePoints = null;

            bool initialized = await base.Initialize(products, model, scopeFilter, allowedProducts);

            if (!initialized)
            {
                return false;
            }

            // Without products to move or a center point, no axes or depths can be measured.
            if (ProductsToMove.Count == 0 || this.CenterPoint == null)
            {
                return false;
            }

            // A missing opening axis falls back to UnitY before both axes are corrected together.
            _originalAxisY = this.OpeningAxis ?? IwVector3d.UnitY;
            (_originalAxisX, _originalAxisY) = CorrectAxis(IwVector3d.UnitX, IwVector3d.UnitY, _originalAxisY, IwVector3d.Zero);
            // A null distance (no opening found) becomes a depth of 0.
            _originalDepth = (await this.GetDistanceToFirstOpening(_originalAxisY, this.CenterPoint.Value)) ?? 0;
            _originalFlippedDepth = (await this.GetDistanceToFirstOpening(-_originalAxisY, this.CenterPoint.Value)) ?? 0;

            _defaultReferencePoint = EReferencePoint.eMiddleCenter;

            var declarations = await model.GetDeclarationTable();
            if (this.ProductsToMove.Any(guid => declarations.IsOfType(guid, IfcObjectDefinitionEnum.IfcWall)))
            {
                _defaultReferencePoint = EReferencePoint.eBottomCenter;
            }

            return true;
        }

        /// <summary>
        /// Flip transformations are calculated from the original axes transformation, not from the 
        /// axes transformations as currently applied. If the doFlip is supposed to be set false, 
        /// the original transformation will be applied again.
        /// </summary>
        /// <param name="doFlip"></param>
        /// <param name="scopeFilter"></param>
        /// <returns></returns>
        public async Task FlipTransformations(bool doFlip, ScopeFilter scopeFilter)
        {
            // Keys are snapshotted so the writes back into the dictionary inside the loop do not
            // affect enumeration.
            var actualElements = _productsToReplace.Keys.ToArray();
            foreach(var actualElement in actualElements)
            {
                if(!_productsToReplace.TryGetValue(actualElement, out var description))
                {
                    continue;
                }

                // Recomputed from the stored description and doFlip, then stored back because the
                // struct is a copy.
                description = await FillPredefinedTransformations(description, doFlip, scopeFilter);
                _productsToReplace[actualElement] = description;

            }
        }


        /// <summary>
        /// Replaces the windows
        /// </summary>
        /// <param name="replacementErrors"></param>
        /// <returns></returns>
        public async Task<bool> DoReplacement(ErrorCollection replacementErrors, Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter)
        {
            // Subtractors must exist before patches and cuts are computed.
            await InitializeSubtractors(replacementErrors, isCanceledWithYield, scopeFilter);

            var patchesForReplacedProducts = await CreatePatchesForReplacedProducts(replacementErrors);

            var changesets = new List<ChangeSet>();
            var changes = new Dictionary<GeometryTable.InstancePath, Brep>();

            var createdCopies = new HashSet<QGuid>();
            var productsToRemove = new HashSet<QGuid>();

            // One copy set per description, consumed by position, so the dictionary must not
            // change between this call and the loop.
            var originalsToCopies = await CopyOriginalProducts(_productsToReplace.Count, scopeFilter);
            int idx = 0;
            foreach (var (productToReplace, description) in _productsToReplace)
            {
                var originalToCopy = originalsToCopies[idx++];
                // Products without openings have no patch entry, and patches stays null.
                patchesForReplacedProducts.TryGetValue(productToReplace, out var patches);
                productsToRemove.UnionWith(description.Products);

                // Entries that map a product to itself are originals reused as-is, so only
                // differing values count as new copies to clean up.
                createdCopies.UnionWith(originalToCopy.Where(item => item.Key != item.Value).Select(item => item.Value));

                (bool success, ChangeSet changeset) = await HealAndCutOpenings(description.Transform, scopeFilter, isCanceledWithYield, changes, true, originalToCopy, patches, replacementErrors);
                if (!success)
                {
                    // The first failure removes every copy created so far, including those for
                    // earlier, successful descriptions, and aborts.
                    await DeleteCreatedCopies(createdCopies, scopeFilter, replacementErrors);
                    replacementErrors?.AddError(new CalculationError(QLogLevel.Warning, $"Failed to replace a product.", null, productToReplace));
                    return false;
                }
                changesets.Add(changeset);
            }

            // All edits are applied in one step after every description succeeded.
            if (!await ApplyChanges(changes, changesets, scopeFilter, replacementErrors, true))
            {
                await DeleteCreatedCopies(createdCopies, scopeFilter, replacementErrors);
                replacementErrors?.AddError(new CalculationError(QLogLevel.Warning, $"Failed to apply changes.", null));
                return false;
            }

            // Old products are deleted only after the changes were applied, so a failure leaves
            // them in place.
            await RemoveExistingWindows(productsToRemove, replacementErrors, scopeFilter);

            return true;
        }


        /// <summary>
        /// Moves geometry from the original frame into the new one: optional 180° flip about
        /// flipAxis through flipPoint (origin by default), move the original center to the origin,
        /// undo the original axes, rotate to the new axes, move to newCenter. With equal axes and
        /// no flip, originalCenter (1,0,0) and newCenter (4,2,0) give a plain shift of (3,2,0).
        /// </summary>
        public static TransformSRT CalculateTransformForReplacement(IwVector3d originalCenter, IwVector3d originalX, IwVector3d originalY, IwVector3d newCenter, IwVector3d newX, IwVector3d newY, IwVector3d? flipAxis = null, IwVector3d? flipPoint = null)
        {
            var translation = TransformCreator.Translation(newCenter);
            var rotation = TransformCreator.RotateToAxes(newX, newY);
            var originalRotationInverse = TransformCreator.RotateToAxes(originalX, originalY).Invert();
            var point = flipPoint ?? IwVector3d.Zero;
            var flipTransform = flipAxis == null ? TransformSRT.Identity() : TransformCreator.RotationAroundAxis(point, flipAxis.Value, 180.0);
            var translationToOrigin = TransformCreator.Translation(-originalCenter);
            var transformation = translation.ConcatenateAfter(rotation)
                                            .ConcatenateAfter(originalRotationInverse)
                                            .ConcatenateAfter(translationToOrigin)
                                            .ConcatenateAfter(flipTransform);
            return transformation;
        }

        /// <summary>
        /// Updates the transformation for the given product.
        /// </summary>
        /// <returns>True if the transformation could be successfully updated, false otherwise.</returns>
        public bool UpdateTransformFor(QGuid product, TransformSRT newTransform)
        {
            // Returns false when the product was never registered; no entry is created.
            if (!_productsToReplace.TryGetValue(product, out var replaceDescription))
            {
                return false;
            }

            replaceDescription.Transform = newTransform;

            // Written back because replaceDescription is a copy of the stored struct.
            _productsToReplace[product] = replaceDescription;
            return true;
        }

        protected async override Task FindProductsToSubtractFrom(Brep subtractor, HashSet<QGuid> productsToSubtractFrom, ScopeFilter scopeFilter, bool preciseCheck)
        {
            await base.FindProductsToSubtractFrom(subtractor, productsToSubtractFrom, scopeFilter, preciseCheck);
            // Products about to be deleted are dropped from the targets so openings are not cut
            // into them.
            productsToSubtractFrom.RemoveWhere(guid => _productsToReplace.Values.Any(descr => descr.Products.Contains(guid)));
        }


        private async Task RemoveExistingWindows(IEnumerable<QGuid> products, ErrorCollection errors, ScopeFilter scopeFilter)
        {
            var relationTable = await Model.GetRelationTable();

            var toDelete = new HashSet<QGuid>();
            foreach (var product in products)
            {
                // A product aggregated into a parent is deleted through that parent; the set
                // avoids deleting a shared parent twice.
                var parent = relationTable.GetSingleRelated(product, GuidRelationEnum.AggregatesPartToWhole, scopeFilter);
                var toRemove = parent.IsValid ? parent : product;
                toDelete.Add(toRemove);
            }
            await ProductDeletingHelper.DeleteEntities(Model, toDelete, errors, scopeFilter);
        }



        /// <summary>
        /// Only products with openings get an entry; DoReplacement treats a missing entry as no
        /// patches.
        /// </summary>
        private async Task<Dictionary<QGuid, List<(QGuid subtractFrom, List<(GeometryTable.InstancePath instancePath, Brep brep)> patches)>>> CreatePatchesForReplacedProducts(ErrorCollection errors)
        {
            var patchesForProducts = new Dictionary<QGuid, List<(QGuid subtractFrom, List<(GeometryTable.InstancePath instancePath, Brep brep)> patches)>>();

            foreach (var (product, description) in _productsToReplace)
            {
                if(description.Openings.IsNullOrEmpty())
                {
                    continue;
                }
                var patches = new List<(QGuid subtractFrom, List<(GeometryTable.InstancePath instancePath, Brep brep)> patches)>();
                await OpeningExtractor.GenerateSubtractors(description.Openings, patches);
                patchesForProducts.Add(product, patches);
            }
            return patchesForProducts;
        }

        private static bool IsDoorOrWindow(QGuid product, DeclarationTableState declarations, RelationTableState relations, ScopeFilter scopeFilter)
        {
            // The parent's type decides when one exists; otherwise the product's own type is
            // checked.
            var parent = relations.GetParent(product, scopeFilter);
            var candidate = parent.IsValid ? parent : product;
            return declarations.IsWindowOrDoor(candidate);
        }

        private static IwPseudoBox? CalculatePseudoBox(LabeledBrep lBrep, in IwBasis basis, TransformSRT? transform = null)
        {
            // The optional transform is applied on top of the labeled brep's own transformation;
            // null means identity, and the clone leaves the source brep untouched.
            var basisBrep = lBrep.Brep.GetTransformedClone(transform.GetValueOrDefault(TransformSRT.Identity()).ConcatenateAfter(lBrep.Transformation));
            var pseudoBox = basisBrep.CalculatePseudoBox(true, false, false, basis);

            return pseudoBox;
        }

    }
}
