/*
 * Holds one IFC4 distribution chamber element type record inside an IfcDatabase: nine inherited
 * attributes plus its own PredefinedType enum. Records are built by the public constructor (hash,
 * then AddToDatabase), by Spawn (next free id, unique guid), or by parsing STEP argument strings;
 * ToString writes them back in the same attribute order. AddCopyTo and SpawnDeepCopyTo move a
 * record to another database by translating referenced ids through a shared map, and
 * SpawnDeepCopyTo reuses an existing deep-equal target record instead of duplicating it.
 * Comparison has three levels, SameData, SameContent and DeepEquals, and ComputeContentHash and
 * DeepHash follow the same attributes in the same order.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// A predefined distribution flow element having the essential purpose to permit access into the interior of a distribution system.
    /// </summary>
    public sealed class IfcDistributionChamberElementType : IfcDistributionFlowElementType
    {
        /// <summary>
        /// The only attribute this class adds, set once in the private constructor. It is an enum
        /// rather than an IfcId, so copies pass it through unchanged instead of remapping it
        /// through the id map.
        /// </summary>
        public readonly Entry<IfcDistributionChamberElementTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcDistributionChamberElementType; }

        /// <summary>
        /// Computes the content hash from the eight content attributes, leaving out GlobalId and
        /// OwnerHistory, then runs AddToDatabase. Every object built through this constructor,
        /// including parsed and copied ones, goes through that call.
        /// </summary>
        public IfcDistributionChamberElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDistributionChamberElementTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes an already computed hash and does not call AddToDatabase. SpawnDeepCopyTo relies
        /// on this to build a probe with a null database and IfcId.Null, and to add a new record
        /// only after the hash has been computed once.
        /// </summary>
        private IfcDistributionChamberElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDistributionChamberElementTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }
        public static IfcDistributionChamberElementType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDistributionChamberElementTypeEnum> predefinedType_10)
        {
            // A guid may appear only once per database. The new id is one past the current
            // maximum: with MaxIfcId() at 41 the record gets id 42.
            if (db.GetIfcIdForGuid(globalId_1) is not null) { throw new System.Exception("IfcDistributionChamberElementType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
            return new IfcDistributionChamberElementType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// data holds the raw STEP arguments in attribute order. Index 0 is skipped because the
        /// guid arrives separately as globalId_1, and indices 1 to 9 feed the remaining attributes.
        /// A failed argument logs an error, sets success to false and falls back to a null entry,
        /// but parsing continues. The record is always built through the public constructor, so
        /// AddToDatabase runs even when success is false.
        /// </summary>
        public static (bool success, IfcBase entity) TryDistributionChamberElementTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            bool success = true;
            string argString;
            // A missing trailing argument is read as the STEP unset token "$". For example, with
            // data.Count of 5, indices 5 to 9 all parse as "$".
            argString = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(argString, out Entry<IfcId> ownerHistory_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + argString); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            argString = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(argString, out Entry<IfcId> name_3)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + argString); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            argString = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(argString, out Entry<IfcId> description_4)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + argString); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            argString = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(argString, out Entry<IfcId> applicableOccurrence_5)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + argString); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            argString = 5 < data.Count ? data[5] : "$";
            // Collection attributes fall back to the shared empty id collection rather than a null
            // reference, so later code can enumerate them without a null check.
            if (!ImportIO.TryFromIfcString(argString, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElementType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + argString); hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            argString = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(argString, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElementType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + argString); representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            argString = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(argString, out Entry<IfcId> tag_8)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + argString); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            argString = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(argString, out Entry<IfcId> elementType_9)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + argString); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            argString = 9 < data.Count ? data[9] : "$";
            // The enum falls back to IfcDistributionChamberElementTypeEnum.NULL together with a
            // DataEntry.Null tag.
            if (!ImportIO.TryFromIfcString(argString, out Entry<IfcDistributionChamberElementTypeEnum> predefinedType_10)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElementType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcDistributionChamberElementTypeEnum> from " + argString); predefinedType_10 = new Entry<IfcDistributionChamberElementTypeEnum>(DataEntry.Null, IfcDistributionChamberElementTypeEnum.NULL); }
            return (success, new IfcDistributionChamberElementType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        public override string ToString()
        {
            // The output order matches the parse indices in
            // TryDistributionChamberElementTypeFromIfcString: guid, then attributes 1 to 9. Name,
            // Description, ApplicableOccurrence, Tag and ElementType go through SelectToIfcString
            // with the Database, while OwnerHistory, the two collections and the enum use plain
            // ToIfcString.
            return ImportIO.ToIfcString(this.IfcId) + "= IFCDISTRIBUTIONCHAMBERELEMENTTYPE(" +
            GlobalId.ToIfcString() + "," +
            ImportIO.ToIfcString(OwnerHistory) + "," +
            ImportIO.SelectToIfcString(Name, Database) + "," +
            ImportIO.SelectToIfcString(Description, Database) + "," +
            ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
            ImportIO.ToIfcString(HasPropertySets) + "," +
            ImportIO.ToIfcString(RepresentationMaps) + "," +
            ImportIO.SelectToIfcString(Tag, Database) + "," +
            ImportIO.SelectToIfcString(ElementType, Database) + "," +
            ImportIO.ToIfcString(PredefinedType) +
            ");";
        }

        /// <summary>
        /// PredefinedType references no entity, so this type adds nothing to the references the
        /// base class reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each referenced id is translated through map, while GlobalId and PredefinedType are
            // copied unchanged. Because the public constructor is used, the copy goes through
            // AddToDatabase on other.
            var newIfcId_18 = IfcId.IfcIdCopy(map);
            var newOwnerHistory_18 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            var newName_18 = ImportExtensions.IfcIdCopy(Name, map);
            var newDescription_18 = ImportExtensions.IfcIdCopy(Description, map);
            var newApplicableOccurrence_18 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
            var newHasPropertySets_18 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
            var newRepresentationMaps_18 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
            var newTag_18 = ImportExtensions.IfcIdCopy(Tag, map);
            var newElementType_18 = ImportExtensions.IfcIdCopy(ElementType, map);
            new IfcDistributionChamberElementType(other, newIfcId_18, GlobalId, newOwnerHistory_18, newName_18, newDescription_18, newApplicableOccurrence_18, newHasPropertySets_18, newRepresentationMaps_18, newTag_18, newElementType_18, PredefinedType);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns)
        {
            // An id already present in map has already been spawned or matched, so repeated or
            // recursive calls for the same record do nothing.
            if (!map.ContainsKey(this.IfcId))
            {
                // Referenced records are spawned first, so the target-side ids are known before
                // the hash and the probe are built from them.
                var newOwnerHistory_19 = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
                var newName_19 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
                var newDescription_19 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
                var newApplicableOccurrence_19 = ImportExtensions.IfcIdSpawn(ApplicableOccurrence, Database, thisAddOns, target, targetAddOns, map);
                var newHasPropertySets_19 = ImportExtensions.IfcIdSpawn(HasPropertySets, Database, thisAddOns, target, targetAddOns, map);
                var newRepresentationMaps_19 = ImportExtensions.IfcIdSpawn(RepresentationMaps, Database, thisAddOns, target, targetAddOns, map);
                var newTag_19 = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
                var newElementType_19 = ImportExtensions.IfcIdSpawn(ElementType, Database, thisAddOns, target, targetAddOns, map);
                // When the target already holds this guid, the copy gets a fresh guid from
                // SpawnGuid; otherwise the source guid is kept.
                var newGlobalId = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
                // The hash is computed over target-side references, so it can be compared with
                // hashes of records already in target.
                uint newContentHash = ComputeContentHash(newName_19, newDescription_19, newApplicableOccurrence_19, newHasPropertySets_19, newRepresentationMaps_19, newTag_19, newElementType_19, PredefinedType);
                // The probe is built through the private constructor, so it is never added.
                // ExistingIfcId returns candidate ids or null.
                var matches = target.ExistingIfcId(new IfcDistributionChamberElementType(null, IfcId.Null, newGlobalId, newOwnerHistory_19, newName_19, newDescription_19, newApplicableOccurrence_19, newHasPropertySets_19, newRepresentationMaps_19, newTag_19, newElementType_19, PredefinedType, newContentHash));
                if (matches != null)
                {
                    // Candidates are tried in ascending id order, so when several are deep-equal
                    // the lowest id is reused every time.
                    foreach (var match in matches.OrderBy(x => x.Id))
                    {
                        var item = (IfcDistributionChamberElementType)target.GetObject(match);
                        // callAsAddOn is false because this record is compared as a principal
                        // entity, not as an add-on of another record.
                        if (DeepEquals(thisAddOns, item, targetAddOns, false))
                        {
                            // A deep-equal match is reused: the source id maps to the existing
                            // target id, and no new record or add-ons are created.
                            map.Add(IfcId, match);
                            return;
                        }
                    }
                }
                // No match was found, so a new record is created at one past the target's maximum
                // id. The private constructor plus an explicit AddToDatabase reuses the hash
                // already computed.
                var newIfcId_19 = new IfcId(target.MaxIfcId() + 1);
                var item_2 = new IfcDistributionChamberElementType(target, newIfcId_19, newGlobalId, newOwnerHistory_19, newName_19, newDescription_19, newApplicableOccurrence_19, newHasPropertySets_19, newRepresentationMaps_19, newTag_19, newElementType_19, PredefinedType, newContentHash);
                item_2.AddToDatabase();
                // The map entry is recorded before add-ons are spawned, so add-ons that look this
                // record up through map find the new id.
                map.Add(IfcId, item_2.IfcId);
                // Add-on ids listed under this record are resolved in the source database, ids
                // that resolve to null are skipped, and each add-on is spawned onto the new record
                // as its hook.
                if (thisAddOns.TryGetValue(this.IfcId, out System.Collections.Generic.List<IfcId>? myAddOns) && myAddOns is not null)
                {
                    foreach (IfcBase? p in myAddOns.Select(id => Database.GetObject(id)).Where(x => x is not null))
                    {
                        p!.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item_2.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// This type is never spawned as an add-on, in line with AddOnTo returning no hooks.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Identity-level equality: the same guid and OwnerHistory id, plus everything SameContent
        /// checks.
        /// </summary>
        public override bool SameData(IIfcBase? item)
        {
            if (item is null) { return false; }
            if (item is not IfcDistributionChamberElementType item_2) { return false; }
            if (GlobalId != item_2.GlobalId) { return false; }
            if (OwnerHistory != item_2.OwnerHistory) { return false; }
            return SameContent(item_2);
        }

        /// <summary>
        /// Compares referenced ids directly, not the records behind them. HasPropertySets goes
        /// through the ExpressSet helper and RepresentationMaps through the plain ContentEquals
        /// helper, matching the split in ComputeContentHash.
        /// </summary>
        public override bool SameContent(IIfcBase? item)
        {
            if (item is null) { return false; }
            if (item is not IfcDistributionChamberElementType item_2) { return false; }
            if (Name != item_2.Name) { return false; }
            if (Description != item_2.Description) { return false; }
            if (ApplicableOccurrence != item_2.ApplicableOccurrence) { return false; }
            if (!ImportExtensions.ContentEqualsExpressSet(HasPropertySets, item_2.HasPropertySets)) { return false; }
            if (ImportExtensions.ContentEquals(RepresentationMaps, item_2.RepresentationMaps) == false) { return false; }
            if (Tag != item_2.Tag) { return false; }
            if (ElementType != item_2.ElementType) { return false; }
            if (PredefinedType != item_2.PredefinedType) { return false; }
            return true;
        }


        /// <summary>
        /// Hashes the same eight attributes that SameContent compares, in the same order and with
        /// the same set versus plain helpers. GlobalId and OwnerHistory are excluded.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDistributionChamberElementTypeEnum> predefinedType_10)
        {
            var crc32 = new Obtevia.Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(applicableOccurrence_5);
            crc32.AddExpressSet(hasPropertySets_6);
            crc32.Add(representationMaps_7);
            crc32.Add(tag_8);
            crc32.Add(elementType_9);
            // The DataEntry tag is added before the value, and the value byte is added only when
            // the tag is Value. This way a null entry and a value entry never feed the same bytes
            // into the hash.
            crc32.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) { crc32.Add((byte)predefinedType_10.Value); }
            return crc32.Inverse;
        }

        /// <summary>
        /// This record hooks onto no other record, so it is never anyone's add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Unlike ComputeContentHash, referenced records are hashed through ImportDeepComparison
        /// together with the add-ons map, not by their ids. This lets records in different
        /// databases with different ids but equal referenced content be compared. The hash of this
        /// record's own add-on list is added last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, ElementType, addOns);
            crc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) { crc32.Add((byte)PredefinedType.Value); }
            // Uses null when there is no add-ons map or no entry for this id.
            var deepEqualsSelfAddOns = addOns is not null && addOns.TryGetValue(this.IfcId, out System.Collections.Generic.List<IfcId>? selfAddOns) ? selfAddOns : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, deepEqualsSelfAddOns, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Walks the attributes in the same order as DeepHash. References are resolved in each
        /// side's own Database, PredefinedType is compared directly, and the two add-on lists are
        /// compared as a set last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, System.Collections.Generic.List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, System.Collections.Generic.List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (item is null) { return false; }
            if (item is not IfcDistributionChamberElementType item_2) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item_2.Database, item_2.Name, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, item_2.Database, item_2.Description, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, item_2.Database, item_2.ApplicableOccurrence, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, item_2.Database, item_2.HasPropertySets, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, item_2.Database, item_2.RepresentationMaps, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, item_2.Database, item_2.Tag, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, item_2.Database, item_2.ElementType, itemAddOns)) { return false; }
            if (PredefinedType != item_2.PredefinedType) { return false; }
            // Each side's add-on list is looked up by its own id in its own map, and becomes null
            // when either the map or the entry is missing.
            var deepEqualsSelfAddOns = thisAddOns is not null && thisAddOns.TryGetValue(this.IfcId, out System.Collections.Generic.List<IfcId>? selfAddOns) ? selfAddOns : null;
            var deepEqualsItemAddOns = itemAddOns is not null && itemAddOns.TryGetValue(item_2.IfcId, out System.Collections.Generic.List<IfcId>? itemItemAddOns) ? itemItemAddOns : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, deepEqualsSelfAddOns, thisAddOns, item_2.Database, deepEqualsItemAddOns, itemAddOns, true);
        }
    }
}
