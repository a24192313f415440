using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Entity holding a parent placement, inherited from IfcObjectPlacement, and a relative
	/// placement; both are references by id, so equality and hashing compare ids, not the geometry
	/// they point to.
	/// </summary>
	public sealed class IfcLocalPlacement : IfcObjectPlacement
	{
		/// <summary>Distances and direction angles describing the relative position and placement of object to the referenced or world coordinate system, as provided by the IfcAxis2Placement.
		/// </summary>
		public readonly Entry<IfcId> RelativePlacement; // : IfcAxis2Placement;
   
		/// <summary>
		/// Declared IFC class: IfcLocalPlacement.
		/// </summary>
		public override IfcClassId ClassId() => IfcClassId.IfcLocalPlacement;
		
		#region constructor
		/// <param name="placementRelTo_1">
		/// Supertype IfcObjectPlacement. Reference to the other placement (typically of the containing object), related to which this placement is defined.
		/// </param>
		/// <param name="relativePlacement_2">
		/// Distances and direction angles describing the relative position and placement of object to the referenced or world coordinate system, as provided by the IfcAxis2Placement.
		/// </param>
		public IfcLocalPlacement(IfcDatabase database, IfcId id, 
		                         Entry<IfcId> placementRelTo_1, 
		                         Entry<IfcId> relativePlacement_2)
			: this(database, id, 
			       placementRelTo_1, 
			       relativePlacement_2, 
			       ComputeContentHash(placementRelTo_1, 
			                          relativePlacement_2))
		{ AddToDatabase(); }

		/// <summary>
		/// Takes a precomputed content hash so Spawn can build a probe instance without hashing
		/// twice and without adding it to any database.
		/// </summary>
		private IfcLocalPlacement(IfcDatabase database, IfcId id,
		                          Entry<IfcId> placementRelTo_1, 
		                          Entry<IfcId> relativePlacement_2,
		                          uint contentHash)
			: base(database, id, placementRelTo_1, contentHash)
		{ 
			// Stored as given; the reference is not resolved or checked against the database here.
			RelativePlacement = relativePlacement_2;
		}
		#endregion

		/// <summary>
		/// Create or get a IfcLocalPlacement object.
		/// </summary>
		/// <param name="db">IfcDatabase</param>
		/// <param name="placementRelTo_1">
		/// Supertype IfcObjectPlacement. Reference to the other placement (typically of the containing object), related to which this placement is defined.
		/// </param>
		/// <param name="relativePlacement_2">
		/// Distances and direction angles describing the relative position and placement of object to the referenced or world coordinate system, as provided by the IfcAxis2Placement.
		/// </param>
		public static IfcLocalPlacement Spawn(IfcDatabase db, 
		                                      Entry<IfcId> placementRelTo_1, 
		                                      Entry<IfcId> relativePlacement_2)
		{
			// The hash is computed once and shared by the probe instance and, if no match is
			// found, by the new entity.
			var hash = ComputeContentHash(placementRelTo_1, 
			                              relativePlacement_2);

			// Probe built with a null database and a null id only to look up an existing entity
			// with the same content; the private constructor never calls AddToDatabase, so the
			// probe is never registered.
			var existingIds = db.ExistingIfcId(new IfcLocalPlacement(database: null, 
			                               id: IfcId.Null, 
			                               placementRelTo_1: placementRelTo_1, 
			                               relativePlacement_2: relativePlacement_2, 
			                               contentHash: hash));
			// A null result means no match; when several entities match, the one with the smallest
			// id is reused, so repeated calls with the same arguments return the same object.
			if (existingIds != null) {
				return (IfcLocalPlacement) db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
			}
			// The new id is one above the current maximum, so it cannot collide with an existing
			// id unless the maximum is the largest representable value.
			var result = new IfcLocalPlacement(database: db, id: new IfcId(db.MaxIfcId()+1), 
			                                   placementRelTo_1: placementRelTo_1, 
			                                   relativePlacement_2: relativePlacement_2, 
			                                   contentHash: hash);
			result.AddToDatabase();
			return result;
		}
		#region definition from the IFC-file.
		/// <summary>
		/// Create a IfcLocalPlacement object from a list of strings, defined in the IFC-file.
		/// </summary>
		/// <param name="data">List of strings containing IFC-STEP-file formatted data.</param>
		public static (bool success, IfcBase o) TryLocalPlacementFromIfcString(IfcDatabase database, 
		                                                                       IfcId id,
		                                                                       QGuid c,
		                                                                       List<String> data)
		{
			var success = true;
			string s;
			// A missing trailing argument is treated as "$", the unset marker, so short argument
			// lists parse as unset values instead of throwing.
			s = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> placementRelTo_1)) { 
				success = false; 
				Messages.Handle(Messages.Type.Error,  "IfcLocalPlacement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				// On a parse failure the attribute becomes an unset entry and parsing continues,
				// so an entity is always returned; the caller learns of the failure only through
				// the success flag.
				placementRelTo_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 1 < data.Count ? data[1] : "$";
			// The relative placement is a SELECT, so it is parsed with the database at hand,
			// unlike the plain reference above.
			if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> relativePlacement_2)) { 
				success = false; 
				Messages.Handle(Messages.Type.Error,  "IfcLocalPlacement " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
				relativePlacement_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// The public constructor is used, so the parsed entity is added to the database even
			// when success is false.
			return (success, new IfcLocalPlacement(database: database, id: id,
			                                       placementRelTo_1: placementRelTo_1, 
			                                       relativePlacement_2: relativePlacement_2));
		}
 		#endregion definition from the IFC-file.

		/// <summary>
		/// Returns the data for this object in the IFC-file format. 
		/// </summary>
		public override String ToString()
			=> $"{IfcId.ToIfcString()}= IFCLOCALPLACEMENT({ImportIO.ToIfcString(PlacementRelTo)},{ImportIO.SelectToIfcString(RelativePlacement, Database)});";

		/// <summary>Returns the Ifc ids that this object uses in itself.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() 
		{
			// The supertype's references come first, then the relative placement; unset or null
			// ids are skipped, so only real references are yielded.
			foreach (var id in base.ReferencedIfcIds()) { yield return id; }
			if (RelativePlacement.Data == DataEntry.Value) { var rid = RelativePlacement.Value; if (!rid.IsNull) { yield return RelativePlacement.Value; } }
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Ids are translated through the map, so every referenced entity must already have an
			// entry in the map before this entity is copied.
			var id = IfcId.IfcIdCopy(map);
			var PlacementRelTo_1 = PlacementRelTo.IfcIdCopy(map);
			var RelativePlacement_2 = RelativePlacement.IfcIdCopy(map);
			// The public constructor adds the copy to the other database as a side effect; the
			// result is not kept.
			new IfcLocalPlacement(other, id, PlacementRelTo_1, RelativePlacement_2);
		}

		/// <inheritdoc/>
		public override bool SameData(IIfcBase item) => SameContent(item);
		/// <inheritdoc/>
		public override bool SameContent(IIfcBase item) {
			if (item is IfcLocalPlacement o) {
				// Ids are compared directly, so two placements pointing to different but identical
				// entities are not equal here; DeepEquals covers that case.
				if (PlacementRelTo != o.PlacementRelTo) { return false; }
				if (RelativePlacement != o.RelativePlacement) { return false; }
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// The order in which attributes are added is part of the hash, so changing it changes
		/// every stored hash and breaks duplicate lookup in Spawn.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> placementRelTo_1, 
		                                       Entry<IfcId> relativePlacement_2)
		{
			var c = new Crc32();
			ImportIO.Add(c, placementRelTo_1);
			ImportIO.Add(c, relativePlacement_2);
			return c.Inverse;
		}
 
        /// <inheritdoc/>
        public override IEnumerable<IfcId> AddOnTo()
	    {
	        return Enumerable.Empty<IfcId>();
	    }
	    
 		/// <inheritdoc/>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var c = new Crc32();
			// Each reference is hashed by the content it points to, not by its id, so equal
			// structures in different databases hash alike.
			ImportDeepComparison.AddDeepHash(c, Database, PlacementRelTo, addOns);
			ImportDeepComparison.AddDeepHash(c, Database, RelativePlacement, addOns);
			// A missing add-on dictionary or a missing entry for this id both lead to a null list
			// being passed on.
			var addOnsToThis = (addOns != null && addOns.TryGetValue(IfcId, out var itemAddOns)) ? itemAddOns : null;
			c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsToThis, addOns, true));
			return c.Inverse;
		}
		
 		/// <inheritdoc/>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
			if (!(item is IfcLocalPlacement o)) { return false; }
			// References are compared by following them into each side's own database, so the two
			// entities may come from different models.
			if (!ImportDeepComparison.DeepEquals(Database, PlacementRelTo, thisAddOns, o.Database, o.PlacementRelTo, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, RelativePlacement, thisAddOns, o.Database, o.RelativePlacement, itemAddOns)) { return false; }

			var addOnsToThis = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var itemAddOns2)) ? itemAddOns2 : null;
			var addOnsToItem = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var otherItemAddOns)) ? otherItemAddOns : null;
			// The final step also compares the add-on entities attached to each side, after all
			// direct attributes have matched.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsToThis, thisAddOns, o.Database, addOnsToItem, itemAddOns, true);

		}

    }
}
