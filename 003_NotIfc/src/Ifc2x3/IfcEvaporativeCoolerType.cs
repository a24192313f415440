/*
 * Defines the byte-backed enum of evaporative cooler kinds and a sealed entity class that adds one
 * PredefinedType entry to the attributes its base class holds. Instances come from three paths:
 * Spawn allocates a fresh id after checking the guid, TryEvaporativeCoolerTypeFromIfcString builds
 * one from parsed attribute strings, and AddCopyTo rebuilds one in another database with
 * references remapped. Each path goes through the public constructor, which computes a CRC32
 * content hash, passes it down through the private constructor and then registers the object with
 * AddToDatabase. ToString writes the attributes back in parse order, and the comparison methods
 * check either stored values or, for the deep variants, the entities the references lead to.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

using Obtevia;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Backed by a byte so the hash code can add a value as a single byte; NULL is the first
	/// member, so it is the default value and the placeholder used when parsing the predefined type
	/// fails.
	/// </summary>
	public enum IfcEvaporativeCoolerTypeEnum : byte
	{
        NULL,
		DIRECTEVAPORATIVERANDOMMEDIAAIRCOOLER,
		DIRECTEVAPORATIVERIGIDMEDIAAIRCOOLER,
		DIRECTEVAPORATIVESLINGERSPACKAGEDAIRCOOLER,
		DIRECTEVAPORATIVEPACKAGEDROTARYAIRCOOLER,
		DIRECTEVAPORATIVEAIRWASHER,
		INDIRECTEVAPORATIVEPACKAGEAIRCOOLER,
		INDIRECTEVAPORATIVEWETCOIL,
		INDIRECTEVAPORATIVECOOLINGTOWERORCOILCOOLER,
		INDIRECTDIRECTCOMBINATION,
		USERDEFINED,
		NOTDEFINED,
    }
}

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Stores only PredefinedType itself; the other attributes are passed through to
	/// IfcEnergyConversionDeviceType and read back through its members.
	/// </summary>
	public sealed class IfcEvaporativeCoolerType : IfcEnergyConversionDeviceType
	{
		// override has to be before the fields
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcEvaporativeCoolerType;
		}
		/// <summary>
		/// Readonly and set once in the private constructor; the Data state of the Entry decides
		/// whether Value carries meaning, as ComputeContentHash and DeepHash show.
		/// </summary>
		public readonly Entry<IfcEvaporativeCoolerTypeEnum> PredefinedType;
		// constructor for Spawn
		public IfcEvaporativeCoolerType(IfcDatabase database, IfcId id
			, QGuid globalId_1
			, Entry<IfcId> ownerHistory_2
			, Entry<IfcId> name_3
			, Entry<IfcId> description_4
			, Entry<IfcId> applicableOccurrence_5
			, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
			, Entry<ReadOnlyCollection<IfcId>> representationMaps_7
			, Entry<IfcId> tag_8
			, Entry<IfcId> elementType_9
			, Entry<IfcEvaporativeCoolerTypeEnum> predefinedType_10
			)
			: this(database, id
				, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10
				, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)
				)
		{
			// The constructor chain runs the private constructor first, so PredefinedType and the
			// content hash are already set when the object is registered.
			AddToDatabase();
		}
		// private constructor, complete with contentHash
		private IfcEvaporativeCoolerType(IfcDatabase database, IfcId id
			, QGuid globalId_1
			, Entry<IfcId> ownerHistory_2
			, Entry<IfcId> name_3
			, Entry<IfcId> description_4
			, Entry<IfcId> applicableOccurrence_5
			, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
			, Entry<ReadOnlyCollection<IfcId>> representationMaps_7
			, Entry<IfcId> tag_8
			, Entry<IfcId> elementType_9
			, Entry<IfcEvaporativeCoolerTypeEnum> predefinedType_10
			, uint contentHash
			)
			: base(database, id
				, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9
				, contentHash
				)
		{
			PredefinedType=predefinedType_10;
		}
		/// <summary>
		/// Throws if the guid is already registered; otherwise the id is one above the current
		/// maximum, so with MaxIfcId() at 41 the new entity gets 42.
		/// </summary>
		public static IfcEvaporativeCoolerType Spawn(IfcDatabase db
			, QGuid globalId_1
			, Entry<IfcId> ownerHistory_2
			, Entry<IfcId> name_3
			, Entry<IfcId> description_4
			, Entry<IfcId> applicableOccurrence_5
			, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
			, Entry<ReadOnlyCollection<IfcId>> representationMaps_7
			, Entry<IfcId> tag_8
			, Entry<IfcId> elementType_9
			, Entry<IfcEvaporativeCoolerTypeEnum> predefinedType_10
			)
		{
			// check whether the database already contains the guid
			if(db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcEvaporativeCoolerType.Spawn : database already contains guid "+globalId_1.IfcGuid);
			// new id
			IfcId id=new IfcId(db.MaxIfcId()+1);
			// use the normal constructor
			return new IfcEvaporativeCoolerType(db, id
				, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10
				);
		}
		/// <summary>
		/// Reads attributes from data[1] to data[9] in schema order; data[0] is not read here
		/// because the guid arrives already parsed as globalId_1. An index past the end is read as
		/// "$", so a list of 5 items treats indices 5 to 9 as unset. A failed parse logs an error,
		/// sets the returned flag to false and puts in a Null entry, so the instance is still
		/// created and registered even when the flag is false.
		/// </summary>
		public static (bool, IfcBase) TryEvaporativeCoolerTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string s;
			// return value
			bool b=true;
			// OwnerHistory
			s=1<data.Count ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
			{
				b=false;
				Messages.Handle(Messages.Type.Error, $"IfcEvaporativeCoolerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
				ownerHistory_2=new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// Name
			s=2<data.Count ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
			{
				b=false;
				Messages.Handle(Messages.Type.Error, $"IfcEvaporativeCoolerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
				name_3=new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// Description
			s=3<data.Count ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
			{
				b=false;
				Messages.Handle(Messages.Type.Error, $"IfcEvaporativeCoolerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
				description_4=new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// ApplicableOccurrence
			s=4<data.Count ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
			{
				b=false;
				Messages.Handle(Messages.Type.Error, $"IfcEvaporativeCoolerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
				applicableOccurrence_5=new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// HasPropertySets
			s=5<data.Count ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				b=false;
				Messages.Handle(Messages.Type.Error, $"IfcEvaporativeCoolerType {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
				// Collections fall back to the shared empty collection instead of a null list, so
				// later code can iterate them without a null check.
				hasPropertySets_6=new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			// RepresentationMaps
			s=6<data.Count ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				b=false;
				Messages.Handle(Messages.Type.Error, $"IfcEvaporativeCoolerType {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
				representationMaps_7=new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			// Tag
			s=7<data.Count ? data[7] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
			{
				b=false;
				Messages.Handle(Messages.Type.Error, $"IfcEvaporativeCoolerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
				tag_8=new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// ElementType
			s=8<data.Count ? data[8] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
			{
				b=false;
				Messages.Handle(Messages.Type.Error, $"IfcEvaporativeCoolerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
				elementType_9=new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// PredefinedType
			s=9<data.Count ? data[9] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcEvaporativeCoolerTypeEnum> predefinedType_10))
			{
				b=false;
				Messages.Handle(Messages.Type.Error, $"IfcEvaporativeCoolerType {id.ToIfcString()} : Cannot parse Entry<Ifc2x3.IfcEvaporativeCoolerTypeEnum> from {s}");
				// The enum fallback pairs DataEntry.Null with NULL, so the hash adds only the Data
				// byte for it.
				predefinedType_10=new Entry<IfcEvaporativeCoolerTypeEnum>(DataEntry.Null, IfcEvaporativeCoolerTypeEnum.NULL);
			}
			// create the instance
			return (b, new IfcEvaporativeCoolerType(database, id
				, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10
				));
		}
		public override string ToString()
		{
			// The append order must match the indices read in
			// TryEvaporativeCoolerTypeFromIfcString. Name, Description, ApplicableOccurrence, Tag
			// and ElementType are resolved through Database with SelectToIfcString, while the
			// other attributes are written from their own values.
			StringBuilder stringBuilder=new StringBuilder(ImportIO.ToIfcString(IfcId)+"= IFCEVAPORATIVECOOLERTYPE(");
			stringBuilder.Append(GlobalId.ToIfcString());
			stringBuilder.Append(",");
			stringBuilder.Append(OwnerHistory.ToIfcString());
			stringBuilder.Append(",");
			stringBuilder.Append(Name.SelectToIfcString(Database));
			stringBuilder.Append(",");
			stringBuilder.Append(Description.SelectToIfcString(Database));
			stringBuilder.Append(",");
			stringBuilder.Append(ApplicableOccurrence.SelectToIfcString(Database));
			stringBuilder.Append(",");
			stringBuilder.Append(HasPropertySets.ToIfcString());
			stringBuilder.Append(",");
			stringBuilder.Append(RepresentationMaps.ToIfcString());
			stringBuilder.Append(",");
			stringBuilder.Append(Tag.SelectToIfcString(Database));
			stringBuilder.Append(",");
			stringBuilder.Append(ElementType.SelectToIfcString(Database));
			stringBuilder.Append(",");
			stringBuilder.Append(PredefinedType.ToIfcString());
			stringBuilder.Append(");");
			return stringBuilder.ToString();
		}
		// collect references
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Adds no ids of its own because PredefinedType is an enum value, not a reference.
			return base.ReferencedIfcIds();
		}
		// copy data
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Each reference, this entity's own id included, is translated through map; GlobalId
			// and PredefinedType are not ids and are copied unchanged.
			var newId=IfcId.IfcIdCopy(map);
			var ownerHistory=OwnerHistory.IfcIdCopy(map);
			var name=Name.IfcIdCopy(map);
			var description=Description.IfcIdCopy(map);
			var applicableOccurrence=ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets=HasPropertySets.IfcIdCopy(map);
			var representationMaps=RepresentationMaps.IfcIdCopy(map);
			var tag=Tag.IfcIdCopy(map);
			var elementType=ElementType.IfcIdCopy(map);
			// The result is not kept because the constructor already registers the copy in other.
			new IfcEvaporativeCoolerType(other, newId
				, GlobalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, PredefinedType
				);
		}
		// Comparison
		public override bool SameData(IIfcBase item)
		{
			// GlobalId and OwnerHistory must match first; only then does SameContent compare the
			// remaining attributes.
			if(item!=null)
				if(item is IfcEvaporativeCoolerType other)
					if(GlobalId==other.GlobalId)       // different globalId means different element
						if(OwnerHistory==other.OwnerHistory) // different ownerHistory also means a different element
							return SameContent(other);
			return false;
		}
		public override bool SameContent(IIfcBase item)
		{
			// Checks the same attributes that ComputeContentHash covers. HasPropertySets uses the
			// ExpressSet comparison and RepresentationMaps the plain one, matching AddExpressSet
			// and Add in the hash.
			if(item!=null)
				if(item is IfcEvaporativeCoolerType other)
					if(Name==other.Name)
						if(Description==other.Description)
							if(ApplicableOccurrence==other.ApplicableOccurrence)
								if(HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets))
									if(RepresentationMaps.ContentEquals(other.RepresentationMaps))
										if(Tag==other.Tag)
											if(ElementType==other.ElementType)
												if(PredefinedType==other.PredefinedType)
													return true;
			return false;
		}
		/// <summary>
		/// Leaves out GlobalId and OwnerHistory, as SameContent does, so two entities that differ
		/// only in those two attributes get the same content hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3
				, Entry<IfcId> description_4
				, Entry<IfcId> applicableOccurrence_5
				, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
				, Entry<ReadOnlyCollection<IfcId>> representationMaps_7
				, Entry<IfcId> tag_8
				, Entry<IfcId> elementType_9
				, Entry<IfcEvaporativeCoolerTypeEnum> predefinedType_10
				)
		{
			// Name is optional, could be null
			var crc32=new Crc32();
			crc32.Add(name_3);
			// Description is optional, could be null
			crc32.Add(description_4);
			// ApplicableOccurrence is optional, could be null
			crc32.Add(applicableOccurrence_5);
			// HasPropertySets is a list with IfcPropertySetDefinition
			crc32.AddExpressSet(hasPropertySets_6);
			crc32.Add(representationMaps_7);
			// Tag is optional, could be null
			crc32.Add(tag_8);
			// ElementType is optional, could be null
			crc32.Add(elementType_9);
			// ContentHashes computed from Entry<enum> cannot omit Value if Undefined or Null
			crc32.Add((byte)predefinedType_10.Data);
			// The Value byte is added only for DataEntry.Value, so two Null or Undefined entries
			// hash alike whatever their stored Value.
			if(predefinedType_10.Data==DataEntry.Value)
				crc32.Add((byte)predefinedType_10.Value);
			return crc32.Inverse;
		}
		// deep comparison
		public override IEnumerable<IfcId> AddOnTo()
		{
			// Returns an empty sequence, so this entity does not attach itself as an add-on to any
			// other entity.
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Hashes what the references lead to in Database rather than the raw ids. It then mixes in
		/// the hash of the add-on list stored under this IfcId in addOns. PredefinedType is hashed
		/// the same way as in ComputeContentHash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash=new Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, ApplicableOccurrence, addOns);
			hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			hash.AddDeepHash(Database, RepresentationMaps, addOns);
			hash.AddDeepHash(Database, Tag, addOns);
			hash.AddDeepHash(Database, ElementType, addOns);
			hash.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data==DataEntry.Value)
				hash.Add((byte)PredefinedType.Value);
			// A null addOns dictionary, or one without an entry for this IfcId, gives a null list,
			// which is then passed to DeepHashExpressSet.
			List<IfcId> thisAddOn=addOns==null || !addOns.TryGetValue(IfcId, out var ao) ? null : ao;
			hash.Add(Database.DeepHashExpressSet(thisAddOn, addOns, true));
			return hash.Inverse;
		}
		/// <summary>
		/// Follows the attribute order of DeepHash and resolves each reference in its own database,
		/// so two entities from different databases can compare equal. It returns false at the
		/// first difference.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item==null)
				return false;
			if(!(item is IfcEvaporativeCoolerType other))
				return false;
			if(false==ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
				return false;
			if(false==ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
				return false;
			if(false==ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
				return false;
			if(false==ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
				return false;
			if(false==ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
				return false;
			if(false==ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
				return false;
			if(false==ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
				return false;
			if(PredefinedType!=other.PredefinedType)
				return false;
			// Each side looks up its add-on list in its own dictionary under its own IfcId,
			// because the two entities may have different ids in different databases.
			List<IfcId> thisAddOn=thisAddOns==null || !thisAddOns.TryGetValue(IfcId, out var ao1) ? null : ao1;
			List<IfcId> otherAddOn=itemAddOns==null || !itemAddOns.TryGetValue(other.IfcId, out var ao2) ? null : ao2;
			return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, other.Database, otherAddOn, itemAddOns, true);
		}
	}
}
