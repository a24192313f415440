/*
 * Describes one classification library by id, name, source, edition and related text, and finds
 * its codes through a shared holder. The library stores no code list of its own. Items and
 * TopLevelItems filter the holder's full code set by LibraryId each time they are read. Binary and
 * JSON readers and writers cover the same seven fields in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Obtevia.Library
{
    public class ClassificationLibrary
    {
        public readonly LibraryDataId Id;
        public readonly string Name;
        public readonly string Source;
        public readonly string Edition;
        public readonly string EditionDate;
        public readonly string Description;
        public readonly string Location;
        private readonly IClassificationCodeHolder _holder;
        /// <summary>
        /// Lazily filters every code in the holder by LibraryId; each enumeration scans the holder
        /// again.
        /// </summary>
        public IEnumerable<ClassificationCode> Items =>
            _holder.GetClassificationCodes().Where(item => item.LibraryId.Equals(Id));

        /// <summary>
        /// Codes of this library with no parent, i.e. the roots of its tree, copied into a new list
        /// on each read.
        /// </summary>
        public List<ClassificationCode> TopLevelItems => _holder.GetClassificationCodes()
            .Where(item => item.ParentId.IsNull && item.LibraryId.Equals(Id)).ToList();

        /// <summary>
        /// Null text arguments are stored as empty strings, so the writers never receive null.
        /// </summary>
        public ClassificationLibrary(LibraryDataId id, string name, string source, string edition, string editionDate, string description, string location, IClassificationCodeHolder holder)
        {
            Id = id;
            Name = name ?? "";
            Source = source ?? "";
            Edition = edition ?? "";
            EditionDate = editionDate ?? "";
            Description = description ?? "";
            Location = location ?? "";
            _holder = holder;
        }
        
        /// <summary>
        /// Reads Id and then six strings in the order Serialize(BinaryWriter) writes them.
        /// </summary>
        public static ClassificationLibrary Deserialize(BinaryReader reader, IClassificationCodeHolder holder)
        {
            var id = LibraryDataId.Deserialize(reader);
            var name = reader.ReadString();
            var source = reader.ReadString();
            var edition = reader.ReadString();
            var editionDate = reader.ReadString();
            var description = reader.ReadString();
            var location = reader.ReadString();
            return new ClassificationLibrary(id, name, source, edition, editionDate, description, location, holder);
        }
        
        public void Serialize(BinaryWriter writer)
        {
            Id.Serialize(writer);
            writer.Write(Name);
            writer.Write(Source);
            writer.Write(Edition);
            writer.Write(EditionDate);
            writer.Write(Description);
            writer.Write(Location);
        }
        
        /// <summary>
        /// Reads the same keys that the JSON Serialize writes.
        /// </summary>
        public static ClassificationLibrary Deserialize(JToken jToken, IClassificationCodeHolder holder)
        {
            var id = LibraryDataId.Deserialize(jToken["Id"]);
            var name = jToken["Name"].ToString();
            var source = jToken["Source"].ToString();
            var edition = jToken["Edition"].ToString();
            var editionDate = jToken["EditionDate"].ToString();
            var description = jToken["Description"].ToString();
            var location = jToken["Location"].ToString();
            return new ClassificationLibrary(id, name, source, edition, editionDate, description, location, holder);
        }
        
        public JObject Serialize()
        {
            return new JObject
            {
                { "Id", Id.Serialize()},
                { "Name", Name},
                { "Source", Source},
                { "Edition", Edition},
                { "EditionDate", EditionDate},
                { "Description", Description},
                { "Location", Location},
            };
        }
    }
}
