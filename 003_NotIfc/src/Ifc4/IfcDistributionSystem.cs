/*
 * Models an IFC4 distribution-system entity in an in-memory IfcDatabase, adding two attributes to
 * its parent. It can be built from direct values, from parsed STEP attribute strings, or as a copy
 * in another database, and it writes itself back out as a STEP instance line. A content hash over
 * the non-identity attributes is computed at construction. SpawnDeepCopyTo reuses that hash to
 * find possible duplicates in a target database before creating a new entity. Comparison is
 * layered: SameData adds identity fields to SameContent, while DeepHash and DeepEquals follow
 * references and add-on lists across databases.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
/*
ENTITY IfcDistributionSystem
   SUBTYPE OF (IfcSystem);
      LongName                              : OPTIONAL,IfcLabel;
      PredefinedType                        : IfcDistributionSystemEnum;
*/

namespace NotIfc.Ifc4
{
    /// <summary>
    /// IFC Class IfcDistributionSystem.
    /// </summary>
    public class IfcDistributionSystem : IfcSystem
    {
        // attributes
        public readonly Entry<IfcId> LongName;
        /// <summary>
        /// Holds a data-state flag plus an enum value; the hash routines add the value byte only
        /// when the flag is Value.
        /// </summary>
        public readonly Entry<IfcDistributionSystemEnum> PredefinedType;

	#region constructor parsing

		public override IfcClassId ClassId() { return IfcClassId.IfcDistributionSystem; }

        //declarations
        public IfcDistributionSystem(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcDistributionSystemEnum> predefinedType_7) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, predefinedType_7, ComputeContentHash(name_3, description_4, objectType_5, longName_6, predefinedType_7))
        {
            // Only this public constructor registers the object; the protected one does not, so
            // SpawnDeepCopyTo can build an unregistered probe.
            AddToDatabase();
        }
        /// <summary>
        /// Takes a precomputed content hash so SpawnDeepCopyTo can hash once and reuse it for both
        /// the lookup probe and the real entity; the caller must call AddToDatabase itself.
        /// </summary>
        protected IfcDistributionSystem(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcDistributionSystemEnum> predefinedType_7, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
        {
            LongName = longName_6;
            PredefinedType = predefinedType_7;
        }
        public static IfcDistributionSystem Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcDistributionSystemEnum> predefinedType_7)
        {
            // A GUID already in the database makes this throw instead of creating a duplicate; the
            // new id is one past the current maximum, e.g. 121 when the maximum is 120.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcDistributionSystem.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcDistributionSystem(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, predefinedType_7);
        }
        /// <summary>
        /// Data holds the raw attribute strings; index 0 is the GlobalId, which the caller has
        /// already parsed, so reading starts at index 1. A bad attribute logs a warning, is
        /// replaced by a null entry and clears ok, but parsing goes on, so an entity is still
        /// returned.
        /// </summary>
        public static (bool, IfcBase) TryDistributionSystemFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool ok = true;
            int osData = 1;
            // Attributes past the end of the list are read as "$", so a four-item list yields null
            // for indices 4, 5 and 6 rather than failing.
            string str = osData < data.Count ? data[osData] : "$"; 
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcDistributionSystem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            osData = 2;
            str = osData < data.Count ? data[osData] : "$"; 
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcDistributionSystem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            osData = 3;
            str = osData < data.Count ? data[osData] : "$"; 
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcDistributionSystem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            osData = 4;
            str = osData < data.Count ? data[osData] : "$"; 
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcDistributionSystem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            osData = 5;
            str = osData < data.Count ? data[osData] : "$"; 
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> longName_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcDistributionSystem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                longName_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            osData = 6;
            str = osData < data.Count ? data[osData] : "$"; 
            // The enum attribute falls back to IfcDistributionSystemEnum.NULL with a null flag,
            // matching the null id used for the reference attributes.
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcDistributionSystemEnum> predefinedType_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcDistributionSystem " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcDistributionSystemEnum> from " + str);
                predefinedType_7 = new Entry<IfcDistributionSystemEnum>(DataEntry.Null, IfcDistributionSystemEnum.NULL);
            }
            // Goes through the public constructor, so the entity is added to the database even
            // when ok is false.
            return (ok, new IfcDistributionSystem(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, predefinedType_7));
        }
        public override string ToString()
        {
            // Reference and select attributes print through SelectToIfcString with the database;
            // GlobalId, OwnerHistory and the enum print directly.
            return this.IfcId.ToIfcString() + "= IFCDISTRIBUTIONSYSTEM(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + LongName.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");";
        }

        // referenced objects
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach(IfcId id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            // LongName is the only added attribute that can hold an id; PredefinedType is an enum,
            // and null ids are skipped.
            if( LongName.Data == DataEntry.Value)
            {
                IfcId id = LongName.Value;
                if( !id.IsNull) yield return LongName.Value;
            }
            yield break;
        }
