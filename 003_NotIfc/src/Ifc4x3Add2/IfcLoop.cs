/*
 * Models an IFC loop entity that carries no attributes of its own and lives in an IfcDatabase.
 * Instances come from the public constructor, which registers at once, from Spawn, which reuses an
 * equal object already in the database or adds a new one, or from STEP parsing, which needs no
 * fields. The content hash is a constant, so equality and deep comparison rest on the class id
 * check and on any add-ons recorded against the object's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4x3Add2
{
	public class IfcLoop : IfcTopologicalRepresentationItem
	{
   
		/// <summary>
		/// Declared IFC class: IfcLoop.
		/// </summary>
		public override IfcClassId ClassId() => IfcClassId.IfcLoop;
		
		#region constructor
		public IfcLoop(IfcDatabase database, IfcId id
		)
			: this(database, id
		, 
		       ComputeContentHash(
		))
		{ AddToDatabase(); }

		/// <summary>
		/// Does not register the object, so Spawn can build an unregistered probe and subclasses
		/// can register after their own fields are set.
		/// </summary>
		protected IfcLoop(IfcDatabase database, IfcId id,
		                          uint contentHash)
			: base(database, id, contentHash)
		{ 
		}
		#endregion

		/// <summary>
		/// Create or get a IfcLoop object.
		/// </summary>
		/// <param name="db">IfcDatabase</param>
		public static IfcLoop Spawn(IfcDatabase db
		)
		{
			var hash = ComputeContentHash(
			);

			// The probe has no database and a null id; it exists only for the lookup and is never
			// added.
			var existingIds = db.ExistingIfcId(new IfcLoop(database: null, 
			                               id: IfcId.Null, 
			                               contentHash: hash));
			if (existingIds != null) {
				// When several equal objects exist, the lowest id wins, e.g. ids 12 and 40 give
				// 12.
				return (IfcLoop) db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
			}
			// The new id is one past the current maximum, e.g. 57 gives 58; this constructor does
			// not register, hence the explicit AddToDatabase below.
			var result = new IfcLoop(database: db, id: new IfcId(db.MaxIfcId()+1), 
			                                   contentHash: hash);
			result.AddToDatabase();
			return result;
		}
		#region definition from the IFC-file.
		/// <summary>
		/// Create a IfcLoop object from a list of strings, defined in the IFC-file.
		/// </summary>
		/// <param name="data">List of strings containing IFC-STEP-file formatted data.</param>
		public static (bool success, IfcBase o) TryLoopFromIfcString(IfcDatabase database, 
		                                                                       IfcId id,
		                                                                       QGuid c,
		                                                                       List<String> data)
		{
			var success = true;
			// With no attributes to read, the data list and guid are unused and parsing cannot
			// fail.
			return (success, new IfcLoop(database: database, id: id
			                                       ));
		}
 		#endregion definition from the IFC-file.

		/// <summary>
		/// Returns the data for this object in the IFC-file format. 
		/// </summary>
		public override String ToString()
			=> $"{IfcId.ToIfcString()}= IFCLOOP();";

		/// <summary>Returns the Ifc ids that this object uses in itself.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() 
		=> Enumerable.Empty<IfcId>();

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			new IfcLoop(other, id);
		}

		/// <inheritdoc/>
		public override bool SameData(IIfcBase item) => SameContent(item);
		/// <inheritdoc/>
		public override bool SameContent(IIfcBase item) {
			if (item is IfcLoop o) {
				// A subclass instance passes the type test but reports a different class id, so it
				// never matches a plain IfcLoop.
				if (IfcClassId.IfcLoop != o.ClassId()) { return false; }
				return true;
			} else {
				return false;
			}
		}

		private static uint ComputeContentHash()
		{
			// Every IfcLoop shares this hash, so duplicates are told apart only by the database's
			// equality lookup.
			return uint.MaxValue;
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
			// Without an add-on list for this id, null is passed, and the hash reflects no
			// attached objects.
			var addOnsToThis = (addOns != null && addOns.TryGetValue(IfcId, out var itemAddOns)) ? itemAddOns : null;
			c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsToThis, addOns, true));
			return c.Inverse;
		}
		
 		/// <inheritdoc/>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
			if (!(item is IfcLoop o)) { return false; }
			if (IfcClassId.IfcLoop != o.ClassId()) {  return false; }
			var addOnsToThis = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var itemAddOns2)) ? itemAddOns2 : null;
			var addOnsToItem = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var otherItemAddOns)) ? otherItemAddOns : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsToThis, thisAddOns, o.Database, addOnsToItem, itemAddOns, true);

		}

    }
}
