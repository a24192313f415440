/*
 * Models one grid axis as an immutable record of two entity references, AxisTag and AxisCurve,
 * plus a bool, and covers how it enters, leaves and is compared within an IfcDatabase. Entities
 * arrive by parsing STEP attribute strings in TryGridAxisFromIfcString, by Spawn, which reuses an
 * entity with equal content before allocating a new id, or by AddCopyTo into another database. The
 * content hash computed in the constructor chain feeds the database's duplicate lookup. DeepHash
 * and DeepEquals follow references and add-on sets for structural comparison, and the PartOf and
 * HasIntersections properties scan the database for grids and intersections that point back at
 * this axis.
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
	public sealed class IfcGridAxis : IfcBase
	{
		/// <summary>
		/// AxisTag is written through ImportIO.SelectToIfcString in ToString, unlike the other two
		/// fields, and it is remapped in AddCopyTo like AxisCurve.
		/// </summary>
		public readonly Entry<IfcId> AxisTag;
		public readonly Entry<IfcId> AxisCurve;
		public readonly Entry<bool> SameSense;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcGridAxis;
		}

		/// <summary>
		/// Hashes the attributes and registers the entity at once, so parsing and AddCopyTo add
		/// their results to the database through this call without calling AddToDatabase
		/// themselves.
		/// </summary>
		public IfcGridAxis(IfcDatabase database, IfcId id, Entry<IfcId> axisTag_1, Entry<IfcId> axisCurve_2, Entry<bool> sameSense_3) : this(database, id, axisTag_1, axisCurve_2, sameSense_3, ComputeContentHash(axisTag_1, axisCurve_2, sameSense_3))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Stores fields without registering, so Spawn can build a throwaway probe with a null
		/// database and a precomputed hash.
		/// </summary>
		private IfcGridAxis(IfcDatabase database, IfcId id, Entry<IfcId> axisTag_1, Entry<IfcId> axisCurve_2, Entry<bool> sameSense_3, uint contentHash) : base(database, id, contentHash)
		{
			AxisTag = axisTag_1;
			AxisCurve = axisCurve_2;
			SameSense = sameSense_3;
		}

		/// <returns>
		///  IfcGridAxis
		/// </returns>
		public static IfcGridAxis Spawn(IfcDatabase db, Entry<IfcId> axisTag_1, Entry<IfcId> axisCurve_2, Entry<bool> sameSense_3)
		{
			// The hash is computed once and passed to both the probe and the real entity, so the
			// two always agree.
			uint contentHash = ComputeContentHash(axisTag_1, axisCurve_2, sameSense_3);
			// A non-null result is taken as the ids of entities whose content matches; the probe
			// itself is never added to the database.
			IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcGridAxis(null, IfcId.Null, axisTag_1, axisCurve_2, sameSense_3, contentHash));
			if (existing != null)
			{
				// With several matches the lowest numeric id wins: matches #12 and #7 return
				// entity #7.
				return (IfcGridAxis)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			}

			// New ids follow the current maximum, so with a maximum of 41 the axis becomes id 42.
			IfcGridAxis ret = new IfcGridAxis(db, new IfcId(db.MaxIfcId() + 1), axisTag_1, axisCurve_2, sameSense_3, contentHash);

			// The private constructor skips registration, so it happens here once the id is fixed.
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
		/// IfcGridAxis
		/// </returns>
		public static (bool, IfcBase) TryGridAxisFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			var allOk = true;
			string s;
			// Attributes are positional, and a list shorter than three reads each missing slot as
			// "$", the STEP unset marker; with two items, SameSense is parsed from "$".
			s = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> AxisTag_1))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcGridAxis " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				// On a parse failure the error is reported, the flag is cleared and the attribute
				// is set to Null, so the entity can still be built.
				AxisTag_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> AxisCurve_2))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcGridAxis " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				AxisCurve_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<bool> SameSense_3))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcGridAxis " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + s);
				SameSense_3 = new Entry<bool>(DataEntry.Null, false);
			}

			// The entity is created and registered even when allOk is false; callers see a failure
			// only through the returned flag.
			var ret = new IfcGridAxis(database, id, AxisTag_1, AxisCurve_2, SameSense_3);

			return (allOk, ret);
		}

		public override string ToString()
		{
			return IfcId.ToIfcString() +
				"= IFCGRIDAXIS(" +
				ImportIO.SelectToIfcString(AxisTag, Database) + "," +
				AxisCurve.ToIfcString() + "," +
				SameSense.ToIfcString() +
				");";
		}


		/// <summary>
		/// Gets IfcIds referenced from this entity
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Only entries holding a value with a non-null id are yielded; SameSense carries no
			// reference and is skipped.
			if (AxisTag.Data == DataEntry.Value)
			{
				var c = AxisTag.Value;
				if (!c.IsNull)
					yield return AxisTag.Value;
			}
			if (AxisCurve.Data == DataEntry.Value)
			{
				var c = AxisCurve.Value;
				if (!c.IsNull)
					yield return AxisCurve.Value;
			}
		}

		/// <summary>
		/// Remaps this id and both references through map, copies SameSense unchanged as plain
		/// data, and lets the public constructor register the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
            var axisTag = AxisTag.IfcIdCopy(map);
            var axisCurve = AxisCurve.IfcIdCopy(map);
			new IfcGridAxis(other, id, axisTag, axisCurve, SameSense);
		}
		/// <summary>
		/// Every attribute is part of the content, so data equality and content equality coincide
		/// here.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			// The leading false only lets each condition begin with ||; a null item, another type
			// or any differing field gives false.
			if (false
				    || item == null
					|| !(item is IfcGridAxis cast)
					|| AxisTag != cast.AxisTag
					|| AxisCurve != cast.AxisCurve
					|| SameSense != cast.SameSense
				)
			{
				return false;
			}

			return true;
		}
		/// <summary>
		/// The order of the three Add calls defines the hash used for duplicate lookup, so it must
		/// stay the same for the probe and for stored entities.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> axisTag_1, Entry<IfcId> axisCurve_2, Entry<bool> sameSense_3) 
		{
			var crc32 = new Crc32();
			ImportIO.Add(crc32, axisTag_1);
			ImportIO.Add(crc32, axisCurve_2);
			ImportIO.Add(crc32, sameSense_3);
			return crc32.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// References are hashed through AddDeepHash with the database and add-ons rather than as
		/// raw ids; callAsAddOn is not read.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, AxisTag, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, AxisCurve, addOns);
			ImportIO.Add(crc32, SameSense);

			// Add-on ids registered for this entity are folded in last; a null list is passed when
			// addOns is null or has no entry for this id.
			var addOn = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> _addOn)) ? _addOn : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));

			return crc32.Inverse;
		}
		/// <summary>
		/// Checks the fields in the same order as DeepHash and stops at the first difference, then
		/// compares the add-on sets, each looked up in its own dictionary.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcGridAxis cast))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, AxisTag, thisAddOns, cast.Database, cast.AxisTag, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, AxisCurve, thisAddOns, cast.Database, cast.AxisCurve, itemAddOns))
				return false;
			if (SameSense != cast.SameSense)
				return false;

			var thisAddOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> _thisAddOn)) ? _thisAddOn : null;
			var itemAddOn = (itemAddOns != null && itemAddOns.TryGetValue(cast.IfcId, out List<IfcId> _itemAddOn)) ? _itemAddOn : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, cast.Database, itemAddOn, itemAddOns, true);
		}

		/// <summary>
		/// Each inverse property rescans every IfcGrid on each enumeration, so its cost grows with
		/// the number of grids; a grid matches when its axis list is set, non-null and contains
		/// this id.
		/// </summary>
		[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "By design to be consistent with IFC")]
		public IEnumerable<IfcGrid> PartOfW =>
			from i in Database.GetAllEntitiesOfType(IfcClassId.IfcGrid)
			let x = (IfcGrid)i
			where false
				|| x.WAxes.Data == DataEntry.Value && x.WAxes.Value != null && x.WAxes.Value.Contains(IfcId)
            select x;

		[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "By design to be consistent with IFC")]
		public IEnumerable<IfcGrid> PartOfV =>
			from i in Database.GetAllEntitiesOfType(IfcClassId.IfcGrid)
			let x = (IfcGrid)i
			where false
				|| x.VAxes.Data == DataEntry.Value && x.VAxes.Value != null && x.VAxes.Value.Contains(IfcId)
            select x;

		[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "By design to be consistent with IFC")]
		public IEnumerable<IfcGrid> PartOfU =>
			from i in Database.GetAllEntitiesOfType(IfcClassId.IfcGrid)
			let x = (IfcGrid)i
			where false
				|| x.UAxes.Data == DataEntry.Value && x.UAxes.Value != null && x.UAxes.Value.Contains(IfcId)
            select x;

		/// <summary>
		/// Does the same scan over IfcVirtualGridIntersection entities, matching on
		/// IntersectingAxes.
		/// </summary>
		[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "By design to be consistent with IFC")]
		public IEnumerable<IfcVirtualGridIntersection> HasIntersections =>
			from i in Database.GetAllEntitiesOfType(IfcClassId.IfcVirtualGridIntersection)
			let x = (IfcVirtualGridIntersection)i
			where false
				|| x.IntersectingAxes.Data == DataEntry.Value && x.IntersectingAxes.Value != null && x.IntersectingAxes.Value.Contains(IfcId)
            select x;

	}
}
