using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcStructuralSurfaceConnection : IfcStructuralConnection
	{
		#region IIfcBSFW

		public override IfcClassId ClassId() { return IfcClassId.IfcStructuralSurfaceConnection; }

		#endregion

		public IfcStructuralSurfaceConnection(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8))
		{
#if !READER
			AddToDatabase();
#endif
		}

		private IfcStructuralSurfaceConnection(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8, contentHash)
		{
		}

		public static IfcStructuralSurfaceConnection Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new System.Exception("IfcStructuralSurfaceConnection.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcStructuralSurfaceConnection(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8);
		}

		public static (bool conversionSuccess, IfcBase item) TryStructuralSurfaceConnectionFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, System.Collections.Generic.List<string> data)
		{
			string inputString;
			bool retVal = true;
			inputString = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(inputString, out Entry<IfcId> ownerHistory_2)) { retVal = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + inputString); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			inputString = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(inputString, out Entry<IfcId> name_3)) { retVal = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + inputString); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			inputString = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(inputString, out Entry<IfcId> description_4)) { retVal = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + inputString); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			inputString = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(inputString, out Entry<IfcId> objectType_5)) { retVal = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + inputString); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			inputString = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(inputString, out Entry<IfcId> objectPlacement_6)) { retVal = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + inputString); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			inputString = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(inputString, out Entry<IfcId> representation_7)) { retVal = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + inputString); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			inputString = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(inputString, out Entry<IfcId> appliedCondition_8)) { retVal = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + inputString); appliedCondition_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			return (retVal, new IfcStructuralSurfaceConnection(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8));
		}

		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALSURFACECONNECTION(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.ToIfcString(AppliedCondition) + ");";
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
			Entry<IfcId> appliedCondition_8 = AppliedCondition.IfcIdCopy(map);
			new IfcStructuralSurfaceConnection(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8);
		}

		public override bool SameData(IIfcBase item)
		{
			if (item is IfcStructuralSurfaceConnection o)
				if (GlobalId == o.GlobalId)
					if (OwnerHistory == o.OwnerHistory)
						return SameContent(o);
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcStructuralSurfaceConnection o)
				if (Name == o.Name)
					if (Description == o.Description)
						if (ObjectType == o.ObjectType)
							if (ObjectPlacement == o.ObjectPlacement)
								if (Representation == o.Representation)
									return AppliedCondition == o.AppliedCondition;
			return false;
		}

		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8)
		{
			var crc = new Obtevia.Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, appliedCondition_8);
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
			ImportDeepComparison.AddDeepHash(crc, Database, AppliedCondition, addOns);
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
			if (!(item is IfcStructuralSurfaceConnection o))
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
			if (!ImportDeepComparison.DeepEquals(Database, AppliedCondition, thisAddOns, o.Database, o.AppliedCondition, itemAddOns))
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
