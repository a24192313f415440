/*
 * Models a cable segment type: the inherited type-object attributes, including the HasPropertySets
 * and RepresentationMaps id lists, plus a predefined type enum, with its file text form, copying
 * and comparisons. New instances come from Spawn with the next free id, from the parse method with
 * an id supplied by the reader, or from AddCopyTo into another database. The public constructor
 * hashes the content and then calls AddToDatabase. HasPropertySets goes through the ExpressSet
 * variants of the equality, hash and deep helpers, while RepresentationMaps uses the plain
 * variants. That pairing is repeated in SameContent, ComputeContentHash, DeepHash and DeepEquals,
 * so all four must change together.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcCableSegmentType : IfcFlowSegmentType {
		/// <summary>
		/// Kept as an Entry so the DataEntry tag travels with the enum value; hashing uses the enum
		/// value only when the tag is Value.
		/// </summary>
		public readonly Entry<IfcCableSegmentTypeEnum> PredefinedType;

		public override IfcClassId ClassId() {
			return IfcClassId.IfcCableSegmentType;
		}

		/// <summary>
		/// The content hash over Name through PredefinedType is computed before any constructor
		/// body runs. AddToDatabase follows the private constructor, so PredefinedType is already
		/// set when the instance is registered.
		/// </summary>
		public IfcCableSegmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableSegmentTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) {
			AddToDatabase();
		}

		/// <summary>
		/// Receives the precomputed hash and passes the inherited attributes, including both lists,
		/// to the base. This constructor does not register the instance.
		/// </summary>
		private IfcCableSegmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableSegmentTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Throws if the GlobalId is already mapped in db. Otherwise it uses the id after the
		/// current maximum: with a maximum of 99 the new type gets id 100.
		/// </summary>
		public new static IfcCableSegmentType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableSegmentTypeEnum> predefinedType_10) {
			if (db.GetIfcIdForGuid(globalId_1).HasValue) {
				throw new Exception("IfcCableSegmentType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}

			return new IfcCableSegmentType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Index 0 is not read, because the GlobalId is passed in already parsed. Indices past the
		/// end are read as "$", so a list of 7 strings leaves indices 7, 8 and 9 as "$". Each
		/// failing field is logged and replaced by a Null entry. The type is still constructed and
		/// registered, and the returned flag is false if any field failed.
		/// </summary>
		public new static ValueTuple<bool, IfcBase> TryCableSegmentTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			var lResult = true;
			string lString;
			lString = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(lString, out Entry<IfcId> ownerHistory_2)) {
				lResult = false;
				Messages.Handle(Messages.Type.Error, "" + "IfcCableSegmentType" + " " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + lString);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			lString = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(lString, out Entry<IfcId> name_3)) {
				lResult = false;
				Messages.Handle(Messages.Type.Error, "" + "IfcCableSegmentType" + " " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + lString);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			lString = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(lString, out Entry<IfcId> description_4)) {
				lResult = false;
				Messages.Handle(Messages.Type.Error, "" + "IfcCableSegmentType" + " " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + lString);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			lString = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(lString, out Entry<IfcId> applicableOccurrence_5)) {
				lResult = false;
				Messages.Handle(Messages.Type.Error, "" + "IfcCableSegmentType" + " " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + lString);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			lString = (5 < data.Count) ? data[5] : "$";
			// A list that fails to parse gets the Null tag with ImportIO.EmptyIfcIdCollection as
			// its value, not a null collection.
			if (!ImportIO.TryFromIfcString(lString, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
				lResult = false;
				Messages.Handle(Messages.Type.Error, "" + "IfcCableSegmentType" + " " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + lString);
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			lString = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(lString, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) {
				lResult = false;
				Messages.Handle(Messages.Type.Error, "" + "IfcCableSegmentType" + " " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + lString);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			lString = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(lString, out Entry<IfcId> tag_8)) {
				lResult = false;
				Messages.Handle(Messages.Type.Error, "" + "IfcCableSegmentType" + " " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + lString);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			lString = (8 < data.Count) ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(lString, out Entry<IfcId> elementType_9)) {
				lResult = false;
				Messages.Handle(Messages.Type.Error, "" + "IfcCableSegmentType" + " " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + lString);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			lString = (9 < data.Count) ? data[9] : "$";
			// The enum fallback pairs the Null tag with IfcCableSegmentTypeEnum.NULL.
			if (!ImportIO.TryFromIfcString(lString, out Entry<IfcCableSegmentTypeEnum> predefinedType_10)) {
				lResult = false;
				Messages.Handle(Messages.Type.Error, "" + "IfcCableSegmentType" + " " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<Ifc4x3Add2.IfcCableSegmentTypeEnum> from " + lString);
				predefinedType_10 = new Entry<IfcCableSegmentTypeEnum>(DataEntry.Null, IfcCableSegmentTypeEnum.NULL);
			}

			return new ValueTuple<bool, IfcBase>(lResult, new IfcCableSegmentType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Writes the attributes in parse order. Select-typed attributes (Name, Description,
		/// ApplicableOccurrence, Tag, ElementType) go through SelectToIfcString with the database;
		/// OwnerHistory, both lists and the enum use the plain form.
		/// </summary>
		public override string ToString() {
			return "" + ImportIO.ToIfcString(IfcId) + "= " + "IFCCABLESEGMENTTYPE" + "(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// PredefinedType holds no id, so the references are the ones the base reports, list
		/// members included.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Rebuilds the type in other, mapping its own id, each single id attribute and each id
		/// inside both lists through map. GlobalId and PredefinedType are carried over as they are.
		/// The public constructor registers the copy with other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var lId = IfcId.IfcIdCopy(map);
			var lOwnerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var lName = ImportExtensions.IfcIdCopy(Name, map);
			var lDescription = ImportExtensions.IfcIdCopy(Description, map);
			var lApplicableOccurrence = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
			var lHasPropertySets = ImportExtensions.IfcIdCopy(HasPropertySets, map);
			var lRepresentationMaps = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
			var lTag = ImportExtensions.IfcIdCopy(Tag, map);
			var lElementType = ImportExtensions.IfcIdCopy(ElementType, map);
			var lAdd = new IfcCableSegmentType(other, lId, GlobalId, lOwnerHistory, lName, lDescription, lApplicableOccurrence, lHasPropertySets, lRepresentationMaps, lTag, lElementType, PredefinedType);
		}

		/// <summary>
		/// True only for another cable segment type with the same GlobalId and OwnerHistory whose
		/// content also matches.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if (null != item) {
				var lItem = item as IfcCableSegmentType;
				if (null != lItem) {
					if (GlobalId == lItem.GlobalId && OwnerHistory == lItem.OwnerHistory)
						return SameContent(lItem);
				}
			}

			return false;
		}

		/// <summary>
		/// Compares entries directly without resolving references. HasPropertySets is compared with
		/// the ExpressSet helper and RepresentationMaps with plain ContentEquals, the same pairing
		/// the hash uses.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (null != item) {
				var lItem = item as IfcCableSegmentType;
				if (null != lItem) {
					return Name == lItem.Name && Description == lItem.Description && ApplicableOccurrence == lItem.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(lItem.HasPropertySets) && RepresentationMaps.ContentEquals(lItem.RepresentationMaps) && Tag == lItem.Tag && ElementType == lItem.ElementType && PredefinedType == lItem.PredefinedType;
				}
			}

			return false;
		}

		/// <summary>
		/// Hashes exactly the attributes SameContent compares, in the same order, with
		/// AddExpressSet for HasPropertySets. For PredefinedType the tag byte is always added, and
		/// the enum byte only when the tag is Value. A Null entry therefore hashes alike whatever
		/// enum value it holds.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableSegmentTypeEnum> predefinedType_10) {
			var lCrc32 = new Crc32();
			lCrc32.Add(name_3);
			lCrc32.Add(description_4);
			lCrc32.Add(applicableOccurrence_5);
			lCrc32.AddExpressSet(hasPropertySets_6);
			lCrc32.Add(representationMaps_7);
			lCrc32.Add(tag_8);
			lCrc32.Add(elementType_9);
			lCrc32.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				lCrc32.Add((byte)predefinedType_10.Value);
			return lCrc32.Inverse;
		}

		/// <summary>
		/// Returns no ids, so this type is attached onto no other entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes the content with referenced entities resolved through the database, using the
		/// ExpressSet deep helper for HasPropertySets to match DeepEquals. It then adds a hash of
		/// the add-on ids stored under this IfcId; a null map or an absent key yields a null list.
		/// </summary>
		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var lCrc32 = new Crc32();
			ImportDeepComparison.AddDeepHash(lCrc32, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(lCrc32, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(lCrc32, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(lCrc32, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(lCrc32, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(lCrc32, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(lCrc32, Database, ElementType, addOns);
			lCrc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				lCrc32.Add((byte)PredefinedType.Value);
			var lAddOnHashes = (null != addOns && addOns.TryGetValue(IfcId, out List<IfcId> lAddOnIds)) ? lAddOnIds : null;
			lCrc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, lAddOnHashes, addOns, true));
			return lCrc32.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash attribute by attribute, resolving each side in its own database, and
		/// stops at the first difference. The add-on lists stored under each side's IfcId are
		/// compared last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (null == item)
				return false;
			var lItem = item as IfcCableSegmentType;
			if (null == lItem)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, lItem.Database, lItem.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, lItem.Database, lItem.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, lItem.Database, lItem.ApplicableOccurrence, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, lItem.Database, lItem.HasPropertySets, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, lItem.Database, lItem.RepresentationMaps, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, lItem.Database, lItem.Tag, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, lItem.Database, lItem.ElementType, itemAddOns))
				return false;
			if (PredefinedType != lItem.PredefinedType)
				return false;
			var lAddOnIds = (null != thisAddOns && thisAddOns.TryGetValue(IfcId, out List<IfcId> lAddOnIds0)) ? lAddOnIds0 : null;
			var lAddOnIdsItem = (null != itemAddOns && itemAddOns.TryGetValue(lItem.IfcId, out List<IfcId> lAddOnIds1)) ? lAddOnIds1 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, lAddOnIds, thisAddOns, lItem.Database, lAddOnIdsItem, itemAddOns, true);
		}
	}
}
