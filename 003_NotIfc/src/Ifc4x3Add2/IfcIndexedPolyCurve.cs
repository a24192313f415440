/*
 * Holds one indexed poly-curve record with three attributes: a reference to a point list, a list
 * of segment references and a self-intersection flag. Each attribute is wrapped in an Entry whose
 * Data field records whether a value is present. Objects reach the database in one of two ways.
 * The public constructor hashes the content and registers the object immediately, while Spawn
 * first probes the database with a detached copy and reuses a matching record if one exists. The
 * parser rebuilds a record from split parameter strings and ToString writes them back in the same
 * order. ReferencedIfcIds, AddCopyTo and the deep hash and equality methods all walk the two
 * id-valued attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcIndexedPolyCurve : IfcBoundedCurve
    {

		public readonly Entry<IfcId> Points ;
		public readonly Entry<ReadOnlyCollection<IfcId>> Segments ;
		
		public readonly Entry<bool> SelfIntersect ;

		
        public override IfcClassId ClassId() { return IfcClassId.IfcIndexedPolyCurve; }

		/// <summary>
		/// The hash has to be computed before chaining, because the base constructor takes it.
		/// Every object built through this constructor is registered, including the parser's
		/// output.
		/// </summary>
		public IfcIndexedPolyCurve(IfcDatabase database, IfcId id, 
				Entry<IfcId> points_1, Entry<ReadOnlyCollection<IfcId>> segments_2, 
				Entry<bool> selfIntersect_3)
			: this (database, id, points_1, segments_2, 
				selfIntersect_3, ComputeContentHash(points_1, segments_2, selfIntersect_3)) 
		{
			AddToDatabase();
		}
		
		/// <summary>
		/// This constructor does not register the object. Spawn uses it both for its probe, with a
		/// null database and IfcId.Null, and for the new record, which it then adds explicitly.
		/// </summary>
		IfcIndexedPolyCurve(IfcDatabase database, IfcId id, 
				Entry<IfcId> points_1, Entry<ReadOnlyCollection<IfcId>> segments_2, 
				Entry<bool> selfIntersect_3, 
				uint contentHash)
			: base(database, id, contentHash)
		{
			Points = points_1;
			Segments = segments_2;
			
			SelfIntersect = selfIntersect_3;
		}
		
		public static IfcIndexedPolyCurve Spawn(IfcDatabase db, 
				Entry<IfcId> points_1, Entry<ReadOnlyCollection<IfcId>> segments_2, 
				Entry<bool> selfIntersect_3)
		{
			var contentHash = ComputeContentHash(points_1, segments_2, selfIntersect_3);
			var existing = db.ExistingIfcId(new IfcIndexedPolyCurve(null, IfcId.Null, points_1, segments_2, selfIntersect_3, contentHash));
			// If several ids match, the smallest one wins. For example, ids 12 and 7 both matching
			// returns object 7.
			if (existing != null) return (IfcIndexedPolyCurve)db.GetObject(new IfcId(existing.Select(x=>x.Id).Min()));
			// A new id is one past the current maximum, so a maximum of 40 gives 41.
			var s = new IfcIndexedPolyCurve(db, new IfcId(db.MaxIfcId()+1), points_1, segments_2, selfIntersect_3, contentHash);
			s.AddToDatabase();
			return s;
		}

		/// <summary>
		/// Each missing parameter is read as "$". A parse failure logs an error, substitutes a Null
		/// entry and clears ok, but the object is still constructed and registered.
		/// </summary>
		public static (bool, IfcBase) TryIndexedPolyCurveFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			string s;
			bool ok = true;

		s = 0 < data.Count ? data[0] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> points_1))
		{
			ok = false;
			Messages.Handle(Messages.Type.Error, "IfcIndexedPolyCurve " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
			points_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = 1 < data.Count ? data[1] : "$";
		// Segments are parsed as select values with the database in hand, unlike the other two
		// attributes.
		if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<ReadOnlyCollection<IfcId>> segments_2))
		{
			ok = false;
			Messages.Handle(Messages.Type.Error, "IfcIndexedPolyCurve " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
			segments_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
		}
		s = 2 < data.Count ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<bool> selfIntersect_3))
		{
			ok = false;
			Messages.Handle(Messages.Type.Error, "IfcIndexedPolyCurve " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + s);
			selfIntersect_3 = new Entry<bool>(DataEntry.Null, false);
		}

			return (ok, new IfcIndexedPolyCurve(database, id, points_1, segments_2, selfIntersect_3));
		}
		
		public override string ToString()
        { 
            // The output order matches the parser's data indices 0, 1 and 2, so written text can
            // be read back.
            return this.IfcId.ToIfcString() + "= IFCINDEXEDPOLYCURVE(" 
			 + Points.ToIfcString()+","
			 + Segments.SelectToIfcString(Database)+","
			 + SelfIntersect.ToIfcString()+");";
        }
		
		/// <summary>
		/// Points is yielded only when its entry is set and its id is not null. Each non-null
		/// segment id follows; an unset or null segment list yields nothing.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
        {
		if (Points.Data == DataEntry.Value)
		if (!Points.Value.IsNull) 
        {
		yield return Points.Value;
        }
		
		if (Segments.Data == DataEntry.Value)
		if (Segments.Value != null) 
        {
		foreach (var item in Segments.Value.Where(id => !id.IsNull)) 
        {
		yield return item;
        }
        }
		
		}

		/// <summary>
		/// Both reference attributes and the object's own id are remapped through map, while the
		/// flag is copied unchanged. The public constructor registers the copy in the other
		/// database.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newId = this.IfcId.IfcIdCopy(map);
			var Points_1 = Points.IfcIdCopy(map);
			var Segments_2 = Segments.IfcIdCopy(map);
						var obj = new IfcIndexedPolyCurve(other, 
				newId,
				Points_1,
				Segments_2,
	
				SelfIntersect);
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		/// <summary>
		/// Points and SelfIntersect are compared with the Entry operators, while Segments is
		/// compared element by element with ContentEquals.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is null) return false;
			if (!(item is IfcIndexedPolyCurve o)) return false;
			if (Points != o.Points) return false;
			if (!Segments.ContentEquals(o.Segments)) return false;
			if (SelfIntersect != o.SelfIntersect) return false;
			return true;
		}
		
		/// <summary>
		/// All three attributes are fed into one CRC32 in declaration order, and the hash is the
		/// accumulator's Inverse.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> Points_1, Entry<ReadOnlyCollection<IfcId>> Segments_2, Entry<bool> SelfIntersect)
    	{
			var c = new Crc32();
			c.Add(Points_1);
			c.Add(Segments_2);
			c.Add(SelfIntersect);
			return c.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// References are hashed through AddDeepHash with the database, so referenced objects
		/// contribute to the result and not just their ids. Any add-on list stored under this
		/// object's id is then hashed as a set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var c = new Crc32();
			c.AddDeepHash(Database, Points,addOns);
			c.AddDeepHash(Database, Segments,addOns);
			c.Add(SelfIntersect);
			var selfAddOn = (addOns != null && addOns.TryGetValue(IfcId, out var selfL)) ? selfL : null;
			c.Add(Database.DeepHashExpressSet(selfAddOn, addOns, true));

			return c.Inverse;
		}

		/// <summary>
		/// This mirrors DeepHash field by field, then compares the add-on lists of the two objects,
		/// which may live in different databases.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) return false;
			if (item is not IfcIndexedPolyCurve o) return false;
			if (!Database.DeepEquals(Points,thisAddOns,o.Database,o.Points,itemAddOns)) return false;
			if (!Database.DeepEquals(Segments,thisAddOns,o.Database,o.Segments,itemAddOns)) return false;
			if (SelfIntersect != o.SelfIntersect) return false;
			var selfAddOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var selfL)) ? selfL : null;
			var otherItemAddOn = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var otherItemL)) ? otherItemL : null;
			return Database.DeepEqualsExpressSet(selfAddOn, thisAddOns, o.Database, otherItemAddOn, itemAddOns, true);
		}
    }
}
