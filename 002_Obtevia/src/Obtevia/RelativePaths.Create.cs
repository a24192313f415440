using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Obtevia {
    public partial class RelativePaths {
        /// <summary>
        /// Creates a new instance based on the given modifications and existing paths.
        /// 
        /// If a table got modified, its file path will point to the new version, 
        /// since it will be saved in the new version directory.
        /// 
        /// If a table does not have any modifications, it will stay in the old version 
        /// directory. In this case, its path will explicitly be added to new instance.
        /// </summary>
        /// <param name="modifications">List of modified files.</param>
        /// <param name="existingPaths">Needed to decide whether old file has to be referred explicitly.</param>
        public static RelativePaths Create(string newVersionId, 
                                           ModelModifications modifications, 
                                           IRelativePaths existingPaths) {

            // Without modifications or prior paths, no referrals are recorded, so every file
            // resolves inside the new version's own directories.
            if (modifications == null || existingPaths == null) {
                return new RelativePaths(newVersionId);
            }

            var explicitReferrals = new Dictionary<string, string>();

            if (!modifications.DeclarationTableModifications.Any) {
                explicitReferrals.Add("DeclarationTableState.bin", existingPaths.Declarations());
            }

            if (!modifications.RelationTableModifications.Any) {
                explicitReferrals.Add("RelationTableState.bin", existingPaths.Relations());
            }

            if (!modifications.PropertyTableModifications.Any) {
                explicitReferrals.Add("PropertyTableState.bin", existingPaths.Properties());
            }

            // One geometry flag covers the geometry table and all four derived files, so a
            // geometry change makes all five be written again in the new version.
            if (!modifications.GeometryTableModifications.Any) {
                explicitReferrals.Add("GeometryTable.bin", existingPaths.Geometry());
                explicitReferrals.Add("LodTree.bin", existingPaths.LodTree());
                explicitReferrals.Add("GeometryMeshTable.bin", existingPaths.GeometryMeshes());
                explicitReferrals.Add("GeometryCache.bin", existingPaths.GeometryCache());
                explicitReferrals.Add("SnapTargetsCache.bin", existingPaths.SnapTargetsCache());
            }


            if (!modifications.GeometryMetaDataModifications.Any) {
                explicitReferrals.Add("GeometryMetaDataTable.bin", existingPaths.GeometryMetaData());
            }

            if (!modifications.ClassificationModifications.Any) {
                explicitReferrals.Add("ClassificationTable.bin", existingPaths.Classifications());
            }

            if (!modifications.MaterialModifications.Any) {
                explicitReferrals.Add("MaterialTable.bin", existingPaths.Materials());
            }

            // The unit table is always referred to the existing path, whatever the modifications
            // say.
            explicitReferrals.Add("UnitTable.bin", existingPaths.Units());

            // Referrals are copied from existingPaths' resolved paths, so a chain of unchanged
            // versions keeps pointing at the version that last wrote each file, not at the
            // previous version.
            return new RelativePaths(newVersionId, explicitReferrals);
        }
    }
}
