/*
 * Loads one concrete version of a model from a data provider, saves the user's edits as personal
 * modification-only versions, and can pull all model data for offline use. LoadInClient resolves
 * an unversioned URI to a version through the version history, loads that version's relative
 * paths, prefetches mesh data and builds the Model. Save merges new edits with any earlier edits
 * whose send failed, records the result in _toBeConfirmed and sends it. After a successful send,
 * the returned history is checked, and earlier sent versions that still hold only modifications
 * are sent again. ModificationVersion carries a version's info together with its edits and merges
 * two consecutive ones.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using OblaVio.Transformations;
// ReSharper disable MethodNameNotMeaningful
// ReSharper disable IdentifierTypo
// ReSharper disable InconsistentNaming

namespace Obtevia {

    /// <summary>
    /// CurrentVersion moves forward with each successful Save, while OpenedVersion stays the
    /// version named in the URI.
    /// </summary>
    public class VersionedModel {

        public readonly Model Model;
        public readonly ModelUriWithVersion Uri;
        public readonly IRelativePaths RelativePaths;
        public readonly DbInfo DbInfo;
        readonly IDataProvider _dataProvider;
        /// <summary>
        /// Starts as the URI's version; Save derives the new version's parents from it, and Close
        /// reads it to decide whether there is anything to notify.
        /// </summary>
        public VersionInfo CurrentVersion;
        /// <summary>
        /// The constructor leaves this false; when true, sends go through
        /// LocalDbInfo.SaveModificationOnly instead of DbInfo.Save.
        /// </summary>
        public bool InLocalTestMode;

        public VersionInfo OpenedVersion => Uri.Version;
        /// <summary>
        /// Raised only by a Save that had modifications, with ePersonal and whether the send
        /// succeeded.
        /// </summary>
        public event Action<(VersionVisibility, bool)> SaveChangesEnded;

        public string Name => Uri.ModelName;
        public string BaseUri => Uri.BaseUri;
        public ModelAccess Access => Uri.Access;
        /// <summary>
        /// Uses the URI's id when it is non-empty; otherwise it falls back to the online db info,
        /// and is null for any other DbInfo.
        /// </summary>
        public string ModelId => Uri.ModelId.IsNullOrEmpty() ? (DbInfo as OnlineDbInfo)?.ModelId : Uri.ModelId;
        public string ProjectId => (DbInfo as OnlineDbInfo)?.ProjectId;

        /// <summary>
        /// Every failure inside, including the access check, is rethrown as a new Exception naming
        /// the URI, with the original as its inner exception.
        /// </summary>
        public static async Task<VersionedModel> LoadInClient(ModelUri uri) {
            try {
                using (QLog.TelemetryScope(QLogArea.Model, "Model.Load", new Dictionary<string, object> {{"ModelUri", uri.ToString()}})) {
                    if (uri.Access == ModelAccess.NoAccess) {
                        throw new Exception("You have no access to this model.");
                    }

                    var dataProvider = DataProvider.For(uri.BaseUri);
                    var versionedUri = uri as ModelUriWithVersion;
                    // A versioned URI supplies its own online db info; if that yields null, or the
                    // URI has no version, the db info is loaded from the data provider.
                    var dbInfo = versionedUri?.ExtractOnlineDbInfo() ?? await Obtevia.DbInfo.Load(dataProvider);

                    // Unversioned URIs are pinned to a concrete version through the version
                    // history, which Public access cannot read.
                    if (versionedUri == null) {
                        if (uri.Access == ModelAccess.Public) {
                            throw new Exception("VersionHistory is not accessible with Public access. Public ModelUris should contain all necessary version information.");
                        }

                        var versionHistory = await dbInfo.GetVersionHistorySnapshot();

                        if (uri is ModelUriLastVersion lastVersionUri) {
                            versionedUri = lastVersionUri.AddVersionInfo(versionHistory);
                        } else if (uri is ModelUriWithVersionId baseModelUriWithVersionId) {
                            versionedUri = baseModelUriWithVersionId.AddVersionInfo(versionHistory);
                        } else {
                            throw new Exception($"Unknown ModelUri type {uri}");
                        }
                    }

                    RelativePaths relativePaths;
                    try {
                        // A null result and any exception from loading both end up as the same
                        // "not found on storage" error.
                        relativePaths = await Obtevia.RelativePaths.Load(dataProvider, versionedUri.Version.Id);
                        if (relativePaths == null) {
                            // .Load() instantly returns a null task if there is an exception while loading the relativePaths of the model version you requested.
                            throw new Exception();
                        }
                    } catch {
                        // If the relative paths are not found in storage, you requested a version that is not on storage.
                        throw new Exception($"Version {versionedUri.Version.Id} ({versionedUri.Version.State}) not found on storage.");
                    }
                    // prefetch the data that's likely relevant to show after load (like object tree and mesh data), this will show the user something sooner
                    // some people may not share the same exact opinion on what is important to show sooner
                    // they can write a similar VersionedModel.Load and just choose what is prefetched instead.
                    dataProvider.PreFetch(relativePaths.LodTree());
                    dataProvider.PreFetch(relativePaths.GeometryMeshes());
                    if (versionedUri == null || versionedUri.BaseUri.IsNullOrEmpty() || versionedUri.Version == null || versionedUri.Version.Id.IsNullOrEmpty()) {
                        throw new ArgumentNullException(nameof(versionedUri));
                    }
                    // Client loads pass false for the Model's highEffort flag; test loads pass
                    // true.
                    return new VersionedModel(dataProvider, dbInfo, relativePaths, versionedUri, false);
                }
            } catch (Exception e) {
                throw new Exception($"Failed to load model {uri}", e);
            }
        }

        /// <summary>
        /// Skips the access checks and opens with Full access; without a versionId it opens the
        /// last personal version, or else the last public one.
        /// </summary>
        public static async Task<VersionedModel> LoadInTests(string baseUri, string versionId = null) {
            var dataProvider = DataProvider.For(baseUri);
            var dbInfo = await Obtevia.DbInfo.Load(dataProvider);
            var versionHistory = await dbInfo.GetVersionHistorySnapshot();
            // An id missing from the history makes Get return null, so the next line throws a
            // NullReferenceException.
            var version = versionId == null ? versionHistory.GetDefaultVersionToOpen() : versionHistory.Get(versionId);
            var relativePaths = await Obtevia.RelativePaths.Load(dataProvider, version.Id);
            var uri = new ModelUriWithVersion(baseUri, baseUri, ModelAccess.Full, version, null);
            return new VersionedModel(dataProvider, dbInfo, relativePaths, uri, true);
        }

        /// <summary>
        /// Holds the merged edits whose send failed, so the next Save merges them in front of its
        /// new edits and sends them again; it is Null when nothing is pending.
        /// </summary>
        ModificationVersion _notYetSaved = ModificationVersion.Null;

        /// <summary>
        /// Every version Save has sent or tried to send, keyed by id; an entry is removed only once
        /// a later history shows it past OnlyModifications.
        /// </summary>
        IDictionary<string, ModificationVersion> _toBeConfirmed = new Dictionary<string, ModificationVersion>();

        VersionedModel(IDataProvider dataProvider, DbInfo dbInfo, IRelativePaths relativePaths, ModelUriWithVersion uri, bool highEffort) {
            _dataProvider = dataProvider;
            DbInfo = dbInfo;
            RelativePaths = relativePaths;
            Uri = uri;
            CurrentVersion = uri.Version;
            Model = new Model(new ModelDataProvider(dataProvider, relativePaths), uri.ModelName, uri.ModelId, uri.MultiThreaded, highEffort);
        }

        public async Task<VersionHistorySnapshot> GetVersionHistory(bool forceRefresh) => await DbInfo.GetVersionHistorySnapshot();

        /// <summary>
        /// For a public current version P, the new version gets public parent P and no personal
        /// parent; for a personal current version V whose public parent is P, it gets parents P and
        /// V.
        /// </summary>
        public async Task<VersionInfo> Save(string msg, ModelModifications modifications) {
            if (Access != ModelAccess.Full) {
                throw new AccessViolationException("Model is opened in Read-Only mode.");
            }

            // Without modifications, no version is created and SaveChangesEnded is not raised.
            if (!modifications.Any) {
                return CurrentVersion;
            }

            var timer = Stopwatch.StartNew();
            var newVersionId = VersionId.New();
            Console.WriteLine("Saving new ModificationsOnly Version " + newVersionId + ", msg: " + msg);
            var publicParentId = CurrentVersion.IsPublic() ? CurrentVersion.Id : CurrentVersion.PublicParentId;
            var personalParentId = CurrentVersion.IsPublic() ? null : CurrentVersion.Id;
            var newVersion = new VersionInfo(newVersionId, msg, VersionVisibility.ePersonal, VersionState.OnlyModifications, publicParentId, personalParentId, Session.UserId, DateTime.UtcNow, null);
            ModificationVersion newModificationVersion = new ModificationVersion(newVersion, modifications);
            // After a failed send, CurrentVersion is left unchanged, so the pending edits and the
            // new ones have the same parents, which OrderedMerge requires. The merged version
            // keeps the new id.
            newModificationVersion = await ModificationVersion.OrderedMerge(_notYetSaved, newModificationVersion);
            // The version is registered before the send, so a later confirmation pass can find it
            // by id.
            _toBeConfirmed[newVersionId] = newModificationVersion;

            if (await SendModificationVersion(newModificationVersion)) {
                Console.WriteLine($"  Saving Modifications took {timer.ElapsedMilliseconds}ms");
                SaveChangesEnded?.Invoke((VersionVisibility.ePersonal, true));
                _notYetSaved = ModificationVersion.Null;
                return CurrentVersion = newModificationVersion.Info;
            }
            else {
                // On failure CurrentVersion is left as it was and the merged edits wait for the
                // next Save.
                _notYetSaved = newModificationVersion;
                SaveChangesEnded?.Invoke((VersionVisibility.ePersonal, false));
                return CurrentVersion;
            }
        }

        /// <summary>
        /// Success means the database returned a non-null history snapshot.
        /// </summary>
        async Task<bool> SendModificationVersion(ModificationVersion modificationVersion, bool confirmPrevious = true) {
            VersionHistorySnapshot? versionHistory;
            if (InLocalTestMode) {
                // to prevent rate limiting when doing a lot of saving in a short time on Cosmos or failing when other people are preparing derived data at the same time in 'production'
                versionHistory = await (DbInfo as LocalDbInfo).SaveModificationOnly(modificationVersion);
            } else {
                versionHistory = await DbInfo.Save(modificationVersion);
            }
            // Only sends started by Save run a confirmation pass; re-sends pass false, so
            // confirming never recurses.
            if (confirmPrevious && versionHistory != null) {
                ConfirmPreviousVersions(versionHistory, modificationVersion.Info.Id);
            }
            return versionHistory != null;
        }

        /// <summary>
        /// As an async void method, it is not awaited by the caller, so Save returns while any
        /// re-sends are still running.
        /// </summary>
        async void ConfirmPreviousVersions(VersionHistorySnapshot versionHistory, string currentVersionId) {
            List<string> notReadyYetIds = new List<string>();
            List<string> readyIds = new List<string>();
            // Only versions this instance sent are checked, and the version just saved is skipped.
            foreach (var version in versionHistory.Versions.Where(v => _toBeConfirmed.Keys.Contains(v.Id))) {
                if (version.Id == currentVersionId) {
                    continue;
                }

                // A version still in OnlyModifications has no derived data yet and is sent again;
                // a version in any other state counts as confirmed.
                if (version.State == VersionState.OnlyModifications) {
                    notReadyYetIds.Add(version.Id);
                } else {
                    readyIds.Add(version.Id);
                }
            }
            // first remove all good ones
            foreach (var id in readyIds) {
                _toBeConfirmed.Remove(id);
            }
            // then save bad ones again. Sorted from old to new. This also immediatly adds them to the currently confirmed list in LocalDb.
            foreach (var id in notReadyYetIds) {
                // Re-sends do not start another confirmation pass; the next save checks them again.
                await SendModificationVersion(_toBeConfirmed[id], confirmPrevious: false);
            }
        }

        /// <summary>
        /// Read-only models throw. A public current version has no personal edits, so nothing is
        /// notified; with awaitSave false, NotifyClose is started but not awaited.
        /// </summary>
        public async Task Close(bool awaitSave) {
            if (Access != ModelAccess.Full) {
                throw new AccessViolationException("Model is opened in Read-Only mode.");
            }

            if (CurrentVersion.IsPublic()) {
                return;
            }

            if (awaitSave) {
                await DbInfo.NotifyClose();
            } else {
                DbInfo.NotifyClose();
            }
        }

        /// <summary>
        /// Only online models can be downloaded. Db info for an offline copy is written to a folder
        /// named after the model under the offline models folder, then each kind of model data is
        /// requested through Model so that it is fetched through the data provider.
        /// </summary>
        public async Task Download()
        {
            if (DbInfo.Type != DbType.Online)
                throw new AccessViolationException("Only online models can be downloaded.");

            var dbInfo = await (DbInfo as OnlineDbInfo).CreateOfflineVersion(Name,BaseUri);
            var diskMetaDataStorage = new DiskDataStorage(System.IO.Path.Combine(QEnvironment.OfflineModelsFolder, Name));
            await diskMetaDataStorage.Initialize(false);
            dbInfo.StageSave(diskMetaDataStorage);
            await diskMetaDataStorage.AwaitAllStagedWrites();

            // download all metadata
            var geometry = await Model.GetGeometry();
            // Breps are forced to download in full instead of being fetched on demand.
            await geometry.ForceDownloadAllBreps();
            var metaData = await Model.GetGeometryMetaData();
            var classification = await Model.GetClassificationSystem();
            var materials = await Model.GetMaterials();

            // download all mesh files
            await Model.GetLodTree();
            await Model.GetGeometryMeshes();
            var lodTree = await Model.GetLodTree();
            var treeRootNode = lodTree.Root;
            var table = await Model.GetGeometryMeshes();
            // Mesh files referenced by the LOD tree are read through a data provider scoped to the
            // mesh directory.
            await RecursiveRunOverTree(treeRootNode, table, _dataProvider.SubDataProvider(StoragePaths.MeshDir()));

            var spatialTree = await Model.GetSpatialTree();
            var modelGeometryCache = await Model.GetGeometryCache();
            var modelSnapTargetsCache = await Model.GetSnapTargetsCache();
        }

        /// <summary>
        /// Walks the tree depth-first and awaits one node at a time; a null node ends that branch,
        /// and a part with no file name in the mesh table is skipped.
        /// </summary>
        static async Task RecursiveRunOverTree(LodNode node, GeometryMeshTable meshTable, IDataProvider meshDataProvider) {
            if (node == null) return;
            await node.MeshData.GetMesh();
            if (node is ModelGeometryReferenceLodNode modelGeometryReferenceLodNode)
            {
                var fileName = await meshTable.GetFileName(modelGeometryReferenceLodNode.ModelPartReference.PartId);
                if (fileName != null)
                {
                    await meshDataProvider.GetDataByteArray(fileName);
                }
            }
            if (node.HasChildren) {
                foreach (var child in node.Children) {
                    await RecursiveRunOverTree(child, meshTable, meshDataProvider);
                }
            }
        }
    }

    /// <summary>
    /// Both fields null is the Null value, both set is a usable version, and exactly one set is
    /// invalid.
    /// </summary>
    public struct ModificationVersion {
        public VersionInfo Info;
        public ModelModifications? Modifications;

        public ModificationVersion(VersionInfo versionInfo, ModelModifications? modifications) {
            Info = versionInfo;
            Modifications = modifications;
        }

        public bool IsNull() => Info == null && Modifications == null;

        public bool IsInvalid() => Info != null && Modifications == null || Info == null && Modifications != null;

        public bool Any => Info != null && Modifications != null;

        public static ModificationVersion Null = new(null, null);

        /// <summary>
        /// Null acts as the identity. Invalid input or differing public or personal parents throws
        /// ArgumentException. For example, first (id A, title "a") and second (id B, title "b")
        /// merge into id B with title "a b", the second's timestamp and the first's user and
        /// parents.
        /// </summary>
        public static async Task<ModificationVersion> OrderedMerge(ModificationVersion first, ModificationVersion second) {
            if (first.IsInvalid() || second.IsInvalid()) {
                throw new ArgumentException();
            }

            if (first.IsNull()) {
                return second.IsNull() ? Null : second; // null or second
            } else if (second.IsNull()) {
                return first; // first
            }

            if (first.Info.PublicParentId != second.Info.PublicParentId) {
                throw new ArgumentException();
            }

            if (second.Info.PersonalParentId != first.Info.PersonalParentId) {
                throw new ArgumentException();
            }

            var newVersionInfo = new VersionInfo(second.Info.Id, first.Info.Title + " " + second.Info.Title, VersionVisibility.ePersonal, VersionState.OnlyModifications, first.Info.PublicParentId, first.Info.PersonalParentId, first.Info.UserId, second.Info.TimeStamp, null);
            var newModifications = await ModelModifications.OrderedMerge(first.Modifications!, second.Modifications!);
            return new ModificationVersion(newVersionInfo, newModifications);
        }
    }
}
