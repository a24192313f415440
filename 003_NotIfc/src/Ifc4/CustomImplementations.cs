/*
 * Defines two entity types, a distribution circuit and a distribution control element, whose
 * objects live in an IfcDatabase and are keyed by IfcId and by global id. Each object can be
 * created in four ways: parsed from the split attribute strings of a STEP line, created fresh with
 * Spawn, copied id-for-id into another database with AddCopyTo, or merged into another database
 * with SpawnDeepCopyTo. SpawnDeepCopyTo spawns the referenced entities first and reuses an equal
 * object already in the target when one exists. A CRC content hash over the non-identity
 * attributes lets the target database propose candidate duplicates, and DeepHash and DeepEquals
 * decide real equality by following references and comparing the add-on lists kept in a separate
 * id-to-ids dictionary. The map from source ids to target ids is the state threaded through every
 * copy method, and its guard stops an object from being copied twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

// ReSharper disable once CheckNamespace
namespace NotIfc.Ifc4
{
    /// <summary>
    /// Sealed circuit type with a global id, an owner history, four id-referencing entries and a
    /// predefined-type enum entry. Because no subclass can exist, its equality methods need no
    /// class-id test, unlike the control element below.
    /// </summary>
    public sealed class IfcDistributionCircuit : IfcDistributionSystem
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcDistributionCircuit; }

        /// <summary>
        /// Computes the content hash from the five content attributes, then registers the object
        /// through AddToDatabase, so every object built here is immediately part of that database.
        /// Global id and owner history are not hashed.
        /// </summary>
        public IfcDistributionCircuit(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcDistributionSystemEnum> predefinedType_7) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, predefinedType_7, ComputeContentHash(name_3, description_4, objectType_5, longName_6, predefinedType_7)) { AddToDatabase(); }

        /// <summary>
        /// Takes a precomputed hash and does not register the object. SpawnDeepCopyTo uses it both
        /// for an unregistered probe with a null database and for a copy that it then registers
        /// explicitly.
        /// </summary>
        private IfcDistributionCircuit(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcDistributionSystemEnum> predefinedType_7, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, predefinedType_7, contentHash) { }

        public static IfcDistributionCircuit Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcDistributionSystemEnum> predefinedType_7)
        {
            // Rejects a global id that is already present, so Spawn never creates a second object
            // with the same global id in one database.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcDistributionCircuit.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // New objects take the id after the current maximum. For example, a maximum of 41
            // gives the new object id 42.
            return new IfcDistributionCircuit(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, predefinedType_7);
        }

        /// <summary>
        /// The global id arrives already parsed, so index 0 of data is not read and attributes
        /// start at index 1. A failing field is logged, replaced by a Null entry and clears the
        /// success flag, but parsing continues. The object is always constructed and registered, so
        /// the caller gets a usable object together with the flag.
        /// </summary>
        public static (bool, IfcBase) TryDistributionCircuitFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            // A missing trailing field is read as "$", the STEP null marker. For example, a list
            // of 4 strings leaves objectType, longName and predefinedType as "$".
            string field = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcDistributionCircuit {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {field}");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcDistributionCircuit {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {field}");
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcDistributionCircuit {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {field}");
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcDistributionCircuit {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {field}");
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> longName_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcDistributionCircuit {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {field}");
                longName_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 6 ? data[6] : "$";
            // The enum falls back to its NULL member under a Null data flag, keeping the entry
            // consistent with the other failed fields.
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcDistributionSystemEnum> predefinedType_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcDistributionCircuit {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcDistributionSystemEnum> from {field}");
                predefinedType_7 = new Entry<IfcDistributionSystemEnum>(DataEntry.Null, IfcDistributionSystemEnum.NULL);
            }
            // Goes through the public constructor, so the object is added to the database even
            // when success is false.
            return (success, new IfcDistributionCircuit(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, predefinedType_7));
        }

        /// <summary>
        /// Writes the attributes in the same order the parser above reads them. Entries that may
        /// hold select values go through SelectToIfcString with the database, while owner history
        /// is written as a plain reference.
        /// </summary>
        public override string ToString() { return $"{ImportIO.ToIfcString(IfcId)}= IFCDISTRIBUTIONCIRCUIT({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ObjectType, Database)},{ImportIO.SelectToIfcString(LongName, Database)},{ImportIO.ToIfcString(PredefinedType)});"; }

        /// <summary>
        /// Contributes no ids of its own, because every reference is held by attributes declared on
        /// the base type.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

        /// <summary>
        /// Translates every id through map with IfcIdCopy, including this object's own id, and
        /// carries over the global id and enum unchanged. The public constructor registers the copy
        /// in other. Unlike SpawnDeepCopyTo, no duplicate search is made, so map must already hold
        /// the target ids.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { IfcId id_0_copy = this.IfcId.IfcIdCopy(map); Entry<IfcId> ownerHistory_2_copy = OwnerHistory.IfcIdCopy(map); Entry<IfcId> name_3_copy = Name.IfcIdCopy(map); Entry<IfcId> description_4_copy = Description.IfcIdCopy(map); Entry<IfcId> objectType_5_copy = ObjectType.IfcIdCopy(map); Entry<IfcId> longName_6_copy = LongName.IfcIdCopy(map); new IfcDistributionCircuit(other, id_0_copy, GlobalId, ownerHistory_2_copy, name_3_copy, description_4_copy, objectType_5_copy, longName_6_copy, PredefinedType); }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An object already in map was copied or matched earlier, so shared references are
            // handled once.
            if (!map.ContainsKey(this.IfcId))
            {
                // Referenced entities are spawned first, so their target ids are in map and the
                // copied entries point into the target database.
                Entry<IfcId> ownerHistory_copy = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_copy = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_copy = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> objectType_copy = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> longName_copy = LongName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // A global id already used in the target is replaced by a fresh one, keeping
                // global ids unique there.
                QGuid g = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                uint hash = ComputeContentHash(name_copy, description_copy, objectType_copy, longName_copy, PredefinedType);
                // The probe has a null database and is never registered. It is only handed to
                // ExistingIfcId, which returns ids of target objects with matching content, or
                // null.
                var existing = target.ExistingIfcId(new IfcDistributionCircuit(null, IfcId.Null, g, ownerHistory_copy, name_copy, description_copy, objectType_copy, longName_copy, PredefinedType, hash));
                // Candidates are tried in ascending id order, so the lowest-numbered deep-equal
                // match wins whatever order the collection had. A match is recorded in map and the
                // method returns without creating an object or spawning add-ons.
                if (existing != null) foreach (var id in existing.OrderBy(x => x.Id))
                    {
                        var target_existing_object_candidate = (IfcDistributionCircuit)target.GetObject(id);
                        if (DeepEquals(thisAddOns, target_existing_object_candidate, targetAddOns, false))
                        {
                            map.Add(this.IfcId, id);
                            return;
                        }
                    }
                // With no match, the copy takes the next free id (a maximum of 100 gives 101). It
                // is registered explicitly because the private constructor does not register.
                var item = new IfcDistributionCircuit(target, new IfcId(target.MaxIfcId() + 1), g, ownerHistory_copy, name_copy, description_copy, objectType_copy, longName_copy, PredefinedType, hash);
                item.AddToDatabase();
                // The mapping is in place before add-ons are spawned, so any recursive call that
                // reaches this object again stops at the guard above.
                map.Add(this.IfcId, item.IfcId);

                // Spawn AddOns to IfcDistributionCircuit

                if (thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns != null)
                {
                    // Add-on ids that resolve to no object in the source database are dropped.
                    // Each remaining add-on is spawned hooked to the new target id.
                    foreach (IfcBase addonItem in addOns.Select(id => (IfcBase)Database.GetObject(id)).Where(x => x != null))
                    {
                        addonItem.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Left empty because this type hooks onto no host; AddOnTo below returns no ids.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Adds the identity attributes, global id and owner history, to the content comparison
        /// done by SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item) { if (item != null && item is IfcDistributionCircuit x) return (GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory && SameContent(x)); return false; }
        /// <summary>
        /// Compares exactly the five attributes that ComputeContentHash covers, so objects equal
        /// here also produce equal content hashes.
        /// </summary>
        public override bool SameContent(IIfcBase item) { if (item != null && item is IfcDistributionCircuit x) return (Name == x.Name && Description == x.Description && ObjectType == x.ObjectType && LongName == x.LongName && PredefinedType == x.PredefinedType); return false; }

        /// <summary>
        /// CRC32 over the content attributes in declaration order. Identity attributes are excluded
        /// so that copies with a new global id can still be found as duplicates.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcDistributionSystemEnum> predefinedType_7)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(longName_6);
            // The enum is hashed as its data-flag byte, plus its value byte only when the flag is
            // Value. Two Null entries therefore hash alike whatever value they carry.
            crc.Add((byte)predefinedType_7.Data);
            if (predefinedType_7.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_7.Value);
            return crc.Inverse;
        }

        // AddOnTo IfcDistributionCircuit

        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Referenced entries go through AddDeepHash with the database and the add-on map, so
        /// referenced objects can be followed instead of hashing raw ids. Global id and owner
        /// history are left out, matching DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, LongName, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            // Deep Comparison of AddOns
            List<IfcId> thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var v) ? v : null;
            // This object's add-on list, or null when it has none, is folded in as one set hash.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Structural equality that may span two databases. It rejects null and other types,
        /// compares the four referenced entries deeply, compares the enum directly, then compares
        /// the two add-on lists as sets. Global id and owner history are not compared, so
        /// SpawnDeepCopyTo can match an object whose global id differs.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcDistributionCircuit x)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, LongName, thisAddOns, x.Database, x.LongName, itemAddOns)) { return false; }
            // The enum holds no reference, so plain entry equality is enough.
            if (PredefinedType != x.PredefinedType) { return false; }
            // Deep Comparison of AddOns
            List<IfcId> thisAddOns1 = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var w1)) ? w1 : null;
            List<IfcId> itemAddOns1 = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var w2)) ? w2 : null;
            // Each add-on list is looked up under its own object's id in its own dictionary. A
            // missing entry becomes null before the set comparison.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns1, thisAddOns, x.Database, itemAddOns1, itemAddOns, true);
        }
    }

    /// <summary>
    /// Not sealed, so subclasses reuse its protected constructor. Its equality methods check the
    /// exact class id because the pattern test alone would accept a subclass instance.
    /// </summary>
    public class IfcDistributionControlElement : IfcDistributionElement
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcDistributionControlElement; }

        /// <summary>
        /// Hashes all six content attributes, including placement and representation, and then
        /// registers the object in the database.
        /// </summary>
        public IfcDistributionControlElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8)) { AddToDatabase(); }

        /// <summary>
        /// Takes a precomputed hash and does not register. Subclasses and the unregistered probe in
        /// SpawnDeepCopyTo use it.
        /// </summary>
        protected IfcDistributionControlElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) { }

        public static IfcDistributionControlElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            // Fails on a duplicate global id, then assigns the id after the current maximum, as
            // the circuit's Spawn does.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcDistributionControlElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcDistributionControlElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
        }

        /// <summary>
        /// Seven attributes sit at indices 1 to 7, so a list shorter than 8 leaves the trailing
        /// ones as "$". A failing field is logged, set to Null and clears the success flag, and
        /// parsing continues.
        /// </summary>
        public static (bool, IfcBase) TryDistributionControlElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            string field = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcDistributionControlElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {field}");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcDistributionControlElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {field}");
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcDistributionControlElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {field}");
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcDistributionControlElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {field}");
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcDistributionControlElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {field}");
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcDistributionControlElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {field}");
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcDistributionControlElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {field}");
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // The object is constructed and registered even when some fields failed.
            return (success, new IfcDistributionControlElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
        }

        /// <summary>
        /// Placement and representation are written as plain references, while the select-capable
        /// entries go through SelectToIfcString.
        /// </summary>
        public override string ToString() { return $"{ImportIO.ToIfcString(IfcId)}= IFCDISTRIBUTIONCONTROLELEMENT({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ObjectType, Database)},{ImportIO.ToIfcString(ObjectPlacement)},{ImportIO.ToIfcString(Representation)},{ImportIO.SelectToIfcString(Tag, Database)});"; }

        /// <summary>
        /// Builds a new object with the same IfcId and attributes but the given placement and
        /// representation. A null id becomes a Null entry rather than a Value around a null id.
        /// Because it uses the public constructor, the new object is also passed to AddToDatabase.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) => new IfcDistributionControlElement(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag);

        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

        /// <summary>
        /// Remaps all seven reference entries and this object's id through map, keeps the global
        /// id, and registers the copy in other without a duplicate search.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { IfcId id_0_copy = this.IfcId.IfcIdCopy(map); Entry<IfcId> ownerHistory_2_copy = OwnerHistory.IfcIdCopy(map); Entry<IfcId> name_3_copy = Name.IfcIdCopy(map); Entry<IfcId> description_4_copy = Description.IfcIdCopy(map); Entry<IfcId> objectType_5_copy = ObjectType.IfcIdCopy(map); Entry<IfcId> objectPlacement_6_copy = ObjectPlacement.IfcIdCopy(map); Entry<IfcId> representation_7_copy = Representation.IfcIdCopy(map); Entry<IfcId> tag_8_copy = Tag.IfcIdCopy(map); new IfcDistributionControlElement(other, id_0_copy, GlobalId, ownerHistory_2_copy, name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, tag_8_copy); }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Skips objects already copied or matched, so shared references are processed once.
            if (!map.ContainsKey(this.IfcId))
            {
                // Placement, representation and the other references are spawned before this
                // object, so their target ids are known.
                Entry<IfcId> ownerHistory_copy = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_copy = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_copy = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> objectType_copy = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> objectPlacement_copy = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> representation_copy = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> tag_copy = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // A global id already present in the target is replaced by a fresh one.
                QGuid g = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                uint hash = ComputeContentHash(name_copy, description_copy, objectType_copy, objectPlacement_copy, representation_copy, tag_copy);
                // Unregistered probe with a null database, used only to ask the target for ids
                // with matching content.
                var existing = target.ExistingIfcId(new IfcDistributionControlElement(null, IfcId.Null, g, ownerHistory_copy, name_copy, description_copy, objectType_copy, objectPlacement_copy, representation_copy, tag_copy, hash));
                // The lowest-numbered candidate that is deep-equal is reused, and the method
                // returns without spawning add-ons.
                if (existing != null) foreach (var id in existing.OrderBy(x => x.Id))
                    {
                        var target_existing_object_candidate = (IfcDistributionControlElement)target.GetObject(id);
                        if (DeepEquals(thisAddOns, target_existing_object_candidate, targetAddOns, false))
                        {
                            map.Add(this.IfcId, id);
                            return;
                        }
                    }
                // Otherwise the copy takes the next id after the target's maximum and is
                // registered explicitly.
                var item = new IfcDistributionControlElement(target, new IfcId(target.MaxIfcId() + 1), g, ownerHistory_copy, name_copy, description_copy, objectType_copy, objectPlacement_copy, representation_copy, tag_copy, hash);
                item.AddToDatabase();
                // Recorded before add-ons are spawned, so re-entry through them stops at the
                // guard.
                map.Add(this.IfcId, item.IfcId);

                // Spawn AddOns to IfcDistributionControlElement

                if (thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns != null)
                {
                    foreach (IfcBase addonItem in addOns.Select(id => (IfcBase)Database.GetObject(id)).Where(x => x != null))
                    {
                        addonItem.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Left empty because this type is not an add-on of any host.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Adds the identity attributes to the content comparison.
        /// </summary>
        public override bool SameData(IIfcBase item) { if (item != null && item is IfcDistributionControlElement x) return (GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory && SameContent(x)); return false; }
        /// <summary>
        /// The class-id test rejects subclass instances that pass the pattern test, so a subclass
        /// never counts as the same content as this base type.
        /// </summary>
        public override bool SameContent(IIfcBase item) { if (item != null && item is IfcDistributionControlElement x) return (IfcClassId.IfcDistributionControlElement == x.ClassId() && Name == x.Name && Description == x.Description && ObjectType == x.ObjectType && ObjectPlacement == x.ObjectPlacement && Representation == x.Representation && Tag == x.Tag); return false; }

        /// <summary>
        /// No enum attribute here, so the hash is simply the six entries in declaration order.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            return crc.Inverse;
        }

        // AddOnTo IfcDistributionControlElement

        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Follows all six referenced entries through AddDeepHash, then folds in this object's
        /// add-on set. Owner history and global id are excluded, as in DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            // Deep Comparison of AddOns
            List<IfcId> thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var v) ? v : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcDistributionControlElement x)) return false;
            // Exact class match is required, so comparing against a subclass instance returns
            // false.
            if (IfcClassId.IfcDistributionControlElement != x.ClassId()) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, x.Database, x.Representation, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, x.Database, x.Tag, itemAddOns)) { return false; }
            // Deep Comparison of AddOns
            List<IfcId> thisAddOns1 = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var w1)) ? w1 : null;
            List<IfcId> itemAddOns1 = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var w2)) ? w2 : null;
            // Add-on lists come from each object's own dictionary, and the lists are compared as
            // sets.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns1, thisAddOns, x.Database, itemAddOns1, itemAddOns, true);
        }

        /// <summary>
        /// Enumerates lazily and rescans every IfcRelFlowControlElements in the database on each
        /// enumeration. It keeps the relations whose RelatedControlElements has a Value flag, is
        /// non-null and contains this object's id, so the cost grows with the number of such
        /// relations.
        /// </summary>
        public IEnumerable<IfcRelFlowControlElements> AssignedToFlowElement => Database.GetAllEntitiesOfType(IfcClassId.IfcRelFlowControlElements).Select(x => (IfcRelFlowControlElements)x).Where(x => x.RelatedControlElements.Data == DataEntry.Value && x.RelatedControlElements.Value != null && x.RelatedControlElements.Value.Contains(IfcId));
    }
}
