// 
// THIS FILE CODE IS GERNERATED. DO NOT EDIT MANUALLY!!!
// 

using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4 {

public sealed class IfcStructuralLinearAction 
		: IfcStructuralCurveAction {

	public override IfcClassId ClassId() { return IfcClassId.IfcStructuralLinearAction; }

	public IfcStructuralLinearAction(IfcDatabase database, IfcId id,  QGuid globalId_1,  Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_12)
		: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12)) {
		AddToDatabase();
	}

	private IfcStructuralLinearAction(IfcDatabase database, IfcId id,  QGuid globalId_1,  Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_12, uint contentHash)
		: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12, contentHash) {
	}


	public static IfcStructuralLinearAction Spawn(IfcDatabase db, QGuid globalId_1,  Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_12) {
		if (db.GetIfcIdForGuid(globalId_1).HasValue) {
			throw new System.Exception("IfcStructuralLinearAction.Spawn : database already contains guid " + globalId_1.IfcGuid);
		}
		return new IfcStructuralLinearAction(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12);
	}

	public static (bool success, IfcBase ifcEntity) TryStructuralLinearActionFromIfcString(IfcDatabase database, IfcId id,  QGuid globalId_1, List<string> data) {
		bool success = true;
		string d;

		d = 1 < data.Count ? data[1] : "$";
		Entry<IfcId> ownerHistory_2;
		if (!ImportIO.TryFromIfcString(d, out ownerHistory_2)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralLinearAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		d = 2 < data.Count ? data[2] : "$";
		Entry<IfcId> name_3;
		if (!ImportIO.TryFromIfcString(d, out name_3)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralLinearAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
			name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		d = 3 < data.Count ? data[3] : "$";
		Entry<IfcId> description_4;
		if (!ImportIO.TryFromIfcString(d, out description_4)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralLinearAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
			description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		d = 4 < data.Count ? data[4] : "$";
		Entry<IfcId> objectType_5;
		if (!ImportIO.TryFromIfcString(d, out objectType_5)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralLinearAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
			objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		d = 5 < data.Count ? data[5] : "$";
		Entry<IfcId> objectPlacement_6;
		if (!ImportIO.TryFromIfcString(d, out objectPlacement_6)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralLinearAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
			objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		d = 6 < data.Count ? data[6] : "$";
		Entry<IfcId> representation_7;
		if (!ImportIO.TryFromIfcString(d, out representation_7)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralLinearAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
			representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		d = 7 < data.Count ? data[7] : "$";
		Entry<IfcId> appliedLoad_8;
		if (!ImportIO.TryFromIfcString(d, out appliedLoad_8)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralLinearAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
			appliedLoad_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		d = 8 < data.Count ? data[8] : "$";
		Entry<IfcGlobalOrLocalEnum> globalOrLocal_9;
		if (!ImportIO.TryFromIfcString(d, out globalOrLocal_9)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralLinearAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcGlobalOrLocalEnum> from " + d);
			globalOrLocal_9 = new Entry<IfcGlobalOrLocalEnum>(DataEntry.Null, IfcGlobalOrLocalEnum.NULL);
		}
		d = 9 < data.Count ? data[9] : "$";
		Entry<bool> destabilizingLoad_10;
		if (!ImportIO.TryFromIfcString(d, out destabilizingLoad_10)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralLinearAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + d);
			destabilizingLoad_10 = new Entry<bool>(DataEntry.Null, false);
		}
		d = 10 < data.Count ? data[10] : "$";
		Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11;
		if (!ImportIO.TryFromIfcString(d, out projectedOrTrue_11)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralLinearAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcProjectedOrTrueLengthEnum> from " + d);
			projectedOrTrue_11 = new Entry<IfcProjectedOrTrueLengthEnum>(DataEntry.Null, IfcProjectedOrTrueLengthEnum.NULL);
		}
		d = 11 < data.Count ? data[11] : "$";
		Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_12;
		if (!ImportIO.TryFromIfcString(d, out predefinedType_12)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralLinearAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcStructuralCurveActivityTypeEnum> from " + d);
			predefinedType_12 = new Entry<IfcStructuralCurveActivityTypeEnum>(DataEntry.Null, IfcStructuralCurveActivityTypeEnum.NULL);
		}
		return (success, new IfcStructuralLinearAction(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12));
	}

	public override string ToString() {
		return 
			ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALLINEARACTION(" +
			global::ImportIO.ToIfcString(GlobalId) + "," +
			ImportIO.ToIfcString(OwnerHistory) + "," +
			ImportIO.SelectToIfcString(Name, Database) + "," +
			ImportIO.SelectToIfcString(Description, Database) + "," +
			ImportIO.SelectToIfcString(ObjectType, Database) + "," +
			ImportIO.ToIfcString(ObjectPlacement) + "," +
			ImportIO.ToIfcString(Representation) + "," +
			ImportIO.ToIfcString(AppliedLoad) + "," +
			ImportIO.ToIfcString(GlobalOrLocal) + "," +
			ImportIO.ToIfcString(DestabilizingLoad) + "," +
			ImportIO.ToIfcString(ProjectedOrTrue) + "," +
			ImportIO.ToIfcString(PredefinedType) + ");";
	}

	public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) {
		return new IfcStructuralLinearAction(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), AppliedLoad, GlobalOrLocal, DestabilizingLoad, ProjectedOrTrue, PredefinedType);
	}

	public override IEnumerable<IfcId> ReferencedIfcIds() {
		return base.ReferencedIfcIds();
	}

	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
		IfcId ifcId = IfcId.IfcIdCopy(map);
		Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
		Entry<IfcId> name_3 = Name.IfcIdCopy(map);
		Entry<IfcId> description_4 = Description.IfcIdCopy(map);
		Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
		Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
		Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
		Entry<IfcId> appliedLoad_8 = AppliedLoad.IfcIdCopy(map);
		QGuid globalId_1 = GlobalId;
		new IfcStructuralLinearAction(other, ifcId, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, GlobalOrLocal, DestabilizingLoad, ProjectedOrTrue, PredefinedType);
	}

	public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
		if (!map.ContainsKey(IfcId)) {
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> appliedLoad_8 = AppliedLoad.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
			uint contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, GlobalOrLocal, DestabilizingLoad, ProjectedOrTrue, PredefinedType);
			var existing = target.ExistingIfcId(new IfcStructuralLinearAction(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, GlobalOrLocal, DestabilizingLoad, ProjectedOrTrue, PredefinedType, contentHash));
			if (existing != null) {
				foreach (var existingItem in existing.OrderBy(x => x.Id)) {
					var v = (IfcStructuralLinearAction)target.GetObject(existingItem);
					if (DeepEquals(thisAddOns, v, targetAddOns, false)) {
						map.Add(IfcId, existingItem);
						return;
					}

				}
			}
			var spawn = new IfcStructuralLinearAction(target, 
				new IfcId(target.MaxIfcId() + 1), 
				globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, GlobalOrLocal, DestabilizingLoad, ProjectedOrTrue, PredefinedType,
				contentHash);
			spawn.AddToDatabase();
			map.Add(IfcId, spawn.IfcId);
			List<IfcId> addOns;
			if (thisAddOns.TryGetValue(IfcId, out addOns) && addOns != null) {
				var targets = addOns.Select(id => Database.GetObject(id)).Where(x => x != null);
				foreach (var addOn in targets) {
					addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
				}		
			}
		}
	}

	public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
	}

	public override bool SameData(IIfcBase item) {
		if (item != null) {
			var u = item as IfcStructuralLinearAction;
			if (u != null) {
				if (GlobalId == u.GlobalId && OwnerHistory == u.OwnerHistory) {
					return SameContent(u);
				}
			}
		}
		return false;
	}

	public override bool SameContent(IIfcBase item) {
		if (item != null) {
			var u = item as IfcStructuralLinearAction;
			if (u != null) {
				if (Name == u.Name && Description == u.Description && ObjectType == u.ObjectType && ObjectPlacement == u.ObjectPlacement && Representation == u.Representation && AppliedLoad == u.AppliedLoad) {
					if (GlobalOrLocal == u.GlobalOrLocal && DestabilizingLoad == u.DestabilizingLoad && ProjectedOrTrue == u.ProjectedOrTrue) {
						if (PredefinedType == u.PredefinedType) {
							return true;						
						}
					}
				}
			}
		}
		return false;
	}

	private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_12) {
		Crc32 crc = new Crc32();
		crc.Add(name_3);
		crc.Add(description_4);
		crc.Add(objectType_5);
		crc.Add(objectPlacement_6);
		crc.Add(representation_7);
		crc.Add(appliedLoad_8);
		crc.Add((byte)globalOrLocal_9.Data);
		if (globalOrLocal_9.Data == DataEntry.Value) { crc.Add((byte)globalOrLocal_9.Value); }
		crc.Add(destabilizingLoad_10);
		crc.Add((byte)projectedOrTrue_11.Data);
		if (projectedOrTrue_11.Data == DataEntry.Value) { crc.Add((byte)projectedOrTrue_11.Value); }
		crc.Add((byte)predefinedType_12.Data);
		if (predefinedType_12.Data == DataEntry.Value) { crc.Add((byte)predefinedType_12.Value); }
		return crc.Inverse;
	}

	public override IEnumerable<IfcId> AddOnTo() {
		return Enumerable.Empty<IfcId>();
	}

	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
		Crc32 crc = new Crc32();
		crc.AddDeepHash(Database, Name, addOns);
		crc.AddDeepHash(Database, Description, addOns);
		crc.AddDeepHash(Database, ObjectType, addOns);
		crc.AddDeepHash(Database, ObjectPlacement, addOns);
		crc.AddDeepHash(Database, Representation, addOns);
		crc.AddDeepHash(Database, AppliedLoad, addOns);
		crc.Add((byte)GlobalOrLocal.Data);
		if (GlobalOrLocal.Data == DataEntry.Value) { crc.Add((byte)GlobalOrLocal.Value); }
		crc.Add(DestabilizingLoad);
		crc.Add((byte)ProjectedOrTrue.Data);
		if (ProjectedOrTrue.Data == DataEntry.Value) { crc.Add((byte)ProjectedOrTrue.Value); }
		crc.Add((byte)PredefinedType.Data);
		if (PredefinedType.Data == DataEntry.Value) { crc.Add((byte)PredefinedType.Value); }
		List<IfcId> v, r;
		v = addOns != null && addOns.TryGetValue(IfcId, out r) ? r : null;
		crc.Add(Database.DeepHashExpressSet(v, addOns, true));
		return crc.Inverse;
	}

	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
		if (item == null) { return false; }
		var s = item as IfcStructuralLinearAction;
		if (s == null) { return false; }
		if (!Database.DeepEquals(Name, thisAddOns, s.Database, s.Name, itemAddOns)) { return false; }
		if (!Database.DeepEquals(Description, thisAddOns, s.Database, s.Description, itemAddOns)) { return false; }
		if (!Database.DeepEquals(ObjectType, thisAddOns, s.Database, s.ObjectType, itemAddOns)) { return false; }
		if (!Database.DeepEquals(ObjectPlacement, thisAddOns, s.Database, s.ObjectPlacement, itemAddOns)) { return false; }
		if (!Database.DeepEquals(Representation, thisAddOns, s.Database, s.Representation, itemAddOns)) { return false; }
		if (!Database.DeepEquals(AppliedLoad, thisAddOns, s.Database, s.AppliedLoad, itemAddOns)) { return false; }
		if (GlobalOrLocal != s.GlobalOrLocal) { return false; }
		if (DestabilizingLoad != s.DestabilizingLoad) { return false; }
		if (ProjectedOrTrue != s.ProjectedOrTrue) { return false; }
		if (PredefinedType != s.PredefinedType) { return false; }
		List<IfcId> a, u;
		a = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out u) ? u : null;
		List<IfcId> d, c;
		d = itemAddOns != null && itemAddOns.TryGetValue(s.IfcId, out c) ? c : null;
		if (!Database.DeepEqualsExpressSet(a, thisAddOns, s.Database, d, itemAddOns, true)) { return false; }
		return true;
	}
}

} // ns
