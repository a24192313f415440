/*
 * Represents an extruded area solid: the swept area and position come from the base class, and
 * this type adds a direction reference and a numeric depth. Spawn reuses an equal stored object or
 * creates one with the next free id, the public constructor registers itself in the database, and
 * parsing and copying go through that constructor. Content equality and the content hash use the
 * stored entries directly, while the deep methods follow the three references into the database
 * and treat the depth as a plain value.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Runtime.InteropServices;

namespace NotIfc.Ifc2x3
{
public sealed class IfcExtrudedAreaSolid : IfcSweptAreaSolid
{
	public readonly Entry<IfcId> ExtrudedDirection;
	/// <summary>
	/// Holds a number rather than a reference, so it is never reported by ReferencedIfcIds and is
	/// not remapped when copying.
	/// </summary>
	public readonly Entry<Double> Depth;

	public override IfcClassId ClassId()
	{
		return IfcClassId.IfcExtrudedAreaSolid;
	}

	/// <summary>
	/// The hash covers all four attributes, including the two that are stored by the base class.
	/// </summary>
	public IfcExtrudedAreaSolid
	(
		IfcDatabase        database,
		IfcId              id,
		Entry<IfcId>       sweptArea_1,
		Entry<IfcId>       position_2,
		Entry<IfcId>       extrudedDirection_3,
		Entry<Double>      depth_4
	) :
	this                   (database, id, sweptArea_1, position_2, extrudedDirection_3, depth_4, ComputeContentHash(sweptArea_1, position_2, extrudedDirection_3, depth_4))
	{
		AddToDatabase      ();
	}

	/// <summary>
	/// Passes the inherited attributes and the hash to the base, then sets the two own fields;
	/// nothing is registered here.
	/// </summary>
	private IfcExtrudedAreaSolid
	(
		IfcDatabase        database,
		IfcId              id,
		Entry<IfcId>       sweptArea_1,
		Entry<IfcId>       position_2,
		Entry<IfcId>       extrudedDirection_3,
		Entry<Double>      depth_4,
		UInt32             contentHash
	) :
	base                   (database, id, sweptArea_1, position_2, contentHash)
	{
		ExtrudedDirection = extrudedDirection_3;
		Depth             = depth_4;
	}

	public static IfcExtrudedAreaSolid Spawn
	(
		IfcDatabase db,
		Entry<IfcId>  sweptArea_1,
		Entry<IfcId>  position_2,
		Entry<IfcId>  extrudedDirection_3,
		Entry<Double>  depth_4
	)
	{
		UInt32 contentHash = ComputeContentHash(sweptArea_1, position_2, extrudedDirection_3, depth_4);
		// The probe has no database and a null id, so it exists only to let the database search
		// for an object with equal content.
		IEnumerable<IfcId> item = db.ExistingIfcId(
			new IfcExtrudedAreaSolid
			(
				  null, IfcId.Null, sweptArea_1, position_2, extrudedDirection_3, depth_4, contentHash
			)
		);
		// The smallest matching id wins; otherwise the new id is one past the database's current
		// maximum.
		if(item != null) return (IfcExtrudedAreaSolid)db.GetObject(new IfcId(item.Select(x => x.Id).Min()));		
		IfcExtrudedAreaSolid res =
		new IfcExtrudedAreaSolid
		(
			db,
			new IfcId(db.MaxIfcId() + 1),
			sweptArea_1,
			position_2,
			extrudedDirection_3,
			depth_4,
			contentHash
		);
		res.AddToDatabase();
		return res;
	}

	public static
	(Boolean Success, IfcBase? Item)
		TryExtrudedAreaSolidFromIfcString
	(
		IfcDatabase  database,
		IfcId        id,
		QGuid        _,
		List<String> data
	)
	{
		String arg;
		Boolean good = true;
		// Absent trailing arguments default to "$", so each attribute is always parsed from some
		// string.
		arg = 0 < data.Count ? data[0] : "$";
		Entry<IfcId> sweptArea_1;
		if (!ImportIO.TryFromIfcString(arg, out sweptArea_1))
		{
			good = false;
			Messages.Handle(Messages.Type.Error,
			"IfcExtrudedAreaSolid " + id.ToIfcString() +
			" : Cannot parse Entry<IfcId> from " + arg);
			sweptArea_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		arg = 1 < data.Count ? data[1] : "$";
		Entry<IfcId> position_2;
		if (!ImportIO.TryFromIfcString(arg, out position_2))
		{
			good = false;
			Messages.Handle(Messages.Type.Error,
			"IfcExtrudedAreaSolid " + id.ToIfcString() +
			" : Cannot parse Entry<IfcId> from " + arg);
			position_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		arg = 2 < data.Count ? data[2] : "$";
		Entry<IfcId> extrudedDirection_3;
		if (!ImportIO.TryFromIfcString(arg, out extrudedDirection_3))
		{
			good = false;
			Messages.Handle(Messages.Type.Error,
			"IfcExtrudedAreaSolid " + id.ToIfcString() +
			" : Cannot parse Entry<IfcId> from " + arg);
			extrudedDirection_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		arg = 3 < data.Count ? data[3] : "$";
		Entry<Double> depth_4;
		// Depth uses the numeric parser; on failure it becomes a null entry holding 0 and Success
		// is reported false.
		if (!ImportIO.TryFromIfcString(arg, out depth_4))
		{
			good = false;
			Messages.Handle(Messages.Type.Error,
			"IfcExtrudedAreaSolid " + id.ToIfcString() +
			" : Cannot parse Entry<double> from " + arg);
			depth_4 = new Entry<double>(DataEntry.Null, 0);
		}
		return (
			good,
			new IfcExtrudedAreaSolid
				(database, id, sweptArea_1, position_2, extrudedDirection_3, depth_4)
		);
	}

	public override String ToString()
	{
		// Attributes are written in constructor order, matching the positions read by
		// TryExtrudedAreaSolidFromIfcString.
		return (
			this.IfcId.ToIfcString() + "= IFCEXTRUDEDAREASOLID(" +
			SweptArea.ToIfcString() + "," +
			Position.ToIfcString() + "," +
			ExtrudedDirection.ToIfcString() + "," +
			Depth.ToIfcString() + ");"
		);
	}

	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		// Ids from the swept area and position come first, then the direction if it holds a
		// non-null id.
		foreach (IfcId item in base.ReferencedIfcIds())
		{
			yield return item;
		}

		if (ExtrudedDirection.Data == DataEntry.Value)
		{
			IfcId id = ExtrudedDirection.Value;
			if (!id.IsNull) yield return ExtrudedDirection.Value;
		}
	}

	public override void AddCopyTo
	(
		Dictionary<IfcId, IfcId> map,
		IfcDatabase    other
	)
	{
		IfcId id = this.IfcId.IfcIdCopy(map);
		Entry<IfcId> sweptArea_1 = SweptArea.IfcIdCopy(map);
		Entry<IfcId> position_2 = Position.IfcIdCopy(map);
		Entry<IfcId> extrudedDirection_3 = ExtrudedDirection.IfcIdCopy(map);
		// Depth is passed unchanged because it holds no id to remap.
		new IfcExtrudedAreaSolid
		(
			other, id, sweptArea_1, position_2, extrudedDirection_3, Depth
		);
	}

	public override Boolean SameData(IIfcBase? item)
		=> SameContent(item);

	public override Boolean SameContent(IIfcBase? item)
	{
		// Compares all four entries with ==, the inherited ones included.
		return item != null &&
			item is IfcExtrudedAreaSolid cmp &&
			SweptArea == cmp.SweptArea &&
			Position == cmp.Position &&
			ExtrudedDirection == cmp.ExtrudedDirection &&
			Depth == cmp.Depth
		;
	}

	private static UInt32 ComputeContentHash
	(
		Entry<IfcId> sweptArea_1,
		Entry<IfcId> position_2,
		Entry<IfcId> extrudedDirection_3,
		Entry<Double> depth_4
	)
	{
		Crc32 crc = new Crc32();
		crc.Add(sweptArea_1);
		crc.Add(position_2);
		crc.Add(extrudedDirection_3);
		// Calls are in attribute order; changing the order changes the hash value.
		crc.Add(depth_4);
		return crc.Inverse;
	}

	public override IEnumerable<IfcId> AddOnTo()
	{
		return Enumerable.Empty<IfcId>();
	}

	public override UInt32 DeepHash
	(
		Dictionary<IfcId, List<IfcId>>? addOns,
		Boolean                         callAsAddOn
	)
	{
		Crc32 crc = new Crc32();
		crc.AddDeepHash      (Database, SweptArea        , addOns);
		crc.AddDeepHash      (Database, Position         , addOns);
		crc.AddDeepHash      (Database, ExtrudedDirection, addOns);
		// Depth refers to no object, so its entry is added directly instead of through
		// AddDeepHash.
		crc.Add(Depth);	
		List<IfcId>? QQ           = (addOns != null &&
			addOns.TryGetValue(this.IfcId, out List<IfcId>? q)) ? q : null;			
		crc.Add(               Database.DeepHashExpressSet(QQ, addOns, true));
		return crc.Inverse;
	}

	public override Boolean DeepEquals
	(
		Dictionary<IfcId, List<IfcId>>? thisAddOns,
		IIfcBase?                       item,
		Dictionary<IfcId, List<IfcId>>? itemAddOns,
		Boolean                         callAsAddOn
	)
	{
		if (item == null) return false;
		if (!(item is IfcExtrudedAreaSolid cmp)) return false;
		if (!Database.DeepEquals(
			SweptArea, thisAddOns, cmp.Database, cmp.SweptArea, itemAddOns))
		{
			return false;
		}
		if (!Database.DeepEquals(
			Position, thisAddOns, cmp.Database, cmp.Position, itemAddOns))
		{
			return false;
		}
		if (!Database.DeepEquals(
			ExtrudedDirection, thisAddOns, cmp.Database, cmp.ExtrudedDirection, itemAddOns))
		{
			return false;
		}
		// Depth is compared by value after the three references; add-on lists are checked only
		// when every attribute matches.
		if (Depth != cmp.Depth) return false;
		List<IfcId>? thisQQ = (thisAddOns != null &&
			thisAddOns.TryGetValue(this.IfcId, out List<IfcId>? thisQ)) ? thisQ : null;			

		List<IfcId>? thatQQ = (itemAddOns != null &&
			itemAddOns.TryGetValue(cmp.IfcId, out List<IfcId>? thatQ)) ? thatQ : null;			

		return Database.DeepEqualsExpressSet(
			thisQQ , thisAddOns , cmp.Database, thatQQ , itemAddOns, true);
	}
}
}
