/*
 * Holds an IFC 2x3 alarm type record in an IfcDatabase and writes it back out as one IFCALARMTYPE
 * line. The record can be built from parsed file fields, created through Spawn with a fresh id, or
 * copied into another database. Each of these paths ends in the public constructor, which computes
 * a CRC32 content hash over every field except GlobalId and OwnerHistory and then registers the
 * object. SameContent compares those same hashed fields, and SameData adds GlobalId and
 * OwnerHistory. DeepHash and DeepEquals follow the referenced ids through the database and also
 * fold in add-on lists keyed by this object's id.
 */
using Obtevia;
using System;
using System.Collections.Generic;                // For List
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ImportIO = global::ImportIO;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcAlarmType : IfcDistributionControlElementType
	{
		/// <summary>
		/// The only attribute this class adds over its base; it is hashed, compared and written
		/// last like the inherited fields, but it holds no ids, so copying and referencing pass it
		/// through untouched.
		/// </summary>
		public readonly Entry<IfcAlarmTypeEnum> PredefinedType;

		#region Construction
		public override IfcClassId ClassId() { return IfcClassId.IfcAlarmType; }

		/// <summary>
		/// The hash is computed from the raw arguments before any base state exists, so it depends
		/// only on field values and never on the database or id.
		/// </summary>
		public IfcAlarmType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAlarmTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) // Compute contentHash
		{
			// Registration runs only after the private constructor has assigned PredefinedType, so
			// the database never receives a half-built object.
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and does not register; in this class it is reached only through
		/// the public constructor.
		/// </summary>
		private IfcAlarmType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAlarmTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Add a IfcAlarmType to the database.
		/// </summary>
		public static IfcAlarmType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAlarmTypeEnum> predefinedType_10)
		{
			// Guid must be unique

			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception("IfcAlarmType.Spawn : database already contains guid " + globalId_1.IfcGuid);

			// Only the guid is checked, and an existing object with equal content is not reused;
			// the new id is one past the database's current maximum, so a maximum of 57 yields
			// #58.
			return new IfcAlarmType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Parse a line from an IFC-file.
		/// </summary>
		public static (System.Boolean, IfcBase) TryAlarmTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// A failed field sets this to false but parsing continues with a null fallback, so the
			// caller gets both an error flag and a complete object.
			bool retVal = true;

			// Index 0 is not read here because the guid arrives separately as globalId_1, so the
			// field at index n feeds the parameter numbered n+1; a missing trailing field is
			// parsed as "$", just as if it had been written that way in the file.
			string dataRaw_ownerHistory_2 = (1 < data.Count)
				? data[1]
				: "$";
			if (ImportIO.TryFromIfcString(dataRaw_ownerHistory_2, out Entry<IfcId> ownerHistory_2) == false)
			{
				retVal = false;
				Messages.Handle(Messages.Type.Error, "IfcAlarmType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataRaw_ownerHistory_2);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string dataRaw_name_3 = (2 < data.Count)
				? data[2]
				: "$";
			if (ImportIO.TryFromIfcString(dataRaw_name_3, out Entry<IfcId> name_3) == false)
			{
				retVal = false;
				Messages.Handle(Messages.Type.Error, "IfcAlarmType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataRaw_name_3);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string dataRaw_description_4 = (3 < data.Count)
				? data[3]
				: "$";
			if (ImportIO.TryFromIfcString(dataRaw_description_4, out Entry<IfcId> description_4) == false)
			{
				retVal = false;
				Messages.Handle(Messages.Type.Error, "IfcAlarmType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataRaw_description_4);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string dataRaw_applicableOccurrence_5 = (4 < data.Count)
				? data[4]
				: "$";
			if (ImportIO.TryFromIfcString(dataRaw_applicableOccurrence_5, out Entry<IfcId> applicableOccurrence_5) == false)
			{
				retVal = false;
				Messages.Handle(Messages.Type.Error, "IfcAlarmType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataRaw_applicableOccurrence_5);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string dataRaw_hasPropertySets_6 = (5 < data.Count)
				? data[5]
				: "$";
			if (ImportIO.TryFromIfcString(dataRaw_hasPropertySets_6, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6) == false)
			{
				retVal = false;
				Messages.Handle(Messages.Type.Error, "IfcAlarmType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataRaw_hasPropertySets_6);
				// Aggregate fields fall back to a Null entry that wraps the shared empty
				// collection rather than a null reference, so later copy and compare code always
				// has a collection to walk.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			string dataRaw_representationMaps_7 = (6 < data.Count)
				? data[6]
				: "$";
			if (ImportIO.TryFromIfcString(dataRaw_representationMaps_7, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7) == false)
			{
				retVal = false;
				Messages.Handle(Messages.Type.Error, "IfcAlarmType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataRaw_representationMaps_7);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			string dataRaw_tag_8 = (7 < data.Count)
				? data[7]
				: "$";
			if (ImportIO.TryFromIfcString(dataRaw_tag_8, out Entry<IfcId> tag_8) == false)
			{
				retVal = false;
				Messages.Handle(Messages.Type.Error, "IfcAlarmType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataRaw_tag_8);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string dataRaw_elementType_9 = (8 < data.Count)
				? data[8]
				: "$";
			if (ImportIO.TryFromIfcString(dataRaw_elementType_9, out Entry<IfcId> elementType_9) == false)
			{
				retVal = false;
				Messages.Handle(Messages.Type.Error, "IfcAlarmType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataRaw_elementType_9);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string dataRaw_predefinedType_10 = (9 < data.Count)
				? data[9]
				: "$";
			if (ImportIO.TryFromIfcString(dataRaw_predefinedType_10, out Entry<IfcAlarmTypeEnum> predefinedType_10) == false)
			{
				retVal = false;
				Messages.Handle(Messages.Type.Error, "IfcAlarmType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcAlarmTypeEnum> from " + dataRaw_predefinedType_10);
				// The enum fallback pairs DataEntry.Null with IfcAlarmTypeEnum.NULL; the hash
				// ignores the value part of a Null entry.
				predefinedType_10 = new Entry<IfcAlarmTypeEnum>(DataEntry.Null, IfcAlarmTypeEnum.NULL);
			}

			// The object is built and registered by the public constructor even when retVal is
			// false.
			return (retVal, new IfcAlarmType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		public override string ToString()
		{
			// The fields are written in the same order as the indices read by
			// TryAlarmTypeFromIfcString; SELECT-typed fields need Database to resolve what their
			// ids point to, while the guid, OwnerHistory and the aggregates are written directly.
			return IfcId.ToIfcString() +
				"= IFCALARMTYPE(" +
					  GlobalId.ToIfcString()               + "," +
					OwnerHistory.ToIfcString()             + "," +
					        Name.SelectToIfcString(Database)     + "," +
					 Description.SelectToIfcString(Database)     + "," +
					ApplicableOccurrence.SelectToIfcString(Database) + "," +
					   HasPropertySets.ToIfcString()       + "," +
					   RepresentationMaps.ToIfcString()    + "," +
					         Tag.SelectToIfcString(Database)     + "," +
					 ElementType.SelectToIfcString(Database)     + "," +
					 PredefinedType.ToIfcString()          +
				");";
		}
		#endregion Construction

		#region Referencing
		/// <summary>
		/// Nothing is added beyond the base set because PredefinedType is an enum and carries no
		/// ids.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Get the property information from all IfcBase:s referenced
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Each id-bearing field is remapped through map, while GlobalId and PredefinedType carry
		/// over unchanged; the new object registers itself in other through the public constructor,
		/// so the result is discarded.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId copy_Id = SharedExtensions.IfcIdCopy(IfcId, map);

			Entry<IfcId> copy_OwnerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);

			Entry<IfcId> copy_Name = ImportExtensions.IfcIdCopy(Name, map);

			Entry<IfcId> copy_Description = ImportExtensions.IfcIdCopy(Description, map);

			Entry<IfcId> copy_ApplicableOccurrence = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);

			Entry<ReadOnlyCollection<IfcId>> copy_HasPropertySets = ImportExtensions.IfcIdCopy(HasPropertySets, map);

			Entry<ReadOnlyCollection<IfcId>> copy_RepresentationMaps = ImportExtensions.IfcIdCopy(RepresentationMaps, map);

			Entry<IfcId> copy_Tag = ImportExtensions.IfcIdCopy(Tag, map);

			Entry<IfcId> copy_ElementType = ImportExtensions.IfcIdCopy(ElementType, map);

			_ = new IfcAlarmType(other, copy_Id, GlobalId, copy_OwnerHistory, copy_Name, copy_Description, copy_ApplicableOccurrence, copy_HasPropertySets, copy_RepresentationMaps, copy_Tag, copy_ElementType, PredefinedType);
		}
		#endregion Referencing

		#region SameContent
		/// <summary>
		/// Adds identity (GlobalId) and OwnerHistory on top of SameContent, so two records with the
		/// same content but different guids are equal in content only.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return item != null
				&& item is IfcAlarmType ifc
				&& GlobalId == ifc.GlobalId
				&& OwnerHistory == ifc.OwnerHistory
				&& SameContent(ifc);
		}

		/// <summary>
		/// HasPropertySets goes through the ExpressSet comparison and RepresentationMaps through
		/// the plain one, the same pairing ComputeContentHash uses, so records that compare equal
		/// here also hash equally.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			return item != null
				&& item is IfcAlarmType ifc
				&& Name == ifc.Name
				&& Description == ifc.Description
				&& ApplicableOccurrence == ifc.ApplicableOccurrence
				&& ImportExtensions.ContentEqualsExpressSet(HasPropertySets, ifc.HasPropertySets)
				&& ImportExtensions.ContentEquals(RepresentationMaps, ifc.RepresentationMaps)
				&& Tag == ifc.Tag
				&& ElementType == ifc.ElementType
				&& PredefinedType == ifc.PredefinedType;
		}
		#endregion SameContent

		#region Hash
		/// <summary>
		/// Covers exactly the fields SameContent compares; GlobalId and OwnerHistory are left out
		/// so records that differ only in identity share a content hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAlarmTypeEnum> predefinedType_10)
		{
			Crc32 hash = new Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(hash, hasPropertySets_6);
			ImportExtensions.Add(hash, representationMaps_7);
			ImportIO.Add(hash, tag_8);
			ImportIO.Add(hash, elementType_9);
			// The Data tag byte is always hashed, but the enum value only when Data is Value, so
			// every Null entry hashes the same whatever its stored value.
			hash.Add((byte) predefinedType_10.Data); if (predefinedType_10.Data == DataEntry.Value) { hash.Add((byte) predefinedType_10.Value); }
			return hash.Inverse;
		}
		#endregion Hash

		#region DeepComparison
		/// <summary>
		/// This type attaches itself as an add-on to no other object, so it contributes no entries
		/// to any add-on map.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Unlike ComputeContentHash, each reference is followed through Database, so two records
		/// whose ids differ but point to deeply equal objects can hash alike.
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
			hash.Add((byte) PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) { hash.Add((byte) PredefinedType.Value); }
			// With no addOns map, or no entry for this id, addThis is null and is still passed on,
			// so "no add-ons" feeds a fixed contribution into the hash.
			List<IfcId>? addThis = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId>? found)) ? found : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addThis, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Checks fields in the same order as DeepHash and returns on the first mismatch; each side
		/// resolves its references in its own database, so records from two different databases can
		/// be compared.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (item is not IfcAlarmType ifc) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ifc.Database, ifc.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, ifc.Database, ifc.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, ifc.Database, ifc.ApplicableOccurrence, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, ifc.Database, ifc.HasPropertySets, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, ifc.Database, ifc.RepresentationMaps, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, ifc.Database, ifc.Tag, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, ifc.Database, ifc.ElementType, itemAddOns)) { return false; }
			// PredefinedType has no references to follow, so a direct comparison suffices.
			if (PredefinedType != ifc.PredefinedType) { return false; }
			// Each side's add-on list is looked up in its own map under its own id, because the
			// two records may carry different ids.
			List<IfcId>? thisAddThis = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId>? thisFound)) ? thisFound : null;
			List<IfcId>? itemAddThis = (itemAddOns != null && itemAddOns.TryGetValue(ifc.IfcId, out List<IfcId>? itemFound)) ? itemFound : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddThis, thisAddOns, ifc.Database, itemAddThis, itemAddOns, true);
		}
		#endregion DeepComparison
	}
}
