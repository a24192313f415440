/*
 * Holds the launch data for a model and converts it into a ModelUriWithVersion.
 */
using System;

namespace Obtevia
{
    public class ModelLaunchDataView
    {
        public string Id { get; set; }
        public string VersionId { get; set; }
        public ModelVersionView Version { get; set; }
        public string Name { get; set; }
        public string ReadStorageUrl { get; set; }
        public string WriteStorageUrl { get; set; }
        public int ModelSize { get; set; }
        public string ProjectId { get; set; }
        public string ProjectName { get; set; }
        public UserLaunchDataView User { get; set; }
        public string UserAccess { get; set; }
        public string LastInSyncPublicVersionId { get; set; }
        public bool IsReadyToLoad { get; set; }
        public bool OngoingConflict { get; set; }
        public bool OlderVersion { get; set; }
        public string DefaultVersionToken { get; set; }

        /// <summary>
        /// Builds the URI from the read and write storage URLs, the parsed UserAccess and the
        /// version's info, then copies IDs, names, size and readiness. User,
        /// LastInSyncPublicVersionId, OngoingConflict, OlderVersion and DefaultVersionToken are not
        /// carried across. A null Version throws NullReferenceException.
        /// </summary>
        public ModelUriWithVersion ToModelUri()
        {
            return new ModelUriWithVersion(ReadStorageUrl, WriteStorageUrl, QEnum.Parse<ModelAccess>(UserAccess), Version.ToVersionInfo())
            {
                ModelId = Id,
                ProjectId = ProjectId,
                ModelName = Name,
                ProjectName = ProjectName,
                ModelSize = ModelSize,
                IsReadyToLoad = IsReadyToLoad
            };
        }
    }
}
