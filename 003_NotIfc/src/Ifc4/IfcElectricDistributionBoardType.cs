/*
 * Holds one IFC4 electric distribution board type record inside an IfcDatabase and covers its
 * whole lifecycle: parsing from STEP attribute strings, creating new instances under fresh ids,
 * writing a STEP line back out, copying into another database, and hashing and comparing. The
 * public constructor computes a content hash over every attribute except GlobalId and
 * OwnerHistory, then registers the object with AddToDatabase. The private constructor only stores
 * values, which lets SpawnDeepCopyTo build an unregistered probe for duplicate lookup. Deep copy
 * spawns referenced entities first, then reuses a deep-equal target entity or adds a new one,
 * recording each source-to-target id pair in the shared map.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcElectricDistributionBoardType : IfcFlowControllerType
    {

        /// <summary>
        /// The only attribute this class adds to the base type; it is an enum rather than a
        /// reference, so it is hashed and compared by value and passed unchanged when copying.
        /// </summary>
        public readonly Entry<IfcElectricDistributionBoardTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcElectricDistributionBoardType;
        }

        /// <summary>
        /// The hash covers the name through the predefined type only, so two entities that differ
        /// only in GlobalId or OwnerHistory get the same content hash; every instance built through
        /// this constructor is registered in the database.
        /// </summary>
        public IfcElectricDistributionBoardType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricDistributionBoardTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not register the object, so callers decide whether and
        /// when AddToDatabase runs.
        /// </summary>
        private IfcElectricDistributionBoardType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricDistributionBoardTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }
        public static IfcElectricDistributionBoardType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricDistributionBoardTypeEnum> predefinedType_10)
        {
            // A GlobalId may map to only one entity in a database, so a second Spawn with the same
            // guid throws instead of creating a duplicate.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcElectricDistributionBoardType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The new id is one past the current maximum, e.g. a database whose highest id is 41
            // gives this entity 42; the public constructor then registers it.
            return new IfcElectricDistributionBoardType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }
        /// <summary>
        /// data holds the STEP attribute strings in declaration order, with index 0 being the
        /// GlobalId, which the caller has already parsed into globalId_1, so parsing starts at
        /// index 1. A failed attribute is logged, replaced by a null entry, and parsing continues,
        /// so an entity is always built and registered, and Success is false if any attribute
        /// failed.
        /// </summary>
        public static (bool Success, IfcBase Entity) TryElectricDistributionBoardTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var success = true;
            // A record shorter than the schema is read as if the missing trailing attributes were
            // "$", the STEP token for an unset value, e.g. a list of 5 strings leaves indices 5
            // through 9 as "$".
            var item = 1 < data.Count ? data[1] : "$";
            if (!item.TryFromIfcString(out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcElectricDistributionBoardType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + item);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            item = 2 < data.Count ? data[2] : "$";
            if (!item.TryFromIfcString(out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcElectricDistributionBoardType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + item);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            item = 3 < data.Count ? data[3] : "$";
            if (!item.TryFromIfcString(out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcElectricDistributionBoardType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + item);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            item = 4 < data.Count ? data[4] : "$";
            if (!item.TryFromIfcString(out Entry<IfcId> applicableOccurrence_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcElectricDistributionBoardType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + item);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            item = 5 < data.Count ? data[5] : "$";
            if (!item.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcElectricDistributionBoardType)} {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item);
                // For list attributes the fallback is a null entry holding an empty collection
                // rather than a null id, so later code that walks the list sees no elements.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            item = 6 < data.Count ? data[6] : "$";
            if (!item.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcElectricDistributionBoardType)} {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            item = 7 < data.Count ? data[7] : "$";
            if (!item.TryFromIfcString(out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcElectricDistributionBoardType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + item);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            item = 8 < data.Count ? data[8] : "$";
            if (!item.TryFromIfcString(out Entry<IfcId> elementType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcElectricDistributionBoardType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + item);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            item = 9 < data.Count ? data[9] : "$";
            if (!item.TryFromIfcString(out Entry<IfcElectricDistributionBoardTypeEnum> predefinedType_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcElectricDistributionBoardType)} {id.ToIfcString()} : Cannot parse Entry<Ifc4.IfcElectricDistributionBoardTypeEnum> from " + item);
                // The enum fallback pairs DataEntry.Null with the NULL member; hashing and output
                // then treat it as unset.
                predefinedType_10 = new Entry<IfcElectricDistributionBoardTypeEnum>(DataEntry.Null, IfcElectricDistributionBoardTypeEnum.NULL);
            }
            // The public constructor is used here, so the entity is added to the database even
            // when success is false.
            return (success, new IfcElectricDistributionBoardType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        public override string ToString()
        {
            // Attributes are written in the same order that
            // TryElectricDistributionBoardTypeFromIfcString reads them, so its output can be
            // parsed back; the entries that may hold select values are written through
            // SelectToIfcString with the owning database.
            return this.IfcId.ToIfcString() + "= "
                + "IFCELECTRICDISTRIBUTIONBOARDTYPE(" +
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
        /// PredefinedType holds no reference, so the referenced ids are exactly those the base type
        /// reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
            {
                yield return id;
            }
        }

        /// <summary>
        /// Translates this entity's id and every id-bearing attribute through map, keeps GlobalId
        /// and PredefinedType as they are, and builds the copy with the public constructor, which
        /// recomputes the hash and registers it in other; the new object is not returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var ifcId = this.IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            var elementType_9 = ElementType.IfcIdCopy(map);

            new IfcElectricDistributionBoardType(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // map doubles as the visited set: an entity already copied is skipped, which also
            // stops repeated work when several entities reference it.
            if (!map.ContainsKey(this.IfcId))
            {
                // Referenced entities are spawned into target before this one, so their target ids
                // are known when the copy and its hash are built.
                var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // Keeps the source guid unless target already uses it, in which case a fresh guid
                // is generated.
                var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                var hash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
                // The probe has no database and a null id and is never registered; it is only used
                // to ask target for entities whose content matches.
                var existingDuplicates = target.ExistingIfcId(new IfcElectricDistributionBoardType(null, NotIfc.IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, hash));
                if (existingDuplicates != null)
                {
                    // Candidates are tried in ascending id order, so when several target entities
                    // deep-equal this one, the lowest id is always chosen.
                    foreach (var id in existingDuplicates.OrderBy(x => x.Id))
                    {
                        var obj = (IfcElectricDistributionBoardType)target.GetObject(id);
                        if (this.DeepEquals(thisAddOns, obj, targetAddOns, false))
                        {
                            // Reusing an equal entity means no new object is added; only the
                            // mapping is recorded.
                            map.Add(this.IfcId, id);
                            return;
                        }
                    }
                }
                // The already-computed hash is reused because the attribute values are the ones
                // the probe was hashed with.
                var spawn = new IfcElectricDistributionBoardType(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, hash);
                // The private constructor does not register, so this explicit call is what puts
                // the copy into target.
                spawn.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so add-ons that refer back
                // to this entity find its target id in map.
                map.Add(this.IfcId, spawn.IfcId);
                // Add-ons listed for this entity in the source are re-attached to the new copy
                // through spawn.IfcId as their hook; ids whose object lookup returns null are
                // skipped.
                if (thisAddOns.TryGetValue(this.IfcId, out var addOnIds) && addOnIds != null)
                {
                    foreach (var add in addOnIds.Select(id => this.Database.GetObject(id)).Where(x => x != null))
                    {
                        add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
                    }
                }
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            // This type does nothing when asked to spawn as an add-on, and AddOnTo below reports
            // no hosts for it.
            return;
        }

        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcElectricDistributionBoardType other)
                {
                    // Identity-level equality: GlobalId and OwnerHistory must match before the
                    // content attributes are compared at all.
                    if (GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
                    {
                        return SameContent(other);
                    }
                }
            }
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcElectricDistributionBoardType other)
                {
                    // These are the same attributes that ComputeContentHash covers.
                    // HasPropertySets uses the set variant of both comparison and hashing, while
                    // RepresentationMaps uses the plain variant; the two must stay paired so that
                    // equal content always yields equal hashes.
                    if (Name == other.Name && Description == other.Description && ApplicableOccurrence == other.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) && RepresentationMaps.ContentEquals(other.RepresentationMaps) && Tag == other.Tag && ElementType == other.ElementType && PredefinedType == other.PredefinedType)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricDistributionBoardTypeEnum> predefinedType_10)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            crc.Add(tag_8);
            crc.Add(elementType_9);
            // The entry's data kind is hashed first and the enum value only when Data is Value, so
            // every unset PredefinedType hashes the same regardless of the value it carries, e.g.
            // NULL and any other member behind DataEntry.Null give identical hashes.
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
            {
                crc.Add((byte)predefinedType_10.Value);
            }
            // The returned hash is the checksum's Inverse, the same finishing step DeepHash uses.
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            // Unlike ComputeContentHash, each referenced entity contributes its own deep hash
            // through Database rather than its id, so equal structures in different databases can
            // hash alike.
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc.AddDeepHash(Database, RepresentationMaps, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.AddDeepHash(Database, ElementType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                crc.Add((byte)PredefinedType.Value);
            }

            // The entity's own add-ons are looked up by id and folded in as a set with the add-on
            // flag set to true; a missing or null addOns map contributes the hash of a null set.
            var selfAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var at) ? at : null;
            crc.Add(Database.DeepHashExpressSet(selfAddOns, addOns, true));

            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcElectricDistributionBoardType other))
            {
                return false;
            }
            // Attributes are checked in the same order as DeepHash and the first mismatch returns
            // false, so the cheaper early fields can end the comparison before the deeper ones are
            // walked.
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
            // PredefinedType holds no reference, so plain equality of the entry suffices here.
            if (PredefinedType != other.PredefinedType)
            {
                return false;
            }
            // Each side's add-ons are taken from its own map by its own id, then compared as sets
            // across the two databases with the add-on flag set to true.
            var selfAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var at) ? at : null;
            var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var oat) ? oat : null;
            if (!Database.DeepEqualsExpressSet(selfAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true))
            {
                return false;
            }

            return true;
        }
    }
}
