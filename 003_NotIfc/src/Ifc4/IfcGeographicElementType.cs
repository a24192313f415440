/*
 * Holds one geographic element type entity with its nine attributes after the guid and an optional
 * predefined type, and keeps it in an IfcDatabase. Entities enter the database in three ways:
 * Spawn, which rejects a guid already present; the text parser; and AddCopyTo or SpawnDeepCopyTo,
 * which move an entity into another database. A content hash over every attribute except GlobalId
 * and OwnerHistory serves with ExistingIfcId to find candidate duplicates. SameContent, DeepHash
 * and DeepEquals then decide real equality, shallowly by ids or deeply by following referenced
 * entities and their add-ons.
 */
namespace NotIfc.Ifc4
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Obtevia;
    using System.Linq;
    // IfcGeographicElementType = SUBTYPE OF (IfcElementType);
    // PredefinedType : OPTIONAL IfcGeographicElementTypeEnum;
    public sealed class IfcGeographicElementType : IfcElementType
    {
        /// <summary>
        /// Enum entry with no ids in it, so copy paths pass it on unchanged and no remapping is
        /// needed.
        /// </summary>
        public readonly Entry<IfcGeographicElementTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcGeographicElementType;
        }

        /// <summary>
        /// Computes the content hash from everything except the guid and owner history before
        /// delegating, so entities that differ only in those two share a hash.
        /// </summary>
        public IfcGeographicElementType(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcGeographicElementTypeEnum> predefinedType_10
            )
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))

        {
            // Runs after the base and field assignments, so the entity is fully set when it is
            // registered; every public construction therefore lands in the database.
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the instance. It serves for lookup probes built with a null database
        /// and for SpawnDeepCopyTo, which calls AddToDatabase itself once it decides a new entity
        /// is needed.
        /// </summary>
        private IfcGeographicElementType(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcGeographicElementTypeEnum> predefinedType_10,
            uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)

        {
            PredefinedType = predefinedType_10;
        }
        /// <summary>
        /// Creates a new IfcGeographicElementType entity in the database with the data.
        /// Throws when the database already contains the guid.
        /// </summary>
        public static IfcGeographicElementType Spawn(
            IfcDatabase db,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcGeographicElementTypeEnum> predefinedType_10)

        {
            // Check for equal guid, to support map GUID between two IfcBase instances.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new System.Exception("IfcGeographicElementType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current maximum, for example 42 when MaxIfcId returns 41,
            // and the public constructor adds the entity to db.
            return new IfcGeographicElementType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);

        }

        /// <summary>
        /// Reads attributes from data by position, starting at index 1 because the guid arrives
        /// already parsed. A bad attribute is logged and replaced by a Null entry, so an entity is
        /// always built and registered, and the flag tells the caller whether anything was
        /// substituted.
        /// </summary>
        public static (bool, IfcBase) TryGeographicElementTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Stays true only if all nine attributes after the guid parse.
            bool allValuesValid = true;

            // ownerHistory_2
            string ownerHistory_2String = 1 < data.Count ? data[1] : "$";
            // Positions past the end of data read as "$", the unset marker; with data.Count of 5,
            // attributes at indices 5 to 9 are all read that way.
            if (!ImportIO.TryFromIfcString(ownerHistory_2String, out Entry<IfcId> ownerHistory_2))
            {
                allValuesValid = false;
                Messages.Handle(Messages.Type.Error, "IfcGeographicElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ownerHistory_2String);
                // Marks the attribute as Null with a null id, so later code sees an unset
                // attribute rather than a half-parsed one.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // Use failsafe value.
            }

            // name_3
            string name_3String = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(name_3String, out Entry<IfcId> name_3))
            {
                allValuesValid = false;
                Messages.Handle(Messages.Type.Error, "IfcGeographicElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + name_3String);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // Use failsafe value.
            }

            // description_4
            string description_4String = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(description_4String, out Entry<IfcId> description_4))
            {
                allValuesValid = false;
                Messages.Handle(Messages.Type.Error, "IfcGeographicElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + description_4String);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // Use failsafe value.
            }

            // applicableOccurrence_5
            string applicableOccurrence_5String = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(applicableOccurrence_5String, out Entry<IfcId> applicableOccurrence_5))
            {
                allValuesValid = false;
                Messages.Handle(Messages.Type.Error, "IfcGeographicElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + applicableOccurrence_5String);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // Use failsafe value.
            }

            // hasPropertySets_6
            string hasPropertySets_6String = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(hasPropertySets_6String, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                allValuesValid = false;
                Messages.Handle(Messages.Type.Error, "IfcGeographicElementType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + hasPropertySets_6String);
                // List attributes fall back to a Null entry whose value is the shared empty id
                // collection.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); // Use failsafe value.
            }

            // representationMaps_7
            string representationMaps_7String = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(representationMaps_7String, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                allValuesValid = false;
                Messages.Handle(Messages.Type.Error, "IfcGeographicElementType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + representationMaps_7String);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); // Use failsafe value.
            }

            // tag_8
            string tag_8String = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(tag_8String, out Entry<IfcId> tag_8))
            {
                allValuesValid = false;
                Messages.Handle(Messages.Type.Error, "IfcGeographicElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tag_8String);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // Use failsafe value.
            }

            // elementType_9
            string elementType_9String = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(elementType_9String, out Entry<IfcId> elementType_9))
            {
                allValuesValid = false;
                Messages.Handle(Messages.Type.Error, "IfcGeographicElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + elementType_9String);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // Use failsafe value.
            }

            // predefinedType_10
            string predefinedType_10String = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(predefinedType_10String, out Entry<IfcGeographicElementTypeEnum> predefinedType_10))
            {
                allValuesValid = false;
                Messages.Handle(Messages.Type.Error, "IfcGeographicElementType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcGeographicElementTypeEnum> from " + predefinedType_10String);
                // The enum fallback uses the NULL member under a Null entry.
                predefinedType_10 = new Entry<IfcGeographicElementTypeEnum>(DataEntry.Null, IfcGeographicElementTypeEnum.NULL); // Use failsafe value.
            }

            // The entity is returned even when the flag is false, and it is already in the
            // database because the public constructor registered it.
            return (allValuesValid, new IfcGeographicElementType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));

        }


        /// <summary>
        /// Writes the entity as one line in the order the parser reads. Select-typed attributes
        /// need Database to write their value, while plain ids, lists and the enum write
        /// themselves.
        /// </summary>
        public override string ToString()
        {
            return this.IfcId.ToIfcString() + "= IFCGEOGRAPHICELEMENTTYPE(" +
                GlobalId.ToIfcString() + "," +
              OwnerHistory.ToIfcString() + "," +
              Name.SelectToIfcString(Database) + "," +
              Description.SelectToIfcString(Database) + "," +
              ApplicableOccurrence.SelectToIfcString(Database) + "," +
              HasPropertySets.ToIfcString() + "," +
              RepresentationMaps.ToIfcString() + "," +
              Tag.SelectToIfcString(Database) + "," +
              ElementType.SelectToIfcString(Database) + "," +
              PredefinedType.ToIfcString() + ");";
        }

        /// <summary>
        /// Adds no ids to the base list, since the only extra attribute is an enum.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Rebuilds this entity in other with every id attribute rewritten through map, keeping
        /// GlobalId and PredefinedType as they are; the public constructor registers the copy, so
        /// the result is discarded.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId thisId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
            _ = new IfcGeographicElementType(other, thisId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }


        /// <summary>
        /// Copies this entity into target unless it is already mapped, reusing a deep-equal entity
        /// there when one exists and otherwise creating a new one and then copying the add-ons
        /// hooked onto it.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An entity reached through several references is handled only once, since the first
            // visit records it in map.
            if (!map.ContainsKey(this.IfcId))
            {
                // Referenced entities are spawned first so their target ids exist before the hash
                // and candidate lookup use them.
                Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                // Keeps the source guid unless target already holds it, in which case a fresh guid
                // is generated so the copy does not collide.
                QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;

                // Hashed over the remapped target ids, so it matches hashes of entities already in
                // target.
                uint contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);

                // Lookup probe with a null database and IfcId.Null, built through the private
                // constructor so it is never registered.
                IEnumerable<IfcId> existingIfcIds = target.ExistingIfcId(new IfcGeographicElementType(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash));
                if (existingIfcIds != null)
                {
                    // Candidates are tried in ascending id order, so the lowest-id deep match is
                    // chosen and repeated runs pick the same one.
                    foreach (var existingIfcId in existingIfcIds.OrderBy(x => x.Id))
                    {
                        IfcGeographicElementType ifcGeographicElementType = (IfcGeographicElementType)target.GetObject(existingIfcId);
                        // Hash candidates can still differ, so referenced entities and add-ons are
                        // compared in full before reuse.
                        if (DeepEquals(thisAddOns, ifcGeographicElementType, targetAddOns, false))
                        {
                            map.Add(this.IfcId, existingIfcId);
                            return;
                        }
                    }
                }
                IfcGeographicElementType instance = new IfcGeographicElementType(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash);
                // Required because the private constructor does not register.
                instance.AddToDatabase();
                // Recorded before add-ons are copied, so any route back to this entity during
                // their copy finds it mapped and stops.
                map.Add(this.IfcId, instance.IfcId);

                // Add-ons are copied only for a newly created entity; the reuse path returned
                // earlier. Ids whose object is missing in Database are skipped.
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOn))
                {
                    if (addOn != null)
                    {
                        foreach (IfcBase item in addOn.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, instance.IfcId);
                        }
                    }
                }

            }
        }


        /// <summary>
        /// Has nothing to do when reached as an add-on, so map and target stay unchanged.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns,
            IfcId hookId)
        {
        }


        /// <summary>
        /// Equal only when guid and owner history match and SameContent holds; any other type or
        /// null gives false.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcGeographicElementType ifcGeographicElementType)
                {
                    if (GlobalId == ifcGeographicElementType.GlobalId &&
                        OwnerHistory == ifcGeographicElementType.OwnerHistory)

                    {
                        return SameContent(ifcGeographicElementType);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compares ids, not referenced entities. HasPropertySets uses the set comparison while
        /// RepresentationMaps uses ContentEquals, matching how ComputeContentHash adds each.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcGeographicElementType ifcGeographicElementType)
                {
                    if (Name == ifcGeographicElementType.Name &&
                        Description == ifcGeographicElementType.Description &&
                        ApplicableOccurrence == ifcGeographicElementType.ApplicableOccurrence &&
                        HasPropertySets.ContentEqualsExpressSet(ifcGeographicElementType.HasPropertySets) &&
                        RepresentationMaps.ContentEquals(ifcGeographicElementType.RepresentationMaps) &&
                        Tag == ifcGeographicElementType.Tag &&
                        ElementType == ifcGeographicElementType.ElementType)
                        return PredefinedType == ifcGeographicElementType.PredefinedType;
                }
            }
            return false;
        }

        /// <summary>
        /// Covers exactly the attributes SameContent compares, so entities that SameContent calls
        /// equal hash alike.
        /// </summary>
        static private uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcGeographicElementTypeEnum> predefinedType_10)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(applicableOccurrence_5);
            crc32.AddExpressSet(hasPropertySets_6);
            crc32.Add(representationMaps_7);
            crc32.Add(tag_8);
            crc32.Add(elementType_9);
            // The entry state is always hashed and the enum value only when set; two entries both
            // marked Null with different stored values therefore hash the same.
            crc32.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
                crc32.Add((byte)predefinedType_10.Value);
            return crc32.Inverse;
        }


        /// <summary>
        /// Hooks onto no other entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return System.Array.Empty<IfcId>();
        }


        /// <summary>
        /// Like ComputeContentHash but follows referenced entities through Database, then mixes in
        /// the deep hash of this entity's add-ons from addOns.
        /// </summary>
        public override uint DeepHash(
            Dictionary<IfcId, List<IfcId>> addOns
            , bool callAsAddOn
)

        {
            Crc32 crc32 = new Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            crc32.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc32.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc32.AddDeepHash(Database, RepresentationMaps, addOns);
            crc32.AddDeepHash(Database, Tag, addOns);
            crc32.AddDeepHash(Database, ElementType, addOns);
            crc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc32.Add((byte)PredefinedType.Value);
            // An entity with no entry in addOns, or a null addOns, contributes a null add-on list.
            List<IfcId> addOn = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOn) ? thisAddOn : null;
            crc32.Add(Database.DeepHashExpressSet(addOn, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Checks attribute by attribute and returns false at the first difference, following ids
        /// into both databases, then compares the two add-on lists. GlobalId and OwnerHistory are
        /// not compared.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns
            , IIfcBase item
            , Dictionary<IfcId, List<IfcId>> itemAddOns
            , bool callAsAddOn
)
        {
            if (item == null)
                return false;
            if (!(item is IfcGeographicElementType))
                return false;
            IfcGeographicElementType other = (IfcGeographicElementType)item;
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
                return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
                return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
                return false;
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
                return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
                return false;
            // Compared directly because the enum holds no ids to follow.
            if (PredefinedType != other.PredefinedType)
                return false;
            List<IfcId> thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOnTemp) ? thisAddOnTemp : null;
            List<IfcId> itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemAddOnTemp) ? itemAddOnTemp : null;
            // Add-ons are compared last, as a set, each looked up under its own entity's id.
            return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, other.Database, itemAddOn, itemAddOns, true);
        }

    }
}
