/*
 * Represents one IFCFURNISHINGELEMENTTYPE record in an IfcDatabase and supports the same life
 * cycle as the furnishing element: parse or spawn, register, write out, copy to another database,
 * and compare shallowly or deeply. It differs in holding two id collections: HasPropertySets goes
 * through the ExpressSet variants in hashing and in both comparisons, while RepresentationMaps
 * goes through the plain helpers. Construction hashes every attribute except GlobalId and
 * OwnerHistory and registers the instance in its database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using static ImportIO;

namespace NotIfc.Ifc4x3Add2 {
	public class IfcFurnishingElementType : IfcElementType {
		public override IfcClassId ClassId() { return IfcClassId.IfcFurnishingElementType; }
		/// <summary>
		/// Computes the content hash from Name through ElementType, both collections included, and
		/// registers the instance through AddToDatabase once the protected constructor has run.
		/// </summary>
		public IfcFurnishingElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9) 
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9)) {
			AddToDatabase();
		}
		/// <summary>
		/// Registration is left out here; only the public constructor above performs it.
		/// </summary>
		protected IfcFurnishingElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, uint contentHash) : base (database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) { }
		public static IfcFurnishingElementType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9) {
			// The GlobalId is checked against the database first; a duplicate throws and nothing
			// is created.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcFurnishingElementType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// Ids are handed out sequentially: a database whose highest IfcId is 100 gives this
			// type 101.
			return new IfcFurnishingElementType(db, new IfcId((db.MaxIfcId() + 1)), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9);
		}
		/// <summary>
		/// Reads fields 1 to 8 as OwnerHistory through ElementType; field 0 is skipped since
		/// GlobalId is passed in parsed. Fields 5 and 6 are parsed as id collections, the rest as
		/// single references, and a failure in one field does not stop the others.
		/// </summary>
		public static (bool allOk, IfcBase instance) TryFurnishingElementTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			bool allOk = true;
			// Missing trailing fields read as "$"; a record of 7 entries leaves str_7 and str_8 at
			// "$".
			string str_1 = 1 < data.Count ? data[1] : "$";
			if (! ImportIO.TryFromIfcString(str_1, out Entry<IfcId> ownerHistory_2)) {
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnishingElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_1);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string str_2 = 2 < data.Count ? data[2] : "$";
			if (! ImportIO.TryFromIfcString(str_2, out Entry<IfcId> name_3)) {
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnishingElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_2);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string str_3 = 3 < data.Count ? data[3] : "$";
			if (! ImportIO.TryFromIfcString(str_3, out Entry<IfcId> description_4)) {
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnishingElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_3);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string str_4 = 4 < data.Count ? data[4] : "$";
			if (! ImportIO.TryFromIfcString(str_4, out Entry<IfcId> applicableOccurrence_5)) {
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnishingElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_4);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string str_5 = 5 < data.Count ? data[5] : "$";
			if (! ImportIO.TryFromIfcString(str_5, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnishingElementType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str_5);
				// A collection that fails to parse falls back to a null entry holding
				// EmptyIfcIdCollection rather than IfcId.Null, so the entry still carries an empty
				// collection value.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			string str_6 = 6 < data.Count ? data[6] : "$";
			if (! ImportIO.TryFromIfcString(str_6, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) {
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnishingElementType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str_6);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			string str_7 = 7 < data.Count ? data[7] : "$";
			if (! ImportIO.TryFromIfcString(str_7, out Entry<IfcId> tag_8)) {
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnishingElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_7);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string str_8 = 8 < data.Count ? data[8] : "$";
			if (! ImportIO.TryFromIfcString(str_8, out Entry<IfcId> elementType_9)) {
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnishingElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_8);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// Built and registered regardless of allOk; errors surface only through Messages and
			// the returned flag.
			var instance = new IfcFurnishingElementType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9);
			return (allOk, instance);
		}
		/// <summary>
		/// Emits the attributes in the order the parser reads them; the two collections and
		/// OwnerHistory are written with ToIfcString, the other references via SelectToIfcString
		/// with Database.
		/// </summary>
		public override string ToString() { return IfcId.ToIfcString() + "= IFCFURNISHINGELEMENTTYPE("  + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + ");"; }
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Translates this type's id and every referencing attribute, both collections included,
		/// through map, while GlobalId passes through unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId newIfcId = IfcId.IfcIdCopy(map);
			Entry<IfcId> newOwnerHistory = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> newName = Name.IfcIdCopy(map);
			Entry<IfcId> newDescription = Description.IfcIdCopy(map);
			Entry<IfcId> newApplicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> newHasPropertySets = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> newRepresentationMaps = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> newTag = Tag.IfcIdCopy(map);
			Entry<IfcId> newElementType = ElementType.IfcIdCopy(map);
			// Construction registers the copy in other; no further step is needed.
			var res = new IfcFurnishingElementType(other, newIfcId, GlobalId, newOwnerHistory, newName, newDescription, newApplicableOccurrence, newHasPropertySets, newRepresentationMaps, newTag, newElementType);
		}
		public override bool SameData(IIfcBase item) {
			if (item is IfcFurnishingElementType other) {
				// GlobalId and OwnerHistory count here but not in SameContent, so two types
				// differing only in those are SameContent but not SameData.
				return this.GlobalId == other.GlobalId && this.OwnerHistory == other.OwnerHistory && this.SameContent(other);
			}
			return false;
		}
		public override bool SameContent(IIfcBase item) {
			if (item is IfcFurnishingElementType other) {
				// HasPropertySets is compared with ContentEqualsExpressSet and RepresentationMaps
				// with ContentEquals; these pairings must match those in ComputeContentHash,
				// DeepHash and DeepEquals, or equal-content instances could hash differently.
				return IfcClassId.IfcFurnishingElementType == other.ClassId() && this.Name == other.Name && this.Description == other.Description && this.ApplicableOccurrence == other.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet(this.HasPropertySets, other.HasPropertySets) && ImportExtensions.ContentEquals(this.RepresentationMaps, other.RepresentationMaps) && this.Tag == other.Tag && this.ElementType == other.ElementType;
			}
			return false;
		}
		/// <summary>
		/// The order of the Add calls fixes the hash value; HasPropertySets uses AddExpressSet to
		/// match how SameContent compares it.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9) {
			var hasher = new Crc32();
			hasher.Add(name_3);
			hasher.Add(description_4);
			hasher.Add(applicableOccurrence_5);
			hasher.AddExpressSet(hasPropertySets_6);
			hasher.Add(representationMaps_7);
			hasher.Add(tag_8);
			hasher.Add(elementType_9);
			return hasher.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Hashes each attribute through the database with the same set and plain split as
		/// ComputeContentHash, then appends the hash of this type's own add-on list, looked up by
		/// IfcId and null when absent.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 hasher = new Crc32();
			hasher.AddDeepHash(Database, Name, addOns);
			hasher.AddDeepHash(Database, Description, addOns);
			hasher.AddDeepHash(Database, ApplicableOccurrence, addOns);
			hasher.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			hasher.AddDeepHash(Database, RepresentationMaps, addOns);
			hasher.AddDeepHash(Database, Tag, addOns);
			hasher.AddDeepHash(Database, ElementType, addOns);
			List<IfcId> localAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> item_1) ? item_1 : null;
			hasher.Add(Database.DeepHashExpressSet(localAddOns, addOns, true));
			return hasher.Inverse;
		}
		/// <summary>
		/// Returns false at the first differing attribute, in DeepHash's order, with
		/// HasPropertySets compared through DeepEqualsExpressSet; only when all match are the two
		/// add-on lists compared.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			if (! (item is IfcFurnishingElementType other)) return false;
			if (IfcClassId.IfcFurnishingElementType != other.ClassId()) return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
			if (!Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
			// A missing dictionary or missing key gives null for that side, each side keyed by its
			// own instance's IfcId.
			List<IfcId> thisLocalAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> item_1) ? item_1 : null;
			List<IfcId> itemLocalAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> item_2) ? item_2 : null;
			return Database.DeepEqualsExpressSet(thisLocalAddOns, thisAddOns, other.Database, itemLocalAddOns, itemAddOns, true);
		}
	}
}
