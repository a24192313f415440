/*
 * Represents a connection condition built from one name reference and three slippage values. It
 * handles creation, registration in an IfcDatabase, IFC text parsing and writing, copying into
 * another database, and comparison. A content hash over all four values is computed before the
 * base constructor runs. Spawn uses that hash to ask the database for an equal stored instance and
 * reuses it instead of adding a duplicate. SameContent and SameData compare stored entries
 * directly, while DeepHash and DeepEquals follow Name into its database and also fold in the
 * add-on set recorded for this id.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcSlippageConnectionCondition : IfcStructuralConnectionCondition
	{
		public readonly Entry<double> SlippageX;
		public readonly Entry<double> SlippageY;
		public readonly Entry<double> SlippageZ;

		public override IfcClassId ClassId() => IfcClassId.IfcSlippageConnectionCondition;

		/// <summary>
		/// Registers the instance in database at once, after chaining to the private constructor
		/// with a hash computed from the same four arguments.
		/// </summary>
		public IfcSlippageConnectionCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> slippageX_2, Entry<double> slippageY_3, Entry<double> slippageZ_4)
		: this(database, id, name_1, slippageX_2, slippageY_3, slippageZ_4, ComputeContentHash(name_1, slippageX_2, slippageY_3, slippageZ_4))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Never calls AddToDatabase, so Spawn can build an unregistered probe with a null database
		/// and IfcId.Null.
		/// </summary>
		private IfcSlippageConnectionCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> slippageX_2, Entry<double> slippageY_3, Entry<double> slippageZ_4, uint contentHash)
		: base(database, id, name_1, contentHash)
		{
			SlippageX = slippageX_2;
			SlippageY = slippageY_3;
			SlippageZ = slippageZ_4;
		}

		public static IfcSlippageConnectionCondition Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> slippageX_2, Entry<double> slippageY_3, Entry<double> slippageZ_4)
		{
			uint contentHash = ComputeContentHash(name_1, slippageX_2, slippageY_3, slippageZ_4);
			// A null result means no stored instance matches the probe's content.
			IEnumerable<IfcId> existingIfcId = db.ExistingIfcId(new IfcSlippageConnectionCondition(null, IfcId.Null, name_1, slippageX_2, slippageY_3, slippageZ_4, contentHash));
			if (existingIfcId != null)
			{
				// Of several matches the lowest id wins, e.g. matches 17 and 9 return object 9.
				return (IfcSlippageConnectionCondition)db.GetObject(new IfcId(existingIfcId.Select(x => x.Id).Min()));
			}
			// The new object takes the id after the current maximum, e.g. 42 when MaxIfcId returns
			// 41, and is registered only once fully built.
			IfcSlippageConnectionCondition ret = new IfcSlippageConnectionCondition(db, new IfcId(db.MaxIfcId() + 1), name_1, slippageX_2, slippageY_3, slippageZ_4, contentHash);
			ret.AddToDatabase();
			return ret;
		}

		/// <summary>
		/// Reads the four attributes by position, and a missing position reads as "$". An
		/// unparsable value is logged, replaced by a null entry and clears the returned flag, but
		/// the object is still built and added to database through the public constructor.
		/// </summary>
		public static (bool, IfcBase) TrySlippageConnectionConditionFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			string dataString;
			bool good = true;
			dataString = (0 < data.Count) ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> name_1))
			{
				good = false;
				Messages.Handle(Messages.Type.Error, "IfcSlippageConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<double> slippageX_2))
			{
				good = false;
				Messages.Handle(Messages.Type.Error, "IfcSlippageConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataString);
				slippageX_2 = new Entry<double>(DataEntry.Null, 0.0d);
			}
			dataString = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<double> slippageY_3))
			{
				good = false;
				Messages.Handle(Messages.Type.Error, "IfcSlippageConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataString);
				slippageY_3 = new Entry<double>(DataEntry.Null, 0.0d);
			}
			dataString = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<double> slippageZ_4))
			{
				good = false;
				Messages.Handle(Messages.Type.Error, "IfcSlippageConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataString);
				slippageZ_4 = new Entry<double>(DataEntry.Null, 0.0d);
			}
			return (good, new IfcSlippageConnectionCondition(database, id, name_1, slippageX_2, slippageY_3, slippageZ_4));
		}

		public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCSLIPPAGECONNECTIONCONDITION("
			+ ImportIO.SelectToIfcString(Name, Database) + ","
 			+ ImportIO.ToIfcString(SlippageX) + ","
 			+ ImportIO.ToIfcString(SlippageY) + ","
 			+ ImportIO.ToIfcString(SlippageZ) + ");";

		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

		/// <summary>
		/// Only the object's own id and Name are remapped through map; slippage values are carried
		/// over unchanged, and the public constructor adds the copy to other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId newIfcId = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> name_1Copy = Name.IfcIdCopy(map);
			new IfcSlippageConnectionCondition(other, newIfcId, name_1Copy, SlippageX, SlippageY, SlippageZ);
		}

		/// <summary>
		/// This type has no global id or owner history, so data equality is content equality.
		/// </summary>
		public override bool SameData(IIfcBase item) => SameContent(item);

		public override bool SameContent(IIfcBase item) => item != null
		 	&& item is IfcSlippageConnectionCondition o
		 	&& Name == o.Name
		 	&& SlippageX == o.SlippageX
		 	&& SlippageY == o.SlippageY
		 	&& SlippageZ == o.SlippageZ;

		/// <summary>
		/// The order of the Add calls defines the hash, so it must match the constructor's argument
		/// order.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> slippageX_2, Entry<double> slippageY_3, Entry<double> slippageZ_4)
		{
			Crc32 crc32 = new Crc32();
			ImportIO.Add(crc32, name_1);
			ImportIO.Add(crc32, slippageX_2);
			ImportIO.Add(crc32, slippageY_3);
			ImportIO.Add(crc32, slippageZ_4);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Hashes what Name points to in Database rather than its raw id, then the slippage values,
		/// then the deep hash of this id's add-on set if addOns has one.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 ret = new Crc32();
			ImportDeepComparison.AddDeepHash(ret, Database, Name, addOns);
			ImportIO.Add(ret, SlippageX);
			ImportIO.Add(ret, SlippageY);
			ImportIO.Add(ret, SlippageZ);
			var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var a) ? a : null;
			ret.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return ret.Inverse;
		}

		/// <summary>
		/// Checks in the same order as DeepHash and stops at the first difference; each side's
		/// add-on set is looked up by its own id in its own map.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcSlippageConnectionCondition o))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))
			{
				return false;
			}
			if (SlippageX != o.SlippageX)
			{
				return false;
			}
			if (SlippageY != o.SlippageY)
			{
				return false;
			}
			if (SlippageZ != o.SlippageZ)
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