#endregion constructor parsing

        #region copy
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id is translated through the map, so referenced entities need entries there;
            // GlobalId and PredefinedType carry no ids and are passed over as they are.
            IfcId newId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> longName_6 = LongName.IfcIdCopy(map);
            QGuid globalId = GlobalId;
            new IfcDistributionSystem(other, newId, globalId, ownerHistory_2, name_3, description_4, objectType_5, longName_6, PredefinedType);
        }
        #endregion copy

        #region spawn
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // check map before spawning referenced ids
            if( map.ContainsKey(this.IfcId)) return;
            // Referenced entities are spawned first, so their target ids exist and the content
            // hash below is computed over target-side references.
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> longName_6 = LongName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // try avoid spawning to keep system smaller and faster
            QGuid targetGuid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
            // check if it is there
            uint hash = ComputeContentHash(name_3, description_4, objectType_5, longName_6, PredefinedType);
            // The probe has no database and a null id and is never registered; it only lets
            // ExistingIfcId look up entities with the same hash.
            var existingIds = target.ExistingIfcId(new IfcDistributionSystem(null, IfcId.Null, targetGuid, ownerHistory_2, name_3, description_4, objectType_5, longName_6, PredefinedType, hash));
            if( existingIds != null)
            {
                // Candidates are tried in ascending id order, so the lowest-id deep-equal match
                // wins and repeated runs pick the same one.
                foreach(IfcId id in existingIds.OrderBy( x => x.Id))
                {
                    IfcDistributionSystem it = (IfcDistributionSystem)target.GetObject(id);
                    if(DeepEquals(thisAddOns, it, targetAddOns, false))
                    {
                        // A match only records the mapping; nothing is created, and this object's
                        // add-ons are not spawned.
                        map.Add(IfcId, id);
                        return;
                    }
                }
            }
            // add to target
            IfcDistributionSystem e = new IfcDistributionSystem(target, new IfcId(target.MaxIfcId() + 1), targetGuid, ownerHistory_2, name_3, description_4, objectType_5, longName_6, PredefinedType, hash);
            // Needed because the protected constructor leaves registration to the caller.
            e.AddToDatabase();
            // Mapped before add-ons are spawned, so lookups made while spawning them already find
            // this object.
            map.Add(IfcId, e.IfcId);
            if(thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOn))
            {
                if (thisAddOn != null)
                {
                    // Add-on ids that resolve to no object are skipped; each remaining one is
                    // attached to the new entity's id.
                    foreach (IfcBase toBeAdded in thisAddOn.Select(id => Database.GetObject(id)).Where(x => x != null))
                        toBeAdded.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, e.IfcId);
                }
            }
        }
        /// <summary>
        /// Does nothing; this entity is never attached to a host, matching AddOnTo returning no
        /// hosts.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        #endregion spawn

        #region compare
        /// <summary>
        /// Adds the identity fields GlobalId and OwnerHistory to the content check.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if(item == null) return false;
            if(!(item is IfcDistributionSystem right)) return false;
            if(GlobalId != right.GlobalId) return false;
            if( OwnerHistory != right.OwnerHistory) return false;
            return SameContent(right);
        }
        /// <summary>
        /// Ignores GlobalId and OwnerHistory and compares references as raw ids without following
        /// them, so it only fits objects in the same database.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if(item == null) return false;
            if(!(item is IfcDistributionSystem right)) return false;
            // Rejects any object whose ClassId differs, so a subtype that overrides ClassId never
            // matches.
            if( IfcClassId.IfcDistributionSystem != right.ClassId()) return false;
            if( Name != right.Name) return false;
            if( Description != right.Description) return false;
            if( ObjectType != right.ObjectType) return false;
            if( LongName != right.LongName) return false;
            if( PredefinedType != right.PredefinedType) return false;
            return true;
        }
        /// <summary>
        /// Covers the same attributes as SameContent, so content-equal objects hash alike even
        /// under a new GUID. The enum adds its flag byte and, only when the flag is Value, the
        /// value byte, so all null entries hash the same.
        /// </summary>
        private static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcDistributionSystemEnum> predefinedType_7)
        {
            Crc32 hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(objectType_5);
            hash.Add(longName_6);
            hash.Add((byte)predefinedType_7.Data);
            if(predefinedType_7.Data == DataEntry.Value) hash.Add((byte)predefinedType_7.Value);
            return hash.Inverse;
        }
        /// <summary>
        /// Reports no host entities, so this entity is never treated as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
           return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// References are hashed through AddDeepHash, which is given the database and add-on map;
        /// this object's own add-on list, or null when absent, is then hashed as a set and folded
        /// in.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            hash.AddDeepHash(Database, this.Name, addOns);
            hash.AddDeepHash(Database, this.Description, addOns);
            hash.AddDeepHash(Database, this.ObjectType, addOns);
            hash.AddDeepHash(Database, this.LongName, addOns);
            hash.Add((byte)PredefinedType.Data); if( PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
            List<IfcId> thisAddOn = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ar) ? ar : null;
            hash.Add(Database.DeepHashExpressSet(thisAddOn, addOns, true));
            return hash.Inverse;
        }
        /// <summary>
        /// Reference attributes are compared through the database, each side using its own database
        /// and add-on map; the enum is compared directly. The add-on lists of both objects, null
        /// when absent, must then match as sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if(item == null) return false;
            if(!(item is IfcDistributionSystem right)) return false;
            if(IfcClassId.IfcDistributionSystem != right.ClassId()) return false;
            if(!Database.DeepEquals(Name, thisAddOns, right.Database, right.Name, itemAddOns)) return false;
            if(!Database.DeepEquals(Description, thisAddOns, right.Database, right.Description, itemAddOns)) return false;
            if(!Database.DeepEquals(ObjectType, thisAddOns, right.Database, right.ObjectType, itemAddOns)) return false;
            if(!Database.DeepEquals(LongName, thisAddOns, right.Database, right.LongName, itemAddOns)) return false;
            if( PredefinedType != right.PredefinedType) return false;
            List<IfcId> lThisAdd = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> lThis) ? lThis : null;
            List<IfcId> rItemAdd = itemAddOns != null && itemAddOns.TryGetValue(right.IfcId, out List<IfcId> rItem) ? rItem : null;
            return Database.DeepEqualsExpressSet(lThisAdd, thisAddOns, right.Database, rItemAdd, itemAddOns, true);
        }
        #endregion compare
    }
}
