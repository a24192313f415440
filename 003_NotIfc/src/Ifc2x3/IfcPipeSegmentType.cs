/*
 * Holds one pipe segment type record in an IfcDatabase and moves it between text, other databases
 * and comparisons. Every record is created through the public constructor, whether the caller is
 * Spawn, the parser or AddCopyTo, and that constructor hashes the content fields and adds the
 * object to its database. The content hash and SameContent cover the same eight fields and leave
 * out GlobalId and OwnerHistory, which SameData adds back. DeepHash and DeepEquals walk the same
 * field list, but they also pass references to the database helpers and take in the add-on lists
 * stored under this record's id.
 */
using System;
using Obtevia;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// definition  Type
	/// 
	/// IfcPipeSegmentType is an element type that defines the common attributes for every of its occurrences, its general function and its predefined type.
	/// </summary>
	/// <remarks>
	///  HISTORY New entity in IFC Release 1.5
	///  Definition from IAI: This type identifies a predefined type of pipe segment reflecting its nature, which is not indicated by the pipe occurrence attributes. Its value is set by the enumeration that, specifies the exact type of the pipe segment.
	/// </remarks>
	[Serializable]
	public sealed class IfcPipeSegmentType : IfcFlowSegmentType
	{
		/// <summary>
		/// Enumeration value with no id inside it. It is hashed and compared directly, AddCopyTo
		/// passes it over unchanged, and the ReferencedIfcIds override here does not report it.
		/// </summary>
		public readonly Entry<IfcPipeSegmentTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcPipeSegmentType; }

		/// <summary>
		/// Computes the content hash from every field except GlobalId and OwnerHistory, passes it
		/// to the private constructor, and then calls AddToDatabase. Each construction path in this
		/// class goes through here, so each one registers the record it builds.
		/// </summary>
		public IfcPipeSegmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPipeSegmentTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{ AddToDatabase(); }
		/// <summary>
		/// Stores the last field and hands the precomputed hash to the base; unlike the public
		/// constructor it does not call AddToDatabase.
		/// </summary>
		private IfcPipeSegmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPipeSegmentTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Creates a new record with the next id, for example 42 when MaxIfcId() returns 41. If the
		/// database already maps globalId_1 to an id, it throws instead of creating anything. It
		/// does not look for an existing record with equal content.
		/// </summary>
		public static IfcPipeSegmentType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPipeSegmentTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new System.Exception("IfcPipeSegmentType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcPipeSegmentType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Builds a record from the attribute strings of one instance. Index 0 is not read because
		/// the GlobalId arrives as globalId_1, and indices 1 to 9 map to OwnerHistory through
		/// PredefinedType. A field that fails to parse is logged as an error, replaced by a Null
		/// entry and sets success to false, but the object is still built, registered and returned
		/// with that flag.
		/// </summary>
		public static (bool, IfcBase) TryPipeSegmentTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string dataString;
			bool success = true;
			// A missing index is read as the STEP unset marker "$". For example, a list of 5
			// strings supplies OwnerHistory, Name, Description and ApplicableOccurrence from
			// indices 1 to 4, and indices 5 to 9 fall back to "$".
			dataString = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> ownerHistory_2))
			{ success = false; Messages.Handle(Messages.Type.Error, "IfcPipeSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			dataString = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> name_3))
			{ success = false; Messages.Handle(Messages.Type.Error, "IfcPipeSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			dataString = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> description_4))
			{ success = false; Messages.Handle(Messages.Type.Error, "IfcPipeSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			dataString = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> applicableOccurrence_5))
			{ success = false; Messages.Handle(Messages.Type.Error, "IfcPipeSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			dataString = data.Count > 5 ? data[5] : "$";
			// On failure the collection fields fall back to ImportIO.EmptyIfcIdCollection, not to
			// a null collection.
			if (!ImportIO.TryFromIfcString(dataString, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{ success = false; Messages.Handle(Messages.Type.Error, "IfcPipeSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataString); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			dataString = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{ success = false; Messages.Handle(Messages.Type.Error, "IfcPipeSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataString); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			dataString = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> tag_8))
			{ success = false; Messages.Handle(Messages.Type.Error, "IfcPipeSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			dataString = data.Count > 8 ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> elementType_9))
			{ success = false; Messages.Handle(Messages.Type.Error, "IfcPipeSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			dataString = data.Count > 9 ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcPipeSegmentTypeEnum> predefinedType_10))
			{ success = false; Messages.Handle(Messages.Type.Error, "IfcPipeSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcPipeSegmentTypeEnum> from " + dataString); predefinedType_10 = new Entry<IfcPipeSegmentTypeEnum>(DataEntry.Null, IfcPipeSegmentTypeEnum.NULL); }
			// The public constructor hashes the fields and registers the record under the id
			// supplied by the caller; no new id is allocated here.
			return (success, new IfcPipeSegmentType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Writes one STEP instance line with GlobalId first and the remaining attributes in the
		/// order the parser reads indices 1 to 9. Name, Description, ApplicableOccurrence, Tag and
		/// ElementType go through SelectToIfcString with the database, and the others go through
		/// ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCPIPESEGMENTTYPE("
			   + global::ImportIO.ToIfcString(GlobalId) + ","
			   + ImportIO.ToIfcString(OwnerHistory) + ","
			   + ImportIO.SelectToIfcString(Name, Database) + ","
			   + ImportIO.SelectToIfcString(Description, Database) + ","
			   + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
			   + ImportIO.ToIfcString(HasPropertySets) + ","
			   + ImportIO.ToIfcString(RepresentationMaps) + ","
			   + ImportIO.SelectToIfcString(Tag, Database) + ","
			   + ImportIO.SelectToIfcString(ElementType, Database) + ","
			   + ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// Adds nothing of its own, because PredefinedType holds no id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{ return base.ReferencedIfcIds(); }

		/// <summary>
		/// Recreates this record in another database. Its own id and each id-holding field are
		/// translated through map, while GlobalId and PredefinedType are passed over unchanged. The
		/// copy is built with the public constructor, so creating it also adds it to other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId this_Copy = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> ownerHistory_2_Copy = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> name_3_Copy = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> description_4_Copy = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> applicableOccurrence_5_Copy = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6_Copy = ImportExtensions.IfcIdCopy(HasPropertySets, map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7_Copy = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
			Entry<IfcId> tag_8_Copy = ImportExtensions.IfcIdCopy(Tag, map);
			Entry<IfcId> elementType_9_Copy = ImportExtensions.IfcIdCopy(ElementType, map);
			new IfcPipeSegmentType(other, this_Copy, GlobalId, ownerHistory_2_Copy, name_3_Copy, description_4_Copy, applicableOccurrence_5_Copy, hasPropertySets_6_Copy, representationMaps_7_Copy, tag_8_Copy, elementType_9_Copy, PredefinedType);
		}

		/// <summary>
		/// Identity comparison: true only when the item is also an IfcPipeSegmentType with the same
		/// GlobalId and OwnerHistory and equal content. Null or any other type gives false.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null && item is IfcPipeSegmentType other)
				return GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(item);
			return false;
		}

		/// <summary>
		/// Compares the same fields that ComputeContentHash hashes, in the same order.
		/// HasPropertySets uses the EXPRESS set comparison, matching its set hashing, while
		/// RepresentationMaps uses ContentEquals, matching the plain Add.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null && item is IfcPipeSegmentType other)
				return Name == other.Name && Description == other.Description && ApplicableOccurrence == other.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet(HasPropertySets, other.HasPropertySets) && ImportExtensions.ContentEquals(RepresentationMaps, other.RepresentationMaps) && Tag == other.Tag && ElementType == other.ElementType && PredefinedType == other.PredefinedType;
			return false;
		}

		/// <summary>
		/// CRC-32 over the content fields in a fixed order; any change to the field set or order
		/// must be matched in SameContent, which compares the same fields.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPipeSegmentTypeEnum> predefinedType_10)
		{
			var hasher = new Crc32();
			ImportIO.Add(hasher, name_3);
			ImportIO.Add(hasher, description_4);
			ImportIO.Add(hasher, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(hasher, hasPropertySets_6);
			ImportExtensions.Add(hasher, representationMaps_7);
			ImportIO.Add(hasher, tag_8);
			ImportIO.Add(hasher, elementType_9);
			// The enumeration adds its Data state byte first and then its value byte only when a
			// value is present, so an unset entry contributes one byte and its NULL placeholder is
			// ignored.
			hasher.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				hasher.Add((byte)predefinedType_10.Value);
			return hasher.Inverse;
		}

		/// <summary>
		/// Reports no records that this one is an add-on to.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{ return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Structural hash over the same fields as ComputeContentHash. The reference fields are
		/// passed to ImportDeepComparison together with the database and addOns, and PredefinedType
		/// is hashed as state byte plus optional value byte.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hasher = new Crc32();
			ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(hasher, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, ElementType, addOns);
			hasher.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				hasher.Add((byte)PredefinedType.Value);
			List<IfcId> addOnList;
			// A null dictionary and a missing key both leave addOnList null, and that list is then
			// hashed as a set and mixed in.
			if (addOns == null || !addOns.TryGetValue(IfcId, out addOnList))
				addOnList = null;
			hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
			return hasher.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash and returns false at the first differing field. PredefinedType is
		/// compared directly, and references go through ImportDeepComparison against the other
		/// record's own database. Finally both add-on lists, each null when absent, must match as
		/// sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcPipeSegmentType other))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)other.Database, other.ApplicableOccurrence, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RepresentationMaps, thisAddOns, (IfcDataStorage)other.Database, other.RepresentationMaps, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)other.Database, other.Tag, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ElementType, thisAddOns, (IfcDataStorage)other.Database, other.ElementType, itemAddOns))
				return false;
			if (PredefinedType != other.PredefinedType)
				return false;
			List<IfcId> addOnList;
			if (thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out addOnList))
				addOnList = null;
			List<IfcId> itemAddOnList;
			if (itemAddOns == null || !itemAddOns.TryGetValue(other.IfcId, out itemAddOnList))
				itemAddOnList = null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOnList, thisAddOns, other.Database, itemAddOnList, itemAddOns, true))
				return false;
			return true;
		}
	}
}
