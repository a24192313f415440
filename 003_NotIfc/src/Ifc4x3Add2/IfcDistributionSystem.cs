/*
 * Models an IFC distribution-system entity stored in an IfcDatabase, adding LongName and
 * PredefinedType to the attributes held by the IfcSystem base. Instances are created in three
 * ways: Spawn with a fresh id, parsing a list of step-file field strings, or copying into another
 * database through an id map. The public constructor registers each new instance with its
 * database. A CRC32 content hash over the non-identity attributes is computed before base
 * construction and passed down. SameData and SameContent compare fields directly, while DeepHash
 * and DeepEquals follow references through the database and also take in add-on lists keyed by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Runtime.CompilerServices;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
public class IfcDistributionSystem: IfcSystem
{
	// attributes
	public readonly Entry<IfcId> LongName;
	/// <summary>
	/// LongName holds a reference id and is reported by ReferencedIfcIds, while PredefinedType is a
	/// plain enum entry and is not reported as a reference.
	/// </summary>
	public readonly Entry<IfcDistributionSystemEnum> PredefinedType;

	/// <summary>
	/// SameContent and DeepEquals check this value, so a matching object must report exactly this
	/// class id, not merely be assignable to this type.
	/// </summary>
	public override IfcClassId ClassId()
	{
		return IfcClassId.IfcDistributionSystem;
	}

	// attributes in constructor
	public IfcDistributionSystem(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcDistributionSystemEnum> predefinedType_7)
	: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, predefinedType_7, ComputeContentHash(name_3, description_4, objectType_5, longName_6, predefinedType_7))
	{
		// Registration happens here, after the protected constructor has set every field, so the
		// database receives a fully initialised object; code that calls the protected overload
		// directly does not register the instance.
		AddToDatabase();
	}

	// attributes in constructor and content hash
	protected IfcDistributionSystem(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcDistributionSystemEnum> predefinedType_7, uint contentHash)
	: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
	{
		// The content hash was already computed from these same parameters before the base call,
		// so it matches the stored values.
		LongName = longName_6;
		PredefinedType = predefinedType_7;
	}

	public static IfcDistributionSystem Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcDistributionSystemEnum> predefinedType_7)
	{
		// The globalId_1 must be unused in the database; a duplicate throws instead of creating a
		// second object with the same guid.
		if (db.GetIfcIdForGuid(globalId_1).HasValue)
		{
			throw new Exception("IfcDistributionSystem.Spawn : database already contains guid " + globalId_1.IfcGuid);
		}
		// The new id is one above the current maximum, so with MaxIfcId 41 the instance gets id
		// 42.
		return new IfcDistributionSystem(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, predefinedType_7);
	}

	// try import from ifcstring
	public static (bool, IfcBase) TryDistributionSystemFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
	{
		// Index 0 is never read here because the global id arrives already parsed. A missing
		// trailing field reads as "$", the step null marker; with data.Count 4, for example,
		// fields 4 to 6 are all "$".
		string data_inner;
		bool allResolved = true;
		data_inner = 1 < data.Count ? data[1] : "$";
		Entry<IfcId> ownerHistory_2;
		// A field that fails to parse logs an error, clears allResolved and is replaced by a null
		// entry, so construction still goes ahead and the caller learns of the failure only
		// through the returned flag.
		if (!ImportIO.TryFromIfcString(data_inner, out ownerHistory_2))
		{
			allResolved = false;
			Messages.Handle(Messages.Type.Error, $"IfcDistributionSystem {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {data_inner}");
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		data_inner = 2 < data.Count ? data[2] : "$";
		Entry<IfcId> name_3;
		if (!ImportIO.TryFromIfcString(data_inner, out name_3))
		{
			allResolved = false;
			Messages.Handle(Messages.Type.Error, $"IfcDistributionSystem {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {data_inner}");
			name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		data_inner = 3 < data.Count ? data[3] : "$";
		Entry<IfcId> description_4;
		if (!ImportIO.TryFromIfcString(data_inner, out description_4))
		{
			allResolved = false;
			Messages.Handle(Messages.Type.Error, $"IfcDistributionSystem {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {data_inner}");
			description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		data_inner = 4 < data.Count ? data[4] : "$";
		Entry<IfcId> objectType_5;
		if (!ImportIO.TryFromIfcString(data_inner, out objectType_5))
		{
			allResolved = false;
			Messages.Handle(Messages.Type.Error, $"IfcDistributionSystem {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {data_inner}");
			objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		data_inner = 5 < data.Count ? data[5] : "$";
		Entry<IfcId> longName_6;
		if (!ImportIO.TryFromIfcString(data_inner, out longName_6))
		{
			allResolved = false;
			Messages.Handle(Messages.Type.Error, $"IfcDistributionSystem {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {data_inner}");
			longName_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		data_inner = 6 < data.Count ? data[6] : "$";
		Entry<IfcDistributionSystemEnum> predefinedType_7;
		if (!ImportIO.TryFromIfcString(data_inner, out predefinedType_7))
		{
			allResolved = false;
			Messages.Handle(Messages.Type.Error, $"IfcDistributionSystem {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcDistributionSystemEnum> from {data_inner}");
			// The enum fallback uses the NULL member together with DataEntry.Null.
			predefinedType_7 = new Entry<IfcDistributionSystemEnum>(DataEntry.Null, IfcDistributionSystemEnum.NULL);
		}

		// This goes through the public constructor, so the instance is added to the database even
		// when allResolved is false.
		return (allResolved, new IfcDistributionSystem(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, predefinedType_7));
	}

	public override string ToString()
	{
		// Name, Description, ObjectType and LongName are written with SelectToIfcString and the
		// database, while OwnerHistory is written with the plain ToIfcString overload.
		return ImportIO.ToIfcString(IfcId) + "= IFCDISTRIBUTIONSYSTEM(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.SelectToIfcString(LongName, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
	}

	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		foreach (IfcId r in base.ReferencedIfcIds())
		{
			yield return r;
		}
		// Only an entry that holds a value with a non-null id is yielded, so unset or null
		// LongName adds nothing after the base references.
		if (LongName.Data == DataEntry.Value)
		{
			IfcId v = LongName.Value;
			if (!v.IsNull)
			{
				yield return LongName.Value;
			}
		}
		yield break;
	}

	// copy to other database with the given id mapping
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		// Every id-valued entry, including this instance's own id, is remapped through map.
		// GlobalId and PredefinedType are carried over unchanged, and the new object registers
		// itself in other through the public constructor.
		IfcId c_IfcId = IfcId.IfcIdCopy(map);
		Entry<IfcId> c_OwnerHistory = OwnerHistory.IfcIdCopy(map);
		Entry<IfcId> c_Name = Name.IfcIdCopy(map);
		Entry<IfcId> c_Description = Description.IfcIdCopy(map);
		Entry<IfcId> c_ObjectType = ObjectType.IfcIdCopy(map);
		Entry<IfcId> c_LongName = LongName.IfcIdCopy(map);
		new IfcDistributionSystem(other, c_IfcId, GlobalId, c_OwnerHistory, c_Name, c_Description, c_ObjectType, c_LongName, PredefinedType);
	}

	// is this same data (including references/owner)
	public override bool SameData(IIfcBase item)
	{
		if (item != null)
		{
			if (item is IfcDistributionSystem thisItem)
			{
				// SameData additionally requires equal GlobalId and OwnerHistory; SameContent
				// ignores both, so two objects with different guids can still have the same
				// content.
				if (GlobalId == thisItem.GlobalId && OwnerHistory == thisItem.OwnerHistory)
				{
					return SameContent(thisItem);
				}
			}
		}
		return false;
	}

	// is this same content
	public override bool SameContent(IIfcBase item)
	{
		if (item != null)
		{
			if (item is IfcDistributionSystem thisItem)
			{
				if (IfcClassId.IfcDistributionSystem == thisItem.ClassId() && Name == thisItem.Name && 
					Description == thisItem.Description && ObjectType == thisItem.ObjectType && 
					LongName == thisItem.LongName && PredefinedType == thisItem.PredefinedType)
				{
					return true;
				}
			}
		}
	   return false;
	}

	// content hash code calc given attributes
	static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcDistributionSystemEnum> predefinedType_7)
	{
		// The hash covers the same attributes that SameContent compares, so objects whose content
		// compares equal get equal hashes.
		Crc32 crc32 = new Crc32();
		ImportIO.Add(crc32, name_3);
		ImportIO.Add(crc32, description_4);
		ImportIO.Add(crc32, objectType_5);
		ImportIO.Add(crc32, longName_6);
		// The data tag byte is always added and the value byte only when Data is Value, so a null
		// entry and a valued entry feed different bytes.
		crc32.Add((byte)predefinedType_7.Data);
		if (predefinedType_7.Data == DataEntry.Value) { crc32.Add((byte)predefinedType_7.Value); }

		return crc32.Inverse;
	}

	// is this addon to another (for inverse references)
	public override IEnumerable<IfcId> AddOnTo()
	{
		// This entity is never an add-on to any other instance.
		return Enumerable.Empty<IfcId>();
	}

	// deep hash code calc (not including id) with addings for to be analog instances of the same part
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
	{
		// Each reference is hashed through the database via AddDeepHash rather than by its raw id,
		// so the result does not include this instance's own id.
		Crc32 crc32 = new Crc32();
		crc32.AddDeepHash(Database, Name, addOns);
		crc32.AddDeepHash(Database, Description, addOns);
		crc32.AddDeepHash(Database, ObjectType, addOns);
		crc32.AddDeepHash(Database, LongName, addOns);
		crc32.Add((byte)PredefinedType.Data);
		if (PredefinedType.Data == DataEntry.Value) { crc32.Add((byte)PredefinedType.Value); }
		List<IfcId> addOnsOfThis;
		// Add-ons are looked up by this instance's id; they are null when the map is null or has
		// no entry for it, and are then folded in through DeepHashExpressSet.
		addOnsOfThis = addOns != null && addOns.TryGetValue(IfcId, out var addOnsOfThis_) ? addOnsOfThis_ : null;
		crc32.Add(Database.DeepHashExpressSet(addOnsOfThis, addOns, true));

		return crc32.Inverse;
	}

	// deep equals with addings for to be analog instances of the same part
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		// The checks run in the same order that DeepHash uses: first the class, then the four
		// references compared across the two databases, then the enum compared directly, and
		// finally the add-on lists.
		if (item == null) { return false;  }
		if (!(item is IfcDistributionSystem thisItem)) { return false;  }
		if (IfcClassId.IfcDistributionSystem != thisItem.ClassId()) { return false; }
		if (!Database.DeepEquals(Name, thisAddOns, thisItem.Database, thisItem.Name, itemAddOns)) { return false; }
		if (!Database.DeepEquals(Description, thisAddOns, thisItem.Database, thisItem.Description, itemAddOns)) { return false; }
		if (!Database.DeepEquals(ObjectType, thisAddOns, thisItem.Database, thisItem.ObjectType, itemAddOns)) { return false; }
		if (!Database.DeepEquals(LongName, thisAddOns, thisItem.Database, thisItem.LongName, itemAddOns)) { return false; }
		if (PredefinedType != thisItem.PredefinedType) { return false; }
		List<IfcId> thisAddOnsOfThis;
		thisAddOnsOfThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnsOfThis_) ? thisAddOnsOfThis_ : null;
		List<IfcId> itemAddOnsOfThis;
		// Each side's add-ons are looked up by its own id in its own map, since the two objects
		// may live in different databases with different ids.
		itemAddOnsOfThis = itemAddOns != null && itemAddOns.TryGetValue(thisItem.IfcId, out var itemAddOnsOfThis_) ? itemAddOnsOfThis_ : null;
		if (!Database.DeepEqualsExpressSet(thisAddOnsOfThis, thisAddOns, thisItem.Database, itemAddOnsOfThis, itemAddOns, true)) { return false; }

		return true;
	}
}

} // namespace
