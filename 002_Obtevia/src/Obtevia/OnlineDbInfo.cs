/*
 * Describes a model held on the server by project and model id, and passes history, save, publish,
 * conflict, discard, revert and close calls to ApiClient with itself as the target. It can produce
 * an offline description seeded with the server's version history, and it stages its own identity
 * as JSON for local storage.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia {
    public class OnlineDbInfo : DbInfo {
        
        public readonly string ProjectId;
        public readonly string ModelId;
        
        internal OnlineDbInfo(string projectId, string modelId) : base(DbType.Online) {
            ProjectId = projectId;
            ModelId = modelId;
        }
        
        /// <summary>
        /// The history is fetched first, so the offline copy starts from the server's current
        /// version list; if that fetch fails, the exception propagates and no offline info is
        /// built.
        /// </summary>
        public async Task<OfflineDbInfo> CreateOfflineVersion(string modelName, string originalBasePath) {
            var historySnapshot = await GetVersionHistorySnapshot();
            return new OfflineDbInfo(ProjectId, ModelId, modelName, originalBasePath, null, historySnapshot);
        }
        
        public async override Task<VersionHistorySnapshot> GetVersionHistorySnapshot() {
            // A null result from ApiClient becomes an InvalidDataException, so callers never get
            // null from this method.
            return await ApiClient.GetVersionHistory(this) ?? throw new InvalidDataException("VersionHistory of this model could not be retrieved from database.");
        }
        
        /// <returns>null when not online, VersionHistorySnapshot otherwise.</returns>
        public override async Task<VersionHistorySnapshot> Save(ModificationVersion modVersion) {
            // The offline check runs before validation, so an offline instance returns null even
            // for a version that would fail the checks below.
            if (IsOffline) return null;
            if (modVersion.Info.State != VersionState.OnlyModifications) throw new ArgumentException($"{modVersion.Info} is not a Modfications Version.");
            if (modVersion.Info.Visibility != VersionVisibility.ePersonal) throw new ArgumentException($"{modVersion.Info} is not a Personal Version.");
            var newVersion = await ApiClient.Save(this, modVersion.Info, modVersion.Modifications);
            // A null response from the server gives null here rather than an exception.
            return newVersion?.ToVersionHistorySnapshot();
        }
        
        public override async Task NotifyClose() {
            await ApiClient.NotifyClose(this);
        }
        
        public override async Task<VersionInfo> Publish(string message) {
            return await ApiClient.Publish(this, message);
        }
        
        public override async Task<VersionInfo> SolveConflict(bool prioritizePublicVersion, bool publishSolution) {
            return await ApiClient.SolveConflict(this, prioritizePublicVersion, publishSolution);
        }
        
        public override async Task<VersionInfo> DiscardChanges() {
            return await ApiClient.DiscardChanges(this);
        }
        
        public override async Task<VersionInfo> RevertTo(VersionInfo previousPublicVersion) {
            return await ApiClient.RevertTo(this, previousPublicVersion.Id);
        }
        
        public override void StageSave(IDataStorage storage) {
            // FileVersion 2 tags the layout: the type and ids sit under a nested Data object, with
            // the type written as its enum name.
            var dbInfoJson = new JObject() {
                ["FileVersion"] = (ushort)2,
                ["Data"] = new JObject() {
                    ["DbType"] = Type.ToString(),
                    ["ProjectId"] = ProjectId,
                    ["ModelId"] = ModelId,
                },
            };
            storage.StageDataForWrite(StoragePaths.DbInfo(), dbInfoJson.ToString());
        }
    }
}
