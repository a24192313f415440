using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// A collection of electricity generating units.
	/// </summary>
	public sealed class IfcElectricGeneratorType : IfcEnergyConversionDeviceType
	{
		/// <summary>
		/// The value is fixed at construction and is part of the content hash, so changing what it
		/// holds means building a new instance.
		/// </summary>
		public readonly Entry<IfcElectricGeneratorTypeEnum> PredefinedType;

		/// <inheritdoc/>
		public override IfcClassId ClassId() { return IfcClassId.IfcElectricGeneratorType; }

		/// <summary>
		/// New IfcElectricGeneratorType as stored in database table.
		/// Do not use this method to create new entities: instead use Spawn.
		/// </summary>
		public IfcElectricGeneratorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricGeneratorTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, 
				  ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// The public constructor always registers the instance in the database, so every
			// caller (Spawn, parsing, AddCopyTo) gets an entity that is already stored.
			AddToDatabase();
		}

		/// <summary>
		/// New IfcElectricGeneratorType as stored in database table.
		/// Do not use this method to create new entities: instead use Spawn.
		/// </summary>
		private IfcElectricGeneratorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricGeneratorTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			// Set after the base constructor has run with a hash already computed from the
			// arguments, so the hash and the stored fields come from the same values.
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Spawn a new type info that is stored in database with all provided
		/// data.
		/// </summary>
		/// <throws>Exception when there is already an IfcRoot with provided guid.</throws>
		public static IfcElectricGeneratorType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricGeneratorTypeEnum> predefinedType_10)
		{
			// Spawn refuses a guid that is already known. Parsing and AddCopyTo call the
			// constructor directly and skip this check.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcElectricGeneratorType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one above the current maximum, so if the maximum is 41 the entity gets
			// 42. Ids freed below the maximum are not reused.
			return new IfcElectricGeneratorType(db,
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
				predefinedType_10
			);
		}

		/// <summary>
		/// Try to parse an instance of IfcElectricGeneratorType.
		/// </summary>
		public static (bool, IfcBase) TryElectricGeneratorTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string s;
			// A missing trailing attribute is read as "$", the unset marker, so a short attribute
			// list parses as nulls instead of going out of range. Index 0 is not read here; the
			// global id comes in already parsed.
			s = data.Count > 1 ? data[1] : "$";
			// On failure the error is reported and a null entry is put in its place, so parsing
			// continues and one entity can report several errors.
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricGeneratorType " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricGeneratorType " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricGeneratorType " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricGeneratorType " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricGeneratorType " + id.ToIfcString() + " : Cannot parse " + "Entry<ReadOnlyCollection<IfcId>>" + " from " + s);
				// A failed set falls back to a null entry holding the shared empty collection, not
				// a null reference, so later set comparisons and hashing still have a collection
				// to work with.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricGeneratorType " + id.ToIfcString() + " : Cannot parse " + "Entry<ReadOnlyCollection<IfcId>>" + " from " + s);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricGeneratorType " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 8 ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricGeneratorType " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 9 ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcElectricGeneratorTypeEnum> predefinedType_10)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricGeneratorType " + id.ToIfcString() + " : Cannot parse " + "Entry<Ifc4x3Add2.IfcElectricGeneratorTypeEnum>" + " from " + s);
				// The enum fallback pairs DataEntry.Null with the NULL member, which keeps it
				// consistent with how the hash treats unset enums.
				predefinedType_10 = new Entry<IfcElectricGeneratorTypeEnum>(DataEntry.Null, IfcElectricGeneratorTypeEnum.NULL);
			}
			// The entity is built and registered even when success is false, so the caller must
			// check the flag to know whether the stored entity holds placeholder nulls.
			return (success, new IfcElectricGeneratorType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Convert the type info to 
		/// a string of that looks like Ifc4x3Add2 STEP physical file format.
		/// </summary>
		public override string ToString()
		{
			// The attribute order must match the parse order in
			// TryElectricGeneratorTypeFromIfcString (global id, then data[1] to data[9]) so that
			// output can be read back in.
			return $"{IfcId.ToIfcString()}= IFCELECTRICGENERATORTYPE(" +
				$"{GlobalId.ToIfcString()}," +
				$"{OwnerHistory.ToIfcString()}," +
				$"{Name.SelectToIfcString(Database)}," +
				$"{Description.SelectToIfcString(Database)}," +
				$"{ApplicableOccurrence.SelectToIfcString(Database)}," +
				$"{HasPropertySets.ToIfcString()}," +
				$"{RepresentationMaps.ToIfcString()}," +
				$"{Tag.SelectToIfcString(Database)}," +
				$"{ElementType.SelectToIfcString(Database)}," +
				$"{PredefinedType.ToIfcString()});";
		}

		/// <summary>
		/// The ifc Ids of the other ifcs that this one is referencing.
		/// </summary>
		/// <returns></returns>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <inheritdoc/>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The map has to hold every referenced id already. The copy keeps the same GlobalId in
			// the other database, and the enum has no ids, so it is passed through unchanged.
			var new_ifcId = IfcId.IfcIdCopy(map);
			var new_ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var new_name_3 = Name.IfcIdCopy(map);
			var new_description_4 = Description.IfcIdCopy(map);
			var new_applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			var new_hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			var new_representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			var new_tag_8 = Tag.IfcIdCopy(map);
			var new_elementType_9 = ElementType.IfcIdCopy(map);
			
			new IfcElectricGeneratorType(other,
				   new_ifcId,
				   GlobalId,
				   new_ownerHistory_2,
				   new_name_3,
				   new_description_4,
				   new_applicableOccurrence_5,
				   new_hasPropertySets_6,
				   new_representationMaps_7,
				   new_tag_8,
				   new_elementType_9,
				   PredefinedType
			);
		}

		/// <summary>
		/// Is this data the same.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			// Unlike SameContent, this also compares GlobalId and OwnerHistory, which are left out
			// of the content hash.
			if (item is IfcElectricGeneratorType item_0) {
				return GlobalId == item_0.GlobalId && 
					OwnerHistory == item_0.OwnerHistory && 
					SameContent(item);
			}
			return false;
		}

		/// <summary>
		/// Is this data content the same.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcElectricGeneratorType item_0) {
				return Name == item_0.Name && 
					Description == item_0.Description && 
					ApplicableOccurrence == item_0.ApplicableOccurrence && 
					HasPropertySets.ContentEqualsExpressSet(item_0.HasPropertySets) && 
					RepresentationMaps.ContentEquals(item_0.RepresentationMaps) && 
					Tag == item_0.Tag && 
					ElementType == item_0.ElementType && 
					PredefinedType == item_0.PredefinedType;
			}
			return false;
		}

		/// <summary>
		/// A checksum of the content.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricGeneratorTypeEnum> predefinedType_10)
		{
			// Global id and owner history are left out, so two entities that differ only in those
			// get the same content hash.
			var result = new Crc32();
			result.Add(name_3);
			result.Add(description_4);
			result.Add(applicableOccurrence_5);
			result.AddExpressSet(hasPropertySets_6);
			result.Add(representationMaps_7);
			result.Add(tag_8);
			result.Add(elementType_9);
			// The presence flag is hashed before the value, and the value only when it is set. An
			// unset enum's stored value therefore never changes the hash.
			result.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				result.Add((byte)predefinedType_10.Value);
			// Changing the order of the Add calls changes every stored hash, so this order has to
			// stay in step with DeepHash and SameContent.
			return result.Inverse;
		}

		/// <summary>
		/// The ifc ids of those that this entity depends on if it is an AddOn.
		/// </summary>
		/// <returns></returns>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Computes a hash value that represents the content of this instance
		/// and does not depend on the Database and IfcIds.
		/// </summary>
		/// <param name="addOns">Items that declare to be an AddOn on this item.</param>
		/// <param name="callAsAddOn">If true the caller treats this as an AddOn
		/// and will handle this item's addOns therefore.</param>
		/// <returns></returns>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var result = new Crc32();
			result.AddDeepHash(Database, Name, addOns);
			result.AddDeepHash(Database, Description, addOns);
			result.AddDeepHash(Database, ApplicableOccurrence, addOns);
			result.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			result.AddDeepHash(Database, RepresentationMaps, addOns);
			result.AddDeepHash(Database, Tag, addOns);
			result.AddDeepHash(Database, ElementType, addOns);
			result.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				result.Add((byte)PredefinedType.Value);
			// Add-ons registered against this id are hashed as one unordered set; a missing or
			// null map adds the hash of an empty set.
			var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> thisAddOnsV) ? thisAddOnsV : null;
			result.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
			return result.Inverse;
		}
	
		/// <summary>
		/// Determines if relevant deep data content-equals the provided item.
		/// Note that this is about equals, the item does not need to represent the same IFC content.
		/// To determine equality of non-deep data (excluding other IIfcBase referenced) use SameContent.
		/// </summary>
		/// <param name="thisAddOns">If this item has AddOns specified, their ids are given.</param>
		/// <param name="item">The other.</param>
		/// <param name="itemAddOns">If the other item has AddOns specified, their ids are given.</param>
		/// <param name="callAsAddOn">Handle this item as an add-on even if it would not.</param>
		/// <returns></returns>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcElectricGeneratorType item_0))
				return false;
			// The checks run in the same order as DeepHash and return at the first mismatch.
			// References are compared through each side's own database, so ids may differ.
			if (!Database.DeepEquals(Name, thisAddOns, item_0.Database, item_0.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, item_0.Database, item_0.Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, item_0.Database, item_0.ApplicableOccurrence, itemAddOns))
				return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, item_0.Database, item_0.HasPropertySets, itemAddOns))
				return false;
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, item_0.Database, item_0.RepresentationMaps, itemAddOns))
				return false;
			if (!Database.DeepEquals(Tag, thisAddOns, item_0.Database, item_0.Tag, itemAddOns))
				return false;
			if (!Database.DeepEquals(ElementType, thisAddOns, item_0.Database, item_0.ElementType, itemAddOns))
				return false;
			if (PredefinedType != item_0.PredefinedType)
				return false;
			// Add-on lists are looked up by each side's own IfcId and compared as sets, so two
			// items whose content matches but whose add-ons differ are not equal.
			var thisAddOns_11 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOns_13) ? thisAddOns_13 : null;
			var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(item_0.IfcId, out List<IfcId> otherAddOns_14) ? otherAddOns_14 : null;
			if (!Database.DeepEqualsExpressSet(thisAddOns_11, thisAddOns, item_0.Database, otherAddOns, itemAddOns, true))
				return false;
			return true;
		}
	}
}
