using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	///<summary>
	///Definition from IAI: Condenser type objects are mechanical heat exchange devices which are used within a refrigeration system to remove heat from compressed gas, causing it to condense. 
	///HISTORY : New entity in IFC Release 2.0
	///</summary>
	public sealed class IfcCondenserType : IfcEnergyConversionDeviceType
	{
		/// <summary>
		/// Enumerated kind of condenser; the only attribute this class adds to those inherited from
		/// IfcEnergyConversionDeviceType.
		/// </summary>
		public readonly Entry<IfcCondenserTypeEnum> PredefinedType;

		public override IfcClassId ClassId() {
			return IfcClassId.IfcCondenserType;
		}

		/// <summary>
		/// Main constructor.
		/// </summary>
		public IfcCondenserType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCondenserTypeEnum> predefinedType_10) : 
				this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) {
			// Only this public constructor registers the instance; the private one below leaves it
			// out of the database so the caller decides when it is added.
			AddToDatabase();
		}

		/// <summary>
		/// Full constructor with pre-computed content hash. Does not add to the database.
		/// </summary>
		IfcCondenserType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCondenserTypeEnum> predefinedType_10, uint contentHash) : 
				base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
			// Assigned after the base constructor has run, but the content hash passed to the base
			// already includes this value through ComputeContentHash.
			PredefinedType = predefinedType_10; 
		}

		//--Other constructors: Spawn---------------------------------------------------------------

		/// <summary>
		/// Defining constructor. Globally unique id (globalId) gets assigned automatically.
		/// Spawns a new IfcCondenserType and adds it to the database. The argument db sets the database to which the spawned instance will be added.
		/// Use Spawn instead of constructors whenever possible.
		/// </summary>
		public static IfcCondenserType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCondenserTypeEnum> predefinedType_10) {
			// A guid may appear only once per database, so a second Spawn with the same guid
			// throws instead of creating a duplicate.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) {
				throw new Exception("IfcCondenserType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			} else {
				// The new id is one above the current maximum, so ids handed out by Spawn always
				// increase and never reuse a gap.
				return new IfcCondenserType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
			}
		}
		/// <summary>
		/// Parses the attribute list of one IFCCONDENSERTYPE record. Index 0 holds the globalId,
		/// which arrives already parsed, so reading starts at index 1. Every attribute is attempted
		/// even after a failure, so all parse errors are reported in one pass. An instance is
		/// always built and added to the database; the bool is false if any attribute fell back to
		/// null.
		/// </summary>
		public static (bool, IfcBase) TryCondenserTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			bool result = true;
			// A list shorter than expected is read as "$", the null marker, so missing trailing
			// attributes become null rather than an index error.
			string data_2 = (1 < data.Count) ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(data_2, out ownerHistory_2)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_2);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string data_3 = (2 < data.Count) ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(data_3, out name_3)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_3);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string data_4 = (3 < data.Count) ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(data_4, out description_4)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_4);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string data_5 = (4 < data.Count) ? data[4] : "$";
			Entry<IfcId> applicableOccurrence_5;
			if (!ImportIO.TryFromIfcString(data_5, out applicableOccurrence_5)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_5);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string data_6 = (5 < data.Count) ? data[5] : "$";
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
			if (!ImportIO.TryFromIfcString(data_6, out hasPropertySets_6)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + data_6);
				// Collections fall back to an empty collection marked null rather than a null
				// reference, so later hashing and comparison can still read the value.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			string data_7 = (6 < data.Count) ? data[6] : "$";
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
			if (!ImportIO.TryFromIfcString(data_7, out representationMaps_7)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + data_7);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			string data_8 = (7 < data.Count) ? data[7] : "$";
			Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString(data_8, out tag_8)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_8);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string data_9 = (8 < data.Count) ? data[8] : "$";
			Entry<IfcId> elementType_9;
			if (!ImportIO.TryFromIfcString(data_9, out elementType_9)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_9);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string data_10 = (9 < data.Count) ? data[9] : "$";
			Entry<IfcCondenserTypeEnum> predefinedType_10;
			if (!ImportIO.TryFromIfcString(data_10, out predefinedType_10)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcCondenserTypeEnum> from " + data_10);
				// The enumeration falls back to its NULL member, marked as a null entry.
				predefinedType_10 = new Entry<IfcCondenserTypeEnum>(DataEntry.Null, IfcCondenserTypeEnum.NULL);
			}
			// The public constructor is used, so the parsed instance is added to the database even
			// when some attributes failed to parse.
			return (result, new IfcCondenserType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Returns a string representation in the STEP format (without trailing new line).
		/// </summary>
		public override String ToString() {
			// Attributes are written in schema order. Select-typed attributes need the database to
			// write their referenced value, which is why they go through SelectToIfcString.
			return ImportIO.ToIfcString(IfcId)
				+ "= IFCCONDENSERTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + ","
				+ ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + ","
				+ ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");"
			;
		}

		/// <summary>
		/// Returns a collection of all IfcIds of IfcBase instances that are directly referenced from this instance.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// PredefinedType is an enumeration and references no other instance, so the base set
			// of references is complete.
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Adds a copy of this instance to another database.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// Every reference, including this instance's own id, is translated through map into
			// the other database's ids. GlobalId and PredefinedType are not references and are
			// copied as they are.
			IfcId id = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
			// The public constructor adds the copy to the other database, so the result does not
			// need to be kept.
			new IfcCondenserType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}

		/// <summary>
		/// Returns true if this instance has all attributes equal to another instance's attributes.
		/// Two instances are same data if they have the same globalId and ownerHistory. Such instances are supposed to be identical.
		/// Assumes that item is in a different database, so IfcIds are not compared.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if (item != null) {
				IfcCondenserType i = item as IfcCondenserType;
				if (i != null) {
					// Takes SameContent and also requires the same GlobalId and OwnerHistory.
					return (
						(GlobalId == i.GlobalId)
						&& (OwnerHistory == i.OwnerHistory)
						&& SameContent(i)
					);
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true if this instance has all attributes equal to another instance's attributes.
		/// Two instances are same content if all other attributes are same but globalId and ownerHistory are different.
		/// Assumes that item is in a different database, so IfcIds are not compared.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item != null) {
				IfcCondenserType i = item as IfcCondenserType;
				if (i != null) {
					return (
						(Name == i.Name)
						&& (Description == i.Description)
						&& (ApplicableOccurrence == i.ApplicableOccurrence)
						&& ImportExtensions.ContentEqualsExpressSet(HasPropertySets, i.HasPropertySets)
						&& ImportExtensions.ContentEquals(RepresentationMaps, i.RepresentationMaps)
						&& (Tag == i.Tag)
						&& (ElementType == i.ElementType)
						&& (PredefinedType == i.PredefinedType)
					);
				}
			}
			return false;
		}

		/// <summary>
		/// GlobalId and OwnerHistory are left out of the hash, so instances that differ only in
		/// identity or history hash alike, which matches SameContent. Set-typed attributes are
		/// hashed the same way they are compared.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCondenserTypeEnum> predefinedType_10) {
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// The null-or-value state is hashed first and the enum value only when one is present,
			// so a null entry and an entry holding a value never feed the same bytes.
			crc.Add((byte) predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
			// The order of the Add calls fixes the result; reordering them changes every stored
			// content hash.
			return crc.Inverse;
		}

		/// <summary>
		/// Only for geometrical nodes, e.g. IfcPolyLoop. Otherwise returns an empty enumerable.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Computes a uint Crc32 which should be same for identical instances.Two instances with same DeepHash are assumed to be identical.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 crc = new Crc32();
			// Follows the referenced instances through Database rather than hashing raw ids, so
			// equal structures in different databases hash equally.
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
			crc.Add((byte) PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			// Add-on instances listed for this id under addOns are hashed too; if there are none,
			// null is passed on.
			List<IfcId> otherIds = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> oi)) ? oi : null;
			// The final true argument is the same flag DeepEqualsExpressSet receives in
			// DeepEquals, so the hash and the comparison treat add-ons the same way.
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, otherIds, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Returns true if this instance would produce the same Obtevia for Building Geometry as the argument instance.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			// Checks attributes in the order the hash uses and returns on the first difference;
			// GlobalId and OwnerHistory are not compared.
			if (item == null) return false;
			IfcCondenserType go = item as IfcCondenserType;
			if (go == null) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, go.Database, go.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, go.Database, go.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, go.Database, go.ApplicableOccurrence, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, go.Database, go.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, go.Database, go.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, go.Database, go.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, go.Database, go.ElementType, itemAddOns)) return false;
			// PredefinedType references nothing, so a plain equality check is enough.
			if (PredefinedType != go.PredefinedType) return false;
			List<IfcId> otherIds = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> oi)) ? oi : null;
			// Each side's add-ons are looked up by its own id in its own dictionary, because the
			// two instances can be in different databases.
			List<IfcId> itemOtherIds = (itemAddOns != null && itemAddOns.TryGetValue(go.IfcId, out List<IfcId> ooi)) ? ooi : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, otherIds, thisAddOns, go.Database, itemOtherIds, itemAddOns, true)) return false;
			return true;
		}
	}
}
