/*
 * Represents one humidifier entity inside an IfcDatabase: the inherited naming, placement and
 * representation references plus a PredefinedType enum entry. Both Spawn and the STEP parser reach
 * the public constructor, which hashes the content attributes before the base is built and then
 * registers the finished object with its database. The object can also write itself back as an
 * IFCHUMIDIFIER line and recreate itself in another database with remapped ids. It offers shallow
 * comparison (SameData/SameContent) with a matching CRC32 content hash, and a deep hash and deep
 * equality that pass references and add-ons through the database.
 */
using Obtevia;
using System;
using System.Linq;
using NotIfc;
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcHumidifier : IfcEnergyConversionDevice
    {

        /// <summary>
        /// Held as an enum entry rather than an id, so copying passes it on unchanged and every
        /// comparison tests it with plain equality instead of going through the database.
        /// </summary>
        public readonly Entry<IfcHumidifierTypeEnum> PredefinedType;    



        public override IfcClassId ClassId() => IfcClassId.IfcHumidifier;


        /// <summary>
        /// The content hash is computed from the arguments in the constructor initializer, before
        /// any instance exists, which is why ComputeContentHash is static. AddToDatabase runs only
        /// after the chained constructor has set PredefinedType, so the object is complete when it
        /// is registered.
        /// </summary>
        public IfcHumidifier(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcHumidifierTypeEnum> predefinedType_9)
          : this(database, id,
            globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,predefinedType_9,
            ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {            
            AddToDatabase();
        }

        /// <summary>
        /// Receives the precomputed hash and hands the inherited attributes to the base;
        /// registration is left to the public constructor's body.
        /// </summary>
        private IfcHumidifier(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcHumidifierTypeEnum> predefinedType_9, uint contentHash)
          : base(database, id,
            globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8,
            contentHash)
        {                     
                this.PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Throws when the GUID already maps to an id in db, so this path never adds a second
        /// entity with the same GUID.
        /// </summary>
        public static IfcHumidifier Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcHumidifierTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcHumidifier.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // Ids are allocated as one past the current maximum; a database whose largest id is 41
            // gives the new entity 42.
            IfcId id = new IfcId(db.MaxIfcId() + 1);
            return new IfcHumidifier(db, id, globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,predefinedType_9);
        }

        /// <summary>
        /// Index 0 of data is not read because the GUID arrives already parsed. Each attribute that
        /// fails to parse is logged, replaced by a null entry and clears valid, yet the object is
        /// still built and registered, so callers must check the returned flag.
        /// </summary>
        public static (bool, IfcBase) TryHumidifierFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool valid = true;
            string str;
            // Indices past the end of data read as "$", so a list of five strings gives indices 5
            // to 8 the "$" text instead of throwing.
            str = 1 < data.Count ? data[1] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
            { valid = false; Messages.Handle(Messages.Type.Error, "IfcHumidifier " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 2 < data.Count ? data[2] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
            { valid = false; Messages.Handle(Messages.Type.Error, "IfcHumidifier " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 3 < data.Count ? data[3] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
            { valid = false; Messages.Handle(Messages.Type.Error, "IfcHumidifier " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 4 < data.Count ? data[4] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5))
            { valid = false; Messages.Handle(Messages.Type.Error, "IfcHumidifier " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 5 < data.Count ? data[5] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6))
            { valid = false; Messages.Handle(Messages.Type.Error, "IfcHumidifier " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 6 < data.Count ? data[6] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7))
            { valid = false; Messages.Handle(Messages.Type.Error, "IfcHumidifier " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 7 < data.Count ? data[7] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8))
            { valid = false; Messages.Handle(Messages.Type.Error, "IfcHumidifier " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 8 < data.Count ? data[8] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(str, out Entry<IfcHumidifierTypeEnum> predefinedType_9))
            { valid = false; Messages.Handle(Messages.Type.Error, "IfcHumidifier " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcHumidifierTypeEnum> from " + str); predefinedType_9 = new Entry<IfcHumidifierTypeEnum>(DataEntry.Null, IfcHumidifierTypeEnum.NULL); }
            // The public constructor is used, so the object is added to database even when valid
            // is false.
            var newObject = new IfcHumidifier(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
            return (valid, newObject);
        }

        /// <summary>
        /// Emits attributes in the same order the parser reads them; the Select attributes are
        /// formatted with Database passed in, the plain references and the enum format themselves.
        /// </summary>
        public override string ToString()
            => this.IfcId.ToIfcString()
            + "= IFCHUMIDIFIER("
            + this.GlobalId.ToIfcString() + ","
            + this.OwnerHistory.ToIfcString() + ","
            + Name.SelectToIfcString(Database) + ","
            + Description.SelectToIfcString(Database) + ","
            + ObjectType.SelectToIfcString(Database) + ","
            + ObjectPlacement.ToIfcString() + ","
            + Representation.ToIfcString() + ","
            + Tag.SelectToIfcString(Database) + ","
            + this.PredefinedType.ToIfcString() + ");"

            ;

        /// <summary>
        /// Adds nothing of its own because PredefinedType holds no id; every reference comes from
        /// the base attributes.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) { yield return id; }
        }


        /// <summary>
        /// Each id, including this object's own, is translated through map by IfcIdCopy; GlobalId
        /// and PredefinedType pass through unchanged. The new object registers itself in other
        /// through the public constructor, so nothing is returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId newId = this.IfcId.IfcIdCopy(map);        
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
       
            new IfcHumidifier(other, newId, GlobalId,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8, PredefinedType);
        }


        /// <summary>
        /// GlobalId and OwnerHistory are checked only here, so two objects with different GUIDs can
        /// still have the same content.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is null) { return false; }
            if (item is not IfcHumidifier o) { return false; }
            if (this.GlobalId != o.GlobalId) { return false; }
            if (this.OwnerHistory != o.OwnerHistory) { return false; }
            return this.SameContent(o);
        }

        /// <summary>
        /// Compares exactly the attributes ComputeContentHash feeds; changing one without the other
        /// would let equal content hash differently.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) { return false; }
            if (item is not IfcHumidifier o) { return false; }
            if (this.Name != o.Name) { return false; }
            if (this.Description != o.Description) { return false; }
            if (this.ObjectType != o.ObjectType) { return false; }
            if (this.ObjectPlacement != o.ObjectPlacement) { return false; }
            if (this.Representation != o.Representation) { return false; }
            if (this.Tag != o.Tag) { return false; }
            if (this.PredefinedType != o.PredefinedType) { return false; }
            return true;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcHumidifierTypeEnum> predefinedType_9)
        {
            Crc32 hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(objectType_5);
            hash.Add(objectPlacement_6);
            hash.Add(representation_7);
            hash.Add(tag_8);
            // The enum adds its state byte, then its value byte only when a value is present, so
            // null entries hash alike whatever enum value they carry.
            hash.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) { hash.Add((byte)predefinedType_9.Value); }
            return hash.Inverse;
        }


        /// <summary>
        /// This entity is never attached to another entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();


        /// <summary>
        /// Same attributes as ComputeContentHash, but each reference goes to AddDeepHash with
        /// Database and addOns instead of being added directly.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ObjectType, addOns);
            hash.AddDeepHash(Database, ObjectPlacement, addOns);
            hash.AddDeepHash(Database, Representation, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) { hash.Add((byte)PredefinedType.Value); }
            
            // A null map or a missing key passes null on; otherwise this id's add-ons are hashed
            // as one set.
            List<IfcId>? thisAddOns = (addOns is not null && addOns.TryGetValue(this.IfcId, out var value_1)) ? value_1 : null;
            hash.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            
            return hash.Inverse;
        }


        /// <summary>
        /// Mirrors DeepHash attribute for attribute, each side resolving through its own database
        /// and add-on map; keep the two in step so deep-equal objects also deep-hash alike.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) { return false; }
            if (item is not IfcHumidifier o) { return false; }
            if (!this.Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns)) { return false; }
            if (!this.Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns)) { return false; }
            if (!this.Database.DeepEquals(ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns)) { return false; }
            if (!this.Database.DeepEquals(ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns)) { return false; }
            if (!this.Database.DeepEquals(Representation, thisAddOns, o.Database, o.Representation, itemAddOns)) { return false; }
            if (!this.Database.DeepEquals(Tag, thisAddOns, o.Database, o.Tag, itemAddOns)) { return false; }
            if (PredefinedType != o.PredefinedType) { return false; }  
            
            // Each side looks up its add-ons by its own id in its own map before the two lists are
            // compared as sets.
            List<IfcId>? thisAddOns_1 = (thisAddOns is not null && thisAddOns.TryGetValue(this.IfcId, out var thisValue_1)) ? thisValue_1 : null;
            List<IfcId>? itemAddOns_1 = (itemAddOns is not null && itemAddOns.TryGetValue(o.IfcId, out var itemValue_1)) ? itemValue_1 : null;
            if (!this.Database.DeepEqualsExpressSet(thisAddOns_1, thisAddOns, o.Database, itemAddOns_1, itemAddOns, true)) { return false; }
            
            return true;
        }


        
    }
}
