/*
 * Defines one IFC4 structural surface reaction entity as an immutable record of references and
 * enums, held in an IfcDatabase. Instances come from four paths: Spawn for new objects,
 * TryStructuralSurfaceReactionFromIfcString for parsed file records, AddCopyTo for id-remapped
 * copies, and SpawnDeepCopyTo for merging into another database with de-duplication. A CRC content
 * hash is computed in the public constructor and matches the fields SameContent compares, leaving
 * out GlobalId and OwnerHistory. DeepHash and DeepEquals extend that comparison through referenced
 * entities and through add-on lists kept per IfcId.
 */
using System.Linq;

namespace NotIfc.Ifc4 {
	public sealed class IfcStructuralSurfaceReaction : IfcStructuralReaction {
/// <summary>
/// Only field added beyond the inherited reaction attributes, so ToString, ComputeContentHash,
/// SameContent, DeepHash and DeepEquals each handle it after GlobalOrLocal.
/// </summary>
public readonly Entry<IfcStructuralSurfaceActivityTypeEnum> PredefinedType;
		public override IfcClassId ClassId(){ return IfcClassId.IfcStructuralSurfaceReaction; }
		/// <summary>
		/// Registering constructor: computes the content hash from the attributes, builds through
		/// the private constructor, then calls AddToDatabase, so any instance made this way is
		/// placed in the given database.
		/// </summary>
		public IfcStructuralSurfaceReaction(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, predefinedType_10, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, predefinedType_10)) {
			AddToDatabase();
		}
		/// <summary>
		/// Non-registering constructor that takes a precomputed hash; SpawnDeepCopyTo uses it to
		/// build a probe with a null database that is never added.
		/// </summary>
		private IfcStructuralSurfaceReaction(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, contentHash) {
			PredefinedType = predefinedType_10;
		}
		/// <summary>
		/// Creates a new entity in db, refusing a GlobalId the database already maps to an IfcId.
		/// </summary>
		public static IfcStructuralSurfaceReaction Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_10) {
			if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcStructuralSurfaceReaction.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// New ids follow the current maximum, so if MaxIfcId() returns 41 the entity gets id
			// 42.
			return new IfcStructuralSurfaceReaction(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, predefinedType_10);
		}
		/// <summary>
		/// Parses attributes 2 to 10 from the split record; data[0] is not read because the
		/// GlobalId arrives already parsed as globalId_1.
		/// </summary>
		public static (bool ok, IfcBase entity) TryStructuralSurfaceReactionFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data) {
			bool ok = true;
			// Missing trailing attributes default to "$", the STEP mark for an unset value, so a
			// list of 5 items leaves attributes 7 to 10 as "$".
			string OwnerHistory_2_String = 1 < data.Count ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(OwnerHistory_2_String, out Entry<IfcId> OwnerHistory_2)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceReaction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + OwnerHistory_2_String);
				// A failed parse logs an error, clears ok and stores a Null entry, so parsing goes
				// on and the entity is still built with the remaining attributes.
				OwnerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string Name_3_String = 2 < data.Count ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(Name_3_String, out Entry<IfcId> Name_3)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceReaction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + Name_3_String);
				Name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string Description_4_String = 3 < data.Count ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(Description_4_String, out Entry<IfcId> Description_4)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceReaction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + Description_4_String);
				Description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string ObjectType_5_String = 4 < data.Count ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(ObjectType_5_String, out Entry<IfcId> ObjectType_5)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceReaction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ObjectType_5_String);
				ObjectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string ObjectPlacement_6_String = 5 < data.Count ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(ObjectPlacement_6_String, out Entry<IfcId> ObjectPlacement_6)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceReaction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ObjectPlacement_6_String);
				ObjectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string Representation_7_String = 6 < data.Count ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(Representation_7_String, out Entry<IfcId> Representation_7)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceReaction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + Representation_7_String);
				Representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string AppliedLoad_8_String = 7 < data.Count ? data[7] : "$";
			if(!ImportIO.TryFromIfcString(AppliedLoad_8_String, out Entry<IfcId> AppliedLoad_8)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceReaction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + AppliedLoad_8_String);
				AppliedLoad_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string globalOrLocal_String = 8 < data.Count ? data[8] : "$";
			if(!ImportIO.TryFromIfcString(globalOrLocal_String, out Entry<IfcGlobalOrLocalEnum> globalOrLocal)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceReaction " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcGlobalOrLocalEnum> from " + globalOrLocal_String);
				// Enum attributes fall back to the NULL member of their enum, paired with
				// DataEntry.Null.
				globalOrLocal = new Entry<IfcGlobalOrLocalEnum>(DataEntry.Null, IfcGlobalOrLocalEnum.NULL);
			}
			string predefinedType_String = 9 < data.Count ? data[9] : "$";
			if(!ImportIO.TryFromIfcString(predefinedType_String, out Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceReaction " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcStructuralSurfaceActivityTypeEnum> from " + predefinedType_String);
				predefinedType = new Entry<IfcStructuralSurfaceActivityTypeEnum>(DataEntry.Null, IfcStructuralSurfaceActivityTypeEnum.NULL);
			}
			// The public constructor is used, so the entity is added to the database even when ok
			// is false; callers must check the flag.
			return (ok, new IfcStructuralSurfaceReaction(database, id, globalId_1, OwnerHistory_2, Name_3, Description_4, ObjectType_5, ObjectPlacement_6, Representation_7, AppliedLoad_8, globalOrLocal, predefinedType));
		}
		public override string ToString(){
			// Writes the STEP instance line in attribute order; Name, Description and ObjectType
			// go through SelectToIfcString with the database, while the rest are written directly.
			return this.IfcId.ToIfcString() + "= IFCSTRUCTURALSURFACEREACTION(" +
				GlobalId.ToIfcString() + "," +
				OwnerHistory.ToIfcString() + "," +
				Name.SelectToIfcString(Database) + "," +
				Description.SelectToIfcString(Database) + "," +
				ObjectType.SelectToIfcString(Database) + "," +
				ObjectPlacement.ToIfcString() + "," +
				Representation.ToIfcString() + "," +
				AppliedLoad.ToIfcString() + "," +
				GlobalOrLocal.ToIfcString() + "," +
				PredefinedType.ToIfcString() + ");";
		}
		/// <summary>
		/// Returns a fresh instance with the same IfcId and GlobalId but new placement and
		/// representation; a null id becomes a Null entry rather than a Value holding a null id.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) {
			// The constructor takes placement before representation, the reverse of this method's
			// parameter order.
			return new IfcStructuralSurfaceReaction(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), AppliedLoad, GlobalOrLocal, PredefinedType);
		}
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
			// Nothing is added to the base list because PredefinedType is an enum, not a
			// reference.
			return base.ReferencedIfcIds();
		}
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other){
			// Every IfcId-valued attribute is translated through map; GlobalId, GlobalOrLocal and
			// PredefinedType are kept as they are.
			var newIfcId = SharedExtensions.IfcIdCopy(IfcId, map);
			var newOwnerHistory = OwnerHistory.IfcIdCopy(map);
			var newName = Name.IfcIdCopy(map);
			var newDescription = Description.IfcIdCopy(map);
			var newObjectType = ObjectType.IfcIdCopy(map);
			var newObjectPlacement = ObjectPlacement.IfcIdCopy(map);
			var newRepresentation = Representation.IfcIdCopy(map);
			var newAppliedLoad = AppliedLoad.IfcIdCopy(map);
			// The public constructor registers the copy in other, so no result is returned.
			new IfcStructuralSurfaceReaction(other, newIfcId, GlobalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newAppliedLoad, GlobalOrLocal, PredefinedType);
		}
		public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns){
			// An entity already in map was copied or matched earlier, so it is not spawned twice.
			if(map.ContainsKey(IfcId)) return;
			// Referenced entities are spawned first so their ids in target are known before the
			// content hash and the probe are built.
			var newOwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var newName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var newDescription = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var newObjectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var newObjectPlacement = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var newRepresentation = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var newAppliedLoad = AppliedLoad.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// Keeps the GlobalId unless target already uses it, in which case target supplies a
			// new one.
			var newGuid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
			// Hash of the remapped attributes, so it compares directly with hashes of entities
			// already in target.
			var newHash = ComputeContentHash(newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newAppliedLoad, GlobalOrLocal, PredefinedType);
			// Probe built with a null database and IfcId.Null through the private constructor, so
			// it is never added; ExistingIfcId may return null when nothing matches.
			var existing = target.ExistingIfcId(new IfcStructuralSurfaceReaction(null, IfcId.Null, newGuid, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newAppliedLoad, GlobalOrLocal, PredefinedType, newHash));
			if(existing != null) {
				// Ordering by id makes the lowest-numbered equal candidate win, so repeated merges
				// map to the same entity.
				foreach(var x in existing.OrderBy(x => x.Id)) {
					var test = (IfcStructuralSurfaceReaction)target.GetObject(x);
					// A deep match reuses the existing entity: this IfcId maps to it and nothing
					// new is created.
					if(DeepEquals(thisAddOns, test, targetAddOns, false)) {
						map.Add(IfcId, x);
						return;
					}
				}
			}
			// No match found, so a new entity is made with the next free id in target and the
			// already computed hash.
			var item = new IfcStructuralSurfaceReaction(target, new IfcId(target.MaxIfcId() + 1), newGuid, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newAppliedLoad, GlobalOrLocal, PredefinedType, newHash);
			// Registered explicitly because the private constructor does not call AddToDatabase.
			item.AddToDatabase();
			map.Add(IfcId, item.IfcId);
			// After the mapping exists, add-ons attached to this entity in the source are spawned
			// onto the new item's IfcId; ids that do not resolve to an object are skipped.
			if(thisAddOns.TryGetValue(IfcId, out var entries) && entries != null) {
				foreach(var entry in entries.Select(id => Database.GetObject(id)).Where(x => x != null)) entry.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
			}
		}
		/// <summary>
		/// Empty: reached as an add-on, this entity copies nothing.
		/// </summary>
		public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId) {
		}
		/// <summary>
		/// Full equality: identity fields GlobalId and OwnerHistory plus all content fields.
		/// </summary>
		public override bool SameData(IIfcBase item) => item is IfcStructuralSurfaceReaction other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other);
		/// <summary>
		/// Compares references by id value, not deeply; these fields match those fed to
		/// ComputeContentHash.
		/// </summary>
		public override bool SameContent(IIfcBase item) => item is IfcStructuralSurfaceReaction other && Name == other.Name && Description == other.Description && ObjectType == other.ObjectType && ObjectPlacement == other.ObjectPlacement && Representation == other.Representation && AppliedLoad == other.AppliedLoad && GlobalOrLocal == other.GlobalOrLocal && PredefinedType == other.PredefinedType;
		private static uint ComputeContentHash(Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> objectType_5,Entry<IfcId> objectPlacement_6,Entry<IfcId> representation_7,Entry<IfcId> appliedLoad_8,Entry<IfcGlobalOrLocalEnum> globalOrLocal_9,Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_10) {
			var crc = new Obtevia.Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			crc.Add(appliedLoad_8);
			// Each enum is hashed as its DataEntry tag byte, then its value byte only when the tag
			// is Value, so two Null entries hash alike whatever value they store.
			crc.Add((byte)globalOrLocal_9.Data);
			if(globalOrLocal_9.Data == DataEntry.Value) crc.Add((byte)globalOrLocal_9.Value);
			crc.Add((byte)predefinedType_10.Data);
			if(predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
			// The inverted CRC is the content hash passed to the base constructor.
			return crc.Inverse;
		}
		/// <summary>
		/// Attaches to no other entity.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();
		/// <summary>
		/// Like ComputeContentHash, but each reference is hashed through the entity it points to,
		/// and this entity's add-on list is hashed as a set at the end.
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new Obtevia.Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, ObjectPlacement, addOns);
			crc.AddDeepHash(Database, Representation, addOns);
			crc.AddDeepHash(Database, AppliedLoad, addOns);
			crc.Add((byte)GlobalOrLocal.Data);
			if(GlobalOrLocal.Data == DataEntry.Value) crc.Add((byte)GlobalOrLocal.Value);
			crc.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			// With no dictionary or no entry for this IfcId, a null list is hashed.
			var list = addOns != null && addOns.TryGetValue(IfcId, out var list2) ? list2 : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Returns false at the first difference; references are compared across the two databases,
		/// and GlobalId and OwnerHistory are not compared.
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item == null) return false;
			if(!(item is IfcStructuralSurfaceReaction other)) return false;
			if(!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if(!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if(!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
			if(!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
			if(!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
			if(!Database.DeepEquals(AppliedLoad, thisAddOns, other.Database, other.AppliedLoad, itemAddOns)) return false;
			// Enums hold no references, so they are compared by value.
			if(GlobalOrLocal != other.GlobalOrLocal) return false;
			if(PredefinedType != other.PredefinedType) return false;
			// Each side looks up add-ons in its own dictionary under its own IfcId, since ids
			// differ between databases.
			var list1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var list1_) ? list1_ : null;
			var list2 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var list2_) ? list2_ : null;
			// Add-on lists are compared as sets, so their order does not matter.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, list1, thisAddOns, other.Database, list2, itemAddOns, true);
		}
	}
}
