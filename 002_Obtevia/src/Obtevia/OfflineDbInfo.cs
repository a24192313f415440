/*
 * Describes a model copied for offline use: its project, model and name, the path it was copied
 * from, where the copy lives, and the version history captured with it. GetOfflineModels loads one
 * instance for each subfolder of the offline models folder. StageSave writes these same fields
 * back as a JSON document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Obtevia
{
    public class OfflineDbInfo : DbInfo
    {
        public readonly string ProjectId;
        public readonly string ModelId;
        public readonly string ModelName;
        /// <summary>
        /// The location the model was copied from; ToModelUri points back at it.
        /// </summary>
        public readonly string OriginalBasePath;
        public readonly string BasePath;

        /// <summary>
        /// Set only in the constructor, so it reflects the history at the moment the copy was
        /// described.
        /// </summary>
        private VersionHistorySnapshot _versionHistorySnapshot;


        /// <summary>
        /// Loads all subfolders in parallel, each through a sub-provider rooted at that folder; a
        /// folder whose info loads as a different DbInfo type gives a null entry because of the
        /// as-cast.
        /// </summary>
        public static async Task<IEnumerable<OfflineDbInfo>> GetOfflineModels()
        {
            var offlineDataProvider = new DiskDataProvider(QEnvironment.OfflineModelsFolder);
            var d = new System.IO.DirectoryInfo(QEnvironment.OfflineModelsFolder);
            var dirs = d.EnumerateDirectories();
            return await Task.WhenAll(dirs.Select(async dir => await Load(offlineDataProvider.SubDataProvider(dir.Name)) as OfflineDbInfo));
        }

        public ModelUriWithVersion ToModelUri()
        {
            // Uses the original path for both location arguments and the snapshot's latest public
            // version, so the URI targets the source model rather than the offline copy.
            return new ModelUriWithVersion(OriginalBasePath, OriginalBasePath, ModelAccess.Full, _versionHistorySnapshot.LastPublicVersion, ModelName);
        }

	    internal OfflineDbInfo(string projectId, string modelId, string modelName, string originalBasePath, string basePath, VersionHistorySnapshot historySnapshot) : base(DbType.Offline)
        {
            ProjectId = projectId;
            ModelId = modelId;
            ModelName = modelName;
            OriginalBasePath = originalBasePath;
            BasePath = basePath;
            _versionHistorySnapshot = historySnapshot;
        }

     
        public override System.Threading.Tasks.Task<VersionHistorySnapshot> GetVersionHistorySnapshot()
        {
            throw new NotImplementedException();
        }

        public override System.Threading.Tasks.Task<VersionHistorySnapshot> Save(ModificationVersion modifications)
        {
            throw new NotImplementedException();
        }

        public override Task NotifyClose()
        {
            throw new NotImplementedException();
        }

        public override Task<VersionInfo> Publish(string message)
        {
            throw new NotImplementedException();
        }

        public override Task<VersionInfo> SolveConflict(bool prioritizePublicVersion, bool publishSolution)
        {
            throw new NotImplementedException();
        }

        public override async Task<VersionInfo> DiscardChanges()
        { 
            throw new NotImplementedException();
        }

        public override void StageSave(IDataStorage storage)
        {
            // Same outer shape as the local document (FileVersion 2 with a Data object); the
            // snapshot is embedded as a JSON string inside it.
            var dbinfoJson = new JObject()
            {
                { "FileVersion", 2 },
                { "Data", new JObject()
                    {
                        { "DbType", Type.ToString() },
                        { "ProjectId", ProjectId },
                        { "ModelId", ModelId },
                        { "ModelName", ModelName },
                        { "OriginalBasePath", OriginalBasePath },
                        { "BasePath", BasePath },
                        { "VersionHistory", JsonConvert.SerializeObject(_versionHistorySnapshot) }
                    }}
            };
            storage.StageDataForWrite(StoragePaths.DbInfo(), dbinfoJson.ToString());
        }

        public override string ToString()
        {
            // Short label for display, for example "(Bridge pid 12 mid 7)".
            return "(" +ModelName+ " pid "+ ProjectId + " mid " + ModelId + ")";
        }

        public override Task<VersionInfo> RevertTo(VersionInfo previousPublicVersion)
        {
            throw new NotImplementedException();
        }
    }
}
