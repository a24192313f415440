/*
 * Models a port connection given by a location on the relating element, a location on the related
 * element and a port profile, all held as id references into an IfcDatabase. It follows the same
 * life cycle as the point geometries. A content hash over the three references is computed at
 * construction. Spawn returns the lowest-id equal object or registers a new one. The parser builds
 * an object from positional text arguments, and the writer emits them back in the same order. The
 * two locations are select references handled with the database, while the profile is read and
 * written as a plain reference.
 */
using System.Collections.Generic;
using NotIfc;
using System.Linq;
using System;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcConnectionPortGeometry : IfcConnectionGeometry
	{
		// inherits from IfcConnectionGeometry
		public readonly Entry<IfcId> LocationAtRelatingElement;
		public readonly Entry<IfcId> LocationAtRelatedElement;
		public readonly Entry<IfcId> ProfileOfPort;
		public override IfcClassId ClassId() { return IfcClassId.IfcConnectionPortGeometry; }

		/// <summary>
		/// Computes the hash over all three references, lets the private constructor set them, then
		/// registers the object.
		/// </summary>
		public IfcConnectionPortGeometry(IfcDatabase database, IfcId id, Entry<IfcId> locationAtRelatingElement_1, Entry<IfcId> locationAtRelatedElement_2, Entry<IfcId> profileOfPort_3)
		: this(database, id, locationAtRelatingElement_1, locationAtRelatedElement_2, profileOfPort_3, ComputeContentHash(locationAtRelatingElement_1, locationAtRelatedElement_2, profileOfPort_3)) { AddToDatabase(); }
		/// <summary>
		/// Does not register the object, so Spawn can use it for a lookup probe with a null
		/// database.
		/// </summary>
		private IfcConnectionPortGeometry(IfcDatabase database, IfcId id, Entry<IfcId> locationAtRelatingElement_1, Entry<IfcId> locationAtRelatedElement_2, Entry<IfcId> profileOfPort_3, uint contentHash) : base(database, id, contentHash) {
			LocationAtRelatingElement = locationAtRelatingElement_1;
			LocationAtRelatedElement = locationAtRelatedElement_2;
			ProfileOfPort = profileOfPort_3;
		}
		/// <summary>
		/// Returns the lowest-id stored object whose content matches. Otherwise it registers a new
		/// one at the database's maximum id plus one; with a maximum of 40 the new object gets 41.
		/// </summary>
		public static IfcConnectionPortGeometry Spawn(IfcDatabase db, Entry<IfcId> locationAtRelatingElement_1, Entry<IfcId> locationAtRelatedElement_2, Entry<IfcId> profileOfPort_3) {
			uint contentHash = ComputeContentHash(locationAtRelatingElement_1, locationAtRelatedElement_2, profileOfPort_3);
			var existingIfcIds = db.ExistingIfcId(new IfcConnectionPortGeometry(null, IfcId.Null, locationAtRelatingElement_1, locationAtRelatedElement_2, profileOfPort_3, contentHash));
			if(existingIfcIds != null)
				return (IfcConnectionPortGeometry)db.GetObject(new IfcId(existingIfcIds.Select(x => x.Id).Min())); // return first match
			IfcConnectionPortGeometry result = new IfcConnectionPortGeometry(db, new IfcId(db.MaxIfcId()+1), locationAtRelatingElement_1, locationAtRelatedElement_2, profileOfPort_3, contentHash);
			result.AddToDatabase();
			return result;
		}

		/// <summary>
		/// Reads the three arguments in order, using "$" for any that is missing. Each failure logs
		/// an error, stores a null entry and clears the success flag without stopping the remaining
		/// fields.
		/// </summary>
		public static (bool, IfcBase) TryConnectionPortGeometryFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid ifcguid, List<string> data) {
			var success = true;

			string dataString = (0 < data.Count ? data[0] : "$");
			Entry<IfcId> locationAtRelatingElement_1;
			if(!ImportIO.TrySelectFromIfcString(dataString, database, out locationAtRelatingElement_1)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, ($"{nameof(IfcConnectionPortGeometry)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {dataString}"));
				locationAtRelatingElement_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (1 < data.Count ? data[1] : "$");
			Entry<IfcId> locationAtRelatedElement_2;
			if(!ImportIO.TrySelectFromIfcString(dataString, database, out locationAtRelatedElement_2)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, ($"{nameof(IfcConnectionPortGeometry)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {dataString}"));
				locationAtRelatedElement_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (2 < data.Count ? data[2] : "$");
			Entry<IfcId> profileOfPort_3;
			// The profile uses the plain id parser, not the select parser, and does not receive
			// the database.
			if(!ImportIO.TryFromIfcString(dataString, out profileOfPort_3)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, ($"{nameof(IfcConnectionPortGeometry)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataString}"));
				profileOfPort_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// The public constructor registers the object even when some fields failed.
			return (success, new IfcConnectionPortGeometry(database, id, locationAtRelatingElement_1, locationAtRelatedElement_2, profileOfPort_3));
		}

		/// <summary>
		/// Writes the locations through the select writer and the profile through the plain writer,
		/// matching how each is parsed.
		/// </summary>
		public override string ToString() {
			string dataString =
				$"{ImportIO.ToIfcString(IfcId)}= IFCCONNECTIONPORTGEOMETRY("
				+ $"{ImportIO.SelectToIfcString(LocationAtRelatingElement, Database)},"
				+ $"{ImportIO.SelectToIfcString(LocationAtRelatedElement, Database)},"
				+ $"{ImportIO.ToIfcString(ProfileOfPort)});";
			return dataString;
		}

		/// <summary>
		/// Yields each of the three references that holds a value and is not the null id, in field
		/// order.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			if(LocationAtRelatingElement.Data == DataEntry.Value && !LocationAtRelatingElement.Value.IsNull) {
				yield return LocationAtRelatingElement.Value;
			}
			if(LocationAtRelatedElement.Data == DataEntry.Value && !LocationAtRelatedElement.Value.IsNull) {
				yield return LocationAtRelatedElement.Value;
			}
			if(ProfileOfPort.Data == DataEntry.Value && !ProfileOfPort.Value.IsNull) {
				yield return ProfileOfPort.Value;
			}
		}

		/// <summary>
		/// All three references and the object's own id are translated through map before the copy
		/// is built. The public constructor then registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var ifcId = IfcId.IfcIdCopy(map);
			var locationAtRelatingElement = LocationAtRelatingElement.IfcIdCopy(map);
			var locationAtRelatedElement = LocationAtRelatedElement.IfcIdCopy(map);
			var profileOfPort = ProfileOfPort.IfcIdCopy(map);
			var target = new IfcConnectionPortGeometry(other, ifcId, locationAtRelatingElement, locationAtRelatedElement, profileOfPort);
		}

		public override bool SameData(IIfcBase item) => SameContent(item);
		/// <summary>
		/// The class is sealed, so the type test is enough, and each reference is compared by its
		/// stored id.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if(item == null)
				return false;
			if(item is IfcConnectionPortGeometry i)
			{
				if(LocationAtRelatingElement != i.LocationAtRelatingElement)
					return false;
				if(LocationAtRelatedElement != i.LocationAtRelatedElement)
					return false;
				if(ProfileOfPort != i.ProfileOfPort)
					return false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// CRC32 of the three references in declaration order, shared by the probe in Spawn and by
		/// construction.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> locationAtRelatingElement_1, Entry<IfcId> locationAtRelatedElement_2, Entry<IfcId> profileOfPort_3) {
			var crc = new Obtevia.Crc32();
			crc.Add(locationAtRelatingElement_1);
			crc.Add(locationAtRelatedElement_2);
			crc.Add(profileOfPort_3);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// All three fields are references, so each is hashed by the content it points to. The
		/// add-on list stored under this object's id follows them.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new Obtevia.Crc32();
			crc.AddDeepHash(Database, LocationAtRelatingElement, addOns);
			crc.AddDeepHash(Database, LocationAtRelatedElement, addOns);
			crc.AddDeepHash(Database, ProfileOfPort, addOns);
			List<IfcId> ifcIds = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> value)) ? value : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ifcIds, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Compares each reference by content across the two databases, then compares the add-on
		/// lists each side stores under its own id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item == null) return false;
			if(item is IfcConnectionPortGeometry i) {
				if(!Database.DeepEquals(LocationAtRelatingElement, thisAddOns, i.Database, i.LocationAtRelatingElement,  itemAddOns))
					return false;

				if(!Database.DeepEquals(LocationAtRelatedElement, thisAddOns, i.Database, i.LocationAtRelatedElement,  itemAddOns))
					return false;

				if(!Database.DeepEquals(ProfileOfPort, thisAddOns, i.Database, i.ProfileOfPort,  itemAddOns))
					return false;


				List<IfcId> thisList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisValue)) ? thisValue : null;
				List<IfcId> itemList = (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> itemValue)) ? itemValue : null;
				return SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, i.Database, itemList, itemAddOns, true);
			}
			return false;
		}
	}
}
