/*
 * Represents one cooling tower type record: it is read from a list of STEP argument strings,
 * written back as a STEP line, copied into another database, and compared or hashed in both a
 * shallow and a deep way. The public constructor computes a content hash first, chains to the
 * private constructor, which passes everything else to the base type, and then registers the new
 * object with its database. Spawn and the string importer both go through that public constructor,
 * so both add the result to the database. The content hash and SameContent cover the same
 * attributes, and DeepHash and DeepEquals cover the same attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc
{
	namespace Ifc2x3
	{
		public sealed class IfcCoolingTowerType : global::NotIfc.Ifc2x3.IfcEnergyConversionDeviceType
		{
			/// <summary>
			/// PredefinedType is the only attribute this type adds; the other ten are held by the
			/// base type.
			/// </summary>
			public readonly Entry<IfcCoolingTowerTypeEnum> PredefinedType;
			public override IfcClassId ClassId() { return IfcClassId.IfcCoolingTowerType; }
			/// <summary>
			/// The hash covers every attribute except GlobalId and OwnerHistory, which is also the
			/// set of attributes that SameContent checks. Registration happens here and not in the
			/// private constructor, so every public construction adds the object to the database.
			/// </summary>
			public IfcCoolingTowerType(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<global::NotIfc.Ifc2x3.IfcCoolingTowerTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
			{
				AddToDatabase();
			}
			/// <summary>
			/// Sets only the field and does not register the object; it is reached only through the
			/// public constructor above.
			/// </summary>
			private IfcCoolingTowerType(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<global::NotIfc.Ifc2x3.IfcCoolingTowerTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
			{
				PredefinedType = predefinedType_10;
			}
			public static IfcCoolingTowerType Spawn(IfcDatabase db, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<global::NotIfc.Ifc2x3.IfcCoolingTowerTypeEnum> predefinedType_10)
			{
				// Uniqueness is enforced by guid, not by content: a second object with the same
				// guid throws even if its attributes differ. The new id is one above the current
				// maximum, so if the highest id is 41 the new object gets 42.
				if (db.GetIfcIdForGuid(globalId_1) != null) { throw new Exception("IfcCoolingTowerType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
				return new NotIfc.Ifc2x3.IfcCoolingTowerType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
			}
			// try import from string
			public static (bool, IfcBase) TryCoolingTowerTypeFromIfcString(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, List<string> data)
			{
				bool ok = true;
				string arg;
				/// complete arg contents
				arg = ((1 < data.Count) ? data[1] : "$");
				Entry<IfcId> ownerHistory_2;
				bool b1_ = ImportIO.TryFromIfcString(arg, out ownerHistory_2);
				if (!b1_)
				{
					// Every attribute below follows the same pattern on a parse failure: clear ok,
					// log an error naming this object's id and the raw text, and substitute a Null
					// entry so that construction can still go ahead.
					ok = false;
					Messages.Handle(Messages.Type.Error, "IfcCoolingTowerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
					ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
				arg = ((2 < data.Count) ? data[2] : "$");
				Entry<IfcId> name_3;
				bool b2_ = ImportIO.TryFromIfcString(arg, out name_3);
				if (!b2_)
				{
					ok = false;
					Messages.Handle(Messages.Type.Error, "IfcCoolingTowerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
					name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
				arg = ((3 < data.Count) ? data[3] : "$");
				Entry<IfcId> description_4;
				bool b3_ = ImportIO.TryFromIfcString(arg, out description_4);
				if (!b3_)
				{
					ok = false;
					Messages.Handle(Messages.Type.Error, "IfcCoolingTowerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
					description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
				arg = ((4 < data.Count) ? data[4] : "$");
				Entry<IfcId> applicableOccurrence_5;
				bool b4_ = ImportIO.TryFromIfcString(arg, out applicableOccurrence_5);
				if (!b4_)
				{
					ok = false;
					Messages.Handle(Messages.Type.Error, "IfcCoolingTowerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
					applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
				arg = ((5 < data.Count) ? data[5] : "$");
				Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6;
				bool b5_ = ImportIO.TryFromIfcString(arg, out hasPropertySets_6);
				if (!b5_)
				{
					ok = false;
					Messages.Handle(Messages.Type.Error, "IfcCoolingTowerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + arg);
					// A failed collection falls back to a shared empty collection instead of null,
					// so later code can enumerate it without a null check.
					hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
				}
				arg = ((6 < data.Count) ? data[6] : "$");
				Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7;
				bool b6_ = ImportIO.TryFromIfcString(arg, out representationMaps_7);
				if (!b6_)
				{
					ok = false;
					Messages.Handle(Messages.Type.Error, "IfcCoolingTowerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + arg);
					representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
				}
				arg = ((7 < data.Count) ? data[7] : "$");
				Entry<IfcId> tag_8;
				bool b7_ = ImportIO.TryFromIfcString(arg, out tag_8);
				if (!b7_)
				{
					ok = false;
					Messages.Handle(Messages.Type.Error, "IfcCoolingTowerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
					tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
				arg = ((8 < data.Count) ? data[8] : "$");
				Entry<IfcId> elementType_9;
				bool b8_ = ImportIO.TryFromIfcString(arg, out elementType_9);
				if (!b8_)
				{
					ok = false;
					Messages.Handle(Messages.Type.Error, "IfcCoolingTowerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
					elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
				arg = ((9 < data.Count) ? data[9] : "$");
				Entry<global::NotIfc.Ifc2x3.IfcCoolingTowerTypeEnum> predefinedType_10;
				bool b9_ = ImportIO.TryFromIfcString(arg, out predefinedType_10);
				if (!b9_)
				{
					ok = false;
					Messages.Handle(Messages.Type.Error, "IfcCoolingTowerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcCoolingTowerTypeEnum> from " + arg);
					// A failed enum falls back to its NULL member marked with DataEntry.Null.
					predefinedType_10 = new Entry<IfcCoolingTowerTypeEnum>(DataEntry.Null, IfcCoolingTowerTypeEnum.NULL);
				}
				// The object is built, and so registered, even when ok is false, so a caller that
				// rejects failed imports must act on the flag itself.
				return (ok, new IfcCoolingTowerType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
			}
			// data as STEP string
			public override string ToString()
			{
				// Attributes are written in constructor order. Select-typed attributes go through
				// SelectToIfcString with the Database, while plain references, collections and the
				// enum use ToIfcString.
				return ImportIO.ToIfcString(IfcId) +
					"= IFCCOOLINGTOWERTYPE(" +
					global::ImportIO.ToIfcString(GlobalId) + ","
					+ ImportIO.ToIfcString(OwnerHistory) + ","
					+ ImportIO.SelectToIfcString(Name, Database) + ","
					+ ImportIO.SelectToIfcString(Description, Database) + ","
					+ ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
					+ ImportIO.ToIfcString(HasPropertySets) + ","
					+ ImportIO.ToIfcString(RepresentationMaps) + ","
					+ ImportIO.SelectToIfcString(Tag, Database) + ","
					+ ImportIO.SelectToIfcString(ElementType, Database) + ","
					+ ImportIO.ToIfcString(PredefinedType) + ");";
			}
			// all related ifcIds
			public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
			// Add a copy of this ifcbase to  another database
			public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
			{
				// The own id and each referenced id are translated through map. GlobalId and
				// PredefinedType hold no ids and are passed on unchanged. The public constructor
				// registers the copy in other.
				IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
				Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
				Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
				Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
				Entry<IfcId> applicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
				Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
				Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
				Entry<IfcId> tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
				Entry<IfcId> elementType_9 = ImportExtensions.IfcIdCopy(ElementType, map);
				new NotIfc.Ifc2x3.IfcCoolingTowerType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
			}
			// compare
			public override bool SameData(IIfcBase item)
			{
				// SameData adds the identity attributes, guid and owner history, to the checks
				// made by SameContent.
				if (item == null) { return false; }
				IfcCoolingTowerType other = item as IfcCoolingTowerType;
				if (other == null) { return false; }
				if (GlobalId != other.GlobalId) { return false; }
				if (OwnerHistory != other.OwnerHistory) { return false; }
				return SameContent(other);
			}
			public override bool SameContent(IIfcBase item)
			{
				if (item == null) { return false; }
				IfcCoolingTowerType other = item as IfcCoolingTowerType;
				if (other == null) { return false; }
				// HasPropertySets uses the set comparison and RepresentationMaps the plain
				// comparison, which matches the set and plain variants used for them in
				// ComputeContentHash.
				if (Name != other.Name) { return false; }
				if (Description != other.Description) { return false; }
				if (ApplicableOccurrence != other.ApplicableOccurrence) { return false; }
				if (!HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)) { return false; }
				if (!RepresentationMaps.ContentEquals(other.RepresentationMaps)) { return false; }
				if (Tag != other.Tag) { return false; }
				if (ElementType != other.ElementType) { return false; }
				return PredefinedType == other.PredefinedType;
			}
			// compute content hash
			private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<global::NotIfc.Ifc2x3.IfcCoolingTowerTypeEnum> predefinedType_10)
			{
				// The order of the Add calls is part of the hash, so it must stay aligned with the
				// constructor and SameContent if attributes change.
				Crc32 c = new Crc32();
				/// add contents to hash
				ImportIO.Add(c, name_3);
				ImportIO.Add(c, description_4);
				ImportIO.Add(c, applicableOccurrence_5);
				ImportExtensions.AddExpressSet(c, hasPropertySets_6);
				ImportExtensions.Add(c, representationMaps_7);
				ImportIO.Add(c, tag_8);
				ImportIO.Add(c, elementType_9);
				// The state byte is always hashed and the value byte only when a value is present.
				// For example, a Null entry adds one byte, while an entry holding a value adds
				// two.
				c.Add((byte)predefinedType_10.Data);
				if (predefinedType_10.Data == DataEntry.Value) { c.Add((byte)predefinedType_10.Value); }
				return c.Inverse;
			}
			// add ons
			public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
			// deep hash
			public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
			{
				// Unlike the content hash, each reference is resolved through Database, so the
				// hash reflects the referenced objects and any add-ons attached to them rather
				// than raw ids.
				Crc32 c = new Crc32();
				/// add non ifcbase content
				ImportDeepComparison.AddDeepHash(c, Database, Name, addOns);
				ImportDeepComparison.AddDeepHash(c, Database, Description, addOns);
				ImportDeepComparison.AddDeepHash(c, Database, ApplicableOccurrence, addOns);
				ImportDeepComparison.AddDeepHashExpressSet(c, Database, HasPropertySets, addOns);
				ImportDeepComparison.AddDeepHash(c, Database, RepresentationMaps, addOns);
				ImportDeepComparison.AddDeepHash(c, Database, Tag, addOns);
				ImportDeepComparison.AddDeepHash(c, Database, ElementType, addOns);
				c.Add((byte)PredefinedType.Data);
				if (PredefinedType.Data == DataEntry.Value) { c.Add((byte)PredefinedType.Value); }
				List<IfcId>? addedIds;
				// The add-ons registered under this object's id are looked up, with null when the
				// dictionary is null or has no entry, and their combined hash is mixed in last.
				addedIds = (addOns != null && addOns.TryGetValue(IfcId, out var tmp1_)) ? tmp1_ : null;
				c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addedIds, addOns, true));
				return c.Inverse;
			}
			public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
			{
				if (item == null) { return false; }
				IfcCoolingTowerType other = item as IfcCoolingTowerType;
				if (other == null) { return false; }
				// Each attribute is resolved in its own database, so objects from two different
				// databases can compare equal even when their ids differ. The checks follow
				// DeepHash's order.
				if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
				if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
				if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) { return false; }
				if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) { return false; }
				if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) { return false; }
				if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) { return false; }
				if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) { return false; }
				if (PredefinedType != other.PredefinedType) { return false; }
				List<IfcId>? thisAddedIds;
				// The two add-on lists are looked up independently by each object's own id, so one
				// side may be null while the other is not.
				thisAddedIds = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tmp2_)) ? tmp2_ : null;
				List<IfcId>? otherAddedIds;
				otherAddedIds = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var tmp3_)) ? tmp3_ : null;
				return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddedIds, thisAddOns, other.Database, otherAddedIds, itemAddOns, true);
			}
		}
	}
}
