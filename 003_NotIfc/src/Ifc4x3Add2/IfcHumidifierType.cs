/*
 * Represents one humidifier type object inside an IfcDatabase: the inherited type attributes,
 * including two id collections for property sets and representation maps, plus a PredefinedType
 * enum entry. Both Spawn and the STEP parser reach the public constructor, which hashes the
 * content attributes before the base is built and registers the object afterwards. Serialization,
 * copying with remapped ids, shallow comparison, content hashing, deep hashing and deep equality
 * all walk the attributes in one order. HasPropertySets goes through the ExpressSet variant of
 * each hash and comparison call, while RepresentationMaps uses the plain variant in every one of
 * them.
 */
using Obtevia;
using System;
using System.Linq;
using NotIfc;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcHumidifierType : IfcEnergyConversionDeviceType
    {

        /// <summary>
        /// An enum entry rather than an id: copying passes it on unchanged, and comparisons use
        /// plain equality on it.
        /// </summary>
        public readonly Entry<IfcHumidifierTypeEnum> PredefinedType;    



        public override IfcClassId ClassId() => IfcClassId.IfcHumidifierType;


        /// <summary>
        /// ComputeContentHash is static because it runs in the initializer before the instance
        /// exists; AddToDatabase comes after the chained constructor has set PredefinedType, so the
        /// registered object is complete.
        /// </summary>
        public IfcHumidifierType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcHumidifierTypeEnum> predefinedType_10)
          : this(database, id,
            globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10,
            ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {            
            AddToDatabase();
        }

        /// <summary>
        /// Receives the precomputed hash and passes the inherited attributes, collections included,
        /// to the base; registration is left to the public constructor's body.
        /// </summary>
        private IfcHumidifierType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcHumidifierTypeEnum> predefinedType_10, uint contentHash)
          : base(database, id,
            globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9,
            contentHash)
        {                     
                this.PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Throws when db already maps the GUID to an id, so this path never duplicates a GUID
        /// within one database.
        /// </summary>
        public static IfcHumidifierType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcHumidifierTypeEnum> predefinedType_10)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcHumidifierType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The new id is one past the current maximum, e.g. a largest id of 41 yields 42.
            IfcId id = new IfcId(db.MaxIfcId() + 1);
            return new IfcHumidifierType(db, id, globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10);
        }

        /// <summary>
        /// Reads indices 1 to 9 of data; index 0 is skipped because the GUID arrives already
        /// parsed. Every failed attribute is logged, nulled and clears valid, but the object is
        /// still constructed and registered, so the returned flag is the only sign of a bad line.
        /// </summary>
        public static (bool, IfcBase) TryHumidifierTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool valid = true;
            string str;
            // Indices beyond the end of data read as "$" instead of throwing; a list of six
            // strings gives indices 6 to 9 that text.
            str = 1 < data.Count ? data[1] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
            { valid = false; Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 2 < data.Count ? data[2] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
            { valid = false; Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 3 < data.Count ? data[3] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
            { valid = false; Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 4 < data.Count ? data[4] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(str, out Entry<IfcId> applicableOccurrence_5))
            { valid = false; Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 5 < data.Count ? data[5] : "$";
            // A failed collection falls back to a null entry holding ImportIO.EmptyIfcIdCollection
            // instead of a null reference, so code that walks the collection meets an empty one.
            if (!NotIfc.ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            { valid = false; Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            str = 6 < data.Count ? data[6] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            { valid = false; Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            str = 7 < data.Count ? data[7] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8))
            { valid = false; Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 8 < data.Count ? data[8] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(str, out Entry<IfcId> elementType_9))
            { valid = false; Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            // Index 9 is the last attribute this type reads, matching the ten arguments written by
            // ToString.
            str = 9 < data.Count ? data[9] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(str, out Entry<IfcHumidifierTypeEnum> predefinedType_10))
            { valid = false; Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcHumidifierTypeEnum> from " + str); predefinedType_10 = new Entry<IfcHumidifierTypeEnum>(DataEntry.Null, IfcHumidifierTypeEnum.NULL); }
            // Built through the public constructor, so it enters database even when valid is
            // false.
            var newObject = new IfcHumidifierType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
            return (valid, newObject);
        }

        /// <summary>
        /// Writes the attributes in parser order; Select attributes are formatted with Database
        /// passed in, while the two collections, OwnerHistory and the enum format themselves.
        /// </summary>
        public override string ToString()
            => this.IfcId.ToIfcString()
            + "= IFCHUMIDIFIERTYPE("
            + this.GlobalId.ToIfcString() + ","
            + this.OwnerHistory.ToIfcString() + ","
            + Name.SelectToIfcString(Database) + ","
            + Description.SelectToIfcString(Database) + ","
            + ApplicableOccurrence.SelectToIfcString(Database) + ","
            + HasPropertySets.ToIfcString() + ","
            + RepresentationMaps.ToIfcString() + ","
            + Tag.SelectToIfcString(Database) + ","
            + ElementType.SelectToIfcString(Database) + ","
            + this.PredefinedType.ToIfcString() + ");"

            ;

        /// <summary>
        /// PredefinedType holds no id, so every referenced id, the collection members among them,
        /// comes from the base.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) { yield return id; }
        }


        /// <summary>
        /// Both collections are remapped member by member through IfcIdCopy, the same as single
        /// references. GlobalId and PredefinedType are passed unchanged, and the new object
        /// registers itself in other through the public constructor.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId newId = this.IfcId.IfcIdCopy(map);        
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
       
            new IfcHumidifierType(other, newId, GlobalId,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9, PredefinedType);
        }


        /// <summary>
        /// GUID and OwnerHistory are compared only here; SameContent ignores them, so separately
        /// created types can share content.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is null) { return false; }
            if (item is not IfcHumidifierType o) { return false; }
            if (this.GlobalId != o.GlobalId) { return false; }
            if (this.OwnerHistory != o.OwnerHistory) { return false; }
            return this.SameContent(o);
        }

        /// <summary>
        /// Must compare the same attributes ComputeContentHash feeds, with the same set or plain
        /// variant per collection, or objects judged equal here could hash differently.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) { return false; }
            if (item is not IfcHumidifierType o) { return false; }
            if (this.Name != o.Name) { return false; }
            if (this.Description != o.Description) { return false; }
            if (this.ApplicableOccurrence != o.ApplicableOccurrence) { return false; }
            // HasPropertySets uses the ExpressSet comparison while RepresentationMaps on the next
            // line uses plain ContentEquals; ComputeContentHash, DeepHash and DeepEquals pair them
            // the same way.
            if (!this.HasPropertySets.ContentEqualsExpressSet(o.HasPropertySets)) { return false; }
            if (!this.RepresentationMaps.ContentEquals(o.RepresentationMaps)) { return false; }
            if (this.Tag != o.Tag) { return false; }
            if (this.ElementType != o.ElementType) { return false; }
            if (this.PredefinedType != o.PredefinedType) { return false; }
            return true;
        }

        /// <summary>
        /// CRC32 over the content attributes; GlobalId and OwnerHistory are left out, matching
        /// SameContent.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcHumidifierTypeEnum> predefinedType_10)
        {
            Crc32 hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(applicableOccurrence_5);
            // The set variant pairs with ContentEqualsExpressSet in SameContent; changing one
            // alone would split equality from the hash.
            hash.AddExpressSet(hasPropertySets_6);
            hash.Add(representationMaps_7);
            hash.Add(tag_8);
            hash.Add(elementType_9);
            // The state byte is always added and the value byte only for a present value, so null
            // entries hash alike whatever enum value they carry.
            hash.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) { hash.Add((byte)predefinedType_10.Value); }
            return hash.Inverse;
        }


        /// <summary>
        /// An empty sequence: this type object is attached to no other entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();


        /// <summary>
        /// Follows ComputeContentHash attribute by attribute, but references and collections go to
        /// AddDeepHash or AddDeepHashExpressSet with Database and addOns instead of being added
        /// directly.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ApplicableOccurrence, addOns);
            hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            hash.AddDeepHash(Database, RepresentationMaps, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            hash.AddDeepHash(Database, ElementType, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) { hash.Add((byte)PredefinedType.Value); }
            
            // When addOns is null or has no entry for this id, null is passed on; otherwise the
            // add-on list is hashed as one set.
            List<IfcId>? thisAddOns = (addOns is not null && addOns.TryGetValue(this.IfcId, out var value_1)) ? value_1 : null;
            hash.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            
            return hash.Inverse;
        }


        /// <summary>
        /// Mirrors DeepHash attribute for attribute across the two objects' own databases and
        /// add-on maps; keep both in step so deep-equal objects also deep-hash alike.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) { return false; }
            if (item is not IfcHumidifierType o) { return false; }
            if (!this.Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns)) { return false; }
            if (!this.Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns)) { return false; }
            if (!this.Database.DeepEquals(ApplicableOccurrence, thisAddOns, o.Database, o.ApplicableOccurrence, itemAddOns)) { return false; }
            // HasPropertySets is compared with the set variant, as in DeepHash; RepresentationMaps
            // below uses the plain one.
            if (!this.Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, o.Database, o.HasPropertySets, itemAddOns)) { return false; }
            if (!this.Database.DeepEquals(RepresentationMaps, thisAddOns, o.Database, o.RepresentationMaps, itemAddOns)) { return false; }
            if (!this.Database.DeepEquals(Tag, thisAddOns, o.Database, o.Tag, itemAddOns)) { return false; }
            if (!this.Database.DeepEquals(ElementType, thisAddOns, o.Database, o.ElementType, itemAddOns)) { return false; }
            if (PredefinedType != o.PredefinedType) { return false; }  
            
            // Each side finds its add-ons under its own id in its own map, then the two lists are
            // compared as sets.
            List<IfcId>? thisAddOns_1 = (thisAddOns is not null && thisAddOns.TryGetValue(this.IfcId, out var thisValue_1)) ? thisValue_1 : null;
            List<IfcId>? itemAddOns_1 = (itemAddOns is not null && itemAddOns.TryGetValue(o.IfcId, out var itemValue_1)) ? itemValue_1 : null;
            if (!this.Database.DeepEqualsExpressSet(thisAddOns_1, thisAddOns, o.Database, itemAddOns_1, itemAddOns, true)) { return false; }
            
            return true;
        }


        
    }
}
