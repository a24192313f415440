/*
 * Keeps a project's version list and each user's current-version pointer in memory, and after
 * every change writes both to the data storage as one JSON document. Saving stages a personal
 * modifications-only version, records it, then unpacks it into a full model and marks it Full.
 * Publishing copies the current model under a new public id when it already derives from the
 * latest public version. Otherwise it runs a three-way merge that yields either a Full public
 * version or a personal Conflict version. The pointer map's "HEAD" key names the latest public
 * version, and a user whose entry is "HEAD" has no personal version open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Obtevia
{
    /// <summary>
    /// Dbinfo for local/shared projects
    /// Operates in autonomous mode, only interacting with disk - can be ran offline and online
    /// ProjectDirectory contains directory named .obtevia.db. It includes:
    /// .models/ - directory containing binary model data
    /// .history/ - directory containing history of changes to models
    /// info.json - defines known versions of the project
    /// </summary>
    public class LocalDbInfo : DbInfo
    { 
        /// <summary>
        /// Built from the storage's base path; models are loaded through this provider, while
        /// document and modification writes go through _storage.
        /// </summary>
        private readonly IDataProvider _dataProvider;
        private readonly IDataStorage _storage;


        private string BasePath => _dataProvider.BasePath;

        /// <summary>
        /// Keyed by version id; adding a version whose id already exists replaces the stored entry.
        /// </summary>
        private readonly IDictionary<string, VersionInfo> _versions; // All public and user versions
        /// <summary>
        /// Maps a user id to that user's personal version id, or to "HEAD" when the user follows
        /// the public head; the "HEAD" key itself maps to the latest public version id.
        /// </summary>
        private readonly IDictionary<string, string> _userVersions; // Last known user versions

        /// <summary>
        /// Both dictionaries are kept by reference, so every later change made here also changes
        /// the caller's instances.
        /// </summary>
        internal LocalDbInfo(IDataStorage storage, IDictionary<string, VersionInfo> allVersions, IDictionary<string, string> userVersions) : base(DbType.Local)
        {
            _storage = storage;
            _dataProvider = DataProvider.For(storage.BasePath);
            _userVersions = userVersions;
            _versions = allVersions;
        }

        /// <summary>
         /// Returns version overview at time of loading from disk
         /// Warning! May be out-of-sync from server - use Refresh().GetVersionInfo() to refresh
         /// </summary>
        public override async Task<VersionHistorySnapshot> GetVersionHistorySnapshot()
        {
            // No extra disk loading
            return GetVersionHistory();
        }

        /// <summary>
        /// Built from memory only: the newest public version by timestamp, the current user's
        /// personal version unless their pointer is missing or "HEAD", and every public version
        /// plus the user's own.
        /// </summary>
        private VersionHistorySnapshot GetVersionHistory()
        {
            var publicVersion = _versions.Values.Where(v => v.IsPublic()).OrderBy(v => v.TimeStamp).LastOrDefault();

            VersionInfo personalVersion = null;
            if (_userVersions.TryGetValue(Session.UserId, out string personalVersionId) && personalVersionId != "HEAD")
            {
                personalVersion = _versions[personalVersionId];
            }

            // For example, if the user's versions are A (Full, t1) and B (Conflict, t2), B is
            // reported as the conflict; once a newer C (t3) exists, no conflict is reported even
            // though B is still stored.
            var lastConflictVersion = _versions.Values.Where(version => version.UserId == Session.UserId).OrderBy(version => version.TimeStamp).LastOrDefault();
            var currentConflictVersion = (lastConflictVersion?.State == VersionState.Conflict) ? lastConflictVersion : null;
            var visibleVersions = _versions.Values.Where(v => v.IsPublic() || v.UserId == Session.UserId).ToList();
            return new VersionHistorySnapshot(publicVersion, personalVersion, currentConflictVersion, visibleVersions);
        }


        /// <summary>
        /// Returns the snapshot, the version it picks to open and the latest public version, so
        /// callers work from one view of the history.
        /// </summary>
        private (VersionHistorySnapshot, VersionInfo, VersionInfo) GetVersions()
        {
            var history = GetVersionHistory();
            var currentVersion = history.GetDefaultVersionToOpen();
            return (history, currentVersion, history.LastPublicVersion);
        }



        /// <summary>
        /// Saves changes to disk and adds a new version to history
        /// </summary>
        public override async Task<VersionHistorySnapshot> Save(ModificationVersion modVersion)
        {
            var savedVersionInfo = await SaveModificationOnly(modVersion);
            if (savedVersionInfo != null)
            {
                // Unpack runs only after the modifications and the version record are written,
                // because it rebuilds the model from the last full version plus the modifications
                // stored under this id.
                await Unpack(modVersion.Info);
                return GetVersionHistory();
            }
            // A null result from SaveModificationOnly, as happens when offline, is passed on as
            // null.
            return null;
        }

        public async Task<VersionHistorySnapshot> SaveModificationOnly(ModificationVersion modVersion)
        {
            // Offline instances write nothing and return null instead of throwing.
            if (IsOffline) return null;
            if (modVersion.Info.State != VersionState.OnlyModifications) throw new ArgumentException($"{modVersion.Info} is not a Modfications Version.");
            if (modVersion.Info.Visibility != VersionVisibility.ePersonal) throw new ArgumentException($"{modVersion.Info} is not a Personal Version.");
            // The modifications are staged under the version id and all staged writes are awaited
            // before the version is recorded, so the record is added only after its data is
            // written.
            await modVersion.Modifications.StageSave(_storage, modVersion.Info.Id);
            await _storage.AwaitAllStagedWrites();
            // Adds the version to the history and, if its state counts as valid, points its
            // owner's entry at it.
            await AddToVersionDb(modVersion.Info);
            return GetVersionHistory();
        }

        public override async Task NotifyClose()
        {
            // Finishes whatever work the version to open still needs: packed versions are
            // unpacked, versions without derived data get it generated, and public or loadable
            // versions are left alone.
            var (history, userVersion, publicVersion) = GetVersions();
            if (userVersion.IsPublic() || userVersion.State.IsReadyToLoadInClient())
            {
                // Nothing to do
            }
            else if (userVersion.State == VersionState.OnlyModifications)
            {
                await Unpack(userVersion);
            }
            else if (userVersion.State == VersionState.NoDerivedData)
            {
                await ModelSerialization.SaveDerivedData_ToDelete(_storage, _dataProvider, userVersion.Id, userVersion.PublicParentId);
                await ChangeVersionStateInDb(userVersion.Id, VersionState.Full);
            }
            else
            {
                // Any state not matched by the branches above is rejected with an exception.
                throw new Exception($"Invalid Versionstate {userVersion.Id} : {userVersion.State} ");
            }
        }

        /// <summary>
        /// Rebuilds the full model and passes the full version it was rebuilt from to the
        /// serializer as the parent; for a version that is not packed, that is the version itself.
        /// </summary>
        private async Task Unpack(VersionInfo userVersion)
        {
            // The full model is written under the packed version's own id (beside its
            // Modifications.bin), which then leaves OnlyModifications.
            var (model, version) = await LoadModelAndLastFullVersion(userVersion);
            await ModelSerialization.Save(model, _storage, _dataProvider, userVersion.Id, version.Id);
            await ChangeVersionStateInDb(userVersion.Id, VersionState.Full);
        }

        public override async Task<VersionInfo> Publish(string message)
        {
            var (history, currentVersion, publicVersion) = GetVersions();
            // Publishing a version that is already public changes nothing and returns it.
            if (currentVersion.IsPublic())
            {
                return currentVersion;
            }
            // The new version is parented on the latest public id and keeps the current version as
            // its personal parent.
            var publishVersion = CreateNewVersion(VersionVisibility.ePublic, message, publicVersion.Id, currentVersion.Id);
            // A current version branched from an older public version needs a merge; for example,
            // work based on P1 while the head is P2 gets the P1-to-P2 changes merged into it.
            if(currentVersion.PublicParentId!=publicVersion.Id)
            {
                var sharedVersion = history.Get(currentVersion.PublicParentId);
                return await SyncServerFlow(publishVersion, currentVersion, publicVersion, sharedVersion);
            }
            // In sync: the current model is written unchanged under the new id, and recording it
            // as Full removes the user's personal versions and moves HEAD to it.
            await ModelSerialization.Save(await LoadModel(currentVersion), _storage, _dataProvider, publishVersion.Id, publicVersion.Id);
            await AddToVersionDb(publishVersion, newState: VersionState.Full);
            return publishVersion;
        }


        /// <summary>
        /// Returns the default version unchanged when there is no open conflict; otherwise
        /// prioritizePublicVersion is checked before publishSolution to pick one of three
        /// resolutions.
        /// </summary>
        public override async Task<VersionInfo> SolveConflict(bool prioritizePublicVersion, bool publishSolution)
        {
            var (history, currentVersion, lastPublicVersion) = GetVersions();
            var conflictVersion = history.CurrentConflictVersion;
            if (conflictVersion == null || conflictVersion.State != VersionState.Conflict)
            {
                return history.GetDefaultVersionToOpen();
            }
            var personalVersion = history.Get(conflictVersion.PersonalParentId);
            var sharedVersion = history.Get(conflictVersion.PublicParentId);
            // A valid conflict is a non-public version whose personal parent is personal and whose
            // shared base is public.
            if (conflictVersion.IsPublic() || personalVersion.IsPublic() || sharedVersion.IsPersonal())
            {
                throw new ArgumentException("ConflictVersion " + conflictVersion.Id + " is not a valid conflict version.");
            }
            if (prioritizePublicVersion)
            {
                // Drops all of the user's personal versions and resets their pointer to "HEAD", so
                // the latest public version becomes the one to open.
                await RemovePersonalChangesFromDb(conflictVersion.UserId); // This removes conflictVersion
                return lastPublicVersion;
            }
            else if (publishSolution)
            {
                var publishVersion = CreateNewVersion(VersionVisibility.ePublic, "Publication: personalVersion.Description", sharedVersion.Id);
                // Publishes the personal model as it is on top of the shared base;
                // CreateNewVersion throws unless that base is still the latest public version.
                await ModelSerialization.Save(await LoadModel(personalVersion), _storage, _dataProvider, publishVersion.Id, lastPublicVersion.Id);
                await AddToVersionDb(publishVersion, newState: VersionState.Full);
                return publishVersion;
            }
            else // Sync Conflicts
            {
                // The conflict record is removed first, then the personal version is re-based onto
                // the current HEAD id without merging its model.
                await RemoveConflict(conflictVersion);
                await ForceSyncPublicParent(personalVersion);
                return personalVersion;
            }
        }

 

        /// <summary>
        /// Three-way merge: the shared base is diffed against both the public head and the user's
        /// model, and conflicts are looked for between the two diffs.
        /// </summary>
        private async Task<VersionInfo> SyncServerFlow(VersionInfo newVersion, VersionInfo userVersion, VersionInfo publicVersion, VersionInfo sharedVersion)
        {
            // The ids must fit together: the new version is parented on the public head and the
            // user version, and the user version is based on the shared version.
            if (newVersion.PublicParentId != publicVersion.Id) throw new ArgumentException("Incorrect Public parent");
            if (newVersion.PersonalParentId != userVersion.Id) throw new ArgumentException("Incorrect Personal parent");
            if (userVersion.PublicParentId != sharedVersion.Id) throw new ArgumentException("Incorrect Shared parent");
            var userModel = await LoadModel(userVersion);
            var publicModel = await LoadModel(publicVersion);
            var sharedModel = await LoadModel(sharedVersion);
            var sharedToPublic = await ModelMaster.Modifications(sharedModel, publicModel);
            var mods = await ModelMaster.Modifications(sharedModel, userModel);
            var conflicts = await ModelMergeConflicts.Get(mods, userModel, sharedToPublic, publicModel);
            if (!conflicts.Any)
            {
                // With no conflicts, the public changes are applied on top of the user's model,
                // which is saved under the new id as a Full version.
                await userModel.ApplyModification(sharedToPublic);
                await ModelSerialization.Save(userModel, _storage, _dataProvider, newVersion.Id, publicModel.Id);
                newVersion.State = VersionState.Full;
            }
            else
            {
                // With conflicts, no model is saved; the version becomes a personal Conflict
                // record, and since AddToVersionDb makes it the user's newest version,
                // GetVersionHistory reports it as the current conflict.
                newVersion.State = VersionState.Conflict;
                newVersion.Visibility = VersionVisibility.ePersonal;
                newVersion.PersonalParentId = userVersion.Id;
                newVersion.Title = "Sync Conflict / " + newVersion.Title;
            }
            await AddToVersionDb(newVersion);
            return newVersion;
        }


        public override async Task<VersionInfo> DiscardChanges()
        {
            // The latest public version is read before the user's personal versions are removed,
            // then returned as the version to open.
            var publicVersion = GetVersions().Item3;
            await RemovePersonalChangesFromDb(Session.UserId);
            return publicVersion;
        }

        /// <summary>
        /// Packed versions are rebuilt from the nearest full ancestor plus the chain of
        /// modifications up to them; other versions are loaded directly by id.
        /// </summary>
        private async Task<Model> LoadModel(VersionInfo version)
        {
            if (version.State == VersionState.OnlyModifications)
            {
                var (fullVersion, mods) = GetVersionHistory().GetLastFullVersionAndModificationsTo(version);
                return await ModelSerialization.LoadWithModifications(_dataProvider, _dataProvider, fullVersion.Id, mods, highEffort: true);
            }
            else
            {
                return await ModelSerialization.Load(_dataProvider, version.Id, highEffort: false);
            }
        }

        /// <summary>
        /// Like LoadModel, but also returns the full version the model was built from, which Unpack
        /// passes on as the parent.
        /// </summary>
        private async Task<(Model, VersionInfo)> LoadModelAndLastFullVersion(VersionInfo version)
        {
            if (version.State == VersionState.OnlyModifications)
            {
                var (fullVersion, mods) = GetVersionHistory().GetLastFullVersionAndModificationsTo(version);
                return (await ModelSerialization.LoadWithModifications(_dataProvider, _dataProvider, fullVersion.Id, mods, highEffort: true), fullVersion);
            }
            else
            {
                return (await ModelSerialization.Load(_dataProvider, version.Id, highEffort: false), version);
            }
        }



        /// <summary>
        /// New versions start in Preprocessing with a fresh id, the current user and the current
        /// UTC time; AddToVersionDb later sets their final state and timestamp.
        /// </summary>
        private VersionInfo CreateNewVersion(VersionVisibility visibility, string message, string publicParentId, string personalParentId = null)
        {
            if (publicParentId == null) throw new ArgumentNullException(nameof(publicParentId));
            if (visibility == VersionVisibility.ePublic && publicParentId != GetVersionHistory().LastPublicVersion.Id)
                throw new ArgumentException("Trying to publish a version that is not in sync with the latest public version");
            return new VersionInfo(VersionId.New(), message, visibility, VersionState.Preprocessing, publicParentId, personalParentId, Session.UserId, DateTime.UtcNow, null);
        }

        /// <summary>
        /// Public versions lose their personal parent, and the timestamp is reset so the added
        /// version sorts as the newest one.
        /// </summary>
        private async Task AddToVersionDb(VersionInfo newVersion, VersionState? newState = null)
        {
            if (newState != null) newVersion.State = (VersionState)newState;
            if (newVersion.IsPublic()) newVersion.PersonalParentId = null;
            newVersion.TimeStamp = DateTime.UtcNow;
            _versions[newVersion.Id] = newVersion;
            // A valid public version removes every personal version of its owner, Conflict records
            // included, since those are stored as personal.
            if (newVersion.Visibility == VersionVisibility.ePublic && newVersion.State.IsValid())
            {
                // Remove the personal versions of this user
                foreach (var v in _versions.Values.Where(version => version.UserId == newVersion.UserId && version.Visibility == VersionVisibility.ePersonal).Select(version => version.Id).ToList())
                {
                    _versions.Remove(v);
                }
                // Move userId/HEAD to the new version

                _userVersions["HEAD"] = newVersion.Id;
                _userVersions[newVersion.UserId] = "HEAD";
            }
            else if (newVersion.Visibility == VersionVisibility.ePersonal && newVersion.State.IsValid())
            {
                // A valid personal version becomes its owner's current version.
                _userVersions[newVersion.UserId] = newVersion.Id;
            }
            await Save();
        }

        private async Task ChangeVersionStateInDb(string versionId, VersionState newVersionState)
        {
            // The whole document is written again, not only the changed entry.
            _versions[versionId].State = newVersionState;
            await Save();
        }

        private async Task RemovePersonalChangesFromDb(string userId)
        {
            // Conflict versions are stored as personal, so they are removed here too.
            foreach (var kvp in _versions.Where(kvp => kvp.Value.UserId == userId && kvp.Value.IsPersonal()).ToList())
            {
                _versions.Remove(kvp.Key);
            }
            _userVersions[userId] = "HEAD";
            await Save();
        }

        /// <summary>
        /// Only Conflict versions may be removed here, and only while the owner's pointer does not
        /// name them.
        /// </summary>
        private async Task RemoveConflict(VersionInfo version)
        {
            if (version.State != VersionState.Conflict) throw new ArgumentException("not a conflict state");
            if (_userVersions[version.UserId] == version.Id) throw new ArgumentException("Version " + version.Id);
            _versions.Remove(version.Id);
            await Save();
        }

        /// <summary>
        /// Re-bases the version on the current HEAD public id without touching its model data, and
        /// refreshes its timestamp.
        /// </summary>
        private async Task ForceSyncPublicParent(VersionInfo version)
        {
            version.PublicParentId = _userVersions["HEAD"];
            version.TimeStamp = DateTime.UtcNow;
            await Save();
        }

        /// <summary>
        /// Both dictionaries are serialized to JSON strings and embedded as string values in the
        /// outer document, so a reader has to parse them a second time.
        /// </summary>
        public override void StageSave(IDataStorage storage)
        {
            var dbinfoJson = new JObject()
            {
                { "FileVersion", 2 },
                { "Data", new JObject()
                    {
                        { "DbType", Type.ToString() },
                        { "BasePath", BasePath },
                        { "AllVersions", JsonConvert.SerializeObject(_versions) },
                        { "UserVersions", JsonConvert.SerializeObject(_userVersions) }
                    }}
            };
            // Writes to the storage argument.
            storage.StageDataForWrite(StoragePaths.DbInfo(), dbinfoJson.ToString());
        }

        /// <summary>
        /// Every change calls this; it rewrites the whole document and waits until the write is
        /// done.
        /// </summary>
        private async Task Save()
        {
            StageSave(_storage);
            await _storage.AwaitAllStagedWrites();
        }

        public override Task<VersionInfo> RevertTo(VersionInfo previousPublicVersion)
        {
            throw new NotImplementedException();
        }
    }
}
