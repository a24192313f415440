/*
 * Represents a face whose only attribute is a collection of references to its bounds. The hashing
 * constructor is protected so derived types can supply their own hash, and the comparisons check
 * that the other object's ClassId is exactly IfcFace, so a derived object reporting another class
 * id never compares equal to a plain face. Hashing and comparison handle Bounds through the set
 * helpers rather than element by element, and the deep methods follow each bound into the
 * database.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Runtime.InteropServices;

namespace NotIfc.Ifc2x3
{
public class IfcFace : IfcTopologicalRepresentationItem
{
	public readonly Entry<ReadOnlyCollection<IfcId>> Bounds;

	public override IfcClassId ClassId()
	{
		return IfcClassId.IfcFace;
	}

	public IfcFace
	(
		IfcDatabase        database,
		IfcId              id,
		Entry<ReadOnlyCollection<IfcId>> bounds_1
	) :
	this                   (database, id, bounds_1, ComputeContentHash(bounds_1))
	{
		AddToDatabase      ();
	}

	/// <summary>
	/// Stores the collection entry without registering the object; only the public constructor and
	/// Spawn add it to a database.
	/// </summary>
	protected IfcFace
	(
		IfcDatabase        database,
		IfcId              id,
		Entry<ReadOnlyCollection<IfcId>> bounds_1,
		UInt32             contentHash
	) :
	base                   (database, id, contentHash)
	{
		Bounds = bounds_1;
	}

	public static IfcFace Spawn
	(
		IfcDatabase db,
		Entry<ReadOnlyCollection<IfcId>>  bounds_1
	)
	{
		// The probe and the final object share this hash, so the lookup and the stored object
		// agree on content.
		UInt32 contentHash = ComputeContentHash(bounds_1);
		IEnumerable<IfcId> item = db.ExistingIfcId(
			new IfcFace
			(
				  null, IfcId.Null, bounds_1, contentHash
			)
		);
		// Returns the smallest matching id when an equal face exists; otherwise creates one with
		// the next id after the maximum.
		if(item != null) return (IfcFace)db.GetObject(new IfcId(item.Select(x => x.Id).Min()));		
		IfcFace res =
		new IfcFace
		(
			db,
			new IfcId(db.MaxIfcId() + 1),
			bounds_1,
			contentHash
		);
		res.AddToDatabase();
		return res;
	}

	public static
	(Boolean Success, IfcBase? Item)
		TryFaceFromIfcString
	(
		IfcDatabase  database,
		IfcId        id,
		QGuid        _,
		List<String> data
	)
	{
		String arg;
		Boolean good = true;
		arg = 0 < data.Count ? data[0] : "$";
		Entry<ReadOnlyCollection<IfcId>> bounds_1;
		if (!ImportIO.TryFromIfcString(arg, out bounds_1))
		{
			good = false;
			Messages.Handle(Messages.Type.Error,
			"IfcFace " + id.ToIfcString() +
			" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + arg);
			// A failed parse is logged and leaves a null entry holding
			// ImportIO.EmptyIfcIdCollection rather than a null reference; the face is still built.
			bounds_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
		}
		return (
			good,
			new IfcFace
				(database, id, bounds_1)
		);
	}

	public override String ToString()
	{
		return (
			this.IfcId.ToIfcString() + "= IFCFACE(" +
			Bounds.ToIfcString() + ");"
		);
	}

	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		// Requires both a value entry and a non-null collection; null ids inside are filtered out,
		// so a collection of #5, a null id and #7 yields #5 and #7.
		if (Bounds.Data == DataEntry.Value &&
			Bounds.Value != null)
		{
			foreach (IfcId id in Bounds.Value.Where(id => !id.IsNull))
			{
				yield return id;
			}
		}
	}

	public override void AddCopyTo
	(
		Dictionary<IfcId, IfcId> map,
		IfcDatabase    other
	)
	{
		IfcId id = this.IfcId.IfcIdCopy(map);
		Entry<ReadOnlyCollection<IfcId>> bounds_1 = Bounds.IfcIdCopy(map);
		new IfcFace
		(
			other, id, bounds_1
		);
	}

	public override Boolean SameData(IIfcBase? item)
		=> SameContent(item);

	public override Boolean SameContent(IIfcBase? item)
	{
		// The exact class-id check keeps an object of a derived class from matching a plain face
		// even when its bounds are equal.
		return item != null &&
			item is IfcFace cmp &&
			IfcClassId.IfcFace == cmp.ClassId() &&
			Bounds.ContentEqualsExpressSet(cmp.Bounds)
		;
	}

	private static UInt32 ComputeContentHash
	(
		Entry<ReadOnlyCollection<IfcId>> bounds_1
	)
	{
		Crc32 crc = new Crc32();
		// The collection is hashed through the set helper, the same treatment SameContent uses for
		// comparison.
		crc.AddExpressSet(bounds_1);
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
		crc.AddDeepHashExpressSet    (Database, Bounds, addOns);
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
		if (!(item is IfcFace cmp)) return false;
		// Same exact class-id rule as SameContent, applied before the bounds are followed into the
		// database.
		if (IfcClassId.IfcFace != cmp.ClassId()) return false;
		if (!Database.DeepEqualsExpressSet(Bounds, thisAddOns, cmp.Database, cmp.Bounds, itemAddOns))
		{
			return false;
		}
		List<IfcId>? thisQQ = (thisAddOns != null &&
			thisAddOns.TryGetValue(this.IfcId, out List<IfcId>? thisQ)) ? thisQ : null;			

		List<IfcId>? thatQQ = (itemAddOns != null &&
			itemAddOns.TryGetValue(cmp.IfcId, out List<IfcId>? thatQ)) ? thatQ : null;			

		return Database.DeepEqualsExpressSet(
			thisQQ , thisAddOns , cmp.Database, thatQQ , itemAddOns, true);
	}
}
}
