/*
 * Writes a selection of a model to a new storage location as a standalone model. ExportSelection
 * first builds a reduced Model with CreateSubModelToExport. It then stages every table, a
 * RelativePaths table and a DbInfo under one shared version id, and waits once at the end for all
 * staged writes. CreateSubModelToExport widens the selection through the scope filter and copies
 * each table restricted to those guids. The private FilteredClone helpers do this by collecting
 * additions into a modification set and applying it to an empty table.
 */
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Procedures;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia
{
    public static class PartialExport
    {
        /// <summary>
        /// Exports an selection of guids.
        /// </summary>
        public static async Task ExportSelection(IList<QGuid> guidsToExtract, ModelMaster model, string exportPath, ScopeFilter scopeFilter)
        {
            var exportStorage = await DataStorage.For(exportPath, true);
            // The sub-model is built before anything is staged, so the source model is only read
            // from, never written.
            var modelToExport = await CreateSubModelToExport(guidsToExtract, model, scopeFilter);

            // Every table below, the relative paths and the DbInfo record are saved under this one
            // version id, which ties them into a single version.
            string version = VersionId.New();
            //Declaration Table:
            var declarations = await modelToExport.GetDeclarationTable();
            // StageSave only queues the write; nothing is guaranteed on disk until
            // AwaitAllStagedWrites at the end.
            declarations.StageSave(exportStorage, version);

            //Relation Table:
            var relations = await modelToExport.GetRelationTable();
            relations.StageSave(exportStorage, version);

            //Property Table:
            var properties = await modelToExport.GetPropertyTable();
            properties.StageSave(exportStorage, version);

            //Geometry Table:
            await (await modelToExport.GetGeometry()).StageSave(exportStorage, version);

            //Material Table:
            (await modelToExport.GetMaterials()).StageSave(exportStorage, version);

            //Classiciation Table:
            (await modelToExport.GetClassificationSystem()).StageSave(exportStorage, version);

            //Geometry Metadata Table:
            (await modelToExport.GetGeometryMetaData()).StageSave(exportStorage, version);

            //Unit Table
            (await modelToExport.GetUnits()).StageSave(exportStorage, version);

            //Relative Paths Table should always be exported for export to function
            var relPaths = new RelativePaths(version);
            relPaths.StageSave(exportStorage, version);

            //DB Info:
            var newVersion = new VersionInfo(version, "Export selection", VersionVisibility.ePublic,
                VersionState.Full, null, null, Session.UserId, DateTime.UtcNow);
            // The DbInfo is built for the export storage and records the version described just
            // above.
            var dbInfo = DbInfo.InitializeForDiskModels(exportStorage, newVersion);
            dbInfo.StageSave(exportStorage);

            // Must stay last: it waits for every queued table write, so the method only finishes
            // once the export is complete.
            await exportStorage.AwaitAllStagedWrites();
        }

        public static async Task<Model> CreateSubModelToExport(IList<QGuid> guidsToExtract, ModelMaster model, ScopeFilter scopeFilter)
        {
            // The returned guids are the selection widened by the scope filter; this set, not the
            // raw selection, decides what each table keeps.
            var exportedProductGuids = await scopeFilter.CreateSubScope(guidsToExtract, model, false);

            // Only sites that were picked directly in the selection are collected here, not sites
            // added by the widening step.
            var sitesInSelection = (await model.GetDeclarationTable()).GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcSite, scopeFilter).Intersect(guidsToExtract);
            // Those sites keep their declarations, relations and properties but get no geometry.
            // For a selection {site S, wall W}, the geometry filter receives W and any widened
            // guids, but not S.
            var geometryGuids = exportedProductGuids.Except(sitesInSelection);

            var declarations = (await model.GetDeclarationTable()).FilteredClone(exportedProductGuids);
            var relations = (await model.GetRelationTable()).FilteredClone(exportedProductGuids);
            var properties = (await model.GetPropertyTable()).FilteredClone(exportedProductGuids);

            var geometryTable = await (await model.GetGeometry()).FilteredCloneWithoutReferenceGeometry(geometryGuids);
            
            var materialTable = (await model.GetMaterials()).FilteredClone(exportedProductGuids); 

            var classificationTable = (await model.GetClassificationSystem()).FilteredClone(exportedProductGuids);
            
            var geometrymetaData = (await model.GetGeometryMetaData()).FilteredClone(exportedProductGuids);
            
            // Units are passed through unfiltered, since they are not tied to product guids.
            return new Model(declarations, relations, properties, geometryTable, geometrymetaData,
                  classificationTable, materialTable, await model.GetUnits());
        }

        #region Table Filter Helpers
        /// <summary>
        /// Guids the source table does not know are skipped, so the clone holds only declarations
        /// that already exist.
        /// </summary>
        private static DeclarationTableState FilteredClone(this DeclarationTableState declarations, IEnumerable<QGuid> guidsToKeep)
        {
            var tableDiffs = new DeclarationTableModifications();
            foreach (var guid in guidsToKeep)
            {
                if (declarations.TryGet(guid, out var oid))
                {
                    tableDiffs.IncludeAddition(guid, oid);
                }
            }
            var newTable = new DeclarationTableState();
            newTable.ApplyModifications(tableDiffs);

            return newTable;
        }
        private static RelationTableState FilteredClone(this RelationTableState relations, IEnumerable<QGuid> guidsToKeep)
        {
            var tableDiffs = new RelationTableModifications();
            // Only relations owned by a kept guid are copied; their targets are not checked
            // against guidsToKeep, so a relation may point outside the export.
            foreach (var ownerGuid in guidsToKeep)
            {
                foreach (var (targetGuid, relEnum) in relations.GetEnumerator(ownerGuid))
                {
                    var relKey = new RelationKey(relEnum, ownerGuid, targetGuid);
                    // The check keeps a relation key from being added twice when the same owner
                    // appears more than once in guidsToKeep.
                    if (!tableDiffs.Contains(relKey, out _))
                    {
                        tableDiffs.IncludeAddition(relKey);
                    }
                }
            }
            var newTable = new RelationTableState();
            newTable.ApplyModifications(tableDiffs);

            return newTable;
        }
        private static PropertyTableState FilteredClone(this PropertyTableState properties, IEnumerable<QGuid> guidsToKeep)
        {
            var tableDiffs = new PropertyTableModifications();
            foreach (var ownerGuid in guidsToKeep)
            {
                // Source and destination owner are the same guid, so properties keep their owners
                // in the new table.
                CopyMoveHelper.CopyProperties(ownerGuid, ownerGuid, tableDiffs, properties);
            }
            var newTable = new PropertyTableState();
            newTable.ApplyModifications(tableDiffs);

            return newTable;
        }
        #endregion
    }
}
