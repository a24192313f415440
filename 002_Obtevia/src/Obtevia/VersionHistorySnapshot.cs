using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace Obtevia {
    #region VersionHistory
    public class VersionHistorySnapshot {
        public VersionInfo LastPublicVersion;
        public VersionInfo? LastPersonalVersion = null;
        public VersionInfo? CurrentConflictVersion = null;
        public IList<VersionInfo> Versions;

        public VersionHistorySnapshot(VersionInfo lastPublicVersion, VersionInfo? lastPersonalVersion, VersionInfo? currentConflictVersion, IList<VersionInfo> versions) {
            LastPublicVersion = lastPublicVersion ?? throw new ArgumentNullException(nameof(lastPublicVersion));
            LastPersonalVersion = lastPersonalVersion;
            CurrentConflictVersion = currentConflictVersion;
            Versions = versions ?? throw new ArgumentNullException(nameof(versions));
        }

        public VersionInfo Get(string versionId) => Versions.Where(v => v.Id == versionId).FirstOrDefault();

        public async Task<(List<VersionInfo>, List<VersionInfo>, List<VersionInfo>)> GetFullVersionOverview(VersionedModel versionedModel) {
            var currentVersion = versionedModel.CurrentVersion;
            // For a personal version, the synced version is its public parent, which must exist in
            // Versions or First throws.
            var syncedVersion = currentVersion.IsPublic() ? currentVersion : Versions.First(v => v.Id == currentVersion.PublicParentId);

            // Separate into categories: Synced version when saving, All other Public versions, all other Personal versions. Last two in time order.
            var orderedVersions = Versions.Reverse().ToList();
            var lastPublicVersionByUser = orderedVersions.Where(v => v.IsPublic() && v.UserId == Session.UserId).FirstOrDefault();
            var otherPublic = orderedVersions.Where(v => v.IsPublic() && v.TimeStamp > syncedVersion.TimeStamp && v.UserId != Session.UserId).ToList();
            // Holds everything not in otherPublic, so it can still contain public versions.
            var personal = orderedVersions.Except(otherPublic).ToList();
            // the personal versions that are newer than the user's last public version (what they have saved publicly in the model), so not the new versions that they first need to load in before they can see what was last saved publicly
            var personalNewerThanMyLastPublic = personal.Where(v => !v.IsPublic()).Where(v => lastPublicVersionByUser == null || v.TimeStamp > lastPublicVersionByUser.TimeStamp).ToList();
            return (personal, otherPublic, personalNewerThanMyLastPublic);
        }

        public VersionInfo GetDefaultVersionToOpen() {
            return LastPersonalVersion ?? LastPublicVersion;
        }

        /// <summary>
        /// Walks parents back to the nearest loadable full version; ids are returned from that base
        /// towards the given version, in replay order.
        /// </summary>
        public (VersionInfo LastPublicVersion, IEnumerable<string> ModificationVersionIds) GetLastFullVersionAndModificationsTo(VersionInfo version) {
            var modifications = new List<VersionInfo>();
            while (version.State == VersionState.OnlyModifications) {
                modifications.Add(version);
                // The personal parent takes priority, so a chain of personal edits is followed
                // before returning to the public base.
                version = this.Get(version.PersonalParentId ?? version.PublicParentId);
            }
            if (version.State.IsReadyToLoadInClient()) {
                return (version, modifications.Select(b => b.Id).Reverse());
            }
            // Reached when the base is neither OnlyModifications nor ready to load in the client.
            throw new Exception($"Version {version.Id} ({version.State}) should have derived data.");
        }
    }
    #endregion
}
