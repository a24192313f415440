/*
 * Models a structural connection failure condition: a name reference handled by the base class
 * plus six numeric entries, tension and compression in X, Y and Z. Instances come from three
 * places. The public constructor hashes and registers at once. Spawn returns the lowest-id object
 * the database already reports for the same content. The parser reads seven positional parameter
 * strings. Only the name is a reference, so copying between databases remaps or spawns that single
 * id and carries the six numbers over unchanged. ComputeContentHash, SameContent, DeepHash and
 * DeepEquals all take the fields in the same order: name, tension X, Y, Z, then compression X, Y,
 * Z.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// Entity IfcFailureConnectionCondition
	/// </summary>
	public sealed class IfcFailureConnectionCondition : IfcStructuralConnectionCondition
	{
		/// <summary>
		/// Order #0:
		/// </summary>
		public readonly Entry<double> TensionFailureX;
		
		/// <summary>
		/// Order #1:
		/// </summary>
		public readonly Entry<double> TensionFailureY;
		
		/// <summary>
		/// Order #2:
		/// </summary>
		public readonly Entry<double> TensionFailureZ;
		
		/// <summary>
		/// Order #3:
		/// </summary>
		public readonly Entry<double> CompressionFailureX;
		
		/// <summary>
		/// Order #4:
		/// </summary>
		public readonly Entry<double> CompressionFailureY;
		
		/// <summary>
		/// Order #5:
		/// </summary>
		public readonly Entry<double> CompressionFailureZ;
		
		public override IfcClassId ClassId() => IfcClassId.IfcFailureConnectionCondition;
		
		/// <summary>
		/// The hash covers all seven arguments and is computed before chaining, so it matches what
		/// Spawn and SpawnDeepCopyTo compute for equal values; the object is then registered.
		/// </summary>
		public IfcFailureConnectionCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> tensionFailureX_2, Entry<double> tensionFailureY_3, Entry<double> tensionFailureZ_4, Entry<double> compressionFailureX_5, Entry<double> compressionFailureY_6, Entry<double> compressionFailureZ_7) : this(database, id, name_1, tensionFailureX_2, tensionFailureY_3, tensionFailureZ_4, compressionFailureX_5, compressionFailureY_6, compressionFailureZ_7, ComputeContentHash(name_1, tensionFailureX_2, tensionFailureY_3, tensionFailureZ_4, compressionFailureX_5, compressionFailureY_6, compressionFailureZ_7))
		{
			// This piece of code is copied to every constructor
			AddToDatabase();
		}
		
		/// <summary>
		/// Passes the name and hash to the base and stores the six numbers, but does not register,
		/// which lets it build detached probes and objects whose id is assigned before
		/// registration.
		/// </summary>
		private IfcFailureConnectionCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> tensionFailureX_2, Entry<double> tensionFailureY_3, Entry<double> tensionFailureZ_4, Entry<double> compressionFailureX_5, Entry<double> compressionFailureY_6, Entry<double> compressionFailureZ_7, uint contentHash) : base(database, id, name_1, contentHash)
		{
			TensionFailureX = tensionFailureX_2;
			TensionFailureY = tensionFailureY_3;
			TensionFailureZ = tensionFailureZ_4;
			CompressionFailureX = compressionFailureX_5;
			CompressionFailureY = compressionFailureY_6;
			CompressionFailureZ = compressionFailureZ_7;
		}
		
		public static IfcFailureConnectionCondition Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> tensionFailureX_2, Entry<double> tensionFailureY_3, Entry<double> tensionFailureZ_4, Entry<double> compressionFailureX_5, Entry<double> compressionFailureY_6, Entry<double> compressionFailureZ_7)
		{
			var hash = ComputeContentHash(name_1, tensionFailureX_2, tensionFailureY_3, tensionFailureZ_4, compressionFailureX_5, compressionFailureY_6, compressionFailureZ_7);
			// A probe with a null database and null id lets ExistingIfcId search by content
			// without adding anything.
			var os = db.ExistingIfcId(new IfcFailureConnectionCondition(null, IfcId.Null, name_1, tensionFailureX_2, tensionFailureY_3, tensionFailureZ_4, compressionFailureX_5, compressionFailureY_6, compressionFailureZ_7, hash));
			// Among several matches the smallest id is returned, so equal arguments always yield
			// the same existing object.
			if (os != null)
				return (IfcFailureConnectionCondition)db.GetObject(new IfcId(os.Select(x => x.Id).Min()));
			// This piece of code is copied to every spawn function
			var x0 = new IfcFailureConnectionCondition(db, new IfcId(db.MaxIfcId() + 1), name_1, tensionFailureX_2, tensionFailureY_3, tensionFailureZ_4, compressionFailureX_5, compressionFailureY_6, compressionFailureZ_7, hash);
			// The new object took id MaxIfcId()+1 and is registered here because the private
			// constructor did not do it.
			x0.AddToDatabase();
			return x0;
		}
		
		/// <summary>
		/// Position 0 is the name, 1 to 3 the tension values and 4 to 6 the compression values;
		/// positions past the end read as "$", so a list of three strings leaves positions 3 to 6
		/// as "$". Each failure logs an error naming this entity and its id, clears the success
		/// flag and falls back to a Null entry.
		/// </summary>
		public static (bool, IfcBase) TryFailureConnectionConditionFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			var success = true;
			var param = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> name_1))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFailureConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param);
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			param = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<double> tensionFailureX_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFailureConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + param);
				// Numeric fallbacks pair DataEntry.Null with 0, so the value is defined even
				// though it is marked absent.
				tensionFailureX_2 = new Entry<double>(DataEntry.Null, 0);
			}
			param = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<double> tensionFailureY_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFailureConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + param);
				tensionFailureY_3 = new Entry<double>(DataEntry.Null, 0);
			}
			param = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<double> tensionFailureZ_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFailureConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + param);
				tensionFailureZ_4 = new Entry<double>(DataEntry.Null, 0);
			}
			param = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<double> compressionFailureX_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFailureConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + param);
				compressionFailureX_5 = new Entry<double>(DataEntry.Null, 0);
			}
			param = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<double> compressionFailureY_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFailureConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + param);
				compressionFailureY_6 = new Entry<double>(DataEntry.Null, 0);
			}
			param = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<double> compressionFailureZ_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFailureConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + param);
				compressionFailureZ_7 = new Entry<double>(DataEntry.Null, 0);
			}
			// The object is constructed and registered even when success is false; the flag only
			// informs the caller.
			return (success, new IfcFailureConnectionCondition(database, id, name_1, tensionFailureX_2, tensionFailureY_3, tensionFailureZ_4, compressionFailureX_5, compressionFailureY_6, compressionFailureZ_7));
		}
		
		/// <summary>
		/// The name goes through SelectToIfcString with the database, unlike the six numbers, and
		/// all seven appear in declaration order.
		/// </summary>
		public override string ToString() =>
			ImportIO.ToIfcString(IfcId) + "= IFCFAILURECONNECTIONCONDITION(" + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.ToIfcString(TensionFailureX) + "," + ImportIO.ToIfcString(TensionFailureY) + "," + ImportIO.ToIfcString(TensionFailureZ) + "," + ImportIO.ToIfcString(CompressionFailureX) + "," + ImportIO.ToIfcString(CompressionFailureY) + "," + ImportIO.ToIfcString(CompressionFailureZ) + ");";
		
		/// <summary>
		/// The six numbers hold no ids, so only the base references are reported.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var x in base.ReferencedIfcIds())
				yield return x;
		}
		
		/// <summary>
		/// Only the object's own id and the name are remapped through map, the numbers are reused
		/// as they are, and the public constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var ifcId = IfcId.IfcIdCopy(map);
			var name_1 = Name.IfcIdCopy(map);
			var c0 = new IfcFailureConnectionCondition(other, ifcId, name_1, TensionFailureX, TensionFailureY, TensionFailureZ, CompressionFailureX, CompressionFailureY, CompressionFailureZ);
		}
		
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An existing map entry means this object was already copied, so nothing is added
			// twice.
			if (map.ContainsKey(IfcId))
				return;
			// The name is spawned into the target first; its target id is needed for the hash and
			// the lookup.
			var name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// The hash uses the target-side name id so it is comparable with objects already in
			// target.
			var hash0 = ComputeContentHash(name_1, TensionFailureX, TensionFailureY, TensionFailureZ, CompressionFailureX, CompressionFailureY, CompressionFailureZ);
			var os = target.ExistingIfcId(new IfcFailureConnectionCondition(null, IfcId.Null, name_1, TensionFailureX, TensionFailureY, TensionFailureZ, CompressionFailureX, CompressionFailureY, CompressionFailureZ, hash0));
			// Candidates are checked in ascending id order, and the first deep-equal one is
			// recorded in map and reused.
			if (os != null)
				foreach (var x in os.OrderBy(x => x.Id))
				{
					var y = (IfcFailureConnectionCondition)target.GetObject(x);
					if (DeepEquals(thisAddOns, y, targetAddOns, false))
					{
						map.Add(IfcId, x);
						return;
					}
				}
			// No match was found, so a new object gets the target's maximum id plus one and is
			// registered.
			var x0 = new IfcFailureConnectionCondition(target, new IfcId(target.MaxIfcId() + 1), name_1, TensionFailureX, TensionFailureY, TensionFailureZ, CompressionFailureX, CompressionFailureY, CompressionFailureZ, hash0);
			x0.AddToDatabase();
			map.Add(IfcId, x0.IfcId);
			// Add-ons recorded for this object are spawned only on this creation path, each hooked
			// to the new id; ids that resolve to no object are skipped.
			if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns)) // hookId = x0.IfcId
				if (addOns != null)
					foreach (var x in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
						x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, x0.IfcId);
		}
		
		/// <summary>
		/// This function is never called, because every referenced entity is an addOn
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		
		public override bool SameData(IIfcBase item) => SameContent(item);
		
		/// <summary>
		/// All seven entries must compare equal with ==, and any item of another type gives false.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcFailureConnectionCondition e)
				return
					Name == e.Name &&
					TensionFailureX == e.TensionFailureX &&
					TensionFailureY == e.TensionFailureY &&
					TensionFailureZ == e.TensionFailureZ &&
					CompressionFailureX == e.CompressionFailureX &&
					CompressionFailureY == e.CompressionFailureY &&
					CompressionFailureZ == e.CompressionFailureZ;
			return false;
		}
		
		/// <summary>
		/// The order of the Add calls determines the value, so the constructors, Spawn and
		/// SpawnDeepCopyTo agree only because they all call this one method.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> tensionFailureX_2, Entry<double> tensionFailureY_3, Entry<double> tensionFailureZ_4, Entry<double> compressionFailureX_5, Entry<double> compressionFailureY_6, Entry<double> compressionFailureZ_7)
		{
			var c = new Crc32();
			c.Add(name_1);
			c.Add(tensionFailureX_2);
			c.Add(tensionFailureY_3);
			c.Add(tensionFailureZ_4);
			c.Add(compressionFailureX_5);
			c.Add(compressionFailureY_6);
			c.Add(compressionFailureZ_7);
			return c.Inverse;
		}
		
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		
		/// <summary>
		/// The name contributes its deep hash through the database, while the numbers are added
		/// directly. The add-on list stored under this id is folded in last, as null when addOns is
		/// null or has no entry.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var c = new Crc32();
			c.AddDeepHash(Database, Name, addOns);
			c.Add(TensionFailureX);
			c.Add(TensionFailureY);
			c.Add(TensionFailureZ);
			c.Add(CompressionFailureX);
			c.Add(CompressionFailureY);
			c.Add(CompressionFailureZ);
			var y = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> x) ? x : null;
			c.Add(Database.DeepHashExpressSet(y, addOns, true));
			return c.Inverse;
		}
		
		/// <summary>
		/// Returns false at the first difference: type, then the deep comparison of the names
		/// across both databases, then each number in order. Last, it compares the add-on lists,
		/// each taken from its own dictionary under its own object's id, using null when the
		/// dictionary or entry is absent.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcFailureConnectionCondition e))
				return false;
			if (!Database.DeepEquals(Name, thisAddOns, e.Database, e.Name, itemAddOns))
				return false;
			if (TensionFailureX != e.TensionFailureX)
				return false;
			if (TensionFailureY != e.TensionFailureY)
				return false;
			if (TensionFailureZ != e.TensionFailureZ)
				return false;
			if (CompressionFailureX != e.CompressionFailureX)
				return false;
			if (CompressionFailureY != e.CompressionFailureY)
				return false;
			if (CompressionFailureZ != e.CompressionFailureZ)
				return false;
			var x = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> y) ? y : null;
			var z = itemAddOns != null && itemAddOns.TryGetValue(e.IfcId, out List<IfcId> w) ? w : null;
			return Database.DeepEqualsExpressSet(x, thisAddOns, e.Database, z, itemAddOns, true);
		}
	}
}
