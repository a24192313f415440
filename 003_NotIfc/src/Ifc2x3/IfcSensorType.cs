/*
 * Represents a sensor type entity: the inherited attributes are passed through to
 * IfcDistributionControlElementType, and only PredefinedType is stored here. Identity rests on the
 * GlobalId, so Spawn refuses a guid the database already has instead of reusing an item. The
 * parser and AddCopyTo build through the public constructor, which registers the item without that
 * check. The content hash, SameContent, DeepHash and DeepEquals cover Name through PredefinedType
 * but leave out GlobalId and OwnerHistory, which only SameData adds. Name, Description,
 * ApplicableOccurrence, Tag and ElementType hold ids of other items and are written out through
 * the database in ToString.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using NotIfc;

#pragma warning disable IDE1006 // disable name ==> Name
#pragma warning disable CS1591 // Disable missing comment for exported items
#pragma warning disable CS1573 // Disable missing param corresponding tag

/*
 * Void IfcSensorType (GlobalId : Ifc2x3.IfcGloballyUniqueId, OwnerHistory : Ifc2x3.IfcOwnerHistory, Name : Option<Ifc2x3.IfcLabel>, Description : Option<Ifc2x3.IfcText>, ApplicableOccurrence : Option<Ifc2x3.IfcLabel>, HasPropertySets : (IfcPropertySetDefinition)List0..1, RepresentationMaps : List0..1 of Ifc2x3.IfcRepresentationMap, Tag : Option<Ifc2x3.IfcLabel>, ElementType : Option<Ifc2x3.IfcLabel>, PredefinedType : Ifc2x3.IfcSensorTypeEnum)
 */
 
namespace NotIfc.Ifc2x3 {
	/// <summary>
	/// Representation of IfcSensorType.
	/// </summary>
	public sealed class IfcSensorType : IfcDistributionControlElementType {
		/// <summary>
		/// This is the only attribute stored here; every other attribute lives in the base class,
		/// which receives them through the private constructor.
		/// </summary>
		public readonly Entry<IfcSensorTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcSensorType; }


