// this file has been automatically generated

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// Holds a tiling fill-style entity whose two id collections and scale are fixed at
	/// construction, with a content hash computed from them and handed to the base. Objects are
	/// created by the public constructor, which registers them; by Spawn, which first reuses an
	/// existing object with the same content; or by the parser, which turns up to three text fields
	/// into entries. Copying to another database either remaps ids directly or deep-spawns, reusing
	/// a deep-equal target object or else creating one and forwarding add-ons. Tiles is hashed and
	/// compared through the set-named helpers, while TilingPattern uses the plain ones.
	/// </summary>
	public sealed class IfcFillAreaStyleTiles : IfcGeometricRepresentationItem, IIfcFillStyleSelect
	{
		
		///<summary>
		///IfcFillAreaStyleTiles
		///</summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> TilingPattern; // IfcFillStyleTilingPattern
		///<summary>
		///IfcFillAreaStyleTiles
		///</summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> Tiles; // IfcFillStyleTileShapeSelect
		///<summary>
		///IfcFillAreaStyleTiles
		///</summary>
		public readonly Entry<double> TilingScale; // IfcRatioMeasure

		public override IfcClassId ClassId() { return IfcClassId.IfcFillAreaStyleTiles; }

		/// <summary>
		/// Computes the content hash from the three entries and delegates, then calls
		/// AddToDatabase, so every object built through this constructor is registered in the given
		/// database.
		/// </summary>
		public IfcFillAreaStyleTiles(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> tilingPattern_1, Entry<ReadOnlyCollection<IfcId>> tiles_2, Entry<double> tilingScale_3) : this(database, id, tilingPattern_1, tiles_2, tilingScale_3, ComputeContentHash(tilingPattern_1, tiles_2, tilingScale_3)) { AddToDatabase(); }

		/// <summary>
		/// Stores the entries and hash without registering anything; Spawn and SpawnDeepCopyTo use
		/// it with a null database and IfcId.Null to build lookup probes.
		/// </summary>
		private IfcFillAreaStyleTiles(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> tilingPattern_1, Entry<ReadOnlyCollection<IfcId>> tiles_2, Entry<double> tilingScale_3, uint contentHash)
			: base(database, id, contentHash)
		{
			TilingPattern = tilingPattern_1;
			Tiles = tiles_2;
			TilingScale = tilingScale_3;
		}

		public static IfcFillAreaStyleTiles Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> tilingPattern_1, Entry<ReadOnlyCollection<IfcId>> tiles_2, Entry<double> tilingScale_3)
		{
			var hash = ComputeContentHash(tilingPattern_1, tiles_2, tilingScale_3);
			// The unregistered probe is matched by ExistingIfcId; a null result means no object
			// with this content exists yet.
			var candidates = db.ExistingIfcId(new IfcFillAreaStyleTiles(null, IfcId.Null, tilingPattern_1, tiles_2, tilingScale_3, hash));
			if (null != candidates)
				return (IfcFillAreaStyleTiles)db.GetObject(new IfcId((from x in candidates select x.Id).Min()));
			// A new id is one past the current maximum, e.g. 121 when the maximum is 120; the
			// private constructor does not register, hence the explicit AddToDatabase.
			var ret = new IfcFillAreaStyleTiles(db, new IfcId(db.MaxIfcId() + 1),  tilingPattern_1, tiles_2, tilingScale_3, hash);
			ret.AddToDatabase();
			return ret;
		}

		/// <summary>
		/// Reads data[0] to data[2] in attribute order, treating a missing index as "$". Each
		/// failed parse clears ok, logs an error and substitutes a Null entry, so an object is
		/// still built and registered and the caller gets both the flag and the object.
		/// </summary>
		public static (bool, IfcBase) TryFillAreaStyleTilesFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			var ok = true;
			// With only two strings in data, TilingScale is parsed from "$".
			var s = (0 < data.Count) ? data[0] : "$";
			Entry<ReadOnlyCollection<IfcId>> tilingPattern_1;
			if (!ImportIO.TryFromIfcString(s, out tilingPattern_1)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcFillAreaStyleTiles " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				// The fallback carries DataEntry.Null and an empty id collection, so later code
				// that checks for DataEntry.Value skips it.
				tilingPattern_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = (1 < data.Count) ? data[1] : "$";
			Entry<ReadOnlyCollection<IfcId>> tiles_2;
			if (!ImportIO.TryFromIfcString(s, out tiles_2)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcFillAreaStyleTiles " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				tiles_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = (2 < data.Count) ? data[2] : "$";
			Entry<double> tilingScale_3;
			if (!ImportIO.TryFromIfcString(s, out tilingScale_3)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcFillAreaStyleTiles " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				// The fallback scale is Null with a value of 0.0.
				tilingScale_3 = new Entry<double>(DataEntry.Null, default);
			}
			return (ok, new IfcFillAreaStyleTiles(database, id, tilingPattern_1, tiles_2, tilingScale_3));
		}

		public override string ToString()
		{
			// Writes the attributes in the same order the parser reads them, so the output can be
			// parsed back.
			return IfcId.ToIfcString() + "= IFCFILLAREASTYLETILES(" +
				ImportIO.ToIfcString(TilingPattern) + "," +
				ImportIO.ToIfcString(Tiles) + "," +
				ImportIO.ToIfcString(TilingScale) + ");";
		}

		/// <summary>
		/// Yields ids only for entries marked Value with a non-null collection, skipping null ids;
		/// pattern ids come before tile ids, duplicates are kept, and TilingScale holds no
		/// reference.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (TilingPattern.Data == DataEntry.Value && null != TilingPattern.Value)
				foreach (var i in TilingPattern.Value.Where(id => !id.IsNull))
					yield return i;
			if (Tiles.Data == DataEntry.Value && null != Tiles.Value)
				foreach (var i in Tiles.Value.Where(id => !id.IsNull))
					yield return i;
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The own id and both collections are remapped through map, while the scale is copied
			// as is; the public constructor registers the copy in other.
			var ifcId = IfcId.IfcIdCopy(map);
			var tilingPattern_1 = TilingPattern.IfcIdCopy(map);
			var tiles_2 = Tiles.IfcIdCopy(map);
			new IfcFillAreaStyleTiles(other, ifcId, tilingPattern_1, tiles_2, TilingScale);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An id already in map is not copied again, so shared or repeated references yield one
			// target object.
			if (!map.ContainsKey(IfcId))
			{
				// Referenced objects are spawned first so the hash and the probe use their target
				// ids.
				var tilingPattern_1 = TilingPattern.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tiles_2 = Tiles.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newContentHash = ComputeContentHash(tilingPattern_1, tiles_2, TilingScale);
				var ids = target.ExistingIfcId(new IfcFillAreaStyleTiles(null, IfcId.Null, tilingPattern_1, tiles_2, TilingScale, newContentHash));
				if (null != ids)
					foreach (var id in ids.OrderBy(x => x.Id))
					{
						var candidate = (IfcFillAreaStyleTiles)target.GetObject(id);
						if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
						{
							map.Add(IfcId, id);
							return;
						}
					}
				// no equivalent in target - so we create one
				var copy = new IfcFillAreaStyleTiles(target, new IfcId(target.MaxIfcId() + 1), tilingPattern_1, tiles_2, TilingScale, newContentHash);
				// The copy is registered and mapped before its add-ons are spawned onto it with
				// the copy's id as hook.
				copy.AddToDatabase();
				map.Add(IfcId, copy.IfcId);
				// Add-on ids that GetObject does not resolve are skipped.
				if (thisAddOns.TryGetValue(IfcId, out var thisAddOnIds) && null != thisAddOnIds)
					foreach (var addOn in thisAddOnIds.Select(id => Database.GetObject(id)).Where(x => null != x))
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
			}
		}

		/// <summary>
		/// Has an empty body, so this type contributes nothing when spawned as an add-on.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		public override bool SameData(IIfcBase item)
		{
			// With no guid or owner fields, data equality is the same as content equality.
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (null != item && item is IfcFillAreaStyleTiles i)
				return
					TilingPattern.ContentEquals(i.TilingPattern) &&
					Tiles.ContentEqualsExpressSet(i.Tiles) &&
					TilingScale == i.TilingScale;
			return false;
		}

		/// <summary>
		/// The hash must cover the same attributes as SameContent, since ExistingIfcId lookups rely
		/// on it; a field added to one must be added to the other.
		/// </summary>
		static uint ComputeContentHash(
			Entry<ReadOnlyCollection<IfcId>> tilingPattern_1,
			Entry<ReadOnlyCollection<IfcId>> tiles_2,
			Entry<double> tilingScale_3)
		{
			var crc32 = new Crc32();
			crc32.Add(tilingPattern_1);
			crc32.AddExpressSet(tiles_2);
			crc32.Add(tilingScale_3);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Mixes in the deep hashes of the referenced objects, then the scale, then the hash of
		/// this object's add-on set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			crc32.AddDeepHash(Database, TilingPattern, addOns);
			crc32.AddDeepHashExpressSet(Database, Tiles, addOns);
			crc32.Add(TilingScale);
			// `??` binds tighter than `?:`, so a null addOns or a missing key yields null add-on
			// ids.
			var addOnIds = addOns?.TryGetValue(IfcId, out var thisAddOnIds) ?? false ? thisAddOnIds : null;
			crc32.Add(Database.DeepHashExpressSet(addOnIds, addOns, true));
			return crc32.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (null == item)
				return false;
			if (!(item is IfcFillAreaStyleTiles i))
				return false;
			if (!Database.DeepEquals(TilingPattern, thisAddOns, i.Database, i.TilingPattern, itemAddOns))
				return false;
			if (!Database.DeepEqualsExpressSet(Tiles, thisAddOns, i.Database, i.Tiles, itemAddOns))
				return false;
			if (TilingScale != i.TilingScale)
				return false;
			// Add-on lists are looked up separately in each dictionary; either side may be null
			// when its dictionary is null or has no entry.
			var thisAddOnIds = thisAddOns?.TryGetValue(IfcId, out var a) ?? false ? a : null;
			var itemAddOnIds = itemAddOns?.TryGetValue( i.IfcId, out var b) ?? false ? b : null;
			return Database.DeepEqualsExpressSet(thisAddOnIds, thisAddOns, i.Database, itemAddOnIds, itemAddOns, true);
		}

	} // IfcFillAreaStyleTiles

} // NotIfc.Ifc4
