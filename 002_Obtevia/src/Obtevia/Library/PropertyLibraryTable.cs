/*
 * Holds a property library: property sets and property definitions, each kept in a dictionary
 * keyed by guid, so adding under an existing key replaces the entry. A property belongs to a set
 * when the first element of its path equals the set's name. PropertySet.Properties and set
 * deletion in ApplyModification both rely on that name match, not on a stored link.
 * ApplyModification merges a modifications table into this one. Serialize and Deserialize handle
 * the sets and then the properties, each group preceded by its count. Every PropertySet keeps a
 * reference to its owning table so it can look up its properties.
 */
using Obtevia.ProductPredicates;
using Obtevia.MicroIfc;
using Obtevia.Units;
using Obtevia.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace Obtevia.Library
{
    public class PropertyLibraryTable
    {
        /// <summary>
        /// Keyed by each set's LibraryDataId.Guid.
        /// </summary>
        private readonly Dictionary<Guid, PropertySet> _propertySets = new();
        /// <summary>
        /// Keyed by the property id's AsSystemGuid, the same guid that GetPropertyDefinition and
        /// DeletedProperties use.
        /// </summary>
        private readonly Dictionary<Guid, PropertyDefinition> _properties = new();

        /// <summary>
        /// Only ApplyModification sets this; Deserialize leaves it at the default DateTime.
        /// </summary>
        public DateTime LastUpdated { get; private set; }

        [JsonIgnore]
        public IEnumerable<PropertySet> AllPropertySets => _propertySets.Values;

        /// <summary>
        /// Finds the product in its model's declaration table and returns the sets with any entity
        /// type that the product's id is of, or an empty sequence if the product is not found. Tag
        /// patterns are not checked here. The Where is lazy, so the dictionary is read when the
        /// result is enumerated, not when it is awaited.
        /// </summary>
        public async Task<IEnumerable<PropertySet>> GetPropertySets(ModelProductReference product)
        {
            return (await product.Model.GetDeclarationTable()).TryGet(product.ProductId, out var id)
                ? _propertySets.Values.Where(
                    pSet => pSet.EntityTypes.Any(type => id.IsOfType(type.entityType)))
                : Enumerable.Empty<PropertySet>();
        }

        [JsonIgnore]
        public IEnumerable<FullPropertyPathId> Properties => _properties.Values.Select(p => p.Id);

        public PropertyDefinition GetPropertyDefinition(Guid guid)
        {
            // An unknown guid gives null.
            return _properties.GetValueOrDefault(guid);
        }

        protected void AddPropertySet(LibraryDataId id, string name, List<(IfcObjectDefinitionEnum entityType, string entityTagPattern)> entityTypes)
        {
            // The set is bound to this table; an existing set with the same guid is replaced.
            _propertySets[id.Guid] = new PropertySet(id, name, entityTypes, this);
        }

        protected void AddProperty(FullPropertyPathId id, DateTime lastUpdated, List<string> enumeration, MeasureType? measureType, Unit unit)
        {
            _properties[id.AsSystemGuid] = new PropertyDefinition(id, lastUpdated, enumeration, measureType, unit);
        }

        public void ApplyModification(PropertyLibraryModifications modifications, DateTime timeStamp)
        {
            // The timestamp is recorded even when the modification holds nothing.
            LastUpdated = timeStamp;

            // Remove deleted property sets, and mark all properties in them as removed too
            foreach (var deletedGuid in modifications.DeletedPropertySets)
            {
                // Unknown guids are skipped. The set's name must be read before the set is
                // removed, because its properties are found by that name.
                if (_propertySets.TryGetValue(deletedGuid, out var pSet))
                {
                    // ToList takes a snapshot, so removing entries while looping does not break
                    // the enumeration. For example, deleting a set named "A" removes every
                    // property whose path starts with "A".
                    foreach (var (guid, prop) in _properties.ToList())
                    {
                        if (prop.Id.Info.Path.FirstOrDefault() == pSet.Name)
                            _properties.Remove(guid);
                    }
                    _propertySets.Remove(deletedGuid);
                }
            }

            // Add/update modifications to property sets
            foreach (var (id, set) in modifications.PropertyLibraryTable._propertySets)
                _propertySets[id] = new PropertySet(set.Id, set.Name, set.EntityTypes, this);

            // Remove deleted properties
            foreach (var deletedId in modifications.DeletedProperties)
            {
                // Sets from the modification were re-created above and bound to this table, not to
                // the modification's table. Deletions run before the property merge, so a property
                // that is both deleted and re-added in the same modification stays, with its new
                // definition.
                _properties.Remove(deletedId);
            }

            // Add/update modified properties
            foreach (var (id, prop) in modifications.PropertyLibraryTable._properties)
                _properties[id] = prop;
        }

        /// <summary>
        /// Reads the layout that Serialize writes. Each set is bound to the new table while it is
        /// being filled.
        /// </summary>
        public static PropertyLibraryTable Deserialize(BinaryReader reader)
        {
            var table = new PropertyLibraryTable();
            var propertySetCount = reader.ReadInt32();
            for (var i = 0; i < propertySetCount; i++)
            {
                var set = PropertySet.Deserialize(reader, table);
                table._propertySets[set.Id.Guid] = set;
            }

            var propertyCount = reader.ReadInt32();
            for (var i = 0; i < propertyCount; i++)
            {
                var set = PropertyDefinition.Deserialize(reader);
                table._properties[set.Id.AsSystemGuid] = set;
            }

            return table;
        }

        public void Serialize(BinaryWriter writer)
        {
            writer.Write(_propertySets.Count);
            foreach (var propSet in _propertySets.Values)
            {
                propSet.Serialize(writer);
            }
            writer.Write(_properties.Count);
            foreach (var prop in _properties.Values)
            {
                prop.Serialize(writer);
            }
        }

        /// <summary>
        /// Holds one property's path id, last update time, optional list of allowed values,
        /// optional measure type and unit.
        /// </summary>
        public class PropertyDefinition
        {
            public readonly FullPropertyPathId Id;
            public readonly DateTime LastUpdated;
            public readonly List<string> Enumeration;
            public readonly MeasureType? MeasureType;
            public readonly Unit Unit;

            public PropertyDefinition(FullPropertyPathId id, DateTime lastUpdated, List<string> enumeration = null,
                MeasureType? measureType = null, Unit unit = default)
            {
                this.Id = id;
                this.LastUpdated = lastUpdated;
                this.MeasureType = measureType;
                this.Unit = unit;
                this.Enumeration = enumeration;
            }

            public void Serialize(BinaryWriter writer)
            {
                Id.Serialize(writer);
                writer.Write(LastUpdated.ToBinary());
                // A null list is written as count 0, and Deserialize turns a count of 0 back into
                // null, so an empty list round-trips as null.
                writer.Write(Enumeration?.Count ?? 0);
                if (Enumeration != null)
                    foreach (var enumerationStr in Enumeration)
                        writer.Write(enumerationStr);
                // A bool flag comes before the optional measure type, which is stored as a ushort.
                writer.Write(MeasureType.HasValue);
                if (MeasureType.HasValue)
                    writer.Write((ushort)MeasureType);
                Unit.Serialize(writer);
            }

            public static PropertyDefinition Deserialize(BinaryReader reader)
            {
                var id = FullPropertyPathId.ReadFrom(reader);
                // ToBinary and FromBinary keep the DateTime's Kind along with its ticks.
                var lastUpdated = DateTime.FromBinary(reader.ReadInt64());
                var enumLength = reader.ReadInt32();
                var enumeration = enumLength > 0 ? new List<string>() : null;
                for (var i = 0; i < enumLength; i++)
                    enumeration.Add(reader.ReadString());
                var measureType = reader.ReadBoolean() ? (MeasureType?)reader.ReadUInt16() : null;
                var unit = Unit.Read(reader);
                return new PropertyDefinition(id, lastUpdated, enumeration, measureType, unit);
            }
        }

        /// <summary>
        /// A named group of properties, plus the IFC entity types it applies to, each with an
        /// optional tag pattern.
        /// </summary>
        public class PropertySet
        {
            public readonly LibraryDataId Id;
            public readonly string Name;
            public readonly List<(IfcObjectDefinitionEnum entityType, string entityTagPattern)> EntityTypes;
            private readonly PropertyLibraryTable _propertyLibraryTable;

            [JsonIgnore]
            public IEnumerable<FullPropertyPathId> Properties => _propertyLibraryTable.Properties.Where(prop => prop.Info.Path.FirstOrDefault() == Name);

            public PropertySet(LibraryDataId id, string name, List<(IfcObjectDefinitionEnum entityType, string entityTagPattern)> entityTypes, PropertyLibraryTable table)
            {
                this.Id = id;
                this.Name = name;
                this.EntityTypes = entityTypes;
                _propertyLibraryTable = table;
            }

            public void Serialize(BinaryWriter writer)
            {
                Id.Serialize(writer);
                writer.Write(Name);
                writer.Write(EntityTypes.Count);
                foreach (var (entityType, entityTagPattern) in EntityTypes)
                {
                    writer.Write((ushort)entityType);
                    // Null and empty patterns are both written as an absent flag and are read back
                    // as null.
                    writer.Write(!entityTagPattern.IsNullOrEmpty());
                    if (!entityTagPattern.IsNullOrEmpty())
                        writer.Write(entityTagPattern);
                }
            }

            public static PropertySet Deserialize(BinaryReader reader, PropertyLibraryTable table)
            {
                var id = LibraryDataId.Deserialize(reader);
                var name = reader.ReadString();
                var count = reader.ReadInt32();
                var list = new List<(IfcObjectDefinitionEnum entityType, string entityTagPattern)>(count);
                for (var i = 0; i < count; i++)
                {
                    var entityType = (IfcObjectDefinitionEnum)reader.ReadUInt16();
                    var entityTagPattern = reader.ReadBoolean() ? reader.ReadString() : null;
                    list.Add((entityType, entityTagPattern));
                }

                return new PropertySet(id, name, list, table);
            }
        }
    }
}