		/// <summary>
		/// The hash excludes globalId_1 and ownerHistory_2, so two sensor types that differ only in
		/// those get the same content hash; the instance is registered right after construction.
		/// </summary>
		public IfcSensorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSensorTypeEnum> predefinedType_10) :
			this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) {
			AddToDatabase();
		}


		/// <summary>
		/// Assigns PredefinedType only and does no registration; it is reached only through the
		/// public constructor, which adds the item afterwards.
		/// </summary>
		private IfcSensorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSensorTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Creates a new instance of IfcSensorType.
		/// Throws if the database already contains its GlobalId.
		/// </summary>
		public static IfcSensorType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSensorTypeEnum> predefinedType_10) {
			// Equivalence based on GlobalId. If Database already contains this GlobalId, we need to throw an exception.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) {
				// The message carries the guid in its IFC form; no item is created or registered
				// in this case.
				throw new Exception($"{nameof(IfcSensorType)}.{nameof(Spawn)} : database already contains guid {globalId_1.IfcGuid}");
			} else {
				// The new id is one above the database's maximum, e.g. 58 when the highest is 57,
				// and the public constructor registers the item.
				return new IfcSensorType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
			}
		}

		/// <summary>
		/// Tries to parse a list of strings containing data from an IFC file, and if successful returns an instance of this class.
		/// The boolean will be true when parsing is successful and false if there are any errors.
		/// When there are errors, missing or null parameters will have DataEntry.Null;
		/// </summary>
		public static (bool, IfcBase) TrySensorTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			string k;
			var isValid = true;
			// Parsing starts at index 1 because the GlobalId arrives already parsed as globalId_1,
			// so index 0 is not read here. Missing trailing positions read as "$"; for example, a
			// list of 7 entries leaves positions 7 to 9 as "$".
			k = (1 < data.Count) ? data[1] : "$";
			// Each failure logs a warning naming this id, clears isValid and substitutes a
			// DataEntry.Null entry, so one bad attribute does not stop the remaining ones from
			// being read.
			if (!k.TryFromIfcString(out Entry<IfcId> ownerHistory_2)) {
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"{nameof( IfcSensorType )} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {k}");
				ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			k = (2 < data.Count) ? data[2] : "$";
			if (!k.TryFromIfcString(out Entry<IfcId> name_3)) {
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"{nameof( IfcSensorType )} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {k}");
				name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			k = (3 < data.Count) ? data[3] : "$";
			if (!k.TryFromIfcString(out Entry<IfcId> description_4)) {
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"{nameof( IfcSensorType )} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {k}");
				description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			k = (4 < data.Count) ? data[4] : "$";
			if (!k.TryFromIfcString(out Entry<IfcId> applicableOccurrence_5)) {
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"{nameof( IfcSensorType )} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {k}");
				applicableOccurrence_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			k = (5 < data.Count) ? data[5] : "$";
			if (!k.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"{nameof( IfcSensorType )} {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {k}");
				// Both list attributes fall back to ImportIO.EmptyIfcIdCollection, so their Value
				// is a collection even when the flag is Null.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			k = (6 < data.Count) ? data[6] : "$";
			if (!k.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) {
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"{nameof( IfcSensorType )} {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {k}");
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			k = (7 < data.Count) ? data[7] : "$";
			if (!k.TryFromIfcString(out Entry<IfcId> tag_8)) {
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"{nameof( IfcSensorType )} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {k}");
				tag_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			k = (8 < data.Count) ? data[8] : "$";
			if (!k.TryFromIfcString(out Entry<IfcId> elementType_9)) {
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"{nameof( IfcSensorType )} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {k}");
				elementType_9 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			k = (9 < data.Count) ? data[9] : "$";
			if (!k.TryFromIfcString(out Entry<IfcSensorTypeEnum> predefinedType_10)) {
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"{nameof( IfcSensorType )} {id.ToIfcString()} : Cannot parse Entry<Ifc2x3.IfcSensorTypeEnum> from {k}");
				predefinedType_10 = new Entry<IfcSensorTypeEnum>( DataEntry.Null, IfcSensorTypeEnum.NULL);
			}
			// The item is constructed and registered whether or not isValid is true.
			return (isValid, new IfcSensorType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}


		/// <summary>
		/// The id-valued text attributes are written through SelectToIfcString with the database,
		/// while GlobalId, OwnerHistory, the lists and the enum use plain ToIfcString; the order
		/// matches the parser's indices 0 to 9.
		/// </summary>
		public override string ToString()
			=> $"{this.IfcId.ToIfcString()}= IFCSENSORTYPE"
					+ $"({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{ApplicableOccurrence.SelectToIfcString(Database)},{HasPropertySets.ToIfcString()},{RepresentationMaps.ToIfcString()},{Tag.SelectToIfcString(Database)},{ElementType.SelectToIfcString(Database)},{PredefinedType.ToIfcString()});";

		/// <summary>
		/// All ifc Ids referenced by this instance.
		/// This does not include the IfcId of this item itself.
		/// Duplicates are possible. Enumerator may be empty but will never be null.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

		/// <summary>
		/// Copy this item to another IfcDatabase while renumbering its Ifc Ids.
		/// When copying one item only, map should be empty. When copying linked items, map should be the result of previous copyies,
		/// so items can be linked to previously copied items.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// Every id-valued attribute is translated through map, while GlobalId and
			// PredefinedType are copied unchanged; the copy is registered in other through the
			// public constructor, which makes no GlobalId check the way Spawn does.
			var ifcId = this.IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			var elementType_9 = ElementType.IfcIdCopy(map);
			new IfcSensorType(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}

		/// <summary>
		/// Adds GlobalId and OwnerHistory to the SameContent test, so two items with equal content
		/// but different guids count as same content without being same data.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if (item != null && item is IfcSensorType _t) {
				if (GlobalId != _t.GlobalId) return false;
				if (OwnerHistory != _t.OwnerHistory) return false;
				return SameContent(_t);
			}
			return false;
		}

		public override bool SameContent(IIfcBase item) {
			if (item != null && item is IfcSensorType _t) {
				if (Name != _t.Name) return false;
				if (Description != _t.Description) return false;
				if (ApplicableOccurrence != _t.ApplicableOccurrence) return false;
				// HasPropertySets uses the set comparison while RepresentationMaps uses
				// ContentEquals; ComputeContentHash, DeepHash and DeepEquals apply the same split,
				// so hashing and equality treat each list alike.
				if (!HasPropertySets.ContentEqualsExpressSet(_t.HasPropertySets)) return false;
				if (!RepresentationMaps.ContentEquals(_t.RepresentationMaps)) return false;
				if (Tag != _t.Tag) return false;
				if (ElementType != _t.ElementType) return false;
				return PredefinedType == _t.PredefinedType;
			}
			return false;
		}

		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSensorTypeEnum> predefinedType_10) {
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			crc.Add(tag_8);
			crc.Add(elementType_9);
			// The enum contributes its flag byte, and its value byte only when the flag is Value,
			// so an unset PredefinedType hashes the same regardless of its default.
			crc.Add((byte) predefinedType_10.Data);
			if( predefinedType_10.Data == DataEntry.Value ) crc.Add((byte)predefinedType_10.Value);
			return crc.Inverse;
		}

		/// <summary>
		/// ifc Ids of the items this item will add to.
		/// Will return an empty enumerable for all but Add-Ons.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Follows every id-valued attribute into the database instead of hashing raw ids, so equal
		/// content under different ids hashes alike, and GlobalId and OwnerHistory are not hashed.
		/// Add-ons recorded for this IfcId are hashed last, with a null list when the dictionary is
		/// null or lacks the key.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
			crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc.AddDeepHash(Database, RepresentationMaps, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.AddDeepHash(Database, ElementType, addOns);
			crc.Add((byte) PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			List<IfcId> addOn = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> found) ? found : null;
			crc.Add(Database.DeepHashExpressSet(addOn, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Compares attributes in the order DeepHash hashes them, resolving references in each
		/// item's own database, and returns false at the first difference before comparing the
		/// add-on lists found for each item's IfcId.
		/// </summary>
		public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn ) {
			if (item == null) return false;
			if( !( item is IfcSensorType _that ) ) return false;
			if (!Database.DeepEquals(Name, thisAddOns, _that.Database, _that.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, _that.Database, _that.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, _that.Database, _that.ApplicableOccurrence, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, _that.Database, _that.HasPropertySets, itemAddOns)) return false;
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, _that.Database, _that.RepresentationMaps, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, _that.Database, _that.Tag, itemAddOns)) return false;
			if (!Database.DeepEquals(ElementType, thisAddOns, _that.Database, _that.ElementType, itemAddOns)) return false;
			if (PredefinedType != _that.PredefinedType) return false;
			List<IfcId> thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisFound) ? thisFound : null;
			List<IfcId> thatAddOn = itemAddOns != null && itemAddOns.TryGetValue(_that.IfcId, out List<IfcId> thatFound) ? thatFound : null;
			return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, _that.Database, thatAddOn, itemAddOns, true );
		}
	}
}
