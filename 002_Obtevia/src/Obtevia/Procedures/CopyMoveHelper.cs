/*
 * Copies a set of products and moves each copy set by its own transform. CopyAndMoveTopLevel
 * reduces the input to complete top-level products and hands them to CopyAndMove. CopyAndMove
 * either lets a WindowDoorMover do the whole job or gathers the related products and runs
 * SimpleCopyAndMove. That path first calls CreateCopies, which puts all declarations, properties,
 * geometry, materials, classifications, metadata and relations of every copy set into one
 * ModelModifications and applies it. It then moves the copies' geometry in a second modification,
 * which works only because the copies already exist in the model.
 */
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Utils;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.Procedures {
    public static class CopyMoveHelper {
        /**
<summary>For each topLevelProducts-Element, copies all descending products, moves them at once with the transform</summary>
**/
        public static async Task<List<Dictionary<QGuid,QGuid>>> CopyAndMoveTopLevel( IEnumerable<QGuid> products, IEnumerable<TransformSRT> transforms, Model model, ScopeFilter scopeFilter, MT19937 twister, bool advancedOpeningHandling = false, ErrorCollection errors = null ) {
            // Both tables are read as they stand now and are used only to find the complete
            // top-level products within scopeFilter.
            var declarations = await model.GetDeclarationTable();
            var relations = await model.GetRelationTable();
            var topLevelProducts = CalculationUtilities.GetCompleteTopLevelProducts( products, declarations, relations, scopeFilter );
            return await CopyAndMove( topLevelProducts, transforms, model, scopeFilter, twister, advancedOpeningHandling, errors );
        }
        /// <summary>
        /// Copy products and apply a transformation to the copies
        /// </summary>
        public static async Task<Dictionary<QGuid,QGuid>> CopyAndMoveTopLevel( IEnumerable<QGuid> products, TransformSRT transform, Model model, ScopeFilter scopeFilter, MT19937 twister = null, bool advancedOpeningHandling = false, ErrorCollection errors = null ) {
            // The single transform is wrapped as a one-element sequence, so at most one mapping is
            // of interest.
            var emptylist = await CopyAndMoveTopLevel( products, transform.ToEnumerable(), model, scopeFilter, twister, advancedOpeningHandling, errors );
            // Returns null both when CopyAndMove returned null (the window/door mover failed) and
            // when it produced no mapping.
            if ( emptylist.IsNullOrEmpty() ) return null;
            return emptylist.First();
        }
        /**
<summary>Copies all descending products, moves them at once with the transform</summary>
**/
        public static async Task<List<Dictionary<QGuid,QGuid>>> CopyAndMove( IEnumerable<QGuid> products, IEnumerable<TransformSRT> transforms, Model model, ScopeFilter scopeFilter, MT19937 twister, bool advancedOpeningHandling = false, ErrorCollection errors = null ) {
            var productsToCopy = new HashSet<QGuid>();
            var declarations = await model.GetDeclarationTable();
            var relations = await model.GetRelationTable();

            // The window/door path is taken only when the flag is set and the selection has an
            // opening but no space, as ContainsDoorsOrWindowsToMove decides.
            if ( advancedOpeningHandling && CopyMoveUtilities.ContainsDoorsOrWindowsToMove( products, relations, declarations, scopeFilter ) ) {
                var mover = new WindowDoorMover( twister );
                // If the mover cannot be initialized, control falls through to the generic
                // gather-and-copy path below instead of failing.
                if ( await mover.Initialize( products.Select( product => product ), model, scopeFilter ) ) {
                    // The callback always yields false; a failed copy-and-move returns null rather
                    // than a partial mapping.
                    if ( !await mover.CopyAndMoveProducts( transforms, () => Task.FromResult( false ), scopeFilter, errors ) )
                        return null;
                    return mover.OriginalsToCopies;
                }
            }


            // productsToCopy receives the selected products plus every child, opening, filling and
            // host reached from them, each only once.
            await CopyMoveUtilities.GatherAllLeafProductsToMoveOrCopy( model, products, productsToCopy, scopeFilter, twister, advancedOpeningHandling );

            return await SimpleCopyAndMove( productsToCopy, transforms, model, scopeFilter, twister );
        }

        public static async Task<List<Dictionary<QGuid,QGuid>>> CreateCopies( IEnumerable<QGuid> productsToCopy, int numberOfCopies, Model model, ScopeFilter scopeFilter, MT19937 twister ) {
            // Every addition for every copy set is collected in this single diff and applied
            // together at the end.
            var modelDiff = await ModelModifications.StartFrom( model );
            var originalsToCopies = new List<Dictionary<QGuid,QGuid>>();
            await CopyProductsWithoutRelations( productsToCopy, numberOfCopies, modelDiff, model, scopeFilter, originalsToCopies, twister );
            // Only a non-positive numberOfCopies leaves the list empty, because one mapping is
            // added per iteration even when nothing was copied.
            if ( originalsToCopies.IsNullOrEmpty() ) return originalsToCopies;
            // The relation table is read before modelDiff is applied, so it holds only relations
            // between originals.
            var referencesToCopies = await model.GetRelationTable();
            // Keeps only relations with at least one copied endpoint, judged by the first
            // mapping's keys, and materializes them once for reuse across all copy sets.
            var pairsWithCopiedProduct = referencesToCopies.GetEnumerator().Where( relKey => originalsToCopies.First().ContainsKey( relKey.First ) || originalsToCopies.First().ContainsKey( relKey.Second ) ).ToArray();
            foreach ( var mapping in originalsToCopies ) {
                foreach ( var pair in pairsWithCopiedProduct ) {
                    // An endpoint without a copy keeps its original guid, so relation (R, A, P)
                    // with A copied to A1 and P uncopied becomes (R, A1, P).
                    var newFirst = mapping.TryGetValue( pair.First, out var value1 ) ? value1 : pair.First;
                    var newSecond = mapping.TryGetValue( pair.Second, out var value2 ) ? value2 : pair.Second;
                    //If a product is not included in the mapping, it is the single selected non relation participant or not within the scope filter
                    modelDiff.RelationTableModifications.IncludeAddition( new RelationKey( pair.Relation, newFirst, newSecond ) );
                }
            }

            // Applying here makes the copies real before SimpleCopyAndMove reads the tables to
            // move them.
            await model.ApplyModification( modelDiff );
            return originalsToCopies;
        }

        /// <summary>
        /// Copies every value of each of the fourteen typed property buckets of from onto to,
        /// reading the current model state and writing to the pending diff.
        /// </summary>
        public static void CopyProperties( QGuid from, QGuid to, PropertyTableModifications propertyDiff, PropertyTableState properties ) {
            CopyPropertiesInBucket( from, to, propertyDiff.BooleanDiffs, properties.BooleanProperties );
            CopyPropertiesInBucket( from, to, propertyDiff.CompactStringDiffs, properties.CompactStringProperties );
            CopyPropertiesInBucket( from, to, propertyDiff.ComplexNumberDiffs, properties.ComplexNumberProperties );
            CopyPropertiesInBucket( from, to, propertyDiff.CompoundPlaneAngleDiffs, properties.CompoundPlaneAngleProperties );
            CopyPropertiesInBucket( from, to, propertyDiff.DoubleDiffs, properties.DoubleProperties );
            CopyPropertiesInBucket( from, to, propertyDiff.IntegerDiffs, properties.IntegerProperties );
            CopyPropertiesInBucket( from, to, propertyDiff.LogicalDiffs, properties.LogicalProperties );
            CopyPropertiesInBucket( from, to, propertyDiff.SelectDiffs, properties.SelectProperties );
            CopyPropertiesInBucket( from, to, propertyDiff.StringDiffs, properties.StringProperties );
            CopyPropertiesInBucket( from, to, propertyDiff.BooleanListDiffs, properties.BooleanListProperties );
            CopyPropertiesInBucket( from, to, propertyDiff.DoubleListDiffs, properties.DoubleListProperties );
            CopyPropertiesInBucket( from, to, propertyDiff.IntegerListDiffs, properties.IntegerListProperties );
            CopyPropertiesInBucket( from, to, propertyDiff.SelectListDiffs, properties.SelectListProperties );
            CopyPropertiesInBucket( from, to, propertyDiff.StringListDiffs, properties.StringListProperties );
        }



        private static async Task<QGuid> CopyProductWithoutRelations( QGuid productGuid, ModelModifications modelDiff, Model model, ScopeFilter scopeFilter, MT19937 twister ) {
            var declarations = await model.GetDeclarationTable();
            var properties = await model.GetPropertyTable();
            var geomTable = await model.GetGeometry();
            var materialTable = await model.GetMaterials();
            var classificationTable = await model.GetClassificationSystem();
            var geometryMetaData = await model.GetGeometryMetaData();
            // An undeclared product yields QGuid.Empty, which CopyProductsWithoutRelations drops
            // from the mapping.
            if ( !declarations.TryGet( productGuid, out var objectId ) ) return QGuid.Empty;
            var copyGuid = declarations.SpawnQGuid( modelDiff.DeclarationTableModifications, twister );
            // The copy is declared with the original's object id, so it keeps the same kind of
            // object.
            modelDiff.DeclarationTableModifications.IncludeAddition( copyGuid, objectId );
            CopyProperties( productGuid, copyGuid, modelDiff.PropertyTableModifications, properties );
            // Geometry, material, layer set, classifications, axis and layer-usage data are each
            // copied only when the original has them; a missing one is skipped rather than
            // cleared.
            var geometry = geomTable.GetGeometry( productGuid );
            if ( geometry != null ) {
                await modelDiff.GeometryTableModifications.AssignGeometry( geometry, copyGuid, geomTable );
            }
            var material = materialTable.GetMaterial( productGuid );
            if ( material != null ) {
                modelDiff.MaterialModifications.AssignMaterial( material, copyGuid, materialTable );
            }
            var materialLayerSet = materialTable.GetMaterialLayerSet( productGuid );
            if ( materialLayerSet != null ) {
                modelDiff.MaterialModifications.AssignMaterialLayerSet( materialLayerSet, copyGuid, materialTable );
            }
            var classification = classificationTable.GetClassifications( productGuid );
            if ( !classification.IsNullOrEmpty() ) {
                foreach ( var cd in classification ) {
                    modelDiff.ClassificationModifications.AssignClassification( cd, copyGuid, classificationTable );
                }
            }

            var axisData = geometryMetaData.GetAxisData( productGuid );
            var layerUsageData = geometryMetaData.GetLayerUsageData( productGuid );
            if ( axisData != null || layerUsageData != null ) {
                if ( axisData != null ) {
                    modelDiff.GeometryMetaDataModifications.AssignAxisData( axisData, copyGuid, geometryMetaData );
                }
                if ( layerUsageData != null ) {
                    modelDiff.GeometryMetaDataModifications.AssignLayerUsageData( layerUsageData, copyGuid, geometryMetaData );
                }
            }

            return copyGuid;
        }

        /// <summary>
        /// Outer loop runs once per copy set, so mapping i belongs to transform i; every product is
        /// copied again in each set.
        /// </summary>
        private static async Task CopyProductsWithoutRelations( IEnumerable<QGuid> products, int numberOfCopies, ModelModifications modelDiff, Model model, ScopeFilter scopeFilter, List<Dictionary<QGuid,QGuid>> mappings, MT19937 twister ) {
            for ( int i = 0; i < numberOfCopies; i++ ) {
                var mapping = new Dictionary<QGuid,QGuid>();
                foreach ( var product in products ) {
                    var copyGuid = await CopyProductWithoutRelations( product, modelDiff, model, scopeFilter, twister );
                    if ( copyGuid.IsValid ) {
                        mapping[product] = copyGuid;
                    }
                }
                // A mapping is added even when empty, keeping indices aligned with the transforms.
                mappings.Add( mapping );
            }
        }

        private static async Task<List<Dictionary<QGuid,QGuid>>> SimpleCopyAndMove( IEnumerable<QGuid> productsToCopy, IEnumerable<TransformSRT> transforms, Model model, ScopeFilter scopeFilter, MT19937 twister ) {
            // Transforms are materialized because they are both counted and indexed.
            var transformsToApply = transforms.ToList();
            // One copy set per transform: three transforms give three mappings, and set i is later
            // moved by transform i.
            var originalsToCopies = await CreateCopies( productsToCopy, transformsToApply.Count, model, scopeFilter, twister );

            // These tables are read after CreateCopies applied its diff, so they already contain
            // the copies.
            var declarations = await model.GetDeclarationTable();
            var relations = await model.GetRelationTable();
            var geomTable = await model.GetGeometry();
            var geometryMetaData = await model.GetGeometryMetaData();

            // The geometry diff starts from the current table while the metadata diff starts
            // empty; every move writes into these two.
            var geomDiff = GeometryTableModifications.StartFrom( geomTable );
            var geomMetaDiff = GeometryMetaDataModifications.StartNew();

            // Stops at the shorter of the two lists in case fewer mappings than transforms came
            // back.
            for ( int i = 0; i < transformsToApply.Count && i < originalsToCopies.Count; i++ ) {
                // Only the copies (the mapping values) are moved, reduced to their leaf products;
                // the originals stay where they are.
                await CopyMoveUtilities.MoveAllLeafProducts( originalsToCopies[i].Values, transformsToApply[i], declarations, relations, scopeFilter, geomTable, geometryMetaData, geomDiff, geomMetaDiff );
            }

            // All moves of all copy sets are applied in one modification.
            await model.ApplyModification( geomDiff, geometryMetaDataModifications: geomMetaDiff );
            return originalsToCopies;
        }

        /// <summary>
        /// Each (pathId, value) that from holds in the state bucket is written for to as an
        /// Addition, overwriting any entry the diff already has for that path.
        /// </summary>
        private static void CopyPropertiesInBucket<T>( QGuid from, QGuid to, IModifiableDiffBucket<T> diffBucket, IReadOnlyStateBucket<T> stateBucket ) where T : struct, IEquatable<T> {
            foreach ( var (pathId, value) in stateBucket.GetAllProperties( from ) ) {
                diffBucket.InsertOrOverwrite( to, pathId, ModificationEnum.Addition, value );
            }
        }


    }
}
