using System.Linq;

namespace NotIfc.Ifc4 {

// ENTITY IfcTendonType
public sealed class IfcTendonType : IfcReinforcingElementType {
	public readonly Entry<IfcTendonTypeEnum> PredefinedType;
	public readonly Entry<double> NominalDiameter;
	public readonly Entry<double> CrossSectionArea;
	public readonly Entry<double> SheathDiameter;
	public override IfcClassId ClassId() => IfcClassId.IfcTendonType;

	public IfcTendonType(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTendonTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> sheathDiameter_13)
		: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, sheathDiameter_13,
		  ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, sheathDiameter_13))
	{
		AddToDatabase();
	}

	IfcTendonType(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTendonTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> sheathDiameter_13, uint contentHash)
		: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
	{
		PredefinedType = predefinedType_10;
		NominalDiameter = nominalDiameter_11;
		CrossSectionArea = crossSectionArea_12;
		SheathDiameter = sheathDiameter_13;
	}
	
	public static IfcTendonType Spawn(IfcDatabase db, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTendonTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> sheathDiameter_13)
	{
		if (db.GetIfcIdForGuid(globalId_1) != null)
			throw new global::System.Exception("IfcTendonType.Spawn : database already contains guid " + globalId_1.IfcGuid);
		return new IfcTendonType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, sheathDiameter_13);
	}

	public static (bool, IfcBase) TryTendonTypeFromIfcString(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, global::System.Collections.Generic.List<string> data)
	{
		bool passed = true;
		var content_1 = 1 < data.Count ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(content_1, out Entry<IfcId> ownerHistory_2)) { passed = false; global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcTendonType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + content_1); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		var content_2 = 2 < data.Count ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(content_2, out Entry<IfcId> name_3)) { passed = false; global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcTendonType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + content_2); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		var content_3 = 3 < data.Count ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(content_3, out Entry<IfcId> description_4)) { passed = false; global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcTendonType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + content_3); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		var content_4 = 4 < data.Count ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(content_4, out Entry<IfcId> applicableOccurrence_5)) { passed = false; global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcTendonType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + content_4); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		var content_5 = 5 < data.Count ? data[5] : "$";
		if (!ImportIO.TryFromIfcString(content_5, out Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6)) { passed = false; global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcTendonType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + content_5); hasPropertySets_6 = new Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
		var content_6 = 6 < data.Count ? data[6] : "$";
		if (!ImportIO.TryFromIfcString(content_6, out Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7)) { passed = false; global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcTendonType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + content_6); representationMaps_7 = new Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
		var content_7 = 7 < data.Count ? data[7] : "$";
		if (!ImportIO.TryFromIfcString(content_7, out Entry<IfcId> tag_8)) { passed = false; global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcTendonType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + content_7); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		var content_8 = 8 < data.Count ? data[8] : "$";
		if (!ImportIO.TryFromIfcString(content_8, out Entry<IfcId> elementType_9)) { passed = false; global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcTendonType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + content_8); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		var content_9 = 9 < data.Count ? data[9] : "$";
		if (!ImportIO.TryFromIfcString(content_9, out Entry<IfcTendonTypeEnum> predefinedType_10)) { passed = false; global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcTendonType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcTendonTypeEnum> from " + content_9); predefinedType_10 = new Entry<IfcTendonTypeEnum>(DataEntry.Null, IfcTendonTypeEnum.NULL); }
		var content_10 = 10 < data.Count ? data[10] : "$";
		if (!ImportIO.TryFromIfcString(content_10, out Entry<double> nominalDiameter_11)) { passed = false; global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcTendonType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + content_10); nominalDiameter_11 = new Entry<double>(DataEntry.Null, 0d); }
		var content_11 = 11 < data.Count ? data[11] : "$";
		if (!ImportIO.TryFromIfcString(content_11, out Entry<double> crossSectionArea_12)) { passed = false; global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcTendonType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + content_11); crossSectionArea_12 = new Entry<double>(DataEntry.Null, 0d); }
		var content_12 = 12 < data.Count ? data[12] : "$";
		if (!ImportIO.TryFromIfcString(content_12, out Entry<double> sheathDiameter_13)) { passed = false; global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcTendonType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + content_12); sheathDiameter_13 = new Entry<double>(DataEntry.Null, 0d); }
		return (passed, new IfcTendonType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, sheathDiameter_13));
	}
	
	public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCTENDONTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + "," + ImportIO.ToIfcString(NominalDiameter) + "," + ImportIO.ToIfcString(CrossSectionArea) + "," + ImportIO.ToIfcString(SheathDiameter) + ");";

	public override global::System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
		foreach (var id in base.ReferencedIfcIds())
			yield return id;
	}
	
	public override void AddCopyTo(global::System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		var id_0 = this.IfcId.IfcIdCopy(map);
		var ownerHistory_1 = OwnerHistory.IfcIdCopy(map);
		var name_2 = Name.IfcIdCopy(map);
		var description_3 = Description.IfcIdCopy(map);
		var applicableOccurrence_4 = ApplicableOccurrence.IfcIdCopy(map);
		var hasPropertySets_5 = HasPropertySets.IfcIdCopy(map);
		var representationMaps_6 = RepresentationMaps.IfcIdCopy(map);
		var tag_7 = Tag.IfcIdCopy(map);
		var elementType_8 = ElementType.IfcIdCopy(map);
		var result = new IfcTendonType(other, id_0, GlobalId, ownerHistory_1, name_2, description_3, applicableOccurrence_4, hasPropertySets_5, representationMaps_6, tag_7, elementType_8, PredefinedType, NominalDiameter, CrossSectionArea, SheathDiameter);
	}

	public override void SpawnDeepCopyTo(global::System.Collections.Generic.Dictionary<IfcId, IfcId> map, global::System.Collections.Generic.Dictionary<IfcId, global::System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, global::System.Collections.Generic.Dictionary<IfcId, global::System.Collections.Generic.List<IfcId>> targetAddOns)
	{
		if (map.ContainsKey(this.IfcId)) return;
		var ownerHistory_0 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
		var name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
		var description_2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
		var applicableOccurrence_3 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
		var hasPropertySets_4 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
		var representationMaps_5 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
		var tag_6 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
		var elementType_7 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
		var globalId_8 = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
		var contentHash_9 = ComputeContentHash(name_1, description_2, applicableOccurrence_3, hasPropertySets_4, representationMaps_5, tag_6, elementType_7, PredefinedType, NominalDiameter, CrossSectionArea, SheathDiameter);
		var targets = target.ExistingIfcId(new IfcTendonType(null, IfcId.Null, globalId_8, ownerHistory_0, name_1, description_2, applicableOccurrence_3, hasPropertySets_4, representationMaps_5, tag_6, elementType_7, PredefinedType, NominalDiameter, CrossSectionArea, SheathDiameter, contentHash_9));
		if (targets != null)
			foreach (var targetId in targets.OrderBy(x => x.Id)) {
				var targetSameClass = (IfcTendonType)target.GetObject(targetId);
				if (DeepEquals(thisAddOns, targetSameClass, targetAddOns, false))
				{
					map.Add(this.IfcId, targetId);
					return;
				}
			}
		var result = new IfcTendonType(target, new IfcId(target.MaxIfcId() + 1), globalId_8, ownerHistory_0, name_1, description_2, applicableOccurrence_3, hasPropertySets_4, representationMaps_5, tag_6, elementType_7, PredefinedType, NominalDiameter, CrossSectionArea, SheathDiameter, contentHash_9);
		result.AddToDatabase();
		map.Add(this.IfcId, result.IfcId);
		if (thisAddOns.TryGetValue(this.IfcId, out var addOns)) {
			if (addOns != null)
				foreach (var entity_10 in
					from id in addOns
					select Database.GetObject(id) into x
					where x != null
					select x) {
					entity_10.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
				}
		}
	}

	public override void SpawnAddOnTo(global::System.Collections.Generic.Dictionary<IfcId, IfcId> map, global::System.Collections.Generic.Dictionary<IfcId, global::System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, global::System.Collections.Generic.Dictionary<IfcId, global::System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId)
	{
	}
	public override bool SameData(IIfcBase item) {
		if (item != null)
			if (item is IfcTendonType _item)
				if (GlobalId == _item.GlobalId)
					if (OwnerHistory == _item.OwnerHistory)
						return SameContent(_item);
		return false;
	}
	public override bool SameContent(IIfcBase item) {
		if (item != null)
			if (item is IfcTendonType _item)
				if (Name == _item.Name)
					if (Description == _item.Description)
						if (ApplicableOccurrence == _item.ApplicableOccurrence)
							if (HasPropertySets.ContentEqualsExpressSet(_item.HasPropertySets))
								if (RepresentationMaps.ContentEquals(_item.RepresentationMaps))
									if (Tag == _item.Tag)
										if (ElementType == _item.ElementType)
											if (PredefinedType == _item.PredefinedType)
												if (NominalDiameter == _item.NominalDiameter)
													if (CrossSectionArea == _item.CrossSectionArea)
														return SheathDiameter == _item.SheathDiameter;
		return false;
	}

	static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTendonTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> sheathDiameter_13) {
		var alg = new Obtevia.Crc32();
		ImportIO.Add(alg, name_3);
		ImportIO.Add(alg, description_4);
		ImportIO.Add(alg, applicableOccurrence_5);
		ImportExtensions.AddExpressSet(alg, hasPropertySets_6);
		ImportExtensions.Add(alg, representationMaps_7);
		ImportIO.Add(alg, tag_8);
		ImportIO.Add(alg, elementType_9);
		alg.Add((byte)predefinedType_10.Data);
		if (predefinedType_10.Data == DataEntry.Value)
			alg.Add((byte)predefinedType_10.Value);
		ImportIO.Add(alg, nominalDiameter_11);
		ImportIO.Add(alg, crossSectionArea_12);
		ImportIO.Add(alg, sheathDiameter_13);
		return alg.Inverse;
	}

	public override global::System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => global::System.Linq.Enumerable.Empty<IfcId>();

	public override uint DeepHash(global::System.Collections.Generic.Dictionary<IfcId, global::System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
	{
		var alg = new Obtevia.Crc32();
		ImportDeepComparison.AddDeepHash(alg, Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(alg, Database, Description, addOns);
		ImportDeepComparison.AddDeepHash(alg, Database, ApplicableOccurrence, addOns);
		ImportDeepComparison.AddDeepHashExpressSet(alg, Database, HasPropertySets, addOns);
		ImportDeepComparison.AddDeepHash(alg, Database, RepresentationMaps, addOns);
		ImportDeepComparison.AddDeepHash(alg, Database, Tag, addOns);
		ImportDeepComparison.AddDeepHash(alg, Database, ElementType, addOns);
		alg.Add((byte)PredefinedType.Data);
		if (PredefinedType.Data == DataEntry.Value)
			alg.Add((byte)PredefinedType.Value);
		ImportIO.Add(alg, NominalDiameter);
		ImportIO.Add(alg, CrossSectionArea);
		ImportIO.Add(alg, SheathDiameter);
		global::System.Collections.Generic.List<IfcId> thisAddOns;
		thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var _thisAddOns) ? _thisAddOns : null;
		alg.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
		return alg.Inverse;
	}

	public override bool DeepEquals(global::System.Collections.Generic.Dictionary<IfcId, global::System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, global::System.Collections.Generic.Dictionary<IfcId, global::System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (item == null) return false;
		if (!(item is IfcTendonType _item)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, _item.Database, _item.Name, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, _item.Database, _item.Description, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, _item.Database, _item.ApplicableOccurrence, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, _item.Database, _item.HasPropertySets, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, _item.Database, _item.RepresentationMaps, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, _item.Database, _item.Tag, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, _item.Database, _item.ElementType, itemAddOns)) return false;
		if (PredefinedType != _item.PredefinedType) return false;
		if (NominalDiameter != _item.NominalDiameter) return false;
		if (CrossSectionArea != _item.CrossSectionArea) return false;
		if (SheathDiameter != _item.SheathDiameter) return false;
		global::System.Collections.Generic.List<IfcId> thisAddOn;
		thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var _thisAddOn) ? _thisAddOn : null;
		global::System.Collections.Generic.List<IfcId> itemAddOn;
		itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(_item.IfcId, out var _itemAddOn) ? _itemAddOn : null;
		return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, _item.Database, itemAddOn, itemAddOns, true);
	}
	
}

} // <auto-generated />
