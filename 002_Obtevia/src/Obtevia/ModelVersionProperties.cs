/*
 * Holds the properties of a model version and writes or reads them in one fixed binary field
 * order.
 */
using System.IO;
using Obtevia.Utils;

namespace Obtevia
{
    public class ModelVersionProperties : IBinarySerializable
    {
        public string VersionId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string PublicParentId { get; set; }
        public string PersonalParentId { get; set; }
        public string Visibility { get; set; }
        public string State { get; set; }

        /// <summary>
        /// BinaryWriter.Write(string) throws on null, so VersionId, Title, PublicParentId,
        /// Visibility and State must be set. Description and PersonalParentId each follow a bool
        /// presence flag, and when that flag is false no string follows.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            writer.Write(VersionId);
            writer.Write(Title);
            writer.Write(Description != null);
            if (Description != null)
            {
                writer.Write(Description);
            }

            writer.Write(PublicParentId);
            writer.Write(PersonalParentId != null);
            if (PersonalParentId != null)
            {
                writer.Write(PersonalParentId);
            }

            writer.Write(Visibility);
            writer.Write(State);
        }

        /// <summary>
        /// Reads fields in exactly the order Serialize writes them. Object initializer assignments
        /// run in textual order, which keeps each read aligned with its field.
        /// </summary>
        public static ModelVersionProperties Read(BinaryReader reader)
        {
            return new ModelVersionProperties()
            {
                VersionId = reader.ReadString(),
                Title = reader.ReadString(),
                Description = reader.ReadBoolean() ? reader.ReadString() : null,
                PublicParentId = reader.ReadString(),
                PersonalParentId = reader.ReadBoolean() ? reader.ReadString() : null,
                Visibility = reader.ReadString(),
                State = reader.ReadString()
            };
        }
    }
}
