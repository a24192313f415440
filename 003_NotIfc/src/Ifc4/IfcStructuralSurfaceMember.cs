/*
 * Holds one structural surface member record of an IFC4 model inside an IfcDatabase and moves it
 * between STEP text, databases and comparisons. Instances come from parsing a split STEP record,
 * from Spawn with a fresh id, or from copying out of another database. The public constructor
 * computes a content hash and registers the object, while the protected one leaves registration to
 * the caller. ToString writes the record back as one STEP line. Copies translate referenced ids
 * through a shared old-to-new map, and SpawnDeepCopyTo reuses an equal object already in the
 * target, found by hash lookup and checked with DeepEquals, before creating a new one.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public class IfcStructuralSurfaceMember : IfcStructuralMember
    {

        /// <summary>
        /// Predefined kind of surface member, wrapped in an Entry whose Data flag tells a set value
        /// from a null one; only the flag is hashed when no value is set.
        /// </summary>
        public readonly Entry<IfcStructuralSurfaceMemberTypeEnum> PredefinedType;
        /// <summary>
        /// Thickness as a plain double inside an Entry; it refers to no other object, so copies
        /// carry it over unchanged and comparisons use the Entry's own equality.
        /// </summary>
        public readonly Entry<double> Thickness;

        /// <summary>
        /// SameContent and DeepEquals check this class id as well as the runtime type.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcStructuralSurfaceMember; }

        /// <summary>
        /// Public path for new objects: the content hash is computed from the seven content
        /// attributes, leaving out GlobalId and OwnerHistory, and the object then adds itself to
        /// the database, so calling it registers the object as a side effect.
        /// </summary>
        public IfcStructuralSurfaceMember(IfcDatabase /*nn*/ database, IfcId id /*nn*/, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralSurfaceMemberTypeEnum> predefinedType_8, Entry<double> thickness_9) 
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9))
        {
AddToDatabase();}
        /// <summary>
        /// Does not register the object, so a caller can build a lookup probe, or finish setup and
        /// call AddToDatabase itself, as SpawnDeepCopyTo does; contentHash must match the arguments
        /// for hash lookups to find the object.
        /// </summary>
        protected IfcStructuralSurfaceMember(IfcDatabase /*nn*/ database, IfcId id /*nn*/, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralSurfaceMemberTypeEnum> predefinedType_8, Entry<double> thickness_9, uint contentHash) 
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
        {
            // Both fields are readonly, so they are set only here and any change needs a new
            // instance, as UpdateWithGeometry builds.
            this.
PredefinedType = predefinedType_8;
            this.
Thickness = thickness_9;
}
        /// <summary>
        /// Creates a new registered member with the next free id; for example, if MaxIfcId returns
        /// 41 the new id is 42.
        /// </summary>
        public static IfcStructuralSurfaceMember Spawn(IfcDatabase db /*nn*/, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralSurfaceMemberTypeEnum> predefinedType_8, Entry<double> thickness_9) 
        {
            // A GUID may appear only once per database, so a clash throws instead of creating a
            // second object.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcStructuralSurfaceMember.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcStructuralSurfaceMember(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9);
        }

        /// <summary>
        /// Parses the split fields of a STEP record in order; index 0 is not read here because the
        /// GUID arrives already parsed as globalId_1. Each field from index 1 to 8 is read if
        /// present and otherwise taken as "$", the STEP null marker, so a record with only five
        /// fields reads indices 5 to 8 from "$".
        /// </summary>
        public static (bool Success, IfcBase Result) TryStructuralSurfaceMemberFromIfcString(IfcDatabase /*nn*/ database, IfcId id /*nn*/, QGuid globalId_1, List<string> /*nn*/ data)
        {
            // ok starts true and any failed field clears it, but parsing goes on to the last
            // field, so the object is still built and registered through the public constructor
            // and Success only reports whether every field parsed.
            var ok = true;
            string s;
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, $"IfcStructuralSurfaceMember {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + s);
                // A failed field logs a warning and falls back to an Entry flagged null; the other
                // fields below follow the same pattern.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, $"IfcStructuralSurfaceMember {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, $"IfcStructuralSurfaceMember {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, $"IfcStructuralSurfaceMember {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, $"IfcStructuralSurfaceMember {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + s);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, $"IfcStructuralSurfaceMember {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + s);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Ifc4.IfcStructuralSurfaceMemberTypeEnum> predefinedType_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, $"IfcStructuralSurfaceMember {id.ToIfcString()} : Cannot parse Entry<Ifc4.IfcStructuralSurfaceMemberTypeEnum> from " + s);
                predefinedType_8 = new Entry<IfcStructuralSurfaceMemberTypeEnum>(DataEntry.Null, IfcStructuralSurfaceMemberTypeEnum.NULL);
            }
            s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> thickness_9))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, $"IfcStructuralSurfaceMember {id.ToIfcString()} : Cannot parse Entry<double> from " + s);
                thickness_9 = new Entry<double>(DataEntry.Null, 0.0);
            }
            return (ok, new IfcStructuralSurfaceMember(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9));
        }

        /// <summary>
        /// Writes the record as one STEP line in attribute order, GUID first and thickness last;
        /// Name, Description and ObjectType are written through SelectToIfcString with the
        /// database, the other attributes directly from their Entry.
        /// </summary>
        public override string /*nn*/ ToString() 
        {
            return IfcId.ToIfcString() +
                "= IFCSTRUCTURALSURFACEMEMBER(" + $"{GlobalId.ToIfcString()},"+
 $"{OwnerHistory.ToIfcString()}," +
 $"{Name.SelectToIfcString(Database)}," +
 $"{Description.SelectToIfcString(Database)}," +
 $"{ObjectType.SelectToIfcString(Database)}," +
 $"{ObjectPlacement.ToIfcString()}," +
 $"{Representation.ToIfcString()}," +
 $"{PredefinedType.ToIfcString()}," +
 $"{Thickness.ToIfcString()});";
        }

        /// <summary>
        /// Builds a new instance with the same id, GUID and other attributes but the given
        /// placement and representation; a null id becomes an Entry flagged null instead of a
        /// value. It goes through the public constructor, so the hash is recomputed and
        /// AddToDatabase is called for it.
        /// </summary>
        public override IfcProduct /*nn?*/ UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {    
            return new IfcStructuralSurfaceMember(
Database, IfcId,
GlobalId,
OwnerHistory,
Name,
Description,
ObjectType,
 new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
PredefinedType,
Thickness);
        }

        /// <summary>
        /// Adds no ids of its own, since PredefinedType and Thickness refer to nothing; the result
        /// is whatever the base class returns.
        /// </summary>
        public override IEnumerable<IfcId> /*x*/ ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Copies the object into another database with each referenced id translated through map,
        /// while the GUID, PredefinedType and Thickness are kept as they are; the public
        /// constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> /*x*/ map, IfcDatabase /*x*/ other) {
           var id_copy =  IfcId.IfcIdCopy(map);  // x
            // PredefinedType needs no copy
            // Thickness needs no copy
            var ownerHistory_2_copy =  OwnerHistory.IfcIdCopy(map);  // x
             var name_3_copy =  Name.IfcIdCopy(map);  // x
             var description_4_copy =  Description.IfcIdCopy(map);  // x
             var objectType_5_copy =  ObjectType.IfcIdCopy(map);  // x
            var objectPlacement_6_copy =  ObjectPlacement.IfcIdCopy(map);  // x
            var representation_7_copy =  Representation.IfcIdCopy(map);  // x

            var copied = new IfcStructuralSurfaceMember(other, id_copy, GlobalId, ownerHistory_2_copy, name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, PredefinedType, Thickness);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> /*x*/ map, Dictionary<IfcId, List<IfcId>> /*x*/ thisAddOns, IfcDatabase /*x*/ target, Dictionary<IfcId, List<IfcId>> /*x*/ targetAddOns)
        {
            // An object already in map has been copied earlier in this run, so shared references
            // are copied once and a repeat visit stops here.
            if (map.ContainsKey(IfcId)) return;
           
            // Referenced objects are spawned first so that their target ids, recorded in map, can
            // go into the new object and its hash.
            var ownerHistory_2_copy =  OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);  // nn  // x

            var name_3_copy =  Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);  // nn  // x

            var description_4_copy =  Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);  // nn  // x

            var objectType_5_copy =  ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);  // nn  // x

            var objectPlacement_6_copy =  ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);  // nn  // x

            var representation_7_copy =  Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);  // nn  // x

            // The GUID is kept when the target does not hold it yet; otherwise the target makes a
            // fresh one, so GUIDs stay unique there.
            var targetGlobal = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
            var contentHash = ComputeContentHash(name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, PredefinedType, Thickness);
            // A probe with no database and a null id is built only to ask the target for objects
            // with matching content; being made with the protected constructor it is never
            // registered.
            var iter = target.ExistingIfcId(new IfcStructuralSurfaceMember(null/*nn*/, IfcId.Null, targetGlobal, ownerHistory_2_copy, name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, PredefinedType, Thickness, contentHash));
            // Candidates are tried in id order so the lowest matching id is reused; a candidate
            // that also passes DeepEquals is recorded in map and the method returns before any new
            // object or add-on is made.
            if (iter != null)
            foreach (var item in iter.OrderBy(x => x.Id))
            {
                var clone = (IfcStructuralSurfaceMember)target.GetObject(item); 
                if (DeepEquals( thisAddOns,clone, targetAddOns, false))
                {
                    map.Add(IfcId, item);
                    return;
                }
            }
                // With no equal object, the copy takes the target's next free id and the hash
                // already computed, and is registered explicitly because the protected constructor
                // does not do so.
                var copied = new IfcStructuralSurfaceMember(target, new IfcId(target.MaxIfcId() + 1), targetGlobal, ownerHistory_2_copy, name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, PredefinedType, Thickness, contentHash);
            copied.AddToDatabase();          

            // The map entry is made before add-ons are spawned, so a nested spawn that reaches
            // this object again stops at the check at the top.
            map.Add(IfcId, copied.IfcId);




