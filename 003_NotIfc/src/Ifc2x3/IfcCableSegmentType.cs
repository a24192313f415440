/*
 * Represents one cable segment type record inside an IfcDatabase, built either by Spawn for new
 * content or by TryCableSegmentTypeFromIfcString while reading a file. Both paths end in the
 * public constructor, which registers the object in its database. A content hash over every
 * attribute except GlobalId and OwnerHistory is computed before the base constructor runs.
 * SameContent, ComputeContentHash, DeepHash and DeepEquals all walk that same attribute list, so
 * hashes and equality agree. AddCopyTo rebuilds the record in another database through an id map,
 * and ToString writes it back as one IFCCABLESEGMENTTYPE line.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcCableSegmentType : IfcFlowSegmentType
	{
		/// <summary>
		/// This is the only attribute added over IfcFlowSegmentType. In both hashes only its data
		/// tag counts when the entry is not a Value, so a Null entry hashes the same whatever enum
		/// member it stores.
		/// </summary>
		public readonly Entry<IfcCableSegmentTypeEnum> PredefinedType;

		public override IfcClassId ClassId() => IfcClassId.IfcCableSegmentType;

		/// <summary>
		/// The eight content attributes are hashed first because the hash must be handed to the
		/// private constructor and from there to the base. The finished object is then registered.
		/// </summary>
		public IfcCableSegmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableSegmentTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// This runs after both constructor bodies, so the object, PredefinedType included, is
			// complete when the database sees it.
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and does not register the object; in this class only the public
		/// constructor calls it.
		/// </summary>
		private IfcCableSegmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableSegmentTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Creates a new record with a fresh id and never reuses an existing object, unlike the
		/// content-keyed Spawn methods of GUID-less classes.
		/// </summary>
		public static IfcCableSegmentType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableSegmentTypeEnum> predefinedType_10)
		{
			// A GUID may appear only once per database, so a duplicate throws instead of returning
			// the existing object.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcCableSegmentType.Spawn : database already contains guid " + globalId_1.IfcGuid);

			// The id is one past the current highest, e.g. 41 when the maximum is 40; the public
			// constructor then adds the object to db.
			return new IfcCableSegmentType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Indices 1 to 9 of data map to the remaining attributes in order; index 0 is not read
		/// because the GUID arrives already parsed as globalId_1. Each failed parse logs an error,
		/// clears ok and substitutes a Null entry, so the object is always built and registered.
		/// Callers learn of problems only from the returned flag.
		/// </summary>
		public static (bool, IfcBase) TryCableSegmentTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool ok = true;
			string s;

			// A record shorter than expected is treated as if the missing attributes were written
			// as $; e.g. with data.Count 5, every index from 5 up reads $.
			s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCableSegmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCableSegmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCableSegmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCableSegmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCableSegmentType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				// The set-valued fallback carries the shared empty collection, not null, so later
				// hashing and comparison still receive a collection.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			s = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCableSegmentType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			s = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCableSegmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCableSegmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcCableSegmentTypeEnum> predefinedType_10))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCableSegmentType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcCableSegmentTypeEnum> from " + s);
				// The enum fallback pairs the NULL member with the Null data tag.
				predefinedType_10 = new Entry<IfcCableSegmentTypeEnum>(DataEntry.Null, IfcCableSegmentTypeEnum.NULL);
			}

			// Built through the public constructor, so even a record with failed attributes is
			// added to the database.
			return (ok, new IfcCableSegmentType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Select-typed attributes are written with the database passed in, while plain references
		/// and sets are written from their ids alone. The attribute order matches the parse order
		/// above.
		/// </summary>
		public override string ToString() => IfcId.ToIfcString() + "= IFCCABLESEGMENTTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");";

		/// <summary>
		/// PredefinedType is an enum, not a reference, so the referenced ids are exactly those the
		/// base class reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

		/// <summary>
		/// This object's own id and every id-bearing attribute are translated through map before
		/// construction, while GlobalId and PredefinedType carry over unchanged. The public
		/// constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var myId_11 = IfcId.IfcIdCopy(map);
			var ownerHistory_21 = OwnerHistory.IfcIdCopy(map);
			var name_31 = Name.IfcIdCopy(map);
			var description_41 = Description.IfcIdCopy(map);
			var applicableOccurrence_51 = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_61 = HasPropertySets.IfcIdCopy(map);
			var representationMaps_71 = RepresentationMaps.IfcIdCopy(map);
			var tag_81 = Tag.IfcIdCopy(map);
			var elementType_91 = ElementType.IfcIdCopy(map);
			new IfcCableSegmentType(other, myId_11, GlobalId, ownerHistory_21, name_31, description_41, applicableOccurrence_51, hasPropertySets_61, representationMaps_71, tag_81, elementType_91, PredefinedType);
		}

		/// <summary>
		/// GlobalId and OwnerHistory must match before the content check runs, because SameContent
		/// ignores both.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcCableSegmentType realItem)
				if (GlobalId == realItem.GlobalId)
					if (OwnerHistory == realItem.OwnerHistory)
						return SameContent(realItem);

			return false;
		}

		/// <summary>
		/// Compares exactly the attributes that feed the content hash, in the same order.
		/// HasPropertySets uses the set comparison, matching AddExpressSet in the hash, while
		/// RepresentationMaps uses ContentEquals, matching plain crc.Add.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcCableSegmentType realItem)
				if (Name == realItem.Name)
					if (Description == realItem.Description)
						if (ApplicableOccurrence == realItem.ApplicableOccurrence)
							if (HasPropertySets.ContentEqualsExpressSet(realItem.HasPropertySets))
								if (RepresentationMaps.ContentEquals(realItem.RepresentationMaps))
									if (Tag == realItem.Tag)
										if (ElementType == realItem.ElementType)
											if (PredefinedType == realItem.PredefinedType)
												return true;

			return false;
		}

		/// <summary>
		/// The CRC covers content attributes only, so two records that differ only in GlobalId or
		/// OwnerHistory get the same hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableSegmentTypeEnum> predefinedType_10)
		{
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			crc.Add(tag_8);
			crc.Add(elementType_9);
			// The data tag goes in first and the enum value only when the tag is Value, so two
			// Null entries hash alike even if they store different enum members.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				crc.Add((byte)predefinedType_10.Value);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Unlike ComputeContentHash, each reference attribute goes through AddDeepHash together
		/// with Database and addOns instead of being hashed as a raw id. The callAsAddOn argument
		/// is not used here.
		/// </summary>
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
			if (PredefinedType.Data == DataEntry.Value)
				crc.Add((byte)PredefinedType.Value);
			// Add-ons registered under this object's id are folded in last. When addOns is null or
			// has no entry, addOn stays null and that null list is passed on.
			List<IfcId> addOn = null;
			addOns?.TryGetValue(this.IfcId, out addOn);
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash attribute by attribute and returns at the first mismatch. References on
		/// each side are resolved against that side's own database and add-on map.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;

			if (!(item is IfcCableSegmentType realItem))
				return false;

			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, realItem.Database, realItem.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, realItem.Database, realItem.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, realItem.Database, realItem.ApplicableOccurrence, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, realItem.Database, realItem.HasPropertySets, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, realItem.Database, realItem.RepresentationMaps, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, realItem.Database, realItem.Tag, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, realItem.Database, realItem.ElementType, itemAddOns))
				return false;
			// PredefinedType holds no reference, so it is compared directly.
			if (PredefinedType != realItem.PredefinedType)
				return false;
			List<IfcId> thisAddOn = null;
			thisAddOns?.TryGetValue(this.IfcId, out thisAddOn);
			List<IfcId> itemAddOn = null;
			itemAddOns?.TryGetValue(realItem.IfcId, out itemAddOn);
			// The add-on lists must match as well, each looked up by its own object's id in its
			// own map.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, realItem.Database, itemAddOn, itemAddOns, true);
		}
	}
}
