/*
 * Represents one curtain wall type record held in an IfcDatabase, and moves it between text,
 * database and other databases. Records are built through Spawn (new id and guid check), through
 * TryCurtainWallTypeFromIfcString (parsing text fields), through AddCopyTo (id remapping), or
 * through SpawnDeepCopyTo (recursive copy that reuses equal objects). A content hash over every
 * attribute except GlobalId and OwnerHistory is computed once at construction and is what the
 * target database searches by when copying. DeepHash and DeepEquals follow references and declared
 * add-ons across databases, so they agree on which objects count as the same content.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcCurtainWallType : IfcBuildingElementType
    {
        /// <summary>
        /// Nullable enum attribute; it is the only attribute this type adds to the base, and it
        /// holds a value rather than a reference.
        /// </summary>
        public readonly Entry<IfcCurtainWallTypeEnum> PredefinedType;
        public override IfcClassId ClassId() => IfcClassId.IfcCurtainWallType;
        /// <summary>
        /// Computes the content hash from the content attributes and then registers the object in
        /// database, so every object made through this constructor is added to that database.
        /// </summary>
        public IfcCurtainWallType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCurtainWallTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Takes a precomputed hash and does not register the object; SpawnDeepCopyTo uses it for a
        /// lookup probe with a null database and for a copy it registers itself.
        /// </summary>
        private IfcCurtainWallType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCurtainWallTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }
        /// <summary>
        /// Creates a new record with the next free id, after making sure the guid is not already
        /// used in db.
        /// </summary>
        public static IfcCurtainWallType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCurtainWallTypeEnum> predefinedType_10)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcCurtainWallType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The id is one past the current maximum, so if MaxIfcId returns 41 the new object
            // gets 42.
            return new IfcCurtainWallType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }
        /// <summary>
        /// Parses fields 1 to 9 of data into attributes 2 to 10; field 0 is not read here because
        /// the guid arrives already parsed. A field that fails to parse logs an error, gets a null
        /// default and lets parsing go on, so every bad field is reported in one pass.
        /// </summary>
        public static (bool, IfcBase) TryCurtainWallTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            // A missing field counts as "$": with five fields, indices 5 to 9 are all read as "$".
            string input = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWallType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWallType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWallType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> applicableOccurrence_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWallType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWallType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + input);
                // A failed collection gets an empty collection instead of a null reference, so
                // later code can enumerate it.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            input = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWallType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + input);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            input = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> tag_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWallType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> elementType_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWallType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcCurtainWallTypeEnum> predefinedType_10))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWallType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcCurtainWallTypeEnum> from " + input);
                predefinedType_10 = new Entry<IfcCurtainWallTypeEnum>(DataEntry.Null, IfcCurtainWallTypeEnum.NULL);
            }
            // The public constructor registers the object in database even when success is false.
            return (success, new IfcCurtainWallType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }
        /// <summary>
        /// Writes the record as one text line in the same attribute order the parser reads;
        /// select-typed attributes are resolved through Database, while PredefinedType is written
        /// last.
        /// </summary>
        public override string ToString() => IfcId.ToIfcString() + "= IFCCURTAINWALLTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + OwnerHistory.ToIfcString() + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + PredefinedType.ToIfcString() + ");";
        /// <summary>
        /// Adds no ids beyond the base, since PredefinedType is an enum and not a reference.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId id in base.ReferencedIfcIds()) yield return id;
        }
        /// <summary>
        /// Copies into other by remapping this id and every reference through map. GlobalId and
        /// PredefinedType are kept as they are, and the public constructor registers the copy.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            var elementType_9 = ElementType.IfcIdCopy(map);
            var predefinedType_10 = PredefinedType;
            new IfcCurtainWallType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }
        /// <summary>
        /// Copies this object into target after first copying everything it references, reusing an
        /// existing deep-equal object in target when there is one. Then it copies its add-ons onto
        /// the result.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Already copied: returning here avoids duplicates and ends recursion through shared
            // references.
            if (map.ContainsKey(IfcId)) return;
            // Each reference is spawned into target before this object is built, so the copy holds
            // target ids.
            var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // Keeps the original guid unless target already uses it, in which case a fresh one is
            // taken.
            var globalId = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
            // Uses the same attributes as the constructor's hash, so the probe below hashes
            // exactly as a stored equal object would.
            uint newHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8,elementType_9, PredefinedType);
            // The probe has a null database and a null id, and goes through the private
            // constructor, so it is never registered; it only serves to look up candidates with
            // the same hash.
            var existingCandidates = target.ExistingIfcId(new IfcCurtainWallType(null, IfcId.Null, globalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, newHash));
            if (existingCandidates != null)
            {
                // Visiting candidates in id order makes the lowest-id match win when several are
                // equal.
                foreach (var candidate in existingCandidates.OrderBy(x => x.Id))
                {
                    var candidateObject = (IfcCurtainWallType)target.GetObject(candidate);
                    // Hash equality alone is not enough; a full deep comparison including add-ons
                    // confirms the match.
                    if (DeepEquals(thisAddOns, candidateObject, targetAddOns, false))
                    {
                        map.Add(IfcId, candidate);
                        return;
                    }
                }
            }
            // The private constructor reuses newHash, so the object must be registered explicitly
            // on the next line.
            var copy = new IfcCurtainWallType(target, new IfcId(target.MaxIfcId() + 1), globalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, newHash);
            copy.AddToDatabase();
            // Recording the mapping lets later references to this object resolve to the copy.
            map.Add(IfcId, copy.IfcId);
            if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
            {
                // Add-on ids that no longer resolve to an object are skipped.
                foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                {
                    addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                }
            }
        }
        /// <summary>
        /// Does nothing, matching AddOnTo returning no hooks: this type is never attached to
        /// another object as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }
        /// <summary>
        /// Equal data means equal content plus the same GlobalId and OwnerHistory.
        /// </summary>
        public override bool SameData(IIfcBase item) => item is IfcCurtainWallType obj && GlobalId == obj.GlobalId && OwnerHistory == obj.OwnerHistory && SameContent(obj);
        /// <summary>
        /// HasPropertySets uses the set comparison helper, while RepresentationMaps uses the plain
        /// one; the other attributes compare as entries.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item is IfcCurtainWallType obj && Name == obj.Name && Description == obj.Description && ApplicableOccurrence == obj.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(obj.HasPropertySets) && RepresentationMaps.ContentEquals(obj.RepresentationMaps) && Tag == obj.Tag && ElementType == obj.ElementType && PredefinedType == obj.PredefinedType;
        /// <summary>
        /// Runs a CRC32 over the content attributes only, so two objects that differ just in
        /// GlobalId or OwnerHistory get the same hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCurtainWallTypeEnum> predefinedType_10)
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
            ImportExtensions.Add(crc, representationMaps_7);
            ImportIO.Add(crc, tag_8);
            ImportIO.Add(crc, elementType_9);
            // The Data flag is hashed first and the enum value only when it is present, so a null
            // entry and one holding a value feed different bytes.
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }
        /// <summary>
        /// Declares no hook objects, so this type is never an add-on of another object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Like the content hash, but each reference is hashed through what it points to in
        /// Database, and declared add-ons are mixed in. Objects in different databases with
        /// structurally equal graphs then hash alike.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc.AddDeepHash(Database, RepresentationMaps, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.AddDeepHash(Database, ElementType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            // No add-on dictionary, or no entry for this id, means no declared add-ons are hashed.
            var declaredAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> dA) ? dA : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, declaredAddOns, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Compares attribute by attribute across the two databases and stops at the first
        /// difference; GlobalId and OwnerHistory are not compared. The add-ons of both objects are
        /// compared last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcCurtainWallType obj)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, obj.Database, obj.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, obj.Database, obj.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, obj.Database, obj.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, obj.Database, obj.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, obj.Database, obj.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, obj.Database, obj.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, obj.Database, obj.ElementType, itemAddOns)) return false;
            // The enum is compared directly, as it has no referenced object to follow.
            if (PredefinedType != obj.PredefinedType) return false;
            var outerAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> oA) ? oA : null;
            var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out List<IfcId> iA) ? iA : null;
            // Each side looks up its add-ons under its own id in its own dictionary, so objects
            // with different ids can still match.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, outerAddOns, thisAddOns, obj.Database, itemAddOn, itemAddOns, true);
        }
    }
}
