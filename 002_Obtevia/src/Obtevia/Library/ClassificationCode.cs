/*
 * Holds one classification code: an entry in a tree of codes within a classification library, with
 * text fields, a parent id, a library id and a list of measure definitions. Parent, Library and
 * Children are not stored on the code. Each access looks them up again through the holder passed
 * in at construction, so the holder must already contain the matching codes and libraries. Codes
 * are built from JSON by Create or from a binary stream by Deserialize. The two Serialize methods
 * write the same fields back in the layouts those readers expect.
 */
using Obtevia.Quantities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Obtevia.Library
{
    public class ClassificationCode : IEquatable<ClassificationCode>
    {
        public LibraryDataId Id { get; }
        public readonly string Name;
        public readonly string Location;
        public readonly string Identification;
        public readonly string Description;
        public readonly LibraryDataId ParentId;
        /// <summary>
        /// Source for every parent, library and child lookup; the code keeps only ids, so these
        /// properties follow the holder's current contents.
        /// </summary>
        private readonly IClassificationCodeHolder _holder;
        public ClassificationCode Parent => _holder.GetClassificationCode(ParentId);
        public ClassificationLibrary Library => _holder.GetLibrary(LibraryId);
        public readonly List<MeasureDefinitionItem> MeasureDefinitions;
        public readonly LibraryDataId LibraryId;
        public List<ClassificationCode> Children => _holder.Children(this.Id);

        /// <summary>
        /// Null strings become empty strings and a null list becomes a new empty list, so the
        /// string fields and the list are never null after construction.
        /// </summary>
        public ClassificationCode(IClassificationCodeHolder holder, LibraryDataId id, string name, string location, string identification, string description, LibraryDataId parentId, List<MeasureDefinitionItem> measurementCodes = null, LibraryDataId libraryId = default)
        {
            _holder = holder;
            Id = id;
            Name = name ?? string.Empty;
            Location = location ?? string.Empty;
            Identification = identification ?? string.Empty;
            Description = description ?? string.Empty;
            ParentId = parentId;
            MeasureDefinitions = measurementCodes ?? new List<MeasureDefinitionItem>();
            LibraryId = libraryId;
        }

        //method creates a new ClassificationCode class from a JToken
        internal static ClassificationCode Create(Newtonsoft.Json.Linq.JToken jToken, IClassificationCodeHolder table)
        {
            IClassificationCodeHolder holder = table;
            LibraryDataId id = LibraryDataId.Deserialize(jToken["Id"]);
            string name = jToken["Name"].ToString();
            // Location is optional: a missing key gives an empty string, while Name,
            // Identification and Description are read without that fallback.
            string location = jToken["Location"]?.ToString() ?? string.Empty;
            string identification = jToken["Identification"].ToString();
            string description = jToken["Description"].ToString();
            // A null or empty ParentId token maps to LibraryDataId.Null, which the JSON Serialize
            // writes back as null, so a root code round-trips as a root.
            LibraryDataId parentId = !jToken["ParentId"].IsNullOrEmpty() ? LibraryDataId.Deserialize(jToken["ParentId"]) : LibraryDataId.Null;
            // When the key is absent this yields null, and the constructor then replaces it with
            // an empty list.
            List<MeasureDefinitionItem> measureDefinitions = jToken["MeasureDefinitions"]?.Select(MeasureDefinitionItem.Create).ToList();
            LibraryDataId libraryId = !jToken["LibraryId"].IsNullOrEmpty() ? LibraryDataId.Deserialize(jToken["LibraryId"]) : LibraryDataId.Null;
            return new ClassificationCode(holder, id, name, location, identification, description, parentId, measureDefinitions, libraryId);
        }

        //method creates a new ClassificationCode class from a BinaryReader
        internal static ClassificationCode Deserialize(BinaryReader reader, IClassificationCodeHolder table)
        {
            // Fields are read in exactly the order Serialize(BinaryWriter) writes them; reordering
            // either side shifts every later field.
            var id = LibraryDataId.Deserialize(reader);
            string name = reader.ReadString();
            string location = reader.ReadString();
            string identification = reader.ReadString();
            string description = reader.ReadString();
            var parentId = LibraryDataId.Deserialize(reader);
            // The count written before the items tells how many MeasureDefinitionItem records
            // follow, e.g. 2 means two items are read before LibraryId.
            int count = reader.ReadInt32();
            var measureDefinitions = new List<MeasureDefinitionItem>(count);
            for (int i = 0; i < count; i++)
            {
                measureDefinitions.Add(MeasureDefinitionItem.Create(reader));
            }
            var libraryId = LibraryDataId.Deserialize(reader);
            return new ClassificationCode(table, id, name, location, identification, description, parentId, measureDefinitions, libraryId);
        }

        //method to serialize ClassificationCode class to a JObject
        public Newtonsoft.Json.Linq.JObject Serialize()
        {
            // ParentId and LibraryId are written as JSON null when IsNull, which Create reads back
            // as LibraryDataId.Null.
            return new Newtonsoft.Json.Linq.JObject
            {
                { "Id", Id.Serialize()},
                { "Name", Name},
                { "Location", Location},
                { "Identification", Identification },
                { "Description", Description },
                { "ParentId", ParentId.IsNull?null:ParentId.Serialize() },
                {"MeasureDefinitions", new Newtonsoft.Json.Linq.JArray(MeasureDefinitions.Select(item => item.Serialize())) },
                {"LibraryId",  LibraryId.IsNull?null:LibraryId.Serialize()},
            };
        }

        /// <summary>
        /// Binary layout: Id, the four strings, ParentId, a count-prefixed list of measure
        /// definitions, then LibraryId.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            Id.Serialize(writer);
            writer.Write(Name);
            writer.Write(Location);
            writer.Write(Identification);
            writer.Write(Description);
            ParentId.Serialize(writer);
            writer.Write(MeasureDefinitions.Count);
            foreach (var item in MeasureDefinitions)
            {
                item.Serialize(writer);
            }

            LibraryId.Serialize(writer);
        }

        public override bool Equals(object obj)
        {
            // Delegates to the typed Equals with the arguments swapped, so both overloads share
            // one definition of equality.
            return obj is ClassificationCode other && other.Equals(this);
        }

        public override int GetHashCode()
        {
            // Hashes the fields Equals compares; MeasureDefinitions contributes only its count, and
            // Id is left out as Equals ignores it. Two equal codes therefore hash alike.
            return HashCode.Combine(Name, Location, Identification, Description, ParentId, MeasureDefinitions.Count, LibraryId);
        }

        /// <summary>
        /// Equality is by content: Id and the holder are not compared, so two codes with different
        /// Ids but the same fields are equal. Measure definitions must match in the same order.
        /// </summary>
        public bool Equals(ClassificationCode other)
        {
            if (other == null) return false;
            // With no operator overload, == is a reference check here, giving a fast path for the
            // same instance.
            if (this == other) return true;
            return Name == other.Name &&
                   Location == other.Location &&
                   Identification == other.Identification &&
                   Description == other.Description &&
                   ParentId.Equals(other.ParentId) &&
                   MeasureDefinitions.SequenceEqual(other.MeasureDefinitions) &&
                   LibraryId.Equals(other.LibraryId);
        }
    }
}
