/*
 * Holds one discrete accessory type record in an IfcDatabase, the type-level counterpart of
 * IfcDiscreteAccessory with the same PredefinedType enum. It adds an applicable occurrence, two id
 * collections for property sets and representation maps, and an element type. Records are created
 * through Spawn, TryDiscreteAccessoryTypeFromIfcString or AddCopyTo, all of which reach the public
 * constructor that computes the content hash and registers the object. The two collections go
 * through different helpers everywhere: HasPropertySets through the ExpressSet variants of
 * hashing, shallow and deep comparison, RepresentationMaps through the plain ones. Any edit has to
 * keep that pairing consistent across all of those methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcDiscreteAccessoryType : IfcElementComponentType
	{
		/// <summary>
		/// Its Data part marks whether a value is present. Hashing adds Value only when Data is
		/// DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcDiscreteAccessoryTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcDiscreteAccessoryType; }
		/// <summary>
		/// Everything except GlobalId and OwnerHistory, including both collections, goes into the
		/// content hash before the base constructor runs. PredefinedType is stored by the chained
		/// constructor before AddToDatabase registers the object.
		/// </summary>
		public IfcDiscreteAccessoryType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDiscreteAccessoryTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Does not register the object; within this class only the public constructor calls it.
		/// </summary>
		private IfcDiscreteAccessoryType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDiscreteAccessoryTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			this.PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Throws when db already holds the GUID. The new id is the current maximum plus one, so 41
		/// gives 42. The constructor performs the registration.
		/// </summary>
		public static IfcDiscreteAccessoryType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDiscreteAccessoryTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcDiscreteAccessoryType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcDiscreteAccessoryType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Reads attributes by position from index 1 onward; index 0, the GlobalId, arrives already
		/// parsed. Ten positions are expected, with PredefinedType at index 9. Each failed field is
		/// logged, sets result to false and gets a null fallback, and parsing continues with the
		/// next field.
		/// </summary>
		public static (bool result, IfcBase value) TryDiscreteAccessoryTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool result = true;
			string entry;
			Entry<IfcId> ownerHistory_2;
			// Indexes beyond the list read as "$". A list of 7 strings, for example, leaves
			// indexes 7, 8 and 9 to be parsed from "$".
			entry = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(entry, out ownerHistory_2))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessoryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entry);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcId> name_3;
			entry = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(entry, out name_3))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessoryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entry);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcId> description_4;
			entry = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(entry, out description_4))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessoryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entry);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcId> applicableOccurrence_5;
			entry = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(entry, out applicableOccurrence_5))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessoryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entry);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
			entry = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(entry, out hasPropertySets_6))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessoryType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + entry);
				// A failed collection falls back to DataEntry.Null paired with
				// ImportIO.EmptyIfcIdCollection rather than a null reference, unlike the single-id
				// fields that fall back to IfcId.Null.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
			entry = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(entry, out representationMaps_7))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessoryType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + entry);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			Entry<IfcId> tag_8;
			entry = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(entry, out tag_8))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessoryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entry);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcId> elementType_9;
			entry = data.Count > 8 ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(entry, out elementType_9))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessoryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entry);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcDiscreteAccessoryTypeEnum> predefinedType_10;
			entry = data.Count > 9 ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(entry, out predefinedType_10))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessoryType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcDiscreteAccessoryTypeEnum> from " + entry);
				predefinedType_10 = new Entry<IfcDiscreteAccessoryTypeEnum>(DataEntry.Null, IfcDiscreteAccessoryTypeEnum.NULL);
			}
			// Constructed and registered even when result is false.
			return (result: result, value: new IfcDiscreteAccessoryType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Attribute order matches the parser's indexes so the line can be read back.
		/// ApplicableOccurrence and ElementType are among the fields written through
		/// SelectToIfcString with the database; the two collections use plain ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCDISCRETEACCESSORYTYPE(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				OwnerHistory.ToIfcString() + "," +
				Name.SelectToIfcString(Database) + "," +
				Description.SelectToIfcString(Database) + "," +
				ApplicableOccurrence.SelectToIfcString(Database) + "," +
				HasPropertySets.ToIfcString() + "," +
				RepresentationMaps.ToIfcString() + "," +
				Tag.SelectToIfcString(Database) + "," +
				ElementType.SelectToIfcString(Database) + "," +
				PredefinedType.ToIfcString() + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// The record's id, each single reference and each id inside the two collections are
		/// translated through map before the copy is built in other. GlobalId and PredefinedType
		/// are passed unchanged, and the copy registers itself through the public constructor.
		/// </summary>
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
			new IfcDiscreteAccessoryType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}

		/// <summary>
		/// GlobalId and OwnerHistory are compared here; the remaining fields are left to
		/// SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null && item is IfcDiscreteAccessoryType o)
				if (GlobalId == o.GlobalId && OwnerHistory == o.OwnerHistory)
					return SameContent(o);
			return false;
		}

		/// <summary>
		/// HasPropertySets is compared with ContentEqualsExpressSet and RepresentationMaps with
		/// ContentEquals, matching the helpers used for the same fields in ComputeContentHash and
		/// DeepEquals. Single references are compared by id with ==.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null && item is IfcDiscreteAccessoryType o)
				if (Name == o.Name && Description == o.Description && ApplicableOccurrence == o.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(o.HasPropertySets) && RepresentationMaps.ContentEquals(o.RepresentationMaps) && Tag == o.Tag && ElementType == o.ElementType)
					return PredefinedType == o.PredefinedType;
			return false;
		}

		/// <summary>
		/// Builds a CRC32 over the content fields in a fixed order and returns hash.Inverse.
		/// Reordering the steps or swapping a collection's helper changes the hash for every record
		/// of this class.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcDiscreteAccessoryTypeEnum> predefinedType_10)
		{
			var hash = new Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, applicableOccurrence_5);
			// The property set collection is hashed with AddExpressSet, while the representation
			// maps on the next line use the plain Add.
			ImportExtensions.AddExpressSet(hash, hasPropertySets_6);
			ImportExtensions.Add(hash, representationMaps_7);
			ImportIO.Add(hash, tag_8);
			ImportIO.Add(hash, elementType_9);
			// The Data tag byte is always added and the enum value byte only when present, so an
			// absent predefined type adds one byte and a set one adds two.
			hash.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				hash.Add((byte)predefinedType_10.Value);

			return hash.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Follows each reference into Database through ImportDeepComparison instead of hashing raw
		/// ids, keeping ComputeContentHash's field order and its ExpressSet choice for
		/// HasPropertySets.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 hash = new Crc32();
			ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
			hash.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				hash.Add((byte)PredefinedType.Value);
			// A null addOns map or an id without an entry yields a null list, which is still
			// passed on as this record's add-on set.
			List<IfcId> itemAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOn) ? addOn : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, itemAddOns, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Walks the fields in DeepHash's order and stops at the first mismatch. Each side resolves
		/// through its own database and add-on map, so records from two databases can be compared.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcDiscreteAccessoryType o))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, o.Database, o.ApplicableOccurrence, itemAddOns))
				return false;
			// HasPropertySets goes through DeepEqualsExpressSet, mirroring AddDeepHashExpressSet
			// in DeepHash; RepresentationMaps below uses the plain DeepEquals.
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, o.Database, o.HasPropertySets, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, o.Database, o.RepresentationMaps, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, o.Database, o.Tag, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, o.Database, o.ElementType, itemAddOns))
				return false;
			if (PredefinedType != o.PredefinedType)
				return false;

			// Each side's add-on list is fetched from its own map by its own id before the final
			// comparison.
			List<IfcId> thisItemAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOn) ? thisAddOn : null;
			List<IfcId> otherItemAddOns = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> otherAddOn) ? otherAddOn : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisItemAddOns, thisAddOns, o.Database, otherItemAddOns, itemAddOns, true);
		}
	}
}
