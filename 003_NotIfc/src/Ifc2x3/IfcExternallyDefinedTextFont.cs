/*
 * Represents an externally defined text font whose three attributes are object references
 * inherited from the external-reference base. Objects enter a database either through Spawn, which
 * reuses an equal stored object, or through the public constructor, which registers itself at
 * once; parsing and copying both use that public constructor. Equality and hashing work at two
 * levels: SameContent and ComputeContentHash look at the stored ids, while DeepHash and DeepEquals
 * follow the references into the database together with any add-on lists keyed by an object's id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Runtime.InteropServices;

namespace NotIfc.Ifc2x3
{
public sealed class IfcExternallyDefinedTextFont : IfcExternalReference, IIfcTextFontSelect
{
	public override IfcClassId ClassId()
	{
		return IfcClassId.IfcExternallyDefinedTextFont;
	}

	/// <summary>
	/// Computes the content hash before the base constructor runs, then registers the object, so
	/// every object built this way is in its database immediately.
	/// </summary>
	public IfcExternallyDefinedTextFont
	(
		IfcDatabase        database,
		IfcId              id,
		Entry<IfcId>       location_1,
		Entry<IfcId>       itemReference_2,
		Entry<IfcId>       name_3
	) :
	this                   (database, id, location_1, itemReference_2, name_3, ComputeContentHash(location_1, itemReference_2, name_3))
	{
		AddToDatabase      ();
	}

	/// <summary>
	/// Does not register the object; Spawn uses it both for a lookup probe with no database and for
	/// the final object, which it then adds itself.
	/// </summary>
	private IfcExternallyDefinedTextFont
	(
		IfcDatabase        database,
		IfcId              id,
		Entry<IfcId>       location_1,
		Entry<IfcId>       itemReference_2,
		Entry<IfcId>       name_3,
		UInt32             contentHash
	) :
	base                   (database, id, location_1, itemReference_2, name_3, contentHash)
	{
	}

	public static IfcExternallyDefinedTextFont Spawn
	(
		IfcDatabase db,
		Entry<IfcId>  location_1,
		Entry<IfcId>  itemReference_2,
		Entry<IfcId>  name_3
	)
	{
		UInt32 contentHash = ComputeContentHash(location_1, itemReference_2, name_3);
		// The probe carries the same fields and hash as the wanted object, so the database can
		// search for an equal one without the probe being stored.
		IEnumerable<IfcId> item = db.ExistingIfcId(
			new IfcExternallyDefinedTextFont
			(
				  null, IfcId.Null, location_1, itemReference_2, name_3, contentHash
			)
		);
		// When matches exist the one with the smallest id is returned; otherwise the new object
		// takes the next id after the current maximum, e.g. 41 when the largest is 40.
		if(item != null) return (IfcExternallyDefinedTextFont)db.GetObject(new IfcId(item.Select(x => x.Id).Min()));		
		IfcExternallyDefinedTextFont res =
		new IfcExternallyDefinedTextFont
		(
			db,
			new IfcId(db.MaxIfcId() + 1),
			location_1,
			itemReference_2,
			name_3,
			contentHash
		);
		res.AddToDatabase();
		return res;
	}

	public static
	(Boolean Success, IfcBase? Item)
		TryExternallyDefinedTextFontFromIfcString
	(
		IfcDatabase  database,
		IfcId        id,
		QGuid        _,
		List<String> data
	)
	{
		String arg;
		Boolean good = true;
		// A missing trailing argument is read as "$", so a short argument list is parsed as if the
		// absent attributes had been written that way.
		arg = 0 < data.Count ? data[0] : "$";
		Entry<IfcId> location_1;
		if (!ImportIO.TryFromIfcString(arg, out location_1))
		{
			good = false;
			Messages.Handle(Messages.Type.Error,
			"IfcExternallyDefinedTextFont " + id.ToIfcString() +
			" : Cannot parse Entry<IfcId> from " + arg);
			// A failed parse is logged, marks the result unsuccessful and leaves a null entry, but
			// parsing goes on and the object is still built and registered by the public
			// constructor.
			location_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		arg = 1 < data.Count ? data[1] : "$";
		Entry<IfcId> itemReference_2;
		if (!ImportIO.TryFromIfcString(arg, out itemReference_2))
		{
			good = false;
			Messages.Handle(Messages.Type.Error,
			"IfcExternallyDefinedTextFont " + id.ToIfcString() +
			" : Cannot parse Entry<IfcId> from " + arg);
			itemReference_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		arg = 2 < data.Count ? data[2] : "$";
		Entry<IfcId> name_3;
		if (!ImportIO.TryFromIfcString(arg, out name_3))
		{
			good = false;
			Messages.Handle(Messages.Type.Error,
			"IfcExternallyDefinedTextFont " + id.ToIfcString() +
			" : Cannot parse Entry<IfcId> from " + arg);
			name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		return (
			good,
			new IfcExternallyDefinedTextFont
				(database, id, location_1, itemReference_2, name_3)
		);
	}

	public override String ToString()
	{
		return (
			this.IfcId.ToIfcString() + "= IFCEXTERNALLYDEFINEDTEXTFONT(" +
			Location.SelectToIfcString(Database) + "," +
			ItemReference.SelectToIfcString(Database) + "," +
			Name.SelectToIfcString(Database) + ");"
		);
	}

	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		return base.ReferencedIfcIds()
		;
	}

	/// <summary>
	/// Every id, this object's own included, is translated through the map, and the public
	/// constructor registers the copy in the other database.
	/// </summary>
	public override void AddCopyTo
	(
		Dictionary<IfcId, IfcId> map,
		IfcDatabase    other
	)
	{
		IfcId id = this.IfcId.IfcIdCopy(map);
		Entry<IfcId> location_1 = Location.IfcIdCopy(map);
		Entry<IfcId> itemReference_2 = ItemReference.IfcIdCopy(map);
		Entry<IfcId> name_3 = Name.IfcIdCopy(map);
		new IfcExternallyDefinedTextFont
		(
			other, id, location_1, itemReference_2, name_3
		);
	}

	public override Boolean SameData(IIfcBase? item)
		=> SameContent(item);

	public override Boolean SameContent(IIfcBase? item)
	{
		return item != null &&
			item is IfcExternallyDefinedTextFont cmp &&
			Location == cmp.Location &&
			ItemReference == cmp.ItemReference &&
			Name == cmp.Name
		;
	}

	/// <summary>
	/// Fields are fed to the CRC in declaration order, so reordering these calls changes every
	/// computed hash.
	/// </summary>
	private static UInt32 ComputeContentHash
	(
		Entry<IfcId> location_1,
		Entry<IfcId> itemReference_2,
		Entry<IfcId> name_3
	)
	{
		Crc32 crc = new Crc32();
		crc.Add(location_1);
		crc.Add(itemReference_2);
		crc.Add(name_3);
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
		crc.AddDeepHash      (Database, Location     , addOns);
		crc.AddDeepHash      (Database, ItemReference, addOns);
		crc.AddDeepHash      (Database, Name         , addOns);	
		// Add-on lists are looked up under this object's own id; when there is none, a null list
		// is passed on to be hashed.
		List<IfcId>?QQ           = (addOns != null &&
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
		if (!(item is IfcExternallyDefinedTextFont cmp)) return false;
		if (!Database.DeepEquals(
			Location, thisAddOns, cmp.Database, cmp.Location, itemAddOns))
		{
			return false;
		}
		if (!Database.DeepEquals(
			ItemReference, thisAddOns, cmp.Database, cmp.ItemReference, itemAddOns))
		{
			return false;
		}
		if (!Database.DeepEquals(
			Name, thisAddOns, cmp.Database, cmp.Name, itemAddOns))
		{
			return false;
		}
		// Reached only when all three attributes match; the add-on lists of the two objects are
		// each found under their own id before being compared.
		List<IfcId>? thisQQ = (thisAddOns != null &&
			thisAddOns.TryGetValue(this.IfcId, out List<IfcId>? thisQ)) ? thisQ : null;			

		List<IfcId>? thatQQ = (itemAddOns != null &&
			itemAddOns.TryGetValue(cmp.IfcId, out List<IfcId>? thatQ)) ? thatQ : null;			

		return Database.DeepEqualsExpressSet(
			thisQQ , thisAddOns , cmp.Database, thatQQ , itemAddOns, true);
	}
}
}
