/*
 * Holds a point entity made of a DistanceAlong select, three numeric offsets and a BasisCurve id,
 * each kept as an Entry that either holds a value or is null. Objects reach a database in two
 * ways: the public constructor registers them at once, while Spawn first probes for a
 * content-equal object and reuses it. A CRC content hash over the five attributes is computed once
 * at construction and passed to the base class. Only the two id attributes are treated as
 * references, and they drive reference listing, id remapping on copy, and the recursive deep hash
 * and deep equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

using Crc = Obtevia.Crc32;


namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcPointByDistanceExpression : IfcPoint
	{
		#region Members

		/// <summary>
		/// Read and written as a select, so unlike BasisCurve it needs the database to parse or
		/// print, yet it is handled as an id reference when listing, copying and deep comparing.
		/// </summary>
		public readonly Entry<IfcId> DistanceAlong;
		/// <summary>
		/// The three offsets are plain numbers: AddCopyTo copies them unchanged and DeepHash and
		/// DeepEquals compare them by value, never through the database.
		/// </summary>
		public readonly Entry<double> OffsetLateral;
		public readonly Entry<double> OffsetVertical;
		public readonly Entry<double> OffsetLongitudinal;
		public readonly Entry<IfcId> BasisCurve;

		#endregion Members

		#region Startup methods

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcPointByDistanceExpression;
		}
		/// <summary>
		/// Computes the hash from the arguments, then registers with AddToDatabase; there is no
		/// duplicate check, so this suits callers that already own the id, such as import and copy.
		/// </summary>
		public IfcPointByDistanceExpression(IfcDatabase database, IfcId id, Entry<IfcId> distanceAlong/*_1*/, Entry<double> offsetLateral/*_2*/, Entry<double> offsetVertical/*_3*/, Entry<double> offsetLongitudinal/*_4*/, Entry<IfcId> basisCurve/*_5*/)
			: this(database, id, distanceAlong/*_1*/, offsetLateral/*_2*/, offsetVertical/*_3*/, offsetLongitudinal/*_4*/, basisCurve/*_5*/,
				  ComputeContentHash(distanceAlong/*_1*/, offsetLateral/*_2*/, offsetVertical/*_3*/, offsetLongitudinal/*_4*/, basisCurve/*_5*/))
		{
			AddToDatabase();
		}
		
		/// <summary>
		/// Only assigns fields and does not register, which lets Spawn build a probe with a null
		/// database and IfcId.Null that never enters any database.
		/// </summary>
		IfcPointByDistanceExpression(IfcDatabase database, IfcId id, Entry<IfcId> distanceAlong/*_1*/, Entry<double> offsetLateral/*_2*/, Entry<double> offsetVertical/*_3*/, Entry<double> offsetLongitudinal/*_4*/, Entry<IfcId> basisCurve/*_5*/, uint contentHash)
			: base(database, id, contentHash)
		{
			DistanceAlong = distanceAlong/*_1*/;
			OffsetLateral = offsetLateral/*_2*/;
			OffsetVertical = offsetVertical/*_3*/;
			OffsetLongitudinal = offsetLongitudinal/*_4*/;
			BasisCurve = basisCurve/*_5*/;
		}
		
		public static IfcPointByDistanceExpression Spawn(IfcDatabase db, Entry<IfcId> distanceAlong/*_1*/, Entry<double> offsetLateral/*_2*/, Entry<double> offsetVertical/*_3*/, Entry<double> offsetLongitudinal/*_4*/, Entry<IfcId> basisCurve/*_5*/)
		{
			uint contentHash = ComputeContentHash(distanceAlong/*_1*/, offsetLateral/*_2*/, offsetVertical/*_3*/, offsetLongitudinal/*_4*/, basisCurve/*_5*/);
			IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcPointByDistanceExpression(null, IfcId.Null, distanceAlong/*_1*/, offsetLateral/*_2*/, offsetVertical/*_3*/, offsetLongitudinal/*_4*/, basisCurve/*_5*/, contentHash));
			// When several stored objects match, the lowest id is returned, e.g. ids 12 and 7
			// yield object 7.
			if (existingIds != null) return (IfcPointByDistanceExpression)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
			// The new id is one past the current maximum, e.g. 40 gives 41; the private
			// constructor reuses the hash already computed, so registration must be done
			// explicitly on the next line.
			IfcPointByDistanceExpression newItem = new IfcPointByDistanceExpression(db, new IfcId(db.MaxIfcId()+1), distanceAlong/*_1*/, offsetLateral/*_2*/, offsetVertical/*_3*/, offsetLongitudinal/*_4*/, basisCurve/*_5*/, contentHash);
			newItem.AddToDatabase();
			return newItem;
		}

		/// <summary>
		/// Reads attributes by position. Each failure logs an error, clears the flag and
		/// substitutes a null entry, so an object is still built and registered through the public
		/// constructor even when the returned flag is false.
		/// </summary>
		public static (bool, IfcBase) TryPointByDistanceExpressionFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			bool result = true;
			string s;
			//0 DistanceAlong
			s = 0 < data.Count ? data[0] : "$";
			// The select parser takes the database, while BasisCurve below goes through the plain
			// id parser.
			if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> distanceAlong/*_1*/))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcPointByDistanceExpression " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
				distanceAlong/*_1*/ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			//1 OffsetLateral
			s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> offsetLateral/*_2*/))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcPointByDistanceExpression " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				offsetLateral/*_2*/ = new Entry<double>(DataEntry.Null, 0);
			}
			//2 OffsetVertical
			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> offsetVertical/*_3*/))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcPointByDistanceExpression " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				offsetVertical/*_3*/ = new Entry<double>(DataEntry.Null, 0);
			}
			//3 OffsetLongitudinal
			s = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> offsetLongitudinal/*_4*/))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcPointByDistanceExpression " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				offsetLongitudinal/*_4*/ = new Entry<double>(DataEntry.Null, 0);
			}
			//4 BasisCurve
			s = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> basisCurve/*_5*/))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcPointByDistanceExpression " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				basisCurve/*_5*/ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (result, new IfcPointByDistanceExpression(database, id, distanceAlong/*_1*/, offsetLateral/*_2*/, offsetVertical/*_3*/, offsetLongitudinal/*_4*/, basisCurve/*_5*/));
		}

		#endregion Startup methods

		#region Export File Methods

		/// <summary>
		/// Attributes are written in the same positional order the parser reads them, with
		/// DistanceAlong printed through the select writer to match how it is read.
		/// </summary>
		public override string ToString()
		{
			return this.IfcId.ToIfcString() + "= IFCPOINTBYDISTANCEEXPRESSION(" +
				DistanceAlong.SelectToIfcString(Database) + "," +
				OffsetLateral.ToIfcString() + "," +
				OffsetVertical.ToIfcString() + "," +
				OffsetLongitudinal.ToIfcString() + "," +
				BasisCurve.ToIfcString() + ");";
		}

		#endregion Export File Methods

		#region IfcSharedBase Methods

		/// <summary>
		/// Yields at most two ids, each only when its entry holds a value and that id is not null.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (DistanceAlong.Data == DataEntry.Value)
			{
				var value = DistanceAlong.Value;
				if (!value.IsNull) yield return DistanceAlong.Value;
			}
			if (BasisCurve.Data == DataEntry.Value)
			{
				var value = BasisCurve.Value;
				if (!value.IsNull) yield return BasisCurve.Value;
			}
		}

		/// <summary>
		/// Remaps this object's id and both id attributes through map, keeps the offsets as they
		/// are, and the public constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId newId = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> distanceAlong/*_1*/ = ImportExtensions.IfcIdCopy(DistanceAlong, map);
			Entry<IfcId> basisCurve/*_5*/ = ImportExtensions.IfcIdCopy(BasisCurve, map);
			new IfcPointByDistanceExpression(other, newId, distanceAlong/*_1*/, OffsetLateral/*_2*/, OffsetVertical/*_3*/, OffsetLongitudinal/*_4*/, basisCurve/*_5*/);
		}

		public override bool SameData(IIfcBase item)
		{
			return this.SameContent(item);
		}

		/// <summary>
		/// Entries are compared directly, so two points referencing different but identical curves
		/// are unequal here, unlike in DeepEquals, which follows references.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null || !(item is IfcPointByDistanceExpression comp)) return false;
			if (DistanceAlong != comp.DistanceAlong) return false;
			if (OffsetLateral != comp.OffsetLateral) return false;
			if (OffsetVertical != comp.OffsetVertical) return false;
			if (OffsetLongitudinal != comp.OffsetLongitudinal) return false;
			if (BasisCurve != comp.BasisCurve) return false;
			return true;
		}
		
		#endregion IfcSharedBase Methods

		#region Hash and Equals

		/// <summary>
		/// Feeds the entries into the CRC in field order and returns its Inverse; Spawn and the
		/// public constructor both use this routine, so any change to the order or set of fields
		/// changes every hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> distanceAlong/*_1*/, Entry<double> offsetLateral/*_2*/, Entry<double> offsetVertical/*_3*/, Entry<double> offsetLongitudinal/*_4*/, Entry<IfcId> basisCurve/*_5*/)
		{
			Crc newHash = new Crc();
			ImportIO.Add(newHash, distanceAlong/*_1*/);
			ImportIO.Add(newHash, offsetLateral/*_2*/);
			ImportIO.Add(newHash, offsetVertical/*_3*/);
			ImportIO.Add(newHash, offsetLongitudinal/*_4*/);
			ImportIO.Add(newHash, basisCurve/*_5*/);
			return newHash.Inverse;
		}
		
		#endregion Hash and Equals
		#region Deep

		/// <summary>
		/// Returns an empty sequence, so this entity names no object to attach to as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Referenced objects are hashed recursively through the database and the offsets by value;
		/// the add-on list stored under this id (null when addOns is null or lacks the id) is
		/// hashed last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc result = new Crc();
			ImportDeepComparison.AddDeepHash(result, Database, DistanceAlong, addOns);
			ImportIO.Add(result, OffsetLateral);
			ImportIO.Add(result, OffsetVertical);
			ImportIO.Add(result, OffsetLongitudinal);
			ImportDeepComparison.AddDeepHash(result, Database, BasisCurve, addOns);
			var selfAddOns = addOns != null && addOns.TryGetValue(IfcId, out var addOnList)
				? addOnList : null;
			result.Add(SharedDeepComparison.DeepHashExpressSet(Database, selfAddOns, addOns, true));
			return result.Inverse;
		}

		/// <summary>
		/// Follows the same fields in the same order as DeepHash, comparing id attributes across
		/// the two databases and finishing with the add-on lists found under each object's own id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcPointByDistanceExpression other)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, this.DistanceAlong, thisAddOns, other.Database,
				other.DistanceAlong, itemAddOns)) return false;
			if (OffsetLateral != other.OffsetLateral) return false;
			if (OffsetVertical != other.OffsetVertical) return false;
			if (OffsetLongitudinal != other.OffsetLongitudinal) return false;
			if (!ImportDeepComparison.DeepEquals(Database, this.BasisCurve, thisAddOns, other.Database,
				other.BasisCurve, itemAddOns)) return false;
			var selfAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOnListSelf)
				? addOnListSelf : null;
			var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var addOnListOther)
				? addOnListOther : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, selfAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
		}

		#endregion Deep

	}
}
