/*
 * Models a grid placement as an immutable pair of entity references, PlacementLocation and
 * PlacementRefDirection, following the same pattern as IfcGridAxis. It can be parsed from STEP
 * attribute strings, spawned with reuse of an entity with equal content, copied into another
 * database with remapped ids, and compared shallowly or deeply. The public constructor computes
 * the content hash and registers the entity, while the private one only stores fields so Spawn can
 * probe for duplicates. DeepHash and DeepEquals follow both references and the add-on sets kept
 * per id.
 */
namespace NotIfc.Ifc2x3
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using Obtevia;
	using static NotIfc.ImportExtensions;
	using static global::ImportIO;
	using static SharedExtensions;

	[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "By design to be consistent with IFC")]
	public sealed class IfcGridPlacement : IfcObjectPlacement
	{
		public readonly Entry<IfcId> PlacementLocation;
		public readonly Entry<IfcId> PlacementRefDirection;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcGridPlacement;
		}

		/// <summary>
		/// Registers immediately, so TryGridPlacementFromIfcString and AddCopyTo add their results
		/// to the database through this call.
		/// </summary>
		public IfcGridPlacement(IfcDatabase database, IfcId id, Entry<IfcId> placementLocation_1, Entry<IfcId> placementRefDirection_2) : this(database, id, placementLocation_1, placementRefDirection_2, ComputeContentHash(placementLocation_1, placementRefDirection_2))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Skips registration; Spawn passes a null database here for its duplicate probe.
		/// </summary>
		private IfcGridPlacement(IfcDatabase database, IfcId id, Entry<IfcId> placementLocation_1, Entry<IfcId> placementRefDirection_2, uint contentHash) : base(database, id, contentHash)
		{
			PlacementLocation = placementLocation_1;
			PlacementRefDirection = placementRefDirection_2;
		}

		/// <returns>
		///  IfcGridPlacement
		/// </returns>
		public static IfcGridPlacement Spawn(IfcDatabase db, Entry<IfcId> placementLocation_1, Entry<IfcId> placementRefDirection_2)
		{
			uint contentHash = ComputeContentHash(placementLocation_1, placementRefDirection_2);
			// The probe carries the hash of both references, and a non-null answer means an equal
			// entity already exists, so no new id is used.
			IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcGridPlacement(null, IfcId.Null, placementLocation_1, placementRefDirection_2, contentHash));
			if (existing != null)
			{
				// When there are several matches, the smallest id is returned.
				return (IfcGridPlacement)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			}

			// The new id is one above the current maximum (99 gives 100), and registration follows
			// once the id is set.
			IfcGridPlacement ret = new IfcGridPlacement(db, new IfcId(db.MaxIfcId() + 1), placementLocation_1, placementRefDirection_2, contentHash);

			ret.AddToDatabase();

			return ret;
		}

		/// <param name="database">
		/// Destination IfcDatabase
		/// </param>
		/// <param name="data">
		/// Data from an IFC file
		/// </param>
		/// <returns>
		/// IfcGridPlacement
		/// </returns>
		public static (bool, IfcBase) TryGridPlacementFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			var allOk = true;
			string s;
			// Missing positions read as "$", so with an empty list both references are parsed from
			// "$".
			s = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> PlacementLocation_1))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcGridPlacement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				PlacementLocation_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> PlacementRefDirection_2))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcGridPlacement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				PlacementRefDirection_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// The entity is built and registered whatever allOk is; a failed attribute is left
			// Null and reported only through the flag and Messages.
			var ret = new IfcGridPlacement(database, id, PlacementLocation_1, PlacementRefDirection_2);

			return (allOk, ret);
		}

		public override string ToString()
		{
			// Writes both references in attribute order, matching the positions the parser reads.
			return IfcId.ToIfcString() +
				"= IFCGRIDPLACEMENT(" +
				PlacementLocation.ToIfcString() + "," +
				PlacementRefDirection.ToIfcString() +
				");";
		}


		/// <summary>
		/// Gets IfcIds referenced from this entity
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Yields each reference only when it holds a non-null id, so an attribute stored as
			// Null contributes nothing.
			if (PlacementLocation.Data == DataEntry.Value)
			{
				var c = PlacementLocation.Value;
				if (!c.IsNull)
					yield return PlacementLocation.Value;
			}
			if (PlacementRefDirection.Data == DataEntry.Value)
			{
				var c = PlacementRefDirection.Value;
				if (!c.IsNull)
					yield return PlacementRefDirection.Value;
			}
		}

		/// <summary>
		/// Remaps the id and both references through map before building the copy in other, where
		/// the public constructor registers it.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
            var placementLocation = PlacementLocation.IfcIdCopy(map);
            var placementRefDirection = PlacementRefDirection.IfcIdCopy(map);
			new IfcGridPlacement(other, id, placementLocation, placementRefDirection);
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		/// <summary>
		/// Both attributes are content, so SameData delegates here; a null or differently typed
		/// item gives false.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (false
				    || item == null
					|| !(item is IfcGridPlacement cast)
					|| PlacementLocation != cast.PlacementLocation
					|| PlacementRefDirection != cast.PlacementRefDirection
				)
			{
				return false;
			}

			return true;
		}
		/// <summary>
		/// The order of the two Add calls defines the hash used for duplicate lookup, so it must
		/// stay the same for the probe and for stored entities.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> placementLocation_1, Entry<IfcId> placementRefDirection_2) 
		{
			var crc32 = new Crc32();
			ImportIO.Add(crc32, placementLocation_1);
			ImportIO.Add(crc32, placementRefDirection_2);
			return crc32.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// References are hashed through AddDeepHash with the database and add-ons rather than as
		/// raw ids; callAsAddOn is unused.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, PlacementLocation, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, PlacementRefDirection, addOns);

			// Add-on ids for this entity are hashed last, with null passed when none are
			// registered.
			var addOn = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> _addOn)) ? _addOn : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));

			return crc32.Inverse;
		}
		/// <summary>
		/// Mirrors DeepHash by comparing both references deeply, each side resolved in its own
		/// database, and then comparing the two add-on sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcGridPlacement cast))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, PlacementLocation, thisAddOns, cast.Database, cast.PlacementLocation, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, PlacementRefDirection, thisAddOns, cast.Database, cast.PlacementRefDirection, itemAddOns))
				return false;

			var thisAddOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> _thisAddOn)) ? _thisAddOn : null;
			var itemAddOn = (itemAddOns != null && itemAddOns.TryGetValue(cast.IfcId, out List<IfcId> _itemAddOn)) ? _itemAddOn : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, cast.Database, itemAddOn, itemAddOns, true);
		}


	}
}
