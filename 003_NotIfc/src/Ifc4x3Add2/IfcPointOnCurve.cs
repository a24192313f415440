/*
 * Holds a point entity given by a BasisCurve id and a numeric PointParameter, each kept as an
 * Entry that may be null. The public constructor hashes the two attributes and registers the
 * object at once, while Spawn probes the database with an unregistered instance and returns a
 * content-equal object if one exists. Only BasisCurve is treated as a reference: it is listed,
 * remapped on copy and followed by the deep hash and deep equality, while PointParameter is always
 * compared by value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

using Crc = Obtevia.Crc32;


namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcPointOnCurve : IfcPoint
	{
		#region Members

		/// <summary>
		/// The only id attribute, and therefore the only one remapped by AddCopyTo and followed in
		/// deep comparison.
		/// </summary>
		public readonly Entry<IfcId> BasisCurve;
		public readonly Entry<double> PointParameter;

		#endregion Members

		#region Startup methods

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcPointOnCurve;
		}
		/// <summary>
		/// Registers immediately without checking for duplicates; importers and AddCopyTo use this
		/// path because they supply the id themselves.
		/// </summary>
		public IfcPointOnCurve(IfcDatabase database, IfcId id, Entry<IfcId> basisCurve/*_1*/, Entry<double> pointParameter/*_2*/)
			: this(database, id, basisCurve/*_1*/, pointParameter/*_2*/,
				  ComputeContentHash(basisCurve/*_1*/, pointParameter/*_2*/))
		{
			AddToDatabase();
		}
		
		/// <summary>
		/// Does not register, which keeps the null-database probe built in Spawn out of every
		/// database.
		/// </summary>
		IfcPointOnCurve(IfcDatabase database, IfcId id, Entry<IfcId> basisCurve/*_1*/, Entry<double> pointParameter/*_2*/, uint contentHash)
			: base(database, id, contentHash)
		{
			BasisCurve = basisCurve/*_1*/;
			PointParameter = pointParameter/*_2*/;
		}
		
		public static IfcPointOnCurve Spawn(IfcDatabase db, Entry<IfcId> basisCurve/*_1*/, Entry<double> pointParameter/*_2*/)
		{
			uint contentHash = ComputeContentHash(basisCurve/*_1*/, pointParameter/*_2*/);
			IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcPointOnCurve(null, IfcId.Null, basisCurve/*_1*/, pointParameter/*_2*/, contentHash));
			// The lowest matching id is returned, e.g. matches 9 and 4 give object 4.
			if (existingIds != null) return (IfcPointOnCurve)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
			// A new object gets the current maximum id plus one, e.g. 15 gives 16, and is
			// registered explicitly on the next line.
			IfcPointOnCurve newItem = new IfcPointOnCurve(db, new IfcId(db.MaxIfcId()+1), basisCurve/*_1*/, pointParameter/*_2*/, contentHash);
			newItem.AddToDatabase();
			return newItem;
		}

		/// <summary>
		/// Any parse failure logs an error, sets the flag false and uses a null entry, but the
		/// object is still constructed and registered.
		/// </summary>
		public static (bool, IfcBase) TryPointOnCurveFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			bool result = true;
			string s;
			//0 BasisCurve
			s = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> basisCurve/*_1*/))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcPointOnCurve " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				basisCurve/*_1*/ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			//1 PointParameter
			s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> pointParameter/*_2*/))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcPointOnCurve " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				pointParameter/*_2*/ = new Entry<double>(DataEntry.Null, 0);
			}
			return (result, new IfcPointOnCurve(database, id, basisCurve/*_1*/, pointParameter/*_2*/));
		}

		#endregion Startup methods

		#region Export File Methods

		public override string ToString()
		{
			return this.IfcId.ToIfcString() + "= IFCPOINTONCURVE(" +
				BasisCurve.ToIfcString() + "," +
				PointParameter.ToIfcString() + ");";
		}

		#endregion Export File Methods

		#region IfcSharedBase Methods

		/// <summary>
		/// Yields BasisCurve only when it holds a value that is not a null id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (BasisCurve.Data == DataEntry.Value)
			{
				var value = BasisCurve.Value;
				if (!value.IsNull) yield return BasisCurve.Value;
			}
		}

		/// <summary>
		/// Only the id and BasisCurve go through map; PointParameter is copied unchanged into the
		/// registered copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId newId = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> basisCurve/*_1*/ = ImportExtensions.IfcIdCopy(BasisCurve, map);
			new IfcPointOnCurve(other, newId, basisCurve/*_1*/, PointParameter/*_2*/);
		}

		public override bool SameData(IIfcBase item)
		{
			return this.SameContent(item);
		}

		/// <summary>
		/// Compares by entry, so different curve ids are unequal even if the curves have the same
		/// content.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null || !(item is IfcPointOnCurve comp)) return false;
			if (BasisCurve != comp.BasisCurve) return false;
			if (PointParameter != comp.PointParameter) return false;
			return true;
		}
		
		#endregion IfcSharedBase Methods

		#region Hash and Equals

		/// <summary>
		/// Hashes BasisCurve then PointParameter; both constructors and Spawn depend on this order
		/// staying fixed.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> basisCurve/*_1*/, Entry<double> pointParameter/*_2*/)
		{
			Crc newHash = new Crc();
			ImportIO.Add(newHash, basisCurve/*_1*/);
			ImportIO.Add(newHash, pointParameter/*_2*/);
			return newHash.Inverse;
		}
		
		#endregion Hash and Equals
		#region Deep

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// The curve is hashed recursively, the parameter by value, then the add-on list kept for
		/// this id, or null when none is recorded.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc result = new Crc();
			ImportDeepComparison.AddDeepHash(result, Database, BasisCurve, addOns);
			ImportIO.Add(result, PointParameter);
			var selfAddOns = addOns != null && addOns.TryGetValue(IfcId, out var addOnList)
				? addOnList : null;
			result.Add(SharedDeepComparison.DeepHashExpressSet(Database, selfAddOns, addOns, true));
			return result.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash: the curve is compared across both databases, the parameter by value,
		/// and then the add-on lists of both objects.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcPointOnCurve other)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, this.BasisCurve, thisAddOns, other.Database,
				other.BasisCurve, itemAddOns)) return false;
			if (PointParameter != other.PointParameter) return false;
			var selfAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOnListSelf)
				? addOnListSelf : null;
			var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var addOnListOther)
				? addOnListOther : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, selfAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
		}

		#endregion Deep

	}
}
