/*
 * Represents one IFCVALVETYPE record held in an IfcDatabase. It parses the record from its STEP
 * attribute strings, writes it back as a STEP line, and copies it into other databases. Identity
 * is split in two. GlobalId and OwnerHistory take part only in SameData. The remaining attributes
 * feed a CRC32 content hash, SameContent, DeepHash and DeepEquals, which all walk those attributes
 * in the same order. SpawnDeepCopyTo ties these together: it spawns referenced objects first,
 * probes the target with a hash-carrying instance, and reuses an existing deep-equal record before
 * creating a new one.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4
{
    public sealed class IfcValveType : IfcFlowControllerType
    {
        /// <summary>
        /// The only attribute added on top of the flow controller type. It is an enum value, so it
        /// is hashed and compared directly rather than resolved through the database.
        /// </summary>
        public readonly Entry<IfcValveTypeEnum> PredefinedType;
        public override IfcClassId ClassId() => IfcClassId.IfcValveType;
        /// <summary>
        /// Public constructor for fully built records. It computes the content hash from every
        /// attribute except GlobalId and OwnerHistory, delegates to the private constructor, and
        /// then registers the object, so each call adds a record to the given database.
        /// </summary>
        public IfcValveType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcValveTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Private constructor that takes a ready hash and does not register the object.
        /// SpawnDeepCopyTo uses it both for a probe with a null database and for a result that it
        /// registers itself.
        /// </summary>
        IfcValveType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcValveTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }
        /// <summary>
        /// Creates a new record whose id is one above the current maximum, so it gets 42 when
        /// MaxIfcId returns 41. A GUID already present in the database throws instead of creating a
        /// second record with that GUID.
        /// </summary>
        public static IfcValveType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcValveTypeEnum> predefinedType_10)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
                throw new Exception("IfcValveType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcValveType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }
        /// <summary>
        /// Builds a record from its split STEP attributes. Index 0 is not read because the global
        /// id arrives already parsed; positions 1 to 9 map to owner history through predefined
        /// type. A missing position is handed '$', the STEP unset marker, so a list of 8 strings
        /// gives '$' for element type and predefined type. Each failure logs an error, substitutes
        /// a Null entry and clears status, but parsing continues and the record is still built, so
        /// the caller must check the returned flag.
        /// </summary>
        public static (bool, IfcBase) TryValveTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string dataToParse;
            bool status = true;
            dataToParse = (1 < data.Count)? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataToParse, out Entry<IfcId> ownerHistory_2))
            {
                status = false;
                Messages.Handle(Messages.Type.ERROR, "IfcValveType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataToParse);
                // The fallback keeps the constructor call valid with a Null entry that holds a
                // null id.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            };
            dataToParse = (2 < data.Count)? data[2] : "$";
            if (!ImportIO.TryFromIfcString(dataToParse, out Entry<IfcId> name_3))
            {
                status = false;
                Messages.Handle(Messages.Type.ERROR, "IfcValveType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataToParse);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            };
            dataToParse = (3 < data.Count)? data[3] : "$";
            if (!ImportIO.TryFromIfcString(dataToParse, out Entry<IfcId> description_4))
            {
                status = false;
                Messages.Handle(Messages.Type.ERROR, "IfcValveType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataToParse);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            };
            dataToParse = (4 < data.Count)? data[4] : "$";
            if (!ImportIO.TryFromIfcString(dataToParse, out Entry<IfcId> applicableOccurrence_5))
            {
                status = false;
                Messages.Handle(Messages.Type.ERROR, "IfcValveType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataToParse);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            };
            dataToParse = (5 < data.Count)? data[5] : "$";
            if (!ImportIO.TryFromIfcString(dataToParse, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                status = false;
                Messages.Handle(Messages.Type.ERROR, "IfcValveType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataToParse);
                // Collections fall back to the shared empty id collection rather than to a null
                // collection.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            };
            dataToParse = (6 < data.Count)? data[6] : "$";
            if (!ImportIO.TryFromIfcString(dataToParse, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                status = false;
                Messages.Handle(Messages.Type.ERROR, "IfcValveType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataToParse);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            };
            dataToParse = (7 < data.Count)? data[7] : "$";
            if (!ImportIO.TryFromIfcString(dataToParse, out Entry<IfcId> tag_8))
            {
                status = false;
                Messages.Handle(Messages.Type.ERROR, "IfcValveType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataToParse);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            };
            dataToParse = (8 < data.Count)? data[8] : "$";
            if (!ImportIO.TryFromIfcString(dataToParse, out Entry<IfcId> elementType_9))
            {
                status = false;
                Messages.Handle(Messages.Type.ERROR, "IfcValveType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataToParse);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            };
            dataToParse = (9 < data.Count)? data[9] : "$";
            if (!ImportIO.TryFromIfcString(dataToParse, out Entry<IfcValveTypeEnum> predefinedType_10))
            {
                status = false;
                Messages.Handle(Messages.Type.ERROR, "IfcValveType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcValveTypeEnum> from " + dataToParse);
                // The enum fallback pairs the Null state with the enum's NULL member.
                predefinedType_10 = new Entry<IfcValveTypeEnum>(DataEntry.Null, IfcValveTypeEnum.NULL);
            };
            // Uses the public constructor, so the record is registered in the database whether or
            // not every attribute parsed.
            return (status, new IfcValveType(database, id, globalId_1, ownerHistory_2 , name_3 , description_4 , applicableOccurrence_5 , hasPropertySets_6 , representationMaps_7 , tag_8 , elementType_9 , predefinedType_10));
        }

        /// <summary>
        /// Writes the attributes in positional order inside IFCVALVETYPE(...). Select-typed
        /// attributes go through SelectToIfcString with the database, while the GUID, owner
        /// history, collections and enum use ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCVALVETYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");";
        }
        /// <summary>
        /// Only inherited references are reported; PredefinedType is an enum and holds no id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Copies the record into another database, rewriting its own id and every reference
        /// through map while keeping GlobalId and PredefinedType unchanged. The public constructor
        /// registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            var elementType_9 = ElementType.IfcIdCopy(map);
            new IfcValveType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }
        /// <summary>
        /// Deep copy that reuses equivalent records in the target. Results land in map as source id
        /// to target id, so the early return makes repeated or re-entrant calls for the same record
        /// do nothing.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(this.IfcId)) return;
            //get spawned references (must exist)
            var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            //determine target guid
            var globalId_1 = (target.GetIfcIdForGuid(GlobalId) != null)? target.SpawnGuid() : GlobalId;
            // The hash is computed from the remapped target references, so it is comparable with
            // records already living in the target.
            var contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
            //find match
            var matchIds = target.ExistingIfcId(new IfcValveType(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash));
            if (matchIds != null)
            {
                // Candidates are tried in ascending id order and the first deep-equal one wins, so
                // if ids 7 and 12 both match, the copy maps to 7. Candidates that are returned but
                // differ deeply are skipped.
                foreach (var matchId in matchIds.OrderBy(x => x.Id))
                {
                    var match = (IfcValveType)target.GetObject(matchId);
                    if (DeepEquals(thisAddOns, match, targetAddOns, false))
                    {
                        map.Add(this.IfcId, matchId);
                        return;
                    }
                }
            }
            //no match found: spawn new object in target database
            var result = new IfcValveType(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash);
            result.AddToDatabase();
            // The mapping is recorded before add-ons are spawned, so any call that reaches this
            // record again stops at the early map check instead of spawning a second copy.
            map.Add(this.IfcId, result.IfcId);
            //spawn content of add on relations
            if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOnIds))
            {
                if (addOnIds != null)
                {
                    foreach (var addOn in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
                    }
                }
            }
        }
        /// <summary>
        /// Empty: this record contributes nothing when asked to spawn as an add-on of another
        /// object.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        /// <summary>
        /// Full equality requires the same GUID and owner history, then everything SameContent
        /// checks.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcValveType itemCasted)) return false;
            if (!GlobalId.Equals(itemCasted.GlobalId)) return false;
            if (!OwnerHistory.Equals(itemCasted.OwnerHistory)) return false;
            return SameContent(itemCasted);
        }
        /// <summary>
        /// Compares the hashed attributes one by one. HasPropertySets uses the set-style
        /// comparison, matching its set-style hashing in ComputeContentHash and DeepHash, while
        /// RepresentationMaps uses plain ContentEquals.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcValveType itemCasted)) return false;
            if (!Name.Equals(itemCasted.Name)) return false;
            if (!Description.Equals(itemCasted.Description)) return false;
            if (!ApplicableOccurrence.Equals(itemCasted.ApplicableOccurrence)) return false;
            if (!HasPropertySets.ContentEqualsExpressSet(itemCasted.HasPropertySets)) return false;
            if (!RepresentationMaps.ContentEquals(itemCasted.RepresentationMaps)) return false;
            if (!Tag.Equals(itemCasted.Tag)) return false;
            if (!ElementType.Equals(itemCasted.ElementType)) return false;
            if (!PredefinedType.Equals(itemCasted.PredefinedType)) return false;
            return true;
        }
        /// <summary>
        /// Hashes the content attributes in declaration order, leaving out GlobalId and
        /// OwnerHistory, so two records that differ only there share a hash and are told apart by
        /// SameData. The enum entry adds its state byte and, only when it holds a value, the enum
        /// byte, so an unset entry contributes one byte and a set one contributes two.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcValveTypeEnum> predefinedType_10)
        {
            var result = new Crc32();
            result.Add(name_3);
            result.Add(description_4);
            result.Add(applicableOccurrence_5);
            result.AddExpressSet(hasPropertySets_6);
            result.Add(representationMaps_7);
            result.Add(tag_8);
            result.Add(elementType_9);
            result.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
            {
                result.Add((byte)predefinedType_10.Value);
            }
            return result.Inverse;
        }
        /// <summary>
        /// Reports no objects that this record is attached to as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Hashes references through the records they point to rather than through their ids, so
        /// equal structures in different databases can hash alike. The record's own add-ons from
        /// addOns are folded in last as a set; callAsAddOn is not read here.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ApplicableOccurrence, addOns);
            hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            hash.AddDeepHash(Database, RepresentationMaps, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            hash.AddDeepHash(Database, ElementType, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                hash.Add((byte)PredefinedType.Value);
            }
            // A missing add-on map or a missing entry for this id yields null, which is passed on
            // unchanged.
            List<IfcId> ownAddOns = (addOns != null && addOns.TryGetValue(this.IfcId, out var list)) ? list : null;
            hash.Add(Database.DeepHashExpressSet(ownAddOns, addOns, true));
            return hash.Inverse;
        }
        /// <summary>
        /// Mirrors DeepHash field for field. References are resolved in each object's own database,
        /// PredefinedType is compared directly, and the two objects' own add-on lists must match as
        /// sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcValveType itemCasted)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, itemCasted.Database, itemCasted.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, itemCasted.Database, itemCasted.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, itemCasted.Database, itemCasted.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, itemCasted.Database, itemCasted.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, itemCasted.Database, itemCasted.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, itemCasted.Database, itemCasted.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, itemCasted.Database, itemCasted.ElementType, itemAddOns)) return false;
            if (!PredefinedType.Equals(itemCasted.PredefinedType)) return false;
            List<IfcId> thisOwnAddOns = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisList)) ? thisList : null;
            List<IfcId> itemOwnAddOns = (itemAddOns != null && itemAddOns.TryGetValue(itemCasted.IfcId, out var itemList)) ? itemList : null;
            if (!Database.DeepEqualsExpressSet(thisOwnAddOns, thisAddOns, itemCasted.Database, itemOwnAddOns, itemAddOns, true)) return false;
            return true;
        }
    }
}
