/*
 * Represents a surface model built from a collection of face references. Spawn looks for an equal
 * stored object and reuses it, while parsing and copying build through the public constructor,
 * which registers at once. Content equality and the content hash treat the face collection through
 * the set helpers, and the deep methods follow each referenced face into the database before
 * comparing the add-on lists found under each object's own id.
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
public sealed class IfcFaceBasedSurfaceModel :
	IfcGeometricRepresentationItem,
	IIfcSurfaceOrFaceSurface
{
	public readonly Entry<ReadOnlyCollection<IfcId>> FbsmFaces;

	public override IfcClassId ClassId()
	{
		return IfcClassId.IfcFaceBasedSurfaceModel;
	}

	public IfcFaceBasedSurfaceModel
	(
		IfcDatabase        database,
		IfcId              id,
		Entry<ReadOnlyCollection<IfcId>> fbsmFaces_1
	) :
	this                   (database, id, fbsmFaces_1, ComputeContentHash(fbsmFaces_1))
	{
		AddToDatabase      ();
	}

	/// <summary>
	/// Skips registration; Spawn uses it for the database-less lookup probe and for the object it
	/// then adds itself.
	/// </summary>
	private IfcFaceBasedSurfaceModel
	(
		IfcDatabase        database,
		IfcId              id,
		Entry<ReadOnlyCollection<IfcId>> fbsmFaces_1,
		UInt32             contentHash
	) :
	base                   (database, id, contentHash)
	{
		FbsmFaces         = fbsmFaces_1;
	}

	public static IfcFaceBasedSurfaceModel Spawn
	(
		IfcDatabase db,
		Entry<ReadOnlyCollection<IfcId>>  fbsmFaces_1
	)
	{
		UInt32 contentHash = ComputeContentHash(fbsmFaces_1);
		IEnumerable<IfcId> item = db.ExistingIfcId(
			new IfcFaceBasedSurfaceModel
			(
				  null, IfcId.Null, fbsmFaces_1, contentHash
			)
		);
		// When several stored objects match, the one with the smallest id is returned; otherwise
		// the new id is one past the current maximum.
		if(item != null) return (IfcFaceBasedSurfaceModel)db.GetObject(new IfcId(item.Select(x => x.Id).Min()));		
		IfcFaceBasedSurfaceModel res =
		new IfcFaceBasedSurfaceModel
		(
			db,
			new IfcId(db.MaxIfcId() + 1),
			fbsmFaces_1,
			contentHash
		);
		res.AddToDatabase();
		return res;
	}

	public static
	(Boolean Success, IfcBase? Item)
		TryFaceBasedSurfaceModelFromIfcString
	(
		IfcDatabase  database,
		IfcId        id,
		QGuid        _,
		List<String> data
	)
	{
		String arg;
		Boolean good = true;
		// A missing argument is read as "$" before parsing.
		arg = 0 < data.Count ? data[0] : "$";
		Entry<ReadOnlyCollection<IfcId>> fbsmFaces_1;
		if (!ImportIO.TryFromIfcString(arg, out fbsmFaces_1))
		{
			good = false;
			Messages.Handle(Messages.Type.Error,
			"IfcFaceBasedSurfaceModel " + id.ToIfcString() +
			" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + arg);
			// On failure the entry is null but holds ImportIO.EmptyIfcIdCollection, the error is
			// logged and the object is still created.
			fbsmFaces_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
		}
		return (
			good,
			new IfcFaceBasedSurfaceModel
				(database, id, fbsmFaces_1)
		);
	}

	public override String ToString()
	{
		return (
			this.IfcId.ToIfcString() + "= IFCFACEBASEDSURFACEMODEL(" +
			FbsmFaces.ToIfcString() + ");"
		);
	}

	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		// Yields nothing for an unset entry or null collection, and skips null ids inside the
		// collection.
		if (FbsmFaces.Data == DataEntry.Value &&
			FbsmFaces.Value != null)
		{
			foreach (IfcId id in FbsmFaces.Value.Where(id => !id.IsNull))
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
		// Each face id is translated through the map; the public constructor then registers the
		// copy in the other database.
		IfcId id = this.IfcId.IfcIdCopy(map);
		Entry<ReadOnlyCollection<IfcId>> fbsmFaces_1 = FbsmFaces.IfcIdCopy(map);
		new IfcFaceBasedSurfaceModel
		(
			other, id, fbsmFaces_1
		);
	}

	public override Boolean SameData(IIfcBase? item)
		=> SameContent(item);

	public override Boolean SameContent(IIfcBase? item)
	{
		// No class-id check is needed because the class is sealed, so any match is exactly this
		// type.
		return item != null &&
			item is IfcFaceBasedSurfaceModel cmp &&
			FbsmFaces.ContentEqualsExpressSet(cmp.FbsmFaces)
		;
	}

	private static UInt32 ComputeContentHash
	(
		Entry<ReadOnlyCollection<IfcId>> fbsmFaces_1
	)
	{
		Crc32 crc = new Crc32();
		crc.AddExpressSet(fbsmFaces_1);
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
		// Each referenced face contributes its deep hash, so two models whose faces differ only in
		// their own content hash differently.
		crc.AddDeepHashExpressSet    (Database, FbsmFaces, addOns);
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
		if (!(item is IfcFaceBasedSurfaceModel cmp)) return false;
		// Faces are compared deeply across both databases first; add-on lists are compared only if
		// they match.
		if (!Database.DeepEqualsExpressSet(FbsmFaces, thisAddOns, cmp.Database, cmp.FbsmFaces, itemAddOns))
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
