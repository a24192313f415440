/*
 * Builds, parses, prints, copies, compares and hashes one IFC mechanical fastener type record
 * whose own attributes are a predefined type enum and two nominal dimensions; the other ten
 * attributes pass through to the base type. Objects are made by Spawn with a fresh id, by
 * TryMechanicalFastenerTypeFromIfcString from split STEP attribute strings, or by AddCopyTo into
 * another database, and all three paths end in the public constructor. That constructor computes a
 * CRC32 content hash before chaining to the base and then calls AddToDatabase. SameData and
 * SameContent compare stored values directly, while DeepHash and DeepEquals follow referenced ids
 * through the database and also fold in add-on lists keyed by id.
 */
using System;
using Obtevia;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static ImportIO;
using static NotIfc.SharedExtensions;
using static NotIfc.ImportDeepComparison;
using static NotIfc.SharedDeepComparison;
using static NotIfc.ImportExtensions;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcMechanicalFastenerType : IfcElementComponentType
	{
		/// <summary>
		/// Each Entry pairs a DataEntry state with a value; the value only counts when the state is
		/// DataEntry.Value, as the hashing below shows.
		/// </summary>
		public readonly Entry<IfcMechanicalFastenerTypeEnum> PredefinedType;
		public readonly Entry<double> NominalDiameter;
		public readonly Entry<double> NominalLength;
		public override IfcClassId ClassId() => IfcClassId.IfcMechanicalFastenerType;
		/// <summary>
		/// The content hash covers name_3 through nominalLength_12 but not globalId_1 or
		/// ownerHistory_2, so two objects differing only in GUID or owner history get the same
		/// hash; this matches SameContent, which skips the same two attributes.
		/// </summary>
		public IfcMechanicalFastenerType(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcMechanicalFastenerTypeEnum> predefinedType_10,
			Entry<double> nominalDiameter_11,
			Entry<double> nominalLength_12) : this(
				database,
				id,
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				applicableOccurrence_5,
				hasPropertySets_6,
				representationMaps_7,
				tag_8,
				elementType_9,
				predefinedType_10,
				nominalDiameter_11,
				nominalLength_12,
				ComputeContentHash(
					name_3,
					description_4,
					applicableOccurrence_5,
					hasPropertySets_6,
					representationMaps_7,
					tag_8,
					elementType_9,
					predefinedType_10,
					nominalDiameter_11,
					nominalLength_12))
		{
			// Runs after the base constructor and the three field assignments, so every attribute
			// is set when AddToDatabase is called.
			AddToDatabase();
		}

		/// <summary>
		/// Takes the already computed hash because a constructor initializer cannot run statements
		/// before calling base; the public constructor therefore computes the hash as an argument
		/// expression and passes it through here.
		/// </summary>
		private IfcMechanicalFastenerType(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcMechanicalFastenerTypeEnum> predefinedType_10,
			Entry<double> nominalDiameter_11,
			Entry<double> nominalLength_12,
			uint contentHash) : base(
				database,
				id,
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				applicableOccurrence_5,
				hasPropertySets_6,
				representationMaps_7,
				tag_8,
				elementType_9,
				contentHash)
		{
			PredefinedType = predefinedType_10;
			NominalDiameter = nominalDiameter_11;
			NominalLength = nominalLength_12;
		}
		
		public static IfcMechanicalFastenerType Spawn(
			IfcDatabase db,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcMechanicalFastenerTypeEnum> predefinedType_10,
			Entry<double> nominalDiameter_11,
			Entry<double> nominalLength_12)
		{
			// A GUID already known to the database is rejected with an exception; otherwise the
			// new id is one past the current maximum, so a database whose highest id is 41 gets
			// 42.
			if (db.GetIfcIdForGuid(globalId_1) != null)
			{
				throw new Exception("IfcMechanicalFastenerType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			else
			{
				return new IfcMechanicalFastenerType(
					db,
					new IfcId(db.MaxIfcId() + 1),
					globalId_1,
					ownerHistory_2,
					name_3,
					description_4,
					applicableOccurrence_5,
					hasPropertySets_6,
					representationMaps_7,
					tag_8,
					elementType_9,
					predefinedType_10,
					nominalDiameter_11,
					nominalLength_12);
			}
		}
		
		/// <summary>
		/// Index 0 of data is the GlobalId, which the caller has already parsed and passes in, so
		/// parsing starts at data[1]. A field that fails to parse sets success to false, logs a
		/// warning and is replaced by a Null entry, so a result object is always built and returned
		/// with the flag rather than an exception.
		/// </summary>
		public static (bool, IfcBase) TryMechanicalFastenerTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			
			// Missing trailing attributes are read as "$", the STEP unset marker; with only 5
			// strings in data, indices 5 to 11 all parse from "$".
			string s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcMechanicalFastenerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcMechanicalFastenerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			s = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcMechanicalFastenerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			s = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcMechanicalFastenerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			s = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcMechanicalFastenerType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				// Collection attributes fall back to a shared empty collection rather than null,
				// so later code can enumerate them without a null check.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			
			s = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcMechanicalFastenerType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			
			s = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcMechanicalFastenerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			s = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcMechanicalFastenerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			s = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcMechanicalFastenerTypeEnum> predefinedType_10))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcMechanicalFastenerType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcMechanicalFastenerTypeEnum> from " + s);
				// The enum placeholder NULL only sits beside a DataEntry.Null state, so hashing
				// and printing treat it as unset.
				predefinedType_10 = new Entry<IfcMechanicalFastenerTypeEnum>(DataEntry.Null, IfcMechanicalFastenerTypeEnum.NULL);
			}
			
			s = 10 < data.Count ? data[10] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> nominalDiameter_11))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcMechanicalFastenerType " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				// The 0.0 is a placeholder under the Null state, not a measured diameter.
				nominalDiameter_11 = new Entry<double>(DataEntry.Null, 0.0);
			}
			
			s = 11 < data.Count ? data[11] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> nominalLength_12))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcMechanicalFastenerType " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				nominalLength_12 = new Entry<double>(DataEntry.Null, 0.0);
			}
			
			// Built even when success is false, so the constructor still calls AddToDatabase with
			// the placeholder entries.
			IfcBase r = new IfcMechanicalFastenerType(
				database,
				id,
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				applicableOccurrence_5,
				hasPropertySets_6,
				representationMaps_7,
				tag_8,
				elementType_9,
				predefinedType_10,
				nominalDiameter_11,
				nominalLength_12);
			
			return (success, r);
		}
		
		/// <summary>
		/// Name, Description, ApplicableOccurrence, Tag and ElementType are stored as ids of other
		/// objects and are printed through SelectToIfcString with the database, while the remaining
		/// attributes print themselves. The output order must match the parse order in
		/// TryMechanicalFastenerTypeFromIfcString.
		/// </summary>
		public override string ToString() => IfcId.ToIfcString() + "= IFCMECHANICALFASTENERTYPE(" +
			GlobalId.ToIfcString() + "," +
			OwnerHistory.ToIfcString() + "," +
			ImportIO.SelectToIfcString(Name, Database) + "," +
			ImportIO.SelectToIfcString(Description, Database) + "," +
			ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
			HasPropertySets.ToIfcString() + "," +
			RepresentationMaps.ToIfcString() + "," +
			ImportIO.SelectToIfcString(Tag, Database) + "," +
			ImportIO.SelectToIfcString(ElementType, Database) + "," +
			PredefinedType.ToIfcString() + "," +
			NominalDiameter.ToIfcString() + "," +
			NominalLength.ToIfcString() + ");";

		/// <summary>
		/// Adds nothing to the base list because this type's own attributes are an enum and two
		/// doubles, none of which hold ids.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Every id attribute, and the object's own id, is translated through map, and the new
		/// object is built in other. The GUID and the three own attributes are copied unchanged,
		/// since they reference nothing. The constructed object is not kept here; its constructor
		/// calls AddToDatabase on other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
			new IfcMechanicalFastenerType(
				other,
				id,
				GlobalId,
				ownerHistory_2,
				name_3,
				description_4,
				applicableOccurrence_5,
				hasPropertySets_6,
				representationMaps_7,
				tag_8,
				elementType_9,
				PredefinedType,
				NominalDiameter,
				NominalLength);
		}

		/// <summary>
		/// Identity-level equality: GUID and owner history must match in addition to everything
		/// SameContent checks.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (!(item is IfcMechanicalFastenerType i)) return false;
			if (GlobalId != i.GlobalId) return false;
			if (OwnerHistory != i.OwnerHistory) return false;
			return SameContent(i);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (!(item is IfcMechanicalFastenerType i)) return false;
			if (Name != i.Name) return false;
			if (Description != i.Description) return false;
			if (ApplicableOccurrence != i.ApplicableOccurrence) return false;
			// HasPropertySets is compared with the EXPRESS set helper and RepresentationMaps with
			// plain ContentEquals; ComputeContentHash and DeepHash use the matching set and
			// non-set helpers, so changing how one attribute is compared here requires the same
			// change there to keep equal objects hashing equally.
			if (!HasPropertySets.ContentEqualsExpressSet(i.HasPropertySets)) return false;
			if (!RepresentationMaps.ContentEquals(i.RepresentationMaps)) return false;
			if (Tag != i.Tag) return false;
			if (ElementType != i.ElementType) return false;
			if (PredefinedType != i.PredefinedType) return false;
			if (NominalDiameter != i.NominalDiameter) return false;
			if (NominalLength != i.NominalLength) return false;
			return true;
		}

		/// <summary>
		/// The attribute order fixes the hash value, so reordering these calls changes every stored
		/// content hash.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcMechanicalFastenerTypeEnum> predefinedType_10,
			Entry<double> nominalDiameter_11,
			Entry<double> nominalLength_12)
		{
			Crc32 crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			crc.Add(tag_8);
			crc.Add(elementType_9);
			// The enum is hashed as its state byte and, only when set, its value byte, so unset
			// entries hash alike whatever placeholder they carry.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
			{
				crc.Add((byte)predefinedType_10.Value);
			}
			crc.Add(nominalDiameter_11);
			crc.Add(nominalLength_12);
			return crc.Inverse;
		}

		/// <summary>
		/// Returns an empty sequence, so this type adds onto no other object.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Referenced attributes are hashed by the content of what they point to in Database, with
		/// addOns passed along for those objects, rather than by raw id, so equivalent records in
		/// databases with different numbering hash the same. Literal attributes are hashed
		/// directly, and finally the add-on list stored under this object's id is hashed as a set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
			crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc.AddDeepHash(Database, RepresentationMaps, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.AddDeepHash(Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				crc.Add((byte)PredefinedType.Value);
			}
			crc.Add(NominalDiameter);
			crc.Add(NominalLength);
			// With no dictionary or no entry for this id, null is hashed as the add-on list.
			List<IfcId>? addOn = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId>? value) ? value : null;
			crc.Add(Database.DeepHashExpressSet(addOn, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash step for step: referenced attributes are compared by deep content
		/// across the two databases, literal attributes by value, and then each side's add-on list
		/// by set comparison. Returns false as soon as one attribute differs.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
			if (!(item is IfcMechanicalFastenerType i)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, i.Database, i.ApplicableOccurrence, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, i.Database, i.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, i.Database, i.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, i.Database, i.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, i.Database, i.ElementType, itemAddOns)) return false;
			if (PredefinedType != i.PredefinedType) return false;
			if (NominalDiameter != i.NominalDiameter) return false;
			if (NominalLength != i.NominalLength) return false;
			// Each side looks up its add-ons under its own IfcId, because the two objects may have
			// different ids in their respective databases.
			List<IfcId>? thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId>? value) ? value : null;
			List<IfcId>? itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId>? value1) ? value1 : null;
			return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, i.Database, itemAddOn, itemAddOns, true);
		}
	}
}
