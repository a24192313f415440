/*
 * Models the switching device type record of an IFC4 model held in an IfcDatabase. Records come
 * from Spawn, from parsing a list of attribute strings, or from copying into another database, and
 * ToString writes them back as a step line. The content hash is computed once, when an instance is
 * built, and passed to the base class. The public constructor registers the instance through
 * AddToDatabase, while the private one does not, so SpawnDeepCopyTo can build an unregistered
 * probe for lookups and register only the copy it keeps. Add-on lists, passed in as dictionaries,
 * take part in deep hashing, deep equality and deep copying.
 */
#pragma warning disable CS0105 // Using directive. NotIfc namespace is automatically included in templates, but not in partial classes
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc;
using Obtevia;
using static ImportIO;
using static NotIfc.ImportExtensions;
using static NotIfc.SharedDeepComparison;
using static NotIfc.SharedExtensions;
using static NotIfc.ImportDeepComparison;

namespace NotIfc.Ifc4
{
    public sealed class IfcSwitchingDeviceType : IfcFlowControllerType
    {
        public sealed override IfcClassId ClassId() { return IfcClassId.IfcSwitchingDeviceType; }
        // Attributes: ---------------------------------------------

        public readonly Entry<IfcSwitchingDeviceTypeEnum> PredefinedType;

        // CONSTRUCTORS and SPAWNING: ------------------------------------------------------------------

