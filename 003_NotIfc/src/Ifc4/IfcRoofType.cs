/*
 * Represents one roof type record in an IfcDatabase and handles its life there. It creates new
 * instances, parses them from a row of attribute strings, writes them back as a single text line,
 * and copies them into another database. Two hashes support lookup: a shallow content hash
 * computed from the attribute values at construction, and DeepHash, which follows references into
 * the database. Equality follows the same split, with SameContent working on shallow values and
 * DeepEquals comparing across databases. Copying either translates ids through a ready map
 * (AddCopyTo) or spawns dependencies first and reuses a matching target object when one exists
 * (SpawnDeepCopyTo).
 */
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcRoofType : IfcBuildingElementType
    {
        /// <summary>
        /// Enum attribute specific to this type. It holds no IfcId, so both copy paths pass it
        /// through unchanged, and it is compared and hashed by value.
        /// </summary>
        public readonly Entry<Ifc4.IfcRoofTypeEnum> PredefinedType;

        override public IfcClassId ClassId() { return IfcClassId.IfcRoofType; }

        /// <summary>
        /// Public constructor for new and parsed objects. It derives the content hash from the
        /// attributes and lets the private constructor assign the fields. Only then does it
        /// register the object, so the database never receives a half-built instance.
        /// </summary>
        public IfcRoofType(
            IfcDatabase database,
            IfcId id,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<Ifc4.IfcRoofTypeEnum> predefinedType_10
            ) : this(
                database, id,
                globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,
                ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not call AddToDatabase. SpawnDeepCopyTo relies on
        /// both: it builds an unregistered probe with a null database, and it reuses one computed
        /// hash for the probe and for the real copy.
        /// </summary>
        private IfcRoofType(
            IfcDatabase database,
            IfcId id,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<Ifc4.IfcRoofTypeEnum> predefinedType_10,
            uint contentHash
        ) : base(
            database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates a new object with the next free id; the public constructor registers it. A guid
        /// already present in db raises an exception rather than producing a second object with
        /// that guid. Example: if MaxIfcId returns 41, the roof type gets id 42.
        /// </summary>
        public static IfcRoofType Spawn(IfcDatabase db,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<Ifc4.IfcRoofTypeEnum> predefinedType_10
        ) {
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
                throw new System.Exception("IfcRoofType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcRoofType(
                db, new IfcId(db.MaxIfcId() + 1),
                globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10
            );
        }

        /// <summary>
        /// Parses the attribute strings of one record. data[0] is never read, since the global id
        /// arrives separately as globalId_1. Each later index maps to one attribute in declaration
        /// order, and positions past the end of the list are read as "$", the STEP unset marker.
        /// For example, with data.Count == 6, indices 6 to 9 all become "$". A parse failure does
        /// not stop parsing: the error is reported, a Null entry is substituted and success becomes
        /// false.
        /// </summary>
        public static (bool, IfcBase) TryRoofTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            bool success = true;
            string s;
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRoofType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRoofType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRoofType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRoofType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRoofType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // Collection attributes fall back to an empty collection, so the value is not a
                // null reference even when the entry is marked Null.
                hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRoofType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRoofType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRoofType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Ifc4.IfcRoofTypeEnum> predefinedType_10))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRoofType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcRoofTypeEnum> from " + s);
                predefinedType_10 = new Entry<Ifc4.IfcRoofTypeEnum>(DataEntry.Null, IfcRoofTypeEnum.NULL);
            }
            // The object is constructed and registered even when success is false, so the caller
            // receives a record with Null entries together with the flag.
            return (
                success,
                new IfcRoofType(
                    database, id,
                    globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10
                )
            );
        }

        /// <summary>
        /// Writes the attributes in the same order that TryRoofTypeFromIfcString reads them, with
        /// GlobalId first. Attributes written through SelectToIfcString also receive Database,
        /// while the plain id, collection and enum attributes are written from their own values.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId)
                + "= IFCROOFTYPE("
                + global::ImportIO.ToIfcString(GlobalId) + ","
                + ImportIO.ToIfcString(OwnerHistory) + ","
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(Description, Database) + ","
                + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
                + ImportIO.ToIfcString(HasPropertySets) + ","
                + ImportIO.ToIfcString(RepresentationMaps) + ","
                + ImportIO.SelectToIfcString(Tag, Database) + ","
                + ImportIO.SelectToIfcString(ElementType, Database) + ","
                + ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// Passes through the ids from the base chain unchanged. PredefinedType is an enum and
        /// contributes no references.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId id in base.ReferencedIfcIds())
            {
                yield return id;
            }
        }

        /// <summary>
        /// Copies this object into other using ids already chosen in map. Every id attribute is
        /// translated through map, while GlobalId and PredefinedType are copied as they are. The
        /// public constructor recomputes the content hash from the translated ids and registers the
        /// copy.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId copyId = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
            new IfcRoofType(other, copyId,
                GlobalId,
                ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9,
                PredefinedType
            );
        }

        /// <summary>
        /// Copies this object into target on demand. map doubles as the visited set: if the id is
        /// already present, the object was copied or matched earlier and nothing is done.
        /// Referenced objects are spawned first, so every entry passed to the constructor already
        /// holds target ids.
        /// </summary>
        public override void SpawnDeepCopyTo(
            System.Collections.Generic.Dictionary<IfcId, IfcId> map,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
            IfcDatabase target,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns
        )
        {
            if (!map.ContainsKey(IfcId))
            {
                Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> classificationRef_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // The source guid is kept unless target already uses it; in that case a fresh guid
                // is spawned instead of duplicating one.
                Obtevia.QGuid guid = target.GetIfcIdForGuid(GlobalId) != null
                    ? target.SpawnGuid()
                    : GlobalId;
                // Computed from target-side ids, so it is comparable with the content hashes of
                // objects already in target.
                uint contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, classificationRef_9, PredefinedType);
                // The probe is built with the private constructor and a null database, so it is
                // never registered. It exists only so that ExistingIfcId can find candidates in
                // target.
                var sameContents = target.ExistingIfcId(
                    new IfcRoofType(
                        null, IfcId.Null,
                        guid, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, classificationRef_9, PredefinedType,
                        contentHash
                    )
                );
                if (sameContents != null)
                {
                    // Candidates are tried in ascending id order, so the same match is chosen on
                    // every run. A candidate found by content is confirmed with DeepEquals before
                    // the source id is mapped to it and the method returns without creating
                    // anything.
                    foreach (IfcId possibleCopyId in sameContents.OrderBy(x => x.Id))
                    {
                        IfcRoofType possibleCopy = (IfcRoofType)target.GetObject(possibleCopyId);
                        if (DeepEquals(thisAddOns, possibleCopy, targetAddOns, false))
                        {
                            map.Add(IfcId, possibleCopyId);
                            return;
                        }
                    }
                }
                // No equivalent exists, so a new object takes the next free id. Because the
                // private constructor is used, registration happens explicitly on the next line.
                IfcRoofType modified = new IfcRoofType(target, new IfcId(target.MaxIfcId() + 1),
                    guid,
                    ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, classificationRef_9, PredefinedType,
                    contentHash
                );
                modified.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so map already holds this
                // object while they run.
                map.Add(IfcId, modified.IfcId);
                // Objects attached to this one in the source are spawned with the new id as their
                // hook. Ids for which Database.GetObject returns null are skipped by the filter.
                if (thisAddOns.TryGetValue(IfcId, out System.Collections.Generic.List<IfcId> addOns) && addOns != null)
                {
                    foreach (IfcBase child in addOns
                        .Select(id => Database.GetObject(id))
                        .Where(x => x != null)
                    )
                    {
                        child.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, modified.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing for this type, which is consistent with AddOnTo reporting no hook ids.
        /// </summary>
        public override void SpawnAddOnTo(
            System.Collections.Generic.Dictionary<IfcId, IfcId> map,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
            IfcDatabase target,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns,
            IfcId hookId
        ) { }

        /// <summary>
        /// Full equality: GlobalId and OwnerHistory must match, plus everything SameContent checks.
        /// Returns false for null or for any other type.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (!(item is null) && item is IfcRoofType other)
            {
                return (
                    GlobalId == other.GlobalId &&
                    OwnerHistory == other.OwnerHistory
                    && SameContent(other)
                );
            }
            return false;
        }

        /// <summary>
        /// Compares only the content attributes, the same set that ComputeContentHash covers.
        /// Objects that differ only in guid or owner history therefore count as equal.
        /// HasPropertySets uses the set comparison while RepresentationMaps uses the plain one, the
        /// same split used in hashing and in DeepEquals.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (!(item is null) && item is IfcRoofType other)
            {
                return (
                    Name == other.Name &&
                    Description == other.Description &&
                    ApplicableOccurrence == other.ApplicableOccurrence &&
                    HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) &&
                    RepresentationMaps.ContentEquals(other.RepresentationMaps) &&
                    Tag == other.Tag &&
                    ElementType == other.ElementType &&
                    PredefinedType == other.PredefinedType);
            }
            return false;
        }

        /// <summary>
        /// Shallow CRC over the content attributes, leaving out GlobalId and OwnerHistory just as
        /// SameContent does, so equal content gives an equal hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<Ifc4.IfcRoofTypeEnum> predefinedType_10)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            crc.Add(tag_8);
            crc.Add(elementType_9);
            // The presence tag is hashed first and the enum value only when present. Two Null
            // entries therefore hash alike whatever value they carry, and an unset type adds just
            // the tag byte.
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }

        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hash that follows references: each id attribute is hashed by the content of the object
        /// it points to in Database, so copies with different ids in different databases can hash
        /// alike. The add-ons attached to this object are looked up by IfcId in addOns and folded
        /// in as a set. A null dictionary or a missing key yields a null list.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc.AddDeepHash(Database, RepresentationMaps, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.AddDeepHash(Database, ElementType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            System.Collections.Generic.List<IfcId> hasObjectPlacementAddOns = addOns != null && addOns.TryGetValue(IfcId, out hasObjectPlacementAddOns) ? hasObjectPlacementAddOns : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, hasObjectPlacementAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Cross-database counterpart of DeepHash: it compares the same attributes in the same
        /// order and returns at the first difference. GlobalId and OwnerHistory are not compared,
        /// which lets SpawnDeepCopyTo match target objects that carry a different guid. The last
        /// step compares the add-on lists of both objects as sets, each looked up in its own
        /// dictionary.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
            {
                return false;
            }
            if (!(item is IfcRoofType other))
            {
                return false;
            }
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
            {
                return false;
            }
            if (PredefinedType != other.PredefinedType)
            {
                return false;
            }
            System.Collections.Generic.List<IfcId> hasContextAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out hasContextAddOns) ? hasContextAddOns : null;
            System.Collections.Generic.List<IfcId> otherHasContextAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out otherHasContextAddOns) ? otherHasContextAddOns : null;
            return Database.DeepEqualsExpressSet(hasContextAddOns, thisAddOns, other.Database, otherHasContextAddOns, itemAddOns, true);
        }
    }
}
