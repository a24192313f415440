/*
 * Represents one IFCDISTRIBUTIONCHAMBERELEMENT record, which extends the base product fields with
 * a predefined type entry, and moves it between text, database and other databases. Parsing fills
 * each field from a list of strings. The public constructor computes a content hash and registers
 * the instance with its database. ToString writes the record back out. SpawnDeepCopyTo recursively
 * copies referenced entries into a target database, then either reuses an equal existing element
 * there or creates a new one. The content hash, SameContent, DeepHash and DeepEquals all leave out
 * GlobalId and OwnerHistory, so two elements can match on content while differing in identity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotIfc;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <inheritdoc />
    public sealed class IfcDistributionChamberElement : IfcDistributionFlowElement
    {
        /// <summary>
        /// Holds both a state (Data) and an enum Value; the hash and equality code below read Value
        /// only when Data is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcDistributionChamberElementTypeEnum> PredefinedType;

        /// <summary>Construct from all fields</summary>
        public IfcDistributionChamberElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDistributionChamberElementTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) { AddToDatabase(); }
        /// <summary>
        /// Takes a precomputed hash and never calls AddToDatabase, so SpawnDeepCopyTo can build a
        /// probe object with a null database that stays unregistered; a caller that wants the
        /// instance stored must call AddToDatabase itself.
        /// </summary>
        private IfcDistributionChamberElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDistributionChamberElementTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            this.PredefinedType = predefinedType_9;
        }

        /// <inheritdoc />
        public override IfcClassId ClassId() => IfcClassId.IfcDistributionChamberElement;



        /// <summary>Try to construct from a list of parsed data. Note, the first item is skipped!</summary>
        public static (bool Good, IfcBase Created) TryDistributionChamberElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Parse failures do not stop construction: each bad field is logged, replaced by a
            // null entry, and only clears this flag.
            var good = true;

            // Index 0 is skipped because the caller has already parsed it into globalId_1; a list
            // shorter than the field count reads the missing trailing fields as "$", e.g. five
            // items leave indices 5 to 8 as "$".
            var ownerHistory_2_txt = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(ownerHistory_2_txt, out Entry<IfcId> ownerHistory_2))
            {
                good = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionChamberElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ownerHistory_2_txt);
                // The null fallback keeps the object constructible, so the element is still
                // created and added to the database even when the returned flag is false.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            var name_3_txt = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(name_3_txt, out Entry<IfcId> name_3))
            {
                good = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionChamberElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + name_3_txt);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            var description_4_txt = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(description_4_txt, out Entry<IfcId> description_4))
            {
                good = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionChamberElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + description_4_txt);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            var objectType_5_txt = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(objectType_5_txt, out Entry<IfcId> objectType_5))
            {
                good = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionChamberElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + objectType_5_txt);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            var objectPlacement_6_txt = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(objectPlacement_6_txt, out Entry<IfcId> objectPlacement_6))
            {
                good = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionChamberElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + objectPlacement_6_txt);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            var representation_7_txt = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(representation_7_txt, out Entry<IfcId> representation_7))
            {
                good = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionChamberElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + representation_7_txt);
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            var tag_8_txt = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(tag_8_txt, out Entry<IfcId> tag_8))
            {
                good = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionChamberElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tag_8_txt);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            var predefinedType_9_txt = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(predefinedType_9_txt, out Entry<IfcDistributionChamberElementTypeEnum> predefinedType_9))
            {
                good = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionChamberElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcDistributionChamberElementTypeEnum> from " + predefinedType_9_txt);
                // The enum fallback uses the NULL member together with DataEntry.Null, the same
                // pair the reference fields use for failure.
                predefinedType_9 = new Entry<IfcDistributionChamberElementTypeEnum>(DataEntry.Null, IfcDistributionChamberElementTypeEnum.NULL);
            }

            // Goes through the public constructor, so the parsed element is hashed and added to
            // the database before the tuple is returned.
            return (good, new IfcDistributionChamberElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        public static IfcDistributionChamberElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDistributionChamberElementTypeEnum> predefinedType_9)
        {
            // A GlobalId already in the database is rejected with an exception rather than reused.
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcDistributionChamberElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current maximum, e.g. a maximum of 41 yields 42.
            return new IfcDistributionChamberElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>Output to IfcString</summary>
        public override string ToString()
        {
            // Name, Description, ObjectType and Tag are written through SelectToIfcString with the
            // database, while GlobalId, OwnerHistory, ObjectPlacement, Representation and
            // PredefinedType use their own ToIfcString.
            return
                ImportIO.ToIfcString(IfcId) + "= IFCDISTRIBUTIONCHAMBERELEMENT(" +
                GlobalId.ToIfcString() + "," +
                OwnerHistory.ToIfcString() + "," +
                Name.SelectToIfcString(Database) + "," +
                Description.SelectToIfcString(Database) + "," +
                ObjectType.SelectToIfcString(Database) + "," +
                ObjectPlacement.ToIfcString() + "," +
                Representation.ToIfcString() + "," +
                Tag.SelectToIfcString(Database) + "," +
                PredefinedType.ToIfcString() +
                ");";
        }

        /// <inheritdoc />
        public override Ifc4.IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            // Keeps the same IfcId and all other fields and builds a fresh instance through the
            // public constructor, which recomputes the content hash and calls AddToDatabase; an
            // IsNull id becomes a DataEntry.Null entry instead of a value.
            return new IfcDistributionChamberElement(Database,
                IfcId,
                GlobalId,
                OwnerHistory,
                Name,
                Description,
                ObjectType,
                new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
                new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
                Tag,
				PredefinedType);
        }

        /// <summary>Overridden ReferencedIfcIds from <see cref="IfcBase" /></summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <inheritdoc />
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id, including this element's own, is translated through the map, so the map
            // must already hold entries for all referenced ids and for this one.
            var ifcId_0_copy = IfcId.IfcIdCopy(map);
            var ownerHistory_2_copy = OwnerHistory.IfcIdCopy(map);
            var name_3_copy = Name.IfcIdCopy(map);
            var description_4_copy = Description.IfcIdCopy(map);
            var objectType_5_copy = ObjectType.IfcIdCopy(map);
            var objectPlacement_6_copy = ObjectPlacement.IfcIdCopy(map);
            var representation_7_copy = Representation.IfcIdCopy(map);
            var tag_8_copy = Tag.IfcIdCopy(map);
            // GlobalId and PredefinedType are copied unchanged because neither is an id; the
            // public constructor registers the copy in the other database, so the returned
            // reference is not needed.
            new IfcDistributionChamberElement(other, ifcId_0_copy, GlobalId, ownerHistory_2_copy, name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, tag_8_copy, PredefinedType);
        }

        /// <inheritdoc />
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An element already present in the map has been copied or matched before, so repeat
            // visits in a recursive copy do nothing.
            if (!map.ContainsKey(this.IfcId))
            {
                // Referenced entries are spawned into the target first, so the copy's fields hold
                // target-side ids before the hash and the match search use them.
                var ownerHistory_2_copy = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3_copy = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4_copy = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectType_5_copy = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectPlacement_6_copy = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representation_7_copy = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tag_8_copy = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // A GlobalId that is already taken in the target gets a freshly spawned guid, so
                // copying the same element twice gives two distinct guids.
                var globalId_1_copy = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;

            	// The hash uses the translated ids, so it can be compared with elements that
            	// already live in the target.
            	var contentHash = ComputeContentHash(name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, tag_8_copy, PredefinedType);
            
                // Lookup probe built with a null database and a null id through the private
                // constructor, so it is never registered; ExistingIfcId takes it and returns
                // candidate ids or null.
                var candidates = target.ExistingIfcId(new IfcDistributionChamberElement(null, IfcId.Null,
                    globalId_1_copy,
                    ownerHistory_2_copy, 
                    name_3_copy, 
                    description_4_copy, 
                    objectType_5_copy, 
                    objectPlacement_6_copy, 
                    representation_7_copy, 
                    tag_8_copy,
                    PredefinedType,
                    contentHash));
                if (candidates != null)
                {
                    // Candidates are tried in ascending id order, so when several match, the
                    // lowest id is reused every time.
                    foreach (var existingIfcId in candidates.OrderBy(x => x.Id))
                    {
                        var existing = (IfcDistributionChamberElement) target.GetObject(existingIfcId);
                        // The final check compares this source element against the target
                        // candidate with their own add-on tables, so a hash collision alone never
                        // causes reuse.
                        if (DeepEquals(thisAddOns, existing, targetAddOns, false))
                        {
                        	// A match is recorded in the map and no new element or add-ons are
                        	// created.
                        	map.Add(IfcId, existingIfcId);
                            return;
                        }
                    }
                }
                // No match was found, so a new element is made with the next free target id,
                // reusing the hash already computed.
                var copy = new IfcDistributionChamberElement(target, new IfcId(target.MaxIfcId() + 1), globalId_1_copy, ownerHistory_2_copy, name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, tag_8_copy, PredefinedType, contentHash);
                // Needed because the private constructor does not register the element.
                copy.AddToDatabase();
                map.Add(IfcId, copy.IfcId);
                // Add-ons hooked on this element are spawned after the copy exists, with
                // copy.IfcId as their hook; ids that no longer resolve to an object are skipped.
                if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null) {
                    foreach (var o in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        o.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                    }
                }
            }
        }
        /// <inheritdoc />
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <inheritdoc cref="IIfcBase.SameData" />
        public override bool SameData(IIfcBase item)
        {
            // SameData is SameContent plus the two identity fields, GlobalId and OwnerHistory.
            if (item is IfcDistributionChamberElement self2)
            {
                if (GlobalId != self2.GlobalId) return false;
                if (OwnerHistory != self2.OwnerHistory) return false;
                return SameContent(self2);
            }
            return false;
        }

        /// <inheritdoc cref="IIfcBase.SameContent" />
        public override bool SameContent(IIfcBase item)
        {
            // Compares entries by value, so references count as equal only when they hold the same
            // ids, unlike DeepEquals, which follows them.
            if (item is IfcDistributionChamberElement self2)
            {
                if (Name != self2.Name) return false;
                if (Description != self2.Description) return false;
                if (ObjectType != self2.ObjectType) return false;
                if (ObjectPlacement != self2.ObjectPlacement) return false;
                if (Representation != self2.Representation) return false;
                if (Tag != self2.Tag) return false;
                if (PredefinedType != self2.PredefinedType) return false;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Covers the same fields as SameContent and no others, so elements that differ only in
        /// GlobalId or OwnerHistory share a hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDistributionChamberElementTypeEnum> predefinedType_9)
        {
            var hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(objectType_5);
            hash.Add(objectPlacement_6);
            hash.Add(representation_7);
            hash.Add(tag_8);
            // The state byte goes in first, and the enum value is added only for DataEntry.Value,
            // so null entries hash alike whatever Value they carry.
            hash.Add((byte) predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) hash.Add((byte)predefinedType_9.Value);
        
            return hash.Inverse;
        }
        /// <inheritdoc />
        public override IEnumerable<IfcId> AddOnTo() => global::System.Linq.Enumerable.Empty<IfcId>();
        /// <inheritdoc />
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Unlike ComputeContentHash, each reference is hashed through AddDeepHash with the
            // database, so the result depends on the referenced objects and not only on their ids.
            var hash = new Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ObjectType, addOns);
            hash.AddDeepHash(Database, ObjectPlacement, addOns);
            hash.AddDeepHash(Database, Representation, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            // PredefinedType is hashed directly, with the same state-then-value rule as
            // ComputeContentHash.
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
        
            List<IfcId> myAddOns;
			// A null table or a missing key both give a null add-on list, which is passed on to
			// DeepHashExpressSet as it is.
			myAddOns = addOns != null && addOns.TryGetValue(IfcId, out var xx) ? xx : null;
            // Add-ons are hashed as a set, keeping the result consistent with the set comparison
            // in DeepEquals.
            hash.Add(Database.DeepHashExpressSet(myAddOns, addOns, true));
            return hash.Inverse;
        }

        /// <inheritdoc />
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Fields are checked in the same order as DeepHash, and each check stops at the first
            // difference.
            if (item == null) return false;
            if (!(item is IfcDistributionChamberElement other)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            // The enum is compared by value because it references no other object.
            if (PredefinedType != other.PredefinedType) return false;
            List<IfcId> myAddOns, otherAddOns;
			myAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var xx) ? xx : null;
            otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var yy) ? yy : null;
            // Looks up each side's add-ons in its own table, treating a missing key as null, and
            // compares them as sets across the two databases.
            return Database.DeepEqualsExpressSet(myAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
        }
    }
}
