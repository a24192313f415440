using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc2x3 {
	/// <summary>
	/// An ifc member
	/// </summary>
	public sealed class IfcMember : IfcBuildingElement {
		public override IfcClassId ClassId() => IfcClassId.IfcMember;
		/// <summary>
		/// Create an IfcMember and add it to the database
		/// </summary>
		/// <param name="database">The database whose  the spawn method was called on</param>
		/// <param name="id">The id of the ifc object</param>
		/// <param name="globalId">The global id of the ifc object</param>
		/// <param name="ownerHistory">Ifc3x5:optional. </param>
		/// <param name="name">. </param>
		/// <param name="description">optional. </param>
		/// <param name="objectType">Ifc3x5:optional. </param>
		/// <param name="objectPlacement">optional. </param>
		/// <param name="representation">optional. </param>
		/// <param name="tag">Ifc3x5:optional. </param>
		public IfcMember(IfcDatabase database, IfcId id, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> objectType, Entry<IfcId> objectPlacement, Entry<IfcId> representation, Entry<IfcId> tag) : this(database, id, globalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, ComputeContentHash(name, description, objectType, objectPlacement, representation, tag)) {
			// The private constructor has already stored the content hash computed from the six
			// content attributes, so registration happens only after the base fields are set.
			this.AddToDatabase();
		}
		/// <summary>
		/// Shared by the public constructor; it does not add the object to the database, so callers
		/// must do that themselves.
		/// </summary>
		private IfcMember(IfcDatabase database, IfcId id, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> objectType, Entry<IfcId> objectPlacement, Entry<IfcId> representation, Entry<IfcId> tag, uint contentHash) : base(database, id, globalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, contentHash) { }
		/// <summary>
		/// Spawns the specified database.
		/// </summary>
		/// <param name="db">The database.</param>
		/// <param name="globalId">The global id of the ifc object.</param>
		/// <param name="ownerHistory">Ifc3x5:optional. </param>
		/// <param name="name">. </param>
		/// <param name="description">optional. </param>
		/// <param name="objectType">Ifc3x5:optional. </param>
		/// <param name="objectPlacement">optional. </param>
		/// <param name="representation">optional. </param>
		/// <param name="tag">Ifc3x5:optional. </param>
		/// <returns>The requested IfcMember</returns>
		public static IfcMember Spawn(IfcDatabase db, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> objectType, Entry<IfcId> objectPlacement, Entry<IfcId> representation, Entry<IfcId> tag) {
			// A global id may appear only once per database; a duplicate throws instead of
			// returning the existing object.
			if (db.GetIfcIdForGuid(globalId).HasValue) throw new System.Exception("IfcMember.Spawn : database already contains guid " + globalId.IfcGuid);
			// The new id is one past the current maximum, so an empty database or a gap in ids
			// never causes reuse. Example: if the highest id is 41, the member gets 42.
			return new IfcMember(db, new IfcId(db.MaxIfcId() + 1), globalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag);
		}
		/// <summary>
		/// Tries to create and add an IfcMember from the database by parsing its ifc string representation
		/// </summary>
		/// <param name="database">The database that contains the requested ifc object</param>
		/// <param name="id">The id of the ifc object</param>
		/// <param name="globalId">The global id of the ifc object</param>
		/// <param name="data">The list that contains the parameters of the ifc object as readonly strings</param>
		public static (bool, IfcBase) TryMemberFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data) {
			// Parsing continues past a bad field so every fault is reported; ok only records that
			// at least one failed.
			bool ok = true;
			// Index 0 holds the global id, which the caller has already parsed, so fields start at
			// 1. A missing trailing field is read as "$", the unset marker, rather than as an
			// error.
			string input = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> ownerHistory)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcMember {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + input);
				// On failure the field becomes a null entry so the object can still be built and
				// added.
				ownerHistory = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			input = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> name)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcMember {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + input);
				name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			input = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> description)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcMember {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + input);
				description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			input = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> objectType)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcMember {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + input);
				objectType = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			input = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> objectPlacement)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcMember {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + input);
				objectPlacement = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			input = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> representation)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcMember {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + input);
				representation = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			input = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> tag)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcMember {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + input);
				tag = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// The object is created and added to the database even when ok is false, so callers
			// must check the flag rather than the presence of the object.
			return (ok, new IfcMember(database, id, globalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag));
		}
		/// <summary>
		/// Returns the ifc string representation.
		/// </summary>
		/// <returns>An ifc string representation</returns>
		public override string ToString() => ImportIO.ToIfcString(this.IfcId) + "= IFCMEMBER(" + global::ImportIO.ToIfcString(this.GlobalId) + ',' + ImportIO.ToIfcString(this.OwnerHistory) + ',' + ImportIO.SelectToIfcString(this.Name, this.Database) + ',' + ImportIO.SelectToIfcString(this.Description, this.Database) + ',' + ImportIO.SelectToIfcString(this.ObjectType, this.Database) + ',' + ImportIO.ToIfcString(this.ObjectPlacement) + ',' + ImportIO.ToIfcString(this.Representation) + ',' + ImportIO.SelectToIfcString(this.Tag, this.Database) + ");";
		/// <summary>
		/// Returns a collection of all referenced ifc ids.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// This class adds no reference attributes of its own, so the base list is complete.
			var ids = base.ReferencedIfcIds();
			return ids;
		}
		/// <summary>
		/// Copies this into the supplied database using the supplied map
		/// </summary>
		/// <param name="map">The map used to map from the old value of each ifc id to the new one</param>
		/// <param name="other">The destination database</param>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// Every id, including this object's own, is translated through the map; the global id
			// is kept unchanged, so the destination must not already hold it.
			var iId = this.IfcId.IfcIdCopy(map);
			var oHist = this.OwnerHistory.IfcIdCopy(map);
			var name = this.Name.IfcIdCopy(map);
			var desc = this.Description.IfcIdCopy(map);
			var oType = this.ObjectType.IfcIdCopy(map);
			var oP = this.ObjectPlacement.IfcIdCopy(map);
			var rep = this.Representation.IfcIdCopy(map);
			var tag = this.Tag.IfcIdCopy(map);
			// The public constructor adds the copy to the destination, so the result needs no
			// further handling.
			new IfcMember(other, iId, this.GlobalId, oHist, name, desc, oType, oP, rep, tag);
		}
		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="item">The <see cref="object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool SameData(IIfcBase item) {
			if (null != item) {
				if (item is IfcMember m) {
					// Global id and owner history count only here; SameContent ignores them, so
					// two objects can have the same content while differing in identity.
					if (GlobalId == m.GlobalId && OwnerHistory == m.OwnerHistory) {
						return SameContent(m);
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="item">The <see cref="object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool SameContent(IIfcBase item) {
			if (null != item) {
				if (item is IfcMember m) {
					// These six fields are exactly those hashed in ComputeContentHash; a field
					// added to one must be added to the other.
					return (Name == m.Name && Description == m.Description && ObjectType == m.ObjectType && ObjectPlacement == m.ObjectPlacement && Representation == m.Representation && Tag == m.Tag);
				}
			}
			return false;
		}
		/// <summary>
		/// The owner history is left out of the hash, matching SameContent.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> objectType, Entry<IfcId> objectPlacement, Entry<IfcId> representation, Entry<IfcId> tag) {
			var crc32 = new Crc32();
			ImportIO.Add(crc32, name);
			ImportIO.Add(crc32, description);
			ImportIO.Add(crc32, objectType);
			ImportIO.Add(crc32, objectPlacement);
			ImportIO.Add(crc32, representation);
			ImportIO.Add(crc32, tag);
			// The hash depends on the order of the Add calls; reordering them changes every stored
			// hash.
			return crc32.Inverse;
		}

		/// <summary>
		/// Returns ifc ids of ifc objects that are not references by any attributes, but that nontheless are consider part of this ifc object
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Gets the hash code of this ifc object for deep comparison.
		/// </summary>
		/// <param name="addOns">Ifc objects, hashes of which, have been included in the hash previously</param>
		/// <param name="callAsAddOn">specify you want the hash to be made along the view-becomes ifc property pattern.  Not used in Ifc2x3 models</param>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var hc = new Crc32();
			// Fields are hashed through the objects they reference, so copies with different ids
			// in another database can hash the same.
			ImportDeepComparison.AddDeepHash(hc, this.Database, this.Name, addOns);
			ImportDeepComparison.AddDeepHash(hc, this.Database, this.Description, addOns);
			ImportDeepComparison.AddDeepHash(hc, this.Database, this.ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(hc, this.Database, this.ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(hc, this.Database, this.Representation, addOns);
			ImportDeepComparison.AddDeepHash(hc, this.Database, this.Tag, addOns);
			// A missing dictionary or a missing key both mean this object has no add-ons, which
			// the set hash then receives as null.
			List<IfcId> addOnsForThis = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> addOnsIds)) ? addOnsIds : null;
			// The add-ons are hashed as a set, so their order does not matter.
			hc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOnsForThis, addOns, true));
			return hc.Inverse;
		}
		/// <summary>
		/// Compares all contents of this object with the contents of an other IIfcObject for deep comparison
		/// </summary>
		/// <param name="thisAddOns"> A collection of all Ifc Ids that are presumed to be part of this object. </param>
		/// <param name="item">The item to compare this item with</param>
		/// <param name="itemAddOns"> The collection of thoses Ifc Ids that are presumed to be part of the object item</param>
		/// <param name="callAsAddOn">specify you want the hash to be made along the view-becomes ifc property pattern.  Not used in Ifc2x3 models</param>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			if (!(item is IfcMember m)) { return false; }
			// Each field is compared in its own database, so the two objects may live in different
			// databases and carry different ids.
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, m.Database, m.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, m.Database, m.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectType, thisAddOns, m.Database, m.ObjectType, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectPlacement, thisAddOns, m.Database, m.ObjectPlacement, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Representation, thisAddOns, m.Database, m.Representation, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns, m.Database, m.Tag, itemAddOns)) { return false; }
			List<IfcId> addOnsForThis = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> localAddOnsIds)) ? localAddOnsIds : null;
			List<IfcId> addOnsForItem = (itemAddOns != null && itemAddOns.TryGetValue(m.IfcId, out List<IfcId> itemAddOnsIds)) ? itemAddOnsIds : null;
			// Add-ons are compared as sets, matching the order-free hash in DeepHash.
			return SharedDeepComparison.DeepEqualsExpressSet(this.Database, addOnsForThis, thisAddOns, m.Database, addOnsForItem, itemAddOns, true)
		;
		}
	}
}
