/*
 * Holds one chimney type definition as an immutable record in an IfcDatabase, with the same life
 * cycle as the chimney element. The public constructor hashes every attribute except GlobalId and
 * OwnerHistory, chains to a private constructor and then registers the object. Spawn, the
 * positional parser and AddCopyTo all create objects through that constructor. ToString, shallow
 * and deep comparison, and hashing each cover the same attribute list. The type adds two
 * collection attributes, HasPropertySets and RepresentationMaps. HasPropertySets goes through the
 * ExpressSet variants of each helper, and RepresentationMaps goes through the plain ones.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
	/// <summary>
	/// The IfcChimneyType defines a particular type that is common for  IfcChimney occurrences.
	/// </summary>
	public sealed class IfcChimneyType : IfcBuiltElementType {
		/// <summary>
		/// Identifies the predefined types of an ifcbuildingelement type from which the type required may be set.
		/// </summary>
		public readonly Entry<IfcChimneyTypeEnum> PredefinedType;

		/// <summary>
		/// Lets callers identify the concrete class without runtime type tests.
		/// </summary>
		public override IfcClassId ClassId() {
			return IfcClassId.IfcChimneyType;
		}

		/// <summary>
		/// The content hash is computed before delegation because a constructor initializer cannot
		/// run statements first. The hash covers Name through PredefinedType, including both
		/// collections.
		/// </summary>
		public IfcChimneyType(IfcDatabase database, IfcId id, 
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcChimneyTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,
			ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)
			) {
			// Runs after PredefinedType has been assigned, so registration sees a fully
			// initialized object.
			AddToDatabase();
		}
		/// <summary>
		/// Receives the precomputed hash for the base constructor and does not register the object
		/// on its own.
		/// </summary>
		private IfcChimneyType(IfcDatabase database, IfcId id, 
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcChimneyTypeEnum> predefinedType_10,
			uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
			this.PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Refuses a GlobalId the database already holds. It then assigns MaxIfcId() + 1, so a
		/// database whose highest id is 7 gives the new type id 8.
		/// </summary>
		public static IfcChimneyType Spawn(IfcDatabase db,  
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcChimneyTypeEnum> predefinedType_10) {
			if(db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception($"IfcChimneyType.Spawn : database already contains guid {globalId_1.IfcGuid}");
			return new IfcChimneyType(db, new IfcId(db.MaxIfcId() + 1),
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				applicableOccurrence_5,
				hasPropertySets_6,
				representationMaps_7,
				tag_8,
				elementType_9,
				predefinedType_10);
		}

		/// <summary>
		/// Reads attributes 1 to 9 by position. Index 0 belongs to the separately parsed global id.
		/// A field that fails to parse is logged, clears ok and is replaced by a Null entry, and
		/// the remaining fields are still parsed.
		/// </summary>
		public static (bool ok, IfcBase result) TryChimneyTypeFromIfcString(IfcDatabase database, IfcId id, 
			QGuid globalId_1,
			List<string> data) {
			bool ok = true;
			// Indices beyond the list's length read as "$", the STEP unset marker. A list with 4
			// items therefore treats attributes 4 to 9 as unset.
			string text = (1 < data.Count) ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(text, out Entry<IfcId> ownerHistory_2)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcChimneyType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {text}");
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			text = (2 < data.Count) ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(text, out Entry<IfcId> name_3)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcChimneyType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {text}");
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			text = (3 < data.Count) ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(text, out Entry<IfcId> description_4)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcChimneyType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {text}");
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			text = (4 < data.Count) ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(text, out Entry<IfcId> applicableOccurrence_5)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcChimneyType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {text}");
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			text = (5 < data.Count) ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(text, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcChimneyType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {text}");
				// A collection that fails to parse gets the Null flag together with
				// ImportIO.EmptyIfcIdCollection as its value, not a null reference.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			text = (6 < data.Count) ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(text, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcChimneyType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {text}");
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			text = (7 < data.Count) ? data[7] : "$";
			if(!ImportIO.TryFromIfcString(text, out Entry<IfcId> tag_8)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcChimneyType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {text}");
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			text = (8 < data.Count) ? data[8] : "$";
			if(!ImportIO.TryFromIfcString(text, out Entry<IfcId> elementType_9)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcChimneyType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {text}");
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// PredefinedType is the tenth attribute and the last one read. Its fallback uses
			// IfcChimneyTypeEnum.NULL.
			text = (9 < data.Count) ? data[9] : "$";
			if(!ImportIO.TryFromIfcString(text, out Entry<IfcChimneyTypeEnum> predefinedType_10)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcChimneyType {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcChimneyTypeEnum> from {text}");
				predefinedType_10 = new Entry<IfcChimneyTypeEnum>(DataEntry.Null, IfcChimneyTypeEnum.NULL);
			}
			// The type is constructed and registered even when some fields failed. ok is the only
			// signal of that.
			return (ok, new IfcChimneyType(database, id, 
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				applicableOccurrence_5,
				hasPropertySets_6,
				representationMaps_7,
				tag_8,
				elementType_9,
				predefinedType_10));
		}

		/// <summary>
		/// Emits the attributes in parser order, so parsing the output yields the same positions.
		/// ApplicableOccurrence, ElementType, Name, Description and Tag are resolved through the
		/// database. Both collections and OwnerHistory are written with ImportIO.ToIfcString.
		/// </summary>
		public override string ToString() {
				return ImportIO.ToIfcString(IfcId) + "= IFCCHIMNEYTYPE(" +
					global::ImportIO.ToIfcString(GlobalId) + "," + 
					ImportIO.ToIfcString(OwnerHistory) + "," + 
					Name.SelectToIfcString(Database) + "," + 
					Description.SelectToIfcString(Database) + "," + 
					ApplicableOccurrence.SelectToIfcString(Database) + "," + 
					ImportIO.ToIfcString(HasPropertySets) + "," + 
					ImportIO.ToIfcString(RepresentationMaps) + "," + 
					Tag.SelectToIfcString(Database) + "," + 
					ElementType.SelectToIfcString(Database) + "," + 
					ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// The enum attribute added here carries no ids, so the base list is passed through
		/// unchanged.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			foreach(var item in base.ReferencedIfcIds()) yield return item;
		}

		/// <summary>
		/// Every reference, including each id inside both collections, is mapped through map into
		/// the target database. GlobalId and PredefinedType are kept as they are. The copy
		/// registers itself in other through the public constructor.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
			new IfcChimneyType(other, id,
				GlobalId,
				ownerHistory_2,
				name_3,
				description_4,
				applicableOccurrence_5,
				hasPropertySets_6,
				representationMaps_7,
				tag_8,
				elementType_9,
				PredefinedType);
		}

		/// <summary>
		/// Identity-level check: GlobalId and OwnerHistory must match before the content comparison
		/// runs. A null item or another type gives false.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if(item != null) {
				if(item is IfcChimneyType other) {
					if(!GlobalId.Equals(other.GlobalId)) return false;
					if(!OwnerHistory.Equals(other.OwnerHistory)) return false;
					return SameContent(other);
				}
			}
			return false;
		}

		/// <summary>
		/// Covers the same attributes as ComputeContentHash, so equal content implies an equal
		/// hash.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if(item != null) {
				if(item is IfcChimneyType other) {
					if(!Name.Equals(other.Name)) return false;
					if(!Description.Equals(other.Description)) return false;
					if(!ApplicableOccurrence.Equals(other.ApplicableOccurrence)) return false;
					// HasPropertySets uses the ExpressSet comparison, and RepresentationMaps uses
					// ContentEquals. The hash and the deep comparison make the same split, and all
					// three must stay consistent.
					if(!HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)) return false;
					if(!RepresentationMaps.ContentEquals(other.RepresentationMaps)) return false;
					if(!Tag.Equals(other.Tag)) return false;
					if(!ElementType.Equals(other.ElementType)) return false;
					if(!PredefinedType.Equals(other.PredefinedType)) return false;
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Feeds each attribute into one CRC32 in declaration order and returns the inverted CRC.
		/// </summary>
		static uint ComputeContentHash(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcChimneyTypeEnum> predefinedType_10) {
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			// The ExpressSet variant here matches ContentEqualsExpressSet in SameContent. Using a
			// different helper for only one of them would break the rule that equal content hashes
			// alike.
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// The presence flag is always hashed. The enum value is hashed only when the flag is
			// Value, so Null and Value entries stay distinct.
			crc.Add((byte)predefinedType_10.Data);
			if(predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
			return crc.Inverse;
		}
		/// <summary>
		/// An empty sequence: a chimney type is never registered as an add-on to another entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Hashes the content of referenced entities instead of their ids. HasPropertySets goes
		/// through the ExpressSet helper and RepresentationMaps through the plain one. callAsAddOn
		/// does not change the result.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
			// Same set-versus-plain split as ComputeContentHash and SameContent, applied to the
			// referenced entities.
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			// When addOns is null or has no entry for this id, a null set is hashed.
			List<IfcId> inSet = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> asAddOn)) ? asAddOn : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, inSet, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Uses the same attribute order and helper choice as DeepHash, so objects that compare
		/// deep-equal also share a deep hash. PredefinedType is compared by value because it
		/// references nothing.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item == null) return false;
			if(!(item is IfcChimneyType other)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
			// Each side's property sets are resolved in its own database with its own add-on map.
			if(!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
			if(!PredefinedType.Equals(other.PredefinedType)) return false;
			List<IfcId> inSet = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> asAddOn)) ? asAddOn : null;
			// The other type's add-on set is looked up by its own id in itemAddOns, since the two
			// databases may number entities differently.
			List<IfcId> otherInSet = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherAsAddIn)) ? otherAsAddIn : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, inSet, thisAddOns, other.Database, otherInSet, itemAddOns, true);
		}
	}
}
