/*
 * Represents a member type entity that adds a PredefinedType enum to the fields kept by
 * IfcBuildingElementType. The public constructor computes a content hash from every field except
 * GlobalId and OwnerHistory, then calls AddToDatabase. Spawn and TryMemberTypeFromIfcString create
 * objects, and ToString writes the fields back in the same positional order that the parser reads
 * them. AddCopyTo and SpawnDeepCopyTo copy the object into another database, rewriting references
 * through an id map. SameData, SameContent, DeepHash and DeepEquals give comparisons at increasing
 * depth, and they cover the same content fields as ComputeContentHash.
 */
using System;
using Obtevia;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcMemberType : IfcBuildingElementType
    {
        /// <summary>
        /// Unlike the inherited fields, this holds an enum rather than an IfcId, so no id remapping
        /// ever touches it.
        /// </summary>
        public readonly Entry<IfcMemberTypeEnum> PredefinedType;

        public override IfcClassId ClassId() => IfcClassId.IfcMemberType;

        /// <summary>
        /// Computes the content hash before delegating, then calls AddToDatabase only after the
        /// base and PredefinedType are fully set. Every path that goes through this constructor
        /// therefore adds a finished object.
        /// </summary>
        public IfcMemberType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMemberTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        { AddToDatabase(); }

        /// <summary>
        /// Takes a hash that was already computed and does not call AddToDatabase. SpawnDeepCopyTo
        /// relies on this to build a lookup probe with a null database, and to add its result at a
        /// point it chooses.
        /// </summary>
        IfcMemberType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMemberTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Refuses a guid the database already maps to an id, then assigns the next free id. For
        /// example, if the highest id is 41, the new object gets 42.
        /// </summary>
        public static IfcMemberType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMemberTypeEnum> predefinedType_10)
        {
            var currentId = db.GetIfcIdForGuid(globalId_1);
            if (currentId.HasValue) throw new Exception("IfcMemberType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcMemberType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Reads fields positionally: data[1] is OwnerHistory and data[9] is PredefinedType, while
        /// the guid arrives separately as globalId_1. A field that fails to parse is logged,
        /// success becomes false, and a null entry takes its place, so an object is still built and
        /// added.
        /// </summary>
        public static (bool, IfcBase) TryMemberTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var success = true;
            // An index beyond the list falls back to the STEP unset marker "$". For example, a
            // five-element list treats data[5] through data[9] as "$".
            var D1 = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(D1, out Entry<IfcId> P1))
            {
                success = false; Messages.Handle(Messages.Type.Error, "IfcMemberType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + D1);
                // The null entry keeps construction going after a parse failure, and the error
                // message records which id and text failed.
                P1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var D2 = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(D2, out Entry<IfcId> P2))
            {
                success = false; Messages.Handle(Messages.Type.Error, "IfcMemberType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + D2);
                P2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var D3 = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(D3, out Entry<IfcId> P3))
            {
                success = false; Messages.Handle(Messages.Type.Error, "IfcMemberType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + D3);
                P3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var D4 = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(D4, out Entry<IfcId> P4))
            {
                success = false; Messages.Handle(Messages.Type.Error, "IfcMemberType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + D4);
                P4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var D5 = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(D5, out Entry<ReadOnlyCollection<IfcId>> P5))
            {
                success = false; Messages.Handle(Messages.Type.Error, "IfcMemberType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + D5);
                // Collection fields fall back to an empty collection instead of a null reference.
                P5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            var D6 = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(D6, out Entry<ReadOnlyCollection<IfcId>> P6))
            {
                success = false; Messages.Handle(Messages.Type.Error, "IfcMemberType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + D6);
                P6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            var D7 = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(D7, out Entry<IfcId> P7))
            {
                success = false; Messages.Handle(Messages.Type.Error, "IfcMemberType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + D7);
                P7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var D8 = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(D8, out Entry<IfcId> P8))
            {
                success = false; Messages.Handle(Messages.Type.Error, "IfcMemberType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + D8);
                P8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var D9 = (9 < data.Count) ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(D9, out Entry<IfcMemberTypeEnum> P9))
            {
                success = false; Messages.Handle(Messages.Type.Error, "IfcMemberType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcMemberTypeEnum> from " + D9);
                // The enum field falls back to its NULL member with a Null data tag.
                P9 = new Entry<IfcMemberTypeEnum>(DataEntry.Null, IfcMemberTypeEnum.NULL);
            }
            // The object is created even when success is false. Callers must check the flag to
            // know whether any field was replaced by a fallback.
            return (success, new IfcMemberType(database, id, globalId_1, P1, P2, P3, P4, P5, P6, P7, P8, P9));
        }

        /// <summary>
        /// Emits fields in the same order that TryMemberTypeFromIfcString reads them, so output
        /// from this method can be parsed again. Select-typed fields are written through
        /// SelectToIfcString, which also receives the database.
        /// </summary>
        public override string ToString()
        {
            var result = ImportIO.ToIfcString(this.IfcId) + "= IFCMEMBERTYPE(";
            result += global::ImportIO.ToIfcString(GlobalId) + ",";
	        result += ImportIO.ToIfcString(OwnerHistory) + ",";
	        result += ImportIO.SelectToIfcString(Name, Database) + ",";
	        result += ImportIO.SelectToIfcString(Description, Database) + ",";
	        result += ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ",";
	        result += ImportIO.ToIfcString(HasPropertySets) + ",";
	        result += ImportIO.ToIfcString(RepresentationMaps) + ",";
	        result += ImportIO.SelectToIfcString(Tag, Database) + ",";
	        result += ImportIO.SelectToIfcString(ElementType, Database) + ",";
	        result += ImportIO.ToIfcString(PredefinedType) + ");";
            return result;
        }

        /// <summary>
        /// PredefinedType holds no id, so this type adds no references beyond those the base class
        /// reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Assumes the map already has an entry for this object and for every id it references. The
        /// public constructor then hashes the new object and adds it to the other database.
        /// GlobalId and PredefinedType are reused unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var thisIfcId = this.IfcId.IfcIdCopy(map);
            var ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
            var name_3 = this.Name.IfcIdCopy(map);
            var description_4 = this.Description.IfcIdCopy(map);
            var applicableOccurrence_5 = this.ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets_6 = this.HasPropertySets.IfcIdCopy(map);
            var representationMaps_7 = this.RepresentationMaps.IfcIdCopy(map);
            var tag_8 = this.Tag.IfcIdCopy(map);
            var elementType_9 = this.ElementType.IfcIdCopy(map);
            new IfcMemberType(other, thisIfcId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }

        /// <summary>
        /// Does nothing if this object is already mapped, so repeated calls for a shared reference
        /// produce one copy. Referenced objects are spawned first so their target ids are known. An
        /// equal object already in the target is reused. Otherwise a new object is added and this
        /// object's add-ons are spawned onto it.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                var ownerHistory_2 = this.OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3 = this.Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = this.Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var applicableOccurrence_5 = this.ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var hasPropertySets_6 = this.HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representationMaps_7 = this.RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tag_8 = this.Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var elementType_9 = this.ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // If the target already uses this guid, the copy gets a freshly spawned guid so
                // that two objects never share one.
                var guidId = target.GetIfcIdForGuid(GlobalId);
                var globalId_1 = guidId.HasValue ? target.SpawnGuid() : GlobalId;
                // The hash is taken over the remapped target ids, because ids in the source and
                // target databases generally differ.
                var targetHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);

                // The probe's database and id are null. It exists only so the target can look up
                // candidates by content, and it is never added.
                var existingIds = target.ExistingIfcId(new IfcMemberType(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, targetHash));
                if (existingIds != null)
                {
                    // Candidates are tried in ascending id order, so the choice among several
                    // matches is stable. For example, if ids 7 and 3 both match, the object is
                    // mapped to 3.
                    foreach (var existingId in existingIds.OrderBy(x => x.Id))
                    {
                        var existingObject = (IfcMemberType)target.GetObject(existingId);
                        // DeepEquals compares this object, with its source add-ons, against the
                        // candidate with the target's add-ons, following references into both
                        // databases.
                        if (DeepEquals(thisAddOns, existingObject, targetAddOns, false))
                        {
                            map.Add(this.IfcId, existingId);
                            return;
                        }
                    }
                }
                // The new id is one past the target's current maximum, the same rule Spawn uses.
                var thisIfcId = target.MaxIfcId() + 1;
                var result = new IfcMemberType(target, new IfcId(thisIfcId), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, targetHash);
	            // The private constructor does not call AddToDatabase, so it is called here once
	            // the id is fixed.
	            result.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned, so the map already holds
                // this object's target id when SpawnAddOnTo receives result.IfcId as the hook.
                map.Add(this.IfcId, result.IfcId);
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOnIds))
                {
                    if (addOnIds != null)
                    {
                        // Add-on ids that Database cannot resolve give null and are dropped
                        // instead of being spawned.
                        var addOns = addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null).ToList();
                        foreach (var a in addOns)
                            a.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// When this type is reached as an add-on, nothing is copied. This matches AddOnTo, which
        /// reports no hook ids.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
	    {
	    }

        /// <summary>
        /// Adds GlobalId and OwnerHistory equality to the content comparison. Two objects can be
        /// SameContent without being SameData.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcMemberType realItem && GlobalId == realItem.GlobalId && OwnerHistory == realItem.OwnerHistory) return SameContent(realItem);
            }
            return false;
        }

        /// <summary>
        /// Checks exactly the fields that ComputeContentHash covers. HasPropertySets uses the
        /// ExpressSet comparison, matching the AddExpressSet call in the hash, while
        /// RepresentationMaps uses plain ContentEquals.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcMemberType realItem && Name == realItem.Name && Description == realItem.Description && ApplicableOccurrence == realItem.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(realItem.HasPropertySets) && RepresentationMaps.ContentEquals(realItem.RepresentationMaps) && Tag == realItem.Tag && ElementType == realItem.ElementType)
                {
                    return PredefinedType == realItem.PredefinedType;
                }
            }
            return false;
        }

        /// <summary>
        /// Leaves out GlobalId and OwnerHistory. Objects that differ only in those fields get the
        /// same hash, and the target lookup can then find them as candidates for reuse.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMemberTypeEnum> predefinedType_10)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            crc.Add(tag_8);
            crc.Add(elementType_9);
            // The data tag is always added and the enum value only when one is present. This keeps
            // a null entry distinct from any entry that holds a value.
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Unlike ComputeContentHash, follows each reference through Database, passing the add-on
        /// lists along. It then mixes in a hash of this object's own add-ons, found by its IfcId.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc.AddDeepHash(Database, RepresentationMaps, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.AddDeepHash(Database, ElementType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            // An object with no add-on list contributes null, and that null is passed to
            // DeepHashExpressSet.
            var nextAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> addOnList) ? addOnList : null;
            crc.Add(Database.DeepHashExpressSet(nextAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Compares the same fields in the same order as DeepHash and returns false at the first
        /// mismatch. References are resolved in each object's own database, so the two objects may
        /// live in different databases.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcMemberType realItem)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, realItem.Database, realItem.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, realItem.Database, realItem.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, realItem.Database, realItem.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, realItem.Database, realItem.HasPropertySets, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, realItem.Database, realItem.RepresentationMaps, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, realItem.Database, realItem.Tag, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, realItem.Database, realItem.ElementType, itemAddOns)) return false;
            // The enum entry is compared directly, because it references nothing that would need
            // deep comparison.
            if (PredefinedType != realItem.PredefinedType) return false;
            // The add-on lists are looked up by each object's own id in its own dictionary. A
            // missing dictionary or entry gives null, and the two lists are then compared as sets.
            var theseAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOnList) ? thisAddOnList : null;
            var thoseAddOns = itemAddOns != null && itemAddOns.TryGetValue(realItem.IfcId, out List<IfcId> itemAddOnList) ? itemAddOnList : null;
            return Database.DeepEqualsExpressSet(theseAddOns, thisAddOns, realItem.Database, thoseAddOns, itemAddOns, true);
        }
    }
}
