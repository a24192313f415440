using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Provides a type <c>IfcConnectionCurveGeometry</c>
	/// </summary>
	public sealed class IfcConnectionCurveGeometry : IfcConnectionGeometry
	{
		/// <summary>
		/// The association to the curve defining the connection on the relating element.
		/// 
		/// </summary>
		 public readonly Entry<IfcId> CurveOnRelatingElement;

		/// <summary>
		/// The association to the curve defining the connection on the related element.
		/// NOTE:  Self intersecting curves are only allowed when they are intersecting only at end points.  The same is true for composite curves and composite curve segments. A self intersecting curve is not allowed to intersect interior points of any of its segment or of any of its composite curve segment.	Formal proposition:SelfIntersect (in IfcComposite).
		/// </summary>
		 public readonly Entry<IfcId> CurveOnRelatedElement;

		/// <summary>
		/// The assigned class
		/// </summary>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcConnectionCurveGeometry;
		}

		/// <summary>
		/// IfcConnectionCurveGeometry constructor
		/// Has the same checksum as any other with the same parameters (in the same database)
		/// </summary>
		/// <param name="database">IfcDatabase to register with</param>
		/// <param name="id">File id</param>
		public IfcConnectionCurveGeometry(IfcDatabase database, IfcId id, Entry<IfcId> curveOnRelatingElement_1, Entry<IfcId> curveOnRelatedElement_2) : this(database, id, curveOnRelatingElement_1, curveOnRelatedElement_2, ComputeContentHash(curveOnRelatingElement_1, curveOnRelatedElement_2))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Sets the fields without registering, so Spawn can build a probe with a null database and
		/// a precomputed hash.
		/// </summary>
		private IfcConnectionCurveGeometry(IfcDatabase database, IfcId id, Entry<IfcId> curveOnRelatingElement_1, Entry<IfcId> curveOnRelatedElement_2, uint contentHash) : base(database, id, contentHash)
		{
			CurveOnRelatingElement = curveOnRelatingElement_1;
			CurveOnRelatedElement = curveOnRelatedElement_2;
		}

		/// <summary>IfcConnectionCurveGeometry spawn function</summary>
		/// <param name="db">IfcDatabase to spawn in</param>	
		/// <param name="curveOnRelatingElement_1">Input Entry<IfcId>.</param>
		/// <param name="curveOnRelatedElement_2">Input Entry<IfcId>.</param>
		/// <returns>New or existing object</returns>
		public static IfcConnectionCurveGeometry Spawn(IfcDatabase db, Entry<IfcId> curveOnRelatingElement_1, Entry<IfcId> curveOnRelatedElement_2)
		{
			var contentHash = ComputeContentHash(curveOnRelatingElement_1, curveOnRelatedElement_2);
			// The probe exists only to look up entries with equal content; it is never added to a
			// database.
			var foundList = db.ExistingIfcId(new IfcConnectionCurveGeometry(null, IfcId.Null, curveOnRelatingElement_1, curveOnRelatedElement_2, contentHash));
			if (null != foundList)
			{
				// The lowest matching id wins, so duplicates that are already stored resolve to
				// one object.
				return (IfcConnectionCurveGeometry)db.GetObject(new IfcId(foundList.Select(x => x.Id).Min()));
			}
			// The new id is one past the largest in the database and reuses the hash already
			// computed.
			var spawned = new IfcConnectionCurveGeometry(db, new IfcId(db.MaxIfcId() + 1), curveOnRelatingElement_1, curveOnRelatedElement_2, contentHash);
			spawned.AddToDatabase();
			return spawned;
		}

		/// <summary>
		/// TryConnectionCurveGeometryFromIfcString FromIfcString
		/// </summary>
		/// <param name="database">IfcDatabase</param>
		/// <param name="id">Id</param>
		/// <param name="data">List of comma separated strings</param>
		/// <returns>true if success (and define my)</returns>
		public static (bool, IfcBase) TryConnectionCurveGeometryFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			var success = true;
            // A missing attribute is treated as "$", the unset marker, so a short list does not
            // throw.
            var s = 0 < data.Count ? data[0] : "$";
			Entry<IfcId> curveOnRelatingElement_d;
			// The text is parsed as a select value, which needs the database to resolve the
			// reference.
			if (!s.TrySelectFromIfcString(database, out curveOnRelatingElement_d))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcConnectionCurveGeometry " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
				// A failed attribute falls back to Null and parsing goes on, so every error is
				// reported and the object still exists.
				curveOnRelatingElement_d = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
            // Attributes are read by position: the relating curve is first and the related curve
            // second, as in ToString.
            s = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> curveOnRelatedElement_d;
			if (!s.TrySelectFromIfcString(database, out curveOnRelatedElement_d))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcConnectionCurveGeometry " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
				curveOnRelatedElement_d = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			var myIfcBase = new IfcConnectionCurveGeometry(database, id, curveOnRelatingElement_d, curveOnRelatedElement_d);
			return (success, myIfcBase);
		}


		/// <summary>ToString</summary>
		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCCONNECTIONCURVEGEOMETRY(" + CurveOnRelatingElement.SelectToIfcString(Database) + "," + CurveOnRelatedElement.SelectToIfcString(Database) + ");";
		}

		// Specification inserts

		/// <inheritdoc />
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Only a set, non-null id is yielded; Null or unset entries add no reference.
			if (CurveOnRelatingElement.Data == DataEntry.Value)
			{
				var id = CurveOnRelatingElement.Value;
				if (!id.IsNull)
				{
					yield return CurveOnRelatingElement.Value;
				}
			}
			if (CurveOnRelatedElement.Data == DataEntry.Value)
			{
				var id = CurveOnRelatedElement.Value;
				if (!id.IsNull)
				{
					yield return CurveOnRelatedElement.Value;
				}
			}
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Both curve ids are remapped through map; the constructor registers the copy in
			// other.
			var spawned = new IfcConnectionCurveGeometry(other, IfcId.IfcIdCopy(map), CurveOnRelatingElement.IfcIdCopy(map), CurveOnRelatedElement.IfcIdCopy(map));
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (null == item) return false;
			var ifcBase = item as IfcConnectionCurveGeometry;
			if (null == ifcBase) return false;
			if (ClassId() != ifcBase.ClassId()) return false;

			// Entry equality compares the raw ids, so this matches only within one database;
			// DeepEquals compares across databases.
			if (this.CurveOnRelatingElement != ifcBase.CurveOnRelatingElement) return false;
			if (this.CurveOnRelatedElement != ifcBase.CurveOnRelatedElement) return false;
			return true;
		}

		private static uint ComputeContentHash(Entry<IfcId> curveOnRelatingElement_1, Entry<IfcId> curveOnRelatedElement_2)
		{
			var c = new Crc32();
			// The hash order must follow the field order; swapping the two curves gives a
			// different hash.
			ImportIO.Add(c, curveOnRelatingElement_1);
			ImportIO.Add(c, curveOnRelatedElement_2);
			return c.Inverse;
		}




	
	// Add On
	public override IEnumerable<IfcId> AddOnTo()
	{
		return Enumerable.Empty<IfcId>();
	}
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
	{
		var crc32 = new Crc32();
		// Curves are hashed by their deep content, so the result does not depend on id numbering.
		ImportDeepComparison.AddDeepHash(crc32, Database, CurveOnRelatingElement, addOns);
		ImportDeepComparison.AddDeepHash(crc32, Database, CurveOnRelatedElement, addOns);
		var found = false; List<IfcId> addOnList = null; if (null != addOns) { found = addOns.TryGetValue(IfcId, out addOnList); }
		var addonCheck = found ? addOnList : null;
		// Add-ons found under this id are hashed as a set; a null map or no entry adds the
		// empty-set hash.
		crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addonCheck, addOns, true));
		return crc32.Inverse;
	}
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (null == item) return false;
		var ifcBase = item as IfcConnectionCurveGeometry;
		if (null == ifcBase) return false;
		if (ClassId() != ifcBase.ClassId()) return false;
		// Each curve is resolved in its own database with that side's add-on map before comparing.
		if (!ImportDeepComparison.DeepEquals(Database, CurveOnRelatingElement, thisAddOns, ifcBase.Database, ifcBase.CurveOnRelatingElement, itemAddOns))
		{
				return false;
		}
		if (!ImportDeepComparison.DeepEquals(Database, CurveOnRelatedElement, thisAddOns, ifcBase.Database, ifcBase.CurveOnRelatedElement, itemAddOns))
		{
				return false;
		}
		var found = false; List<IfcId> addOnList = null; if (null != thisAddOns) { found = thisAddOns.TryGetValue(IfcId, out addOnList); }
		var addonCheck = found ? addOnList : null;
		var foundItem = false; List<IfcId> addOnListItem = null; if (null != itemAddOns) { foundItem = itemAddOns.TryGetValue(ifcBase.IfcId, out addOnListItem); }
		var addonCheckItem = foundItem ? addOnListItem : null;
		if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addonCheck, thisAddOns, ifcBase.Database, addonCheckItem, itemAddOns, true)) return false;
		return true;
	}
	}
}
