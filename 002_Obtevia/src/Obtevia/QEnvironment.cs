using System;
using System.IO;

namespace Obtevia
{
    /// <summary>
    /// The service addresses and client settings. Every address derives from one server address,
    /// the setting OBTEVIA_SERVER_URL (default http://127.0.0.1:5280, the cloud stand-in in
    /// stubs/CloudServer): the API at {server}/api/, sign-in at {server}/auth, each storage bucket
    /// at {server}/storage/{bucket}/ and the dashboard at {server}/dashboard. Settings are read on
    /// every access, so a change of the variable takes effect at once.
    /// </summary>
    public static class QEnvironment
    {
        public enum EnvironmentType
        {
            /// <summary>
            /// Services on this machine, with path-style storage addresses that carry the bucket in
            /// their path.
            /// </summary>
            Local
        }

        public static EnvironmentType CurrentType => EnvironmentType.Local;

        public static bool IsLocal() => CurrentType == EnvironmentType.Local;

        private static string ServerUrl => Setting("OBTEVIA_SERVER_URL", "http://127.0.0.1:5280").TrimEnd('/');

        public static string ApiUrl => ServerUrl + "/api/";
        public static string Auth0Domain => ServerUrl + "/auth";
        public static string Auth0ClientId => Setting("OBTEVIA_AUTH_CLIENT_ID", "obtevia-desktop");
        public static string Auth0Audience => ApiUrl;
        public static string DashboardUrl => ServerUrl + "/dashboard";

        public static string ClientVersion => typeof(QEnvironment).Assembly.GetName().Version.ToString();

        /// <summary>
        /// Empty unless set: telemetry envelopes then carry no instrumentation key.
        /// </summary>
        public static string ApplicationInsightsInstrumentationKey => Setting("OBTEVIA_APPINSIGHTS_KEY", "");

        public static string OfflineModelsFolder => Setting("OBTEVIA_OFFLINE_MODELS_FOLDER",
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Obtevia", CurrentType.ToString(), "OfflineModels"));

        /// <summary>
        /// The user that local test sessions run as: (name, id, email).
        /// </summary>
        public static (string, string, string) DevelopmentUser => ("Local User", "local-user", "local.user@localhost");

        public static string ModelStorageBucketName => "models";
        public static string BackupStorageBucketName => "backups";
        public static string IfcStorageBucketName => "ifc";
        public static string ModificationsBucketName => "modifications";
        public static string DataStorageBucketName => "data";

        public static string ModelStorageUrlS3 => StorageUrl(ModelStorageBucketName);
        public static string BackupStorageUrlS3 => StorageUrl(BackupStorageBucketName);
        public static string IfcStorageUrlS3 => StorageUrl(IfcStorageBucketName);
        public static string ModificationsStorageUrlS3 => StorageUrl(ModificationsBucketName);
        public static string DataStorageUrlS3 => StorageUrl(DataStorageBucketName);
        /// <summary>
        /// The stand-in serves the data bucket itself, so the delivery address is the bucket's.
        /// </summary>
        public static string DataStorageUrlCloudFront => StorageUrl(DataStorageBucketName);

        private static string StorageUrl(string bucketName) => $"{ServerUrl}/storage/{bucketName}/";

        private static string Setting(string name, string defaultValue)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }
    }
}
