/*
 * Models a point connection with an eccentricity: two point references kept by the base class plus
 * three optional doubles for the offsets along local X, Y and Z. Objects come from three routes:
 * parsing a STEP attribute list, Spawn (which returns an existing equal object from the database
 * if there is one) and AddCopyTo (which rebuilds the object in another database through an id
 * map). A CRC32 content hash over all five attributes is computed before construction and handed
 * to the base, and SameContent then compares the fields one by one. DeepHash and DeepEquals follow
 * the point references into their databases and also fold in any add-on lists stored under the
 * object's id. ToString writes the attributes back in the same order the parser reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Provides a type <c>IfcConnectionPointEccentricity</c>
	/// </summary>
	public sealed class IfcConnectionPointEccentricity : IfcConnectionPointGeometry
	{
		/// <summary>
		/// Eccentricity of the connection in one of its local x-direction, which is normally the major axis of an elliptical profile and also for example the local x-direction of the  IfcWallStandardCase; positive is along its axis.
		/// 
		/// </summary>
		 public readonly Entry<double> EccentricityInX;

		/// <summary>
		/// Eccentricity of the connection in one of its local y-direction, which is normally the minor axis of an elliptical profile and for example the local y-direction of the  IfcWallStandardCase; positive when rotated counter clockwise around the local z axis.
		/// 
		/// </summary>
		 public readonly Entry<double> EccentricityInY;

		/// <summary>
		/// Eccentricity of the connection in one of its local z-direction, which is normally along its designated axis.
		/// 
		/// </summary>
		 public readonly Entry<double> EccentricityInZ;

		/// <summary>
		/// The assigned class
		/// </summary>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcConnectionPointEccentricity;
		}

		/// <summary>
		/// IfcConnectionPointEccentricity constructor
		/// Has the same checksum as any other with the same parameters (in the same database)
		/// </summary>
		/// <param name="database">IfcDatabase to register with</param>
		/// <param name="id">File id</param>
		public IfcConnectionPointEccentricity(IfcDatabase database, IfcId id, Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2, Entry<double> eccentricityInX_3, Entry<double> eccentricityInY_4, Entry<double> eccentricityInZ_5) : this(database, id, pointOnRelatingElement_1, pointOnRelatedElement_2, eccentricityInX_3, eccentricityInY_4, eccentricityInZ_5, ComputeContentHash(pointOnRelatingElement_1, pointOnRelatedElement_2, eccentricityInX_3, eccentricityInY_4, eccentricityInZ_5))
		{
			// Only this public constructor registers the object, after the hash is computed; the
			// private one leaves registration to the caller, which lets Spawn build an
			// unregistered lookup probe.
			AddToDatabase();
		}

		/// <summary>
		/// Stores the fields and takes the hash already computed, so Spawn hashes the inputs only
		/// once for both the probe and any new instance.
		/// </summary>
		private IfcConnectionPointEccentricity(IfcDatabase database, IfcId id, Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2, Entry<double> eccentricityInX_3, Entry<double> eccentricityInY_4, Entry<double> eccentricityInZ_5, uint contentHash) : base(database, id, pointOnRelatingElement_1, pointOnRelatedElement_2, contentHash)
		{
			EccentricityInX = eccentricityInX_3;
			EccentricityInY = eccentricityInY_4;
			EccentricityInZ = eccentricityInZ_5;
		}

		/// <summary>IfcConnectionPointEccentricity spawn function</summary>
		/// <param name="db">IfcDatabase to spawn in</param>	
		/// <param name="pointOnRelatingElement_1">Input Entry<IfcId>.</param>
		/// <param name="pointOnRelatedElement_2">Input Entry<IfcId>.</param>
		/// <param name="eccentricityInX_3">Input Entry<double>.</param>
		/// <param name="eccentricityInY_4">Input Entry<double>.</param>
		/// <param name="eccentricityInZ_5">Input Entry<double>.</param>
		/// <returns>New or existing object</returns>
		public static IfcConnectionPointEccentricity Spawn(IfcDatabase db, Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2, Entry<double> eccentricityInX_3, Entry<double> eccentricityInY_4, Entry<double> eccentricityInZ_5)
		{
			var contentHash = ComputeContentHash(pointOnRelatingElement_1, pointOnRelatedElement_2, eccentricityInX_3, eccentricityInY_4, eccentricityInZ_5);
			// The probe has a null database and IfcId.Null and is never added; it serves only as a
			// lookup key, and a null result means no equal object exists yet.
			var foundList = db.ExistingIfcId(new IfcConnectionPointEccentricity(null, IfcId.Null, pointOnRelatingElement_1, pointOnRelatedElement_2, eccentricityInX_3, eccentricityInY_4, eccentricityInZ_5, contentHash));
			if (null != foundList)
			{
				// If several stored objects match, the one with the lowest id is returned, so the
				// result is deterministic: matches #12 and #7 give #7.
				return (IfcConnectionPointEccentricity)db.GetObject(new IfcId(foundList.Select(x => x.Id).Min()));
			}
			// The new id is one past the current maximum (maximum 40 gives #41); AddToDatabase is
			// called here because the private constructor does not register.
			var spawned = new IfcConnectionPointEccentricity(db, new IfcId(db.MaxIfcId() + 1), pointOnRelatingElement_1, pointOnRelatedElement_2, eccentricityInX_3, eccentricityInY_4, eccentricityInZ_5, contentHash);
			spawned.AddToDatabase();
			return spawned;
		}

		/// <summary>
		/// TryConnectionPointEccentricityFromIfcString FromIfcString
		/// </summary>
		/// <param name="database">IfcDatabase</param>
		/// <param name="id">Id</param>
		/// <param name="data">List of comma separated strings</param>
		/// <returns>true if success (and define my)</returns>
		public static (bool, IfcBase) TryConnectionPointEccentricityFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			var success = true;
            // An attribute missing at the end of the list is read as "$", the STEP marker for an
            // unset value, so a short list does not throw an index error.
            var s = 0 < data.Count ? data[0] : "$";
			Entry<IfcId> pointOnRelatingElement_d;
			// The point references are parsed as SELECT values, which is why the parser needs the
			// database.
			if (!s.TrySelectFromIfcString(database, out pointOnRelatingElement_d))
			{
				// A parse failure does not stop parsing: the error is logged, the attribute
				// becomes a Null entry, and the object is still built and returned with success
				// set to false.
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcConnectionPointEccentricity " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
				pointOnRelatingElement_d = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
            s = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> pointOnRelatedElement_d;
			if (!s.TrySelectFromIfcString(database, out pointOnRelatedElement_d))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcConnectionPointEccentricity " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
				pointOnRelatedElement_d = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
            s = 2 < data.Count ? data[2] : "$";
			Entry<double> eccentricityInX_d;
			if (!s.TryFromIfcString(out eccentricityInX_d))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcConnectionPointEccentricity " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				// The fallback entry is flagged DataEntry.Null, so the 0 it carries is not treated
				// as a real eccentricity.
				eccentricityInX_d = new Entry<double>(DataEntry.Null, 0);
			}
            s = 3 < data.Count ? data[3] : "$";
			Entry<double> eccentricityInY_d;
			if (!s.TryFromIfcString(out eccentricityInY_d))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcConnectionPointEccentricity " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				eccentricityInY_d = new Entry<double>(DataEntry.Null, 0);
			}
            s = 4 < data.Count ? data[4] : "$";
			Entry<double> eccentricityInZ_d;
			if (!s.TryFromIfcString(out eccentricityInZ_d))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcConnectionPointEccentricity " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				eccentricityInZ_d = new Entry<double>(DataEntry.Null, 0);
			}

			// The public constructor is used, so the parsed object registers itself under the id
			// read from the file.
			var myIfcBase = new IfcConnectionPointEccentricity(database, id, pointOnRelatingElement_d, pointOnRelatedElement_d, eccentricityInX_d, eccentricityInY_d, eccentricityInZ_d);
			return (success, myIfcBase);
		}


		/// <summary>ToString</summary>
		public override string ToString()
		{
			// The attributes are written in parse order (points, then X, Y, Z), so the text can be
			// read back by TryConnectionPointEccentricityFromIfcString.
			return IfcId.ToIfcString() + "= IFCCONNECTIONPOINTECCENTRICITY(" + PointOnRelatingElement.SelectToIfcString(Database) + "," + PointOnRelatedElement.SelectToIfcString(Database) + "," + EccentricityInX.ToIfcString() + "," + EccentricityInY.ToIfcString() + "," + EccentricityInZ.ToIfcString() + ");";
		}

		// Specification inserts

		/// <inheritdoc />
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// The eccentricities are plain doubles and hold no ids, so the only references are
			// those the base class reports.
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The point references are remapped through map, and the doubles are copied unchanged;
			// the public constructor registers the copy in other, so the local variable is not
			// needed afterward.
			var spawned = new IfcConnectionPointEccentricity(other, IfcId.IfcIdCopy(map), PointOnRelatingElement.IfcIdCopy(map), PointOnRelatedElement.IfcIdCopy(map), EccentricityInX, EccentricityInY, EccentricityInZ);
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (null == item) return false;
			var ifcBase = item as IfcConnectionPointEccentricity;
			if (null == ifcBase) return false;
			if (ClassId() != ifcBase.ClassId()) return false;

			// This compares the stored entries directly and does not follow references; DeepEquals
			// handles content-level comparison of the referenced points.
			if (this.PointOnRelatingElement != ifcBase.PointOnRelatingElement) return false;
			if (this.PointOnRelatedElement != ifcBase.PointOnRelatedElement) return false;
			if (this.EccentricityInX != ifcBase.EccentricityInX) return false;
			if (this.EccentricityInY != ifcBase.EccentricityInY) return false;
			if (this.EccentricityInZ != ifcBase.EccentricityInZ) return false;
			return true;
		}

		/// <summary>
		/// The attributes are added in constructor order. Changing that order or leaving one out
		/// changes every hash, which would break duplicate detection in Spawn.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2, Entry<double> eccentricityInX_3, Entry<double> eccentricityInY_4, Entry<double> eccentricityInZ_5)
		{
			var c = new Crc32();
			ImportIO.Add(c, pointOnRelatingElement_1);
			ImportIO.Add(c, pointOnRelatedElement_2);
			ImportIO.Add(c, eccentricityInX_3);
			ImportIO.Add(c, eccentricityInY_4);
			ImportIO.Add(c, eccentricityInZ_5);
			return c.Inverse;
		}




	
	// Add On
	public override IEnumerable<IfcId> AddOnTo()
	{
		// This type attaches to no other object as an add-on.
		return Enumerable.Empty<IfcId>();
	}
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
	{
		var crc32 = new Crc32();
		// The point references are hashed through the objects they reference in Database, while
		// the eccentricities are hashed by value.
		ImportDeepComparison.AddDeepHash(crc32, Database, PointOnRelatingElement, addOns);
		ImportDeepComparison.AddDeepHash(crc32, Database, PointOnRelatedElement, addOns);
		ImportIO.Add(crc32, EccentricityInX);
		ImportIO.Add(crc32, EccentricityInY);
		ImportIO.Add(crc32, EccentricityInZ);
		// A null add-on dictionary, or no entry for this id, leaves addonCheck null, and that null
		// is passed through as the no-add-ons case.
		var found = false; List<IfcId> addOnList = null; if (null != addOns) { found = addOns.TryGetValue(IfcId, out addOnList); }
		var addonCheck = found ? addOnList : null;
		// The add-on set hash is combined after the attributes, so two objects with equal
		// attributes but different add-ons hash differently.
		crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addonCheck, addOns, true));
		return crc32.Inverse;
	}
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (null == item) return false;
		var ifcBase = item as IfcConnectionPointEccentricity;
		if (null == ifcBase) return false;
		if (ClassId() != ifcBase.ClassId()) return false;
		// Each side resolves its references in its own database with its own add-on map, so
		// objects from different databases can be compared.
		if (!ImportDeepComparison.DeepEquals(Database, PointOnRelatingElement, thisAddOns, ifcBase.Database, ifcBase.PointOnRelatingElement, itemAddOns))
		{
				return false;
		}
		if (!ImportDeepComparison.DeepEquals(Database, PointOnRelatedElement, thisAddOns, ifcBase.Database, ifcBase.PointOnRelatedElement, itemAddOns))
		{
				return false;
		}
		// Only the point references are compared by content; the eccentricity entries are compared
		// directly.
		if (EccentricityInX != ifcBase.EccentricityInX) return false;
		if (EccentricityInY != ifcBase.EccentricityInY) return false;
		if (EccentricityInZ != ifcBase.EccentricityInZ) return false;
		var found = false; List<IfcId> addOnList = null; if (null != thisAddOns) { found = thisAddOns.TryGetValue(IfcId, out addOnList); }
		var addonCheck = found ? addOnList : null;
		// The item's add-ons are looked up under the item's id in the item's map, not under this
		// object's id.
		var foundItem = false; List<IfcId> addOnListItem = null; if (null != itemAddOns) { foundItem = itemAddOns.TryGetValue(ifcBase.IfcId, out addOnListItem); }
		var addonCheckItem = foundItem ? addOnListItem : null;
		// The add-on sets are compared last, after every attribute has matched.
		if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addonCheck, thisAddOns, ifcBase.Database, addonCheckItem, itemAddOns, true)) return false;
		return true;
	}
}
}
