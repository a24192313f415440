/*
 * Represents a switching-device type record: nine attributes handed to IfcFlowControllerType plus
 * a predefined type enum. Objects are built by parsing positional attribute strings, by Spawn,
 * which rejects a GUID already in the database, or by AddCopyTo into another database. Each path
 * goes through the public constructor, which calls AddToDatabase. Equality works on three levels.
 * SameData also checks GUID and owner history, SameContent and the content hash cover only the
 * remaining attributes, and DeepHash and DeepEquals follow references and include the add-ons
 * recorded for this id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Messages = Obtevia.Messages;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcSwitchingDeviceType : IfcFlowControllerType
	{
		/// <summary>
		/// Enumerated type of the device, held by value rather than as a reference.
		/// </summary>
		public readonly Entry<IfcSwitchingDeviceTypeEnum> PredefinedType;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcSwitchingDeviceType;
		}

		/// <summary>
		/// The content hash covers name through predefined type but leaves out the GUID and owner
		/// history, so records that differ only in those two hash alike. AddToDatabase runs once
		/// all fields are assigned.
		/// </summary>
		public IfcSwitchingDeviceType(IfcDatabase database, IfcId id,
			QGuid globalId_1,Entry<IfcId>  ownerHistory_2,Entry<IfcId>  name_3,Entry<IfcId>  description_4,Entry<IfcId>  applicableOccurrence_5,Entry<ReadOnlyCollection<IfcId>>  hasPropertySets_6,Entry<ReadOnlyCollection<IfcId>>  representationMaps_7,Entry<IfcId>  tag_8,Entry<IfcId>  elementType_9,
			Entry<IfcSwitchingDeviceTypeEnum> predefinedType_10
			) : this(database, id,
			globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10,
			ComputeContentHash(name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10)
			)
		{
			AddToDatabase();
		}
		/// <summary>
		/// Hands the nine inherited attributes and the hash to the base and keeps only the
		/// predefined type here.
		/// </summary>
		private IfcSwitchingDeviceType(IfcDatabase database, IfcId id,
			QGuid globalId_1,Entry<IfcId>  ownerHistory_2,Entry<IfcId>  name_3,Entry<IfcId>  description_4,Entry<IfcId>  applicableOccurrence_5,Entry<ReadOnlyCollection<IfcId>>  hasPropertySets_6,Entry<ReadOnlyCollection<IfcId>>  representationMaps_7,Entry<IfcId>  tag_8,Entry<IfcId>  elementType_9,
			Entry<IfcSwitchingDeviceTypeEnum> predefinedType_10,
			uint contentHash
			) : base(database,id,
			globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,
			contentHash)
		{
			PredefinedType=predefinedType_10;
		}

		/// <summary>
		/// A GUID already known to db throws instead of reusing an object, unlike content-based
		/// reuse for geometry. Otherwise the object gets the id one above the current maximum, and
		/// the public constructor adds it to db.
		/// </summary>
		public static IfcSwitchingDeviceType Spawn(IfcDatabase db
			, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSwitchingDeviceTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1)!=null)
				throw new Exception("IfcSwitchingDeviceType.Spawn : database already contains guid "+globalId_1.IfcGuid);
			return new IfcSwitchingDeviceType(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Position 0 of data is the GUID, already parsed by the caller into globalId_1, so reading
		/// starts at position 1, and missing positions read as "$". Each failure logs an error
		/// naming this record, clears the flag and substitutes a Null entry. Collections fall back
		/// to the shared empty id collection and the enum to its NULL member. The object is built
		/// and added to the database whatever the flag says.
		/// </summary>
		public static (bool,IfcBase) TrySwitchingDeviceTypeFromIfcString(IfcDatabase database ,IfcId id ,QGuid globalId_1 ,List<string> data )
		{
			string e;
			bool flag=true;

			e=(1<data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(e,out Entry<IfcId> ownerHistory_2))
			{
				flag=false;
				Messages.Handle(Messages.Type.Error,"IfcSwitchingDeviceType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+e);
				ownerHistory_2=new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
			}
			e=(2<data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(e,out Entry<IfcId> name_3))
			{
				flag=false;
				Messages.Handle(Messages.Type.Error,"IfcSwitchingDeviceType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+e);
				name_3=new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
			}
			e=(3<data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(e,out Entry<IfcId> description_4))
			{
				flag=false;
				Messages.Handle(Messages.Type.Error,"IfcSwitchingDeviceType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+e);
				description_4=new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
			}
			e=(4<data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(e,out Entry<IfcId> applicableOccurrence_5))
			{
				flag=false;
				Messages.Handle(Messages.Type.Error,"IfcSwitchingDeviceType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+e);
				applicableOccurrence_5=new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
			}
			e=(5<data.Count) ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(e,out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				flag=false;
				Messages.Handle(Messages.Type.Error,"IfcSwitchingDeviceType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+e);
				hasPropertySets_6=new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
			}
			e=(6<data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(e,out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				flag=false;
				Messages.Handle(Messages.Type.Error,"IfcSwitchingDeviceType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+e);
				representationMaps_7=new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
			}
			e=(7<data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(e,out Entry<IfcId> tag_8))
			{
				flag=false;
				Messages.Handle(Messages.Type.Error,"IfcSwitchingDeviceType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+e);
				tag_8=new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
			}
			e=(8<data.Count) ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(e,out Entry<IfcId> elementType_9))
			{
				flag=false;
				Messages.Handle(Messages.Type.Error,"IfcSwitchingDeviceType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+e);
				elementType_9=new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
			}
			e=(9<data.Count) ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(e,out Entry<IfcSwitchingDeviceTypeEnum> predefinedType_10))
			{
				flag=false;
				Messages.Handle(Messages.Type.Error,"IfcSwitchingDeviceType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<Ifc2x3.IfcSwitchingDeviceTypeEnum> from "+e);
				predefinedType_10=new Entry<IfcSwitchingDeviceTypeEnum>(DataEntry.Null,IfcSwitchingDeviceTypeEnum.NULL);
			}
			return (flag,new IfcSwitchingDeviceType(database, id,
				globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10
				));
		}

		/// <summary>
		/// Name, Description, ApplicableOccurrence, Tag and ElementType go through
		/// SelectToIfcString, which also receives the database. The GUID, owner history, both lists
		/// and the enum use ToIfcString, and the output order matches parse positions 0 to 9.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId)+"= IFCSWITCHINGDEVICETYPE("+
				global::ImportIO.ToIfcString(GlobalId)+","+
				ImportIO.ToIfcString(OwnerHistory)+","+
				ImportIO.SelectToIfcString(Name,Database)+","+
				ImportIO.SelectToIfcString(Description,Database)+","+
				ImportIO.SelectToIfcString(ApplicableOccurrence,Database)+","+
				ImportIO.ToIfcString(HasPropertySets)+","+
				ImportIO.ToIfcString(RepresentationMaps)+","+
				ImportIO.SelectToIfcString(Tag,Database)+","+
				ImportIO.SelectToIfcString(ElementType,Database)+","+
				ImportIO.ToIfcString(PredefinedType)+");";
		}

		/// <summary>
		/// PredefinedType is not a reference, so only the inherited references are reported.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{

			foreach (var entry in base.ReferencedIfcIds())
				yield return entry;
		}

		/// <summary>
		/// Every reference, including the owner history and both collections, is remapped through
		/// map. The GUID and the enum are kept as they are, so the copy in other carries the same
		/// GUID, and the constructor adds it there.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			IfcId newid=IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2=OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3=Name.IfcIdCopy(map);
			Entry<IfcId> description_4=Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5=ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6=HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7=RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_8=Tag.IfcIdCopy(map);
			Entry<IfcId> elementType_9=ElementType.IfcIdCopy(map);
			new IfcSwitchingDeviceType(other,newid, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9,PredefinedType);
			return;
		}

		/// <summary>
		/// Adds the GUID and owner history, the two attributes that SameContent and the content
		/// hash leave out. An item of any other type gives false.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item==null)
				return false;
			if (item is IfcSwitchingDeviceType other)
			{
				if (!(GlobalId==other.GlobalId))
					return false;
				if (!(OwnerHistory==other.OwnerHistory))
					return false;
				return SameContent(other);
			}
			return false;
		}

		/// <summary>
		/// Property sets are compared with the set variant of the helper, while representation maps
		/// use plain content equality. This matches how ComputeContentHash feeds each collection.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item==null)
				return false;
			if (item is IfcSwitchingDeviceType other)
			{
				if (!(Name==other.Name))
					return false;
				if (!(Description==other.Description))
					return false;
				if (!(ApplicableOccurrence==other.ApplicableOccurrence))
					return false;
				if (!(HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)))
					return false;
				if (!(RepresentationMaps.ContentEquals(other.RepresentationMaps)))
					return false;
				if (!(Tag==other.Tag))
					return false;
				if (!(ElementType==other.ElementType))
					return false;
				if (!(PredefinedType==other.PredefinedType))
					return false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// The GUID and owner history are not hashed, matching SameContent.
		/// </summary>
		private static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSwitchingDeviceTypeEnum> predefinedType_10)
		{
			Crc32 crc32=new Crc32();
			ImportIO.Add(crc32,name_3);
			ImportIO.Add(crc32,description_4);
			ImportIO.Add(crc32,applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc32,hasPropertySets_6);
			ImportExtensions.Add(crc32,representationMaps_7);
			ImportIO.Add(crc32,tag_8);
			ImportIO.Add(crc32,elementType_9);
			// The enum contributes its data-state byte, and its value byte only when a value is
			// set. A Null entry therefore hashes the same whatever placeholder it holds.
			crc32.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data==DataEntry.Value)
				crc32.Add((byte)predefinedType_10.Value);
			return crc32.Inverse;
		}
		/// <summary>
		/// Reports no objects that this one attaches to.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// References go through the deep-hash helpers with the add-on map, and property sets
		/// through the set variant. The enum is added exactly as in ComputeContentHash. Finally any
		/// add-ons recorded for this id are hashed as a set and mixed in; a null map or an id
		/// without an entry passes null.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc32=new Crc32();
			ImportDeepComparison.AddDeepHash(crc32,Database,Name,addOns);
			ImportDeepComparison.AddDeepHash(crc32,Database,Description,addOns);
			ImportDeepComparison.AddDeepHash(crc32,Database,ApplicableOccurrence,addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc32,Database,HasPropertySets,addOns);
			ImportDeepComparison.AddDeepHash(crc32,Database,RepresentationMaps,addOns);
			ImportDeepComparison.AddDeepHash(crc32,Database,Tag,addOns);
			ImportDeepComparison.AddDeepHash(crc32,Database,ElementType,addOns);
			crc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data==DataEntry.Value)
				crc32.Add((byte)PredefinedType.Value);
			List<IfcId> myAddOns=(addOns!=null && addOns.TryGetValue(IfcId,out var thisAddOnsOut))
				? thisAddOnsOut :null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database,myAddOns, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Walks the attributes in DeepHash's order, comparing each reference deeply between this
		/// database and the other object's database, and the enum by value. Add-on lists are looked
		/// up in each side's own map under that side's id before the final set comparison. An item
		/// of another type asserts in debug builds and returns false.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item==null)
				return false;
			if (item is not IfcSwitchingDeviceType other)
			{
				Debug.Assert(false,$"Cannot compare IfcSwitchingDeviceType to {(IfcClassId)item.GetClassNr()}.");
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database,Name,thisAddOns,other.Database,other.Name,itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database,Description,thisAddOns,other.Database,other.Description,itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database,ApplicableOccurrence,thisAddOns,other.Database,other.ApplicableOccurrence,itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database,HasPropertySets,thisAddOns,other.Database,other.HasPropertySets,itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database,RepresentationMaps,thisAddOns,other.Database,other.RepresentationMaps,itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database,Tag,thisAddOns,other.Database,other.Tag,itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database,ElementType,thisAddOns,other.Database,other.ElementType,itemAddOns))
				return false;
			if (!(PredefinedType==other.PredefinedType))
				return false;
			List<IfcId> myAddOns=(thisAddOns!=null && thisAddOns.TryGetValue(IfcId,out var thisAddOnsOut))
				? thisAddOnsOut : null;
			List<IfcId> otherAddOns=(itemAddOns!=null && itemAddOns.TryGetValue(other.IfcId,out var itemAddOnsOut))
				? itemAddOnsOut : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database,myAddOns,thisAddOns,other.Database,otherAddOns,itemAddOns, true))
				return false;
			return true;
		}

	}

} // end namespace
