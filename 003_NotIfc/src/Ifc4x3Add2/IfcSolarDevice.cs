/*
 * Represents a solar device with a global id, an owner history, six name, description, type,
 * placement, representation and tag references, and a predefined type. It handles creation, IFC
 * text parsing and writing, copying into another database, and comparison. Spawn identifies the
 * device by global id and refuses a guid already in the database, rather than reusing a content
 * match. The content hash, SameContent, DeepHash and DeepEquals all leave out GlobalId and
 * OwnerHistory, and only SameData adds those two back. Deep comparison follows each reference into
 * its database and then compares the add-on sets recorded for the object's id.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcSolarDevice : IfcEnergyConversionDevice
	{
		/// <summary>
		/// An enum entry whose stored value only counts toward hashing when its Data state is
		/// Value.
		/// </summary>
		public readonly Entry<IfcSolarDeviceTypeEnum> PredefinedType;

		public override IfcClassId ClassId() => IfcClassId.IfcSolarDevice;

		/// <summary>
		/// Registers the instance in database at once; the content hash is computed from name_3
		/// onward, without globalId_1 and ownerHistory_2.
		/// </summary>
		public IfcSolarDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSolarDeviceTypeEnum> predefinedType_9)
		: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}

		private IfcSolarDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSolarDeviceTypeEnum> predefinedType_9, uint contentHash)
		: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}

		public static IfcSolarDevice Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSolarDeviceTypeEnum> predefinedType_9)
		{
			// A guid the database already knows aborts with an exception, and no lookup by content
			// is made.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new System.Exception("IfcSolarDevice.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// The new id is one past the current maximum, e.g. 42 when MaxIfcId returns 41, and
			// the public constructor registers the object.
			return new IfcSolarDevice(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// Reads attributes from data[1] through data[8], leaving data[0] unread because the global
		/// id arrives separately as globalId_1. A missing position reads as "$", e.g. with five
		/// strings indexes 5 to 8 all read "$". Each failure is logged, replaced by a null entry
		/// and clears the flag, yet the object is still created and registered.
		/// </summary>
		public static (bool, IfcBase) TrySolarDeviceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string dataString;
			bool good = true;
			dataString = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> ownerHistory_2))
			{
				good = false;
				Messages.Handle(Messages.Type.Error, "IfcSolarDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> name_3))
			{
				good = false;
				Messages.Handle(Messages.Type.Error, "IfcSolarDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> description_4))
			{
				good = false;
				Messages.Handle(Messages.Type.Error, "IfcSolarDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> objectType_5))
			{
				good = false;
				Messages.Handle(Messages.Type.Error, "IfcSolarDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> objectPlacement_6))
			{
				good = false;
				Messages.Handle(Messages.Type.Error, "IfcSolarDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> representation_7))
			{
				good = false;
				Messages.Handle(Messages.Type.Error, "IfcSolarDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> tag_8))
			{
				good = false;
				Messages.Handle(Messages.Type.Error, "IfcSolarDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (8 < data.Count) ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcSolarDeviceTypeEnum> predefinedType_9))
			{
				good = false;
				Messages.Handle(Messages.Type.Error, "IfcSolarDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcSolarDeviceTypeEnum> from " + dataString);
				// A failed enum parse falls back to a null entry holding the NULL member.
				predefinedType_9 = new Entry<IfcSolarDeviceTypeEnum>(DataEntry.Null, IfcSolarDeviceTypeEnum.NULL);
			}
			return (good, new IfcSolarDevice(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		/// <summary>
		/// Emits attributes in IFC order; Name, Description, ObjectType and Tag go through
		/// SelectToIfcString with the database, the rest through ToIfcString.
		/// </summary>
		public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCSOLARDEVICE("
			+ global::ImportIO.ToIfcString(GlobalId) + ","
 			+ ImportIO.ToIfcString(OwnerHistory) + ","
 			+ ImportIO.SelectToIfcString(Name, Database) + ","
 			+ ImportIO.SelectToIfcString(Description, Database) + ","
 			+ ImportIO.SelectToIfcString(ObjectType, Database) + ","
 			+ ImportIO.ToIfcString(ObjectPlacement) + ","
 			+ ImportIO.ToIfcString(Representation) + ","
 			+ ImportIO.SelectToIfcString(Tag, Database) + ","
 			+ ImportIO.ToIfcString(PredefinedType) + ");";

		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

		/// <summary>
		/// Every reference is remapped through map, while GlobalId and PredefinedType are carried
		/// over unchanged, so the copy keeps the same guid in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId newIfcId = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> ownerHistoryCopy = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3Copy = Name.IfcIdCopy(map);
			Entry<IfcId> description_4Copy = Description.IfcIdCopy(map);
			Entry<IfcId> objectType_5Copy = ObjectType.IfcIdCopy(map);
			Entry<IfcId> objectPlacement_6Copy = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> representation_7Copy = Representation.IfcIdCopy(map);
			Entry<IfcId> tag_8Copy = Tag.IfcIdCopy(map);
			new IfcSolarDevice(other, newIfcId, GlobalId, ownerHistoryCopy, name_3Copy, description_4Copy, objectType_5Copy, objectPlacement_6Copy, representation_7Copy, tag_8Copy, PredefinedType);
		}

		/// <summary>
		/// Data equality is content equality plus matching GlobalId and OwnerHistory.
		/// </summary>
		public override bool SameData(IIfcBase item) => item != null
		 	&& item is IfcSolarDevice o
			&& GlobalId == o.GlobalId
			&& OwnerHistory == o.OwnerHistory
		 	&& SameContent(o);

		public override bool SameContent(IIfcBase item) => item != null
		 	&& item is IfcSolarDevice o
		 	&& Name == o.Name
		 	&& Description == o.Description
		 	&& ObjectType == o.ObjectType
		 	&& ObjectPlacement == o.ObjectPlacement
		 	&& Representation == o.Representation
		 	&& Tag == o.Tag
		 	&& PredefinedType == o.PredefinedType;

		/// <summary>
		/// Hashes the seven content attributes in constructor order, so two devices that differ
		/// only in GlobalId or OwnerHistory share a content hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSolarDeviceTypeEnum> predefinedType_9)
		{
			Crc32 crc32 = new Crc32();
			ImportIO.Add(crc32, name_3);
			ImportIO.Add(crc32, description_4);
			ImportIO.Add(crc32, objectType_5);
			ImportIO.Add(crc32, objectPlacement_6);
			ImportIO.Add(crc32, representation_7);
			ImportIO.Add(crc32, tag_8);
			// The entry's Data state is hashed as one byte. The enum value, narrowed to a byte, is
			// added only when the state is Value, so a null entry hashes the same whatever
			// placeholder value it holds.
			crc32.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value)
			{
				crc32.Add((byte)predefinedType_9.Value);
			}
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Follows the six references into Database rather than hashing their raw ids.
		/// PredefinedType is hashed the same way as in ComputeContentHash. Last comes the deep hash
		/// of this id's add-on set, taken from addOns when present.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 ret = new Crc32();
			ImportDeepComparison.AddDeepHash(ret, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(ret, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(ret, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(ret, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(ret, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(ret, Database, Tag, addOns);
			ret.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				ret.Add((byte)PredefinedType.Value);
			}
			var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var a) ? a : null;
			ret.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return ret.Inverse;
		}

		/// <summary>
		/// Compares in the same order as DeepHash and stops at the first difference. References are
		/// compared deeply across the two databases and PredefinedType directly. Each side's add-on
		/// set is then looked up by its own id in its own map.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcSolarDevice o))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, o.Database, o.Representation, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, o.Database, o.Tag, itemAddOns))
			{
				return false;
			}
			if (PredefinedType != o.PredefinedType)
			{
				return false;
			}
			var ourAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var a) ? a : null;
			var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var a2) ? a2 : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, ourAddOns, thisAddOns, o.Database, itemAddOn, itemAddOns, true))
			{
				return false;
			}
			return true;
		}
	}
}
