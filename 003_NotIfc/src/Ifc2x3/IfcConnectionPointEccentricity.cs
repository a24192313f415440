/*
 * Models a connection point that adds offsets along X, Y and Z to the two point references it
 * inherits, and keeps each instance in an IfcDatabase. Objects are made in three ways. Spawn
 * reuses an equal stored object or registers a new one.
 * TryConnectionPointEccentricityFromIfcString builds one from parsed text arguments. AddCopyTo
 * rebuilds one in another database with remapped ids. Construction and lookup share
 * ComputeContentHash, and SameContent, DeepHash and DeepEquals all take the five fields in one
 * fixed order.
 */
using System.Collections.Generic;
using NotIfc;
using System.Linq;
using System;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcConnectionPointEccentricity : IfcConnectionPointGeometry
	{
		// inherits from IfcConnectionPointGeometry
		//  PointOnRelatingElement	 : IfcConnectionPointGeometry.PointOnRelatingElement
		//  PointOnRelatedElement	 : IfcConnectionPointGeometry.PointOnRelatedElement
		public readonly Entry<double> EccentricityInX;	// IfcLengthMeasure
		public readonly Entry<double> EccentricityInY;	// IfcLengthMeasure
		public readonly Entry<double> EccentricityInZ;	// IfcLengthMeasure
		public override IfcClassId ClassId() { return IfcClassId.IfcConnectionPointEccentricity; }

		/// <summary>
		/// Computes the content hash over all five fields, lets the private constructor set them,
		/// then registers the finished object with AddToDatabase.
		/// </summary>
		public IfcConnectionPointEccentricity(IfcDatabase database, IfcId id, Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2, Entry<double> eccentricityInX_3, Entry<double> eccentricityInY_4, Entry<double> eccentricityInZ_5)
		: this(database, id, pointOnRelatingElement_1, pointOnRelatedElement_2, eccentricityInX_3, eccentricityInY_4, eccentricityInZ_5, ComputeContentHash(pointOnRelatingElement_1, pointOnRelatedElement_2, eccentricityInX_3, eccentricityInY_4, eccentricityInZ_5)) { AddToDatabase(); }
		/// <summary>
		/// Takes a precomputed hash and does not call AddToDatabase itself, which lets Spawn build
		/// a probe with a null database and IfcId.Null just to search for matches. The hash goes to
		/// the protected base constructor, so the stored hash covers all five fields and not only
		/// the two points.
		/// </summary>
		private IfcConnectionPointEccentricity(IfcDatabase database, IfcId id, Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2, Entry<double> eccentricityInX_3, Entry<double> eccentricityInY_4, Entry<double> eccentricityInZ_5, uint contentHash) : base(database, id, pointOnRelatingElement_1, pointOnRelatedElement_2, contentHash) {
			EccentricityInX = eccentricityInX_3;
			EccentricityInY = eccentricityInY_4;
			EccentricityInZ = eccentricityInZ_5;
		}
		/// <summary>
		/// Returns an equal object if the database already holds one; otherwise it creates and
		/// registers a new one.
		/// </summary>
		public static IfcConnectionPointEccentricity Spawn(IfcDatabase db, Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2, Entry<double> eccentricityInX_3, Entry<double> eccentricityInY_4, Entry<double> eccentricityInZ_5) {
			uint contentHash = ComputeContentHash(pointOnRelatingElement_1, pointOnRelatedElement_2, eccentricityInX_3, eccentricityInY_4, eccentricityInZ_5);
			var existingIfcIds = db.ExistingIfcId(new IfcConnectionPointEccentricity(null, IfcId.Null, pointOnRelatingElement_1, pointOnRelatedElement_2, eccentricityInX_3, eccentricityInY_4, eccentricityInZ_5, contentHash));
			// A non-null result is taken to mean that matching objects exist.
			if(existingIfcIds != null)
				return (IfcConnectionPointEccentricity)db.GetObject(new IfcId(existingIfcIds.Select(x => x.Id).Min())); // return first match
			// A new object takes the next id after the database's current maximum; with a maximum
			// of 40 the new id is 41.
			IfcConnectionPointEccentricity result = new IfcConnectionPointEccentricity(db, new IfcId(db.MaxIfcId()+1), pointOnRelatingElement_1, pointOnRelatedElement_2, eccentricityInX_3, eccentricityInY_4, eccentricityInZ_5, contentHash);
			result.AddToDatabase();
			return result;
		}

		/// <summary>
		/// Reads the five positional arguments in declaration order and treats a missing one as
		/// "$". A failed argument is logged as an error and replaced by a null entry, so an object
		/// is still built; the returned flag only says whether every field parsed.
		/// </summary>
		public static (bool, IfcBase) TryConnectionPointEccentricityFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid ifcguid, List<string> data) {
			var success = true;

			string dataString = (0 < data.Count ? data[0] : "$");
			Entry<IfcId> pointOnRelatingElement_1;
			// The point references go through the select parser, which is given the database.
			if(!ImportIO.TrySelectFromIfcString(dataString, database, out pointOnRelatingElement_1)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, ($"{nameof(IfcConnectionPointEccentricity)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {dataString}"));
				pointOnRelatingElement_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (1 < data.Count ? data[1] : "$");
			Entry<IfcId> pointOnRelatedElement_2;
			if(!ImportIO.TrySelectFromIfcString(dataString, database, out pointOnRelatedElement_2)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, ($"{nameof(IfcConnectionPointEccentricity)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {dataString}"));
				pointOnRelatedElement_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (2 < data.Count ? data[2] : "$");
			Entry<double> eccentricityInX_3;
			// The offsets use the plain double parser, which needs no database.
			if(!ImportIO.TryFromIfcString(dataString, out eccentricityInX_3)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, ($"{nameof(IfcConnectionPointEccentricity)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {dataString}"));
				eccentricityInX_3 = new Entry<double>(DataEntry.Null, default(double));
			}
			dataString = (3 < data.Count ? data[3] : "$");
			Entry<double> eccentricityInY_4;
			if(!ImportIO.TryFromIfcString(dataString, out eccentricityInY_4)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, ($"{nameof(IfcConnectionPointEccentricity)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {dataString}"));
				eccentricityInY_4 = new Entry<double>(DataEntry.Null, default(double));
			}
			dataString = (4 < data.Count ? data[4] : "$");
			Entry<double> eccentricityInZ_5;
			if(!ImportIO.TryFromIfcString(dataString, out eccentricityInZ_5)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, ($"{nameof(IfcConnectionPointEccentricity)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {dataString}"));
				eccentricityInZ_5 = new Entry<double>(DataEntry.Null, default(double));
			}

			// The public constructor is used, so the object is added to the database even when
			// success is false.
			return (success, new IfcConnectionPointEccentricity(database, id, pointOnRelatingElement_1, pointOnRelatedElement_2, eccentricityInX_3, eccentricityInY_4, eccentricityInZ_5));
		}

		/// <summary>
		/// Writes one entity line with the arguments in the order the parser reads them: references
		/// through the select writer, offsets through the plain writer.
		/// </summary>
		public override string ToString() {
			string dataString =
				$"{ImportIO.ToIfcString(IfcId)}= IFCCONNECTIONPOINTECCENTRICITY("
				+ $"{ImportIO.SelectToIfcString(PointOnRelatingElement, Database)},"
				+ $"{ImportIO.SelectToIfcString(PointOnRelatedElement, Database)},"
				+ $"{ImportIO.ToIfcString(EccentricityInX)},"
				+ $"{ImportIO.ToIfcString(EccentricityInY)},"
				+ $"{ImportIO.ToIfcString(EccentricityInZ)});";
			return dataString;
		}

		/// <summary>
		/// The offsets are numbers, not references, so the only referenced ids are the two points
		/// handled by the base class.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			foreach (var item in base.ReferencedIfcIds())
				yield return item;
		}

		/// <summary>
		/// Translates the object's own id and both point references through map and copies the
		/// offsets unchanged. The public constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var ifcId = IfcId.IfcIdCopy(map);
			var pointOnRelatingElement = PointOnRelatingElement.IfcIdCopy(map);
			var pointOnRelatedElement = PointOnRelatedElement.IfcIdCopy(map);
			var target = new IfcConnectionPointEccentricity(other, ifcId, pointOnRelatingElement, pointOnRelatedElement, EccentricityInX, EccentricityInY, EccentricityInZ);
		}

		public override bool SameData(IIfcBase item) => SameContent(item);
		/// <summary>
		/// The class is sealed, so the type test alone rules out other classes. Fields are then
		/// compared in declaration order, and the first difference returns false.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if(item == null)
				return false;
			if(item is IfcConnectionPointEccentricity i)
			{
				if(PointOnRelatingElement != i.PointOnRelatingElement)
					return false;
				if(PointOnRelatedElement != i.PointOnRelatedElement)
					return false;
				if(EccentricityInX != i.EccentricityInX)
					return false;
				if(EccentricityInY != i.EccentricityInY)
					return false;
				if(EccentricityInZ != i.EccentricityInZ)
					return false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// CRC32 over the five fields in declaration order. Changing the order or set of Add calls
		/// changes the hash, so the probe in Spawn and the stored objects must be hashed the same
		/// way.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2, Entry<double> eccentricityInX_3, Entry<double> eccentricityInY_4, Entry<double> eccentricityInZ_5) {
			var crc = new Obtevia.Crc32();
			crc.Add(pointOnRelatingElement_1);
			crc.Add(pointOnRelatedElement_2);
			crc.Add(eccentricityInX_3);
			crc.Add(eccentricityInY_4);
			crc.Add(eccentricityInZ_5);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// Hashes the references through AddDeepHash, so the referenced objects' content counts,
		/// and hashes the offsets directly. The add-on list stored under this object's id, or null
		/// if there is none, is folded in last, following the order DeepEquals compares.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new Obtevia.Crc32();
			crc.AddDeepHash(Database, PointOnRelatingElement, addOns);
			crc.AddDeepHash(Database, PointOnRelatedElement, addOns);
			crc.Add(EccentricityInX);
			crc.Add(EccentricityInY);
			crc.Add(EccentricityInZ);
			List<IfcId> ifcIds = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> value)) ? value : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ifcIds, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Compares the points across both databases by content rather than by id and the offsets
		/// by value. Each side's add-on list is then looked up under its own id and compared as a
		/// set.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item == null) return false;
			if(item is IfcConnectionPointEccentricity i) {
				if(!Database.DeepEquals(PointOnRelatingElement, thisAddOns, i.Database, i.PointOnRelatingElement,  itemAddOns))
					return false;

				if(!Database.DeepEquals(PointOnRelatedElement, thisAddOns, i.Database, i.PointOnRelatedElement,  itemAddOns))
					return false;

				if(EccentricityInX != i.EccentricityInX)
					return false;

				if(EccentricityInY != i.EccentricityInY)
					return false;

				if(EccentricityInZ != i.EccentricityInZ)
					return false;


				List<IfcId> thisList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisValue)) ? thisValue : null;
				List<IfcId> itemList = (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> itemValue)) ? itemValue : null;
				return SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, i.Database, itemList, itemAddOns, true);
			}
			return false;
		}
	}
}
