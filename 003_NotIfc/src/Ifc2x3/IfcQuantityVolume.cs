/*
 * Models a volume quantity record made of a name, description and unit reference plus a volume
 * value, and moves it between STEP text, an IfcDatabase and other databases. Parsing builds the
 * instance straight from attribute strings, while Spawn first looks for an equal record by content
 * hash and reuses it. The content hash, SameContent and ToString all cover the same four
 * attributes in the same order. DeepHash and DeepEquals go further by following the referenced
 * entities and folding in add-on entities recorded for this id.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static Obtevia.Messages;
namespace NotIfc.Ifc2x3
{
	public sealed class IfcQuantityVolume : IfcPhysicalSimpleQuantity
	{
		public readonly Entry<double> VolumeValue;
		public override IfcClassId ClassId() => IfcClassId.IfcQuantityVolume;
		/// <summary>
		/// Computes the content hash and registers the instance at once; call Spawn instead when an
		/// equal stored record should be reused.
		/// </summary>
		public IfcQuantityVolume(IfcDatabase database, IfcId id,
			Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> volumeValue_4)
			: this(database, id,
				name_1, description_2, unit_3, volumeValue_4, ComputeContentHash(
					name_1, description_2, unit_3, volumeValue_4))
		{ AddToDatabase(); }
		/// <summary>
		/// Stores the given hash without registering, which lets Spawn build a lookup probe with a
		/// null database.
		/// </summary>
		IfcQuantityVolume(IfcDatabase database, IfcId id,
			Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> volumeValue_4, uint contentHash)
			: base(database, id,
				name_1, description_2, unit_3, contentHash)
		{
			VolumeValue = volumeValue_4;
		}
		public static IfcQuantityVolume Spawn(IfcDatabase db,
			Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> volumeValue_4)
		{
			uint contentHash = ComputeContentHash(name_1, description_2, unit_3, volumeValue_4);
			IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcQuantityVolume(null, IfcId.Null, name_1, description_2, unit_3, volumeValue_4, contentHash)); 
			// When matches exist, the lowest numeric id wins, e.g. matches 12 and 7 return object
			// 7.
			if (existingIds != null)
				return (IfcQuantityVolume)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
			// A new record takes one past the current maximum, e.g. 41 when the highest id is 40.
			var s = new IfcQuantityVolume(db, new IfcId(db.MaxIfcId() + 1),
				name_1, description_2, unit_3, volumeValue_4, contentHash);
			s.AddToDatabase();
			return s;
		}
		/// <summary>
		/// The guid argument is ignored. A failed attribute is logged and replaced by a Null entry
		/// while parsing carries on, so each bad attribute gets its own message and the instance is
		/// still created and registered, with ok set to false.
		/// </summary>
		public static (bool, IfcBase) TryQuantityVolumeFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data)
		{
			string attribute;
			bool ok = true;
			// Positions past the end of data are read as "$", the STEP unset marker, so a short
			// list does not throw.
			attribute = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(attribute, out Entry<IfcId> name_1))
			{
				ok = false;
				Handle(Type.Error, "IfcQuantityVolume " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attribute);
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			attribute = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(attribute, out Entry<IfcId> description_2))
			{
				ok = false;
				Handle(Type.Error, "IfcQuantityVolume " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attribute);
				description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			attribute = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(attribute, out Entry<IfcId> unit_3))
			{
				ok = false;
				Handle(Type.Error, "IfcQuantityVolume " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attribute);
				unit_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			attribute = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(attribute, out Entry<double> volumeValue_4))
			{
				ok = false;
				Handle(Type.Error, "IfcQuantityVolume " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + attribute);
				volumeValue_4 = new Entry<double>(DataEntry.Null, 0.0);
			}
			return (ok, new IfcQuantityVolume(database, id,
				name_1, description_2, unit_3, volumeValue_4));
		}
		public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCQUANTITYVOLUME(" +
			ImportIO.SelectToIfcString(Name, Database) + "," +
			ImportIO.SelectToIfcString(Description, Database) + "," +
			ImportIO.ToIfcString(Unit) + "," +
			ImportIO.ToIfcString(VolumeValue) + ");";
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
		/// <summary>
		/// Translates its own id and the three reference entries through map, copies the volume
		/// unchanged, and relies on the public constructor to register the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId idNew = IfcId.IfcIdCopy(map);
			Entry<IfcId> name_1New = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> description_2New = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> unit_3New = ImportExtensions.IfcIdCopy(Unit, map);
			new IfcQuantityVolume(other, idNew,
				name_1New, description_2New, unit_3New, VolumeValue);
		}
		public override bool SameData(IIfcBase item) => SameContent(item);
		/// <summary>
		/// Shallow check: same concrete type and equal entries; referenced entities are compared by
		/// entry, not followed.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
				return false;
			if (item is IfcQuantityVolume i_item &&
				Name == i_item.Name && Description == i_item.Description && Unit == i_item.Unit)
				return VolumeValue == i_item.VolumeValue;
			return false;
		}
		/// <summary>
		/// Spawn's probe and the public constructor both hash through this, so their hashes stay
		/// comparable.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> volumeValue_4)
		{
			var crc32 = new Crc32();
			ImportIO.Add(crc32, name_1);
			ImportIO.Add(crc32, description_2);
			ImportIO.Add(crc32, unit_3);
			ImportIO.Add(crc32, volumeValue_4);
			return crc32.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// The three references are hashed through their targets in Database, then the value, then
		/// the add-on set for this id, which is null when addOns is null or has no entry for it.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Unit, addOns);
			ImportIO.Add(crc32, VolumeValue);
			List<IfcId> thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> value) ? value : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return crc32.Inverse;
		}
		/// <summary>
		/// Stops at the first difference: type, each reference compared deeply across both
		/// databases, the value, and last the add-on sets looked up under each side's own id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcQuantityVolume s_item))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, s_item.Database, s_item.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, s_item.Database, s_item.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Unit, thisAddOns, s_item.Database, s_item.Unit, itemAddOns))
				return false;
			if (VolumeValue != s_item.VolumeValue)
				return false;
			List<IfcId> thisAddOns2 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> value) ? value : null;
			List<IfcId> itemAddOns2 = itemAddOns != null && itemAddOns.TryGetValue(s_item.IfcId, out List<IfcId> value2) ? value2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns2, thisAddOns, s_item.Database, itemAddOns2, itemAddOns, true);
		}
	}
}
