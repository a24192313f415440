/*
 * Holds one stair record in an IfcDatabase, whose only own attribute is the shape type, and moves
 * it between text, databases and comparisons. Spawn, TryStairFromIfcString and AddCopyTo each end
 * in the public constructor, which hashes the content and registers the object. ToString writes
 * the record as one text line in the order the parser reads it. SameData, SameContent and
 * ComputeContentHash compare locally, while DeepHash and DeepEquals follow references and add-ons
 * through each object's Database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Ifc2x3.IfcStair specializes the behaviour of Ifc2x3.IfcBuildingElement.
    /// 
    /// NOTE  		The detailed form of a stair is provided by its Representation. Still the real difficulty is the classification of stairs since they are designed very differently and from very different materials in different cultures. The following classification is based upon the distinction between regular and winder stairs but also requests other commonly understood shapes.
    /// </summary>
    public sealed class IfcStair : IfcBuildingElement
    {
        /// <summary>
        /// Type of stair.
        /// </summary>
        public readonly Entry<IfcStairTypeEnum> ShapeType;

        /// <summary>
        /// Return the IfcClassId of the object
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcStair;
        }

        /// <summary>
        /// Every construction path goes through here. The content hash is computed from the
        /// arguments and passed through the private constructor to the base. AddToDatabase runs
        /// after ShapeType is assigned, so the object is complete when registered.
        /// </summary>
        public IfcStair(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcStairTypeEnum> shapeType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, shapeType_9, ComputeContentHash(name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,shapeType_9))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Only sets fields and does not register; it lets the precomputed hash reach the base
        /// constructor. GlobalId and OwnerHistory go to the base but not into the hash.
        /// </summary>
        private IfcStair(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcStairTypeEnum> shapeType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            ShapeType = shapeType_9;
        }

        /// <summary>
        /// Construct a new Ifc2x3.IfcStair object to the IfcDatabase. Should throw an exception if the database already contains an object with the same globalId.
        /// </summary>
        public static IfcStair Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcStairTypeEnum> shapeType_9)
        {
            // The guid is checked before an id is allocated, so a duplicate throws without
            // changing the database.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) {throw new Exception("IfcStair.Spawn : database already contains guid " + globalId_1.IfcGuid);}
            // The new id is the current maximum plus one; a largest id of 100 gives 101.
            return new IfcStair(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, shapeType_9);
        }

        /// <summary>
        /// Parse from string
        /// </summary>
        public static (bool,IfcBase) TryStairFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string s;
            bool r = true;
            // Attributes start at data[1], since the guid arrives as globalId_1. A missing index
            // is fed to the parser as "$", so a 4-entry list gives "$" for indices 4 through 8.
            s = 1 < data.Count ? data[1] : "$";
            // A failed parse logs an error, clears r, substitutes a Null entry and moves on to the
            // next attribute. Local suffixes run one ahead of the constructor's, so p_3 becomes
            // ownerHistory_2.
            if (!ImportIO.TryFromIfcString(s,out Entry<IfcId> p_3)) {r = false; Messages.Handle(Messages.Type.Error, "IfcStair " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); p_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s,out Entry<IfcId> p_4)) {r = false; Messages.Handle(Messages.Type.Error, "IfcStair " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); p_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s,out Entry<IfcId> p_5)) {r = false; Messages.Handle(Messages.Type.Error, "IfcStair " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); p_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s,out Entry<IfcId> p_6)) {r = false; Messages.Handle(Messages.Type.Error, "IfcStair " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); p_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s,out Entry<IfcId> p_7)) {r = false; Messages.Handle(Messages.Type.Error, "IfcStair " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); p_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s,out Entry<IfcId> p_8)) {r = false; Messages.Handle(Messages.Type.Error, "IfcStair " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); p_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s,out Entry<IfcId> p_9)) {r = false; Messages.Handle(Messages.Type.Error, "IfcStair " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); p_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
            s = 8 < data.Count ? data[8] : "$";
            // An unparsable shape type falls back to IfcStairTypeEnum.NULL with the Null data
            // state.
            if (!ImportIO.TryFromIfcString(s,out Entry<IfcStairTypeEnum> p_10)) {r = false; Messages.Handle(Messages.Type.Error, "IfcStair " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcStairTypeEnum> from " + s); p_10 = new Entry<IfcStairTypeEnum>(DataEntry.Null, IfcStairTypeEnum.NULL);}
            // The object is built and registered even when r is false, so callers must check the
            // flag.
            return (r,new IfcStair(database,id,globalId_1,p_3,p_4,p_5,p_6,p_7,p_8,p_9,p_10));
        }

        public override string ToString()
        {
            // Writes the id, the keyword and nine attributes in constructor order, matching the
            // parser's indices. Name, Description, ObjectType and Tag use SelectToIfcString with
            // the Database, while ObjectPlacement, Representation and the rest use plain
            // ToIfcString.
            return IfcId.ToIfcString()
                + "= IFCSTAIR(" + GlobalId.ToIfcString()
                + "," + OwnerHistory.ToIfcString()
                + "," + Name.SelectToIfcString(Database)
                + "," + Description.SelectToIfcString(Database)
                + "," + ObjectType.SelectToIfcString(Database)
                + "," + ObjectPlacement.ToIfcString()
                + "," + Representation.ToIfcString()
                + "," + Tag.SelectToIfcString(Database)
                + "," + ShapeType.ToIfcString()
                + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Adds nothing to the base list because ShapeType holds no object id.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
        {
            // The own id and each id-bearing attribute pass through IfcIdCopy with map, while
            // GlobalId and ShapeType are copied unchanged.
            IfcId v_2 = IfcId.IfcIdCopy(map);
            Entry<IfcId> p_3 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> p_4 = Name.IfcIdCopy(map);
            Entry<IfcId> p_5 = Description.IfcIdCopy(map);
            Entry<IfcId> p_6 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> p_7 = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> p_8 = Representation.IfcIdCopy(map);
            Entry<IfcId> p_9 = Tag.IfcIdCopy(map);
            // The result is discarded because the public constructor already registers the copy in
            // other.
            new IfcStair(other,v_2,GlobalId,p_3,p_4,p_5,p_6,p_7,p_8,p_9,ShapeType);
        }

        public override bool SameData(IIfcBase item)
        {
            // A different class yields false. Otherwise guid and owner history must match before
            // SameContent decides.
            if (item is IfcStair other)
            {
                if (GlobalId != other.GlobalId) return false; 
                if (OwnerHistory != other.OwnerHistory) return false; 
                return SameContent(other);
            }
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            // Compares the same attributes that ComputeContentHash hashes, leaving out GlobalId
            // and OwnerHistory. Every attribute here is a single entry, so plain inequality is
            // used throughout.
            if (item is IfcStair other)
            {
                if (Name != other.Name) return false; 
                if (Description != other.Description) return false; 
                if (ObjectType != other.ObjectType) return false; 
                if (ObjectPlacement != other.ObjectPlacement) return false; 
                if (Representation != other.Representation) return false; 
                if (Tag != other.Tag) return false; 
                if (ShapeType != other.ShapeType) return false; 
                return true;
            }
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcStairTypeEnum> shapeType_9)
        {
            Crc32 crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            // ShapeType adds its data state byte and, only when a value is present, its value as a
            // byte, so Null entries hash alike whatever they store.
            crc.Add((byte) shapeType_9.Data);
            if (shapeType_9.Data == DataEntry.Value) {crc.Add((byte) shapeType_9.Value);}
            return crc.Inverse;
        }
        #region Functionality_as_AddOn

        public override IEnumerable<IfcId> AddOnTo()
        {
            // Returns no ids, so a stair is never an add-on to another object.
            return Enumerable.Empty<IfcId>();
        }
        
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            // References are hashed with the Database and the add-on map in the same order as
            // ComputeContentHash, again without GlobalId and OwnerHistory.
            crc.AddDeepHash(Database,Name,addOns);
            crc.AddDeepHash(Database,Description,addOns);
            crc.AddDeepHash(Database,ObjectType,addOns);
            crc.AddDeepHash(Database,ObjectPlacement,addOns);
            crc.AddDeepHash(Database,Representation,addOns);
            crc.AddDeepHash(Database,Tag,addOns);
            crc.Add((byte) ShapeType.Data);
            if (ShapeType.Data == DataEntry.Value) {crc.Add((byte) ShapeType.Value);}
            // Add-ons are looked up under this object's own IfcId; a null dictionary or missing
            // key gives null. The DeepHashExpressSet result is folded in last.
            List<IfcId> addOnIds = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ids) ? ids : null;
            crc.Add(Database.DeepHashExpressSet(addOnIds,addOns,true));
            return crc.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is IfcStair other)
            {
                // Each side resolves references in its own Database with its own add-on map, so
                // the two stairs may come from different databases.
                if (!Database.DeepEquals(Name,thisAddOns,other.Database,other.Name,itemAddOns)) return false;
                if (!Database.DeepEquals(Description,thisAddOns,other.Database,other.Description,itemAddOns)) return false;
                if (!Database.DeepEquals(ObjectType,thisAddOns,other.Database,other.ObjectType,itemAddOns)) return false;
                if (!Database.DeepEquals(ObjectPlacement,thisAddOns,other.Database,other.ObjectPlacement,itemAddOns)) return false;
                if (!Database.DeepEquals(Representation,thisAddOns,other.Database,other.Representation,itemAddOns)) return false;
                if (!Database.DeepEquals(Tag,thisAddOns,other.Database,other.Tag,itemAddOns)) return false;
                // ShapeType is compared directly because it refers to no other object.
                if (ShapeType != other.ShapeType) return false;
                // Each add-on list comes from its own dictionary under its own IfcId, null when
                // absent, and the two lists are compared last.
                List<IfcId> thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisIds) ? thisIds : null;
                List<IfcId> otherAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherIds) ? otherIds : null;
                return Database.DeepEqualsExpressSet(thisAddOnIds,thisAddOns,other.Database,otherAddOnIds,itemAddOns,true);
            }
            return false;
        }
        #endregion
    }
}
