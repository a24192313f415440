/*
 * Holds one structural surface action in an in-memory IFC database: the inherited product and
 * action attributes plus two enum attributes, ProjectedOrTrue and PredefinedType. Instances come
 * from the public constructor, from Spawn with a fresh id, or from parsing a list of field
 * strings, and ToString writes them back as a STEP line in the same field order. AddCopyTo and
 * SpawnDeepCopyTo copy an instance into another database and record old-to-new ids in a shared
 * map; the deep copy reuses an equal entity in the target when one exists. ComputeContentHash,
 * DeepHash, SameContent and DeepEquals all leave out GlobalId and OwnerHistory, so two entities
 * that differ only in those can match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{ 
	public class IfcStructuralSurfaceAction : IfcStructuralAction
    { 
        public override IfcClassId ClassId() => IfcClassId.IfcStructuralSurfaceAction; 
        /// <summary>
        /// Each Entry pairs a DataEntry state with a value; hashing and comparison below treat the
        /// state as part of the data.
        /// </summary>
        public readonly Entry<IfcProjectedOrTrueLengthEnum> ProjectedOrTrue;
        public readonly Entry<IfcStructuralSurfaceActivityTypeEnum> PredefinedType;

        /// <summary>
        /// Computes the content hash from every attribute except globalId and ownerHistory, then
        /// chains to the protected constructor. Because chaining runs first, the fields are already
        /// assigned when AddToDatabase is called below.
        /// </summary>
        public IfcStructuralSurfaceAction(IfcDatabase database,
			IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10,			
			Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_12) 
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12)) 
		    {
				AddToDatabase();
            }

		/// <summary>
		/// Does not call AddToDatabase, so SpawnDeepCopyTo can use it with a null database to build
		/// a lookup probe, and with a precomputed hash for the real copy.
		/// </summary>
		protected IfcStructuralSurfaceAction(IfcDatabase database,
			IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10,			
			Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_12, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, contentHash) {			
			ProjectedOrTrue = projectedOrTrue_11;
			PredefinedType = predefinedType_12;
		}
		
		/// <summary>
		/// Refuses a guid the database already maps to an id, then takes the next free id; with
		/// MaxIfcId() at 41 the new entity gets id 42.
		/// </summary>
		public static IfcStructuralSurfaceAction Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10,			
			Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_12) {			
			if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcStructuralSurfaceAction.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcStructuralSurfaceAction(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12);
		}

        /// <summary>
        /// Index 0 of data is not read here because the caller supplies globalId; the remaining
        /// fields follow STEP attribute order starting at index 1. A failed field is logged, ok is
        /// cleared and a Null entry takes its place, so an object is always built. It is built
        /// through the public constructor, so AddToDatabase runs even when the returned flag is
        /// false.
        /// </summary>
        public static (bool, IfcBase) TryStructuralSurfaceActionFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			var ok = true;
			
			// A missing trailing field is read as "$"; with data.Count of 9, indices 9, 10 and 11
			// all parse from "$".
			var s_1 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s_1, out Entry<IfcId> ownerHistory_2)) { 
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_1);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			var s_2 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s_2, out Entry<IfcId> name_3)) { 
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_2);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			var s_3 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s_3, out Entry<IfcId> description_4)) { 
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_3);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			var s_4 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s_4, out Entry<IfcId> objectType_5)) { 
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_4);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			var s_5 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s_5, out Entry<IfcId> objectPlacement_6)) { 
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_5);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			var s_6 = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s_6, out Entry<IfcId> representation_7)) { 
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_6);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			var s_7 = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s_7, out Entry<IfcId> appliedLoad_8)) { 
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_7);
				appliedLoad_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			var s_8 = 8 < data.Count ? data[8] : "$";
			// From here the three enum fields and the bool fall back to their own NULL or false
			// values, always with a Null state.
			if (!ImportIO.TryFromIfcString(s_8, out Entry<IfcGlobalOrLocalEnum> globalOrLocal_9)) { 
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcGlobalOrLocalEnum> from " + s_8);
				globalOrLocal_9 = new Entry<IfcGlobalOrLocalEnum>(DataEntry.Null, IfcGlobalOrLocalEnum.NULL);
				}
			var s_9 = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(s_9, out Entry<bool> destabilizingLoad_10)) { 
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + s_9);
				destabilizingLoad_10 = new Entry<bool>(DataEntry.Null, false);
				}
			var s_10 = 10 < data.Count ? data[10] : "$";
			if (!ImportIO.TryFromIfcString(s_10, out Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11)) { 
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcProjectedOrTrueLengthEnum> from " + s_10);
				projectedOrTrue_11 = new Entry<IfcProjectedOrTrueLengthEnum>(DataEntry.Null, IfcProjectedOrTrueLengthEnum.NULL);
				}
			var s_11 = 11 < data.Count ? data[11] : "$";
			if (!ImportIO.TryFromIfcString(s_11, out Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_12)) { 
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcStructuralSurfaceActivityTypeEnum> from " + s_11);
				predefinedType_12 = new Entry<IfcStructuralSurfaceActivityTypeEnum>(DataEntry.Null, IfcStructuralSurfaceActivityTypeEnum.NULL);
				}
			return (ok, new IfcStructuralSurfaceAction(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12));
		}
        /// <summary>
        /// Name, Description and ObjectType go through SelectToIfcString with the database; the
        /// other references and the enums are written directly. The field order matches the parse
        /// order above, so the output can be read back by TryStructuralSurfaceActionFromIfcString.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALSURFACEACTION("
			+ global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.ToIfcString(AppliedLoad) + "," + ImportIO.ToIfcString(GlobalOrLocal) + "," + ImportIO.ToIfcString(DestabilizingLoad) + "," + ImportIO.ToIfcString(ProjectedOrTrue) + "," + ImportIO.ToIfcString(PredefinedType)  + ");";
		
		/// <summary>
		/// Builds a new instance with the same IfcId and every attribute unchanged except placement
		/// and representation. A null id becomes an entry with Null state instead of a Value entry
		/// holding a null id. The public constructor is used, so the new object is passed to
		/// AddToDatabase.
		/// </summary>
		public override Ifc4.IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) => 
			new IfcStructuralSurfaceAction(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), AppliedLoad, GlobalOrLocal, DestabilizingLoad, ProjectedOrTrue, PredefinedType);
		
		/// <summary>
		/// The two added attributes are enums and point at no other entity, so the referenced ids
		/// are just those from the base class.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

    	/// <summary>
    	/// Keeps GlobalId and the enum attributes as they are and maps the entity's own id and the
    	/// seven reference attributes through map. The public constructor adds the result to other.
    	/// </summary>
    	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var nc_1 = SharedExtensions.IfcIdCopy(IfcId, map);
			var nc_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var nc_3 = ImportExtensions.IfcIdCopy(Name, map);
			var nc_4 = ImportExtensions.IfcIdCopy(Description, map);
			var nc_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
			var nc_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
			var nc_7 = ImportExtensions.IfcIdCopy(Representation, map);
			var nc_8 = ImportExtensions.IfcIdCopy(AppliedLoad, map);
			new IfcStructuralSurfaceAction(other, nc_1, GlobalId, nc_2, nc_3, nc_4, nc_5, nc_6, nc_7, nc_8, GlobalOrLocal, DestabilizingLoad, ProjectedOrTrue, PredefinedType);
		}

		/// <summary>
		/// An entity already in map has been copied or matched on an earlier path, so it returns at
		/// once rather than creating a second copy.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
			if (map.ContainsKey(IfcId)) return;
			// Referenced entities are spawned into the target first, so the remapped ids exist
			// before this entity's hash and lookup probe are built from them.
			var owo_1 = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
			var oin_3 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
			var oin_4 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
			var oin_5 = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
			var oin_6 = ImportExtensions.IfcIdSpawn(ObjectPlacement, Database, thisAddOns, target, targetAddOns, map);
			var oin_7 = ImportExtensions.IfcIdSpawn(Representation, Database, thisAddOns, target, targetAddOns, map);
			var oin_8 = ImportExtensions.IfcIdSpawn(AppliedLoad, Database, thisAddOns, target, targetAddOns, map);
			// Keeps the source guid unless the target already uses it; in that case the target
			// supplies a new one.
			var nGuid = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
			// Hashing the remapped ids gives the same value as a target entity built from the same
			// data, which is what the lookup below relies on.
			var nc_1 = ComputeContentHash(oin_3, oin_4, oin_5, oin_6, oin_7, oin_8, GlobalOrLocal, DestabilizingLoad, ProjectedOrTrue, PredefinedType);
			// The probe has no database and a Null id and is never added; it only serves to ask
			// the target for candidate ids.
			var ids = target.ExistingIfcId(new IfcStructuralSurfaceAction(null, IfcId.Null, nGuid, owo_1, oin_3, oin_4, oin_5, oin_6, oin_7, oin_8, GlobalOrLocal, DestabilizingLoad, ProjectedOrTrue, PredefinedType, nc_1));
			if (ids != null) {
				// Candidates are tried in ascending id order, so the lowest deeply equal id is the
				// one reused.
				foreach (var id in ids.OrderBy(x => x.Id)) {
					var ricks = (IfcStructuralSurfaceAction)target.GetObject(id);
					if (DeepEquals(thisAddOns, ricks, targetAddOns, false)) {
						map.Add(IfcId, id);
						return;
					}
				}
			}
			// No equal entity was found, so a new one gets the next id. The protected constructor
			// does not add it, hence the explicit AddToDatabase call.
			var copy = new IfcStructuralSurfaceAction(target, new IfcId(target.MaxIfcId()+1), nGuid, owo_1, oin_3, oin_4, oin_5, oin_6, oin_7, oin_8, GlobalOrLocal, DestabilizingLoad, ProjectedOrTrue, PredefinedType, nc_1);
			copy.AddToDatabase();
			// The mapping is recorded before add-ons are spawned, so add-ons that reach this
			// entity through map find the copy.
			map.Add(IfcId, copy.IfcId);
			// Add-ons registered for this entity are copied with the copy's id as hook; ids whose
			// object the source database does not return are skipped.
			if (thisAddOns.TryGetValue(IfcId, out List<IfcId> myAddOns)) {
				if (myAddOns != null) {
					foreach (var addOn in myAddOns.Select(id => Database.GetObject(id)).Where(x => x != null))
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
				}
			}
		}

		/// <summary>
		/// Empty, consistent with AddOnTo returning no hooks.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }
		/// <summary>
		/// SameData adds GlobalId and OwnerHistory to the checks in SameContent. Both compare
		/// reference entries by their ids, not by the entities they point to.
		/// </summary>
		public override bool SameData(IIfcBase item) => item != null && item is IfcStructuralSurfaceAction oth && GlobalId == oth.GlobalId && OwnerHistory == oth.OwnerHistory && SameContent(oth);
		public override bool SameContent(IIfcBase item) => item != null && item is IfcStructuralSurfaceAction oth && IfcClassId.IfcStructuralSurfaceAction == oth.ClassId() && Name == oth.Name && Description == oth.Description && ObjectType == oth.ObjectType && ObjectPlacement == oth.ObjectPlacement && Representation == oth.Representation && AppliedLoad == oth.AppliedLoad && GlobalOrLocal == oth.GlobalOrLocal && DestabilizingLoad == oth.DestabilizingLoad && ProjectedOrTrue == oth.ProjectedOrTrue && PredefinedType == oth.PredefinedType;

		/// <summary>
		/// Reference entries go through ImportIO.Add. Each enum adds its state byte, then its value
		/// byte only when the state is Value; a Null PredefinedType adds one byte and a set one
		/// adds two, so Null and a stored value hash differently.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_12) {
			var crc = new Obtevia.Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, appliedLoad_8);
			crc.Add((byte)globalOrLocal_9.Data);
			if (globalOrLocal_9.Data == DataEntry.Value) crc.Add((byte)globalOrLocal_9.Value);
			ImportIO.Add(crc, destabilizingLoad_10);
			crc.Add((byte)projectedOrTrue_11.Data);
			if (projectedOrTrue_11.Data == DataEntry.Value) crc.Add((byte)projectedOrTrue_11.Value);
			crc.Add((byte)predefinedType_12.Data);
			if (predefinedType_12.Data == DataEntry.Value) crc.Add((byte)predefinedType_12.Value);
			return crc.Inverse;
		}

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Follows the field order of ComputeContentHash, but references are hashed by the content
		/// they reach through AddDeepHash instead of by id. The add-on set is folded in at the end,
		/// so add-ons change the hash too.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, AppliedLoad, addOns);
			crc.Add((byte)GlobalOrLocal.Data);
			if (GlobalOrLocal.Data == DataEntry.Value) crc.Add((byte)GlobalOrLocal.Value);
			ImportIO.Add(crc, DestabilizingLoad);
			crc.Add((byte)ProjectedOrTrue.Data);
			if (ProjectedOrTrue.Data == DataEntry.Value) crc.Add((byte)ProjectedOrTrue.Value);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			// A null map or a missing key both count as having no add-ons.
			var myAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> mao)) ? mao : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Checks run cheapest-first and stop at the first difference: type, then the six
		/// references compared deeply across the two databases, then the enum and bool entries
		/// directly, and the add-on sets last. GlobalId and OwnerHistory are not compared, so a
		/// deep copy with a new guid still matches its source.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			if (!(item is IfcStructuralSurfaceAction oth)) return false;
			if (IfcClassId.IfcStructuralSurfaceAction != oth.ClassId()) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, oth.Database, oth.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, oth.Database, oth.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, oth.Database, oth.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, oth.Database, oth.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, oth.Database, oth.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, AppliedLoad, thisAddOns, oth.Database, oth.AppliedLoad, itemAddOns)) return false;
			if (GlobalOrLocal != oth.GlobalOrLocal) return false;
			if (DestabilizingLoad != oth.DestabilizingLoad) return false;
			if (ProjectedOrTrue != oth.ProjectedOrTrue) return false;
			if (PredefinedType != oth.PredefinedType) return false;
			// Add-ons are looked up by each entity's own id in its own map; a null map or a
			// missing key gives null for that side.
			var myAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> mao)) ? mao : null;
			var othAddOns = (itemAddOns != null && itemAddOns.TryGetValue(oth.IfcId, out List<IfcId> oao)) ? oao : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, oth.Database, othAddOns, itemAddOns, true)) return false;
			return true;
		}
    }
}
