#pragma warning disable CS0219 // Variable is assigned but its value is never used
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// SName : IfcPropertySet
    /// </summary>
    public sealed class IfcPropertySet : IfcPropertySetDefinition
    {
        /// <summary>
        /// AName : HasProperties
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> HasProperties;

        /// <summary>
        /// The IfcClassId value of the class
        /// </summary>
        /// <returns>The classId</returns>
        public override IfcClassId ClassId() => IfcClassId.IfcPropertySet;

        /// <summary>
        /// The Name of the Propertyset
        /// </summary>
        public string PsetName
        {
            get
            {
                // An absent or null Name gives a null name rather than a string lookup, so callers
                // must handle null.
                if (Name.Data != DataEntry.Value)
                {
                    return null;
                }

                // Name holds the id of a string entry in the database, not the text itself; the
                // text is resolved through the database on each read.
                return Database.GetString(Name.Value);
            }
        }
        /// <summary>
        /// Gets all the properties that are part of this Pset
        /// </summary>
        /// <returns>The properties of this Pset</returns>
        public IEnumerable<IProperty> PsetProperties()
        {
            // An unset or null HasProperties yields an empty sequence rather than throwing.
            if (HasProperties.Data == DataEntry.Value)
            {
                if (HasProperties.Value == null)
                    yield break;
                foreach (IfcId pid in HasProperties.Value)
                {
                    // Ids that do not resolve to an IfcProperty in this database are skipped
                    // silently, so the result can be shorter than HasProperties.
                    if (Database.GetObject(pid) is IfcProperty property)
                        yield return property;
                }
            }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="database">The database for this step object</param>
        /// <param name="id">The id of the step object</param>
        /// <param name="globalId_1">GlobalId</param>
        /// <param name="ownerHistory_2">OwnerHistory</param>
        /// <param name="name_3">Name</param>
        /// <param name="description_4">Description</param>
        /// <param name="hasProperties_5">HasProperties</param>
        public IfcPropertySet(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> hasProperties_5) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, hasProperties_5, ComputeContentHash(name_3, description_4, hasProperties_5))
        {
            // Only the public constructor registers the object; the private constructor only
            // stores fields, so every public way of building this type ends with the object in its
            // database.
            AddToDatabase();
        }

        /// <summary>
        /// The content hash is worked out once from the constructor arguments and handed to the
        /// base, so it always matches the readonly fields that are stored here.
        /// </summary>
        private IfcPropertySet(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> hasProperties_5, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            HasProperties = hasProperties_5;
        }

        /// <summary>
        /// Spawns a new <see cref="IfcPropertySet"/> in the provided database
        /// </summary>
        /// <param name="db">The database</param>
        /// <param name="globalId_1">GlobalId</param>
        /// <param name="ownerHistory_2">OwnerHistory</param>
        /// <param name="name_3">Name</param>
        /// <param name="description_4">Description</param>
        /// <param name="hasProperties_5">HasProperties</param>
        /// <returns>The new object</returns>
        public static IfcPropertySet Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> hasProperties_5)
        {
            // A global id may appear only once per database; spawning a second object with the
            // same guid throws instead of replacing the first one.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcPropertySet.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one above the current maximum, so if the maximum is 41 the object gets
            // id 42.
            return new IfcPropertySet(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, hasProperties_5);
        }

        /// <summary>
        /// Tries to parse an IfcPropertySet from an Ifc string
        /// </summary>
        /// <param name="database">The database that the returned object will be part of</param>
        /// <param name="id">The Ifc id that the returned object will have</param>
        /// <param name="globalId_1">globalId_1, Guid</param>
        /// <param name="data">The Ifc string token list (post label)</param>
        /// <returns>success / failure, the object as IfcBase</returns>
        public static (bool, IfcBase) TryPropertySetFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string s;
            bool success = true;
            // Token 0 holds the global id, which is parsed before this call, so attribute parsing
            // starts at index 1; a missing trailing token is read as "$", the unset marker.
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                // A parse failure is logged and the attribute falls back to null, so an object is
                // still built and returned; callers must check the success flag.
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPropertySet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPropertySet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPropertySet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasProperties_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPropertySet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // The fallback list is the shared empty collection rather than null, so readers of
                // HasProperties.Value do not meet a null list after a failed parse.
                hasProperties_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            // The object is built and added to the database even when success is false.
            return (success, new IfcPropertySet(database, id, globalId_1, ownerHistory_2, name_3, description_4, hasProperties_5));
        }

        /// <summary>
        /// The codified string for this object as it would appear in an Ifc file
        /// </summary>
        /// <returns>The string as it would appear in a file</returns>
        public override string ToString() => 
            ImportIO.ToIfcString(IfcId) + "= " + "IFCPROPERTYSET" + "(" +
                global::ImportIO.ToIfcString(GlobalId) + ","
                + ImportIO.ToIfcString(OwnerHistory) + ","
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(Description, Database) + ","
                + ImportIO.ToIfcString(HasProperties) + ");";

        /// <summary>
        /// Gets all IfcIds referenced by this object
        /// </summary>
        /// <returns>The Ifc id's</returns>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Ids from the base attributes are yielded first, then the property ids.
            foreach (var id in base.ReferencedIfcIds())
                yield return id;
            if (HasProperties.Data == DataEntry.Value && HasProperties.Value != null)
            {
                // Null ids inside the list are left out, so each yielded id is an actual
                // reference.
                foreach (var id in HasProperties.Value.Where((id) => !id.IsNull))
                    yield return id;
            }
        }

        /// <summary>
        /// Adds a copy of this object to the pameters database
        /// </summary>
        /// <param name="map">The map of id's</param>
        /// <param name="other">The other database (if not null, then add the copied object also to this databse)</param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id, this object's own included, is rewritten through the map so the copy
            // points at copies in the target database; GlobalId is kept unchanged.
            var newid = SharedExtensions.IfcIdCopy(IfcId, map);
            var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            var name_3 = ImportExtensions.IfcIdCopy(Name, map);
            var description_4 = ImportExtensions.IfcIdCopy(Description, map);
            var hasProperties_5 = ImportExtensions.IfcIdCopy(HasProperties, map);
            new IfcPropertySet(other, newid, GlobalId, ownerHistory_2, name_3, description_4, hasProperties_5);
        }

        /// <summary>
        /// Comparator
        /// </summary>
        /// <param name="item">The item to be compared</param>
        /// <returns>Whether or not it has the same data</returns>
        public override bool SameData(IIfcBase item)
        {
            // SameData compares identity fields, GlobalId and OwnerHistory, then defers to
            // SameContent for everything else.
            if (item != null && item is IfcPropertySet pc)
            {
                if (GlobalId == pc.GlobalId
                    && OwnerHistory == pc.OwnerHistory)
                    return SameContent(pc);
            }
            return false;
        }

        /// <summary>
        /// Comparator
        /// </summary>
        /// <param name="item">The item to be compared</param>
        /// <returns>Whether or not it has the same content</returns>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcPropertySet pc)
            {
                // Name and Description are compared as stored ids, not as resolved strings, so
                // equal text under different ids counts as different.
                if (Name == pc.Name
                    && Description == pc.Description)
                    return ImportExtensions.ContentEqualsExpressSet(HasProperties, pc.HasProperties);
            }
            return false;
        }

        /// <summary>
        /// GlobalId and OwnerHistory are left out of the hash, so copies that differ only in
        /// identity share a content hash, in line with SameContent.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> hasProperties_5)
        {
            var c = new Crc32();
            ImportIO.Add(c, name_3);
            ImportIO.Add(c, description_4);
            // The set is added through the set helper so the hash, like SameContent, does not
            // depend on list order.
            ImportExtensions.AddExpressSet(c, hasProperties_5);
            return c.Inverse;
        }

        /// <summary>
        /// An enumeration of the entities that add on to this one
        /// </summary>
        /// <returns>The list of entities that add on to this one</returns>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Calculates a hash based on the contents of this entity, the entities it refers to, and the entities that add on to those
        /// </summary>
        /// <param name="addOns">The Dictionary of add on entities</param>
        /// <param name="callAsAddOn">Whether or not this function called as an addon</param>
        /// <returns>The calculated deep hash</returns>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hasher = new Crc32();
            ImportDeepComparison.AddDeepHash(hasher, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hasher, Database, Description, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(hasher, Database, HasProperties, addOns);
            // Missing map or no entry gives null add-ons, which the set hash below still consumes
            // so entities with and without add-ons hash consistently.
            var entityAddOns = addOns != null && addOns.TryGetValue(IfcId, out var foundAddons) ? foundAddons : null;
            // Add-ons that refer to this entity are folded in as a single set hash, so their order
            // does not change the result.
            hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, entityAddOns, addOns, true));
            return hasher.Inverse;
        }

        /// <summary>
        /// Determines whether this instance and a specified object, which must also be a <see cref="IIfcBase"/> object, have the same data.
        /// </summary>
        /// <param name="thisAddOns">The Dictionary of add on entities for the first item</param>
        /// <param name="item">The second object with which to make the comparison</param>
        /// <param name="itemAddOns">The Dictionary of add on entities for the second item</param>
        /// <param name="callAsAddOn">Whether or not this function called as an addon</param>
        /// <returns>true if the data of the current instance is equal to that of item; otherwise, false</returns>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }

            if (!(item is IfcPropertySet entity))
            {
                return false;
            }

            // Referenced entities are compared through their own databases, so two objects can be
            // equal across databases even when their ids differ.
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, entity.Database, entity.Name, itemAddOns))
            {
                return false;
            }
            
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, entity.Database, entity.Description, itemAddOns))
            {
                return false;
            }
            
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasProperties, thisAddOns, entity.Database, entity.HasProperties, itemAddOns))
            {
                return false;
            }
            
            // Each side looks up its add-ons under its own id in its own map, since the two ids
            // need not match.
            var entityAddOnsA = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var foundAddonsA) ? foundAddonsA : null;
            var entityAddOnsB = itemAddOns != null && itemAddOns.TryGetValue(entity.IfcId, out var foundAddonsB) ? foundAddonsB : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, entityAddOnsA, thisAddOns, entity.Database, entityAddOnsB, itemAddOns, true);
        }
    }
}
