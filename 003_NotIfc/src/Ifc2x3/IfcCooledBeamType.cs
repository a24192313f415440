using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

// Do not edit: generated from templates

#pragma warning disable 0169, 0219, 1591

namespace NotIfc.Ifc2x3
{
	public sealed class IfcCooledBeamType : IfcEnergyConversionDeviceType
	{
		public readonly Entry<IfcCooledBeamTypeEnum>  PredefinedType	; // ENUMERATION [1:1]
		
		public override IfcClassId ClassId() { return IfcClassId.IfcCooledBeamType; }
		
		public IfcCooledBeamType(IfcDatabase database, IfcId id /* int */, QGuid  globalId_1	/* IfcGloballyUniqueId */,  Entry<IfcId> ownerHistory_2	/* IfcOwnerHistory */,  Entry<IfcId> name_3	/* IfcLabel */,  Entry<IfcId> description_4	/* IfcText */,  Entry<IfcId> applicableOccurrence_5	/* IfcLabel */,  Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6	/* IfcPropertySetDefinition */,  Entry<ReadOnlyCollection<IfcId>> representationMaps_7	/* IfcRepresentationMap */,  Entry<IfcId> tag_8	/* IfcLabel */,  Entry<IfcId> elementType_9	/* IfcLabel */,  Entry<IfcCooledBeamTypeEnum> predefinedType_10	/* ENUMERATION */)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}
		
