/*
 * Holds one ramp flight type record in an IfcDatabase and moves it in and out of that database. It
 * can be parsed from a list of field strings, written back as a text line, copied to another
 * database under an id map, and compared or hashed either shallowly or deeply. The content hash,
 * SameContent, DeepHash and DeepEquals all walk the same fields in the same order and leave out
 * GlobalId and OwnerHistory, so a change to one must be mirrored in the others. Constructors that
 * take a database register the object there, while the private constructor does not.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcRampFlightType : IfcBuildingElementType
    {
        /// <summary>
        /// Stored apart from the inherited fields and compared by value wherever the other fields
        /// are compared by reference to other objects.
        /// </summary>
        public readonly Entry<IfcRampFlightTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcRampFlightType; }

        /// <summary>
        /// Computes the content hash from the fields, then registers the new object in the given
        /// database, so every call with a non-null database adds an entry.
        /// </summary>
        public IfcRampFlightType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRampFlightTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Sets the fields and the given hash without registering anything, which lets
        /// SpawnDeepCopyTo build a detached probe object with a null database.
        /// </summary>
        private IfcRampFlightType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRampFlightTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates and registers a new object under the next free id, e.g. a database whose highest
        /// id is 41 gets id 42.
        /// </summary>
        public static IfcRampFlightType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRampFlightTypeEnum> predefinedType_10)
        {
            // A GUID may appear at most once in a database, so a taken GUID stops creation with an
            // exception.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcRampFlightType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcRampFlightType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }
        
        /// <summary>
        /// Reads fields 1 to 9 of data, with slot 0 not read here because the global id arrives as
        /// globalId_1. A missing slot is read as "$", so a list of 5 strings parses slots 5 to 9 as
        /// "$". A field that fails to parse is logged, marks the result as not good and is replaced
        /// by a Null entry, so an object is still built and registered under id even when good is
        /// false.
        /// </summary>
        public static (bool good, IfcBase obj) TryRampFlightTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var good = true;
            string ifcString;
            // The "$" fallback lets short data lists parse instead of throwing on a bad index.
            ifcString = (1 < data.Count) ? data[1] : "$";
            Entry<IfcId> ownerHistory_2; if (!ImportIO.TryFromIfcString(ifcString, out ownerHistory_2)) { good = false; Messages.Handle(Messages.Type.Error, "IfcRampFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            ifcString = (2 < data.Count) ? data[2] : "$";
            Entry<IfcId> name_3; if (!ImportIO.TryFromIfcString(ifcString, out name_3)) { good = false; Messages.Handle(Messages.Type.Error, "IfcRampFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            ifcString = (3 < data.Count) ? data[3] : "$";
            Entry<IfcId> description_4; if (!ImportIO.TryFromIfcString(ifcString, out description_4)) { good = false; Messages.Handle(Messages.Type.Error, "IfcRampFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            ifcString = (4 < data.Count) ? data[4] : "$";
            Entry<IfcId> applicableOccurrence_5; if (!ImportIO.TryFromIfcString(ifcString, out applicableOccurrence_5)) { good = false; Messages.Handle(Messages.Type.Error, "IfcRampFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            ifcString = (5 < data.Count) ? data[5] : "$";
            // The set fields fall back to an empty id collection rather than a null one, so code
            // reading them later can still enumerate.
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6; if (!ImportIO.TryFromIfcString(ifcString, out hasPropertySets_6)) { good = false; Messages.Handle(Messages.Type.Error, "IfcRampFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + ifcString); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            ifcString = (6 < data.Count) ? data[6] : "$";
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7; if (!ImportIO.TryFromIfcString(ifcString, out representationMaps_7)) { good = false; Messages.Handle(Messages.Type.Error, "IfcRampFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + ifcString); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            ifcString = (7 < data.Count) ? data[7] : "$";
            Entry<IfcId> tag_8; if (!ImportIO.TryFromIfcString(ifcString, out tag_8)) { good = false; Messages.Handle(Messages.Type.Error, "IfcRampFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            ifcString = (8 < data.Count) ? data[8] : "$";
            Entry<IfcId> elementType_9; if (!ImportIO.TryFromIfcString(ifcString, out elementType_9)) { good = false; Messages.Handle(Messages.Type.Error, "IfcRampFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            ifcString = (9 < data.Count) ? data[9] : "$";
            Entry<IfcRampFlightTypeEnum> predefinedType_10; if (!ImportIO.TryFromIfcString(ifcString, out predefinedType_10)) { good = false; Messages.Handle(Messages.Type.Error, "IfcRampFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcRampFlightTypeEnum> from " + ifcString); predefinedType_10 = new Entry<IfcRampFlightTypeEnum>(DataEntry.Null, IfcRampFlightTypeEnum.NULL); }
            return (good, new IfcRampFlightType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        /// <summary>
        /// Writes the record as one line in the form "id= IFCRAMPFLIGHTTYPE(field,...);" in the
        /// same field order that TryRampFlightTypeFromIfcString reads. The reference fields that
        /// may point at more than one kind of object are written through SelectToIfcString with the
        /// database.
        /// </summary>
        public override string ToString()
        {
            return
                ImportIO.ToIfcString(IfcId) + "= IFCRAMPFLIGHTTYPE(" +
                global::ImportIO.ToIfcString(GlobalId) + "," +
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

        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

        /// <summary>
        /// Recreates this object in other with every id translated through map, while GlobalId and
        /// PredefinedType are passed on unchanged. Going through the public constructor registers
        /// the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id_0 = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            var elementType_9 = ElementType.IfcIdCopy(map);
            new IfcRampFlightType(other, id_0, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }

        /// <summary>
        /// Copies this object and what it references into target, reusing an equal object that
        /// target already holds. The fields are spawned first so that their ids in target are known
        /// and can be hashed. An object already in map is skipped, which ends recursion on shared
        /// references.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(IfcId)) return;
            var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // Keeps the GUID unless target already uses it, and then draws a new one from target.
            var guid1 = (target.GetIfcIdForGuid(GlobalId) == null) ? GlobalId : target.SpawnGuid();
            var contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
            // The probe has a null database and a Null id, so it only serves as a hash and content
            // key for the lookup and is never registered.
            IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcRampFlightType(null, IfcId.Null, guid1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash));
            if (existing != null)
            {
                // Candidates are tried in ascending id order, so when several match, the lowest id
                // is reused each time.
                foreach (var existingId in existing.OrderBy(x => x.Id))
                {
                    var existingObject = (IfcRampFlightType)target.GetObject(existingId);
                    // Same content is not enough to reuse an object, because the referenced
                    // objects and the add-ons must also be deeply equal.
                    if (!DeepEquals(thisAddOns, existingObject, targetAddOns, false)) continue;
                    map.Add(IfcId, existingId);
                    return;
                }
            }
            var dup = new IfcRampFlightType(target, new IfcId(target.MaxIfcId() + 1), guid1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash);
            dup.AddToDatabase();
            // The map entry is written before the add-ons are spawned, so any add-on that refers
            // back to this object resolves to dup.
            map.Add(IfcId, dup.IfcId);
            if (thisAddOns.TryGetValue(IfcId, out var addOns) && (addOns != null))
            {
                // Add-on ids that no longer resolve to an object in the source database are
                // filtered out rather than copied.
                foreach (var obj in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                {
                    obj.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, dup.IfcId);
                }
            }
        }

        /// <summary>
        /// Does nothing, because this type never attaches to another object as an add-on, which
        /// matches the empty AddOnTo.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

        /// <summary>
        /// Like SameContent, but the GUID and owner history must also match, so two records that
        /// are equal in content but differ in identity are not the same data.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            var other = item as IfcRampFlightType;
            if (other == null) return false;
            return GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other);
        }

        /// <summary>
        /// Compares the reference fields by id, so this only holds within one database.
        /// HasPropertySets goes through the set helper and RepresentationMaps through
        /// ContentEquals, the same pairing that the hashes use.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            var other = item as IfcRampFlightType;
            if (other == null) return false;
            return
            Name == other.Name &&
            Description == other.Description &&
            ApplicableOccurrence == other.ApplicableOccurrence &&
            HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) &&
            RepresentationMaps.ContentEquals(other.RepresentationMaps) &&
            Tag == other.Tag &&
            ElementType == other.ElementType &&
            PredefinedType == other.PredefinedType;
        }

        /// <summary>
        /// Hashes exactly the fields that SameContent compares, so records with the same content
        /// always get the same hash, which the ExistingIfcId lookup relies on.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRampFlightTypeEnum> predefinedType_10)
        {
            Crc32 crc32 = new Crc32();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            ImportIO.Add(crc32, applicableOccurrence_5);
            crc32.AddExpressSet(hasPropertySets_6);
            crc32.Add(representationMaps_7);
            ImportIO.Add(crc32, tag_8);
            ImportIO.Add(crc32, elementType_9);
            // The entry state is hashed before the value, and the value only when one is present,
            // so a Null entry and an entry holding a value never feed the same bytes.
            crc32.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
            {
                crc32.Add((byte)predefinedType_10.Value);
            }
            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Unlike the content hash, this hashes the referenced objects through the database rather
        /// than their ids, so equal structures held in different databases can hash alike.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            crc32.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc32.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc32.AddDeepHash(Database, RepresentationMaps, addOns);
            crc32.AddDeepHash(Database, Tag, addOns);
            crc32.AddDeepHash(Database, ElementType, addOns);
            crc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                crc32.Add((byte)PredefinedType.Value);
            }
            // A missing add-on dictionary or a missing key gives a null set, which is still
            // hashed, so objects without add-ons hash consistently.
            var thisSet = ((addOns != null) && addOns.TryGetValue(IfcId, out var s)) ? s : null;
            crc32.Add(Database.DeepHashExpressSet(thisSet, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Checks field by field across two databases and returns at the first mismatch, in the
        /// same order as DeepHash. It ends by comparing the add-on sets that each side's dictionary
        /// attaches to its own id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var other = item as IfcRampFlightType;
            if (other == null) return false;
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
            if (PredefinedType != other.PredefinedType) return false;
            // Each side is looked up in its own dictionary by its own id, since the two objects
            // can live in different databases with different ids.
            var thisSet = ((thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out var s)) ? s : null;
            var otherSet = ((itemAddOns != null) && itemAddOns.TryGetValue(other.IfcId, out var s2)) ? s2 : null;
            return Database.DeepEqualsExpressSet(thisSet, thisAddOns, other.Database, otherSet, itemAddOns, true);
        }
    }
}
