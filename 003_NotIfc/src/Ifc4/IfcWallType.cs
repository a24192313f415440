/*
 * Defines a wall-type record that lives in an IfcDatabase and can be parsed from positional text
 * fields, written back as text, copied into another database and compared or hashed by content.
 * The public constructor computes a content hash from eight attributes (GlobalId and OwnerHistory
 * are left out) and then calls AddToDatabase. The private constructor takes a precomputed hash and
 * does not register anything. SpawnDeepCopyTo copies referenced items first, looks for an
 * equivalent item already in the target, and creates a new one only when none matches.
 * ComputeContentHash, SameContent, DeepHash and DeepEquals all cover the same eight attributes, so
 * items that compare equal also hash equal.
 */
using System.Linq;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Adds the PredefinedType enum attribute to the attributes handled by IfcBuildingElementType.
    /// </summary>
    public sealed class IfcWallType : IfcBuildingElementType
    {
        /// <summary>
        /// Readonly and set only in the private constructor; it takes part in the content hash,
        /// SameContent, DeepHash and DeepEquals, but holds no ids, so copying passes it through
        /// unchanged.
        /// </summary>
        public readonly Entry<IfcWallTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcWallType; }

        /// <summary>
        /// The hash argument is built from the content attributes only, so two wall types that
        /// differ only in GlobalId or OwnerHistory get the same hash. Because of the this(...)
        /// chain, the private constructor body assigns PredefinedType before AddToDatabase runs, so
        /// the object is complete when it is registered.
        /// </summary>
        public IfcWallType(IfcDatabase database, IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcWallTypeEnum> predefinedType_10)
            : this(database, id,
            globalId_1,
            ownerHistory_2,
            name_3,
            description_4,
            applicableOccurrence_5,
            hasPropertySets_6,
            representationMaps_7,
            tag_8,
            elementType_9,
            predefinedType_10,
            ComputeContentHash(
            name_3,
            description_4,
            applicableOccurrence_5,
            hasPropertySets_6,
            representationMaps_7,
            tag_8,
            elementType_9,
            predefinedType_10)
            ) { AddToDatabase(); }
        /// <summary>
        /// Does not call AddToDatabase. SpawnDeepCopyTo relies on this to build an unregistered
        /// lookup probe, and to build its real copy with a hash it has already computed before
        /// registering that copy itself.
        /// </summary>
        private IfcWallType(IfcDatabase database, IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcWallTypeEnum> predefinedType_10,
            uint contentHash)
            : base(database, id,
            globalId_1,
            ownerHistory_2,
            name_3,
            description_4,
            applicableOccurrence_5,
            hasPropertySets_6,
            representationMaps_7,
            tag_8,
            elementType_9,
            contentHash
            ) { PredefinedType = predefinedType_10; }

        /// <summary>
        /// Gives the new item the next free id: if MaxIfcId() returns 41, the new IfcId is 42. It
        /// is registered through the public constructor.
        /// </summary>
        public static IfcWallType Spawn(IfcDatabase db,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcWallTypeEnum> predefinedType_10)
        {
            // Runs before any id is allocated, so a guid already in the database raises an
            // exception and nothing is created.
            if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcWallType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcWallType(db, new IfcId(db.MaxIfcId() + 1),
                globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                applicableOccurrence_5,
                hasPropertySets_6,
                representationMaps_7,
                tag_8,
                elementType_9,
                predefinedType_10);
        }

        /// <summary>
        /// Reads attributes by position: data[1] through data[9] map to OwnerHistory through
        /// PredefinedType. data[0] is not read here, because the guid arrives already parsed as
        /// globalId_1. Each failed field logs an error, clears ok and gets a null substitute, and
        /// parsing continues, so every bad field is reported in one pass. An object is returned,
        /// and registered through the public constructor, even when ok is false.
        /// </summary>
        public static (bool, IfcBase) TryWallTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool ok = true;
            // A missing trailing field counts as "$". With only five elements in data, indices 5
            // to 9 are all parsed from "$".
            var p = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> localOwnerHistory_2;
            if (!ImportIO.TryFromIfcString(p, out localOwnerHistory_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p); localOwnerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            p = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> localName_3;
            if (!ImportIO.TryFromIfcString(p, out localName_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p); localName_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            p = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> localDescription_4;
            if (!ImportIO.TryFromIfcString(p, out localDescription_4)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p); localDescription_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            p = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> localApplicableOccurrence_5;
            if (!ImportIO.TryFromIfcString(p, out localApplicableOccurrence_5)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p); localApplicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            p = 5 < data.Count ? data[5] : "$";
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> localHasPropertySets_6;
            // A collection that fails to parse falls back to an empty collection flagged Null, not
            // to a null id.
            if (!ImportIO.TryFromIfcString(p, out localHasPropertySets_6)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + p); localHasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            p = 6 < data.Count ? data[6] : "$";
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> localRepresentationMaps_7;
            if (!ImportIO.TryFromIfcString(p, out localRepresentationMaps_7)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + p); localRepresentationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            p = 7 < data.Count ? data[7] : "$";
            Entry<IfcId> localTag_8;
            if (!ImportIO.TryFromIfcString(p, out localTag_8)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p); localTag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            p = 8 < data.Count ? data[8] : "$";
            Entry<IfcId> localElementType_9;
            if (!ImportIO.TryFromIfcString(p, out localElementType_9)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p); localElementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            p = 9 < data.Count ? data[9] : "$";
            Entry<IfcWallTypeEnum> localPredefinedType_10;
            // A failed enum falls back to IfcWallTypeEnum.NULL with a Null flag.
            if (!ImportIO.TryFromIfcString(p, out localPredefinedType_10)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcWallTypeEnum> from " + p); localPredefinedType_10 = new Entry<IfcWallTypeEnum>(DataEntry.Null, IfcWallTypeEnum.NULL); }

            // The caller must check the bool; the object is built from whatever substitutes were
            // used.
            return (ok, new IfcWallType(database, id,
                globalId_1,
                localOwnerHistory_2,
                localName_3,
                localDescription_4,
                localApplicableOccurrence_5,
                localHasPropertySets_6,
                localRepresentationMaps_7,
                localTag_8,
                localElementType_9,
                localPredefinedType_10));
        }

        /// <summary>
        /// Writes the attributes in the same order the parser reads them. Name, Description,
        /// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString, which is also
        /// given Database. The other attributes are formatted on their own.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCWALLTYPE("
            + global::ImportIO.ToIfcString(GlobalId) + ","
            + ImportIO.ToIfcString(OwnerHistory) + ","
            + ImportIO.SelectToIfcString(Name,Database) + ","
            + ImportIO.SelectToIfcString(Description,Database) + ","
            + ImportIO.SelectToIfcString(ApplicableOccurrence,Database) + ","
            + ImportIO.ToIfcString(HasPropertySets) + ","
            + ImportIO.ToIfcString(RepresentationMaps) + ","
            + ImportIO.SelectToIfcString(Tag,Database) + ","
            + ImportIO.SelectToIfcString(ElementType,Database) + ","
            + ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// Adds nothing to the base list, since PredefinedType holds no ids.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Translates the item's own id and each id-bearing attribute through map, and keeps
        /// GlobalId and PredefinedType as they are. The public constructor then recomputes the hash
        /// and registers the copy in other, so map must already hold the needed translations.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
        {
            var localIfcId = IfcId.IfcIdCopy(map);
            var localOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var localName_3 = Name.IfcIdCopy(map);
            var localDescription_4 = Description.IfcIdCopy(map);
            var localApplicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            var localHasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            var localRepresentationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            var localTag_8 = Tag.IfcIdCopy(map);
            var localElementType_9 = ElementType.IfcIdCopy(map);

            var copy = new IfcWallType(other, localIfcId,
                GlobalId,
                localOwnerHistory_2,
                localName_3,
                localDescription_4,
                localApplicableOccurrence_5,
                localHasPropertySets_6,
                localRepresentationMaps_7,
                localTag_8,
                localElementType_9,
                PredefinedType);
        }

        /// <summary>
        /// Copies this item and everything it references into target, recording source-to-target
        /// ids in map. The referenced attributes are spawned first, so their target ids are known
        /// before the hash and the duplicate lookup.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // map also serves as the visited set. An item reached again through a shared reference
            // returns at once, which prevents a second copy.
            if (map.ContainsKey(IfcId)) return;
            var localOwnerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var localName_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var localDescription_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var localApplicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var localHasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var localRepresentationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var localTag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var localElementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // If the guid is already taken in target, a fresh guid is used so the two guids do not
            // clash.
            var localGlobalId = target.GetIfcIdForGuid(GlobalId).HasValue
                ? target.SpawnGuid()
                : GlobalId;
            // Computed from the translated ids, so the hash matches items that already live in
            // target.
            var localContentHash = ComputeContentHash(
            localName_3,
            localDescription_4,
            localApplicableOccurrence_5,
            localHasPropertySets_6,
            localRepresentationMaps_7,
            localTag_8,
            localElementType_9,
            PredefinedType);

            // The probe uses a default database and IfcId.Null, and goes through the private
            // constructor, so it is never registered; it serves only as a lookup key. A null
            // result means there are no candidates.
            var tryFindExistingNewItem = target.ExistingIfcId(new IfcWallType(default(IfcDatabase),IfcId.Null,
                localGlobalId,
                localOwnerHistory_2,
                localName_3,
                localDescription_4,
                localApplicableOccurrence_5,
                localHasPropertySets_6,
                localRepresentationMaps_7,
                localTag_8,
                localElementType_9,
                PredefinedType,
                localContentHash));
            if(tryFindExistingNewItem != null)
            {
                // Candidates are ordered by id, so the lowest matching id is always the one
                // chosen.
                foreach (var existingIfcId in tryFindExistingNewItem.OrderBy(x => x.Id))
                {
                    var existing = (IfcWallType)target.GetObject(existingIfcId);
                    // Compares the source item with the candidate, including add-on sets. An equal
                    // hash alone is not enough to reuse an item.
                    if (DeepEquals(thisAddOns,existing,targetAddOns, false))
                    {
                        // Reuses the existing target item. In this case nothing is created and
                        // this item's add-ons are not spawned.
                        map.Add(IfcId,existingIfcId);
                        return;
                    }
                }
            }
            // The new id is MaxIfcId() + 1 in target. The precomputed hash is passed in, and the
            // copy is registered explicitly on the next line.
            var copy = new IfcWallType(target, new IfcId(target.MaxIfcId() + 1),
                localGlobalId,
                localOwnerHistory_2,
                localName_3,
                localDescription_4,
                localApplicableOccurrence_5,
                localHasPropertySets_6,
                localRepresentationMaps_7,
                localTag_8,
                localElementType_9,
                PredefinedType,
                localContentHash);
            copy.AddToDatabase();
            // The mapping is recorded before the add-ons are spawned, so add-ons that refer back
            // to this item resolve to the copy.
            map.Add(IfcId, copy.IfcId);

            // Add-ons attached to this item in the source are spawned into target and hooked to
            // the copy's id. A null list and ids that GetObject does not resolve are skipped.
            if(thisAddOns.TryGetValue(IfcId, out var myItems))
            {
                if (myItems != null)
                {
                    foreach (var ifcIdAddOn in myItems.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        ifcIdAddOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                    }
                }
            }
            
        }

        /// <summary>
        /// Does nothing, which matches AddOnTo returning no ids for this type.
        /// </summary>
        public override void SpawnAddOnTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns,
            IfcId hookId)
        {
        }

        /// <summary>
        /// Identity check: GlobalId and OwnerHistory must match, and then every content attribute
        /// must match.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            if (item == null) return false;
            if(!(item is IfcWallType other)) return false;
            if (GlobalId != other.GlobalId) return false;
            if (OwnerHistory != other.OwnerHistory) return false;
            return SameContent(other);
        }

        /// <summary>
        /// HasPropertySets uses the ExpressSet comparison, while RepresentationMaps uses plain
        /// ContentEquals. ComputeContentHash uses the matching pair (AddExpressSet versus Add), so
        /// items that are equal here hash the same.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (item == null) return false;
            if(!(item is IfcWallType other)) return false;
            if(Name != other.Name) return false;
            if(Description != other.Description) return false;
            if(ApplicableOccurrence != other.ApplicableOccurrence) return false;
            if(!HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)) return false;
            if(!RepresentationMaps.ContentEquals(other.RepresentationMaps)) return false;
            if(Tag != other.Tag) return false;
            if(ElementType != other.ElementType) return false;
            if(PredefinedType != other.PredefinedType) return false;
            return true;
        }

        /// <summary>
        /// Covers exactly the attributes checked by SameContent and with the same kind of
        /// comparison for each. It is used by the public constructor and by SpawnDeepCopyTo on
        /// translated ids.
        /// </summary>
        static uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcWallTypeEnum> predefinedType_10)
        {
            var crc32 = new Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(applicableOccurrence_5);
            crc32.AddExpressSet(hasPropertySets_6);
            crc32.Add(representationMaps_7);
            crc32.Add(tag_8);
            crc32.Add(elementType_9);
            // The Data flag is always hashed, but Value only when Data is Value. A set enum
            // therefore adds two bytes and a null entry adds one, so the placeholder value of a
            // null entry never affects the hash.
            crc32.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) crc32.Add((byte)predefinedType_10.Value);

            // Returns the Crc32's Inverse, not its running state.
            return crc32.Inverse;
        }


        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the items the attributes refer to through Database and addOns instead of the raw
        /// ids, so equivalent structures in different databases can hash the same. This item's
        /// add-ons are then hashed as a set with callAsAddOn true.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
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
            if(PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);

            // An item with no addOns entry, or a null addOns map, passes a null list to
            // DeepHashExpressSet.
            List<IfcId> addOnItems = (addOns != null && addOns.TryGetValue(IfcId, out var myAddOns)) ? myAddOns : null;
            crc32.Add(Database.DeepHashExpressSet(addOnItems,addOns,true));

            return crc32.Inverse;
        }

        /// <summary>
        /// Compares in the same order and with the same set or list kinds as DeepHash. Each side
        /// resolves its references in its own Database and its own add-on map. PredefinedType is
        /// compared directly because it holds no ids.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>  thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>  itemAddOns, bool callAsAddOn)
        {
            if(item == null) return false;
            if(!(item is IfcWallType other)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
            if(PredefinedType != other.PredefinedType) return false;
            // Add-ons are looked up by each item's own id in its own map, because the two items
            // usually have different ids in different databases.
            List<IfcId> thisAddOnItems = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnList)) ? thisAddOnList : null;
            List<IfcId> itemAddOnItems = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherAddOnList)) ? otherAddOnList : null;
            if(!Database.DeepEqualsExpressSet(thisAddOnItems,thisAddOns,other.Database,itemAddOnItems,itemAddOns,true)) return false;
            return true;
        }

    }
}
