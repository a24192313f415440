/*
 * Represents one IFC2DCOMPOSITECURVE record: a list of segment references plus a LOGICAL
 * self-intersection flag, with a CRC content hash computed from both and passed to the base class.
 * Objects are created in three ways: by the public constructor, which registers them; by Spawn,
 * which reuses an existing equal record before it allocates a new id; or by the string parser used
 * on import. SameContent compares the attributes directly. DeepHash and DeepEquals follow the
 * segment references into their databases and include each record's add-on list, so records held
 * in two different databases can be compared.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3 {
	public sealed class Ifc2DCompositeCurve : IfcCompositeCurve {
		public override IfcClassId ClassId() {
			return IfcClassId.Ifc2DCompositeCurve;
		}
		#region constructors

		/// <summary>
		/// Every public construction adds the object to its database. The private overload below
		/// does not, which lets Spawn build an unregistered probe.
		/// </summary>
		public Ifc2DCompositeCurve (IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2)
			: this(database, id, segments_1, selfIntersect_2, ComputeContentHash(segments_1, selfIntersect_2)) {
			AddToDatabase();
		}
			
		Ifc2DCompositeCurve (IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2, uint contentHash)
			: base (database, id, segments_1, selfIntersect_2, contentHash) {
		}

		public static Ifc2DCompositeCurve Spawn (IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2) {
			uint contentHash = ComputeContentHash(segments_1, selfIntersect_2);
			// The probe has no database and a null id. If the database already holds records with
			// the same content, the one with the smallest id is returned and no duplicate is
			// created.
			var existing = db.ExistingIfcId(new Ifc2DCompositeCurve(null, IfcId.Null, segments_1, selfIntersect_2, contentHash));
			if(existing != null)
				return (Ifc2DCompositeCurve)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			// A new record takes one more than the largest id already in use.
			var spawned = new Ifc2DCompositeCurve(db, new IfcId(db.MaxIfcId() + 1), segments_1, selfIntersect_2, contentHash);
			spawned.AddToDatabase();
			return spawned;
		}
	
	
		#endregion
		#region statics

		public static (bool, IfcBase) Try2DCompositeCurveFromIfcString (IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			var ok = true;
			// A trailing field that is absent is read as "$", the STEP marker for an unset value.
			var item_0 = 0 < data.Count ? data[0] : "$";
			Entry<ReadOnlyCollection<IfcId>> segments_1 ;
			// A field that fails to parse is logged, marks the result as not ok and becomes a Null
			// entry. The object is still built and registered, so callers must check the returned
			// flag.
			if(!ImportIO.TryFromIfcString(item_0, out segments_1)) {
				ok = false;
				Messages.Handle(Messages.Type.Warning, "Ifc2DCompositeCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item_0);
				segments_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			var item_1 = 1 < data.Count ? data[1] : "$";
			Entry<LOGICAL> selfIntersect_2 ;
			if(!ImportIO.TryFromIfcString(item_1, out selfIntersect_2)) {
				ok = false;
				Messages.Handle(Messages.Type.Warning, "Ifc2DCompositeCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + item_1);
				selfIntersect_2 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
			}
			var obj = new Ifc2DCompositeCurve(database, id, segments_1, selfIntersect_2);
			return (ok, obj);
		}
		#endregion
		#region methods
		public override string ToString() {
			return this.IfcId.ToIfcString() + "= IFC2DCOMPOSITECURVE(" + Segments.ToIfcString() + "," + SelfIntersect.ToIfcString() + ");";
		}
	
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// The copy registers itself in the target database through the public constructor. Only
		/// the attributes that carry ids go through the map; SelfIntersect is passed unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var map_this = this.IfcId.IfcIdCopy(map);
			var jSegments = Segments.IfcIdCopy(map);
			var objCopy = new Ifc2DCompositeCurve(other, map_this, jSegments, SelfIntersect);
		}

		/// <summary>
		/// This type has no global id or owner history, so data equality reduces to content
		/// equality.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		public override bool SameContent (IIfcBase item) {
			if(item != null && item is Ifc2DCompositeCurve itemTyped && Segments.ContentEquals(itemTyped.Segments) && SelfIntersect == itemTyped.SelfIntersect)
					return true;
			return false;
		}

		/// <summary>
		/// Both attributes go into the hash in declaration order, so reordering these calls would
		/// change every stored hash.
		/// </summary>
		static uint ComputeContentHash (Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2) {
			var crc = new Crc32();
			crc.Add(segments_1);
			crc.Add(selfIntersect_2);
			return crc.Inverse; 
		}

		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Segments are hashed through the database rather than by their raw ids. This record's
		/// add-on list, looked up by its own id, is folded in last, and null is passed when the
		/// record has no entry.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Segments, addOns);
			crc.Add(SelfIntersect);
			var addsThis = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> addsThisIds) ? addsThisIds : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addsThis, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// The cheap type tests run first, then the segments, the flag and finally both records'
		/// add-on lists, and the method returns false at the first difference.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item is null) return false;
			if(!(item is Ifc2DCompositeCurve itemTyped)) return false;

			if(!ImportDeepComparison.DeepEquals(Database, Segments, thisAddOns, itemTyped.Database, itemTyped.Segments, itemAddOns)) return false;
			if(SelfIntersect != itemTyped.SelfIntersect) return false;
			var addOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOnId) ? addOnId : null;
			var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(itemTyped.IfcId, out List<IfcId> itemAddOnId) ? itemAddOnId : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, itemTyped.Database, itemAddOn, itemAddOns, true);
		}
		#endregion
	}
}
