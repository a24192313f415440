/*
 * Holds one building-element-part type record: the attributes inherited from its base type plus a
 * predefined-type enum, each wrapped in an Entry that also records whether it is set. An object
 * can be built from the parsed tokens of a file line, created fresh with Spawn, copied into
 * another database with ids remapped, or deep-copied with duplicates merged. A content hash over
 * every attribute except GlobalId and OwnerHistory is fixed at construction. The same attribute
 * order is used for parsing, writing, hashing and comparing. The deep-copy methods share one id
 * map that records each source id's target id and stops repeat work.
 */
namespace NotIfc.Ifc4
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using NotIfc;
    using Obtevia;

    /// <summary>
    /// Sealed, so the type checks in the comparison methods only need to handle this exact class.
    /// </summary>
    public sealed class IfcBuildingElementPartType : IfcElementComponentType
    {
        /// <summary>
        /// The only attribute this class adds; it is set once in the private constructor and stays
        /// fixed afterwards.
        /// </summary>
        public readonly Entry<IfcBuildingElementPartTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcBuildingElementPartType;
        }

        /// <summary>
        /// Computes the content hash from the attributes and then registers the finished object in
        /// its database. Parsing, Spawn and AddCopyTo all use this constructor, so every object
        /// they build is added to a database.
        /// </summary>
        public IfcBuildingElementPartType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBuildingElementPartTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // The chained constructor has already run by this point, so PredefinedType is set
            // before the object becomes visible in the database.
            this.AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not register the object. The deep copy uses this to
        /// build a throwaway probe with no database, and to build the real copy, which it then adds
        /// itself.
        /// </summary>
        private IfcBuildingElementPartType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBuildingElementPartTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }


        /// <summary>
        /// Rejects a GlobalId that the database already holds and gives the new object the next
        /// free id. For example, if the highest id is 41, the new object gets 42.
        /// </summary>
        public static IfcBuildingElementPartType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBuildingElementPartTypeEnum> predefinedType_10)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcBuildingElementPartType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcBuildingElementPartType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Index 0 of data is not read here because the GlobalId arrives already parsed. Each later
        /// position becomes one attribute. A parse failure logs a warning, clears ok and puts an
        /// unset entry in place of the value, so an object is still built and registered.
        /// </summary>
        public static (bool, IfcBase) TryBuildingElementPartTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var ok = true;
            string value;
            // A token list that is too short is treated as the unset marker "$". With only four
            // tokens, indices 4 to 9 all fall back to "$".
            value = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> ownerHistory)) { ok = false; Messages.Handle(Messages.Type.WARNING, "IfcBuildingElementPartType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value); ownerHistory = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } 
            value = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> name)) { ok = false; Messages.Handle(Messages.Type.WARNING, "IfcBuildingElementPartType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value); name = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } 
            value = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> description)) { ok = false; Messages.Handle(Messages.Type.WARNING, "IfcBuildingElementPartType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value); description = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } 
            value = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> applicableOccurrence)) { ok = false; Messages.Handle(Messages.Type.WARNING, "IfcBuildingElementPartType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value); applicableOccurrence = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } 
            value = data.Count > 5 ? data[5] : "$";
            // The two collection attributes fall back to a shared empty id collection rather than
            // to null, so later code can enumerate them without a null check.
            if (!ImportIO.TryFromIfcString(value, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets)) { ok = false; Messages.Handle(Messages.Type.WARNING, "IfcBuildingElementPartType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + value); hasPropertySets = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); } 
            value = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<ReadOnlyCollection<IfcId>> representationMaps)) { ok = false; Messages.Handle(Messages.Type.WARNING, "IfcBuildingElementPartType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + value); representationMaps = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); } 
            value = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> tag)) { ok = false; Messages.Handle(Messages.Type.WARNING, "IfcBuildingElementPartType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value); tag = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } 
            value = data.Count > 8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> elementType)) { ok = false; Messages.Handle(Messages.Type.WARNING, "IfcBuildingElementPartType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value); elementType = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } 
            value = data.Count > 9 ? data[9] : "$";
            // The enum falls back to its NULL member marked as unset. ComputeContentHash then
            // hashes only the state byte for it.
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcBuildingElementPartTypeEnum> predefinedType)) { ok = false; Messages.Handle(Messages.Type.WARNING, "IfcBuildingElementPartType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcBuildingElementPartTypeEnum> from " + value); predefinedType = new Entry<IfcBuildingElementPartTypeEnum>(DataEntry.Null, IfcBuildingElementPartTypeEnum.NULL); } 
            // The first item reports whether every attribute parsed. The object is registered
            // either way, so a caller that gets false still has it in the database.
            return (ok, new IfcBuildingElementPartType(database, id, globalId_1, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, predefinedType));
        }

        public override string ToString()
        {
            // Writes the attributes in the order the parser reads them. Name, Description,
            // ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with the
            // database. OwnerHistory, the collections and the enum write themselves.
            return IfcId.ToIfcString() + @"= IFCBUILDINGELEMENTPARTTYPE(" + GlobalId.ToIfcString() + @"," + OwnerHistory.ToIfcString() + @"," + ImportIO.SelectToIfcString(Name, Database) + @"," + ImportIO.SelectToIfcString(Description, Database) + @"," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + @"," + HasPropertySets.ToIfcString() + @"," + RepresentationMaps.ToIfcString() + @"," + ImportIO.SelectToIfcString(Tag, Database) + @"," + ImportIO.SelectToIfcString(ElementType, Database) + @"," + PredefinedType.ToIfcString() + @");";
        }

        /// <summary>
        /// PredefinedType is an enum and holds no id, so the base class's reference list is already
        /// complete.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }


        /// <summary>
        /// Translates every id attribute through map, keeps GlobalId and PredefinedType as they
        /// are, and builds the copy with the public constructor. That constructor adds the copy to
        /// other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory = OwnerHistory.IfcIdCopy(map);
            var name = Name.IfcIdCopy(map);
            var description = Description.IfcIdCopy(map);
            var applicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets = HasPropertySets.IfcIdCopy(map);
            var representationMaps = RepresentationMaps.IfcIdCopy(map);
            var tag = Tag.IfcIdCopy(map);
            var elementType = ElementType.IfcIdCopy(map);
            new IfcBuildingElementPartType(other, id, GlobalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, PredefinedType);
        }

        /// <summary>
        /// The map works as a visited set: a source id that is already mapped has been copied or
        /// merged before, so nothing is done again.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                // Referenced objects are copied first so that the id attributes below already hold
                // target ids. The hash and the duplicate search need those target ids.
                var ownerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var applicableOccurrence = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var hasPropertySets = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representationMaps = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var elementType = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // The original GlobalId is kept unless the target already uses it; in that case a
                // fresh one is generated so the target stays free of duplicate GUIDs.
                var spawnGuid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                var contentHash = ComputeContentHash(name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, PredefinedType);
                // The probe has no database and a null id, so it is never registered. It only
                // carries the content and hash used to look up existing candidates in the target.
                var compare = target.ExistingIfcId(new IfcBuildingElementPartType(null, IfcId.Null, spawnGuid, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, PredefinedType, contentHash));
                if (compare != null)
                {
                    // Candidates are tried in ascending id order, so when several match, the
                    // lowest id is always the one reused.
                    foreach (var compareId in compare.OrderBy(x => x.Id))
                    {
                        var compareObject = (IfcBuildingElementPartType)target.GetObject(compareId);
                        // Only a full deep match counts, including add-ons. A matching hash or
                        // matching shallow content alone is not enough.
                        if (DeepEquals(thisAddOns, compareObject, targetAddOns, false))
                        {
                            // A merged object reuses the existing target object as it is, and its
                            // add-ons are not copied.
                            map.Add(IfcId, compareId);
                            return;
                        }
                    }
                }
                var newObject = new IfcBuildingElementPartType(target, new IfcId(target.MaxIfcId() + 1), spawnGuid, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, PredefinedType, contentHash);
                // The private constructor does not register, so the new object is added here
                // before its id is recorded.
                newObject.AddToDatabase();
                // The mapping is recorded before the add-ons are copied, so any re-entrant call
                // for this source id stops at the map check at the top.
                map.Add(IfcId, newObject.IfcId);
                // Add-on ids that do not resolve to an object in the source database are skipped.
                // Each remaining add-on is copied and hooked to the new object's id.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnIds) && thisAddOnIds != null) foreach (var add in thisAddOnIds?.Select(id => Database.GetObject(id))?.Where(x => x != null)) add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObject.IfcId);
            }
        }


        /// <summary>
        /// Does nothing: this type is never copied as an add-on of another object, which matches
        /// its empty AddOnTo.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Compares the two identity attributes, GlobalId and OwnerHistory, and then defers to
        /// SameContent for the rest.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            var o = item as IfcBuildingElementPartType;
            if (o == null) return false;
            if (GlobalId != o.GlobalId) return false;
            if (OwnerHistory != o.OwnerHistory) return false;
            return SameContent(o);
        }

        /// <summary>
        /// A shallow comparison on raw ids, so it is only meaningful for two objects in the same
        /// database. HasPropertySets uses the set-style comparison and RepresentationMaps the
        /// ordinary one, matching how ComputeContentHash treats each of them.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            var o = item as IfcBuildingElementPartType;
            if (o == null) return false;
            if (Name != o.Name) return false;
            if (Description != o.Description) return false;
            if (ApplicableOccurrence != o.ApplicableOccurrence) return false;
            if (!HasPropertySets.ContentEqualsExpressSet(o.HasPropertySets)) return false;
            if (!RepresentationMaps.ContentEquals(o.RepresentationMaps)) return false;
            if (Tag != o.Tag) return false;
            if (ElementType != o.ElementType) return false;
            return PredefinedType == o.PredefinedType;
        }

        /// <summary>
        /// Leaves out GlobalId and OwnerHistory, so two objects that differ only in those get the
        /// same hash. This agrees with SameContent and lets the deep copy find such objects as
        /// candidates.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBuildingElementPartTypeEnum> predefinedType_10)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            crc.Add(tag_8);
            crc.Add(elementType_9);
            // The set/unset state is always hashed, but the enum value only when it is set. So two
            // unset entries hash the same whatever value they carry, and an unset entry does not
            // collide with a set one.
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }

        /// <summary>
        /// This type attaches to no other object as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the referenced objects' content through the database rather than their raw ids.
        /// Two equal object graphs with different id numbering therefore hash the same. The hash
        /// also includes this object's own add-ons.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            // A null dictionary and a missing entry are treated the same: both give a null add-on
            // list.
            if (!(addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOnIds))) addOnIds = null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Compares two objects that may live in different databases by following each reference
        /// into its own database. It checks the attributes in the same order as DeepHash, then
        /// compares the two add-on lists with the set-style comparison.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var o = item as IfcBuildingElementPartType;
            if (o == null) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, o.Database, o.ApplicableOccurrence, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, o.Database, o.HasPropertySets, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, o.Database, o.RepresentationMaps, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, o.Database, o.Tag, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, o.Database, o.ElementType, itemAddOns)) return false;
            if (PredefinedType != o.PredefinedType) return false;
            // As in DeepHash, a missing add-on dictionary or entry becomes a null list for each
            // side before the add-on comparison.
            if (!(thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnIds))) thisAddOnIds = null;
            if (!(itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> itemAddOnIds))) itemAddOnIds = null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, o.Database, itemAddOnIds, itemAddOns, true)) return false;
            return true;
        }
    }
}
