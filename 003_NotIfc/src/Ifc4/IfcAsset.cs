/*
 * Models an asset group record from an IFC model, stored in an IfcDatabase and referring to other
 * records by IfcId. Records come into being in four ways: Spawn with a fresh id,
 * TryAssetFromIfcString while a file is parsed, AddCopyTo with ids remapped, or SpawnDeepCopyTo,
 * which first spawns the records this one refers to in a target database. A content hash over the
 * twelve value fields goes to the base class at construction, and SameContent compares those same
 * fields. DeepHash and DeepEquals walk the referenced records and any add-ons, which lets
 * SpawnDeepCopyTo reuse an equal record that already exists in the target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcAsset : IfcGroup
    {
        /// <summary>
        /// The nine attributes added on top of IfcGroup. Each Entry pairs a DataEntry state with an
        /// IfcId. Only entries in the Value state with a non-null id count as references in
        /// ReferencedIfcIds.
        /// </summary>
        public readonly Entry<IfcId> Identification;
        public readonly Entry<IfcId> OriginalValue;
        public readonly Entry<IfcId> CurrentValue;
        public readonly Entry<IfcId> TotalReplacementCost;
        public readonly Entry<IfcId> Owner;
        public readonly Entry<IfcId> User;
        public readonly Entry<IfcId> ResponsiblePerson;
        public readonly Entry<IfcId> IncorporationDate;
        public readonly Entry<IfcId> DepreciatedValue;
        public override IfcClassId ClassId() { return IfcClassId.IfcAsset; }

        /// <summary>
        /// Public path: it computes the content hash from every field except GlobalId and
        /// OwnerHistory, chains to the private constructor, then registers the new object in the
        /// database. Callers such as Spawn and AddCopyTo therefore need no separate add step.
        /// </summary>
        public IfcAsset(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> originalValue_7, Entry<IfcId> currentValue_8, Entry<IfcId> totalReplacementCost_9, Entry<IfcId> owner_10, Entry<IfcId> user_11, Entry<IfcId> responsiblePerson_12, Entry<IfcId> incorporationDate_13, Entry<IfcId> depreciatedValue_14) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, originalValue_7, currentValue_8, totalReplacementCost_9, owner_10, user_11, responsiblePerson_12, incorporationDate_13, depreciatedValue_14, ComputeContentHash(name_3, description_4, objectType_5, identification_6, originalValue_7, currentValue_8, totalReplacementCost_9, owner_10, user_11, responsiblePerson_12, incorporationDate_13, depreciatedValue_14))
        {
            // Runs after all fields are assigned, so the database receives a fully built object.
            AddToDatabase();
        }
        
        /// <summary>
        /// Assigns fields but does not register the object. SpawnDeepCopyTo relies on this both to
        /// build a probe with a null database and to add its spawned copy explicitly.
        /// </summary>
        private IfcAsset(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> originalValue_7, Entry<IfcId> currentValue_8, Entry<IfcId> totalReplacementCost_9, Entry<IfcId> owner_10, Entry<IfcId> user_11, Entry<IfcId> responsiblePerson_12, Entry<IfcId> incorporationDate_13, Entry<IfcId> depreciatedValue_14, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
        {
            Identification = identification_6;
            OriginalValue = originalValue_7;
            CurrentValue = currentValue_8;
            TotalReplacementCost = totalReplacementCost_9;
            Owner = owner_10;
            User = user_11;
            ResponsiblePerson = responsiblePerson_12;
            IncorporationDate = incorporationDate_13;
            DepreciatedValue = depreciatedValue_14;
        }

        /// <summary>
        /// Creates a new asset with the next free id in db. A duplicate GlobalId is rejected here
        /// rather than left to the database.
        /// </summary>
        public static IfcAsset Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> originalValue_7, Entry<IfcId> currentValue_8, Entry<IfcId> totalReplacementCost_9, Entry<IfcId> owner_10, Entry<IfcId> user_11, Entry<IfcId> responsiblePerson_12, Entry<IfcId> incorporationDate_13, Entry<IfcId> depreciatedValue_14)
        {
            // GetIfcIdForGuid returning a value means another record already owns this GUID.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new System.Exception("IfcAsset.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The new id is one past the current maximum: with MaxIfcId() at 41 the asset becomes
            // #42.
            return new IfcAsset(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, originalValue_7, currentValue_8, totalReplacementCost_9, owner_10, user_11, responsiblePerson_12, incorporationDate_13, depreciatedValue_14);
        }
        
        /// <summary>
        /// Builds an asset from the parsed attribute strings of one file line and never aborts part
        /// way. Each field that fails to parse is logged, replaced by a null entry, and clears the
        /// returned flag, so the caller always gets an object back.
        /// </summary>
        public static (bool, IfcBase) TryAssetFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Stays true only if all thirteen fields parse.
            bool result = true;
            
            // Index 0 is not read because the GUID arrives already parsed as globalId_1. A list
            // shorter than expected falls back to the STEP unset marker "$" for every missing
            // index.
            var d_1 = 1 < data.Count ? data[1] : "$";
            if(!ImportIO.TryFromIfcString(d_1, out Entry<IfcId> ownerHistory_2))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d_1);
                // A null entry stands in so construction can still proceed. The error has already
                // been reported and the result flag lowered.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d_1 = 2 < data.Count ? data[2] : "$";
            if(!ImportIO.TryFromIfcString(d_1, out Entry<IfcId> name_3))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d_1);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d_1 = 3 < data.Count ? data[3] : "$";
            if(!ImportIO.TryFromIfcString(d_1, out Entry<IfcId> description_4))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d_1);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d_1 = 4 < data.Count ? data[4] : "$";
            if(!ImportIO.TryFromIfcString(d_1, out Entry<IfcId> objectType_5))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d_1);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d_1 = 5 < data.Count ? data[5] : "$";
            if(!ImportIO.TryFromIfcString(d_1, out Entry<IfcId> identification_6))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d_1);
                identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d_1 = 6 < data.Count ? data[6] : "$";
            if(!ImportIO.TryFromIfcString(d_1, out Entry<IfcId> originalValue_7))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d_1);
                originalValue_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d_1 = 7 < data.Count ? data[7] : "$";
            if(!ImportIO.TryFromIfcString(d_1, out Entry<IfcId> currentValue_8))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d_1);
                currentValue_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d_1 = 8 < data.Count ? data[8] : "$";
            if(!ImportIO.TryFromIfcString(d_1, out Entry<IfcId> totalReplacementCost_9))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d_1);
                totalReplacementCost_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Owner and User are parsed through the select path, which takes the database. The
            // other fields use the plain entry parser.
            d_1 = 9 < data.Count ? data[9] : "$";
            if(!ImportIO.TrySelectFromIfcString(d_1, database, out Entry<IfcId> owner_10))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + d_1);
                owner_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d_1 = 10 < data.Count ? data[10] : "$";
            if(!ImportIO.TrySelectFromIfcString(d_1, database, out Entry<IfcId> user_11))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + d_1);
                user_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d_1 = 11 < data.Count ? data[11] : "$";
            if(!ImportIO.TryFromIfcString(d_1, out Entry<IfcId> responsiblePerson_12))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d_1);
                responsiblePerson_12 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d_1 = 12 < data.Count ? data[12] : "$";
            if(!ImportIO.TryFromIfcString(d_1, out Entry<IfcId> incorporationDate_13))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d_1);
                incorporationDate_13 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d_1 = 13 < data.Count ? data[13] : "$";
            if(!ImportIO.TryFromIfcString(d_1, out Entry<IfcId> depreciatedValue_14))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d_1);
                depreciatedValue_14 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Built with the public constructor, so the object is added to the database even when
            // result is false.
            return (result, new IfcAsset(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, originalValue_7, currentValue_8, totalReplacementCost_9, owner_10, user_11, responsiblePerson_12, incorporationDate_13, depreciatedValue_14));
        }
        
        /// <summary>
        /// Writes the record as one STEP line in the attribute order that TryAssetFromIfcString
        /// reads back. The fields written with SelectToIfcString receive the database for their
        /// output; the rest are written directly.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCASSET(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + Identification.SelectToIfcString(Database) + "," + OriginalValue.ToIfcString() + "," + CurrentValue.ToIfcString() + "," + TotalReplacementCost.ToIfcString() + "," + Owner.SelectToIfcString(Database) + "," + User.SelectToIfcString(Database) + "," + ResponsiblePerson.ToIfcString() + "," + IncorporationDate.SelectToIfcString(Database) + "," + DepreciatedValue.ToIfcString() + ");";
        }
        
        /// <summary>
        /// Yields the base class's references first, then the set ids of the nine asset fields in
        /// declaration order. Unset or null entries are skipped, so an asset with only Owner set
        /// adds just one id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach(var item in base.ReferencedIfcIds())
            {
                yield return item;
            }
            if(Identification.Data == DataEntry.Value)
            {
                IfcId referenced = Identification.Value;
                if(!referenced.IsNull)
                {
                    yield return Identification.Value;
                }
            }
            if(OriginalValue.Data == DataEntry.Value)
            {
                IfcId referenced = OriginalValue.Value;
                if(!referenced.IsNull)
                {
                    yield return OriginalValue.Value;
                }
            }
            if(CurrentValue.Data == DataEntry.Value)
            {
                IfcId referenced = CurrentValue.Value;
                if(!referenced.IsNull)
                {
                    yield return CurrentValue.Value;
                }
            }
            if(TotalReplacementCost.Data == DataEntry.Value)
            {
                IfcId referenced = TotalReplacementCost.Value;
                if(!referenced.IsNull)
                {
                    yield return TotalReplacementCost.Value;
                }
            }
            if(Owner.Data == DataEntry.Value)
            {
                IfcId referenced = Owner.Value;
                if(!referenced.IsNull)
                {
                    yield return Owner.Value;
                }
            }
            if(User.Data == DataEntry.Value)
            {
                IfcId referenced = User.Value;
                if(!referenced.IsNull)
                {
                    yield return User.Value;
                }
            }
            if(ResponsiblePerson.Data == DataEntry.Value)
            {
                IfcId referenced = ResponsiblePerson.Value;
                if(!referenced.IsNull)
                {
                    yield return ResponsiblePerson.Value;
                }
            }
            if(IncorporationDate.Data == DataEntry.Value)
            {
                IfcId referenced = IncorporationDate.Value;
                if(!referenced.IsNull)
                {
                    yield return IncorporationDate.Value;
                }
            }
            if(DepreciatedValue.Data == DataEntry.Value)
            {
                IfcId referenced = DepreciatedValue.Value;
                if(!referenced.IsNull)
                {
                    yield return DepreciatedValue.Value;
                }
            }
        }
        
        /// <summary>
        /// Clones this asset into another database by translating its own id and every referenced
        /// id through map. The GlobalId is kept unchanged, and the public constructor registers the
        /// clone in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> identification_6 = Identification.IfcIdCopy(map);
            Entry<IfcId> originalValue_7 = OriginalValue.IfcIdCopy(map);
            Entry<IfcId> currentValue_8 = CurrentValue.IfcIdCopy(map);
            Entry<IfcId> totalReplacementCost_9 = TotalReplacementCost.IfcIdCopy(map);
            Entry<IfcId> owner_10 = Owner.IfcIdCopy(map);
            Entry<IfcId> user_11 = User.IfcIdCopy(map);
            Entry<IfcId> responsiblePerson_12 = ResponsiblePerson.IfcIdCopy(map);
            Entry<IfcId> incorporationDate_13 = IncorporationDate.IfcIdCopy(map);
            Entry<IfcId> depreciatedValue_14 = DepreciatedValue.IfcIdCopy(map);
            new IfcAsset(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, identification_6, originalValue_7, currentValue_8, totalReplacementCost_9, owner_10, user_11, responsiblePerson_12, incorporationDate_13, depreciatedValue_14);
        }
        
        /// <summary>
        /// Copies this asset, and everything it refers to, into target. Map serves as the record of
        /// work already done: an id already present is skipped, so shared references are copied
        /// once. Each IfcIdSpawn call maps a referenced record into target before the copy is
        /// built, which gives the copy target-side ids.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Already mapped means this record was copied or matched earlier in the same deep
            // copy.
            if(!map.ContainsKey(this.IfcId))
            {
                Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> identification_6 = Identification.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> originalValue_7 = OriginalValue.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> currentValue_8 = CurrentValue.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> totalReplacementCost_9 = TotalReplacementCost.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> owner_10 = Owner.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> user_11 = User.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> responsiblePerson_12 = ResponsiblePerson.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> incorporationDate_13 = IncorporationDate.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> depreciatedValue_14 = DepreciatedValue.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // Keeps the source GUID unless target already has it; in that case a new GUID is
                // spawned so that the two GUIDs do not collide.
                QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                
                // Computed from the translated entries, so it can match records that already live
                // in target.
                uint contentHash = ComputeContentHash(name_3, description_4, objectType_5, identification_6, originalValue_7, currentValue_8, totalReplacementCost_9, owner_10, user_11, responsiblePerson_12, incorporationDate_13, depreciatedValue_14);
                
                // The probe has a null database and a Null id and is never added. It only gives
                // ExistingIfcId something to look up candidates by content.
                IEnumerable<IfcId> existing = target.ExistingIfcId(
                        new IfcAsset(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, originalValue_7, currentValue_8, totalReplacementCost_9, owner_10, user_11, responsiblePerson_12, incorporationDate_13, depreciatedValue_14, contentHash)
                    );
                    if(existing != null)
                    {
                        // Sorting by Id makes the choice deterministic: when #12 and #7 both
                        // deep-equal this asset, #7 is reused.
                        foreach (var e in existing.OrderBy(x => x.Id))
                        {
                            var obj = (IfcAsset)target.GetObject(e);
                            // DeepEquals runs with this record's add-ons against the candidate's
                            // add-ons in target, so a candidate with a different add-on set is not
                            // reused.
                            if(DeepEquals(thisAddOns, obj, targetAddOns, false))
                            {
                                // Reusing a match maps this id to the existing record and stops.
                                // No new object is added and no add-ons are spawned.
                                map.Add(this.IfcId, e);
                                return;
                            }
                        }
                    }

                // Uses the private constructor with the hash already computed, then adds the copy
                // explicitly on the next line.
                var spawn = new IfcAsset(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, originalValue_7, currentValue_8, totalReplacementCost_9, owner_10, user_11, responsiblePerson_12, incorporationDate_13, depreciatedValue_14, contentHash);
                spawn.AddToDatabase();
                // Map is updated before the add-ons are spawned, so any lookup of this id during
                // that step finds the new copy.
                map.Add(this.IfcId, spawn.IfcId);
                // Add-ons attached to this asset in the source are spawned onto the copy, hooked
                // to its new id. Ids that no longer resolve in the source database are dropped.
                var thisAdds = thisAddOns.TryGetValue(this.IfcId, out var v) ? v : null;
                if(thisAdds != null)
                {
                    foreach (var ao in thisAdds.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        ao.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
                    }
                }
            }
        }
        
        /// <summary>
        /// Does nothing, which matches AddOnTo reporting no host records for this class.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        
        /// <summary>
        /// Same content plus the same GlobalId and OwnerHistory, that is, a full field-by-field
        /// match.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return item is IfcAsset && GlobalId == ((IfcAsset)item).GlobalId && OwnerHistory == ((IfcAsset)item).OwnerHistory && SameContent(item);
        }
        
        /// <summary>
        /// Compares the twelve value fields with ==, leaving out GlobalId and OwnerHistory. These
        /// are exactly the fields ComputeContentHash covers, so equal content gives equal hashes. A
        /// field added to one method must be added to the other.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            return item is IfcAsset && Name == ((IfcAsset)item).Name && Description == ((IfcAsset)item).Description && ObjectType == ((IfcAsset)item).ObjectType && Identification == ((IfcAsset)item).Identification && OriginalValue == ((IfcAsset)item).OriginalValue && CurrentValue == ((IfcAsset)item).CurrentValue && TotalReplacementCost == ((IfcAsset)item).TotalReplacementCost && Owner == ((IfcAsset)item).Owner && User == ((IfcAsset)item).User && ResponsiblePerson == ((IfcAsset)item).ResponsiblePerson && IncorporationDate == ((IfcAsset)item).IncorporationDate && DepreciatedValue == ((IfcAsset)item).DepreciatedValue;
        }
        
        /// <summary>
        /// Feeds the twelve entries in a fixed order, because the CRC depends on order. Swapping
        /// two arguments gives a different hash for the same data.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> originalValue_7, Entry<IfcId> currentValue_8, Entry<IfcId> totalReplacementCost_9, Entry<IfcId> owner_10, Entry<IfcId> user_11, Entry<IfcId> responsiblePerson_12, Entry<IfcId> incorporationDate_13, Entry<IfcId> depreciatedValue_14)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(objectType_5);
            crc32.Add(identification_6);
            crc32.Add(originalValue_7);
            crc32.Add(currentValue_8);
            crc32.Add(totalReplacementCost_9);
            crc32.Add(owner_10);
            crc32.Add(user_11);
            crc32.Add(responsiblePerson_12);
            crc32.Add(incorporationDate_13);
            crc32.Add(depreciatedValue_14);
            return crc32.Inverse;
        }
        
        /// <summary>
        /// An asset is never an add-on of another record.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        
        /// <summary>
        /// Hashes the content reached through the referenced records rather than the raw ids, so
        /// equal structures in different databases hash alike. It then folds in the hash of this
        /// record's add-on set. GlobalId and OwnerHistory are left out, as in DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            crc32.AddDeepHash(Database, ObjectType, addOns);
            crc32.AddDeepHash(Database, Identification, addOns);
            crc32.AddDeepHash(Database, OriginalValue, addOns);
            crc32.AddDeepHash(Database, CurrentValue, addOns);
            crc32.AddDeepHash(Database, TotalReplacementCost, addOns);
            crc32.AddDeepHash(Database, Owner, addOns);
            crc32.AddDeepHash(Database, User, addOns);
            crc32.AddDeepHash(Database, ResponsiblePerson, addOns);
            crc32.AddDeepHash(Database, IncorporationDate, addOns);
            crc32.AddDeepHash(Database, DepreciatedValue, addOns);
            // Null when no add-on dictionary is given or this id has no entry in it.
            // DeepHashExpressSet receives that null as is.
            var addons = addOns?.TryGetValue(this.IfcId, out var v) == true ? v : null;
            crc32.Add(Database.DeepHashExpressSet(addons, addOns, true));
            return crc32.Inverse;
        }
        
        /// <summary>
        /// Structural equality across databases: each of the twelve fields is compared through the
        /// records it refers to, stopping at the first difference. The add-on sets of both records
        /// are compared last. A null item or an item of another class is never equal.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if(item == null) return false;

            if(item is IfcAsset cItem)
            {
                if(!Database.DeepEquals(Name, thisAddOns, cItem.Database, cItem.Name, itemAddOns)) return false;
                if(!Database.DeepEquals(Description, thisAddOns, cItem.Database, cItem.Description, itemAddOns)) return false;
                if(!Database.DeepEquals(ObjectType, thisAddOns, cItem.Database, cItem.ObjectType, itemAddOns)) return false;
                if(!Database.DeepEquals(Identification, thisAddOns, cItem.Database, cItem.Identification, itemAddOns)) return false;
                if(!Database.DeepEquals(OriginalValue, thisAddOns, cItem.Database, cItem.OriginalValue, itemAddOns)) return false;
                if(!Database.DeepEquals(CurrentValue, thisAddOns, cItem.Database, cItem.CurrentValue, itemAddOns)) return false;
                if(!Database.DeepEquals(TotalReplacementCost, thisAddOns, cItem.Database, cItem.TotalReplacementCost, itemAddOns)) return false;
                if(!Database.DeepEquals(Owner, thisAddOns, cItem.Database, cItem.Owner, itemAddOns)) return false;
                if(!Database.DeepEquals(User, thisAddOns, cItem.Database, cItem.User, itemAddOns)) return false;
                if(!Database.DeepEquals(ResponsiblePerson, thisAddOns, cItem.Database, cItem.ResponsiblePerson, itemAddOns)) return false;
                if(!Database.DeepEquals(IncorporationDate, thisAddOns, cItem.Database, cItem.IncorporationDate, itemAddOns)) return false;
                if(!Database.DeepEquals(DepreciatedValue, thisAddOns, cItem.Database, cItem.DepreciatedValue, itemAddOns)) return false;
                // A missing dictionary or a missing entry becomes null on either side before the
                // add-on sets are compared.
                var addons = thisAddOns?.TryGetValue(this.IfcId, out var v) == true ? v : null;
                var itemAddons = itemAddOns?.TryGetValue(cItem.IfcId, out var vc) == true ? vc : null;
                return Database.DeepEqualsExpressSet(addons, thisAddOns, cItem.Database, itemAddons, itemAddOns, true);
            }
            return false;
        }
    }
}
