/*
 * Writes a model's tables to storage under a version id and reads models back. StageSave compares
 * the model with the previous full version, when one is given, and stages only the tables whose
 * modifications are non-empty. It then stages the relative-path index for the version and, unless
 * only master data is wanted, derived data such as meshes, the LOD tree and caches. Save stages a
 * full save and then waits for all staged writes. The Load overloads resolve a version's relative
 * paths and build the model through a ModelDataProvider, and LoadWithModifications then applies
 * merged modifications on top.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Obtevia.Library;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Units;

namespace Obtevia
{
    /// <summary>
    /// Class for handling serialization of a model.
    /// </summary>
    public static class ModelSerialization
    {
        /// <summary>
        /// Saves the current model to storage with version specified
        /// </summary>
        public static async Task Save(this Model model, IDataStorage storage, IDataProvider dataProvider, string newVersionId,
            string previousVersionId)
        {
            // StageSave only queues writes, so awaiting AwaitAllStagedWrites afterwards is what
            // makes the writes finish before the returned task completes.
            await StageSave(model, SaveOptions.Full, storage, dataProvider, newVersionId, previousVersionId);
            await storage.AwaitAllStagedWrites();
        }
        
        /// <summary>
        /// Stages writes for a new version without awaiting them. With previousFullVersionId null
        /// every table is staged. Otherwise the previous model is loaded and each table is staged
        /// only if the forward modifications from it to this model touch that table. Callers must
        /// await storage.AwaitAllStagedWrites to finish the save.
        /// </summary>
        public static async Task StageSave(this Model model, SaveOptions saveOption, IDataStorage storage, IDataProvider dataProvider, string newVersionId,
            string previousFullVersionId)
        {
            // The previous version's path index is needed twice: to load the previous model and to
            // build the new version's path index.
            RelativePaths previousRelativePaths = previousFullVersionId == null
                ? null
                : await RelativePaths.Load(dataProvider, previousFullVersionId);
            var previousModel = previousFullVersionId == null
                ? null
                : Load(dataProvider, previousRelativePaths, false);

            ModelModifications forwardModifications = null;
            // Forward modifications describe how to go from the previous model to the current one;
            // a null value below means a full save.
            if (previousModel != null) 
                forwardModifications = await ModelMaster.Modifications(previousModel, model);
            
            var declarations = await model.GetDeclarationTable();
            RelationTableState relations = await model.GetRelationTable();
            var properties = await model.GetPropertyTable();
            var geometry = await model.GetGeometry();
            var geometryMetaData = await model.GetGeometryMetaData();
            var classifications = await model.GetClassificationSystem();
            var materials = await model.GetMaterials();
            var units = await model.GetUnits();


            // Example: if only properties changed, PropertyTableModifications.Any is true and the
            // other checks are false, so only the property table is written for this version.
            if (forwardModifications == null || forwardModifications.DeclarationTableModifications.Any)
                declarations.StageSave(storage, newVersionId);
            
            if (forwardModifications == null || forwardModifications.RelationTableModifications.Any)
                relations.StageSave(storage, newVersionId);
            
            if (forwardModifications == null || forwardModifications.PropertyTableModifications.Any)
                properties.StageSave(storage, newVersionId);

            if (forwardModifications == null || forwardModifications.GeometryTableModifications.Any)
                await geometry.StageSave(storage, newVersionId, storage, dataProvider);

            if (forwardModifications == null || forwardModifications.GeometryMetaDataModifications.Any)
                geometryMetaData.StageSave(storage, newVersionId);

            if (forwardModifications == null || forwardModifications.ClassificationModifications.Any)
                classifications.StageSave(storage, newVersionId);
            
            if (forwardModifications == null || forwardModifications.MaterialModifications.Any)
                materials.StageSave(storage, newVersionId);
            
            // Units have no modification entry, so they are written only on a full save with no
            // previous version.
            if (forwardModifications == null)
                units.StageSave(storage, newVersionId);

            // The path index is built from the new version id, the modifications and the previous
            // paths, and it is staged in every case; the derived-data step below reads it to
            // decide which files to generate.
            var relativePaths = RelativePaths.Create(newVersionId, forwardModifications, previousRelativePaths);
            relativePaths.StageSave(storage, newVersionId);

            // Derived data is generated for any option other than OnlyMasterData.
            if (saveOption != SaveOptions.OnlyMasterData)
            {
                await SaveDerivedData(storage, dataProvider, model, newVersionId, relativePaths);
            }

        }

        
        
        /// <summary>
        /// Rebuilds derived data for an already saved version. It loads every master table of
        /// versionId through its path index, assembles a Model, compares it with the previous
        /// version in both directions, stages derived data incrementally and then waits for all
        /// writes.
        /// </summary>
        public static async Task SaveDerivedData_ToDelete(IDataStorage storage,
            IDataProvider dataProvider, string versionId, string previousVersionId)
        {
            RelativePaths relativePaths = await RelativePaths.Load(dataProvider, versionId);
            ModelDataProvider modelDataProvider = new ModelDataProvider(dataProvider, relativePaths);
            var declarations = await DeclarationTableState.Load(modelDataProvider);
            var relations = await RelationTableState.Load(modelDataProvider);
            var properties = await PropertyTableState.Load(modelDataProvider);
            var geometry = await GeometryTable.Load(modelDataProvider);
            var geometryMetaData = await GeometryMetaDataTable.Load(modelDataProvider);
            var classifications = await ClassificationTable.Load(modelDataProvider);
            var materials = await MaterialTable.Load(modelDataProvider);
            var units = await UnitTable.Load(modelDataProvider);

            Model masterData = new Model(declarations, relations, properties, geometry, geometryMetaData, classifications, materials, units);
            
            var previousRelativePaths = previousVersionId == null
                ? null
                : await RelativePaths.Load(dataProvider, previousVersionId);
            var previousModel = previousVersionId == null
                ? null
                : Load(dataProvider, previousRelativePaths, false);

            // Both directions are computed because the derived structures take the pair as a
            // BidirectionalModification; with no previous version both stay null.
            ModelModifications forwardModifications = null, backwardsModifications = null;
            if (previousModel != null)
            {
                forwardModifications = await ModelMaster.Modifications(previousModel, masterData);
                backwardsModifications = await ModelMaster.Modifications(masterData, previousModel);
            }

            var modifications = new BidirectionalModification(forwardModifications, backwardsModifications);
            await StageSaveDerivedData(storage, dataProvider, versionId, relativePaths, masterData, previousModel, modifications);
            await storage.AwaitAllStagedWrites();
        }

        /// <summary>
        /// Stages each derived file that the path index does not already list. With a previous
        /// model, that model's mesh table, geometry cache and snap-target cache are updated with
        /// the modifications and then staged; without one, they are built from the current model.
        /// </summary>
        private static async Task StageSaveDerivedData(IDataStorage storage, IDataProvider dataProvider, string versionId, RelativePaths relativePaths,
            Model model, Model previousModel, BidirectionalModification modifications)
        {
  
            // Mesh storage is created only when the mesh table or the LOD tree is missing, since
            // both write mesh blobs into it.
            if (!relativePaths.Contains("GeometryMeshTable.bin") || !relativePaths.Contains("LodTree.bin"))
            {
                // Mesh blobs go to the mesh directory with the .msh extension, and Initialize must
                // complete before any staging uses this storage.
                var meshesStorage = new ImmutableByteArrayStorage(storage, dataProvider, StoragePaths.MeshDir(), ".msh", false);
                await meshesStorage.Initialize();
                if (!relativePaths.Contains("GeometryMeshTable.bin"))
                {
                    GeometryMeshTable geomMeshes;
                    if (previousModel != null)
                    {
                        geomMeshes = await previousModel.GetGeometryMeshes();
                        await geomMeshes.Update(model, modifications);
                        // Only visible leaf products, selected with a default ScopeFilter, are
                        // passed when staging meshes.
                        await geomMeshes.StageSave(storage, versionId, meshesStorage,
                            (await model.GetDeclarationTable()).GetVisibleLeafProductGuids((await model.GetRelationTable()), new ScopeFilter()).ToArray());
                    }
                    else
                    {
                        geomMeshes = await model.GetGeometryMeshes();
                        await geomMeshes.StageSave(storage, versionId, meshesStorage, (await model.GetDeclarationTable()).GetVisibleLeafProductGuids(await model.GetRelationTable(), new ScopeFilter()).ToArray());
                    }

                }
                // The LOD tree is built from the current model even when a previous model exists.
                if (!relativePaths.Contains("LodTree.bin"))
                    await (await model.GetLodTree()).StageSave(storage, versionId, meshesStorage);
            }

            if (!relativePaths.Contains("GeometryCache.bin"))
            {
                if (previousModel != null)
                {
                    var geomCache = await previousModel.GetGeometryCache();
                    await geomCache.Update(model, modifications);
                    geomCache.StageSave(storage, versionId);
                }
                else
                {
                    (await model.GetGeometryCache()).StageSave(storage, versionId);
                }
            }

            if (!relativePaths.Contains("SnapTargetsCache.bin"))
            {
                if (previousModel != null)
                {
                    var snapTargetCache = await previousModel.GetSnapTargetsCache();
                    await snapTargetCache.Update(model, modifications);
                    snapTargetCache.StageSave(storage, versionId);
                }
                else
                {
                    (await model.GetSnapTargetsCache()).StageSave(storage, versionId);
                }
                
            }
        }
        
        /// <summary>
        /// Non-incremental counterpart used by StageSave. It builds every missing derived file from
        /// masterData alone and logs how long each step took. Writes are only staged here, so the
        /// caller must await them.
        /// </summary>
        public static async Task SaveDerivedData(IDataStorage storage,
            IDataProvider dataProvider, Model masterData, string newVersionId, RelativePaths relativePaths)
        {
            // One stopwatch is restarted before each step, so each logged time covers only that
            // step.
            Stopwatch timer = new Stopwatch();
            if (!relativePaths.Contains("GeometryMeshTable.bin") || !relativePaths.Contains("LodTree.bin"))
            {
                timer.Restart();
                var meshesStorage = new ImmutableByteArrayStorage(storage, dataProvider, StoragePaths.MeshDir(), ".msh", false);
                await meshesStorage.Initialize();
                if (!relativePaths.Contains("GeometryMeshTable.bin"))
                {
                    await (await masterData.GetGeometryMeshes()).StageSave(storage, newVersionId, meshesStorage, (await masterData.GetDeclarationTable()).GetVisibleLeafProductGuids(await masterData.GetRelationTable(), new ScopeFilter()).ToArray());
                    QLog.LogInformation()?.Message($"Creating Geometry Meshes took {timer.ElapsedMilliseconds} ms");
                }
                if (!relativePaths.Contains("LodTree.bin"))
                {
                    timer.Restart();
                    await (await masterData.GetLodTree()).StageSave(storage, newVersionId, meshesStorage);
                    QLog.LogInformation()?.Message($"Creating the LOD tree took {timer.ElapsedMilliseconds} ms");
                }
            }
            
            if (!relativePaths.Contains("GeometryCache.bin"))
            {
                timer.Restart();
                (await masterData.GetGeometryCache()).StageSave(storage, newVersionId);
                QLog.LogInformation()?.Message($"Creating the Geometry cache took {timer.ElapsedMilliseconds} ms");
            }
            
            if (!relativePaths.Contains("SnapTargetsCache.bin"))
            {
                timer.Restart();
                (await masterData.GetSnapTargetsCache()).StageSave(storage, newVersionId);
                QLog.LogInformation()?.Message($"Creating Snap Targets cache took {timer.ElapsedMilliseconds} ms");
            }
        }


        /// <summary>
        /// Loads the model from the version folder with the specified version id.
        /// </summary>
        /// <returns>The model</returns>
        /// <param name="baseUri">Relative path to load the model from.</param>
        public static async Task<Model> Load(string baseUri, string versionId = null)
        {
            // versionId defaults to null, and a null or empty id throws, so callers must pass one.
            if(versionId.IsNullOrEmpty())
                throw new ArgumentNullException(nameof(versionId));
            return await Load(DataProvider.For(baseUri), versionId);
        }
        
        /// <summary>
        /// Reads the version's relative path index first, then builds the model from it.
        /// </summary>
        public static async Task<Model> Load(IDataProvider dataProvider, string versionId, bool highEffort = false)
        {
            if(versionId.IsNullOrEmpty())
                throw new ArgumentNullException(nameof(versionId));
            var relativePaths = await RelativePaths.Load(dataProvider, versionId);
            return Load(dataProvider, relativePaths, highEffort);
        }

        public static Model Load(IDataProvider dataProvider, IRelativePaths relativePaths, bool highEffort = false)
        {
            // highEffort is passed to ModelDataProvider.Get unchanged.
            return new ModelDataProvider(dataProvider, relativePaths).Get(highEffort);
        }


        /// <summary>
        /// Loads the model normally but applies the specified ModelModifications after loading.
        ///
        /// For instance, if the model has previously been saved as version Id "qwerty" and after that saved again
        /// to a new version Id "uiop", then if you load "qwerty" as the FullVersionId and "uiop" as the modificationId
        /// the result will be the same as if you just load "uiop" (with the exception of the VersionId of the
        /// loaded Model. It will equal "qwerty" since this was the Fully saved version).
        /// </summary>
        /// <param name="modelProvider"></param>
        /// <param name="modificationsProvider"></param>
        /// <param name="fullVersionId"></param>
        /// <param name="modificationIds"></param>
        /// <param name="highEffort"></param>
        public static async Task<Model> LoadWithModifications(IDataProvider modelProvider, IDataProvider modificationsProvider,
            string fullVersionId, IEnumerable<string> modificationIds, bool highEffort)
        {
            if (fullVersionId == null)
                throw new ArgumentNullException(nameof(fullVersionId));
            var model = await Load(modelProvider, fullVersionId, highEffort);
            // Modification sets are loaded in parallel. Task.WhenAll keeps the input order, so
            // OrderedMerge receives them in the order of modificationIds.
            var modifications = await ModelModifications.OrderedMerge(
                await Task.WhenAll(modificationIds.Select(async id =>
                    await ModelModifications.Load(modelProvider, modificationsProvider, id))
                ));
            await model.ApplyModification(modifications);
            return model;
        }

        public static async Task<Model> LoadDefaultVersionInTests(string baseUri, bool highEffort = false)
        {
            // Reads the database info and opens the version that the version history marks as the
            // default to open.
            var dbInfo = await DbInfo.Load(DataProvider.For(baseUri));
            var defaultVersionId = (await dbInfo.GetVersionHistorySnapshot()).GetDefaultVersionToOpen().Id;
            return await Load(DataProvider.For(baseUri), defaultVersionId, highEffort);
        }
    }
}
