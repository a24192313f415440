/*
 * Models one cable segment occurrence: the inherited occurrence attributes plus a predefined type
 * enum, with its file text form, copying into another database, and shallow and deep comparison.
 * Instances come from Spawn (fresh id), from the parse method (id supplied by the reader) or from
 * AddCopyTo. Each of these goes through the public constructor, which computes a content hash and
 * then calls AddToDatabase. The content hash, SameContent, DeepHash and DeepEquals all cover Name
 * through PredefinedType and leave out GlobalId and OwnerHistory, so a change to one of them must
 * be repeated in the other three.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcCableSegment : IfcFlowSegment {
		/// <summary>
		/// Kept as an Entry so the DataEntry tag, such as Null, travels with the enum value;
		/// hashing uses the enum value only when the tag is Value.
		/// </summary>
		public readonly Entry<IfcCableSegmentTypeEnum> PredefinedType;

		public override IfcClassId ClassId() {
			return IfcClassId.IfcCableSegment;
		}

		/// <summary>
		/// The content hash is computed from the arguments before any constructor body runs.
		/// AddToDatabase runs only after the private constructor has assigned PredefinedType, so
		/// the instance is registered fully built.
		/// </summary>
		public IfcCableSegment(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableSegmentTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) {
			AddToDatabase();
		}

		/// <summary>
		/// Receives the precomputed hash and passes the inherited attributes to the base; this
		/// constructor does not register the instance.
		/// </summary>
		private IfcCableSegment(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableSegmentTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
			PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Throws if the database already maps this GlobalId, then takes the id after the current
		/// maximum: with a maximum of 41 the new entity gets id 42.
		/// </summary>
		public new static IfcCableSegment Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableSegmentTypeEnum> predefinedType_9) {
			if (db.GetIfcIdForGuid(globalId_1).HasValue) {
				throw new Exception("IfcCableSegment.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}

			return new IfcCableSegment(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// Index 0 of data is not read, because the GlobalId arrives already parsed in globalId_1.
		/// Any index past the end is read as the string "$", so a list of 5 strings leaves indices
		/// 5 to 8 as "$". A field that fails to parse is logged as an error and replaced by a Null
		/// entry. The entity is still constructed and registered, and the returned flag is false if
		/// any field failed.
		/// </summary>
		public new static ValueTuple<bool, IfcBase> TryCableSegmentFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			var lResult = true;
			string lString;
			lString = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(lString, out Entry<IfcId> ownerHistory_2)) {
				lResult = false;
				Messages.Handle(Messages.Type.Error, "" + "IfcCableSegment" + " " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + lString);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			lString = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(lString, out Entry<IfcId> name_3)) {
				lResult = false;
				Messages.Handle(Messages.Type.Error, "" + "IfcCableSegment" + " " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + lString);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			lString = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(lString, out Entry<IfcId> description_4)) {
				lResult = false;
				Messages.Handle(Messages.Type.Error, "" + "IfcCableSegment" + " " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + lString);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			lString = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(lString, out Entry<IfcId> objectType_5)) {
				lResult = false;
				Messages.Handle(Messages.Type.Error, "" + "IfcCableSegment" + " " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + lString);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			lString = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(lString, out Entry<IfcId> objectPlacement_6)) {
				lResult = false;
				Messages.Handle(Messages.Type.Error, "" + "IfcCableSegment" + " " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + lString);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			lString = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(lString, out Entry<IfcId> representation_7)) {
				lResult = false;
				Messages.Handle(Messages.Type.Error, "" + "IfcCableSegment" + " " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + lString);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			lString = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(lString, out Entry<IfcId> tag_8)) {
				lResult = false;
				Messages.Handle(Messages.Type.Error, "" + "IfcCableSegment" + " " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + lString);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			lString = (8 < data.Count) ? data[8] : "$";
			// The enum fallback pairs the Null tag with IfcCableSegmentTypeEnum.NULL.
			if (!ImportIO.TryFromIfcString(lString, out Entry<IfcCableSegmentTypeEnum> predefinedType_9)) {
				lResult = false;
				Messages.Handle(Messages.Type.Error, "" + "IfcCableSegment" + " " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<Ifc4x3Add2.IfcCableSegmentTypeEnum> from " + lString);
				predefinedType_9 = new Entry<IfcCableSegmentTypeEnum>(DataEntry.Null, IfcCableSegmentTypeEnum.NULL);
			}

			return new ValueTuple<bool, IfcBase>(lResult, new IfcCableSegment(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		/// <summary>
		/// Writes the attributes in the same order the parser reads them. Select-typed attributes
		/// go through SelectToIfcString with the database; OwnerHistory, ObjectPlacement and
		/// Representation use the plain form.
		/// </summary>
		public override string ToString() {
			return "" + ImportIO.ToIfcString(IfcId) + "= " + "IFCCABLESEGMENT" + "(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// PredefinedType holds no id, so the references are exactly those the base reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Rebuilds the entity in other, mapping its own id and every id-valued attribute through
		/// map. GlobalId and PredefinedType pass over unchanged. The copy is registered with other
		/// by the public constructor.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var lId = IfcId.IfcIdCopy(map);
			var lOwnerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var lName = ImportExtensions.IfcIdCopy(Name, map);
			var lDescription = ImportExtensions.IfcIdCopy(Description, map);
			var lObjectType = ImportExtensions.IfcIdCopy(ObjectType, map);
			var lObjectPlacement = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
			var lRepresentation = ImportExtensions.IfcIdCopy(Representation, map);
			var lTag = ImportExtensions.IfcIdCopy(Tag, map);
			var lAdd = new IfcCableSegment(other, lId, GlobalId, lOwnerHistory, lName, lDescription, lObjectType, lObjectPlacement, lRepresentation, lTag, PredefinedType);
		}

		/// <summary>
		/// True only for another cable segment with the same GlobalId and OwnerHistory whose
		/// content also matches.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if (null != item) {
				var lItem = item as IfcCableSegment;
				if (null != lItem) {
					if (GlobalId == lItem.GlobalId && OwnerHistory == lItem.OwnerHistory)
						return SameContent(lItem);
				}
			}

			return false;
		}

		/// <summary>
		/// Compares the stored entries directly, whereas DeepEquals resolves referenced entities
		/// through each database.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (null != item) {
				var lItem = item as IfcCableSegment;
				if (null != lItem) {
					return Name == lItem.Name && Description == lItem.Description && ObjectType == lItem.ObjectType && ObjectPlacement == lItem.ObjectPlacement && Representation == lItem.Representation && Tag == lItem.Tag && PredefinedType == lItem.PredefinedType;
				}
			}

			return false;
		}

		/// <summary>
		/// Hashes the same attributes SameContent compares, in the same order. For PredefinedType
		/// the tag byte goes in first, and the enum byte is added only when the tag is Value. Two
		/// Null entries therefore hash the same whatever enum value they carry.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableSegmentTypeEnum> predefinedType_9) {
			var lCrc32 = new Crc32();
			lCrc32.Add(name_3);
			lCrc32.Add(description_4);
			lCrc32.Add(objectType_5);
			lCrc32.Add(objectPlacement_6);
			lCrc32.Add(representation_7);
			lCrc32.Add(tag_8);
			lCrc32.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value)
				lCrc32.Add((byte)predefinedType_9.Value);
			return lCrc32.Inverse;
		}

		/// <summary>
		/// Returns no ids, so this entity is attached onto no other.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Folds in each referenced entity's content, resolved through the database. It then adds a
		/// hash of the add-on ids recorded under this entity's IfcId; a null map or a missing key
		/// gives a null list.
		/// </summary>
		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var lCrc32 = new Crc32();
			ImportDeepComparison.AddDeepHash(lCrc32, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(lCrc32, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(lCrc32, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(lCrc32, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(lCrc32, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(lCrc32, Database, Tag, addOns);
			lCrc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				lCrc32.Add((byte)PredefinedType.Value);
			var lAddOnHashes = (null != addOns && addOns.TryGetValue(IfcId, out List<IfcId> lAddOnIds)) ? lAddOnIds : null;
			lCrc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, lAddOnHashes, addOns, true));
			return lCrc32.Inverse;
		}

		/// <summary>
		/// Checks the attributes in the same order as DeepHash, resolving each side in its own
		/// database, and returns at the first mismatch. The add-on lists found under each side's
		/// IfcId are compared last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (null == item)
				return false;
			var lItem = item as IfcCableSegment;
			if (null == lItem)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, lItem.Database, lItem.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, lItem.Database, lItem.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, lItem.Database, lItem.ObjectType, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, lItem.Database, lItem.ObjectPlacement, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, lItem.Database, lItem.Representation, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, lItem.Database, lItem.Tag, itemAddOns))
				return false;
			if (PredefinedType != lItem.PredefinedType)
				return false;
			var lAddOnIds = (null != thisAddOns && thisAddOns.TryGetValue(IfcId, out List<IfcId> lAddOnIds0)) ? lAddOnIds0 : null;
			var lAddOnIdsItem = (null != itemAddOns && itemAddOns.TryGetValue(lItem.IfcId, out List<IfcId> lAddOnIds1)) ? lAddOnIds1 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, lAddOnIds, thisAddOns, lItem.Database, lAddOnIdsItem, itemAddOns, true);
		}
	}
}
