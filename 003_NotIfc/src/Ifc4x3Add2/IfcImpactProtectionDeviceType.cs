/*
 * Holds one impact protection device type record in an IfcDatabase, with its attributes kept as
 * Entry values, and provides creation, parsing, serialization, copying, comparison and hashing for
 * it. The public constructor computes a CRC32 content hash over every attribute except GlobalId
 * and OwnerHistory, passes it to the base, then registers the instance through AddToDatabase.
 * Spawn adds a GlobalId uniqueness check and assigns the next free id, while the parser builds an
 * instance from a list of attribute strings. SameData and SameContent compare stored attribute
 * values directly, while DeepHash and DeepEquals follow references through each object's database
 * together with caller-supplied add-on lists.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

// Schema: Ifc4x3Add2

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// IfcImpactProtectionDeviceType defines commonly shared information for occurrences of impact protection devices,
	/// containing a set of type properties that are common for instances of the same type.
	/// A typical impact protection device is a safety barrier, a passive element designed to absorb the lateral impact energy
	/// of a collision between a vehicle and the structure, preventing the vehicle from entering a hazardous zone.
	///
	/// Property attributes:
	/// PredefinedType : IfcImpactProtectionDeviceTypeEnum
	/// </summary>
	public sealed class IfcImpactProtectionDeviceType : IfcElementComponentType
	{
		/// <summary>
		/// Only attribute declared here; the others come from the base chain. The hashing code adds
		/// the value byte only when Data is DataEntry.Value, so a Null entry contributes just its
		/// state byte.
		/// </summary>
		public readonly Entry<IfcImpactProtectionDeviceTypeEnum> PredefinedType;

		/// <summary>
		/// IfcClassId of this instance
		/// </summary>
		public override IfcClassId ClassId() => IfcClassId.IfcImpactProtectionDeviceType;

		/// <summary>
		/// The hash is computed from the raw arguments before chaining, and AddToDatabase runs only
		/// after the private constructor has assigned PredefinedType, so the instance is never
		/// registered half-built. Every caller of this constructor registers an instance, including
		/// the parser and AddCopyTo.
		/// </summary>
		public IfcImpactProtectionDeviceType(IfcDatabase database, IfcId id , QGuid globalId_1 , Entry<IfcId> ownerHistory_2 , Entry<IfcId> name_3 , Entry<IfcId> description_4 , Entry<IfcId> applicableOccurrence_5 , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 , Entry<ReadOnlyCollection<IfcId>> representationMaps_7 , Entry<IfcId> tag_8 , Entry<IfcId> elementType_9 , Entry<IfcImpactProtectionDeviceTypeEnum> predefinedType_10)
			:this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Assigns fields and hands the precomputed hash to the base without registering anything,
		/// so the public constructor controls when registration happens.
		/// </summary>
		private IfcImpactProtectionDeviceType(IfcDatabase database, IfcId id , QGuid globalId_1 , Entry<IfcId> ownerHistory_2 , Entry<IfcId> name_3 , Entry<IfcId> description_4 , Entry<IfcId> applicableOccurrence_5 , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 , Entry<ReadOnlyCollection<IfcId>> representationMaps_7 , Entry<IfcId> tag_8 , Entry<IfcId> elementType_9 , Entry<IfcImpactProtectionDeviceTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			this.PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Create a new instance of IfcImpactProtectionDeviceType and add it to the database. A new unique id will be assigned.
		/// </summary>
		/// <returns>New instance</returns>
		public static IfcImpactProtectionDeviceType Spawn(IfcDatabase db, QGuid globalId_1 , Entry<IfcId> ownerHistory_2 , Entry<IfcId> name_3 , Entry<IfcId> description_4 , Entry<IfcId> applicableOccurrence_5 , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 , Entry<ReadOnlyCollection<IfcId>> representationMaps_7 , Entry<IfcId> tag_8 , Entry<IfcId> elementType_9 , Entry<IfcImpactProtectionDeviceTypeEnum> predefinedType_10)
		{
			// Duplicate GlobalIds are rejected with an exception rather than resolved to the
			// existing object. The new id is one past the current maximum, so a database whose
			// highest id is 41 gives the new record id 42.
			var idOrNull = db.GetIfcIdForGuid(globalId_1);
			if (idOrNull != null)
			{
				throw new System.Exception("IfcImpactProtectionDeviceType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcImpactProtectionDeviceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Attribute n is read from data[n-1]; slot 0 holds the GlobalId, which arrives already
		/// parsed as globalId_1, so reading starts at index 1. A failed field logs an error, clears
		/// ret, substitutes a Null entry and lets parsing go on, so the caller always gets an
		/// instance and must check the flag.
		/// </summary>
		public static (bool, IfcBase) TryImpactProtectionDeviceTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var ret = true;
			string p;
			// A list shorter than ten entries does not throw: with five strings, attributes read
			// from positions 5 through 9 all fall back to "$".
			p = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> ownerHistory_2))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcImpactProtectionDeviceType " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + p);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			p = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> name_3))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcImpactProtectionDeviceType " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + p);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			p = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> description_4))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcImpactProtectionDeviceType " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + p);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			p = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> applicableOccurrence_5))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcImpactProtectionDeviceType " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + p);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			p = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcImpactProtectionDeviceType " + id.ToIfcString() + " : Cannot parse " + "Entry<ReadOnlyCollection<IfcId>>" + " from " + p);
				// On failure, collection attributes fall back to a Null entry holding
				// ImportIO.EmptyIfcIdCollection rather than a null collection.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			p = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcImpactProtectionDeviceType " + id.ToIfcString() + " : Cannot parse " + "Entry<ReadOnlyCollection<IfcId>>" + " from " + p);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			p = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> tag_8))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcImpactProtectionDeviceType " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + p);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			p = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> elementType_9))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcImpactProtectionDeviceType " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + p);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			p = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcImpactProtectionDeviceTypeEnum> predefinedType_10))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcImpactProtectionDeviceType " + id.ToIfcString() + " : Cannot parse " + "Entry<Ifc4x3Add2.IfcImpactProtectionDeviceTypeEnum>" + " from " + p);
				// The enum fallback pairs DataEntry.Null with the NULL member, so
				// ComputeContentHash adds only the state byte for it.
				predefinedType_10 = new Entry<IfcImpactProtectionDeviceTypeEnum>(DataEntry.Null, IfcImpactProtectionDeviceTypeEnum.NULL);
			}
			// The public constructor registers the instance in the database even when ret is
			// false.
			return (ret, new IfcImpactProtectionDeviceType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Writes the attributes in the same order the parser reads them. Name, Description,
		/// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with the
		/// database, while the other attributes use plain ToIfcString.
		/// </summary>
		public override string ToString() =>
			IfcId.ToIfcString() +
			"= IFCIMPACTPROTECTIONDEVICETYPE(" +
			global::ImportIO.ToIfcString(this.GlobalId) + "," +
			ImportIO.ToIfcString(this.OwnerHistory) + "," +
			ImportIO.SelectToIfcString(this.Name, this.Database) + "," +
			ImportIO.SelectToIfcString(this.Description, this.Database) + "," +
			ImportIO.SelectToIfcString(this.ApplicableOccurrence, this.Database) + "," +
			ImportIO.ToIfcString(this.HasPropertySets) + "," +
			ImportIO.ToIfcString(this.RepresentationMaps) + "," +
			ImportIO.SelectToIfcString(this.Tag, this.Database) + "," +
			ImportIO.SelectToIfcString(this.ElementType, this.Database) + "," +
			ImportIO.ToIfcString(this.PredefinedType) +
			");";

		/// <summary>
		/// Adds nothing to the base list, because PredefinedType is an enum value and not a
		/// reference.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

		/// <summary>
		/// Every id-valued attribute, including this record's own id, is remapped through map,
		/// while GlobalId and PredefinedType are carried over unchanged. The copy registers itself
		/// in other through the public constructor and is not returned.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var IfcId_Copy = this.IfcId.IfcIdCopy(map);
			var OwnerHistory_Copy = this.OwnerHistory.IfcIdCopy(map);
			var Name_Copy = this.Name.IfcIdCopy(map);
			var Description_Copy = this.Description.IfcIdCopy(map);
			var ApplicableOccurrence_Copy = this.ApplicableOccurrence.IfcIdCopy(map);
			var HasPropertySets_Copy = this.HasPropertySets.IfcIdCopy(map);
			var RepresentationMaps_Copy = this.RepresentationMaps.IfcIdCopy(map);
			var Tag_Copy = this.Tag.IfcIdCopy(map);
			var ElementType_Copy = this.ElementType.IfcIdCopy(map);
			new IfcImpactProtectionDeviceType(other, IfcId_Copy, this.GlobalId, OwnerHistory_Copy, Name_Copy, Description_Copy, ApplicableOccurrence_Copy, HasPropertySets_Copy, RepresentationMaps_Copy, Tag_Copy, ElementType_Copy, this.PredefinedType);
		}

		/// <summary>
		/// Adds exactly the two attributes that the content hash leaves out, GlobalId and
		/// OwnerHistory, on top of SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null)
			{
				return false;
			}
			if (item is not IfcImpactProtectionDeviceType item_)
			{
				return false;
			}
			return this.GlobalId == item_.GlobalId &&
				this.OwnerHistory == item_.OwnerHistory &&
				SameContent(item_);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
			{
				return false;
			}
			if (item is not IfcImpactProtectionDeviceType item_)
			{
				return false;
			}
			// HasPropertySets is compared with the set helper and RepresentationMaps with
			// ContentEquals, the same split ComputeContentHash makes with AddExpressSet and Add,
			// so objects judged equal here also hash alike.
			return this.Name == item_.Name &&
				this.Description == item_.Description &&
				this.ApplicableOccurrence == item_.ApplicableOccurrence &&
				this.HasPropertySets.ContentEqualsExpressSet(item_.HasPropertySets) &&
				this.RepresentationMaps.ContentEquals(item_.RepresentationMaps) &&
				this.Tag == item_.Tag &&
				this.ElementType == item_.ElementType &&
				this.PredefinedType == item_.PredefinedType;
		}

		/// <summary>
		/// The order of Add calls fixes the hash value, so it has to stay in step with
		/// SameContent's fields. The enum contributes its state byte and, only for DataEntry.Value,
		/// its value byte.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3 , Entry<IfcId> description_4 , Entry<IfcId> applicableOccurrence_5 , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 , Entry<ReadOnlyCollection<IfcId>> representationMaps_7 , Entry<IfcId> tag_8 , Entry<IfcId> elementType_9 , Entry<IfcImpactProtectionDeviceTypeEnum> predefinedType_10)
		{
			Crc32 h = new Crc32();
			ImportIO.Add(h, name_3);
			ImportIO.Add(h, description_4);
			ImportIO.Add(h, applicableOccurrence_5);
			h.AddExpressSet(hasPropertySets_6);
			h.Add(representationMaps_7);
			ImportIO.Add(h, tag_8);
			ImportIO.Add(h, elementType_9);
			h.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) { h.Add((byte)predefinedType_10.Value); }
			return h.Inverse;
		}

		/// <summary>
		/// This type names no entity it is added onto, so it yields an empty sequence.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// References are hashed with this.Database passed along, unlike ComputeContentHash, which
		/// sees only the Entry values. The result then mixes in a hash of the add-on list
		/// registered for this id. callAsAddOn does not change anything for this type.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var h = new Crc32();
			h.AddDeepHash(this.Database, this.Name, addOns);
			h.AddDeepHash(this.Database, this.Description, addOns);
			h.AddDeepHash(this.Database, this.ApplicableOccurrence, addOns);
			h.AddDeepHashExpressSet(this.Database, this.HasPropertySets, addOns);
			h.AddDeepHash(this.Database, this.RepresentationMaps, addOns);
			h.AddDeepHash(this.Database, this.Tag, addOns);
			h.AddDeepHash(this.Database, this.ElementType, addOns);
			h.Add((byte)this.PredefinedType.Data);
			if (this.PredefinedType.Data == DataEntry.Value) { h.Add((byte)this.PredefinedType.Value); }
			// Resolves to null when addOns itself is null or holds no entry for this id, and that
			// null is handed on to the set hash.
			var addOnTo = addOns != null && addOns.TryGetValue(this.IfcId, out var addOns_thisAddOnTo) ? addOns_thisAddOnTo : null;
			h.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOnTo, addOns, true));
			return h.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash field by field and returns false at the first mismatch. Each side is
		/// resolved in its own database with its own add-on map, so the two objects may come from
		/// different databases. PredefinedType holds no reference and is compared directly.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (item is not IfcImpactProtectionDeviceType item_) return false;
			if (false == ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, item_.Database, item_.Name, itemAddOns)) return false;
			if (false == ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, item_.Database, item_.Description, itemAddOns)) return false;
			if (false == ImportDeepComparison.DeepEquals(this.Database, this.ApplicableOccurrence, thisAddOns, item_.Database, item_.ApplicableOccurrence, itemAddOns)) return false;
			if (false == ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.HasPropertySets, thisAddOns, item_.Database, item_.HasPropertySets, itemAddOns)) return false;
			if (false == ImportDeepComparison.DeepEquals(this.Database, this.RepresentationMaps, thisAddOns, item_.Database, item_.RepresentationMaps, itemAddOns)) return false;
			if (false == ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns, item_.Database, item_.Tag, itemAddOns)) return false;
			if (false == ImportDeepComparison.DeepEquals(this.Database, this.ElementType, thisAddOns, item_.Database, item_.ElementType, itemAddOns)) return false;
			if (this.PredefinedType != item_.PredefinedType) return false;
			// Each add-on list is looked up by its own object's IfcId, so matching records with
			// different ids in two databases can still compare equal.
			var thisAddOnTo = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisAddOns_thisAddOnTo) ? thisAddOns_thisAddOnTo : null;
			var itemAddOnTo = itemAddOns != null && itemAddOns.TryGetValue(item_.IfcId, out var itemAddOns_itemAddOnTo) ? itemAddOns_itemAddOnTo : null;
			return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOnTo, thisAddOns, item_.Database, itemAddOnTo, itemAddOns, true);
		}
	} // class IfcImpactProtectionDeviceType
} // namespace NotIfc.Ifc4x3Add2
