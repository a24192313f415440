/*
 * Holds one model version as received and offers two conversions: to a VersionInfo, and to and
 * from a compact binary layout. The binary form stores VersionId, then four optional strings each
 * behind a bool flag, then the timestamp as a 64-bit value, then Visibility and State. Title is
 * not part of it and reads back as null.
 */
using System;
using System.IO;

namespace Obtevia
{
    public class ModelVersionView
    {
        public string VersionId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string CreatorId { get; set; }
        public string PublicParentId { get; set; }
        public string PersonalParentId { get; set; }
        public DateTime Timestamp { get; set; }
        public string Visibility { get; set; }
        public string State { get; set; }

        public VersionInfo ToVersionInfo()
        {
            VersionVisibility visibility;
            // Null or unparseable text leaves the enum at its default zero value with no error,
            // because the TryParse results are ignored.
            Enum.TryParse(Visibility, out visibility);

            VersionState state;
            Enum.TryParse(State, out state);

            return new VersionInfo(
                VersionId,
                Title,
                visibility,
                state,
                PublicParentId,
                PersonalParentId,
                CreatorId,
                Timestamp,
                Description
            );
        }
        
        public void Serialize(BinaryWriter writer)
        {
            writer.Write(VersionId);
            WriteOptional(Description, writer);
            WriteOptional(CreatorId, writer);
            WriteOptional(PublicParentId, writer);
            WriteOptional(PersonalParentId, writer);
            // ToBinary keeps the DateTimeKind, which FromBinary in Read restores.
            writer.Write(Timestamp.ToBinary());
            // Visibility and State must be non-null, since BinaryWriter.Write(string) throws on
            // null.
            writer.Write(Visibility);
            writer.Write(State);
        }

        static void WriteOptional(string s, BinaryWriter writer)
        {
            // Writes false alone for null; otherwise writes true followed by the string.
            writer.Write(s != null);
            if (s != null)
            {
                writer.Write(s);
            }
        }

        public static ModelVersionView Read(BinaryReader reader)
        {
            // Initializer assignments run top to bottom, matching the write order in Serialize.
            return new ModelVersionView()
            {
                VersionId = reader.ReadString(),
                Description = ReadOptionalString(reader),
                CreatorId = ReadOptionalString(reader),
                PublicParentId = ReadOptionalString(reader),
                PersonalParentId = ReadOptionalString(reader),
                Timestamp = DateTime.FromBinary(reader.ReadInt64()),
                Visibility = reader.ReadString(),
                State = reader.ReadString()
            };
        }

        private static string ReadOptionalString(BinaryReader reader)
        {
            var hasString = reader.ReadBoolean();
            if (!hasString)
                return null;
            return reader.ReadString();
        }
    }
}
