/*
 * Holds one wall record of an IfcDatabase and handles its whole lifecycle: parsing from split
 * field strings, creating with a fresh id, writing back as a STEP line, and copying into another
 * database. Every object built through the public constructor computes a content hash over the
 * fields other than GlobalId and OwnerHistory, then registers itself. The private constructor
 * takes a precomputed hash and does not register. SpawnDeepCopyTo uses it to build an unregistered
 * probe for finding equal walls already in the target. When it finds none, it builds the real copy
 * and registers it explicitly. SameContent, ComputeContentHash, DeepHash and DeepEquals all cover
 * the same field set: everything except GlobalId and OwnerHistory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static ImportIO;

namespace NotIfc.Ifc4
{
    public sealed class IfcWallStandardCase : Ifc4.IfcWall
    {

    #region IIfcBase

        public override IfcClassId ClassId() { return IfcClassId.IfcWallStandardCase; }

        /// <summary>
        /// Chains to the private constructor with a hash computed from the content fields, then
        /// adds the finished object to its database. Spawn, TryWallStandardCaseFromIfcString,
        /// UpdateWithGeometry and AddCopyTo all build through here, so each of them registers its
        /// result as a side effect.
        /// </summary>
        public IfcWallStandardCase(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcWallTypeEnum> predefinedType_9) : this(database, id,globalId_1,  ownerHistory_2,  name_3,  description_4,  objectType_5,  objectPlacement_6,  representation_7,  tag_8,  predefinedType_9, ComputeContentHash(name_3,  description_4,  objectType_5,  objectPlacement_6,  representation_7,  tag_8,  predefinedType_9))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Unlike the public constructor, this one never calls AddToDatabase. That lets
        /// SpawnDeepCopyTo build a probe with a null database that is never registered, and lets it
        /// decide when the real copy gets added.
        /// </summary>
        IfcWallStandardCase(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcWallTypeEnum> predefinedType_9, uint contentHash) : base(database, id,globalId_1,  ownerHistory_2,  name_3,  description_4,  objectType_5,  objectPlacement_6,  representation_7,  tag_8,  predefinedType_9, contentHash)
        {
        }
#endregion

#region Statics

        /// <summary>
        /// Fails on a duplicate GlobalId instead of creating a second object with the same guid.
        /// The new id is one past the current maximum: for example, a database whose highest id is
        /// 41 gets 42.
        /// </summary>
        public static IfcWallStandardCase Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcWallTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcWallStandardCase.Spawn : database already contains guid " + globalId_1.IfcGuid); }
            return new IfcWallStandardCase(db, new IfcId(db.MaxIfcId() + 1), globalId_1,  ownerHistory_2,  name_3,  description_4,  objectType_5,  objectPlacement_6,  representation_7,  tag_8,  predefinedType_9);
        }
        /// <summary>
        /// Reads fields by position, with index 0 skipped because the global id arrives already
        /// parsed. Missing trailing positions read as "$", the STEP unset marker. For example, a
        /// list of 5 strings leaves indices 5 to 8, from placement through predefined type, as "$".
        /// </summary>
        public static (bool, IfcBase) TryWallStandardCaseFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;

            //Entry<IfcId> ownerHistory_2
            string s = 1 < data.Count ? data[1] : "$";
            // Each field follows the same pattern. On a parse failure it logs a warning, marks the
            // whole result as unsuccessful, and falls back to a Null entry so construction can
            // still go ahead.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcWallStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            //Entry<IfcId> name_3
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcWallStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            //Entry<IfcId> description_4
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcWallStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            //Entry<IfcId> objectType_5
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcWallStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            //Entry<IfcId> objectPlacement_6
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcWallStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            //Entry<IfcId> representation_7
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcWallStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            //Entry<IfcId> tag_8
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcWallStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            //Entry<IfcWallTypeEnum> predefinedType_9
            s = 8 < data.Count ? data[8] : "$";
            // The enum field falls back to IfcWallTypeEnum.NULL rather than IfcId.Null, but the
            // Null data flag is the same as for the other fields.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcWallTypeEnum> predefinedType_9)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcWallStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcWallTypeEnum> from " + s); predefinedType_9 = new Entry<IfcWallTypeEnum>(DataEntry.Null,IfcWallTypeEnum.NULL); }

            // The object is built, and so added to the database, even when success is false.
            // Callers must check the flag themselves if they want to drop partially parsed walls.
            return (success, new IfcWallStandardCase(database, id, globalId_1,  ownerHistory_2,  name_3,  description_4,  objectType_5,  objectPlacement_6,  representation_7,  tag_8,  predefinedType_9));
        }
#endregion

#region Functions

         /// <summary>
         /// Emits the fields in the same order the parser reads them. Name, Description, ObjectType
         /// and Tag go through SelectToIfcString with the Database passed along, while the other
         /// fields are written directly from their entries.
         /// </summary>
         public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCWALLSTANDARDCASE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString( OwnerHistory) + "," + ImportIO.SelectToIfcString(Name,Database) + "," + ImportIO.SelectToIfcString(Description,Database) + "," + ImportIO.SelectToIfcString(ObjectType,Database) + "," + ImportIO.ToIfcString( ObjectPlacement) + "," + ImportIO.ToIfcString( Representation) + "," + ImportIO.SelectToIfcString(Tag,Database) + "," + ImportIO.ToIfcString( PredefinedType) + ");"; }

        /// <summary>
        /// Returns a new object with the same IfcId and GlobalId, replacing only placement and
        /// representation. A null id becomes a Null-flagged entry rather than a Value entry holding
        /// a null id. The constructor takes placement before representation, which is the reverse
        /// of this method's parameter order.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            return new IfcWallStandardCase(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, (new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId)), (new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId)), Tag, PredefinedType);
        }
#endregion

#region interfaces

#region IIfcObjectDefinition

        /// <summary>
        /// Adds no referenced ids of its own beyond what the base type reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
#endregion

#region IIfcBuildingElement

        /// <summary>
        /// Remaps this object's id and every id-valued field through map. GlobalId and
        /// PredefinedType are carried over unchanged. The copy registers itself in other through
        /// the public constructor and is not returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId idNew = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> ownerHistory_2New = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> name_3New = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> description_4New = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> objectType_5New = ImportExtensions.IfcIdCopy(ObjectType, map);
            Entry<IfcId> objectPlacement_6New = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
            Entry<IfcId> representation_7New = ImportExtensions.IfcIdCopy(Representation, map);
            Entry<IfcId> tag_8New = ImportExtensions.IfcIdCopy(Tag, map);
            new IfcWallStandardCase(other, idNew, GlobalId, ownerHistory_2New, name_3New, description_4New, objectType_5New, objectPlacement_6New, representation_7New, tag_8New, PredefinedType);
        }
#endregion

#region IIfcWallStandardCase

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An id already in map has been copied or matched, so returning early stops a wall
            // reached by several paths from being copied twice.
            if (map.ContainsKey(IfcId)) { return; }
            // Referenced objects are copied first, so the new entries hold target-database ids.
            // Those ids are needed both for the content hash and for the duplicate search.
            Entry<IfcId> ownerHistory_2New = ImportExtensions.IfcIdSpawn(OwnerHistory, this.Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> name_3New = ImportExtensions.IfcIdSpawn(Name, this.Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> description_4New = ImportExtensions.IfcIdSpawn(Description, this.Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> objectType_5New = ImportExtensions.IfcIdSpawn(ObjectType, this.Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> objectPlacement_6New = ImportExtensions.IfcIdSpawn(ObjectPlacement, this.Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> representation_7New = ImportExtensions.IfcIdSpawn(Representation, this.Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> tag_8New = ImportExtensions.IfcIdSpawn(Tag, this.Database, thisAddOns, target, targetAddOns, map);
            // If the target already holds this guid, a fresh one is generated so guids stay unique
            // in the target.
            QGuid guid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
            uint hash = ComputeContentHash(name_3New, description_4New, objectType_5New, objectPlacement_6New, representation_7New, tag_8New, PredefinedType);
            // The probe has no database and is never registered. It exists only to be passed to
            // ExistingIfcId together with the hash of the remapped fields.
            IEnumerable<IfcId> candidates = target.ExistingIfcId(new IfcWallStandardCase(null, IfcId.Null, guid,  ownerHistory_2New,  name_3New,  description_4New,  objectType_5New,  objectPlacement_6New,  representation_7New,  tag_8New,  PredefinedType, hash));
            if (candidates != null)
            {
                // Sorting by id makes the match deterministic: when several equal walls exist, the
                // lowest id is reused.
                foreach (IfcId candidateid in candidates.OrderBy(x => x.Id))
                {
                    IfcWallStandardCase candidate = (IfcWallStandardCase)target.GetObject(candidateid);
                    if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
                    {
                        // A deep-equal existing wall is reused instead of copied, and map records
                        // that reuse so later lookups resolve to it.
                        map.Add(IfcId, candidateid);
                        return;
                    }
                }
            }
            // This path is reached only when there is no candidate list or no candidate is
            // deep-equal. The new id follows the same max-plus-one rule as Spawn.
            IfcWallStandardCase spawned = new IfcWallStandardCase(target, new IfcId(target.MaxIfcId() + 1), guid,  ownerHistory_2New,  name_3New,  description_4New,  objectType_5New,  objectPlacement_6New,  representation_7New,  tag_8New,  PredefinedType, hash);
            spawned.AddToDatabase();
            // The mapping is recorded before add-ons are copied, so add-ons hooking onto this wall
            // can find its new id through map.
            map.Add(IfcId, spawned.IfcId);
            if (thisAddOns.TryGetValue(IfcId, out List<IfcId> adds) && adds != null)
            {
                // Each add-on of this wall is copied onto the new wall's id. Ids that resolve to
                // no object are skipped, and so is a null list.
                foreach (IfcBase add in adds.Select(id => Database.GetObject(id)).Where(x => x != null)) { add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawned.IfcId); }
            }
        }
        /// <summary>
        /// Does nothing when called, since a wall never attaches as an add-on; AddOnTo returns no
        /// hosts.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        /// <summary>
        /// Stricter than SameContent: GlobalId and OwnerHistory must also match before the content
        /// fields are compared.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (!(item is IfcWallStandardCase similar)) { return false; }
            if (GlobalId != similar.GlobalId) { return false; }
            if (OwnerHistory != similar.OwnerHistory) { return false; }
            return SameContent(similar);
        }

        /// <summary>
        /// Compares the entries themselves, so two walls pointing to different but identical
        /// objects still count as different here. DeepEquals is the method that follows references.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (!(item is IfcWallStandardCase similar)) { return false; }
            if (Name != similar.Name) { return false; }
            if (Description != similar.Description) { return false; }
            if (ObjectType != similar.ObjectType) { return false; }
            if (ObjectPlacement != similar.ObjectPlacement) { return false; }
            if (Representation != similar.Representation) { return false; }
            if (Tag != similar.Tag) { return false; }
            if (PredefinedType != similar.PredefinedType) { return false; }
            return true;
        }

        /// <summary>
        /// Hashes the six id entries, then the predefined type's data flag. The enum value is
        /// hashed only when the flag is Value, so a Null entry and a set value give different
        /// inputs. Leaves out GlobalId and OwnerHistory so a wall re-spawned under a new guid can
        /// still match.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcWallTypeEnum> predefinedType_9)
        {
            Crc32 hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(objectType_5);
            hash.Add(objectPlacement_6);
            hash.Add(representation_7);
            hash.Add(tag_8);
            hash.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) { hash.Add((byte)(int)predefinedType_9.Value); }
            return hash.Inverse;
        }

        /// <summary>
        /// Always empty: a wall is never attached to a host as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Hashes what the referenced objects contain rather than their ids, so equal walls in
        /// databases with different numbering can hash alike. The wall's own add-ons are hashed as
        /// a set, using a null list when addOns is null or holds no entry for this id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ObjectType, addOns);
            hash.AddDeepHash(Database, ObjectPlacement, addOns);
            hash.AddDeepHash(Database, Representation, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) { hash.Add((byte)(int)PredefinedType.Value); }
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addsout)) ? addsout : null, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Compares each referenced field across the two databases by content, compares the enum
        /// entry directly, then compares the two walls' add-on sets. Each add-on list is looked up
        /// under its own wall's id in its own dictionary. GlobalId and OwnerHistory are not
        /// compared, matching ComputeContentHash.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            if (!(item is IfcWallStandardCase candidate)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, candidate.Database, candidate.Name, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, candidate.Database, candidate.Description, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, candidate.Database, candidate.ObjectType, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, candidate.Database, candidate.ObjectPlacement, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, candidate.Database, candidate.Representation, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, candidate.Database, candidate.Tag, itemAddOns)) { return false; }
            if (PredefinedType != candidate.PredefinedType) { return false; }
            return SharedDeepComparison.DeepEqualsExpressSet(Database, (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisout)) ? thisout : null, thisAddOns, candidate.Database, (itemAddOns != null && itemAddOns.TryGetValue(candidate.IfcId, out List<IfcId> itemout)) ? itemout : null, itemAddOns, true);
        }
#endregion
#endregion
    }
}
