/*
 * Holds one air-to-air heat recovery type record in an IfcDatabase and adds a PredefinedType enum
 * entry to the attributes kept by the base type. Records reach the database through the public
 * constructor, which hashes the content attributes and then registers the record. Spawn and the
 * string parser both lead into that constructor. TryAirToAirHeatRecoveryTypeFromIfcString and
 * ToString convert between the attribute strings and the object, and AddCopyTo rebuilds the record
 * in another database under remapped ids. SameData, SameContent, DeepHash and DeepEquals compare
 * records at increasing depth, and the deep forms follow references and add-on lists.
 */
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcAirToAirHeatRecoveryType : IfcEnergyConversionDeviceType
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcAirToAirHeatRecoveryType; }
        /// <summary>
        /// Set once in the private constructor. An Entry pairs a DataEntry state with a value, and
        /// the enum byte only enters the hashes in the Value state.
        /// </summary>
        public readonly Entry<IfcAirToAirHeatRecoveryTypeEnum> PredefinedType;
        /// <summary>
        /// The content hash is computed from every attribute except globalId_1 and ownerHistory_2
        /// before the private constructor runs. AddToDatabase runs last, so the record is
        /// registered only after every field is set. Each call adds a record, and the caller
        /// chooses id.
        /// </summary>
        public IfcAirToAirHeatRecoveryType(IfcDatabase database,IfcId id , Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirToAirHeatRecoveryTypeEnum> predefinedType_10) : this(database,id , globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) { AddToDatabase(); }
        /// <summary>
        /// Receives the precomputed hash so the base constructor can take it. This overload makes
        /// no AddToDatabase call of its own, so registration depends on going through the public
        /// constructor.
        /// </summary>
        IfcAirToAirHeatRecoveryType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirToAirHeatRecoveryTypeEnum> predefinedType_10, uint contentHash) : base(database,id , globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) { PredefinedType=predefinedType_10; }
        public static IfcAirToAirHeatRecoveryType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1 , Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirToAirHeatRecoveryTypeEnum> predefinedType_10)
        {
            // A guid the database already maps to an id aborts with an exception, so Spawn never
            // makes a second record for a known guid.
            if ( db.GetIfcIdForGuid(globalId_1).HasValue) { throw new System.Exception("IfcAirToAirHeatRecoveryType.Spawn : database already contains guid " + globalId_1.IfcGuid + ""); }
            // The new id is one above the current maximum, so a maximum of 41 gives id 42.
            return new IfcAirToAirHeatRecoveryType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }
        /// <summary>
        /// data holds the raw attribute strings in file order. Index 0 is not read here because
        /// globalId_1 arrives already parsed, and indices 1 to 9 map in turn to OwnerHistory
        /// through PredefinedType.
        /// </summary>
        public static (bool, IfcBase) TryAirToAirHeatRecoveryTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1 , List<string> data)
        {
            // success starts true and becomes false on any failed attribute. Parsing still
            // continues, so every bad attribute is reported and an object is returned anyway.
            bool success = true; string str;
            // An index past the end of data is read as the text "$". A string that fails to parse
            // is logged as an error and replaced by a Null entry holding IfcId.Null.
            str =  1 < data.Count  ? data[1] : "$"; if(!ImportIO.TryFromIfcString(str,out Entry<IfcId> ownerHistory_22 )) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); ownerHistory_22 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            str =  2 < data.Count  ? data[2] : "$"; if(!ImportIO.TryFromIfcString(str,out Entry<IfcId> name_32 )) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); name_32 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            str =  3 < data.Count  ? data[3] : "$"; if(!ImportIO.TryFromIfcString(str,out Entry<IfcId> description_42 )) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); description_42 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            str =  4 < data.Count  ? data[4] : "$"; if(!ImportIO.TryFromIfcString(str,out Entry<IfcId> applicableOccurrence_52 )) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); applicableOccurrence_52 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            // Collection attributes fall back to ImportIO.EmptyIfcIdCollection rather than to a
            // null collection.
            str =  5 < data.Count  ? data[5] : "$"; if(!ImportIO.TryFromIfcString(str,out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_62 )) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); hasPropertySets_62 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            str =  6 < data.Count  ? data[6] : "$"; if(!ImportIO.TryFromIfcString(str,out Entry<ReadOnlyCollection<IfcId>> representationMaps_72 )) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); representationMaps_72 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            str =  7 < data.Count  ? data[7] : "$"; if(!ImportIO.TryFromIfcString(str,out Entry<IfcId> tag_82 )) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); tag_82 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            str =  8 < data.Count  ? data[8] : "$"; if(!ImportIO.TryFromIfcString(str,out Entry<IfcId> elementType_92 )) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); elementType_92 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            // The enum fallback is IfcAirToAirHeatRecoveryTypeEnum.NULL wrapped in a Null entry.
            str =  9 < data.Count  ? data[9] : "$"; if(!ImportIO.TryFromIfcString(str,out Entry<IfcAirToAirHeatRecoveryTypeEnum> predefinedType_102 )) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcAirToAirHeatRecoveryTypeEnum> from " + str); predefinedType_102 = new Entry<IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Null, IfcAirToAirHeatRecoveryTypeEnum.NULL); }
            // The public constructor is used here, so the record is added to database even when
            // success is false. Callers must check the flag to learn whether any attribute was
            // replaced.
            return (success,new IfcAirToAirHeatRecoveryType(database,id ,globalId_1, ownerHistory_22, name_32, description_42, applicableOccurrence_52, hasPropertySets_62, representationMaps_72, tag_82, elementType_92, predefinedType_102));
        }
        /// <summary>
        /// Writes the attributes in the same order the parser reads them. Select attributes go
        /// through SelectToIfcString with the owning Database, while OwnerHistory, both collections
        /// and PredefinedType are written with ToIfcString.
        /// </summary>
        public override string ToString() { return this.IfcId.ToIfcString() + "= IFCAIRTOAIRHEATRECOVERYTYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");"; }
        /// <summary>
        /// Reports only the inherited references, since PredefinedType is an enum and adds none.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds();  }
        /// <summary>
        /// map translates ids of this database into ids of other. Every reference, including this
        /// record's own id, is translated before the copy is built.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId this_Id=this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2=OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3=Name.IfcIdCopy(map);
            Entry<IfcId> description_4=Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5=ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6=HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7=RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8=Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9=ElementType.IfcIdCopy(map);
            // GlobalId and PredefinedType hold no ids, so they pass through unchanged. The public
            // constructor hashes the copy afresh and registers it in other.
            new Ifc4x3Add2.IfcAirToAirHeatRecoveryType(other, this_Id,GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }
        /// <summary>
        /// Requires matching GlobalId and OwnerHistory on top of the SameContent checks. A null
        /// item or an item of another type gives false.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
                if (item is IfcAirToAirHeatRecoveryType casted)
                    if (GlobalId == casted.GlobalId && OwnerHistory == casted.OwnerHistory)
                        return SameContent(casted);
            return false;
        }
        public override bool SameContent(IIfcBase item)
        {
            // Checks exactly the attributes that feed ComputeContentHash. HasPropertySets uses
            // ContentEqualsExpressSet, matching AddExpressSet in the hash, while
            // RepresentationMaps uses ContentEquals, matching plain Add.
            if (item != null)
                if (item is IfcAirToAirHeatRecoveryType casted)
                    if (Name == casted.Name && Description == casted.Description && ApplicableOccurrence == casted.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(casted.HasPropertySets) && RepresentationMaps.ContentEquals(casted.RepresentationMaps) && Tag == casted.Tag && ElementType == casted.ElementType)
                        return PredefinedType == casted.PredefinedType;
            return false;
        }
        /// <summary>
        /// Covers the same attributes that SameContent compares and leaves out globalId_1 and
        /// ownerHistory_2. Records that differ only in identity or owner history therefore get the
        /// same content hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirToAirHeatRecoveryTypeEnum> predefinedType_10)
        {
            var hash = new Obtevia.Crc32();
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            ImportIO.Add(hash, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(hash, hasPropertySets_6);
            ImportExtensions.Add(hash, representationMaps_7);
            ImportIO.Add(hash, tag_8);
            ImportIO.Add(hash, elementType_9);
            // The DataEntry state byte is always added, and the enum byte only in the Value state.
            // A Null entry and a Value entry therefore feed different bytes even when their stored
            // values cast to the same byte.
            hash.Add((byte) predefinedType_10.Data);
            if(predefinedType_10.Data == DataEntry.Value)
                hash.Add((byte) predefinedType_10.Value);
            // The inverted CRC is the value the public constructor hands to the base constructor.
            return hash.Inverse;
        }

        /// <summary>
        /// This type attaches to no other record, so it names no targets for add-on lists.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Each reference attribute is handed with Database and addOns to ImportDeepComparison
        /// rather than hashed as a raw id as in ComputeContentHash. The enum is handled the same
        /// way as in the content hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
            hash.Add((byte) PredefinedType.Data);
            if(PredefinedType.Data == DataEntry.Value)
                hash.Add((byte) PredefinedType.Value);
            // Looks up the add-on records filed under this IfcId. With no map, or no entry for
            // this id, the list is null, and the hash of that set is added last.
            var addOnsHash = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId>? thisAddOns) ? thisAddOns : null;
            hash.Add(Database.DeepHashExpressSet(addOnsHash,addOns, true));
            return hash.Inverse;
        }
        /// <summary>
        /// Compares this record in Database with item in its own Database and returns false at the
        /// first attribute that differs. The attributes are checked in the same order DeepHash adds
        /// them, and the two add-on maps are kept separate for the two sides.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcAirToAirHeatRecoveryType casted)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, casted.Database, casted.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, casted.Database, casted.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, casted.Database, casted.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, casted.Database, casted.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, casted.Database, casted.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, casted.Database, casted.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, casted.Database, casted.ElementType, itemAddOns)) return false;
            // PredefinedType holds no reference, so it is compared directly.
            if (PredefinedType != casted.PredefinedType) return false;
            var thisAddOnsHash = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId>? thisAddOnsLocal) ? thisAddOnsLocal : null;
            var itemAddOnsHash = itemAddOns != null && itemAddOns.TryGetValue(casted.IfcId, out List<IfcId>? itemAddOnsLocal) ? itemAddOnsLocal : null;
            // The add-on lists, each looked up under its own record's id, are compared only after
            // every attribute has matched.
            return Database.DeepEqualsExpressSet(thisAddOnsHash, thisAddOns, casted.Database, itemAddOnsHash, itemAddOns, true);
        }
    }
}