		private IfcCooledBeamType(IfcDatabase database, IfcId id /* int */, QGuid  globalId_1	/* IfcGloballyUniqueId */,  Entry<IfcId> ownerHistory_2	/* IfcOwnerHistory */,  Entry<IfcId> name_3	/* IfcLabel */,  Entry<IfcId> description_4	/* IfcText */,  Entry<IfcId> applicableOccurrence_5	/* IfcLabel */,  Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6	/* IfcPropertySetDefinition */,  Entry<ReadOnlyCollection<IfcId>> representationMaps_7	/* IfcRepresentationMap */,  Entry<IfcId> tag_8	/* IfcLabel */,  Entry<IfcId> elementType_9	/* IfcLabel */,  Entry<IfcCooledBeamTypeEnum> predefinedType_10	/* ENUMERATION */, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		public static IfcCooledBeamType Spawn(IfcDatabase db, QGuid  globalId_1	/* IfcGloballyUniqueId */,  Entry<IfcId> ownerHistory_2	/* IfcOwnerHistory */,  Entry<IfcId> name_3	/* IfcLabel */,  Entry<IfcId> description_4	/* IfcText */,  Entry<IfcId> applicableOccurrence_5	/* IfcLabel */,  Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6	/* IfcPropertySetDefinition */,  Entry<ReadOnlyCollection<IfcId>> representationMaps_7	/* IfcRepresentationMap */,  Entry<IfcId> tag_8	/* IfcLabel */,  Entry<IfcId> elementType_9	/* IfcLabel */,  Entry<IfcCooledBeamTypeEnum> predefinedType_10	/* ENUMERATION */)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcCooledBeamType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcCooledBeamType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		public static (bool, IfcBase) TryCooledBeamTypeFromIfcString(IfcDatabase database, IfcId id /* int */, QGuid globalId_1 /* IfcGloballyUniqueId */, List<string> data)
		{
			bool success = true;
			Entry<IfcId> ownerHistory_2;
			{
				var value = data.Count > 1 ? data[1] : "$";
				if (!ImportIO.TryFromIfcString(value, out ownerHistory_2)) 
				{
					success = false;
					Messages.Handle(Messages.Type.Warning, "IfcCooledBeamType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
					ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
			}
			Entry<IfcId> name_3;
			{
				var value = data.Count > 2 ? data[2] : "$";
				if (!ImportIO.TryFromIfcString(value, out name_3)) 
				{
					success = false;
					Messages.Handle(Messages.Type.Warning, "IfcCooledBeamType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
					name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
			}
			Entry<IfcId> description_4;
			{
				var value = data.Count > 3 ? data[3] : "$";
				if (!ImportIO.TryFromIfcString(value, out description_4)) 
				{
					success = false;
					Messages.Handle(Messages.Type.Warning, "IfcCooledBeamType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
					description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
			}
			Entry<IfcId> applicableOccurrence_5;
			{
				var value = data.Count > 4 ? data[4] : "$";
				if (!ImportIO.TryFromIfcString(value, out applicableOccurrence_5)) 
				{
					success = false;
					Messages.Handle(Messages.Type.Warning, "IfcCooledBeamType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
					applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
			}
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
			{
				var value = data.Count > 5 ? data[5] : "$";
				if (!ImportIO.TryFromIfcString(value, out hasPropertySets_6)) 
				{
					success = false;
					Messages.Handle(Messages.Type.Warning, "IfcCooledBeamType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + value);
					hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
				}
			}
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
			{
				var value = data.Count > 6 ? data[6] : "$";
				if (!ImportIO.TryFromIfcString(value, out representationMaps_7)) 
				{
					success = false;
					Messages.Handle(Messages.Type.Warning, "IfcCooledBeamType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + value);
					representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
				}
			}
			Entry<IfcId> tag_8;
			{
				var value = data.Count > 7 ? data[7] : "$";
				if (!ImportIO.TryFromIfcString(value, out tag_8)) 
				{
					success = false;
					Messages.Handle(Messages.Type.Warning, "IfcCooledBeamType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
					tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
			}
			Entry<IfcId> elementType_9;
			{
				var value = data.Count > 8 ? data[8] : "$";
				if (!ImportIO.TryFromIfcString(value, out elementType_9)) 
				{
					success = false;
					Messages.Handle(Messages.Type.Warning, "IfcCooledBeamType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
					elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
			}
			Entry<IfcCooledBeamTypeEnum> predefinedType_10;
			{
				var value = data.Count > 9 ? data[9] : "$";
				if (!ImportIO.TryFromIfcString(value, out predefinedType_10)) 
				{
					success = false;
					Messages.Handle(Messages.Type.Warning, "IfcCooledBeamType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcCooledBeamTypeEnum> from " + value);
					predefinedType_10 = new Entry<IfcCooledBeamTypeEnum>(DataEntry.Null, IfcCooledBeamTypeEnum.NULL);
				}
			}
			return (success, new IfcCooledBeamType( 
				database, 
				id, 
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				applicableOccurrence_5,
				hasPropertySets_6,
				representationMaps_7,
				tag_8,
				elementType_9,
				predefinedType_10));
		}
		
		
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCCOOLEDBEAMTYPE(" +
			 global::ImportIO.ToIfcString(GlobalId) + "," + 
			 ImportIO.ToIfcString(OwnerHistory) + "," + 
			 ImportIO.SelectToIfcString(Name, Database) + "," + 
			 ImportIO.SelectToIfcString(Description, Database) + "," + 
			 ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + 
			 ImportIO.ToIfcString(HasPropertySets) + "," + 
			 ImportIO.ToIfcString(RepresentationMaps) + "," + 
			 ImportIO.SelectToIfcString(Tag, Database) + "," + 
			 ImportIO.SelectToIfcString(ElementType, Database) + "," + 
			 ImportIO.ToIfcString(PredefinedType) + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var copyIfcId = SharedExtensions.IfcIdCopy(IfcId, map);
			var copyOwnerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var copyName = ImportExtensions.IfcIdCopy(Name, map);
			var copyDescription = ImportExtensions.IfcIdCopy(Description, map);
			var copyApplicableOccurrence = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
			var copyHasPropertySets = ImportExtensions.IfcIdCopy(HasPropertySets, map);
			var copyRepresentationMaps = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
			var copyTag = ImportExtensions.IfcIdCopy(Tag, map);
			var copyElementType = ImportExtensions.IfcIdCopy(ElementType, map);
			var copy = new IfcCooledBeamType( other, copyIfcId, GlobalId, copyOwnerHistory, copyName, copyDescription, copyApplicableOccurrence, copyHasPropertySets, copyRepresentationMaps, copyTag, copyElementType, PredefinedType);
		}
		
		public override bool SameData(IIfcBase item)
		{
			if (item is null) return false;
			var other = item as IfcCooledBeamType;
			if (other is null) return false;
			if (this.GlobalId != other.GlobalId) { return false; }
			if (this.OwnerHistory != other.OwnerHistory) { return false; }
			return SameContent(other);
		}
		
		public override bool SameContent(IIfcBase item)
		{
			if (item is null) return false;
			var other = item as IfcCooledBeamType;
			if (other is null) return false;
			if (this.Name != other.Name) { return false; }
			if (this.Description != other.Description) { return false; }
			if (this.ApplicableOccurrence != other.ApplicableOccurrence) { return false; }
			if (!ImportExtensions.ContentEqualsExpressSet(this.HasPropertySets, other.HasPropertySets )) { return false; }
			if (!ImportExtensions.ContentEquals(this.RepresentationMaps, other.RepresentationMaps )) { return false; }
			if (this.Tag != other.Tag) { return false; }
			if (this.ElementType != other.ElementType) { return false; }
			if (this.PredefinedType != other.PredefinedType) { return false; }
			return true;
		}

		private static uint ComputeContentHash( Entry<IfcId> name_3	/* IfcLabel */,  Entry<IfcId> description_4	/* IfcText */,  Entry<IfcId> applicableOccurrence_5	/* IfcLabel */,  Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6	/* IfcPropertySetDefinition */,  Entry<ReadOnlyCollection<IfcId>> representationMaps_7	/* IfcRepresentationMap */,  Entry<IfcId> tag_8	/* IfcLabel */,  Entry<IfcId> elementType_9	/* IfcLabel */,  Entry<IfcCooledBeamTypeEnum> predefinedType_10	/* ENUMERATION */)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			crc.Add((byte)predefinedType_10.Data);
			if(predefinedType_10.Data == DataEntry.Value) { crc.Add((byte)predefinedType_10.Value); }
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value) { crc.Add((byte)PredefinedType.Value); }
			List<IfcId> addOn;
			addOn = addOns is null || !addOns.TryGetValue(IfcId, out var hlist) ? null : hlist;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
			return crc.Inverse;
		}
		
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) return false;
			var other = item as IfcCooledBeamType;
			if (other is null) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) { return false; }
			if (PredefinedType != other.PredefinedType) { return false; }
			List<IfcId> addOn;
			List<IfcId> otherAddOn;
			addOn = thisAddOns is null || !thisAddOns.TryGetValue(IfcId, out var thisList) ? null : thisList;
			otherAddOn = itemAddOns is null || !itemAddOns.TryGetValue(other.IfcId, out var itemList) ? null : itemList;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, other.Database, otherAddOn, itemAddOns, true)) { return false; }				return true;
		}
	}
}