        public IfcSwitchingDeviceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSwitchingDeviceTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        { AddToDatabase(); }
        /// <summary>
        /// Builds the instance from a precomputed hash and never registers it, so callers decide
        /// whether AddToDatabase runs.
        /// </summary>
        private IfcSwitchingDeviceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSwitchingDeviceTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }
        /// <summary>
        /// Creates and registers a new record in db with an id one above the current maximum, for
        /// example 42 when MaxIfcId returns 41.
        /// </summary>
        public static IfcSwitchingDeviceType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSwitchingDeviceTypeEnum> predefinedType_10)
        {
            // A global id may belong to only one object in a database, so a guid already found
            // there aborts the spawn with an exception.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcSwitchingDeviceType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
            return new IfcSwitchingDeviceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10) ;
        }
        /// <summary>
        /// Parses the attribute strings of one record; data[0] is not read here because the global
        /// id arrives already parsed, so data[1] to data[9] feed attributes 2 to 10.
        /// </summary>
        public static (bool success, IfcBase item) TrySwitchingDeviceTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Starts true and turns false on any failed attribute; parsing goes on after a failure
            // so that every bad attribute is reported.
            bool success_total = true;
            string item;

            // Missing trailing items are read as "$", so a list of only 5 strings leaves
            // attributes 6 to 10 to the same parser with that value.
            item = 1 < data.Count ? data[1] : "$";
            // On failure an error is logged and the attribute becomes a Null entry, so the record
            // can still be built.
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> ownerHistory_2)) { success_total = false; Messages.Handle(Messages.Type.Error, "IfcSwitchingDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            item = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_3)) { success_total = false; Messages.Handle(Messages.Type.Error, "IfcSwitchingDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            item = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> description_4)) { success_total = false; Messages.Handle(Messages.Type.Error, "IfcSwitchingDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            item = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> applicableOccurrence_5)) { success_total = false; Messages.Handle(Messages.Type.Error, "IfcSwitchingDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            item = 5 < data.Count ? data[5] : "$";
            // Collection attributes fall back to a Null entry holding the shared empty id
            // collection rather than to IfcId.Null.
            if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { success_total = false; Messages.Handle(Messages.Type.Error, "IfcSwitchingDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

            item = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { success_total = false; Messages.Handle(Messages.Type.Error, "IfcSwitchingDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

            item = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> tag_8)) { success_total = false; Messages.Handle(Messages.Type.Error, "IfcSwitchingDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            item = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> elementType_9)) { success_total = false; Messages.Handle(Messages.Type.Error, "IfcSwitchingDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            item = 9 < data.Count ? data[9] : "$";
            // An unparsable predefined type becomes a Null entry carrying the NULL enum member.
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcSwitchingDeviceTypeEnum> predefinedType_10)) { success_total = false; Messages.Handle(Messages.Type.Error, "IfcSwitchingDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcSwitchingDeviceTypeEnum> from " + item); predefinedType_10 = new Entry<IfcSwitchingDeviceTypeEnum>(DataEntry.Null, IfcSwitchingDeviceTypeEnum.NULL); }


            // The record is built through the public constructor, so it is added to the database
            // even when success is false.
            return (success_total, new IfcSwitchingDeviceType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }



        // To IFC string: ----------------------------------------------------------------------------------

        public override string ToString()
        {
            // Writes the attributes in constructor order with PredefinedType last; select-typed
            // attributes are rendered through SelectToIfcString with the owning Database.
            return ImportIO.ToIfcString(IfcId) + "= IFCSWITCHINGDEVICETYPE(" +
                   global::ImportIO.ToIfcString(base.GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) +
                   ");";
        }

        // Reference Counting: ------------------------------------------------------------
        
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType is an enum, not a reference, so this type adds no ids beyond those
            // its base reports.
            return base.ReferencedIfcIds();
        }

        // Copying: ------------------------------------------------------------
        
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every reference, including this object's own id, goes through map to get its id in
            // the other database; GlobalId and PredefinedType are kept unchanged.
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
            // The public constructor is used, so the new object is registered in other as it is
            // built; the instance itself is not kept.
            new IfcSwitchingDeviceType(other, id, base.GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }

        // spawn a deep copy
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // map also marks objects already handled, so a second visit to the same source object
            // does nothing.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced objects are spawned into target first, so the entries below hold
                // target ids and can be hashed and compared there.
                Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // A guid already present in target would collide, so a fresh one from target is
                // used instead; otherwise the source guid is kept.
                QGuid globalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                // Computed once from the target-side references and used both for the probe and
                // for the copy that may be spawned.
                uint otherCorrespondingContentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
                // The probe gets a null database and IfcId.Null and goes through the private
                // constructor, so it is never registered; ExistingIfcId returns candidate ids for
                // it or null.
                IEnumerable<IfcId> others = target.ExistingIfcId(new IfcSwitchingDeviceType(null, IfcId.Null, globalId, ownerHistory_2,
                   name_3,
                   description_4,
                   applicableOccurrence_5,
                   hasPropertySets_6,
                   representationMaps_7,
                   tag_8,
                   elementType_9,
                   PredefinedType,
                   otherCorrespondingContentHash));
                if (others != null)
                {
                    // Candidates are tried in ascending id order, so when several match the lowest
                    // id is reused.
                    foreach (IfcId otherId in others.OrderBy(x => x.Id))
                    {
                        IfcSwitchingDeviceType other = (IfcSwitchingDeviceType)target.GetObject(otherId);
                        // A hash match alone is not enough; the deep comparison checks the
                        // referenced structure and add-ons against the candidate.
                        if (DeepEquals(thisAddOns, other, targetAddOns, false))
                        {
                            // The existing object is reused and the method returns at once, so
                            // this object's add-ons are not copied for it.
                            map.Add(IfcId, otherId);
                            return;
                        }
                    }
                }
                // The private constructor takes the hash computed above, and registration follows
                // explicitly.
                IfcSwitchingDeviceType spawned = new IfcSwitchingDeviceType(target, new IfcId(target.MaxIfcId() + 1), globalId, ownerHistory_2,
                  name_3,
                  description_4,
                  applicableOccurrence_5,
                  hasPropertySets_6,
                  representationMaps_7,
                  tag_8,
                  elementType_9,
                  PredefinedType,
                  otherCorrespondingContentHash);
                spawned.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so add-ons that refer back
                // to this object find its new id.
                map.Add(IfcId, spawned.IfcId);
                // Add-ons are copied only when this object has an entry with a non-null list in
                // thisAddOns.
                if (thisAddOns.TryGetValue(IfcId, out var addOns))
                {
                    if (addOns != null)
                    {
                        // Add-on ids that do not resolve in the source database are skipped; each
                        // remaining add-on is attached to the spawned id.
                        foreach (IfcBase addThis in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            addThis.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawned.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This type does nothing when asked to attach itself as an add-on to another object.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        // Comparison for duplic removal: ------------------------------------------------

        // return true if all the data of the other item is the same, that is, the values those are used in ToString
        public override bool SameData(IIfcBase item)
        {
            // Besides the content, identity here also covers GlobalId and OwnerHistory, both
            // compared directly.
            if (item == null) { return false; }
            if (item is IfcSwitchingDeviceType typed == false) { return false; }
             if (typed.GlobalId != GlobalId) { return false;}             if (typed.OwnerHistory != OwnerHistory) { return false;}             return SameContent(typed);
        }
        
        // return true if the values those are used in ToString are the same, except possibly Id, GlobalId, OwnerHistory, and HasAssignments
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) { return false; }
            if (item is IfcSwitchingDeviceType typed == false) { return false; }
             // HasPropertySets goes through the set comparison helper while RepresentationMaps
             // uses ContentEquals; the other references and PredefinedType are compared directly.
             if (typed.Name != Name) { return false;}             if (typed.Description != Description) { return false;}             if (typed.ApplicableOccurrence != ApplicableOccurrence) { return false;}             if (!HasPropertySets.ContentEqualsExpressSet(typed.HasPropertySets)) { return false;}             if (!RepresentationMaps.ContentEquals(typed.RepresentationMaps)) { return false;}             if (typed.Tag != Tag) { return false;}             if (typed.ElementType != ElementType) { return false;}             return PredefinedType == typed.PredefinedType;
        }

        // to be computed when data is set
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSwitchingDeviceTypeEnum> predefinedType_10)
        {
            // Hashes the same attributes SameContent compares, leaving out GlobalId and
            // OwnerHistory, so records that differ only in those get equal hashes.
            Crc32 crc = new Crc32();
            // HasPropertySets is added through the set variant, matching how SameContent compares
            // it.
            crc.Add(name_3);             crc.Add(description_4);             crc.Add(applicableOccurrence_5);             crc.AddExpressSet(hasPropertySets_6);             crc.Add(representationMaps_7);             crc.Add(tag_8);             crc.Add(elementType_9);             crc.Add((byte)predefinedType_10.Data);
            // The enum contributes its entry state and, only when that state is Value, its value,
            // so a null entry and an entry with a value hash differently.
            if(predefinedType_10.Data == DataEntry.Value) { crc.Add((byte)predefinedType_10.Value); }            return crc.Inverse;
        }

        // IfcId to which this is add-on, because add-ons may not be stored in dictionaries, they need an entry In AddOnTo
        public override IEnumerable<IfcId> AddOnTo()
        {
            // Returning no ids means this type is never an add-on of another object.
            return Enumerable.Empty<IfcId>();
        }
        // return a hash value for this which is the same for items that are the same, but otherwise can be choice of implementor. For references to IfcIds in this, please
        // use the database.GetObject(id).DeepHash(addOns).
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Referenced objects are hashed through their deep hashes rather than their ids, so
            // equal structures in databases with different numbering can hash the same.
            Crc32 crc = new Crc32();
             crc.AddDeepHash(Database, Name, addOns);             crc.AddDeepHash(Database, Description, addOns);             crc.AddDeepHash(Database, ApplicableOccurrence, addOns);             crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);             crc.AddDeepHash(Database, RepresentationMaps, addOns);             crc.AddDeepHash(Database, Tag, addOns);             crc.AddDeepHash(Database, ElementType, addOns);             crc.Add((byte)PredefinedType.Data);
            // The add-ons listed for this object in addOns, or null if it has none, feed the hash
            // through the set variant.
            if(PredefinedType.Data == DataEntry.Value) { crc.Add((byte)PredefinedType.Value); }            List<IfcId> thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> value) ? value : null;
            // The add-on hash is computed with callAsAddOn set to true.
            crc.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return crc.Inverse;
        }

        // return true if two items are the same in all aspects that define the item, using the addOns to compare references. For references to IfcIds in this and item, please
        // use the database.GetObject(id).DeepEquals(addOns, otherObject). 
        // This is not inverse DeepHash, because same hash values are only a hint that a deep equals check is necessary.
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Each side's references are resolved in its own database, so the two objects may live
            // in different databases.
            if (item == null) { return false; }
            if (item is IfcSwitchingDeviceType typed == false) { return false; }
            if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typed.Database, typed.Name, itemAddOns)) { return false; }
            if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typed.Database, typed.Description, itemAddOns)) { return false; }
            if(!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, typed.Database, typed.ApplicableOccurrence, itemAddOns)) { return false; }
            // Property sets are compared through the set variant, in line with SameContent and
            // DeepHash.
            if(!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, typed.Database, typed.HasPropertySets, itemAddOns)) { return false; }
            if(!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, typed.Database, typed.RepresentationMaps, itemAddOns)) { return false; }
            if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typed.Database, typed.Tag, itemAddOns)) { return false; }
            if(!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, typed.Database, typed.ElementType, itemAddOns)) { return false; }
            // The enum is compared directly; an object with no entry in its add-on dictionary, or
            // a null dictionary, yields a null list.
            if(PredefinedType != typed.PredefinedType) { return false; }            List<IfcId> thisAddOnList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> value) ? value : null;
            List<IfcId> itemAddOnList = itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out List<IfcId> value_) ? value_ : null;
            // The final result is the comparison of the two add-on lists through the set variant,
            // with callAsAddOn set to true.
            return Database.DeepEqualsExpressSet(thisAddOnList, thisAddOns, typed.Database, itemAddOnList, itemAddOns, true);
        }
        
        
    }

}
