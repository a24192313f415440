/*
 * Holds one stack terminal type record in an IfcDatabase and moves it between text, databases and
 * comparisons. Objects come from three paths: Spawn, which assigns the next free id;
 * TryStackTerminalTypeFromIfcString, which parses the attribute list of a text record; and
 * AddCopyTo, which rebuilds one in another database. Each of these paths ends in the public
 * constructor, which computes a content hash and registers the object. ToString writes the record
 * back as one text line in the order the parser reads it. SameData, SameContent and
 * ComputeContentHash compare locally, while DeepHash and DeepEquals compare by following
 * references and add-ons through each object's Database.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Ifc2x3.IfcStackTerminalType is a specific IfcFlowTerminalType for IfcStackTerminal. For IfcStackTerminal the predefined types are listed in IfcStackTerminalTypeEnum.
    /// </summary>
    public sealed class IfcStackTerminalType : IfcFlowTerminalType
    {
        /// <summary>
        /// Enum value plus its data state; it is the only attribute this class adds to the base. It
        /// takes part in ToString, SameContent, both hashes and DeepEquals, but not in
        /// ReferencedIfcIds, because it holds no object id.
        /// </summary>
        public readonly Entry<IfcStackTerminalTypeEnum> PredefinedType;

        /// <summary>
        /// Return the IfcClassId of the object
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcStackTerminalType;
        }

        /// <summary>
        /// Every construction path goes through here. The content hash is computed from the
        /// arguments first and handed through the private constructor, so the base class receives
        /// it at construction. AddToDatabase runs last, after PredefinedType has been assigned, so
        /// the object is complete when it is registered.
        /// </summary>
        public IfcStackTerminalType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStackTerminalTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Only sets fields and does not register with the database; it lets the precomputed hash
        /// reach the base constructor. GlobalId and OwnerHistory are passed to the base but are
        /// left out of the hash.
        /// </summary>
        private IfcStackTerminalType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStackTerminalTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Construct a new Ifc2x3.IfcStackTerminalType object to the IfcDatabase. Should throw an exception if the database already contains an object with the same globalId.
        /// </summary>
        public static IfcStackTerminalType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStackTerminalTypeEnum> predefinedType_10)
        {
            // The guid is checked before any id is allocated, so a duplicate throws and leaves the
            // database untouched.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) {throw new Exception("IfcStackTerminalType.Spawn : database already contains guid " + globalId_1.IfcGuid);}
            // The new id is one above the current maximum: a database whose largest id is 41 gives
            // the new object id 42, and the public constructor then adds it.
            return new IfcStackTerminalType(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }
        

        /// <summary>
        /// Parse from string
        /// </summary>
        public static (bool,IfcBase) TryStackTerminalTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string s;
            bool r = true;
            // Attributes are read from data[1] onward; data[0] is not read here because the guid
            // arrives as globalId_1. An index past the end is fed to the parser as "$", so a
            // 5-entry list gives "$" for indices 5 through 9.
            s = 1 < data.Count ? data[1] : "$";
            // A failed parse logs an error, clears r and substitutes a Null entry, then parsing
            // continues, so one bad attribute does not stop the rest being read. Local suffixes
            // run one ahead of the constructor's, so p_3 becomes ownerHistory_2.
            if (!ImportIO.TryFromIfcString(s,out Entry<IfcId> p_3)) {r = false; Messages.Handle(Messages.Type.Error, "IfcStackTerminalType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); p_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s,out Entry<IfcId> p_4)) {r = false; Messages.Handle(Messages.Type.Error, "IfcStackTerminalType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); p_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s,out Entry<IfcId> p_5)) {r = false; Messages.Handle(Messages.Type.Error, "IfcStackTerminalType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); p_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s,out Entry<IfcId> p_6)) {r = false; Messages.Handle(Messages.Type.Error, "IfcStackTerminalType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); p_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
            s = 5 < data.Count ? data[5] : "$";
            // Collection attributes fall back to a Null entry holding
            // ImportIO.EmptyIfcIdCollection rather than a null collection.
            if (!ImportIO.TryFromIfcString(s,out Entry<ReadOnlyCollection<IfcId>> p_7)) {r = false; Messages.Handle(Messages.Type.Error, "IfcStackTerminalType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); p_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);}
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s,out Entry<ReadOnlyCollection<IfcId>> p_8)) {r = false; Messages.Handle(Messages.Type.Error, "IfcStackTerminalType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); p_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);}
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s,out Entry<IfcId> p_9)) {r = false; Messages.Handle(Messages.Type.Error, "IfcStackTerminalType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); p_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
            s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s,out Entry<IfcId> p_10)) {r = false; Messages.Handle(Messages.Type.Error, "IfcStackTerminalType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); p_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
            s = 9 < data.Count ? data[9] : "$";
            // An unparsable enum falls back to IfcStackTerminalTypeEnum.NULL with the Null data
            // state.
            if (!ImportIO.TryFromIfcString(s,out Entry<IfcStackTerminalTypeEnum> p_11)) {r = false; Messages.Handle(Messages.Type.Error, "IfcStackTerminalType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcStackTerminalTypeEnum> from " + s); p_11 = new Entry<IfcStackTerminalTypeEnum>(DataEntry.Null, IfcStackTerminalTypeEnum.NULL);}
            // The object is built, and added to the database by the public constructor, even when
            // r is false, so callers must check the flag and not just whether an object came back.
            return (r,new IfcStackTerminalType(database,id,globalId_1,p_3,p_4,p_5,p_6,p_7,p_8,p_9,p_10,p_11));
        }

        public override string ToString()
        {
            // Writes the id, the keyword and ten attributes in constructor order, matching the
            // indices read by TryStackTerminalTypeFromIfcString. Name, Description,
            // ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with the
            // Database, while the rest use plain ToIfcString.
            return IfcId.ToIfcString()
                + "= IFCSTACKTERMINALTYPE(" + GlobalId.ToIfcString()
                + "," + OwnerHistory.ToIfcString()
                + "," + Name.SelectToIfcString(Database)
                + "," + Description.SelectToIfcString(Database)
                + "," + ApplicableOccurrence.SelectToIfcString(Database)
                + "," + HasPropertySets.ToIfcString()
                + "," + RepresentationMaps.ToIfcString()
                + "," + Tag.SelectToIfcString(Database)
                + "," + ElementType.SelectToIfcString(Database)
                + "," + PredefinedType.ToIfcString()
                + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Adds nothing to the base list because PredefinedType is an enum, not an object id.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
        {
            // The object's own id and every id-bearing attribute pass through IfcIdCopy with map
            // before the copy is built in other. GlobalId and PredefinedType are carried over
            // unchanged.
            IfcId v_2 = IfcId.IfcIdCopy(map);
            Entry<IfcId> p_3 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> p_4 = Name.IfcIdCopy(map);
            Entry<IfcId> p_5 = Description.IfcIdCopy(map);
            Entry<IfcId> p_6 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> p_7 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> p_8 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> p_9 = Tag.IfcIdCopy(map);
            Entry<IfcId> p_10 = ElementType.IfcIdCopy(map);
            // The result is discarded because the public constructor already registers the copy in
            // other.
            new IfcStackTerminalType(other,v_2,GlobalId,p_3,p_4,p_5,p_6,p_7,p_8,p_9,p_10,PredefinedType);
        }

        public override bool SameData(IIfcBase item)
        {
            // A different class always yields false. For the same class, guid and owner history
            // must match first, and then SameContent decides.
            if (item is IfcStackTerminalType other)
            {
                if (GlobalId != other.GlobalId) return false; 
                if (OwnerHistory != other.OwnerHistory) return false; 
                return SameContent(other);
            }
            return false;
        }

        /// <summary>
        /// Compares exactly the attributes that ComputeContentHash hashes and leaves out GlobalId
        /// and OwnerHistory. Two objects that differ only in those two can therefore still count as
        /// the same content.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcStackTerminalType other)
            {
                if (Name != other.Name) return false; 
                if (Description != other.Description) return false; 
                if (ApplicableOccurrence != other.ApplicableOccurrence) return false; 
                // HasPropertySets uses the set comparison and RepresentationMaps the plain one,
                // mirroring AddExpressSet and Add in ComputeContentHash. Keep both methods paired
                // when changing either.
                if (!HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)) return false; 
                if (!RepresentationMaps.ContentEquals(other.RepresentationMaps)) return false; 
                if (Tag != other.Tag) return false; 
                if (ElementType != other.ElementType) return false; 
                if (PredefinedType != other.PredefinedType) return false; 
                return true;
            }
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStackTerminalTypeEnum> predefinedType_10)
        {
            Crc32 crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            crc.Add(tag_8);
            crc.Add(elementType_9);
            // The enum contributes its data state byte and, only when a value is present, its
            // value cast to a byte. As a result, two Null entries hash alike whatever value they
            // store.
            crc.Add((byte) predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) {crc.Add((byte) predefinedType_10.Value);}
            return crc.Inverse;
        }
        #region Functionality_as_AddOn

        public override IEnumerable<IfcId> AddOnTo()
        {
            // Returns no ids, so this object is never an add-on to another.
            return Enumerable.Empty<IfcId>();
        }
        
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            // Referenced attributes are hashed with the Database and the add-on map, in the same
            // order and with the same set versus plain split as ComputeContentHash. GlobalId and
            // OwnerHistory stay out here too.
            crc.AddDeepHash(Database,Name,addOns);
            crc.AddDeepHash(Database,Description,addOns);
            crc.AddDeepHash(Database,ApplicableOccurrence,addOns);
            crc.AddDeepHashExpressSet(Database,HasPropertySets,addOns);
            crc.AddDeepHash(Database,RepresentationMaps,addOns);
            crc.AddDeepHash(Database,Tag,addOns);
            crc.AddDeepHash(Database,ElementType,addOns);
            crc.Add((byte) PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) {crc.Add((byte) PredefinedType.Value);}
            // Add-ons are looked up under this object's own IfcId. A null dictionary or a missing
            // key passes null to DeepHashExpressSet, whose result is folded into the hash last.
            List<IfcId> addOnIds = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ids) ? ids : null;
            crc.Add(Database.DeepHashExpressSet(addOnIds,addOns,true));
            return crc.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is IfcStackTerminalType other)
            {
                // Each side resolves its references in its own Database with its own add-on map,
                // so the two objects may live in different databases.
                if (!Database.DeepEquals(Name,thisAddOns,other.Database,other.Name,itemAddOns)) return false;
                if (!Database.DeepEquals(Description,thisAddOns,other.Database,other.Description,itemAddOns)) return false;
                if (!Database.DeepEquals(ApplicableOccurrence,thisAddOns,other.Database,other.ApplicableOccurrence,itemAddOns)) return false;
                if (!Database.DeepEqualsExpressSet(HasPropertySets,thisAddOns,other.Database,other.HasPropertySets,itemAddOns)) return false;
                if (!Database.DeepEquals(RepresentationMaps,thisAddOns,other.Database,other.RepresentationMaps,itemAddOns)) return false;
                if (!Database.DeepEquals(Tag,thisAddOns,other.Database,other.Tag,itemAddOns)) return false;
                if (!Database.DeepEquals(ElementType,thisAddOns,other.Database,other.ElementType,itemAddOns)) return false;
                // PredefinedType is compared directly because it refers to no other object.
                if (PredefinedType != other.PredefinedType) return false;
                // Each object's add-on list comes from its own dictionary under its own IfcId,
                // with null when the dictionary or key is absent. The two lists are compared last.
                List<IfcId> thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisIds) ? thisIds : null;
                List<IfcId> otherAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherIds) ? otherIds : null;
                return Database.DeepEqualsExpressSet(thisAddOnIds,thisAddOns,other.Database,otherAddOnIds,itemAddOns,true);
            }
            return false;
        }
        #endregion
    }
}
