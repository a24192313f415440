/*
 * Splits one brep instance of a product into its separate solid lumps and records the outcome as
 * pending changes in a ModelModifications diff, while reading the current state from the model.
 * The Brep overload breaks the solid apart and passes the lump list to the list overload. That
 * overload deletes, changes or replaces the brep depending on the lump count. When splitting into
 * separate products, it keeps the first lump on the original product and creates a new product for
 * each further lump through MakeLumpProduct. Before that, GetRelationsPerLump decides which of the
 * original relations each lump should carry. AllowedToSplitInMultipleProducts is a separate check
 * on whether a product may be split into several products.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;
using Obtevia.CalculationBasis;
using Obtevia.Library;
using static Obtevia.Library.MaterialTable;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Procedures;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.Transformations;

namespace Obtevia
{
    public static class ProductSplitting
    {
        public static async Task SplitBrepInstance(
            this GeometryTable.InstancePath instancePath,
            Model model,
            ModelModifications modelDiff,
            ScopeFilter scopeFilter,
            Brep multilumpBrep,
            ErrorCollection errors,
            MT19937 twister,
            bool keepAsOneProduct,
            bool copyGeometryMetaData = true
        )
        {
            // An empty brep gives null instead of a list, which the list overload treats like an
            // empty list, so the brep is deleted.
            var lumps = multilumpBrep.IsEmpty()
                ? null
                : multilumpBrep.BreakIntoSeparateSolids().ToList();

            await instancePath.SplitBrepInstance(model, modelDiff, scopeFilter, lumps, errors, twister, keepAsOneProduct, copyGeometryMetaData);
        }

        public static async Task SplitBrepInstance(
            this GeometryTable.InstancePath instancePath,
            Model model,
            ModelModifications modelDiff,
            ScopeFilter scopeFilter,
            List<Brep> lumps,
            ErrorCollection errors,
            MT19937 twister,
            bool keepAsOneProduct,
            bool copyGeometryMetaData = true
        )
        {
            // No lumps means nothing remains, so the instance's brep is deleted; a failed delete
            // is only recorded in errors and does not throw.
            if (lumps == null || lumps.Count == 0)
            {
                if (!await modelDiff.GeometryTableModifications.DeleteBrep(instancePath))
                    errors.AddError(
                        new CalculationError(
                            QLogLevel.Error, "SetLumps: could not perform brep delete",
                            productGuid: instancePath.ProductGuid)
                    );
            }
            else if (lumps.Count == 1)
            {
                // With one lump the product and its relations stay as they are and only the brep
                // is swapped.
                if (!await modelDiff.GeometryTableModifications.ChangeBrep(instancePath, lumps[0]))
                    errors.AddError(
                        new CalculationError(
                            QLogLevel.Error, "SetLumps: could not perform brep change",
                            productGuid: instancePath.ProductGuid)
                    );
            }
            else
            {
                // The geometry state is fetched before the keepAsOneProduct check but is only used
                // by GetRelationsPerLump below.
                var geomStateTable = await model.GetGeometry();
                if (keepAsOneProduct)
                {
                    // All lumps stay under the same instance path as one multi-lump brep,
                    // relations are not touched, and the return skips product creation.
                    await modelDiff.GeometryTableModifications.ReplaceBrep(instancePath, lumps);
                    return;
                }
                
                var materialStateTable = await model.GetMaterials();
                var originalProductMaterial = materialStateTable.GetMaterial(instancePath.ProductGuid);
                var relationTableState = await model.GetRelationTable();
                // The parent is resolved within scopeFilter; MakeLumpProduct adds each new lump
                // product as its child when it is valid.
                var parent = relationTableState.GetParent(instancePath.ProductGuid, scopeFilter);
                var originalRelations = relationTableState.GetEnumerator(instancePath.ProductGuid).ToList();

                // commonRels holds one (lump, relation type, related guid) trio per relation a
                // lump should carry: each non-void relation is repeated for every lump, while each
                // opening is given to at most one lump.
                var commonRels =
                    await GetRelationsPerLump(instancePath.ProductGuid, lumps, originalRelations, geomStateTable, model, scopeFilter,
                        instancePath.LeafToWorld());
                for (var i = 0; i < lumps.Count; ++i)
                {
                    var lump = lumps[i];
                    // The first lump keeps the original product's identity, so its guid, instance
                    // path and existing relations survive; only the remaining lumps become new
                    // products.
                    if (i == 0)
                    {
                        if (!await modelDiff.GeometryTableModifications.ChangeBrep(instancePath, lump))
                            errors.AddError(
                                new CalculationError(
                                    QLogLevel.Error, "SetLumps: could not perform brep change",
                                    productGuid: instancePath.ProductGuid)
                            );

                        // Void relations of the original product that were not assigned to the
                        // first lump are removed. Example: with lumps A, B and C and an opening
                        // whose box overlaps B and C, the opening is assigned to B, so the
                        // original product, now carrying A, loses the relation and the new product
                        // for B gains it.
                        foreach (var (relatedProduct, relEnum) in originalRelations.Where(rel =>
                            rel.Item2.Equals(GuidRelationEnum.VoidsElementToSubtraction))
                            .Except(commonRels.Where(trio => trio.Item1.Equals(lump)).Select(trio => (trio.Item3, trio.Item2)))
                        )
                            modelDiff.RelationTableModifications.IncludeRemoval(
                                new RelationKey(GuidRelationEnum.VoidsElementToSubtraction,
                                    instancePath.ProductGuid, relatedProduct));
                    }
                    else
                    {
                        // Each lump's trios are selected with Equals and passed as (related guid,
                        // type) pairs, the same shape as originalRelations.
                        await MakeLumpProduct(instancePath.ProductGuid, parent, lump, instancePath.LeafToWorld(), originalProductMaterial, model,
                            modelDiff, copyGeometryMetaData, twister,
                            commonRels.Where(trio => trio.Item1.Equals(lump)).Select(trio => (trio.Item3, trio.Item2))
                                .ToList()
                        );
                    }
                }   
            }
        }

        /// <summary>
        /// Splitting into separate products is refused for an element with more than one instance
        /// path, a spatial structure that contains elements, or a type that defines objects.
        /// </summary>
        public static bool AllowedToSplitInMultipleProducts(QGuid guid, RelationTableState relationTable, List<GeometryTable.InstancePath> paths)
        {
            // Zero or one path passes this check.
            if (paths.Count() > 1)
                return false;
            // relTypes is lazily evaluated, so each Contains below enumerates the relations of
            // guid again.
            var relTypes = relationTable.GetEnumerator(guid).Select(rel => rel.Item2);
            if (relTypes.Contains(GuidRelationEnum.SpatialStructureToProduct))
                return false;
            if (relTypes.Contains(GuidRelationEnum.DefinesTypeToObject))
                return false;
            return true;
        }

        private static async Task<List<(Brep, GuidRelationEnum, QGuid)>> GetRelationsPerLump(QGuid sourceProduct, List<Brep> lumps,
            List<(QGuid, GuidRelationEnum)> rels, GeometryTable geometryTable, ModelMaster modelMaster, ScopeFilter scopeFilter, TransformSRT transformation)
        {
            var result = new List<(Brep, GuidRelationEnum, QGuid)>();

            foreach (var rel in rels)
            {
                if (rel.Item2 == GuidRelationEnum.AggregatesPartToWhole ||
                    rel.Item2 == GuidRelationEnum.AggregatesWholeToPart)
                    continue; // aggregates are stored elsewhere dont add those to the new products
                if (rel.Item2 == GuidRelationEnum.VoidsElementToSubtraction)
                {
                    // need to check if the opening match to a brep. if so link it
                    var opening = rel.Item1;
                    // The opening's oriented bounding box is tested against each lump's pseudo
                    // box, so the match is box-based and not an exact solid intersection.
                    var b3 = await CalculationUtilities.GetOrientedBoundingBox(opening, modelMaster, scopeFilter);
                    var linkedLump = false;
                    foreach (var lump in lumps)
                    {
                        var lumpPsuedo = lump.CalculatePseudoBox(false, false, false);
                        // The lump box is moved by the instance's leaf-to-world transform so that
                        // both boxes are compared in the same frame; the identity case is skipped.
                        if (transformation.IsIdentity == false)
                            lumpPsuedo = lumpPsuedo.Value.GetTransformed(transformation);
                        // linkedLump gives the opening only to the first overlapping lump in list
                        // order. If no lump overlaps, no trio is produced and the opening ends up
                        // on no lump.
                        if (!b3.Value.AreDisjoint(lumpPsuedo.Value) && linkedLump == false)
                        {
                            result.Add((lump, GuidRelationEnum.VoidsElementToSubtraction, rel.Item1));
                            linkedLump = true;
                        }
                    }
                }
                else
                {
                    // Other relation types go to every lump, including the first, whose entries
                    // are only used for the void exclusion in the caller.
                    foreach (var lump in lumps)
                        result.Add((lump, rel.Item2, rel.Item1));
                }
            }
            return result;
        }

        private static async Task MakeLumpProduct(
            QGuid originalProduct, QGuid aggregate,
            Brep lump, TransformSRT transf,
            Material lumpMaterial,
            Model model, ModelModifications modelDiff,
            bool copyGeometryMetaData, MT19937 twister,
            List<(QGuid, GuidRelationEnum)> relationsToAdd
        )
        {
            var declarations = await model.GetDeclarationTable();
            var relationTable = await model.GetRelationTable();
            var propertyTable = await model.GetPropertyTable();

            // If the original product is not declared, nothing is created and no error is
            // reported.
            if (!declarations.TryGet(originalProduct, out var sourceObject))
                return;

            // The new guid is drawn from the declaration table using the shared twister and the
            // pending declaration changes; the new declaration copies the source object.
            var lumpProduct = declarations.SpawnQGuid(modelDiff.DeclarationTableModifications, twister);
            modelDiff.DeclarationTableModifications.IncludeAddition(lumpProduct, sourceObject);

            CopyMoveHelper.CopyProperties(originalProduct, lumpProduct, modelDiff.PropertyTableModifications, propertyTable);

            // An invalid parent guid leaves the new product without a parent.
            if (aggregate.IsValid)
                IfcProductUtilities.AddChild(aggregate, lumpProduct, modelDiff.RelationTableModifications);

            // Geometry
            var geomDiff = modelDiff.GeometryTableModifications;
            var lumpGeom = geomDiff.CreateGeometry(lump);
            // The lump geometry is transformed by the same leaf-to-world transform used for the
            // opening test.
            if (!transf.IsIdentity)
                lumpGeom = await geomDiff.TransformGeometry(lumpGeom, transf);
            var geom = await model.GetGeometry();
            await geomDiff.AssignGeometry(lumpGeom, lumpProduct, geom);

            // Material
            var mats = await model.GetMaterials();
            if (lumpMaterial != null) //If material is empty the lump does inherits from parent.
                modelDiff.MaterialModifications.AssignMaterial(lumpMaterial, lumpProduct, mats);
            var matLaySet = mats.GetMaterialLayerSet(originalProduct);
            if (matLaySet != null)
                modelDiff.MaterialModifications.AssignMaterialLayerSet(matLaySet, lumpProduct, mats);

            // Classification
            var classi = await model.GetClassificationSystem();
            // A null classification system makes codes null, which the IsNullOrEmpty guard skips.
            var codes = classi?.GetClassifications(originalProduct);
            if (!codes.IsNullOrEmpty())
                foreach (var c in codes)
                    modelDiff.ClassificationModifications.AssignClassification(c, lumpProduct, classi);

            // Axis and layer usage data are copied only when the flag is set, and each only if the
            // original product has it.
            if (copyGeometryMetaData == true)
            {
                var geomMetaData = await model.GetGeometryMetaData();
                var sourceAxis = geomMetaData.GetAxisData(originalProduct);
                if (sourceAxis != null)
                    modelDiff.GeometryMetaDataModifications.AssignAxisData(sourceAxis, lumpProduct, geomMetaData);
                var sourceLayerUse = geomMetaData.GetLayerUsageData(originalProduct);
                if (sourceLayerUse != null)
                    modelDiff.GeometryMetaDataModifications.AssignLayerUsageData(sourceLayerUse, lumpProduct, geomMetaData);
            }
            
            // Relations are keyed with the new product first, the same orientation as the removal
            // keys built for the original product.
            foreach (var (relatedProduct, relEnum) in relationsToAdd)
                modelDiff.RelationTableModifications.IncludeAddition(
                    new RelationKey(relEnum, lumpProduct, relatedProduct));
        }
    }
}
