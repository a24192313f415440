using System;
using System.Linq;
using System.Collections.Generic;
using Obtevia;

// Auto generated code, do not edit

namespace NotIfc.Ifc4
{
	public class IfcFlowStorageDevice : IfcDistributionFlowElement
	{
        public override IfcClassId ClassId() { return IfcClassId.IfcFlowStorageDevice; }

		public 
	
		IfcFlowStorageDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
		{
			AddToDatabase();			
		}

		protected IfcFlowStorageDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash) : 
			base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
		}
		
		public static IfcFlowStorageDevice Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcFlowStorageDevice.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcFlowStorageDevice(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);	
		}
		
		public static (bool, IfcBase) TryFlowStorageDeviceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string s;
			s = ((1 < data.Count) ? data[1] : "$");
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(s, out ownerHistory_2))
            {
				success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowStorageDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			s = ((2 < data.Count) ? data[2] : "$");
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(s, out name_3))
            {
				success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowStorageDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			s = ((3 < data.Count) ? data[3] : "$");
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(s, out description_4))
            {
				success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowStorageDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			s = ((4 < data.Count) ? data[4] : "$");
            Entry<IfcId> objectType_5;
            if (!ImportIO.TryFromIfcString(s, out objectType_5))
            {
				success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowStorageDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			s = ((5 < data.Count) ? data[5] : "$");
            Entry<IfcId> objectPlacement_6;
            if (!ImportIO.TryFromIfcString(s, out objectPlacement_6))
            {
				success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowStorageDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			s = ((6 < data.Count) ? data[6] : "$");
            Entry<IfcId> representation_7;
            if (!ImportIO.TryFromIfcString(s, out representation_7))
            {
				success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowStorageDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			s = ((7 < data.Count) ? data[7] : "$");
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(s, out tag_8))
            {
				success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowStorageDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			return (success, new IfcFlowStorageDevice(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
		}
	    
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCFLOWSTORAGEDEVICE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + ");"; }

		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			return new IfcFlowStorageDevice(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag);
		}
		
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId tmpIfcId = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> tmpOwnerHistory2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> tmpName3 = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> tmpDescription4 = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> tmpObjectType5 = ImportExtensions.IfcIdCopy(ObjectType, map);
			Entry<IfcId> tmpObjectPlacement6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
			Entry<IfcId> tmpRepresentation7 = ImportExtensions.IfcIdCopy(Representation, map);
			Entry<IfcId> tmpTag8 = ImportExtensions.IfcIdCopy(Tag, map);
			new IfcFlowStorageDevice(other, tmpIfcId, GlobalId, tmpOwnerHistory2, tmpName3, tmpDescription4, tmpObjectType5, tmpObjectPlacement6, tmpRepresentation7, tmpTag8);
		}
	
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				Entry<IfcId> ownerHistory = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> name = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> objectType = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> objectPlacement = ImportExtensions.IfcIdSpawn(ObjectPlacement, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> representation = ImportExtensions.IfcIdSpawn(Representation, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> tag = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
				QGuid globalId = (target.GetIfcIdForGuid(GlobalId) != null) ? target.SpawnGuid() : GlobalId;
				uint hash = IfcFlowStorageDevice.ComputeContentHash(name, description, objectType, objectPlacement, representation, tag);
				IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcFlowStorageDevice(null, IfcId.Null, globalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, hash));
				if (existing != null)
				{
					foreach (IfcId id in existing.OrderBy(x => (x ).Id))
					{
						var o = (IfcFlowStorageDevice)target.GetObject(id);
						if (DeepEquals(thisAddOns, o, targetAddOns, false))
						{
							map.Add(IfcId, id);
							return;
						}
					}
				}
				var s = new IfcFlowStorageDevice(target, new IfcId(target.MaxIfcId() + 1), globalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, hash);
				s.AddToDatabase();
				map.Add(IfcId, s.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addons) && addons != null)
					foreach (IfcBase ao in addons.Select(id => Database.GetObject(id)).Where(x => x != null))
						ao.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, s.IfcId);
			}
		}
		
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			
		}
		
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
				if (item is IfcFlowStorageDevice s)
					if (GlobalId == s.GlobalId)
						if (OwnerHistory == s.OwnerHistory)
							return SameContent(s);
			return false;
		}
		
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
				if (item is IfcFlowStorageDevice s)
					if (IfcClassId.IfcFlowStorageDevice == s.ClassId())
						if (Name == s.Name)
							if (Description == s.Description)
								if (ObjectType == s.ObjectType)
									if (ObjectPlacement == s.ObjectPlacement)
										if (Representation == s.Representation)
											if (Tag == s.Tag)
												return true;
			return false;
		}

		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
		{
			var hasher = new Crc32();
			ImportIO.Add(hasher, name_3);
			ImportIO.Add(hasher, description_4);
			ImportIO.Add(hasher, objectType_5);
			ImportIO.Add(hasher, objectPlacement_6);
			ImportIO.Add(hasher, representation_7);
			ImportIO.Add(hasher, tag_8);
			return hasher.Inverse;
		}
		
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();			
		}
		
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hasher = new Crc32();
			hasher.AddDeepHash(Database, Name, addOns);
			hasher.AddDeepHash(Database, Description, addOns);
			hasher.AddDeepHash(Database, ObjectType, addOns);
			hasher.AddDeepHash(Database, ObjectPlacement, addOns);
			hasher.AddDeepHash(Database, Representation, addOns);
			hasher.AddDeepHash(Database, Tag, addOns);
			hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> a)) ? a : null, addOns, true));
			return hasher.Inverse;
		}
		
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcFlowStorageDevice x))
				return false;
			if (IfcClassId.IfcFlowStorageDevice != x.ClassId())
				return false;
			if (!Database.DeepEquals(Name, thisAddOns, x.Database, x.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, x.Database, x.Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns))
				return false;
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns))
				return false;
			if (!Database.DeepEquals(Representation, thisAddOns, x.Database, x.Representation, itemAddOns))
				return false;
			if (!Database.DeepEquals(Tag, thisAddOns, x.Database, x.Tag, itemAddOns))
				return false;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> v)) ? v : null, thisAddOns, x.Database, (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> w)) ? w : null, itemAddOns, true);
		}
	}
}
