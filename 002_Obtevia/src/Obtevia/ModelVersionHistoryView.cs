/*
 * Holds a model's version history (the last public, last personal and current conflict versions
 * plus a list of versions) and converts it to a VersionHistorySnapshot or to and from a binary
 * form. Serialize and Read must stay in step. The public version is written first with no presence
 * flag, each of the two optional versions follows a bool flag, and then come an Int32 count and
 * that many versions.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obtevia.Utils;

namespace Obtevia
{
    public class ModelVersionHistoryView : IBinarySerializable
    {
        public ModelVersionView LastPublicVersion { get; set; }
        public ModelVersionView LastPersonalVersion { get; set; }
        public ModelVersionView CurrentConflictVersion { get; set; }
        public List<ModelVersionView> Versions { get; set; }

        /// <summary>
        /// LastPublicVersion and Versions must be non-null here; only the personal and conflict
        /// versions may be null.
        /// </summary>
        public VersionHistorySnapshot ToVersionHistorySnapshot()
        {
            return new VersionHistorySnapshot(
                LastPublicVersion.ToVersionInfo(),
                LastPersonalVersion?.ToVersionInfo(),
                CurrentConflictVersion?.ToVersionInfo(), 
                Versions.Select(v => v.ToVersionInfo()).ToList()
            );
        }

        public void Serialize(BinaryWriter writer)
        {
            LastPublicVersion.Serialize(writer);
            writer.Write(LastPersonalVersion != null);
            LastPersonalVersion?.Serialize(writer);
            writer.Write(CurrentConflictVersion != null);
            CurrentConflictVersion?.Serialize(writer);
            // With no personal or conflict version and two versions, the output is: public
            // version, false, false, 2, version, version.
            writer.Write(Versions.Count);
            foreach (var version in Versions)
            {
                version.Serialize(writer);
            }
        }

        public static ModelVersionHistoryView Read(BinaryReader reader)
        {
            var lastPublicVersion = ModelVersionView.Read(reader);
            var lastPersonalVersion = reader.ReadBoolean() ? ModelVersionView.Read(reader) : null;
            var currentConflictVersion = reader.ReadBoolean() ? ModelVersionView.Read(reader) : null;
            
            var versions = new List<ModelVersionView>();
            // A negative count yields an empty list, since the loop never runs.
            var count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                versions.Add(ModelVersionView.Read(reader));
            }

            return new ModelVersionHistoryView()
            {
                LastPublicVersion = lastPublicVersion,
                LastPersonalVersion = lastPersonalVersion,
                CurrentConflictVersion = currentConflictVersion,
                Versions = versions,
            };
        }
    }
}
