/*
 * Models a connection given by two point references, one on the relating element and one on the
 * related element, and serves as the base that IfcConnectionPointEccentricity extends.
 * Construction, reuse of equal objects through Spawn, parsing from text arguments, writing back to
 * text, copying across databases, and content and deep comparison all follow one pattern. A
 * content hash over both references is computed before each object is stored. Its comparisons also
 * check the class id, so a derived object does not count as equal to a plain one.
 */
using System.Collections.Generic;
using NotIfc;
using System.Linq;
using System;

namespace NotIfc.Ifc2x3
{
	public class IfcConnectionPointGeometry : IfcConnectionGeometry
	{
		// inherits from IfcConnectionGeometry
		public readonly Entry<IfcId> PointOnRelatingElement;
		public readonly Entry<IfcId> PointOnRelatedElement;
		public override IfcClassId ClassId() { return IfcClassId.IfcConnectionPointGeometry; }

		/// <summary>
		/// Registers the object after the protected constructor has set both fields.
		/// </summary>
		public IfcConnectionPointGeometry(IfcDatabase database, IfcId id, Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2)
		: this(database, id, pointOnRelatingElement_1, pointOnRelatedElement_2, ComputeContentHash(pointOnRelatingElement_1, pointOnRelatedElement_2)) { AddToDatabase(); }
		/// <summary>
		/// Protected so that subclasses can pass a hash computed over their own larger set of
		/// fields; it does not register the object.
		/// </summary>
		protected IfcConnectionPointGeometry(IfcDatabase database, IfcId id, Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2, uint contentHash) : base(database, id, contentHash) {
			PointOnRelatingElement = pointOnRelatingElement_1;
			PointOnRelatedElement = pointOnRelatedElement_2;
		}
		/// <summary>
		/// Searches for an equal object first and returns the one with the lowest id. Otherwise it
		/// builds one at the database's maximum id plus one and registers it. The probe uses a null
		/// database and IfcId.Null and goes through the constructor that does not register.
		/// </summary>
		public static IfcConnectionPointGeometry Spawn(IfcDatabase db, Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2) {
			uint contentHash = ComputeContentHash(pointOnRelatingElement_1, pointOnRelatedElement_2);
			var existingIfcIds = db.ExistingIfcId(new IfcConnectionPointGeometry(null, IfcId.Null, pointOnRelatingElement_1, pointOnRelatedElement_2, contentHash));
			if(existingIfcIds != null)
				return (IfcConnectionPointGeometry)db.GetObject(new IfcId(existingIfcIds.Select(x => x.Id).Min())); // return first match
			IfcConnectionPointGeometry result = new IfcConnectionPointGeometry(db, new IfcId(db.MaxIfcId()+1), pointOnRelatingElement_1, pointOnRelatedElement_2, contentHash);
			result.AddToDatabase();
			return result;
		}

		/// <summary>
		/// Reads both reference arguments with the select parser and treats a missing argument as
		/// "$". A failure logs an error, sets a null entry and clears the success flag, but the
		/// object is still built and registered.
		/// </summary>
		public static (bool, IfcBase) TryConnectionPointGeometryFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid ifcguid, List<string> data) {
			var success = true;

			string dataString = (0 < data.Count ? data[0] : "$");
			Entry<IfcId> pointOnRelatingElement_1;
			if(!ImportIO.TrySelectFromIfcString(dataString, database, out pointOnRelatingElement_1)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, ($"{nameof(IfcConnectionPointGeometry)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {dataString}"));
				pointOnRelatingElement_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (1 < data.Count ? data[1] : "$");
			Entry<IfcId> pointOnRelatedElement_2;
			if(!ImportIO.TrySelectFromIfcString(dataString, database, out pointOnRelatedElement_2)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, ($"{nameof(IfcConnectionPointGeometry)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {dataString}"));
				pointOnRelatedElement_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			return (success, new IfcConnectionPointGeometry(database, id, pointOnRelatingElement_1, pointOnRelatedElement_2));
		}

		/// <summary>
		/// Emits the two references in the same order the parser reads them.
		/// </summary>
		public override string ToString() {
			string dataString =
				$"{ImportIO.ToIfcString(IfcId)}= IFCCONNECTIONPOINTGEOMETRY("
				+ $"{ImportIO.SelectToIfcString(PointOnRelatingElement, Database)},"
				+ $"{ImportIO.SelectToIfcString(PointOnRelatedElement, Database)});";
			return dataString;
		}

		/// <summary>
		/// Yields only references that hold a value and are not the null id, so an unset field or
		/// one that failed to parse adds nothing.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			if(PointOnRelatingElement.Data == DataEntry.Value && !PointOnRelatingElement.Value.IsNull) {
				yield return PointOnRelatingElement.Value;
			}
			if(PointOnRelatedElement.Data == DataEntry.Value && !PointOnRelatedElement.Value.IsNull) {
				yield return PointOnRelatedElement.Value;
			}
		}

		/// <summary>
		/// Translates this object's id and both references through map; the public constructor
		/// registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var ifcId = IfcId.IfcIdCopy(map);
			var pointOnRelatingElement = PointOnRelatingElement.IfcIdCopy(map);
			var pointOnRelatedElement = PointOnRelatedElement.IfcIdCopy(map);
			var target = new IfcConnectionPointGeometry(other, ifcId, pointOnRelatingElement, pointOnRelatedElement);
		}

		public override bool SameData(IIfcBase item) => SameContent(item);
		public override bool SameContent(IIfcBase item)
		{
			if(item == null)
				return false;
			if(item is IfcConnectionPointGeometry i)
			{
				// The type test also accepts subclasses such as IfcConnectionPointEccentricity, so
				// this class id check is what stops a derived object with the same two points from
				// counting as equal.
				if(IfcClassId.IfcConnectionPointGeometry != i.ClassId())
					return false;
				if(PointOnRelatingElement != i.PointOnRelatingElement)
					return false;
				if(PointOnRelatedElement != i.PointOnRelatedElement)
					return false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// CRC32 of both references in order; the same value is computed for the probe in Spawn and
		/// at construction.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2) {
			var crc = new Obtevia.Crc32();
			crc.Add(pointOnRelatingElement_1);
			crc.Add(pointOnRelatedElement_2);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// Hashes both references by content, then the add-on list stored under this object's id,
		/// or null if none, in the same order DeepEquals compares them.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new Obtevia.Crc32();
			crc.AddDeepHash(Database, PointOnRelatingElement, addOns);
			crc.AddDeepHash(Database, PointOnRelatedElement, addOns);
			List<IfcId> ifcIds = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> value)) ? value : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ifcIds, addOns, true));
			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item == null) return false;
			if(item is IfcConnectionPointGeometry i) {
				// As in SameContent, this excludes subclasses that pass the type test.
				if(IfcClassId.IfcConnectionPointGeometry != i.ClassId()) return false;
				if(!Database.DeepEquals(PointOnRelatingElement, thisAddOns, i.Database, i.PointOnRelatingElement,  itemAddOns))
					return false;

				if(!Database.DeepEquals(PointOnRelatedElement, thisAddOns, i.Database, i.PointOnRelatedElement,  itemAddOns))
					return false;


				// A missing dictionary or missing key gives a null list on that side, which is
				// passed on as is.
				List<IfcId> thisList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisValue)) ? thisValue : null;
				List<IfcId> itemList = (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> itemValue)) ? itemValue : null;
				return SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, i.Database, itemList, itemAddOns, true);
			}
			return false;
		}
	}
}
