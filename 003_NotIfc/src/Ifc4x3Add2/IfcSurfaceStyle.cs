/*
 * Represents an IFC surface style with a Name reference, a Side enumeration and a Styles
 * collection of entity references. Spawn reuses an entity with equal content, import parses three
 * positions, and AddCopyTo copies the entity into another database. Each path computes a CRC32
 * content hash and registers the instance. Styles is treated through the ExpressSet helpers in
 * hashing, shallow comparison and deep comparison. Side is hashed as a presence byte plus, only
 * when set, its value byte.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;



namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcSurfaceStyle : IfcPresentationStyle
	{
		public readonly Entry<IfcSurfaceSide> Side;
		/// <summary>
		/// These are entity references, so they are remapped by AddCopyTo and listed by
		/// ReferencedIfcIds. Side is a plain enum and is copied and compared by value.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> Styles;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcSurfaceStyle;
		}

		/// <summary>
		/// Registers the instance through AddToDatabase once the content hash is computed.
		/// </summary>
		public IfcSurfaceStyle(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcSurfaceSide> side_2, Entry<ReadOnlyCollection<IfcId>> styles_3)
			: this(database, id, name_1, side_2, styles_3, ComputeContentHash(name_1, side_2, styles_3))
		{
			AddToDatabase();
		}

		/// <summary>
		/// This overload does not register the instance. It is used by Spawn for the lookup probe
		/// and for the new entity.
		/// </summary>
		private IfcSurfaceStyle(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcSurfaceSide> side_2, Entry<ReadOnlyCollection<IfcId>> styles_3, uint contentHash)
			: base(database, id, name_1, contentHash)
		{
			this.Side = side_2;
			this.Styles = styles_3;
		}

		public static IfcSurfaceStyle Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcSurfaceSide> side_2, Entry<ReadOnlyCollection<IfcId>> styles_3)
		{
			var contentHash = ComputeContentHash(name_1, side_2, styles_3);

			// The probe has no database and IfcId.Null. Only its content and hash matter to
			// ExistingIfcId.
			var existing = db.ExistingIfcId(new IfcSurfaceStyle(null, IfcId.Null, name_1, side_2, styles_3, contentHash));
			if (existing != null)
			{
				// When several entities match, the one with the lowest id is returned.
				return (IfcSurfaceStyle)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			}

			// The new entity takes the current maximum id plus one and is then registered
			// explicitly.
			var result = new IfcSurfaceStyle(db, new IfcId(db.MaxIfcId() + 1), name_1, side_2, styles_3, contentHash);
			result.AddToDatabase();
			return result;
		}

		/// <summary>
		/// A missing position reads as "$". A failure logs an error, clears ok and substitutes a
		/// Null entry: IfcSurfaceSide.NULL for Side and an empty id collection for Styles. The
		/// entity is still built and registered. Styles is parsed with the database passed in,
		/// unlike the other two positions.
		/// </summary>
		public static (bool, IfcBase) TrySurfaceStyleFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> Data)
		{
			string data;
			var ok = true;

			data = 0 < Data.Count ? Data[0] : "$";
			if (!ImportIO.TryFromIfcString(data, out Entry<IfcId> name_1))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcSurfaceStyle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data);
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			data = 1 < Data.Count ? Data[1] : "$";
			if (!ImportIO.TryFromIfcString(data, out Entry<IfcSurfaceSide> side_2))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcSurfaceStyle " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcSurfaceSide> from " + data);
				side_2 = new Entry<IfcSurfaceSide>(DataEntry.Null, IfcSurfaceSide.NULL);
			}

			data = 2 < Data.Count ? Data[2] : "$";
			if (!ImportIO.TrySelectFromIfcString(data, database, out Entry<ReadOnlyCollection<IfcId>> styles_3))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcSurfaceStyle " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + data);
				styles_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			return (ok, new IfcSurfaceStyle(database, id, name_1, side_2, styles_3));
		}

		public override string ToString()
		{
			return this.IfcId.ToIfcString() + "= IFCSURFACESTYLE(" +
				Name.SelectToIfcString(Database) + ","+
				Side.ToIfcString() + ","+
				Styles.SelectToIfcString(Database) + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var i in base.ReferencedIfcIds())
			{
				yield return i;
			}

			// A Styles entry that is Null or holds a null collection adds nothing, and null ids
			// inside the collection are skipped.
			if (Styles.Data == DataEntry.Value && Styles.Value != null)
			{
				foreach (var i in from id in Styles.Value where !id.IsNull select id)
				{
					yield return i;
				}
			}
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var new_Name = ImportExtensions.IfcIdCopy(Name, map);
			// Name and Styles are remapped through map, while Side is carried over unchanged.
			var new_Styles = ImportExtensions.IfcIdCopy(Styles, map);

			new IfcSurfaceStyle(other, id, new_Name, Side, new_Styles);
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		override public bool SameContent(IIfcBase item)
		{
			// Styles is compared with ContentEqualsExpressSet rather than ==, while Name and Side
			// use ==.
			if (item != null &&
				item is IfcSurfaceStyle sameData_item &&
				Name == sameData_item.Name &&
				Side == sameData_item.Side &&
				Styles.ContentEqualsExpressSet( sameData_item.Styles))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		static private uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcSurfaceSide> side_2, Entry<ReadOnlyCollection<IfcId>> styles_3)
		{
			var crc32 = new Crc32();
			ImportIO.Add(crc32, name_1);
			// The data state byte always goes in, but the value byte goes in only when the entry
			// holds a value. An entry that is not a value therefore hashes the same whatever its
			// stored value, for example the NULL placed there by a failed parse.
			crc32.Add((Byte) side_2.Data);
			if(side_2.Data == DataEntry.Value)
			{
				crc32.Add((Byte)side_2.Value);
			}
			ImportExtensions.AddExpressSet(crc32, styles_3);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Side is hashed the same way as in ComputeContentHash. Name and Styles are hashed by
		/// following their targets, and the add-on list under this id, or null, is folded in last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();

			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
			crc32.Add((Byte)Side.Data);
			if(Side.Data == DataEntry.Value)
			{
				crc32.Add((Byte)Side.Value);
			}
			ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, Styles, addOns);

			var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> thisList) ? thisList : null;

			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Name is checked deeply, Side with == and Styles through DeepEqualsExpressSet, stopping
		/// at the first mismatch. The add-on lists from both maps are compared last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}

			if (!(item is IfcSurfaceStyle i))
			{
				return false;
			}

			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns))
			{
				return false;
			}

			if (!(Side == i.Side))
			{
				return false;
			}

			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Styles, thisAddOns, i.Database, i.Styles, itemAddOns))
			{
				return false;
			}

			// A null map or a missing key gives null for that side of the final comparison.
			var listA = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisList) ? thisList : null;
			var listB = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> thatList) ? thatList : null;

			return SharedDeepComparison.DeepEqualsExpressSet(Database, listA, thisAddOns, i.Database, listB, itemAddOns, true);
		}
	}
}
