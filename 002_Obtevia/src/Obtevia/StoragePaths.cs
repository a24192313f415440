/*
 * Builds the relative storage paths of a database, joined with '/' on every platform. Per-version
 * data sits under 'Versions/<id>', split into MasterData, DerivedData and Schedules subfolders
 * plus files at the version's top level. Exports sit under 'Exports/<id>', while breps, meshes,
 * libraries and the database info file take no version id.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obtevia {
    public static class StoragePaths {
        /// <summary>
        /// Thumbnail accepts indices below this count, and Thumbnails lists exactly this many
        /// paths.
        /// </summary>
        public const int THUMBNAIL_COUNT = 4;

        /// <summary>
        /// Every per-version path starts from this one, so changing it moves all of a version's
        /// data.
        /// </summary>
        public static string VersionDir(string versionId)
        {
            return "Versions/" + versionId;
        }

        /// <summary>
        /// Kept apart from VersionDir, so the exports of a version do not sit in its data
        /// directory.
        /// </summary>
        public static string ExportDir(string versionId)
        {
            return "Exports/" + versionId;
        }

        public static string MasterDataDir(string versionId) {
            var versionDir = VersionDir(versionId);
            return versionDir + "/MasterData";
        }

        /// <summary>
        /// Holds the four tables that are placed outside MasterData: meshes, LOD tree, geometry
        /// cache and snap targets.
        /// </summary>
        public static string DerivedDataDir(string versionId) {
            var versionDir = VersionDir(versionId);
            return versionDir + "/DerivedData";
        }

        /// <summary>
        /// These take no version id, so the same path is returned whatever the version.
        /// </summary>
        public static string BrepDir() => "Breps";
        public static string MeshDir() => "Meshes";
        public static string LibraryDir() => "Libraries";

        public static string SchedulesDir(string versionId) {
            var versionDir = VersionDir(versionId);
            return versionDir + "/Schedules";
        }

        /// <summary>
        /// A top-level path, outside any version directory.
        /// </summary>
        public static string DbInfo() => "DatabaseInfo.json";
        public static string FileVersions(string versionId) {
            var versionDir = VersionDir(versionId);
            return versionDir + "/FileVersions.json";
        }

        public static string RelativePaths(string versionId) {
            var versionDir = VersionDir(versionId);
            return versionDir + "/RelativePaths.json";
        }

        public static string DbSnapshot(string versionId) {
            var versionDir = VersionDir(versionId);
            return versionDir + "/DbSnapshot.json";
        }

        public static string IfcFile(string versionId) {
            var versionDir = VersionDir(versionId);
            return versionDir + "/IfcFile.ifc";
        }

        public static string IfcExport(string versionId) {
            var exportDir = ExportDir(versionId);
            return exportDir + "/IfcExport.ifc";
        }

        public static string RhinoFile(string versionId) {
            var versionDir = VersionDir(versionId);
            return versionDir + "/RhinoFile.3dm";
        }

        /// <summary>
        /// Example: Thumbnail('abc', 2) gives 'Versions/abc/Thumbnail2.png', while an index of 4 or
        /// above returns null.
        /// </summary>
        public static string Thumbnail(string versionId, int i = 0) {
            if (i >= THUMBNAIL_COUNT)
                return null;
            var versionDir = VersionDir(versionId);
            return $"{versionDir}/Thumbnail{i}.png";
        }

        /// <summary>
        /// Lists indices 0 to THUMBNAIL_COUNT - 1, so no entry is null.
        /// </summary>
        public static List<string> Thumbnails(string versionId) {
            return Enumerable.Range(0, THUMBNAIL_COUNT).Select(i => Thumbnail(versionId, i)).ToList();
        }

        // Master data files

        public static string Declarations(string versionId) {
            // Each master data file is the version's MasterData directory plus a fixed file name,
            // the same name RelativePaths uses as its key.
            var dir = MasterDataDir(versionId);
            return dir + "/DeclarationTableState.bin";
        }

        public static string Relations(string versionId) {
            var dir = MasterDataDir(versionId);
            return dir + "/RelationTableState.bin";
        }

        public static string Properties(string versionId) {
            var dir = MasterDataDir(versionId);
            return dir + "/PropertyTableState.bin";
        }

        public static string Geometry(string versionId) {
            var dir = MasterDataDir(versionId);
            return dir + "/GeometryTable.bin";
        }

        public static string GeometryMetaData(string versionId) {
            var dir = MasterDataDir(versionId);
            return dir + "/GeometryMetaDataTable.bin";
        }

        public static string Classifications(string versionId) {
            var dir = MasterDataDir(versionId);
            return dir + "/ClassificationTable.bin";
        }

        public static string Materials(string versionId) {
            var dir = MasterDataDir(versionId);
            return dir + "/MaterialTable.bin";
        }

        public static string Units(string versionId) {
            var dir = MasterDataDir(versionId);
            return dir + "/UnitTable.bin";
        }

        public static string GeometryMeshes(string versionId) {
            // This method and the next three build on DerivedDataDir rather than MasterDataDir.
            var dir = DerivedDataDir(versionId);
            return dir + "/GeometryMeshTable.bin";
        }

        public static string LodTree(string versionId) {
            var dir = DerivedDataDir(versionId);
            return dir + "/LodTree.bin";
        }

        public static string GeometryCache(string versionId) {
            var dir = DerivedDataDir(versionId);
            return dir + "/GeometryCache.bin";
        }

        public static string SnapTargetsCache(string versionId) {
            var dir = DerivedDataDir(versionId);
            return dir + "/SnapTargetsCache.bin";
        }

        /// <summary>
        /// Example: Schedules('abc', 's1') gives 'Versions/abc/Schedules/s1/Quantities.bin'.
        /// </summary>
        public static string Schedules(string versionId, string scheduleId) {
            var dir = SchedulesDir(versionId);
            return dir + "/" + scheduleId + "/Quantities.bin";
        }

        /// <summary>
        /// Sits directly in the version directory, beside the JSON files rather than in MasterData.
        /// </summary>
        public static string Modifications(string versionId)
        {
            var dir = VersionDir(versionId);
            return dir + "/Modifications.bin";
        }
    }
}
