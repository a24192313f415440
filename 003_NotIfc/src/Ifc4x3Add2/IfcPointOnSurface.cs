/*
 * Holds a point entity given by a BasisSurface id and two numeric parameters, U and V, each kept
 * as an Entry that may be null. The public constructor computes a CRC content hash over the three
 * attributes and registers the object, while Spawn first probes the database with an unregistered
 * instance and reuses a content-equal object when one is found. BasisSurface is the only
 * reference: it is listed, remapped when copying into another database and followed recursively by
 * the deep hash and deep equality. The two parameters are always handled by value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

using Crc = Obtevia.Crc32;


namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcPointOnSurface : IfcPoint
	{
		#region Members

		/// <summary>
		/// Sole id attribute; the U and V parameters beside it are numbers and never appear among
		/// referenced ids.
		/// </summary>
		public readonly Entry<IfcId> BasisSurface;
		public readonly Entry<double> PointParameterU;
		public readonly Entry<double> PointParameterV;

		#endregion Members

		#region Startup methods

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcPointOnSurface;
		}
		/// <summary>
		/// Computes the hash and registers at once with no duplicate check, which is the path
		/// parsing and AddCopyTo take when the id is already fixed.
		/// </summary>
		public IfcPointOnSurface(IfcDatabase database, IfcId id, Entry<IfcId> basisSurface/*_1*/, Entry<double> pointParameterU/*_2*/, Entry<double> pointParameterV/*_3*/)
			: this(database, id, basisSurface/*_1*/, pointParameterU/*_2*/, pointParameterV/*_3*/,
				  ComputeContentHash(basisSurface/*_1*/, pointParameterU/*_2*/, pointParameterV/*_3*/))
		{
			AddToDatabase();
		}
		
		/// <summary>
		/// Leaves the object unregistered so Spawn can build a probe with a null database and
		/// IfcId.Null.
		/// </summary>
		IfcPointOnSurface(IfcDatabase database, IfcId id, Entry<IfcId> basisSurface/*_1*/, Entry<double> pointParameterU/*_2*/, Entry<double> pointParameterV/*_3*/, uint contentHash)
			: base(database, id, contentHash)
		{
			BasisSurface = basisSurface/*_1*/;
			PointParameterU = pointParameterU/*_2*/;
			PointParameterV = pointParameterV/*_3*/;
		}
		
		public static IfcPointOnSurface Spawn(IfcDatabase db, Entry<IfcId> basisSurface/*_1*/, Entry<double> pointParameterU/*_2*/, Entry<double> pointParameterV/*_3*/)
		{
			uint contentHash = ComputeContentHash(basisSurface/*_1*/, pointParameterU/*_2*/, pointParameterV/*_3*/);
			IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcPointOnSurface(null, IfcId.Null, basisSurface/*_1*/, pointParameterU/*_2*/, pointParameterV/*_3*/, contentHash));
			// If the database reports matches, the object with the smallest id is returned, e.g.
			// ids 30 and 21 give object 21.
			if (existingIds != null) return (IfcPointOnSurface)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
			// Otherwise the new id is one above the current maximum, e.g. 99 gives 100, and the
			// object is registered on the next line.
			IfcPointOnSurface newItem = new IfcPointOnSurface(db, new IfcId(db.MaxIfcId()+1), basisSurface/*_1*/, pointParameterU/*_2*/, pointParameterV/*_3*/, contentHash);
			newItem.AddToDatabase();
			return newItem;
		}

		/// <summary>
		/// Parses the three attributes by position; each failure logs an error, marks the result
		/// false and falls back to a null entry, and the object is registered regardless.
		/// </summary>
		public static (bool, IfcBase) TryPointOnSurfaceFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			bool result = true;
			string s;
			//0 BasisSurface
			s = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> basisSurface/*_1*/))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcPointOnSurface " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				basisSurface/*_1*/ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			//1 PointParameterU
			s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> pointParameterU/*_2*/))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcPointOnSurface " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				pointParameterU/*_2*/ = new Entry<double>(DataEntry.Null, 0);
			}
			//2 PointParameterV
			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> pointParameterV/*_3*/))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcPointOnSurface " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				pointParameterV/*_3*/ = new Entry<double>(DataEntry.Null, 0);
			}
			return (result, new IfcPointOnSurface(database, id, basisSurface/*_1*/, pointParameterU/*_2*/, pointParameterV/*_3*/));
		}

		#endregion Startup methods

		#region Export File Methods

		/// <summary>
		/// Writes BasisSurface, U and V in the positional order the parser expects.
		/// </summary>
		public override string ToString()
		{
			return this.IfcId.ToIfcString() + "= IFCPOINTONSURFACE(" +
				BasisSurface.ToIfcString() + "," +
				PointParameterU.ToIfcString() + "," +
				PointParameterV.ToIfcString() + ");";
		}

		#endregion Export File Methods

		#region IfcSharedBase Methods

		/// <summary>
		/// Yields BasisSurface only when its entry holds a value and the id is not null.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (BasisSurface.Data == DataEntry.Value)
			{
				var value = BasisSurface.Value;
				if (!value.IsNull) yield return BasisSurface.Value;
			}
		}

		/// <summary>
		/// Remaps this object's id and BasisSurface through map, keeps U and V as they are, and the
		/// public constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId newId = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> basisSurface/*_1*/ = ImportExtensions.IfcIdCopy(BasisSurface, map);
			new IfcPointOnSurface(other, newId, basisSurface/*_1*/, PointParameterU/*_2*/, PointParameterV/*_3*/);
		}

		public override bool SameData(IIfcBase item)
		{
			return this.SameContent(item);
		}

		/// <summary>
		/// Field-by-field entry comparison; surfaces are matched by id only, not by their content.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null || !(item is IfcPointOnSurface comp)) return false;
			if (BasisSurface != comp.BasisSurface) return false;
			if (PointParameterU != comp.PointParameterU) return false;
			if (PointParameterV != comp.PointParameterV) return false;
			return true;
		}
		
		#endregion IfcSharedBase Methods

		#region Hash and Equals

		/// <summary>
		/// Hashes BasisSurface, U and V in that order; the same routine serves Spawn and the public
		/// constructor, so their hashes match.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> basisSurface/*_1*/, Entry<double> pointParameterU/*_2*/, Entry<double> pointParameterV/*_3*/)
		{
			Crc newHash = new Crc();
			ImportIO.Add(newHash, basisSurface/*_1*/);
			ImportIO.Add(newHash, pointParameterU/*_2*/);
			ImportIO.Add(newHash, pointParameterV/*_3*/);
			return newHash.Inverse;
		}
		
		#endregion Hash and Equals
		#region Deep

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// The surface is hashed through the database, U and V by value, then the add-on list for
		/// this id, which is null when addOns is null or has no entry.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc result = new Crc();
			ImportDeepComparison.AddDeepHash(result, Database, BasisSurface, addOns);
			ImportIO.Add(result, PointParameterU);
			ImportIO.Add(result, PointParameterV);
			var selfAddOns = addOns != null && addOns.TryGetValue(IfcId, out var addOnList)
				? addOnList : null;
			result.Add(SharedDeepComparison.DeepHashExpressSet(Database, selfAddOns, addOns, true));
			return result.Inverse;
		}

		/// <summary>
		/// Uses the same fields and order as DeepHash, comparing the surface across both databases
		/// before U, V and the two add-on lists.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcPointOnSurface other)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, this.BasisSurface, thisAddOns, other.Database,
				other.BasisSurface, itemAddOns)) return false;
			if (PointParameterU != other.PointParameterU) return false;
			if (PointParameterV != other.PointParameterV) return false;
			var selfAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOnListSelf)
				? addOnListSelf : null;
			var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var addOnListOther)
				? addOnListOther : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, selfAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
		}

		#endregion Deep

	}
}
