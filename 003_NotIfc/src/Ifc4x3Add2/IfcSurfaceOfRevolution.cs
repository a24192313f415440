/*
 * Represents an IFC surface-of-revolution entity with three reference attributes: a swept curve, a
 * position and an axis position. Instances come from Spawn, which reuses an entity with equal
 * content, from TrySurfaceOfRevolutionFromIfcString during import, or from AddCopyTo when copying
 * between databases. Every path computes a CRC32 content hash of the three entries and registers
 * the instance in its database. SameContent compares the raw entries. DeepHash and DeepEquals
 * instead follow the references and the add-on lists keyed by entity id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;



namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcSurfaceOfRevolution : IfcSweptSurface
	{
		/// <summary>
		/// This is the only reference the class adds to the base's two. ReferencedIfcIds,
		/// AddCopyTo, both hashes and both comparisons each handle it after SweptCurve and
		/// Position.
		/// </summary>
		public readonly Entry<IfcId> AxisPosition;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcSurfaceOfRevolution;
		}

		/// <summary>
		/// Constructing through this overload registers the instance via AddToDatabase. Import and
		/// AddCopyTo rely on that side effect, not on keeping the returned object.
		/// </summary>
		public IfcSurfaceOfRevolution(IfcDatabase database, IfcId id, Entry<IfcId> sweptCurve_1, Entry<IfcId> position_2, Entry<IfcId> axisPosition_3)
			: this(database, id, sweptCurve_1, position_2, axisPosition_3, ComputeContentHash(sweptCurve_1, position_2, axisPosition_3))
		{
			AddToDatabase();
		}

		/// <summary>
		/// This overload takes a precomputed hash and does not call AddToDatabase itself. Spawn
		/// uses it both for an unregistered lookup probe and for a new instance it registers
		/// explicitly.
		/// </summary>
		private IfcSurfaceOfRevolution(IfcDatabase database, IfcId id, Entry<IfcId> sweptCurve_1, Entry<IfcId> position_2, Entry<IfcId> axisPosition_3, uint contentHash)
			: base(database, id, sweptCurve_1, position_2, contentHash)
		{
			this.AxisPosition = axisPosition_3;
		}

		public static IfcSurfaceOfRevolution Spawn(IfcDatabase db, Entry<IfcId> sweptCurve_1, Entry<IfcId> position_2, Entry<IfcId> axisPosition_3)
		{
			var contentHash = ComputeContentHash(sweptCurve_1, position_2, axisPosition_3);

			// The probe has a null database and IfcId.Null. It carries only the content and the
			// hash so that ExistingIfcId can look for a match.
			var existing = db.ExistingIfcId(new IfcSurfaceOfRevolution(null, IfcId.Null, sweptCurve_1, position_2, axisPosition_3, contentHash));
			if (existing != null)
			{
				// When several entities match, the lowest id is chosen, so repeated Spawn calls
				// with the same content resolve to the same id.
				return (IfcSurfaceOfRevolution)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			}

			// If the highest id in use is 57, the new entity gets 58.
			var result = new IfcSurfaceOfRevolution(db, new IfcId(db.MaxIfcId() + 1), sweptCurve_1, position_2, axisPosition_3, contentHash);
			result.AddToDatabase();
			return result;
		}

		/// <summary>
		/// Each of the three positions is parsed in order, and a missing position is read as "$". A
		/// failure logs an error, clears ok and substitutes a Null entry, so the entity is still
		/// built and registered and the caller learns of the problem only through the returned
		/// flag. Items past the third are ignored.
		/// </summary>
		public static (bool, IfcBase) TrySurfaceOfRevolutionFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> Data)
		{
			string data;
			var ok = true;

			data = 0 < Data.Count ? Data[0] : "$";
			if (!ImportIO.TryFromIfcString(data, out Entry<IfcId> sweptCurve_1))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcSurfaceOfRevolution " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data);
				sweptCurve_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			data = 1 < Data.Count ? Data[1] : "$";
			if (!ImportIO.TryFromIfcString(data, out Entry<IfcId> position_2))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcSurfaceOfRevolution " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data);
				position_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			data = 2 < Data.Count ? Data[2] : "$";
			if (!ImportIO.TryFromIfcString(data, out Entry<IfcId> axisPosition_3))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcSurfaceOfRevolution " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data);
				axisPosition_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			return (ok, new IfcSurfaceOfRevolution(database, id, sweptCurve_1, position_2, axisPosition_3));
		}

		public override string ToString()
		{
			// Writes the id, "= IFCSURFACEOFREVOLUTION(", then the three attributes in declaration
			// order separated by commas, and closes with ");".
			return this.IfcId.ToIfcString() + "= IFCSURFACEOFREVOLUTION(" +
				SweptCurve.ToIfcString() + "," +
				Position.ToIfcString() + "," +
				AxisPosition.ToIfcString() + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var i in base.ReferencedIfcIds())
			{
				yield return i;
			}

			// Only an entry that holds a value and a non-null id is reported. A Null entry or a
			// null id adds nothing.
			if (AxisPosition.Data == DataEntry.Value)
			{
				var axisPosition_3 = AxisPosition.Value;
				if (!axisPosition_3.IsNull) { yield return AxisPosition.Value; }
			}
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Each reference is translated through map, so the referenced entities must already
			// have entries in map before this is called.
			var id = IfcId.IfcIdCopy(map);
			var new_SweptCurve_1 = ImportExtensions.IfcIdCopy(SweptCurve, map);
			var new_Position_2 = ImportExtensions.IfcIdCopy(Position, map);
			var new_AxisPosition_3 = ImportExtensions.IfcIdCopy(AxisPosition, map);

			// The result is discarded because the public constructor has already added the copy to
			// other.
			new IfcSurfaceOfRevolution(other, id, new_SweptCurve_1, new_Position_2, new_AxisPosition_3);
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		override public bool SameContent(IIfcBase item)
		{
			// Compares the three entries with ==, without following the referenced entities. Two
			// entities that point at different but identical curves therefore compare unequal
			// here.
			if (item != null &&
				item is IfcSurfaceOfRevolution sameData_item &&
				SweptCurve == sameData_item.SweptCurve &&
				Position == sameData_item.Position &&
				AxisPosition == sameData_item.AxisPosition)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// CRC32 depends on order, so the entries are added in attribute order. The same hash feeds
		/// both Spawn's lookup and the constructors.
		/// </summary>
		static private uint ComputeContentHash(Entry<IfcId> sweptCurve_1, Entry<IfcId> position_2, Entry<IfcId> axisPosition_3)
		{
			var crc32 = new Crc32();
			ImportIO.Add(crc32, sweptCurve_1);
			ImportIO.Add(crc32, position_2);
			ImportIO.Add(crc32, axisPosition_3);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Each reference contributes the deep hash of the entity it points to. The add-on list
		/// stored under this entity's id is then mixed in, and the list is null when addOns is null
		/// or has no entry for this id.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();

			ImportDeepComparison.AddDeepHash(crc32, Database, SweptCurve, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Position, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, AxisPosition, addOns);

			var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> thisList) ? thisList : null;

			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Checks run in the same order as DeepHash and stop at the first difference. Each side
		/// resolves its references in its own Database with its own add-on map.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}

			if (!(item is IfcSurfaceOfRevolution i))
			{
				return false;
			}

			if (!ImportDeepComparison.DeepEquals(Database, SweptCurve, thisAddOns, i.Database, i.SweptCurve, itemAddOns))
			{
				return false;
			}

			if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, i.Database, i.Position, itemAddOns))
			{
				return false;
			}

			if (!ImportDeepComparison.DeepEquals(Database, AxisPosition, thisAddOns, i.Database, i.AxisPosition, itemAddOns))
			{
				return false;
			}

			// A missing add-on map or a missing key gives null for that side, and the two lists
			// are then compared through DeepEqualsExpressSet.
			var listA = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisList) ? thisList : null;
			var listB = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> thatList) ? thatList : null;

			return SharedDeepComparison.DeepEqualsExpressSet(Database, listA, thisAddOns, i.Database, listB, itemAddOns, true);
		}
	}
}
