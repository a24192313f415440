/*
 * Resolves the storage path of each table file of a version. An explicit entry in the referral map
 * wins; otherwise the default location under the version's directory is returned. The map is read
 * from, and staged back to, a JSON object that holds a FileVersion and a Data object of
 * file-name-to-path pairs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Obtevia {
    public partial class RelativePaths : IRelativePaths {

        /// <summary>
        /// Matches the name StoragePaths.RelativePaths appends to the version directory.
        /// </summary>
        public const string FILE_NAME = "RelativePaths.json";
        /// <summary>
        /// Load accepts only files whose FileVersion equals this value.
        /// </summary>
        public const ushort CURRENT_FILE_VERSION = 1;

        /// <summary>
        /// Keys are table file names such as those in AllFileNames; values are storage paths that
        /// Get returns in place of the defaults.
        /// </summary>
        readonly Dictionary<string, string> _explicitReferrals;
        private readonly string _currentVersionId;

        public RelativePaths(string versionId, Dictionary<string, string> referrals = null) {
            _explicitReferrals = referrals ?? new Dictionary<string, string>();
            _currentVersionId = versionId;
        }

        /// <summary>
        /// These are the same twelve names that Get maps to default paths.
        /// </summary>
        public static readonly string[] AllFileNames = new[] {
            "DeclarationTableState.bin",
            "RelationTableState.bin",
            "PropertyTableState.bin",
            "GeometryTable.bin",
            "GeometryMetaDataTable.bin",
            "ClassificationTable.bin",
            "MaterialTable.bin",
            "UnitTable.bin",
            "LodTree.bin",
            "GeometryMeshTable.bin",
            "GeometryCache.bin",
            "SnapTargetsCache.bin"
        };


        /// <summary>
        /// A missing FileVersion, or any other value, throws InvalidDataException. A missing or
        /// non-object Data gives null, which the constructor turns into an empty map, so every
        /// lookup falls back to the defaults.
        /// </summary>
        public static async Task<RelativePaths> Load(IDataProvider dataProvider, string versionId) {
            if (versionId == null) {
                throw new ArgumentNullException(nameof(versionId));
            }
            var filePath = StoragePaths.RelativePaths(versionId);
            using (var storedData = await dataProvider.GetData(filePath))
            using (var sr = new StreamReader(storedData))
            using (var reader = new Newtonsoft.Json.JsonTextReader(sr)) {

                var currentObj = Newtonsoft.Json.Linq.JToken.ReadFrom(reader) as Newtonsoft.Json.Linq.JObject;
                if (currentObj.TryGetValue("FileVersion", out var version) && ((ushort)version) == CURRENT_FILE_VERSION) {
                    var dataObj = currentObj.GetValue("Data") as Newtonsoft.Json.Linq.JObject;
                    return new RelativePaths(versionId, dataObj?.ToObject<Dictionary<string, string>>());
                }
                throw new InvalidDataException("RelativePaths.json has no valid file version.");
            }
        }

        /// <summary>
        /// The versionId passed here chooses where the JSON is staged; it does not have to equal
        /// the id used for default paths.
        /// </summary>
        public void StageSave(IDataStorage storage, string versionId) {
            var json =
                new Newtonsoft.Json.Linq.JObject {
                    { "FileVersion", CURRENT_FILE_VERSION },
                    { "Data", Newtonsoft.Json.Linq.JObject.FromObject(_explicitReferrals) }
                };

            // Stages the JSON text in the same shape that Load reads back.
            storage.StageDataForWrite(StoragePaths.RelativePaths(versionId), json.ToString());
        }

        /// <summary>
        /// Checks explicit entries only, so false does not mean that Get returns null.
        /// </summary>
        public bool Contains(string fileName) {
            return _explicitReferrals.ContainsKey(fileName);
        }

        // Getters for the individual file paths.

        public string Declarations() => Get("DeclarationTableState.bin");
        public string Relations() => Get("RelationTableState.bin");
        public string Properties() => Get("PropertyTableState.bin");
        public string Geometry() => Get("GeometryTable.bin");
        public string GeometryMetaData() => Get("GeometryMetaDataTable.bin");
        public string Materials() => Get("MaterialTable.bin");
        public string Units() => Get("UnitTable.bin");
        public string Classifications() => Get("ClassificationTable.bin");

        public string LodTree() => Get("LodTree.bin");
        public string GeometryMeshes() => Get("GeometryMeshTable.bin");
        public string GeometryCache() => Get("GeometryCache.bin");
        public string SnapTargetsCache() => Get("SnapTargetsCache.bin");

        /// <summary>
        /// Example: with no entry for 'LodTree.bin' and version 'abc', the result is
        /// 'Versions/abc/DerivedData/LodTree.bin'; a name outside the twelve known files returns
        /// null.
        /// </summary>
        string Get(string file) {
            if (_explicitReferrals.TryGetValue(file, out string path)) {
                return path;
            }

            // note: We need to make sure that when the master data version has no explicit referrals to a table,
            // we still return the correct old path here. That's why we check for all possible files.
            if (file == "DeclarationTableState.bin") return StoragePaths.Declarations(_currentVersionId);
            if (file == "RelationTableState.bin") return StoragePaths.Relations(_currentVersionId);
            if (file == "PropertyTableState.bin") return StoragePaths.Properties(_currentVersionId);
            if (file == "GeometryTable.bin") return StoragePaths.Geometry(_currentVersionId);
            if (file == "GeometryMetaDataTable.bin") return StoragePaths.GeometryMetaData(_currentVersionId);
            if (file == "MaterialTable.bin") return StoragePaths.Materials(_currentVersionId);
            if (file == "UnitTable.bin") return StoragePaths.Units(_currentVersionId);
            if (file == "ClassificationTable.bin") return StoragePaths.Classifications(_currentVersionId);
            if (file == "LodTree.bin") return StoragePaths.LodTree(_currentVersionId);
            if (file == "GeometryMeshTable.bin") return StoragePaths.GeometryMeshes(_currentVersionId);
            if (file == "GeometryCache.bin") return StoragePaths.GeometryCache(_currentVersionId);
            if (file == "SnapTargetsCache.bin") return StoragePaths.SnapTargetsCache(_currentVersionId);

            return null;

        }
    }
}
