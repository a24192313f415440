/*
 * Holds one window style record of an in-memory IFC model and moves it between the text form, its
 * database and other databases. Spawn, the text parser and AddCopyTo all go through the public
 * constructor. That constructor computes a CRC-32 content hash over every field except GlobalId
 * and OwnerHistory, then registers the object with its database. ToString writes the record back
 * as a text line, and SameData and SameContent compare fields directly. DeepHash and DeepEquals
 * compare by following referenced ids through each object's database, including any add-on lists
 * keyed by the object's own id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	// ENTITY IfcWindowStyle
	public sealed class IfcWindowStyle : IfcTypeProduct
	{
		/// <summary>
		/// These four fields hold plain values rather than ids, so AddCopyTo passes them through
		/// unchanged and ReferencedIfcIds reports nothing for them.
		/// </summary>
		public readonly Entry<IfcWindowStyleConstructionEnum> ConstructionType;
		public readonly Entry<IfcWindowStyleOperationEnum> OperationType;
		public readonly Entry<bool> ParameterTakesPrecedence;
		public readonly Entry<bool> Sizeable;
		public override IfcClassId ClassId() { return IfcClassId.IfcWindowStyle; }

		/// <summary>
		/// The content hash is computed from the ten content fields before chaining, because it
		/// must be handed to the base constructor; the private overload exists only to receive that
		/// precomputed value.
		/// </summary>
		public IfcWindowStyle(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcWindowStyleConstructionEnum> constructionType_9, Entry<IfcWindowStyleOperationEnum> operationType_10, Entry<bool> parameterTakesPrecedence_11, Entry<bool> sizeable_12) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, constructionType_9, operationType_10, parameterTakesPrecedence_11, sizeable_12, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, constructionType_9, operationType_10, parameterTakesPrecedence_11, sizeable_12))
		{
			// Runs only after the chained constructors have assigned every field, including the
			// four declared here, and every creation path in this class reaches it.
			AddToDatabase();
		}
		private IfcWindowStyle(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcWindowStyleConstructionEnum> constructionType_9, Entry<IfcWindowStyleOperationEnum> operationType_10, Entry<bool> parameterTakesPrecedence_11, Entry<bool> sizeable_12, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, contentHash)
		{
			ConstructionType = constructionType_9;
			OperationType = operationType_10;
			ParameterTakesPrecedence = parameterTakesPrecedence_11;
			Sizeable = sizeable_12;
		}
		/// <summary>
		/// Creates a brand-new object with a freshly allocated id, unlike the parser, which takes
		/// the id and guid it is given.
		/// </summary>
		public static IfcWindowStyle Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcWindowStyleConstructionEnum> constructionType_9, Entry<IfcWindowStyleOperationEnum> operationType_10, Entry<bool> parameterTakesPrecedence_11, Entry<bool> sizeable_12)
		{
			// A guid may appear at most once per database, so a duplicate throws before any id is
			// allocated.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcWindowStyle.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one past the current maximum; for example, a database whose highest id
			// is 41 gives the new object 42.
			return new IfcWindowStyle(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, constructionType_9, operationType_10, parameterTakesPrecedence_11, sizeable_12);
		}
		/// <summary>
		/// Parses the attribute strings of one text record into a new object, using an id and guid
		/// that are passed in. Each attribute is parsed on its own: a failure logs an error, clears
		/// success and substitutes a Null entry. The object is therefore still built and
		/// registered, and the caller has to check the returned flag.
		/// </summary>
		public static (bool, IfcBase) TryWindowStyleFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string item;
			// Index 0 is not read here; the guid arrives separately as globalId_1. An index past
			// the end is treated as "$", the STEP unset marker, so a list of 9 items leaves
			// indices 9 to 11 as "$".
			item = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowStyle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowStyle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowStyle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> applicableOccurrence_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowStyle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowStyle " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item);
				// Collection fallbacks carry the shared empty collection as their value instead of
				// null.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			item = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowStyle " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			item = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> tag_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowStyle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = (8 < data.Count) ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcWindowStyleConstructionEnum> constructionType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowStyle " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcWindowStyleConstructionEnum> from " + item);
				// Enum fallbacks pair DataEntry.Null with the enum's NULL member.
				constructionType_9 = new Entry<IfcWindowStyleConstructionEnum>(DataEntry.Null, IfcWindowStyleConstructionEnum.NULL);
			}
			item = (9 < data.Count) ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcWindowStyleOperationEnum> operationType_10))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowStyle " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcWindowStyleOperationEnum> from " + item);
				operationType_10 = new Entry<IfcWindowStyleOperationEnum>(DataEntry.Null, IfcWindowStyleOperationEnum.NULL);
			}
			item = (10 < data.Count) ? data[10] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<bool> parameterTakesPrecedence_11))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowStyle " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + item);
				parameterTakesPrecedence_11 = new Entry<bool>(DataEntry.Null, false);
			}
			item = (11 < data.Count) ? data[11] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<bool> sizeable_12))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowStyle " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + item);
				sizeable_12 = new Entry<bool>(DataEntry.Null, false);
			}
			// The object is returned even when success is false, and the public constructor has
			// already hashed and registered it.
			return (success, new IfcWindowStyle(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, constructionType_9, operationType_10, parameterTakesPrecedence_11, sizeable_12));
		}
		/// <summary>
		/// Writes the record as one text line in the same attribute order the parser reads. Name,
		/// Description, ApplicableOccurrence and Tag go through SelectToIfcString with the
		/// database; the other fields need only their own value.
		/// </summary>
		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCWINDOWSTYLE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ConstructionType.ToIfcString() + "," + OperationType.ToIfcString() + "," + ParameterTakesPrecedence.ToIfcString() + "," + Sizeable.ToIfcString() + ");";
		}
		/// <summary>
		/// Adds nothing to the base list because none of the four fields declared here holds an id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
		/// <summary>
		/// Rebuilds this object in another database, translating its own id and every id-valued
		/// field through map, while GlobalId and the four value fields are reused unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var copyId = IfcId.IfcIdCopy(map);
			var ownerHistory_2_copy = OwnerHistory.IfcIdCopy(map);
			var name_3_copy = Name.IfcIdCopy(map);
			var description_4_copy = Description.IfcIdCopy(map);
			var applicableOccurrence_5_copy = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_6_copy = HasPropertySets.IfcIdCopy(map);
			var representationMaps_7_copy = RepresentationMaps.IfcIdCopy(map);
			var tag_8_copy = Tag.IfcIdCopy(map);
			// The result is not kept because the constructor registers the copy with other.
			new IfcWindowStyle(other, copyId, GlobalId, ownerHistory_2_copy, name_3_copy, description_4_copy, applicableOccurrence_5_copy, hasPropertySets_6_copy, representationMaps_7_copy, tag_8_copy, ConstructionType, OperationType, ParameterTakesPrecedence, Sizeable);
		}
		/// <summary>
		/// Full equality: GlobalId and OwnerHistory must match as well as everything SameContent
		/// checks.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcWindowStyle cItem)) return false;
			if (GlobalId != cItem.GlobalId) return false;
			if (OwnerHistory != cItem.OwnerHistory) return false;
			return SameContent(cItem);
		}
		/// <summary>
		/// Compares the same ten fields that ComputeContentHash covers and leaves out GlobalId and
		/// OwnerHistory, so objects with different identities can still match.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcWindowStyle cItem)) return false;
			if (Name != cItem.Name) return false;
			if (Description != cItem.Description) return false;
			if (ApplicableOccurrence != cItem.ApplicableOccurrence) return false;
			// HasPropertySets uses the express-set comparison and RepresentationMaps the plain
			// one, the same split used in ComputeContentHash, DeepHash and DeepEquals; keep all
			// four in step when changing either.
			if (!HasPropertySets.ContentEqualsExpressSet(cItem.HasPropertySets)) return false;
			if (!RepresentationMaps.ContentEquals(cItem.RepresentationMaps)) return false;
			if (Tag != cItem.Tag) return false;
			if (ConstructionType != cItem.ConstructionType) return false;
			if (OperationType != cItem.OperationType) return false;
			if (ParameterTakesPrecedence != cItem.ParameterTakesPrecedence) return false;
			if (Sizeable != cItem.Sizeable) return false;
			return true;
		}
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcWindowStyleConstructionEnum> constructionType_9, Entry<IfcWindowStyleOperationEnum> operationType_10, Entry<bool> parameterTakesPrecedence_11, Entry<bool> sizeable_12)
		{
			var hasher = new Crc32();
			ImportIO.Add(hasher, name_3);
			ImportIO.Add(hasher, description_4);
			ImportIO.Add(hasher, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(hasher, hasPropertySets_6);
			ImportExtensions.Add(hasher, representationMaps_7);
			ImportIO.Add(hasher, tag_8);
			// Enum entries hash their DataEntry state first and their value only when the state is
			// Value, so two Null entries hash the same whatever placeholder value they carry.
			hasher.Add((byte)constructionType_9.Data); if (constructionType_9.Data == DataEntry.Value) hasher.Add((byte)constructionType_9.Value);
			hasher.Add((byte)operationType_10.Data); if (operationType_10.Data == DataEntry.Value) hasher.Add((byte)operationType_10.Value);
			ImportIO.Add(hasher, parameterTakesPrecedence_11);
			ImportIO.Add(hasher, sizeable_12);
			// CRC-32 depends on input order, so reordering the calls above changes every hash this
			// method produces.
			return hasher.Inverse;
		}
		/// <summary>
		/// Reports no objects that this one is added onto.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return System.Linq.Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes content reached through references instead of raw ids, so equal structures in
		/// different databases can hash alike. Fields are added in the same order, and with the
		/// same set or list treatment, as DeepEquals checks them.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hasher = new Crc32();
			ImportDeepComparison.AddDeepHash(hasher, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hasher, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hasher, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(hasher, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(hasher, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(hasher, Database, Tag, addOns);
			hasher.Add((byte)ConstructionType.Data); if (ConstructionType.Data == DataEntry.Value) hasher.Add((byte)ConstructionType.Value);
			hasher.Add((byte)OperationType.Data); if (OperationType.Data == DataEntry.Value) hasher.Add((byte)OperationType.Value);
			ImportIO.Add(hasher, ParameterTakesPrecedence);
			ImportIO.Add(hasher, Sizeable);
			// Add-ons are looked up under this object's own id; a null dictionary and a missing
			// key both give null, which is passed on as is.
			List<IfcId> thisAddOns_ = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> thisAddOnsFound)) ? thisAddOnsFound : null;
			// Mixes the hash of this object's add-on list in after all its own fields.
			hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns_, addOns, true));
			return hasher.Inverse;
		}

		/// <summary>
		/// Checks the same fields in the same order as DeepHash and returns false at the first
		/// difference. Reference fields are resolved in each side's own database, while the four
		/// value fields are compared directly.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcWindowStyle typedItem)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, typedItem.Database, typedItem.ApplicableOccurrence, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, typedItem.Database, typedItem.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, typedItem.Database, typedItem.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typedItem.Database, typedItem.Tag, itemAddOns)) return false;
			if (ConstructionType != typedItem.ConstructionType) return false;
			if (OperationType != typedItem.OperationType) return false;
			if (ParameterTakesPrecedence != typedItem.ParameterTakesPrecedence) return false;
			if (Sizeable != typedItem.Sizeable) return false;
			// Each side's add-on list is found under that side's own id in that side's dictionary,
			// with null standing for none.
			List<IfcId> thisAddOns_ = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOns_Found)) ? thisAddOns_Found : null;
			List<IfcId> itemAddOns_ = (itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> itemAddOns_Found)) ? itemAddOns_Found : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns_, thisAddOns, typedItem.Database, itemAddOns_, itemAddOns, true)) return false;
			return true;
		}
	}
}
