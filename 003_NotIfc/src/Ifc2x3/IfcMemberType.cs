using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc2x3 {
	/// <summary>
	/// An ifc member type
	/// </summary>
	public sealed class IfcMemberType : IfcBuildingElementType {
		/// <summary>
		/// The predefined type of the member type
		/// </summary>
		public readonly Entry<IfcMemberTypeEnum> PredefinedType;
		public override IfcClassId ClassId() => IfcClassId.IfcMemberType;
		/// <summary>
		/// Create an IfcMemberType and add it to the database
		/// </summary>
		/// <param name="database">The database whose  the spawn method was called on</param>
		/// <param name="id">The id of the ifc object</param>
		/// <param name="globalId">The global id of the ifc object</param>
		/// <param name="ownerHistory">Ifc3x5:optional. </param>
		/// <param name="name">. </param>
		/// <param name="description">optional. </param>
		/// <param name="applicableOccurrence">Ifc3x5:optional. </param>
		/// <param name="hasPropertySets">Ifc3x5:optional. </param>
		/// <param name="representationMaps">Ifc3x5:optional. </param>
		/// <param name="tag">Ifc3x5:optional. </param>
		/// <param name="elementType">Ifc3x5:optional. </param>
		/// <param name="predefinedType">. </param>
		public IfcMemberType(IfcDatabase database, IfcId id, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> applicableOccurrence, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps, Entry<IfcId> tag, Entry<IfcId> elementType, Entry<IfcMemberTypeEnum> predefinedType) : this(database, id, globalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, predefinedType, ComputeContentHash(name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, predefinedType)) {
			// The private constructor has already stored the content hash computed from the
			// content attributes, so registration happens only after all fields are set.
			this.AddToDatabase();
		}
		private IfcMemberType(IfcDatabase database, IfcId id, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> applicableOccurrence, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps, Entry<IfcId> tag, Entry<IfcId> elementType, Entry<IfcMemberTypeEnum> predefinedType, uint contentHash) : base(database, id, globalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, contentHash) {
			// PredefinedType belongs only to this class; the base constructor does not receive it,
			// so it is assigned here.
			this.PredefinedType = predefinedType;
		}
		/// <summary>
		/// Spawns the specified database.
		/// </summary>
		/// <param name="db">The database.</param>
		/// <param name="globalId">The global id of the ifc object.</param>
		/// <param name="ownerHistory">Ifc3x5:optional. </param>
		/// <param name="name">. </param>
		/// <param name="description">optional. </param>
		/// <param name="applicableOccurrence">Ifc3x5:optional. </param>
		/// <param name="hasPropertySets">Ifc3x5:optional. </param>
		/// <param name="representationMaps">Ifc3x5:optional. </param>
		/// <param name="tag">Ifc3x5:optional. </param>
		/// <param name="elementType">Ifc3x5:optional. </param>
		/// <param name="predefinedType">. </param>
		/// <returns>The requested IfcMemberType</returns>
		public static IfcMemberType Spawn(IfcDatabase db, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> applicableOccurrence, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps, Entry<IfcId> tag, Entry<IfcId> elementType, Entry<IfcMemberTypeEnum> predefinedType) {
			// A global id may appear only once per database; a duplicate throws instead of
			// returning the existing object.
			if (db.GetIfcIdForGuid(globalId).HasValue) throw new System.Exception("IfcMemberType.Spawn : database already contains guid " + globalId.IfcGuid);
			// The new id is one past the current maximum. Example: if the highest id is 41, the
			// type gets 42.
			return new IfcMemberType(db, new IfcId(db.MaxIfcId() + 1), globalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, predefinedType);
		}
		/// <summary>
		/// Tries to create and add an IfcMemberType from the database by parsing its ifc string representation
		/// </summary>
		/// <param name="database">The database that contains the requested ifc object</param>
		/// <param name="id">The id of the ifc object</param>
		/// <param name="globalId">The global id of the ifc object</param>
		/// <param name="data">The list that contains the parameters of the ifc object as readonly strings</param>
		public static (bool, IfcBase) TryMemberTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data) {
			bool ok = true;
			// Index 0 holds the global id, which the caller has already parsed. A missing trailing
			// field reads as "$" and is not an error.
			string input = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> ownerHistory)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcMemberType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + input);
				ownerHistory = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			input = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> name)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcMemberType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + input);
				name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			input = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> description)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcMemberType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + input);
				description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			input = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> applicableOccurrence)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcMemberType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + input);
				applicableOccurrence = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			input = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(input, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcMemberType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + input);
				// A failed list falls back to a null entry holding an empty collection, so later
				// code never sees a null list.
				hasPropertySets = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			input = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(input, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcMemberType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + input);
				representationMaps = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			input = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> tag)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcMemberType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + input);
				tag = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			input = (8 < data.Count) ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> elementType)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcMemberType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + input);
				elementType = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// The predefined type is the tenth field; a failed parse stores the enum's NULL value
			// under a null entry.
			input = (9 < data.Count) ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(input, out Entry<IfcMemberTypeEnum> predefinedType)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcMemberType {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcMemberTypeEnum> from " + input);
				predefinedType = new Entry<IfcMemberTypeEnum>(DataEntry.Null, IfcMemberTypeEnum.NULL);
			}
			// The object is created and added even when ok is false; the flag is the only sign of
			// a parse error.
			return (ok, new IfcMemberType(database, id, globalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, predefinedType));
		}
		/// <summary>
		/// Returns the ifc string representation.
		/// </summary>
		/// <returns>An ifc string representation</returns>
		public override string ToString() => ImportIO.ToIfcString(this.IfcId) + "= IFCMEMBERTYPE(" + global::ImportIO.ToIfcString(this.GlobalId) + ',' + ImportIO.ToIfcString(this.OwnerHistory) + ',' + ImportIO.SelectToIfcString(this.Name, this.Database) + ',' + ImportIO.SelectToIfcString(this.Description, this.Database) + ',' + ImportIO.SelectToIfcString(this.ApplicableOccurrence, this.Database) + ',' + ImportIO.ToIfcString(this.HasPropertySets) + ',' + ImportIO.ToIfcString(this.RepresentationMaps) + ',' + ImportIO.SelectToIfcString(this.Tag, this.Database) + ',' + ImportIO.SelectToIfcString(this.ElementType, this.Database) + ',' + ImportIO.ToIfcString(this.PredefinedType) + ");";
		/// <summary>
		/// Returns a collection of all referenced ifc ids.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			var ids = base.ReferencedIfcIds();
			return ids;
		}
		/// <summary>
		/// Copies this into the supplied database using the supplied map
		/// </summary>
		/// <param name="map">The map used to map from the old value of each ifc id to the new one</param>
		/// <param name="other">The destination database</param>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// Every id is translated through the map, while PredefinedType holds no ids and is
			// copied as it is.
			var iId = this.IfcId.IfcIdCopy(map);
			var oHist = this.OwnerHistory.IfcIdCopy(map);
			var name = this.Name.IfcIdCopy(map);
			var desc = this.Description.IfcIdCopy(map);
			var aPO = this.ApplicableOccurrence.IfcIdCopy(map);
			var hPS = this.HasPropertySets.IfcIdCopy(map);
			var rM = this.RepresentationMaps.IfcIdCopy(map);
			var tag = this.Tag.IfcIdCopy(map);
			var eT = this.ElementType.IfcIdCopy(map);
			new IfcMemberType(other, iId, this.GlobalId, oHist, name, desc, aPO, hPS, rM, tag, eT, this.PredefinedType);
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
				if (item is IfcMemberType m) {
					// Global id and owner history are compared only here, not in SameContent.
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
				if (item is IfcMemberType m) {
					// HasPropertySets is compared as an unordered set, whereas RepresentationMaps
					// is compared in order; the hash follows the same split.
					return (Name == m.Name && Description == m.Description && ApplicableOccurrence == m.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet(HasPropertySets, m.HasPropertySets) && ImportExtensions.ContentEquals(RepresentationMaps, m.RepresentationMaps) && Tag == m.Tag && ElementType == m.ElementType && PredefinedType == m.PredefinedType);
				}
			}
			return false;
		}
		private static uint ComputeContentHash(Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> applicableOccurrence, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps, Entry<IfcId> tag, Entry<IfcId> elementType, Entry<IfcMemberTypeEnum> predefinedType) {
			var crc32 = new Crc32();
			ImportIO.Add(crc32, name);
			ImportIO.Add(crc32, description);
			ImportIO.Add(crc32, applicableOccurrence);
			// HasPropertySets is hashed as a set so its order does not change the hash, while
			// RepresentationMaps below is hashed in order.
			ImportExtensions.AddExpressSet(crc32, hasPropertySets);
			ImportExtensions.Add(crc32, representationMaps);
			ImportIO.Add(crc32, tag);
			ImportIO.Add(crc32, elementType);
			// The entry's state byte goes in first, so an unset type and a set value of the same
			// number hash differently. The value byte is added only when a value is present.
			crc32.Add((byte)predefinedType.Data);
			if (predefinedType.Data == DataEntry.Value)
				crc32.Add((byte)predefinedType.Value);
			return crc32.Inverse;
		}

		/// <summary>
		/// Returns ifc ids of ifc objects that are not references by any attributes, but that nontheless are consider part of this ifcc object
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Gets the hash code of this ifc object for deep comparison.
		/// </summary>
		/// <param name="addOns">Ifc objects, hashes of which, have been included in the hash previously</param>
		/// <param name="callAsAddOn">specify you want the hash to be made along the view-becomes ifc property pattern.  Not used in Ifc2x3 models</param>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var hc = new Crc32();
			ImportDeepComparison.AddDeepHash(hc, this.Database, this.Name, addOns);
			ImportDeepComparison.AddDeepHash(hc, this.Database, this.Description, addOns);
			ImportDeepComparison.AddDeepHash(hc, this.Database, this.ApplicableOccurrence, addOns);
			// HasPropertySets uses the set form here as well, so deep hashing ignores its order,
			// as SameContent does.
			ImportDeepComparison.AddDeepHashExpressSet(hc, this.Database, this.HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(hc, this.Database, this.RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(hc, this.Database, this.Tag, addOns);
			ImportDeepComparison.AddDeepHash(hc, this.Database, this.ElementType, addOns);
			// The enum holds no references and is hashed directly, with the state byte first as in
			// ComputeContentHash.
			hc.Add((byte)this.PredefinedType.Data);
			if (this.PredefinedType.Data == DataEntry.Value)
				hc.Add((byte)this.PredefinedType.Value);
			// A missing dictionary or a missing key both mean this type has no add-ons.
			List<IfcId> addOnsForThis = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> addOnsIds)) ? addOnsIds : null;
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
			if (!(item is IfcMemberType m)) { return false; }
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, m.Database, m.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, m.Database, m.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(this.Database, this.ApplicableOccurrence, thisAddOns, m.Database, m.ApplicableOccurrence, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.HasPropertySets, thisAddOns, m.Database, m.HasPropertySets, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(this.Database, this.RepresentationMaps, thisAddOns, m.Database, m.RepresentationMaps, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns, m.Database, m.Tag, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(this.Database, this.ElementType, thisAddOns, m.Database, m.ElementType, itemAddOns)) { return false; }
			// The enum is compared directly, with no database lookup.
			if (this.PredefinedType != m.PredefinedType) return false;
			List<IfcId> addOnsForThis = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> localAddOnsIds)) ? localAddOnsIds : null;
			List<IfcId> addOnsForItem = (itemAddOns != null && itemAddOns.TryGetValue(m.IfcId, out List<IfcId> itemAddOnsIds)) ? itemAddOnsIds : null;
			// Add-ons are compared as sets, matching DeepHash.
			return SharedDeepComparison.DeepEqualsExpressSet(this.Database, addOnsForThis, thisAddOns, m.Database, addOnsForItem, itemAddOns, true);
		}
	}
}
