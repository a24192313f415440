using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	public class IfcStructuralSurfaceAction : IfcStructuralAction
	{
		public readonly Entry<IfcProjectedOrTrueLengthEnum> ProjectedOrTrue;
		public readonly Entry<IfcStructuralSurfaceActivityTypeEnum> PredefinedType;

		#region IIfcBSFW

		public override IfcClassId ClassId() { return IfcClassId.IfcStructuralSurfaceAction; }

		#endregion

		public IfcStructuralSurfaceAction(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_12)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12))
		{
#if !READER
			AddToDatabase();
#endif
		}

		protected IfcStructuralSurfaceAction(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_12, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, contentHash)
		{
			ProjectedOrTrue = projectedOrTrue_11;
			PredefinedType = predefinedType_12;
		}

		public static IfcStructuralSurfaceAction Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_12)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new System.Exception("IfcStructuralSurfaceAction.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcStructuralSurfaceAction(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12);
		}

		public static (bool conversionSuccess, IfcBase item) TryStructuralSurfaceActionFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, System.Collections.Generic.List<string> data)
		{
			string inputString;
			bool retVal = true;
			inputString = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(inputString, out Entry<IfcId> ownerHistory_2)) { retVal = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + inputString); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			inputString = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(inputString, out Entry<IfcId> name_3)) { retVal = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + inputString); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			inputString = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(inputString, out Entry<IfcId> description_4)) { retVal = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + inputString); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			inputString = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(inputString, out Entry<IfcId> objectType_5)) { retVal = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + inputString); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			inputString = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(inputString, out Entry<IfcId> objectPlacement_6)) { retVal = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + inputString); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			inputString = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(inputString, out Entry<IfcId> representation_7)) { retVal = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + inputString); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			inputString = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(inputString, out Entry<IfcId> appliedLoad_8)) { retVal = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + inputString); appliedLoad_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			inputString = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(inputString, out Entry<IfcGlobalOrLocalEnum> globalOrLocal_9)) { retVal = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcGlobalOrLocalEnum> from " + inputString); globalOrLocal_9 = new Entry<IfcGlobalOrLocalEnum>(DataEntry.Null, IfcGlobalOrLocalEnum.NULL); }
			inputString = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(inputString, out Entry<bool> destabilizingLoad_10)) { retVal = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + inputString); destabilizingLoad_10 = new Entry<bool>(DataEntry.Null, false); }
			inputString = 10 < data.Count ? data[10] : "$";
			if (!ImportIO.TryFromIfcString(inputString, out Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11)) { retVal = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcProjectedOrTrueLengthEnum> from " + inputString); projectedOrTrue_11 = new Entry<IfcProjectedOrTrueLengthEnum>(DataEntry.Null, IfcProjectedOrTrueLengthEnum.NULL); }
			inputString = 11 < data.Count ? data[11] : "$";
			if (!ImportIO.TryFromIfcString(inputString, out Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_12)) { retVal = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcStructuralSurfaceActivityTypeEnum> from " + inputString); predefinedType_12 = new Entry<IfcStructuralSurfaceActivityTypeEnum>(DataEntry.Null, IfcStructuralSurfaceActivityTypeEnum.NULL); }
			return (retVal, new IfcStructuralSurfaceAction(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12));
		}

		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALSURFACEACTION(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.ToIfcString(AppliedLoad) + "," + ImportIO.ToIfcString(GlobalOrLocal) + "," + ImportIO.ToIfcString(DestabilizingLoad) + "," + ImportIO.ToIfcString(ProjectedOrTrue) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
		}

		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
			Entry<IfcId> appliedLoad_8 = AppliedLoad.IfcIdCopy(map);
			new IfcStructuralSurfaceAction(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, GlobalOrLocal, DestabilizingLoad, ProjectedOrTrue, PredefinedType);
		}

		public override bool SameData(IIfcBase item)
		{
			if (item is IfcStructuralSurfaceAction o)
				if (GlobalId == o.GlobalId)
					if (OwnerHistory == o.OwnerHistory)
						return SameContent(o);
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcStructuralSurfaceAction o)
				if (IfcClassId.IfcStructuralSurfaceAction == o.ClassId())
					if (Name == o.Name)
						if (Description == o.Description)
							if (ObjectType == o.ObjectType)
								if (ObjectPlacement == o.ObjectPlacement)
									if (Representation == o.Representation)
										if (AppliedLoad == o.AppliedLoad)
											if (GlobalOrLocal == o.GlobalOrLocal)
												if (DestabilizingLoad == o.DestabilizingLoad)
													if (ProjectedOrTrue == o.ProjectedOrTrue)
														return PredefinedType == o.PredefinedType;
			return false;
		}

		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_12)
		{
			var crc = new Obtevia.Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, appliedLoad_8);
			crc.Add((byte)globalOrLocal_9.Data);
			if (globalOrLocal_9.Data == DataEntry.Value)
				crc.Add((byte)globalOrLocal_9.Value);
			ImportIO.Add(crc, destabilizingLoad_10);
			crc.Add((byte)projectedOrTrue_11.Data);
			if (projectedOrTrue_11.Data == DataEntry.Value)
				crc.Add((byte)projectedOrTrue_11.Value);
			crc.Add((byte)predefinedType_12.Data);
			if (predefinedType_12.Data == DataEntry.Value)
				crc.Add((byte)predefinedType_12.Value);
			return crc.Inverse;
		}

		#region IIfcDeepComparison

		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
		{
			return System.Linq.Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, AppliedLoad, addOns);
			crc.Add((byte)GlobalOrLocal.Data);
			if (GlobalOrLocal.Data == DataEntry.Value)
				crc.Add((byte)GlobalOrLocal.Value);
			ImportIO.Add(crc, DestabilizingLoad);
			crc.Add((byte)ProjectedOrTrue.Data);
			if (ProjectedOrTrue.Data == DataEntry.Value)
				crc.Add((byte)ProjectedOrTrue.Value);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				crc.Add((byte)PredefinedType.Value);
			System.Collections.Generic.List<IfcId> addOn = addOns != null && addOns.TryGetValue(IfcId, out var addOn_foundList)
				? addOn_foundList
				: null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
			return crc.Inverse;
		}

		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcStructuralSurfaceAction o))
				return false;
			if (IfcClassId.IfcStructuralSurfaceAction != o.ClassId())
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, o.Database, o.Representation, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, AppliedLoad, thisAddOns, o.Database, o.AppliedLoad, itemAddOns))
				return false;
			if (GlobalOrLocal != o.GlobalOrLocal)
				return false;
			if (DestabilizingLoad != o.DestabilizingLoad)
				return false;
			if (ProjectedOrTrue != o.ProjectedOrTrue)
				return false;
			if (PredefinedType != o.PredefinedType)
				return false;
			System.Collections.Generic.List<IfcId> thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOn_foundList)
				? thisAddOn_foundList
				: null;
			System.Collections.Generic.List<IfcId> itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var itemAddOn_foundList)
				? itemAddOn_foundList
				: null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, o.Database, itemAddOn, itemAddOns, true);
		}
		#endregion
	}
}