// Add-ons listed for this object in the source are copied next and hooked onto the new id; ids
// that resolve to no object in the source database are skipped.
if( thisAddOns.TryGetValue(IfcId,out var addOns)){
if( addOns != null){
foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x=> x != null)){
addOn.SpawnAddOnTo(map,thisAddOns,target,targetAddOns,copied.IfcId);
}


}
}
        }

        /// <summary>
        /// Does nothing for this type; AddOnTo likewise returns no hook ids.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> /*x*/ map, Dictionary<IfcId, List<IfcId>> /*x*/ thisAddOns, IfcDatabase /*x*/ target, Dictionary<IfcId, List<IfcId>> /*x*/ targetAddOns, IfcId hookId)
        {

}

        /// <summary>
        /// Full equality: GUID and OwnerHistory must match, then SameContent checks the rest; null
        /// or another type gives false.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            if (item != null && item is IfcStructuralSurfaceMember other)
            {
                if (GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
                {
                    return SameContent(other);
                }
            }
            return false;
        }

        /// <summary>
        /// Compares the seven content attributes with the Entry equality operators, the same
        /// attributes that ComputeContentHash covers.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (item != null && item is IfcStructuralSurfaceMember other)
            {
                if (IfcClassId.IfcStructuralSurfaceMember == other.ClassId())
                {
                    if (Name == other.Name) if (Description == other.Description) if (ObjectType == other.ObjectType) if (ObjectPlacement == other.ObjectPlacement) if (Representation == other.Representation) if (PredefinedType == other.PredefinedType) if (Thickness == other.Thickness)

                            return true;
                }
            }
            return false;
        }

        /// <summary>
        /// CRC-32 over the content attributes in a fixed order; for PredefinedType the flag byte is
        /// always added and the enum byte only when a value is set, so two null entries hash the
        /// same whatever enum value they hold.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralSurfaceMemberTypeEnum> predefinedType_8, Entry<double> thickness_9) {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add((byte) predefinedType_8.Data);
            if ( predefinedType_8.Data == DataEntry.Value) crc.Add((byte) predefinedType_8.Value);
            crc.Add(thickness_9);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> /*nn*/ AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Hash that follows references: each referenced entry is hashed through AddDeepHash with
        /// the database and addOns, while PredefinedType and Thickness are hashed as values. The
        /// add-on ids recorded for this object, or null when addOns is null or has no entry for it,
        /// are folded in as a set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId /*x*/, List<IfcId> /*nn*/> /*nn?*/ addOns,bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);  // entry nn IfcId nn   
            crc.AddDeepHash(Database, Description, addOns);  // entry nn IfcId nn   
            crc.AddDeepHash(Database, ObjectType, addOns);  // entry nn IfcId nn   
            crc.AddDeepHash(Database, ObjectPlacement, addOns);  // entry nn IfcId nn   
            crc.AddDeepHash(Database, Representation, addOns);  // entry nn IfcId nn   
            crc.Add((byte) PredefinedType.Data);
            if ( PredefinedType.Data == DataEntry.Value) crc.Add((byte) PredefinedType.Value);
            crc.Add(Thickness);
            var addOns_IfcStructuralSurfaceMember = addOns != null && addOns.TryGetValue(IfcId, out var _IfcStructuralSurfaceMember) ? _IfcStructuralSurfaceMember : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet( Database, addOns_IfcStructuralSurfaceMember, addOns, true));

            return crc.Inverse;
        }



        /// <summary>
        /// Structural equality across two databases: referenced entries are compared by what they
        /// point to, the enum and thickness by value, and lastly the two objects' add-on lists as
        /// sets, each looked up by its own id in its own map, with a missing map or entry giving a
        /// null list. Any difference returns false at once.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId /*x*/, List<IfcId> /*nn*/> /*nn?*/ thisAddOns, IIfcBase item, Dictionary<IfcId /*x*/, List<IfcId> /*nn*/> /*nn?*/ itemAddOns,bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcStructuralSurfaceMember other)) return false;
            if (IfcClassId.IfcStructuralSurfaceMember != other.ClassId()) return false; 
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;  // nn  // entry nn IfcId nn   
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;  // nn  // entry nn IfcId nn   
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;  // nn  // entry nn IfcId nn   
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;  // nn  // entry nn IfcId nn   
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;  // nn  // entry nn IfcId nn   
            if (PredefinedType != other.PredefinedType) return false;
            if (Thickness != other.Thickness) return false;

            var addOns_IfcStructuralSurfaceMember = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var _IfcStructuralSurfaceMember) ? _IfcStructuralSurfaceMember : null;
            var item_addOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var item_IfcStructuralSurfaceMember) ? item_IfcStructuralSurfaceMember : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOns_IfcStructuralSurfaceMember, thisAddOns, other.Database, item_addOns, itemAddOns, true)) return false;

            return true;
        }

    }
}
