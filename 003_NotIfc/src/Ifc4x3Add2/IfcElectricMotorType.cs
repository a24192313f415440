/*
 * Represents one electric motor type record inside an IfcDatabase, with its creation, parsing from
 * a split STEP attribute list, STEP serialization, copying and shallow and deep comparison. The
 * public constructor, Spawn, the string parser and AddCopyTo all build the record through the
 * public constructor. That constructor computes a CRC32 content hash before the object exists and
 * registers it with AddToDatabase afterwards. The content hash, SameContent, DeepHash and
 * DeepEquals cover the same attributes, all but GlobalId and OwnerHistory, which only SameData
 * adds. Deep comparison follows referenced records through the database and folds in the add-on
 * lists keyed by IfcId.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Sealed, so ClassId and SameContent are final here; the only attribute beyond the base type
	/// is PredefinedType, an enumeration that holds no IfcId references.
	/// </summary>
	public sealed class IfcElectricMotorType : IfcEnergyConversionDeviceType
	{
		/// <summary>
		/// 8: <p>Predefined generic types for a electric motor that are specific to the type definition.  In case of USERDEFINED the enumeration value is provided in ElementType.</p>
		/// </summary>
		public readonly Entry<IfcElectricMotorTypeEnum> PredefinedType;

		public sealed override IfcClassId ClassId()
		{
			return IfcClassId.IfcElectricMotorType;
		}

		/// <summary>
		/// The hash is computed from the raw arguments first, because the private constructor and
		/// the base take it as a plain value. AddToDatabase runs only after every field is set, so
		/// the object is never registered half built. GlobalId and OwnerHistory are not part of the
		/// hash.
		/// </summary>
		public IfcElectricMotorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricMotorTypeEnum> predefinedType_10)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Private, so a caller cannot pass a content hash that disagrees with the attributes; it
		/// only forwards to the base and stores PredefinedType, without registering anything.
		/// </summary>
		private IfcElectricMotorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricMotorTypeEnum> predefinedType_10, UInt32 contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Creates a record with the next free id, so with MaxIfcId returning 41 the new record
		/// gets 42. A GlobalId the database already maps to an id throws before anything is built,
		/// so one database does not get two records with the same GUID this way.
		/// </summary>
		public static IfcElectricMotorType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricMotorTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcElectricMotorType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcElectricMotorType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

    /// <summary>
    /// Reads attributes 1 to 9 of the list in order; index 0 is not read, because the GUID arrives
    /// separately as globalId_1. Each failed parse logs an error naming the record id, marks the
    /// result invalid and falls back to a null entry, and parsing goes on, so every bad attribute
    /// of one record is reported. The record is still built and registered either way, and valid
    /// tells the caller whether to trust it.
    /// </summary>
    public static (bool valid, IfcBase item) TryElectricMotorTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<String> data)
		{
			bool valid = true;
			string item;
			
      // A short list leaves the missing trailing attributes as "$": with data.Count equal to 5
      // only indices 1 to 4 exist, so this and every later attribute are handed to the parser as
      // "$".
      item = data.Count > 1 ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(item, out ownerHistory_2))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
      item = data.Count > 2 ? data[2] : "$";
      Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(item, out name_3))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
      item = data.Count > 3 ? data[3] : "$";
      Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(item, out description_4))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
      item = data.Count > 4 ? data[4] : "$";
      Entry<IfcId> applicableOccurrence_5;
			if (!ImportIO.TryFromIfcString(item, out applicableOccurrence_5))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
      item = data.Count > 5 ? data[5] : "$";
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
			if (!ImportIO.TryFromIfcString(item, out hasPropertySets_6))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotorType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item);
				// Collection attributes fall back to a null entry wrapping
				// ImportIO.EmptyIfcIdCollection rather than a null reference.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			
      item = data.Count > 6 ? data[6] : "$";
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
			if (!ImportIO.TryFromIfcString(item, out representationMaps_7))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotorType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			
      item = data.Count > 7 ? data[7] : "$";
      Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString(item, out tag_8))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
      item = data.Count > 8 ? data[8] : "$";
      Entry<IfcId> elementType_9;
			if (!ImportIO.TryFromIfcString(item, out elementType_9))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
      item = data.Count > 9 ? data[9] : "$";
      Entry<IfcElectricMotorTypeEnum> predefinedType_10;
			if (!ImportIO.TryFromIfcString(item, out predefinedType_10))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotorType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcElectricMotorTypeEnum> from " + item);
				predefinedType_10 = new Entry<IfcElectricMotorTypeEnum>(DataEntry.Null, IfcElectricMotorTypeEnum.NULL);
			}
			
      return (valid, new IfcElectricMotorType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}


	  #region IIfcBase
		/// <summary>
    /// IfcElectricMotorType= IFCELECTRICMOTORTYPE(GlobalId,OwnerHistory,Name,Description,ApplicableOccurrence,HasPropertySets,RepresentationMaps,Tag,ElementType,PredefinedType);
		/// </summary>
		public override string ToString()
    {
			// Writes the record as one STEP data line in the attribute order shown above. Name,
			// Description, ApplicableOccurrence, Tag and ElementType go through SelectToIfcString
			// with the database, while OwnerHistory, both collections and PredefinedType use plain
			// ToIfcString.
			return IfcId.ToIfcString() + "= IFCELECTRICMOTORTYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");";
		}
		
		/// <summary>
		/// PredefinedType is an enumeration and holds no IfcId, so the referenced ids are exactly
		/// those of the base type.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Rebuilds this record inside other, passing the record's own id and every IfcId-bearing
		/// attribute through map; GlobalId and PredefinedType are carried over unchanged. The new
		/// object is not kept here because the public constructor already registers it with other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			IfcId id_1 = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
			new IfcElectricMotorType(other, id_1, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}

		/// <summary>
		/// Full equality: the same GUID and owner history plus everything SameContent checks; null
		/// or a record of another class is never equal.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			IfcElectricMotorType other = item as IfcElectricMotorType;
			if (other == null) return false;
			if (GlobalId != other.GlobalId || OwnerHistory != other.OwnerHistory) return false;
			return SameContent(other);
		}

		/// <summary>
		/// Compares exactly the attributes that ComputeContentHash covers. HasPropertySets uses the
		/// set comparison and RepresentationMaps the plain one, matching AddExpressSet and Add in
		/// the hash, so any change belongs in both places.
		/// </summary>
		public sealed override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			IfcElectricMotorType other = item as IfcElectricMotorType;
			if (other == null) return false;
			if (Name != other.Name || Description != other.Description || ApplicableOccurrence != other.ApplicableOccurrence || !HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) || !RepresentationMaps.ContentEquals(other.RepresentationMaps) || Tag != other.Tag || ElementType != other.ElementType || PredefinedType != other.PredefinedType) return false;
			return true;
		}

		/// <summary>
		/// CRC32 over the content attributes in a fixed order, returned as crc.Inverse.
		/// </summary>
		private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricMotorTypeEnum> predefinedType_10)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// The enum contributes its state byte always and its value byte only when the state is
			// Value, so an entry without a value adds one byte and a set entry adds two.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
			return crc.Inverse;
		}

		/// <summary>
		/// Returns no ids: this record does not attach itself as an add-on to any other record.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes the same attributes in the same order as ComputeContentHash, but each reference
		/// goes through ImportDeepComparison.AddDeepHash with the database and add-on map instead
		/// of its raw id being hashed. Then the add-on list stored under this IfcId is hashed as a
		/// set and appended; a null addOns or a missing entry passes null. Database must be an
		/// IfcDataStorage, or the casts throw InvalidCastException.
		/// </summary>
		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			List<IfcId> addOn;
			addOn = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOnOut) ? addOnOut : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Walks the attributes in the same order as DeepHash and returns false at the first
		/// difference. PredefinedType is compared directly since it references nothing. Then each
		/// side's add-on list is looked up under that side's own IfcId, with null for a missing
		/// dictionary or entry, and the two lists are compared as sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			IfcElectricMotorType other = item as IfcElectricMotorType;
			if (other == null) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RepresentationMaps, thisAddOns, (IfcDataStorage)other.Database, other.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)other.Database, other.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ElementType, thisAddOns, (IfcDataStorage)other.Database, other.ElementType, itemAddOns)) return false;
			if (PredefinedType != other.PredefinedType) return false;
			List<IfcId> addOn;
			addOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> addOn0) ? addOn0 : null;
			List<IfcId> otherAddOn;
			otherAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherAddOn1) ? otherAddOn1 : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, other.Database, otherAddOn, itemAddOns, true)) return false;
			return true;
		}

		#endregion

	}
}
