/*
 * Represents one tank-type record stored in an IfcDatabase and identified by an IfcId. It can be
 * built from parsed text fields, spawned with a fresh id, or copied into another database, and
 * each of these paths goes through the public constructor. That constructor hashes the content
 * attributes and then registers the object with its database. The record can be written back out
 * as an IFCTANKTYPE text line. It is compared in three ways: shallowly, through SameData and
 * SameContent backed by the content hash, and deeply, through DeepHash and DeepEquals, which
 * follow references and add-on lists through the database.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// IfcTankType
	/// </summary>
	public sealed class IfcTankType : IfcFlowStorageDeviceType
	{
		/// <summary>
		/// The only attribute this class adds to its base; it is set once in the private
		/// constructor and feeds ToString, the content hash and every comparison.
		/// </summary>
		public readonly Entry<IfcTankTypeEnum> PredefinedType;
		/// <summary>
		/// IfcClassId
		/// </summary>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcTankType;
		}
		/// <summary>
		/// Constructor
		/// </summary>
		public IfcTankType(
			IfcDatabase database, 
			IfcId id, 
			Obtevia.QGuid globalId_1, 
			Entry<IfcId> ownerHistory_2, 
			Entry<IfcId> name_3, 
			Entry<IfcId> description_4, 
			Entry<IfcId> applicableOccurrence_5, 
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
			Entry<IfcId> tag_8, 
			Entry<IfcId> elementType_9, 
			Entry<IfcTankTypeEnum> predefinedType_10)
		: this(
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
			predefinedType_10, 
			ComputeContentHash(
				name_3, 
				description_4, 
				applicableOccurrence_5, 
				hasPropertySets_6, 
				representationMaps_7, 
				tag_8, 
				elementType_9, 
				predefinedType_10))
		{
			// Registration happens only after the chained constructor has stored every attribute
			// and the content hash, so the database never receives a half-built record; Spawn,
			// TryTankTypeFromIfcString and AddCopyTo all create objects through this constructor,
			// so each one is registered.
			AddToDatabase();
		}
		/// <summary>
		/// Takes a precomputed content hash and passes it to the base, and it does not register the
		/// object itself; only the public constructor above calls it.
		/// </summary>
		IfcTankType(
			IfcDatabase database, 
			IfcId ifcId, 
			Obtevia.QGuid globalId_1, 
			Entry<IfcId> ownerHistory_2, 
			Entry<IfcId> name_3, 
			Entry<IfcId> description_4, 
			Entry<IfcId> applicableOccurrence_5, 
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
			Entry<IfcId> tag_8, 
			Entry<IfcId> elementType_9, 
			Entry<IfcTankTypeEnum> predefinedType_10, 
			uint contentHash)
		: base(
			database, 
			ifcId, 
			globalId_1, 
			ownerHistory_2, 
			name_3, 
			description_4, 
			applicableOccurrence_5, 
			hasPropertySets_6, 
			representationMaps_7, 
			tag_8, 
			elementType_9, 
			contentHash)
		{
			// The base constructor never receives this attribute, so it has to be stored here
			// after the base call returns.
			PredefinedType = predefinedType_10;
		}
		/// <summary>
		/// Creates a new record with the next free id, which is one past the database's current
		/// maximum; for example, if MaxIfcId returns 41, the new record gets id 42.
		/// </summary>
		public static IfcTankType Spawn(
			IfcDatabase db, 
			Obtevia.QGuid globalId_1, 
			Entry<IfcId> ownerHistory_2, 
			Entry<IfcId> name_3, 
			Entry<IfcId> description_4, 
			Entry<IfcId> applicableOccurrence_5, 
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
			Entry<IfcId> tag_8, 
			Entry<IfcId> elementType_9, 
			Entry<IfcTankTypeEnum> predefinedType_10)
		{
			// A non-null result means the guid is already mapped to some id, and the method throws
			// instead of creating a second record with the same guid.
			if (db.GetIfcIdForGuid(globalId_1) != null) 
			{
				throw new Exception($"{nameof(IfcTankType)}.Spawn : database already contains guid {globalId_1.IfcGuid}");
			}
			return new IfcTankType(
				db, 
				new IfcId(db.MaxIfcId() + 1), 
				globalId_1, 
				ownerHistory_2, 
				name_3, 
				description_4, 
				applicableOccurrence_5, 
				hasPropertySets_6, 
				representationMaps_7, 
				tag_8, 
				elementType_9, 
				predefinedType_10);
		}
		/// <summary>
		/// Builds a record from attribute strings, where data index i holds attribute i+1. Index 0
		/// is never read because the global id arrives already parsed as globalId_1. Any index past
		/// the end of the list is treated as "$". A field that fails to parse is logged and
		/// replaced with a Null entry, and the record is still built.
		/// </summary>
		public static (bool, IfcBase) TryTankTypeFromIfcString(
			IfcDatabase database, 
			IfcId id, 
			Obtevia.QGuid globalId_1, 
			List<string> data)
		{
			// Stays true only if every field parses; one failure makes it false without stopping
			// the remaining fields from being read.
			var retVal = true;
			string item;
			// For example, if data has 5 items, indices 5 through 9 are missing and all read as
			// "$".
			item = ( 1 < data.Count ) ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(item, out ownerHistory_2))
			{
				retVal = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcTankType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item}");
				// A Null entry keeps the constructor call valid after a parse failure, so the
				// remaining fields can still be read.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = ( 2 < data.Count ) ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(item, out name_3))
			{
				retVal = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcTankType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item}");
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = ( 3 < data.Count ) ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(item, out description_4))
			{
				retVal = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcTankType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item}");
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = ( 4 < data.Count ) ? data[4] : "$";
			Entry<IfcId> applicableOccurrence_5;
			if (!ImportIO.TryFromIfcString(item, out applicableOccurrence_5))
			{
				retVal = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcTankType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item}");
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = ( 5 < data.Count ) ? data[5] : "$";
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
			if (!ImportIO.TryFromIfcString(item, out hasPropertySets_6))
			{
				retVal = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcTankType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {item}");
				// Collection-valued attributes fall back to a Null entry that carries an empty id
				// collection rather than a null reference.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			item = ( 6 < data.Count ) ? data[6] : "$";
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
			if (!ImportIO.TryFromIfcString(item, out representationMaps_7))
			{
				retVal = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcTankType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {item}");
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			item = ( 7 < data.Count ) ? data[7] : "$";
			Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString(item, out tag_8))
			{
				retVal = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcTankType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item}");
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = ( 8 < data.Count ) ? data[8] : "$";
			Entry<IfcId> elementType_9;
			if (!ImportIO.TryFromIfcString(item, out elementType_9))
			{
				retVal = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcTankType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item}");
				elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = ( 9 < data.Count ) ? data[9] : "$";
			Entry<IfcTankTypeEnum> predefinedType_10;
			if (!ImportIO.TryFromIfcString(item, out predefinedType_10))
			{
				retVal = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcTankType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcTankTypeEnum> from {item}");
				// The enum attribute falls back to a Null entry with the enum's NULL member.
				predefinedType_10 = new Entry<IfcTankTypeEnum>(DataEntry.Null, IfcTankTypeEnum.NULL);
			}
			// The object is constructed, and therefore registered, even when retVal is false, so
			// the caller receives a usable record together with the failure flag.
			return (retVal, new IfcTankType(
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
		/// <summary>
		/// Writes the attributes in the same order as the constructor parameters. Select-typed
		/// attributes are resolved through Database to decide how they print. The line ends with
		/// ");".
		/// </summary>
		public override string ToString()
		{
			return $"{ImportIO.ToIfcString(IfcId)}= IFCTANKTYPE(" +
			$"{(global::ImportIO.ToIfcString(GlobalId))}," +
			$"{ImportIO.ToIfcString(OwnerHistory)}," +
			$"{ImportIO.SelectToIfcString(Name, Database)}," +
			$"{ImportIO.SelectToIfcString(Description, Database)}," +
			$"{ImportIO.SelectToIfcString(ApplicableOccurrence, Database)}," +
			$"{ImportIO.ToIfcString(HasPropertySets)}," +
			$"{ImportIO.ToIfcString(RepresentationMaps)}," +
			$"{ImportIO.SelectToIfcString(Tag, Database)}," +
			$"{ImportIO.SelectToIfcString(ElementType, Database)}," +
			$"{ImportIO.ToIfcString(PredefinedType)});";
		}
		/// <summary>
		/// PredefinedType is an enum value rather than a reference, so this class adds no ids to
		/// those its base reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Copies this record into another database. The record's own id and every id-valued
		/// attribute are translated through map, while GlobalId and PredefinedType are kept as they
		/// are.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var ifcId = SharedExtensions.IfcIdCopy(IfcId, map);
			var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var name_3 = ImportExtensions.IfcIdCopy(Name, map);
			var description_4 = ImportExtensions.IfcIdCopy(Description, map);
			var applicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
			var hasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
			var representationMaps_7 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
			var tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
			var elementType_9 = ImportExtensions.IfcIdCopy(ElementType, map);
			// The result is discarded because the constructor itself registers the copy in other.
			var _ = new IfcTankType(
				other, 
				ifcId, 
				GlobalId, 
				ownerHistory_2, 
				name_3, 
				description_4, 
				applicableOccurrence_5, 
				hasPropertySets_6, 
				representationMaps_7, 
				tag_8, 
				elementType_9, 
				PredefinedType);
		}
		/// <summary>
		/// Two records hold the same data only when they share GlobalId and OwnerHistory and also
		/// pass SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if ( item != null && item is IfcTankType compareTo ) 
			{
				if ( GlobalId == compareTo.GlobalId && OwnerHistory == compareTo.OwnerHistory ) 
				{
					return SameContent(compareTo);
				}
			}
			return false;
		}
		/// <summary>
		/// Covers the attributes that ComputeContentHash hashes. HasPropertySets uses the
		/// set-comparison helper and RepresentationMaps the plain helper, which matches how each of
		/// them is hashed.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if ( item != null && item is IfcTankType compareTo ) 
			{
				if ( Name == compareTo.Name 
					&& Description == compareTo.Description 
					&& ApplicableOccurrence == compareTo.ApplicableOccurrence 
					&& ImportExtensions.ContentEqualsExpressSet(HasPropertySets, compareTo.HasPropertySets)
					&& ImportExtensions.ContentEquals(RepresentationMaps, compareTo.RepresentationMaps)
					&& Tag == compareTo.Tag 
					&& ElementType == compareTo.ElementType 
					&& PredefinedType == compareTo.PredefinedType 
				) 
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Hashes the same attributes that SameContent compares, so records with equal content
		/// produce equal hashes. GlobalId and OwnerHistory are left out, just as SameContent leaves
		/// them out.
		/// </summary>
		static uint ComputeContentHash(
			Entry<IfcId> name_3, 
			Entry<IfcId> description_4, 
			Entry<IfcId> applicableOccurrence_5, 
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
			Entry<IfcId> tag_8, 
			Entry<IfcId> elementType_9, 
			Entry<IfcTankTypeEnum> predefinedType_10)
		{
			var crc32 = new Obtevia.Crc32();
			ImportIO.Add(crc32, name_3);
			ImportIO.Add(crc32, description_4);
			ImportIO.Add(crc32, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc32, hasPropertySets_6);
			ImportExtensions.Add(crc32, representationMaps_7);
			ImportIO.Add(crc32, tag_8);
			ImportIO.Add(crc32, elementType_9);
			// The entry's Data marker is hashed first, and the value byte is added only when Data
			// is Value, so entries that hold no value hash the same regardless of what sits in
			// their Value field.
			crc32.Add((byte)predefinedType_10.Data);
			if ( predefinedType_10.Data == DataEntry.Value )
			{
				crc32.Add((byte)predefinedType_10.Value);
			}

			return crc32.Inverse;
		}
		/// <summary>
		/// A tank type is not attached to any other record as an add-on, so this returns an empty
		/// sequence.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Hashes each referenced attribute by following it into Database rather than hashing the
		/// raw id, so structurally equal records in different databases can hash alike. Afterwards
		/// it mixes in a hash of the add-on list recorded for this record's id.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ElementType, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if ( PredefinedType.Data == DataEntry.Value )
			{
				crc32.Add((byte)PredefinedType.Value);
			}
			// The add-on list is null when no map is supplied or when this id has no entry in it.
			var addOnIfcId = ( addOns != null && addOns.TryGetValue(IfcId, out var list) ) ? list : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIfcId, addOns, true));
			return crc32.Inverse;
		}
		/// <summary>
		/// Checks the attributes in the same order that DeepHash hashes them and stops at the first
		/// mismatch. Each side resolves its references through its own database and its own add-on
		/// map.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if ( item == null ) 
			{
				return false;
			}

			if ( !( item is IfcTankType compare ) )
			{
				return false;
			}

			if( !ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, compare.Database, compare.Name, itemAddOns) )
			{
				return false;
			}

			if( !ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, compare.Database, compare.Description, itemAddOns) )
			{
				return false;
			}

			if( !ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, compare.Database, compare.ApplicableOccurrence, itemAddOns) )
			{
				return false;
			}

			if( !ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, compare.Database, compare.HasPropertySets, itemAddOns) )
			{
				return false;
			}

			if( !ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, compare.Database, compare.RepresentationMaps, itemAddOns) )
			{
				return false;
			}

			if( !ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, compare.Database, compare.Tag, itemAddOns) )
			{
				return false;
			}

			if( !ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, compare.Database, compare.ElementType, itemAddOns) )
			{
				return false;
			}

			// The enum is compared directly, so its Data marker and value both have to match.
			if ( PredefinedType != compare.PredefinedType ) 
			{
				return false;
			}

			// The add-on lists are looked up separately for each side, because the two records can
			// have different ids in different databases.
			var addOnIfcId = ( thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var list) ) ? list : null;
			var addOnCompareIfcId = ( itemAddOns != null && itemAddOns.TryGetValue(compare.IfcId, out var compareList) ) ? compareList : null;
			// Both add-on lists are compared with the set helper, with the final flag set to true.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnIfcId, thisAddOns, compare.Database, addOnCompareIfcId, itemAddOns, true);
		}
	}
}
