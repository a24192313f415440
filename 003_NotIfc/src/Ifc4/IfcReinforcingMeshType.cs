using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// <para>
	///   A reinforcing mesh type defines a pre-fabricated, laid reinforcement in a grid pattern.
	/// </para>
	/// </summary>
	public sealed class IfcReinforcingMeshType : IfcReinforcingElementType
	{
		public readonly Entry<IfcReinforcingMeshTypeEnum> PredefinedType;
		public readonly Entry<double> MeshLength;
		public readonly Entry<double> MeshWidth;
		public readonly Entry<double> LongitudinalBarNominalDiameter;
		public readonly Entry<double> TransverseBarNominalDiameter;
		public readonly Entry<double> LongitudinalBarCrossSectionArea;
		public readonly Entry<double> TransverseBarCrossSectionArea;
		public readonly Entry<double> LongitudinalBarSpacing;
		public readonly Entry<double> TransverseBarSpacing;
		public readonly Entry<IfcId> BendingShapeCode;
		public readonly Entry<ReadOnlyCollection<IfcId>> BendingParameters;

		public IfcReinforcingMeshType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcReinforcingMeshTypeEnum> predefinedType_10, Entry<double> meshLength_11, Entry<double> meshWidth_12, Entry<double> longitudinalBarNominalDiameter_13, Entry<double> transverseBarNominalDiameter_14, Entry<double> longitudinalBarCrossSectionArea_15, Entry<double> transverseBarCrossSectionArea_16, Entry<double> longitudinalBarSpacing_17, Entry<double> transverseBarSpacing_18, Entry<IfcId> bendingShapeCode_19, Entry<ReadOnlyCollection<IfcId>> bendingParameters_20) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, meshLength_11, meshWidth_12, longitudinalBarNominalDiameter_13, transverseBarNominalDiameter_14, longitudinalBarCrossSectionArea_15, transverseBarCrossSectionArea_16, longitudinalBarSpacing_17, transverseBarSpacing_18, bendingShapeCode_19, bendingParameters_20, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, meshLength_11, meshWidth_12, longitudinalBarNominalDiameter_13, transverseBarNominalDiameter_14, longitudinalBarCrossSectionArea_15, transverseBarCrossSectionArea_16, longitudinalBarSpacing_17, transverseBarSpacing_18, bendingShapeCode_19, bendingParameters_20))
		{
			AddToDatabase();
		}

		override public IfcClassId ClassId() { return IfcClassId.IfcReinforcingMeshType; }
		private IfcReinforcingMeshType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcReinforcingMeshTypeEnum> predefinedType_10, Entry<double> meshLength_11, Entry<double> meshWidth_12, Entry<double> longitudinalBarNominalDiameter_13, Entry<double> transverseBarNominalDiameter_14, Entry<double> longitudinalBarCrossSectionArea_15, Entry<double> transverseBarCrossSectionArea_16, Entry<double> longitudinalBarSpacing_17, Entry<double> transverseBarSpacing_18, Entry<IfcId> bendingShapeCode_19, Entry<ReadOnlyCollection<IfcId>> bendingParameters_20, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
			MeshLength = meshLength_11;
			MeshWidth = meshWidth_12;
			LongitudinalBarNominalDiameter = longitudinalBarNominalDiameter_13;
			TransverseBarNominalDiameter = transverseBarNominalDiameter_14;
			LongitudinalBarCrossSectionArea = longitudinalBarCrossSectionArea_15;
			TransverseBarCrossSectionArea = transverseBarCrossSectionArea_16;
			LongitudinalBarSpacing = longitudinalBarSpacing_17;
			TransverseBarSpacing = transverseBarSpacing_18;
			BendingShapeCode = bendingShapeCode_19;
			BendingParameters = bendingParameters_20;
		}

		public static IfcReinforcingMeshType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcReinforcingMeshTypeEnum> predefinedType_10, Entry<double> meshLength_11, Entry<double> meshWidth_12, Entry<double> longitudinalBarNominalDiameter_13, Entry<double> transverseBarNominalDiameter_14, Entry<double> longitudinalBarCrossSectionArea_15, Entry<double> transverseBarCrossSectionArea_16, Entry<double> longitudinalBarSpacing_17, Entry<double> transverseBarSpacing_18, Entry<IfcId> bendingShapeCode_19, Entry<ReadOnlyCollection<IfcId>> bendingParameters_20)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcReinforcingMeshType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			return new IfcReinforcingMeshType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, meshLength_11, meshWidth_12, longitudinalBarNominalDiameter_13, transverseBarNominalDiameter_14, longitudinalBarCrossSectionArea_15, transverseBarCrossSectionArea_16, longitudinalBarSpacing_17, transverseBarSpacing_18, bendingShapeCode_19, bendingParameters_20);
		}

		public static (bool success, IfcBase item) TryReinforcingMeshTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string rStr;
			bool success = true;
			rStr = (1 < data.Count) ? data[1] : "$";
			Entry<IfcId> ownerHistory_2; if (!rStr.TryFromIfcString(out ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingMeshType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + rStr); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			rStr = (2 < data.Count) ? data[2] : "$";
			Entry<IfcId> name_3; if (!rStr.TryFromIfcString(out name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingMeshType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + rStr); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			rStr = (3 < data.Count) ? data[3] : "$";
			Entry<IfcId> description_4; if (!rStr.TryFromIfcString(out description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingMeshType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + rStr); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			rStr = (4 < data.Count) ? data[4] : "$";
			Entry<IfcId> applicableOccurrence_5; if (!rStr.TryFromIfcString(out applicableOccurrence_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingMeshType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + rStr); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			rStr = (5 < data.Count) ? data[5] : "$";
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6; if (!rStr.TryFromIfcString(out hasPropertySets_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingMeshType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + rStr); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			rStr = (6 < data.Count) ? data[6] : "$";
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7; if (!rStr.TryFromIfcString(out representationMaps_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingMeshType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + rStr); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			rStr = (7 < data.Count) ? data[7] : "$";
			Entry<IfcId> tag_8; if (!rStr.TryFromIfcString(out tag_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingMeshType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + rStr); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			rStr = (8 < data.Count) ? data[8] : "$";
			Entry<IfcId> elementType_9; if (!rStr.TryFromIfcString(out elementType_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingMeshType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + rStr); elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			rStr = (9 < data.Count) ? data[9] : "$";
			Entry<IfcReinforcingMeshTypeEnum> predefinedType_10; if (!rStr.TryFromIfcString(out predefinedType_10)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingMeshType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcReinforcingMeshTypeEnum> from " + rStr); predefinedType_10 = new Entry<IfcReinforcingMeshTypeEnum>(DataEntry.Null, IfcReinforcingMeshTypeEnum.NULL); }
			rStr = (10 < data.Count) ? data[10] : "$";
			Entry<double> meshLength_11; if (!rStr.TryFromIfcString(out meshLength_11)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingMeshType " + id.ToIfcString() + " : Cannot parse Entry<double> from " + rStr); meshLength_11 = new Entry<double>(DataEntry.Null, 0); }
			rStr = (11 < data.Count) ? data[11] : "$";
			Entry<double> meshWidth_12; if (!rStr.TryFromIfcString(out meshWidth_12)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingMeshType " + id.ToIfcString() + " : Cannot parse Entry<double> from " + rStr); meshWidth_12 = new Entry<double>(DataEntry.Null, 0); }
			rStr = (12 < data.Count) ? data[12] : "$";
			Entry<double> longitudinalBarNominalDiameter_13; if (!rStr.TryFromIfcString(out longitudinalBarNominalDiameter_13)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingMeshType " + id.ToIfcString() + " : Cannot parse Entry<double> from " + rStr); longitudinalBarNominalDiameter_13 = new Entry<double>(DataEntry.Null, 0); }
			rStr = (13 < data.Count) ? data[13] : "$";
			Entry<double> transverseBarNominalDiameter_14; if (!rStr.TryFromIfcString(out transverseBarNominalDiameter_14)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingMeshType " + id.ToIfcString() + " : Cannot parse Entry<double> from " + rStr); transverseBarNominalDiameter_14 = new Entry<double>(DataEntry.Null, 0); }
			rStr = (14 < data.Count) ? data[14] : "$";
			Entry<double> longitudinalBarCrossSectionArea_15; if (!rStr.TryFromIfcString(out longitudinalBarCrossSectionArea_15)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingMeshType " + id.ToIfcString() + " : Cannot parse Entry<double> from " + rStr); longitudinalBarCrossSectionArea_15 = new Entry<double>(DataEntry.Null, 0); }
			rStr = (15 < data.Count) ? data[15] : "$";
			Entry<double> transverseBarCrossSectionArea_16; if (!rStr.TryFromIfcString(out transverseBarCrossSectionArea_16)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingMeshType " + id.ToIfcString() + " : Cannot parse Entry<double> from " + rStr); transverseBarCrossSectionArea_16 = new Entry<double>(DataEntry.Null, 0); }
			rStr = (16 < data.Count) ? data[16] : "$";
			Entry<double> longitudinalBarSpacing_17; if (!rStr.TryFromIfcString(out longitudinalBarSpacing_17)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingMeshType " + id.ToIfcString() + " : Cannot parse Entry<double> from " + rStr); longitudinalBarSpacing_17 = new Entry<double>(DataEntry.Null, 0); }
			rStr = (17 < data.Count) ? data[17] : "$";
			Entry<double> transverseBarSpacing_18; if (!rStr.TryFromIfcString(out transverseBarSpacing_18)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingMeshType " + id.ToIfcString() + " : Cannot parse Entry<double> from " + rStr); transverseBarSpacing_18 = new Entry<double>(DataEntry.Null, 0); }
			rStr = (18 < data.Count) ? data[18] : "$";
			Entry<IfcId> bendingShapeCode_19; if (!rStr.TryFromIfcString(out bendingShapeCode_19)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingMeshType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + rStr); bendingShapeCode_19 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			rStr = (19 < data.Count) ? data[19] : "$";
			Entry<ReadOnlyCollection<IfcId>> bendingParameters_20; if (!rStr.TrySelectFromIfcString(database, out bendingParameters_20)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingMeshType " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + rStr); bendingParameters_20 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			return (success, new IfcReinforcingMeshType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, meshLength_11, meshWidth_12, longitudinalBarNominalDiameter_13, transverseBarNominalDiameter_14, longitudinalBarCrossSectionArea_15, transverseBarCrossSectionArea_16, longitudinalBarSpacing_17, transverseBarSpacing_18, bendingShapeCode_19, bendingParameters_20));
		}

		public override string ToString()
		{
			return
			IfcId.ToIfcString() + "= IFCREINFORCINGMESHTYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + "," + MeshLength.ToIfcString() + "," + MeshWidth.ToIfcString() + "," + LongitudinalBarNominalDiameter.ToIfcString() + "," + TransverseBarNominalDiameter.ToIfcString() + "," + LongitudinalBarCrossSectionArea.ToIfcString() + "," + TransverseBarCrossSectionArea.ToIfcString() + "," + LongitudinalBarSpacing.ToIfcString() + "," + TransverseBarSpacing.ToIfcString() + "," + BendingShapeCode.SelectToIfcString(Database) + "," + BendingParameters.SelectToIfcString(Database) + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var x in base.ReferencedIfcIds())
				yield return x;
			if (BendingShapeCode.Data == DataEntry.Value) { IfcId bendingShapeCode = BendingShapeCode.Value; if (!bendingShapeCode.IsNull) yield return BendingShapeCode.Value; }
			if (BendingParameters.Data == DataEntry.Value && BendingParameters.Value != null) { foreach (var id in BendingParameters.Value.Where(id => !id.IsNull)) yield return id; }
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
			Entry<IfcId> bendingShapeCode_19 = BendingShapeCode.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> bendingParameters_20 = BendingParameters.IfcIdCopy(map);
			new IfcReinforcingMeshType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, MeshLength, MeshWidth, LongitudinalBarNominalDiameter, TransverseBarNominalDiameter, LongitudinalBarCrossSectionArea, TransverseBarCrossSectionArea, LongitudinalBarSpacing, TransverseBarSpacing, bendingShapeCode_19, bendingParameters_20);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(this.IfcId))
			{
				Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> bendingShapeCode_19 = BendingShapeCode.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> bendingParameters_20 = BendingParameters.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				QGuid guid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				uint contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, MeshLength, MeshWidth, LongitudinalBarNominalDiameter, TransverseBarNominalDiameter, LongitudinalBarCrossSectionArea, TransverseBarCrossSectionArea, LongitudinalBarSpacing, TransverseBarSpacing, bendingShapeCode_19, bendingParameters_20);
				var existingIds = target.ExistingIfcId(new IfcReinforcingMeshType(null, IfcId.Null, guid, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, MeshLength, MeshWidth, LongitudinalBarNominalDiameter, TransverseBarNominalDiameter, LongitudinalBarCrossSectionArea, TransverseBarCrossSectionArea, LongitudinalBarSpacing, TransverseBarSpacing, bendingShapeCode_19, bendingParameters_20, contentHash));
				if (existingIds != null) {
					foreach (var item in from x in existingIds orderby x.Id select (IfcReinforcingMeshType)target.GetObject(x)) {
						if (this.DeepEquals(thisAddOns, item, targetAddOns, false)) { map.Add(this.IfcId, item.IfcId); return; }
					}
				}
				var v = new IfcReinforcingMeshType(target, new IfcId(target.MaxIfcId() + 1), guid, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, MeshLength, MeshWidth, LongitudinalBarNominalDiameter, TransverseBarNominalDiameter, LongitudinalBarCrossSectionArea, TransverseBarCrossSectionArea, LongitudinalBarSpacing, TransverseBarSpacing, bendingShapeCode_19, bendingParameters_20, contentHash);
				v.AddToDatabase();
				map.Add(this.IfcId, v.IfcId);
				List<IfcId> addOns;
				if (thisAddOns.TryGetValue(this.IfcId, out addOns) && addOns != null) {
					foreach (var item in from x in addOns.Select(id => this.Database.GetObject(id)) where x != null select x) { item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, v.IfcId); }
				}
			}
		}

		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		public override bool SameData(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcReinforcingMeshType x && this.GlobalId == x.GlobalId && this.OwnerHistory == x.OwnerHistory)
				return SameContent(x);
			}
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcReinforcingMeshType x && this.Name == x.Name && this.Description == x.Description && this.ApplicableOccurrence == x.ApplicableOccurrence && this.HasPropertySets.ContentEqualsExpressSet(x.HasPropertySets) && this.RepresentationMaps.ContentEquals(x.RepresentationMaps) && this.Tag == x.Tag && this.ElementType == x.ElementType && this.PredefinedType == x.PredefinedType && this.MeshLength == x.MeshLength && this.MeshWidth == x.MeshWidth && this.LongitudinalBarNominalDiameter == x.LongitudinalBarNominalDiameter && this.TransverseBarNominalDiameter == x.TransverseBarNominalDiameter && this.LongitudinalBarCrossSectionArea == x.LongitudinalBarCrossSectionArea && this.TransverseBarCrossSectionArea == x.TransverseBarCrossSectionArea && this.LongitudinalBarSpacing == x.LongitudinalBarSpacing && this.TransverseBarSpacing == x.TransverseBarSpacing && this.BendingShapeCode == x.BendingShapeCode && this.BendingParameters.ContentEquals(x.BendingParameters))
				return true;
			}
			return false;
		}

		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcReinforcingMeshTypeEnum> predefinedType_10, Entry<double> meshLength_11, Entry<double> meshWidth_12, Entry<double> longitudinalBarNominalDiameter_13, Entry<double> transverseBarNominalDiameter_14, Entry<double> longitudinalBarCrossSectionArea_15, Entry<double> transverseBarCrossSectionArea_16, Entry<double> longitudinalBarSpacing_17, Entry<double> transverseBarSpacing_18, Entry<IfcId> bendingShapeCode_19, Entry<ReadOnlyCollection<IfcId>> bendingParameters_20)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) { crc.Add((byte)predefinedType_10.Value); }
			ImportIO.Add(crc, meshLength_11);
			ImportIO.Add(crc, meshWidth_12);
			ImportIO.Add(crc, longitudinalBarNominalDiameter_13);
			ImportIO.Add(crc, transverseBarNominalDiameter_14);
			ImportIO.Add(crc, longitudinalBarCrossSectionArea_15);
			ImportIO.Add(crc, transverseBarCrossSectionArea_16);
			ImportIO.Add(crc, longitudinalBarSpacing_17);
			ImportIO.Add(crc, transverseBarSpacing_18);
			ImportIO.Add(crc, bendingShapeCode_19);
			ImportExtensions.Add(crc, bendingParameters_20);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) { crc.Add((byte)PredefinedType.Value); }
			ImportIO.Add(crc, MeshLength);
			ImportIO.Add(crc, MeshWidth);
			ImportIO.Add(crc, LongitudinalBarNominalDiameter);
			ImportIO.Add(crc, TransverseBarNominalDiameter);
			ImportIO.Add(crc, LongitudinalBarCrossSectionArea);
			ImportIO.Add(crc, TransverseBarCrossSectionArea);
			ImportIO.Add(crc, LongitudinalBarSpacing);
			ImportIO.Add(crc, TransverseBarSpacing);
			ImportDeepComparison.AddDeepHash(crc, Database, BendingShapeCode, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, BendingParameters, addOns);
			List<IfcId> ownAddOns = null;
			if (addOns != null) { addOns.TryGetValue(this.IfcId, out ownAddOns); }
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (!(item is IfcReinforcingMeshType x)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, x.Database, x.ApplicableOccurrence, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, x.Database, x.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, x.Database, x.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, x.Database, x.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, x.Database, x.ElementType, itemAddOns)) return false;
			if (this.PredefinedType != x.PredefinedType) return false;
			if (this.MeshLength != x.MeshLength) return false;
			if (this.MeshWidth != x.MeshWidth) return false;
			if (this.LongitudinalBarNominalDiameter != x.LongitudinalBarNominalDiameter) return false;
			if (this.TransverseBarNominalDiameter != x.TransverseBarNominalDiameter) return false;
			if (this.LongitudinalBarCrossSectionArea != x.LongitudinalBarCrossSectionArea) return false;
			if (this.TransverseBarCrossSectionArea != x.TransverseBarCrossSectionArea) return false;
			if (this.LongitudinalBarSpacing != x.LongitudinalBarSpacing) return false;
			if (this.TransverseBarSpacing != x.TransverseBarSpacing) return false;
			if (!ImportDeepComparison.DeepEquals(Database, BendingShapeCode, thisAddOns, x.Database, x.BendingShapeCode, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, BendingParameters, thisAddOns, x.Database, x.BendingParameters, itemAddOns)) return false;
			List<IfcId> ownAddOns = null;
			if (thisAddOns != null) { thisAddOns.TryGetValue(this.IfcId, out ownAddOns); }
			List<IfcId> otherAddOns = null;
			if (itemAddOns != null) { itemAddOns.TryGetValue(x.IfcId, out otherAddOns); }
			return SharedDeepComparison.DeepEqualsExpressSet(Database, ownAddOns, thisAddOns, x.Database, otherAddOns, itemAddOns, true);
		}
	}
}
