/*
 * Deletes products from a model by recording removals into a ModelModifications set, which is then
 * applied to the model. The full path expands the requested guids to their complete subtree and
 * pulls in related voids and fillings. If asked, it then heals the openings of deleted windows and
 * doors and adds the products found inside them, and expands the set again. Each product fully
 * inside the scope gets its declaration, relations, properties, geometry, material,
 * classifications and metadata removed; the others are taken out of the scope instead.
 * SimpleDeleteProduct does the same removals for one guid with no expansion and no scope check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obtevia.CalculationBasis;
using Obtevia.Library;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using OblaVio;
using OblaVio.BrepVariants;
using OblaVio.LocalOperations;
using OblaVio.Transformations;

namespace Obtevia.Procedures
{
    public static class ProductDeletingHelper
    {
        #region Public methods

        /// <summary>
        /// Starts a modification set from the model, records every deletion into it through the
        /// overload below, and applies it to the model only after all recording is done.
        /// </summary>
        public static async Task DeleteEntities(Model modelContext, IEnumerable<QGuid> products, ErrorCollection errors, ScopeFilter scopeFilter, bool deleteOpenings = false)
        {
            var modelModification = await ModelModifications.StartFrom(modelContext);
            await DeleteEntities(modelContext, modelModification, products, scopeFilter, errors, deleteOpenings);
            await modelContext.ApplyModification(modelModification);
        }

        /// <summary>
        /// Use this overload instead of the other ones when you don't need to make any composite changes. 
        /// </summary>
        public static async Task DeleteEntities(Model model, ModelModifications modelModifications, IEnumerable<QGuid> productGuids, ScopeFilter scopeFilter, ErrorCollection errors, bool deleteOpenings = false)
        {
            var geometryTable = await model.GetGeometry();
            var materialTable = await model.GetMaterials();
            var classificationTable = await model.GetClassificationSystem();
            var geometryMetaDataTable = await model.GetGeometryMetaData();
            var declarationTable = await model.GetDeclarationTable();
            var relationTable = await model.GetRelationTable();
            var properties = await model.GetPropertyTable();

            // Passed to the subtree walk as a predicate that is false for guids the declaration
            // table reports as invisible spatial elements.
            Func<QGuid, bool> invisibleSpatialElementFilter = g => !declarationTable.IsInvisibleSpatialElement(g);

            var products = CalculationUtilities.GetCompleteSubTree(productGuids, declarationTable, relationTable, scopeFilter, invisibleSpatialElementFilter);

            // Mutates the list in place, appending related voids and fillings, so later steps see
            // them as products to delete.
            IncludeVoidsAndFills(products, relationTable, scopeFilter);

            var geomDiff = modelModifications.GeometryTableModifications;
            var geomMetaDiff = modelModifications.GeometryMetaDataModifications;

            // When healing openings, RemoveOpeningFaces applies its geometry changes to the model
            // right away, before the rest of the deletions recorded here.
            if (deleteOpenings)
            {
                // The pooled set goes back to the pool at the end of this block, so its contents
                // are copied into products inside the block.
                using var checkout = ObjectPool.CheckoutHashSet<QGuid>(products.Count, out var productsInsideOpenings);

                await HealOpenings(products, declarationTable, model, productsInsideOpenings, geomDiff, geomMetaDiff, errors, scopeFilter);

                products.AddRange(productsInsideOpenings);
            }

            // Expanded a second time so products found inside openings also bring their own
            // subtrees.
            products = CalculationUtilities.GetCompleteSubTree(products, declarationTable, relationTable, scopeFilter, invisibleSpatialElementFilter);

            var materialModif = modelModifications.MaterialModifications;
            var classificationModif = modelModifications.ClassificationModifications;
            var declarationTableModif = modelModifications.DeclarationTableModifications;
            var relationTableModif = modelModifications.RelationTableModifications;

            using var checkout2 = ObjectPool.CheckoutHashSet<QGuid>(products.Count, out var outsideOfScope);

            foreach (var e in products)
            {
                // A product that is only partly in scope ends up in outsideOfScope, and none of
                // its tables are touched here.
                if (scopeFilter.IsFullyInScope(e, relationTable, declarationTable))
                {
                    declarationTableModif.IncludeRemoval(e);
                    RemoveRelations(e, relationTable, relationTableModif);
                    RemoveProperties(e, properties, modelModifications);

                    geomDiff.DetachGeometry(e, geometryTable);
                    materialModif.DetachMaterial(e, materialTable);
                    classificationModif.DetachAllClassifications(e, classificationTable);
                    geomMetaDiff.DetachAllMetadata(e, geometryMetaDataTable);
                }
                else
                {
                    outsideOfScope.Add(e);
                }
            }

            // Skips the awaited scope call when every product could be removed outright.
            if (outsideOfScope.Count > 0)
            {
                await scopeFilter.RemoveFromScope(outsideOfScope, model);
            }
        }

        /// <summary>
        /// Use this when deleting a product that isn't a part of another product.
        /// </summary>
        public static async Task DeleteProduct(Model modelContext, QGuid productGuid, ErrorCollection errors, ScopeFilter scopeFilter, bool deleteOpenings = false)
        {
            // Rejects an invalid guid before any table is fetched or modification is started.
            if (!productGuid.IsValid)
            {
                throw new Exception("Invalid input data");
            }

            await DeleteEntities(modelContext, new[] { productGuid }, errors, scopeFilter, deleteOpenings);
        }

        /// <summary>
        /// Use this only when deleting a product that is a part of another product or in other rare cases.
        /// </summary>
        public static async Task SimpleDeleteProduct(Model modelContext, ModelModifications modifications, QGuid productGuid, ErrorCollection errors, ScopeFilter scopeFilter, bool deleteOpenings = false)
        {
            // Unlike DeleteEntities there is no subtree expansion, no void or fill expansion and
            // no scope check, and the modifications are not applied here; the caller must apply
            // them.
            if (!productGuid.IsValid)
            {
                throw new Exception("Invalid input data");
            }

            var geomTable = await modelContext.GetGeometry();
            var materialTable = await modelContext.GetMaterials();
            var classificationTable = await modelContext.GetClassificationSystem();
            var geomMetaData = await modelContext.GetGeometryMetaData();
            var declarationTable = await modelContext.GetDeclarationTable();

            var geomMetaDiff = modifications.GeometryMetaDataModifications;
            var geomDiff = modifications.GeometryTableModifications;

            if (deleteOpenings)
            {
                // Heals the openings of the single product when it is a window or door; the set of
                // products found inside openings is not read afterwards.
                await HealOpenings(new List<QGuid> { productGuid }, declarationTable, modelContext, new HashSet<QGuid>(), geomDiff, geomMetaDiff, errors, scopeFilter);
            }

            modifications.DeclarationTableModifications.IncludeRemoval(productGuid);
            var relationTable = await modelContext.GetRelationTable();
            RemoveRelations(productGuid, relationTable, modifications.RelationTableModifications);
            RemoveProperties(productGuid, await modelContext.GetPropertyTable(), modifications);
            geomDiff.DetachGeometry(productGuid, geomTable);
            modifications.MaterialModifications.DetachMaterial(productGuid, materialTable);
            modifications.ClassificationModifications.DetachAllClassifications(productGuid, classificationTable);
            geomMetaDiff.DetachAllMetadata(productGuid, geomMetaData);
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Recursive: items reached through the voids and fills-opening relations are expanded
        /// first and then appended, while items reached through FillsElementToOpening are appended
        /// without expansion. For example, if A relates to B by voids and B relates to C by
        /// fills-opening, the recursive call turns [B] into [B, C], and A's list gains B and C.
        /// </summary>
        private static void IncludeVoidsAndFills(List<QGuid> objectsToDelete, RelationTableState relationTable, ScopeFilter scopeFilter)
        {
            // Also ends the recursion when a product has no related voids or fillings.
            if (objectsToDelete.Count == 0)
            {
                return;
            }

            // Iterates over a copy because the loop appends to the same list; appended items are
            // not revisited here except through the recursive call.
            foreach (var gToDelete in objectsToDelete.ToArray())
            {
                var relVoids = relationTable.GetRelated(gToDelete, GuidRelationEnum.VoidsElementToSubtraction, scopeFilter);
                var relFillers = relationTable.GetRelated(gToDelete, GuidRelationEnum.FillsOpeningToElement, scopeFilter);

                var openingsForOpenings = relVoids.Concat(relFillers).ToList();

                IncludeVoidsAndFills(openingsForOpenings, relationTable, scopeFilter);

                objectsToDelete.AddRange(openingsForOpenings);

                var relOtherOpenings = relationTable.GetRelated(gToDelete, GuidRelationEnum.FillsElementToOpening, scopeFilter);

                objectsToDelete.AddRange(relOtherOpenings);
            }
        }

        /// <summary>
        /// If you are lucky and the model provider supports outside scope changes then openings could be removed automatically for products that are partially inside the scope.
        /// </summary>
        public static async Task RemoveOpeningFaces(List<(QGuid opening, List<GeometryTable.FullSubentPath> openingFaces)> openings, Model model, GeometryTableModifications geomDiff, GeometryMetaDataModifications geomMetaDiff, ErrorCollection errors)
        {
            // Each opening gets its own error collection, so its failures can be wrapped with
            // context before they join the caller's errors.
            foreach (var (_, subents) in openings)
            {
                var errorsOp = new ErrorCollection("");

                // The transform and instance path are ignored; only subtracting features are
                // removed from the listed faces.
                Func<Brep, List<int>, TransformSRT, GeometryTable.InstancePath, Task<Brep>> f = async (brep, faces, _, _) => FaceRemoval.RemoveFaces(brep, faces, FaceRemovalType.OnlySubtractingFeatures);

                var geomMetaData = await model.GetGeometryMetaData();

                await DirectGeometryChange.ExecuteFaceOperation(subents, f, geomMetaData, geomDiff, geomMetaDiff, errorsOp);

                if (!errorsOp.IsEmpty())
                {
                    errors.AddErrors(errorsOp.Errors.Select(e => e.WrapInContext(QLogLevel.Error, "Failed to remove openings for product")));
                }
            }

            // Applies all accumulated face removals to the model at once, after every opening has
            // been processed.
            await model.ApplyModification(geomDiff, geomMetaDiff);
        }

        private static async Task HealOpenings(IEnumerable<QGuid> products, DeclarationTableState declarationTable, Model modelContext, HashSet<QGuid> productsInsideOpenings, GeometryTableModifications geomDiff, GeometryMetaDataModifications geomMetaDiff, ErrorCollection errorCollection, ScopeFilter scopeFilter)
        {
            // The openings to heal are those of the windows and doors being deleted: their faces
            // are removed from the hosts, and what else sits in them is reported for deletion.
            var extractor = new OpeningExtractor(modelContext);
            // Only windows and doors are examined for openings.
            await extractor.ExamineProducts(products.Where(p => declarationTable.IsWindowOrDoor(p)).ToList(), scopeFilter);

            // Turns each found pair into a named tuple and materializes its face list, which
            // RemoveOpeningFaces requires.
            var openings = extractor.FoundOpenings
                .Select(found => (opening: found.Item1, openingFaces: found.Item2.ToList()))
                .ToList();

            await RemoveOpeningFaces(openings, modelContext, geomDiff, geomMetaDiff, errorCollection);

            // Lets products already being deleted be left out of the set of products found inside
            // openings.
            var setOfProducts = products.ToHashSet();

            // Distinct because the same opening can appear more than once in the found list, and
            // its related products need collecting only once.
            foreach (var guidOpening in openings.Select(x => x.opening).Distinct())
            {
                var inside = extractor.RelatedProducts(guidOpening);
                // An opening with no related products yields null here and is skipped.
                if (inside != null)
                    productsInsideOpenings.UnionWith(inside.Where(g => !setOfProducts.Contains(g)));
            }
        }

        private static void RemoveRelations(QGuid guid, RelationTableState relationTable, RelationTableModifications propertyTableModifications)
        {
            // Each relation enumerated from this guid becomes a key of its kind, this guid and the
            // other guid, and that key is marked for removal.
            foreach (var (otherGuid, relationKind) in relationTable.GetEnumerator(guid))
            {
                RelationKey key = new RelationKey(relationKind, guid, otherGuid);
                propertyTableModifications.SetRemoval(key);
            }
        }

        private static void RemoveProperties(QGuid guid, PropertyTableState properties, ModelModifications modifications)
        {
            // One empty value object is reused for every removal, since ModificationEnum.Removal
            // drives the change rather than the value.
            var remProp = new PropertyHelper.NewPropVal();
            foreach (var fpp in properties.GetAllFppIdForGuid(guid))
            {
                PropertyHelper.ModifyProperty(fpp, remProp, modifications, guid, ModificationEnum.Removal);
            }
        }
        #endregion Private methods
    }
}
