using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Obtevia
{
    /// <summary>
    /// Where a model's versions are kept: Online behind the API, Local in a folder of its own
    /// (LocalDbInfo keeps the version list there), Offline in a copy made for working without the
    /// API.
    /// </summary>
    public enum DbType
    {
        Online,
        Offline,
        Local,
    }

    /// <summary>
    /// The version database of a model: its history, and saving, publishing and merging versions.
    /// The kind of database is written with it (StageSave) and chosen again on Load.
    /// </summary>
    public abstract class DbInfo
    {
        public readonly DbType Type;

        protected DbInfo(DbType type)
        {
            Type = type;
        }

        /// <summary>
        /// True while the application works offline, when nothing may be saved to a version
        /// database.
        /// </summary>
        public bool IsOffline => ApiClient.OfflineModus;

        public abstract Task<VersionHistorySnapshot> GetVersionHistorySnapshot();

        public abstract Task<VersionHistorySnapshot> Save(ModificationVersion modVersion);

        public abstract Task NotifyClose();

        public abstract Task<VersionInfo> Publish(string message);

        public abstract Task<VersionInfo> SolveConflict(bool prioritizePublicVersion, bool publishSolution);

        public abstract Task<VersionInfo> DiscardChanges();

        public abstract Task<VersionInfo> RevertTo(VersionInfo previousPublicVersion);

        public abstract void StageSave(IDataStorage storage);

        /// <summary>
        /// A version database in a folder, starting with the given version as the public head.
        /// </summary>
        public static LocalDbInfo InitializeForDiskModels(IDataStorage storage, VersionInfo version)
        {
            var versions = new Dictionary<string, VersionInfo> { [version.Id] = version };
            var userVersions = new Dictionary<string, string> { ["HEAD"] = version.Id };
            if (!string.IsNullOrEmpty(version.UserId))
                userVersions[version.UserId] = "HEAD";
            return new LocalDbInfo(storage, versions, userVersions);
        }

        public static OnlineDbInfo InitializeForDbModels(string projectId, string modelId) => new OnlineDbInfo(projectId, modelId);

        /// <summary>
        /// Reads the database info stored with a model (file version 2: the fields under "Data").
        /// </summary>
        public static async Task<DbInfo> Load(IDataProvider dataProvider)
        {
            var bytes = await dataProvider.GetDataByteArray(StoragePaths.DbInfo());
            var json = JObject.Parse(System.Text.Encoding.UTF8.GetString(bytes));
            var data = json["Data"] as JObject ?? json;
            var type = QEnum.Parse<DbType>(data["DbType"].ToString());
            switch (type)
            {
                case DbType.Online:
                    return new OnlineDbInfo(data["ProjectId"]?.ToString(), data["ModelId"]?.ToString());
                case DbType.Offline:
                    return new OfflineDbInfo(data["ProjectId"]?.ToString(), data["ModelId"]?.ToString(), data["ModelName"]?.ToString(),
                        data["OriginalBasePath"]?.ToString(), dataProvider.BasePath,
                        JsonConvert.DeserializeObject<VersionHistorySnapshot>(data["VersionHistory"].ToString()));
                case DbType.Local:
                    var storage = await DataStorage.For(dataProvider.BasePath);
                    var versions = JsonConvert.DeserializeObject<Dictionary<string, VersionInfo>>(data["AllVersions"].ToString());
                    var userVersions = JsonConvert.DeserializeObject<Dictionary<string, string>>(data["UserVersions"].ToString());
                    return new LocalDbInfo(storage, versions, userVersions);
                default:
                    throw new InvalidDataException($"Unknown database type {type}.");
            }
        }
    }
}
