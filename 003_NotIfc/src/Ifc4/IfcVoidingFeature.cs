/*
 * Models a voiding-feature entity held in an IfcDatabase: the inherited product fields plus a
 * predefined-type enum. Objects come from parsed file fields, from Spawn with a fresh id, or from
 * copying between databases. The public constructor computes a CRC32 content hash over every field
 * except GlobalId and OwnerHistory and then adds the object to its database. The private
 * constructor takes a ready hash and does not call AddToDatabase, so deep copy can build a lookup
 * probe first. SameData and SameContent compare stored ids, while DeepHash and DeepEquals follow
 * references into the database and include add-on lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcVoidingFeature : IfcFeatureElementSubtraction
    {
        /// <summary>
        /// The Data part of the entry says whether a value is present. The enum value only counts
        /// in the hashes when Data is DataEntry.Value.
        /// </summary>
        public readonly Entry< IfcVoidingFeatureTypeEnum > PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcVoidingFeature;
        }

        /// <summary>
        /// Every call adds the new object to the database, so this constructor cannot be used to
        /// build a throwaway object. Use the private overload for that.
        /// </summary>
        public IfcVoidingFeature(IfcDatabase database, IfcId id, QGuid globalId_1, Entry< IfcId > ownerHistory_2, Entry< IfcId > name_3, Entry< IfcId > description_4, Entry< IfcId > objectType_5, Entry< IfcId > objectPlacement_6, Entry< IfcId > representation_7, Entry< IfcId > tag_8, Entry< IfcVoidingFeatureTypeEnum > predefinedType_9)
            : this (database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            // Runs after the chained constructor has set PredefinedType and the content hash, so
            // the database only ever sees a fully initialised object.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and leaves registration to the caller. SpawnDeepCopyTo uses it
        /// both for an unregistered probe with a null database and for the real copy.
        /// </summary>
        private IfcVoidingFeature(IfcDatabase database, IfcId id, QGuid globalId_1, Entry< IfcId > ownerHistory_2, Entry< IfcId > name_3, Entry< IfcId > description_4, Entry< IfcId > objectType_5, Entry< IfcId > objectPlacement_6, Entry< IfcId > representation_7, Entry< IfcId > tag_8, Entry< IfcVoidingFeatureTypeEnum > predefinedType_9, uint contentHash)
            : base (database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Creates a brand-new entity with the next free id. The GUID must be unused in db.
        /// </summary>
        public static IfcVoidingFeature Spawn(IfcDatabase db, QGuid globalId_1, Entry< IfcId > ownerHistory_2, Entry< IfcId > name_3, Entry< IfcId > description_4, Entry< IfcId > objectType_5, Entry< IfcId > objectPlacement_6, Entry< IfcId > representation_7, Entry< IfcId > tag_8, Entry< IfcVoidingFeatureTypeEnum > predefinedType_9)
        {
            // A GUID that already maps to an id is rejected with an exception rather than
            // reassigned.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcVoidingFeature.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The id is one above the current maximum. For example, if MaxIfcId returns 41, the
            // new object gets 42.
            return new IfcVoidingFeature(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Parses attributes positionally from data. Index 0 is not read here because the GlobalId
        /// arrives already parsed in globalId_1. A bad field is logged, replaced by a null entry
        /// and parsing continues. The object is therefore always constructed and added to the
        /// database, and the bool only reports whether every field parsed.
        /// </summary>
        public static (bool, IfcBase) TryVoidingFeatureFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List< string > data)
        {
            string field;
            bool success = true;
            // A list shorter than the attribute count is tolerated: each absent trailing field is
            // read as "$", the unset marker. For example, with five items, indices 5 to 8 all
            // become "$".
            field = 1 < data.Count ? data[1] : "$";
            Entry< IfcId > ownerHistory_2;
            if (!ImportIO.TryFromIfcString(field, out ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcVoidingFeature " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field);
                // A null entry stands in for the unparsable reference so construction can still
                // proceed.
                ownerHistory_2 = new Entry< IfcId >(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = 2 < data.Count ? data[2] : "$";
            Entry< IfcId > name_3;
            if (!ImportIO.TryFromIfcString(field, out name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcVoidingFeature " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field);
                name_3 = new Entry< IfcId >(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = 3 < data.Count ? data[3] : "$";
            Entry< IfcId > description_4;
            if (!ImportIO.TryFromIfcString(field, out description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcVoidingFeature " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field);
                description_4 = new Entry< IfcId >(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = 4 < data.Count ? data[4] : "$";
            Entry< IfcId > objectType_5;
            if (!ImportIO.TryFromIfcString(field, out objectType_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcVoidingFeature " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field);
                objectType_5 = new Entry< IfcId >(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = 5 < data.Count ? data[5] : "$";
            Entry< IfcId > objectPlacement_6;
            if (!ImportIO.TryFromIfcString(field, out objectPlacement_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcVoidingFeature " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field);
                objectPlacement_6 = new Entry< IfcId >(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = 6 < data.Count ? data[6] : "$";
            Entry< IfcId > representation_7;
            if (!ImportIO.TryFromIfcString(field, out representation_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcVoidingFeature " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field);
                representation_7 = new Entry< IfcId >(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = 7 < data.Count ? data[7] : "$";
            Entry< IfcId > tag_8;
            if (!ImportIO.TryFromIfcString(field, out tag_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcVoidingFeature " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field);
                tag_8 = new Entry< IfcId >(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = 8 < data.Count ? data[8] : "$";
            Entry< IfcVoidingFeatureTypeEnum > predefinedType_9;
            // The enum field uses its own parser overload and falls back to the NULL member
            // instead of a null id.
            if(!ImportIO.TryFromIfcString(field, out predefinedType_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcVoidingFeature " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcVoidingFeatureTypeEnum> from " + field);
                predefinedType_9 = new Entry<IfcVoidingFeatureTypeEnum> (DataEntry.Null, IfcVoidingFeatureTypeEnum.NULL);
            }
            // Success is false if any one field failed, even though the returned object is usable.
            return (success, new IfcVoidingFeature(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        public override string ToString()
        {
            // Writes attributes in the same order the parser reads them, with GlobalId first.
            // Name, Description, ObjectType and Tag go through SelectToIfcString with the
            // database, while the remaining fields are written from their entries alone.
            return ImportIO.ToIfcString(this.IfcId) + "= IFCVOIDINGFEATURE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// Returns a new object with the same IfcId and GUID built through the public constructor,
        /// so it is also added to the database. A null id turns into a null entry rather than a
        /// value entry holding a null id. The constructor takes placement before representation,
        /// the reverse of this method's parameters.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            return new IfcVoidingFeature(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
        }

        /// <summary>
        /// PredefinedType is an enum and references no object, so the inherited list is complete.
        /// </summary>
        public override IEnumerable< IfcId > ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Straight copy into other: its own id and each reference are translated through map,
        /// while GlobalId and PredefinedType are kept. Unlike SpawnDeepCopyTo, it neither checks
        /// for an equal existing object nor for a GUID clash.
        /// </summary>
        public override void AddCopyTo(Dictionary< IfcId, IfcId > map, IfcDatabase other)
        {
            IfcId id_2 = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry< IfcId > ownerHistory_2_copy = ImportExtensions.IfcIdCopy (OwnerHistory, map);
            Entry< IfcId > name_3_copy = ImportExtensions.IfcIdCopy (Name, map);
            Entry< IfcId > description_4_copy = ImportExtensions.IfcIdCopy (Description, map);
            Entry< IfcId > objectType_5_copy = ImportExtensions.IfcIdCopy (ObjectType, map);
            Entry< IfcId > objectPlacement_6_copy = ImportExtensions.IfcIdCopy (ObjectPlacement, map);
            Entry< IfcId > representation_7_copy = ImportExtensions.IfcIdCopy (Representation, map);
            Entry< IfcId > tag_8_copy = ImportExtensions.IfcIdCopy (Tag, map);
            new IfcVoidingFeature (other, id_2, GlobalId, ownerHistory_2_copy, name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, tag_8_copy, PredefinedType);
        }

        /// <summary>
        /// Copies this entity into target, reusing an equal object there if one exists. The map
        /// doubles as the visited set, so a second call for the same id does nothing. Referenced
        /// entities are spawned first so that their target ids are known before this object is
        /// hashed and compared.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary< IfcId, IfcId > map, Dictionary< IfcId, List< IfcId > > thisAddOns, IfcDatabase target, Dictionary< IfcId, List< IfcId > > targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                // Each IfcIdSpawn call may recurse into the referenced object's own
                // SpawnDeepCopyTo and fill map with its target id.
                Entry< IfcId > ownerHistory_2_copy = ImportExtensions.IfcIdSpawn (OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
                Entry< IfcId > name_3_copy = ImportExtensions.IfcIdSpawn (Name, Database, thisAddOns, target, targetAddOns, map);
                Entry< IfcId > description_4_copy = ImportExtensions.IfcIdSpawn (Description, Database, thisAddOns, target, targetAddOns, map);
                Entry< IfcId > objectType_5_copy = ImportExtensions.IfcIdSpawn (ObjectType, Database, thisAddOns, target, targetAddOns, map);
                Entry< IfcId > objectPlacement_6_copy = ImportExtensions.IfcIdSpawn (ObjectPlacement, Database, thisAddOns, target, targetAddOns, map);
                Entry< IfcId > representation_7_copy = ImportExtensions.IfcIdSpawn (Representation, Database, thisAddOns, target, targetAddOns, map);
                Entry< IfcId > tag_8_copy = ImportExtensions.IfcIdSpawn (Tag, Database, thisAddOns, target, targetAddOns, map);
                // The GUID is kept unless target already uses it, in which case a fresh one is
                // generated.
                QGuid guid_1_copy = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                uint contentHash = ComputeContentHash(name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, tag_8_copy, PredefinedType);
                // The probe has a null database and a null id and is never added. It only serves
                // to ask target for candidates with matching content.
                IEnumerable< IfcId > existIds = target.ExistingIfcId(new IfcVoidingFeature(null, NotIfc.IfcId.Null, guid_1_copy, ownerHistory_2_copy, name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, tag_8_copy, PredefinedType, contentHash));
                if(existIds != null)
                {
                    // Checking candidates in ascending id order makes the choice deterministic:
                    // the lowest-numbered deep-equal object wins.
                    foreach(IfcId existId in existIds.OrderBy(x => x.Id))
                    {
                        IfcVoidingFeature existing = (IfcVoidingFeature)target.GetObject(existId);
                        // The comparison runs from this source object, with its own add-ons,
                        // against the candidate and the target's add-ons. GlobalId is not part of
                        // it, so a match may carry a different GUID.
                        if (DeepEquals(thisAddOns, existing, targetAddOns, false))
                        {
                            map.Add(IfcId, existId);
                            return;
                        }
                    }
                }
                // No equal object was found, so a new one is created with the next free id in
                // target.
                IfcVoidingFeature voidingFeature = new IfcVoidingFeature(target, new IfcId(target.MaxIfcId() + 1), guid_1_copy, ownerHistory_2_copy, name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, tag_8_copy, PredefinedType, contentHash);
                voidingFeature.AddToDatabase();
                // The mapping is recorded before add-ons are spawned. An add-on that refers back
                // to this entity therefore resolves to the new id instead of re-entering the copy.
                map.Add(IfcId, voidingFeature.IfcId);
                // Add-ons listed for this id in the source are copied and hooked onto the new
                // object's id. Ids that no longer resolve to an object are skipped.
                if(thisAddOns.TryGetValue(IfcId, out List<IfcId> addedBy) && addedBy != null)
                {
                    foreach(IfcBase b in addedBy.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        b.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, voidingFeature.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Left empty, matching AddOnTo, which names no host ids for this entity.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary< IfcId, IfcId > map, Dictionary< IfcId, List< IfcId > > thisAddOns, IfcDatabase target, Dictionary< IfcId, List< IfcId > > targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Identity-level equality: the GUID and owner history must match, plus everything
        /// SameContent checks.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if(item == null)
            {
                return false;
            }
            if(!(item is IfcVoidingFeature tItem))
            {
                return false;
            }
            return GlobalId == tItem.GlobalId && OwnerHistory == tItem.OwnerHistory && SameContent(tItem);
        }

        /// <summary>
        /// Compares the stored ids and entries, not what they point to. It covers the same fields
        /// as ComputeContentHash, so equal content implies equal hashes.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if(item == null)
            {
                return false;
            }
            if(!(item is IfcVoidingFeature tItem))
            {
                return false;
            }
            return Name == tItem.Name && Description == tItem.Description && ObjectType == tItem.ObjectType && ObjectPlacement == tItem.ObjectPlacement && Representation == tItem.Representation && Tag == tItem.Tag && PredefinedType == tItem.PredefinedType;
        }

        /// <summary>
        /// Field order is fixed: changing it changes every stored hash. GlobalId and OwnerHistory
        /// are left out, so two objects differing only in those fields hash the same.
        /// </summary>
        private static uint ComputeContentHash(Entry< IfcId > name_3, Entry< IfcId > description_4, Entry< IfcId > objectType_5, Entry< IfcId > objectPlacement_6, Entry< IfcId > representation_7, Entry< IfcId > tag_8, Entry< IfcVoidingFeatureTypeEnum > predefinedType_9)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, tag_8);
            // The presence flag is always hashed, and the enum value only when present. This keeps
            // an unset type distinct from any set value.
            crc.Add((byte)predefinedType_9.Data);
            if(predefinedType_9.Data == DataEntry.Value)
            {
                crc.Add((byte)predefinedType_9.Value);
            }
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, this follows each reference into the database, so structurally
        /// equal graphs with different ids hash alike. The add-on set attached to this id is folded
        /// in last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
            hash.Add((byte)PredefinedType.Data);
            if(PredefinedType.Data == DataEntry.Value)
            {
                hash.Add((byte)PredefinedType.Value);
            }
            // Without an add-on table, or with no entry for this id, the add-on set is hashed as
            // null.
            List<IfcId> containsAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> tmpAddOnList) ? tmpAddOnList : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, containsAddOns, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Field-by-field structural comparison that stops at the first difference. The predefined
        /// type is compared directly because it holds no reference. Add-on sets are compared last.
        /// GlobalId and OwnerHistory are not compared.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if(item == null)
            {
                return false;
            }
            if(!(item is IfcVoidingFeature tItem))
            {
                return false;
            }
            if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, tItem.Database, tItem.Name, itemAddOns))
            {
                return false;
            }
            if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, tItem.Database, tItem.Description, itemAddOns))
            {
                return false;
            }
            if(!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, tItem.Database, tItem.ObjectType, itemAddOns))
            {
                return false;
            }
            if(!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, tItem.Database, tItem.ObjectPlacement, itemAddOns))
            {
                return false;
            }
            if(!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, tItem.Database, tItem.Representation, itemAddOns))
            {
                return false;
            }
            if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, tItem.Database, tItem.Tag, itemAddOns))
            {
                return false;
            }
            if(PredefinedType != tItem.PredefinedType)
            {
                return false;
            }
            // Each side looks up add-ons under its own id in its own table, since the two objects
            // may live in different databases with different numbering.
            List<IfcId> mAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tmpAddOnList1) ? tmpAddOnList1 : null;
            List<IfcId> tAddOns = itemAddOns != null && itemAddOns.TryGetValue(tItem.IfcId, out List<IfcId> tmpAddOnList2) ? tmpAddOnList2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, mAddOns, thisAddOns, tItem.Database, tAddOns, itemAddOns, true);
        }
    }
}
