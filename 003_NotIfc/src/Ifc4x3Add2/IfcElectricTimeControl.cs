/*
 * Represents one electric time control occurrence inside an IfcDatabase, which can be built from
 * arguments, from a split STEP attribute list or as a copy, written back as a STEP line, and
 * compared shallowly or deeply. All construction goes through the public constructor, which hashes
 * the content attributes before the object exists and registers it afterwards. GlobalId and
 * OwnerHistory sit outside the content hash and SameContent but are checked by SameData. Every
 * reference here is a single id, so no attribute needs a set comparison; only the add-on lists are
 * compared as sets.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// <p>Definition from IAI: 
	///   A flow controller electric time control is a device for electrically operating flow controllers at preset time periods(e.g. clocks, timers, or programmable time switches). It may be used in HVAC applications.</p>
	///
	///   <p>NOTE For further information on actual usage please see individual definitions.</p>
	///
	///   <p>Partial entity type definition</p>
	/// </summary>
	public sealed class IfcElectricTimeControl : IfcFlowController
	{
		/// <summary>
		/// 9: <p>Identifies the predefined types of an electric time control element from which the type required may be set.  In case of USERDEFINED the enumeration value is provided in ObjectType.</p>
		/// </summary>
		public readonly Entry<IfcElectricTimeControlTypeEnum> PredefinedType;

		public sealed override IfcClassId ClassId()
		{
			return IfcClassId.IfcElectricTimeControl;
		}

		/// <summary>
		/// Computes the content hash from the raw arguments, lets the private constructor store
		/// them, and only then registers the finished object with AddToDatabase. Any object built
		/// through here, including parse results marked invalid and copies, ends up in the
		/// database.
		/// </summary>
		public IfcElectricTimeControl(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricTimeControlTypeEnum> predefinedType_9)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Private, so the content hash can only come from ComputeContentHash on the same
		/// arguments.
		/// </summary>
		private IfcElectricTimeControl(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricTimeControlTypeEnum> predefinedType_9, UInt32 contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Throws if the database already maps this GUID to an id, then gives the record the id
		/// after the current maximum, 42 when MaxIfcId returns 41.
		/// </summary>
		public static IfcElectricTimeControl Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricTimeControlTypeEnum> predefinedType_9)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcElectricTimeControl.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcElectricTimeControl(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

    /// <summary>
    /// Reads attributes 1 to 8 of the split list; index 0 is not read, because the GUID arrives as
    /// globalId_1. A failed parse logs an error naming the record id, sets valid to false and
    /// substitutes a null entry, and parsing goes on, so all bad attributes of one record are
    /// reported together. The record is built and registered either way.
    /// </summary>
    public static (bool valid, IfcBase item) TryElectricTimeControlFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<String> data)
		{
			bool valid = true;
			string item;
			
      item = data.Count > 1 ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(item, out ownerHistory_2))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricTimeControl " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
      item = data.Count > 2 ? data[2] : "$";
      Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(item, out name_3))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricTimeControl " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
      item = data.Count > 3 ? data[3] : "$";
      Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(item, out description_4))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricTimeControl " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
      item = data.Count > 4 ? data[4] : "$";
      Entry<IfcId> objectType_5;
			if (!ImportIO.TryFromIfcString(item, out objectType_5))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricTimeControl " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
      item = data.Count > 5 ? data[5] : "$";
      Entry<IfcId> objectPlacement_6;
			if (!ImportIO.TryFromIfcString(item, out objectPlacement_6))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricTimeControl " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
      item = data.Count > 6 ? data[6] : "$";
      Entry<IfcId> representation_7;
			if (!ImportIO.TryFromIfcString(item, out representation_7))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricTimeControl " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
      item = data.Count > 7 ? data[7] : "$";
      Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString(item, out tag_8))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricTimeControl " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
      // PredefinedType is the last attribute, at index 8; a list with 8 or fewer items leaves it
      // as "$".
      item = data.Count > 8 ? data[8] : "$";
      Entry<IfcElectricTimeControlTypeEnum> predefinedType_9;
			if (!ImportIO.TryFromIfcString(item, out predefinedType_9))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricTimeControl " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcElectricTimeControlTypeEnum> from " + item);
				predefinedType_9 = new Entry<IfcElectricTimeControlTypeEnum>(DataEntry.Null, IfcElectricTimeControlTypeEnum.NULL);
			}
			
      return (valid, new IfcElectricTimeControl(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}


	  #region IIfcBase
		/// <summary>
    /// IfcElectricTimeControl= IFCELECTRICTIMECONTROL(GlobalId,OwnerHistory,Name,Description,ObjectType,ObjectPlacement,Representation,Tag,PredefinedType);
		/// </summary>
		public override string ToString()
    {
			// Emits one STEP line with the attributes in declaration order. Name, Description,
			// ObjectType and Tag go through SelectToIfcString with the database, while
			// OwnerHistory, ObjectPlacement, Representation and PredefinedType are written with
			// ToIfcString.
			return IfcId.ToIfcString() + "= IFCELECTRICTIMECONTROL(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");";
		}
		
		/// <summary>
		/// Nothing to add beyond the base: the only attribute declared here is an enumeration.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Copies the record into other with its own id and each reference translated through map,
		/// keeping GlobalId and the enumeration. The constructor registers the copy, so its return
		/// value is not kept.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			IfcId id_1 = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			new IfcElectricTimeControl(other, id_1, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
		}

		/// <summary>
		/// Equal only when GUID and owner history match and SameContent holds; null or another
		/// class gives false.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			IfcElectricTimeControl other = item as IfcElectricTimeControl;
			if (other == null) return false;
			if (GlobalId != other.GlobalId || OwnerHistory != other.OwnerHistory) return false;
			return SameContent(other);
		}

		/// <summary>
		/// Checks exactly the attributes that ComputeContentHash hashes, each with plain
		/// inequality; adding an attribute to only one of the two would let equal content give
		/// different hashes.
		/// </summary>
		public sealed override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			IfcElectricTimeControl other = item as IfcElectricTimeControl;
			if (other == null) return false;
			if (Name != other.Name || Description != other.Description || ObjectType != other.ObjectType || ObjectPlacement != other.ObjectPlacement || Representation != other.Representation || Tag != other.Tag || PredefinedType != other.PredefinedType) return false;
			return true;
		}

		/// <summary>
		/// CRC32 over Name through Tag and then PredefinedType, returned as crc.Inverse.
		/// </summary>
		private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricTimeControlTypeEnum> predefinedType_9)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, tag_8);
			// The enum adds its state byte always and its value byte only when the state is Value.
			crc.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
			return crc.Inverse;
		}

		/// <summary>
		/// Empty: this record is not an add-on of any other record.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes the same attributes as ComputeContentHash but hands each reference, with the
		/// database and add-on map, to ImportDeepComparison.AddDeepHash instead of hashing the raw
		/// id. The add-on list stored under this IfcId is then hashed as a set and appended last;
		/// it is null when addOns is null or has no entry.
		/// </summary>
		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Tag, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			List<IfcId> addOn;
			addOn = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOnOut) ? addOnOut : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash attribute by attribute and stops at the first mismatch. Each side's
		/// add-on list is looked up under its own IfcId, because the two records can belong to
		/// different databases, and the two lists are compared as sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			IfcElectricTimeControl other = item as IfcElectricTimeControl;
			if (other == null) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectType, thisAddOns, (IfcDataStorage)other.Database, other.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectPlacement, thisAddOns, (IfcDataStorage)other.Database, other.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Representation, thisAddOns, (IfcDataStorage)other.Database, other.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)other.Database, other.Tag, itemAddOns)) return false;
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
