// NotIfc.Ifc4.IfcDistributionPort

using System;
using Obtevia;
using System.Linq;
using System.Collections.Generic;
using NotIfc;
using static NotIfc.SharedExtensions;
using static NotIfc.ImportExtensions;
using static NotIfc.SharedDeepComparison;
using static NotIfc.ImportDeepComparison;

namespace NotIfc.Ifc4 {
	/// <summary>
	/// Sealed entity that adds three enum-valued attributes to those inherited from IfcPort. Its
	/// fields are readonly, so any change builds a new instance, as UpdateWithGeometry does.
	/// Instances come from the public constructor, Spawn, parsing, or the copy methods.
	/// </summary>
	public sealed class IfcDistributionPort : IfcPort {
		/// <summary>
		/// Each Entry pairs a DataEntry state with a value; the hash code below reads the enum
		/// value only when the state is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcFlowDirectionEnum> FlowDirection;
		public readonly Entry<IfcDistributionPortTypeEnum> PredefinedType;
		public readonly Entry<IfcDistributionSystemEnum> SystemType;

		public override IfcClassId ClassId() { return IfcClassId.IfcDistributionPort; }

		/// <summary>
		/// Computes the content hash from every attribute except globalId and ownerHistory,
		/// delegates to the private constructor, then calls AddToDatabase. Constructing through
		/// this overload therefore always hands the object to the given database. The id is used as
		/// given, with no check against existing ids.
		/// </summary>
		public IfcDistributionPort(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcFlowDirectionEnum> flowDirection_8,
			Entry<IfcDistributionPortTypeEnum> predefinedType_9,
			Entry<IfcDistributionSystemEnum> systemType_10
		) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, flowDirection_8, predefinedType_9, systemType_10, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, flowDirection_8, predefinedType_9, systemType_10)) {
			// Runs only after the chained constructor has assigned every field, so the database
			// receives a fully initialised object.
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and does not register the object. SpawnDeepCopyTo relies on
		/// this for a probe object with a null database that must never be added, and for the real
		/// copy, which it registers itself.
		/// </summary>
		private IfcDistributionPort(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcFlowDirectionEnum> flowDirection_8,
			Entry<IfcDistributionPortTypeEnum> predefinedType_9,
			Entry<IfcDistributionSystemEnum> systemType_10,
			uint contentHash
		) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash) {
			FlowDirection = flowDirection_8;
			PredefinedType = predefinedType_9;
			SystemType = systemType_10;
		}

		/// <summary>
		/// Throws if the guid is already in the database. Otherwise it builds the port with the
		/// next id after the current maximum; for example, if the largest id is 41, the new port
		/// gets 42. The public constructor then registers it.
		/// </summary>
		public static IfcDistributionPort Spawn(
			IfcDatabase db,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcFlowDirectionEnum> flowDirection_8,
			Entry<IfcDistributionPortTypeEnum> predefinedType_9,
			Entry<IfcDistributionSystemEnum> systemType_10
		) {
			if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcDistributionPort.Spawn : database already contains guid "+globalId_1.IfcGuid);
			return new IfcDistributionPort(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, flowDirection_8, predefinedType_9, systemType_10);
		}

		/// <summary>
		/// Maps data[1] to data[9] onto ownerHistory through systemType in that order; index 0 is
		/// not read here because the guid arrives separately. A field that fails to parse logs an
		/// error, gets a null entry, and clears success. Parsing continues, so every bad field is
		/// reported and an object is still returned.
		/// </summary>
		public static (bool, IfcBase) TryDistributionPortFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			bool success = true;
			string parse;
			// An index past the end of data falls back to "$". With an 8-item list, for example,
			// predefinedType and systemType are both parsed from "$".
			parse = (1<data.Count)? data[1] : "$";
			if (!parse.TryFromIfcString(out Entry<IfcId> ownerHistory_2)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionPort "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+parse);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			parse = (2<data.Count)? data[2] : "$";
			if (!parse.TryFromIfcString(out Entry<IfcId> name_3)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionPort "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+parse);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			parse = (3<data.Count)? data[3] : "$";
			if (!parse.TryFromIfcString(out Entry<IfcId> description_4)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionPort "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+parse);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			parse = (4<data.Count)? data[4] : "$";
			if (!parse.TryFromIfcString(out Entry<IfcId> objectType_5)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionPort "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+parse);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			parse = (5<data.Count)? data[5] : "$";
			if (!parse.TryFromIfcString(out Entry<IfcId> objectPlacement_6)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionPort "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+parse);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			parse = (6<data.Count)? data[6] : "$";
			if (!parse.TryFromIfcString(out Entry<IfcId> representation_7)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionPort "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+parse);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			parse = (7<data.Count)? data[7] : "$";
			if (!parse.TryFromIfcString(out Entry<IfcFlowDirectionEnum> flowDirection_8)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionPort "+id.ToIfcString()+" : Cannot parse Entry<Ifc4.IfcFlowDirectionEnum> from "+parse);
				flowDirection_8 = new Entry<IfcFlowDirectionEnum>(DataEntry.Null, IfcFlowDirectionEnum.NULL);
			}
			parse = (8<data.Count)? data[8] : "$";
			if (!parse.TryFromIfcString(out Entry<IfcDistributionPortTypeEnum> predefinedType_9)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionPort "+id.ToIfcString()+" : Cannot parse Entry<Ifc4.IfcDistributionPortTypeEnum> from "+parse);
				predefinedType_9 = new Entry<IfcDistributionPortTypeEnum>(DataEntry.Null, IfcDistributionPortTypeEnum.NULL);
			}
			parse = (9<data.Count)? data[9] : "$";
			if (!parse.TryFromIfcString(out Entry<IfcDistributionSystemEnum> systemType_10)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionPort "+id.ToIfcString()+" : Cannot parse Entry<Ifc4.IfcDistributionSystemEnum> from "+parse);
				systemType_10 = new Entry<IfcDistributionSystemEnum>(DataEntry.Null, IfcDistributionSystemEnum.NULL);
			}
			// Built with the public constructor, so the object is added to the database even when
			// success is false.
			return (success, new IfcDistributionPort(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, flowDirection_8, predefinedType_9, systemType_10));
		}

		/// <summary>
		/// Writes one instance line: the id, then "= IFCDISTRIBUTIONPORT(", then the attributes in
		/// declaration order separated by commas. Name, Description and ObjectType are resolved
		/// through SelectToIfcString with the database; the others are written directly.
		/// </summary>
		public override string ToString() {
			return this.IfcId.ToIfcString()+
			"= IFCDISTRIBUTIONPORT("+
			GlobalId.ToIfcString()+","+
			OwnerHistory.ToIfcString()+","+
			Name.SelectToIfcString(Database)+","+
			Description.SelectToIfcString(Database)+","+
			ObjectType.SelectToIfcString(Database)+","+
			ObjectPlacement.ToIfcString()+","+
			Representation.ToIfcString()+","+
			FlowDirection.ToIfcString()+","+
			PredefinedType.ToIfcString()+","+
			SystemType.ToIfcString()+
			");";
		}

		/// <summary>
		/// Returns a new port with the same id and all other attributes unchanged, built through
		/// the public constructor and so passed to AddToDatabase. A null id becomes a
		/// DataEntry.Null entry and any other id becomes a DataEntry.Value entry. The placement is
		/// passed before the representation, matching the constructor order even though this
		/// method's parameters list them the other way round.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) {
			return new IfcDistributionPort(Database, this.IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), FlowDirection, PredefinedType, SystemType);
		}

		/// <summary>
		/// The three enum attributes hold no ids, so the inherited list is complete.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Remaps this object's id and every id-valued attribute through map, and copies the enum
		/// attributes unchanged. GlobalId is kept as it is. The public constructor registers the
		/// copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var id = this.IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var objectType_5 = ObjectType.IfcIdCopy(map);
			var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var representation_7 = Representation.IfcIdCopy(map);
			var flowDirection_8 = FlowDirection;
			var predefinedType_9 = PredefinedType;
			var systemType_10 = SystemType;
			new IfcDistributionPort(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, flowDirection_8, predefinedType_9, systemType_10);
		}

		/// <summary>
		/// Does nothing if this id is already in map, so an object reached twice is copied once.
		/// Otherwise it spawns the referenced objects first, so their target ids are known for the
		/// hash. It then reuses an equal existing item or creates a new one.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
			if(!map.ContainsKey(this.IfcId)) {
				var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// A guid already used in target is replaced by a fresh one from SpawnGuid, so the
				// copy does not take an existing guid.
				var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue? target.SpawnGuid() : GlobalId;
				var contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, FlowDirection, PredefinedType, SystemType);
				// The probe has a null database and IfcId.Null and is used only to look up target
				// items with the same content. Because it comes from the private constructor, it
				// is never registered.
				var sameContentItems = target.ExistingIfcId(new IfcDistributionPort(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, FlowDirection, PredefinedType, SystemType, contentHash));
				// Candidates are checked in ascending id order, so the lowest matching id wins. A
				// DeepEquals match maps this id to that item and creates nothing.
				if(sameContentItems!=null) foreach(var id in sameContentItems.OrderBy(x=>x.Id)) {
					var item = (IfcDistributionPort)target.GetObject(id);
					if(DeepEquals(thisAddOns,item,targetAddOns,false)) {
						map.Add(this.IfcId, id);
						return;
					}
				}
				// The new id is taken from MaxIfcId just before registering. The map entry is
				// added only after AddToDatabase.
				var copy = new IfcDistributionPort(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, FlowDirection, PredefinedType, SystemType, contentHash);
				copy.AddToDatabase();
				map.Add(this.IfcId, copy.IfcId);
				// Add-ons hooked to this object in the source database are then spawned with the
				// copy's id as their hook. Null lists and ids that do not resolve to an object are
				// skipped.
				if(thisAddOns.TryGetValue(this.IfcId,out var addOns) && addOns!=null)
				foreach(var x in addOns.Select(id=>Database.GetObject(id)).Where(x=>x!=null))
					x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
			}
		}

		/// <summary>
		/// Does nothing; AddOnTo likewise reports no hooks for this type.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

		/// <summary>
		/// True only if SameContent holds and GlobalId and OwnerHistory are also equal. A null item
		/// or one that is not an IfcDistributionPort gives false.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if(item!=null)	if(item is IfcDistributionPort source) {
				if(GlobalId==source.GlobalId && OwnerHistory==source.OwnerHistory)
					return this.SameContent(source);
			}
			return false;
		}

		/// <summary>
		/// Compares by Entry equality every attribute except GlobalId and OwnerHistory. This is the
		/// same attribute set that ComputeContentHash covers.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if(item!=null)	if(item is IfcDistributionPort source) {
				return Name==source.Name && Description==source.Description && ObjectType==source.ObjectType && ObjectPlacement==source.ObjectPlacement && Representation==source.Representation && FlowDirection==source.FlowDirection && PredefinedType==source.PredefinedType && SystemType==source.SystemType;
			}
			return false;
		}

		/// <summary>
		/// Builds a CRC32 over the content attributes in a fixed order. For each enum it adds the
		/// DataEntry state byte, and the value byte only when the state is Value. Two Null entries
		/// therefore add the same bytes whatever value they store. The result is crc.Inverse.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcFlowDirectionEnum> flowDirection_8, Entry<IfcDistributionPortTypeEnum> predefinedType_9, Entry<IfcDistributionSystemEnum> systemType_10) {
			Crc32 crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			crc.Add((byte)flowDirection_8.Data); if(flowDirection_8.Data==DataEntry.Value) crc.Add((byte)flowDirection_8.Value);
			crc.Add((byte)predefinedType_9.Data); if(predefinedType_9.Data==DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
			crc.Add((byte)systemType_10.Data); if(systemType_10.Data==DataEntry.Value) crc.Add((byte)systemType_10.Value);
			return crc.Inverse;
		}

		/// <summary>
		/// Returns no hooks, so this port is never treated as an add-on of another object.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Follows ComputeContentHash, but id-valued attributes go through AddDeepHash with the
		/// database and add-on map, so the result depends on the referenced objects rather than on
		/// raw ids. It then mixes in the hash of this object's own add-on list, which is null when
		/// the map is null or has no entry for this id.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, ObjectPlacement, addOns);
			crc.AddDeepHash(Database, Representation, addOns);
			crc.Add((byte)FlowDirection.Data); if(FlowDirection.Data==DataEntry.Value) crc.Add((byte)FlowDirection.Value);
			crc.Add((byte)PredefinedType.Data); if(PredefinedType.Data==DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			crc.Add((byte)SystemType.Data); if(SystemType.Data==DataEntry.Value) crc.Add((byte)SystemType.Value);
			List<IfcId> loadedAddOns; loadedAddOns = ((addOns!=null && addOns.TryGetValue(this.IfcId, out var hookAddOns))? hookAddOns : null);
			crc.Add(Database.DeepHashExpressSet(loadedAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Returns false for null or for any other type. It compares referenced attributes across
		/// the two databases, then the enums directly, then each side's add-on set. The first
		/// mismatch returns false.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item==null) return false;
			if(!(item is IfcDistributionPort source))
				return false;
			if(!Database.DeepEquals(Name, thisAddOns, source.Database, source.Name, itemAddOns)) return false;
			if(!Database.DeepEquals(Description, thisAddOns, source.Database, source.Description, itemAddOns)) return false;
			if(!Database.DeepEquals(ObjectType, thisAddOns, source.Database, source.ObjectType, itemAddOns)) return false;
			if(!Database.DeepEquals(ObjectPlacement, thisAddOns, source.Database, source.ObjectPlacement, itemAddOns)) return false;
			if(!Database.DeepEquals(Representation, thisAddOns, source.Database, source.Representation, itemAddOns)) return false;
			if(this.FlowDirection != source.FlowDirection) return false;
			if(this.PredefinedType != source.PredefinedType) return false;
			if(this.SystemType != source.SystemType) return false;
			// A missing map or missing key gives a null list, which is passed to
			// DeepEqualsExpressSet unchanged.
			List<IfcId> thisLoadedAddOns; thisLoadedAddOns = ((thisAddOns!=null && thisAddOns.TryGetValue(this.IfcId, out var thisHookAddOns))? thisHookAddOns : null);
			List<IfcId> itemLoadedAddOns; itemLoadedAddOns = ((itemAddOns!=null && itemAddOns.TryGetValue(source.IfcId, out var itemHookAddOns))? itemHookAddOns : null);
			return Database.DeepEqualsExpressSet(thisLoadedAddOns, thisAddOns, source.Database, itemLoadedAddOns, itemAddOns, true);
		}
	}
}
