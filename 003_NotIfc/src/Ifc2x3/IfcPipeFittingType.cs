/*
 * Represents an IFC2x3 pipe fitting type as an immutable record in an IfcDatabase, adding one enum
 * attribute to the ten attributes handled by IfcFlowFittingType. New objects come from Spawn, from
 * TryPipeFittingTypeFromIfcString for parsed STEP fields, or from AddCopyTo when copying into
 * another database. All three routes end in the public constructor, which hashes the content and
 * registers the object. SameData and SameContent compare stored values, while DeepHash and
 * DeepEquals follow references through the database and include add-ons. HasPropertySets goes
 * through the ExpressSet variants of the hash and compare helpers throughout, while
 * RepresentationMaps uses the plain variants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcPipeFittingType : IfcFlowFittingType
	{
		/// <summary>
		/// Kept with its DataEntry state; only a Value state adds the enum value itself to the
		/// hashes.
		/// </summary>
		public readonly Entry<IfcPipeFittingTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcPipeFittingType; }

		/// <summary>
		/// ComputeContentHash runs on the arguments first, because the base constructor needs the
		/// hash. AddToDatabase is called only after the private constructor has set PredefinedType,
		/// so the registered object is complete. Every instance built this way joins database.
		/// </summary>
		public IfcPipeFittingType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPipeFittingTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Takes the precomputed hash and sets PredefinedType without registering anything;
		/// registration belongs to the public constructor.
		/// </summary>
		private IfcPipeFittingType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPipeFittingTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		public static IfcPipeFittingType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPipeFittingTypeEnum> predefinedType_10)
		{
			// Refuses a GUID that db already holds, before any id is taken or any object is built.
			if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcPipeFittingType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// Takes the id one above the current maximum: with a largest id of 41, the new type
			// gets 42.
			return new IfcPipeFittingType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Builds a pipe fitting type from the split STEP argument list. Index 0 is skipped because
		/// the GUID arrives as globalId_1. A position at or past data.Count is read as "$", so a
		/// seven-string list leaves fields 7 to 9 at "$". Each failed field is logged as an error,
		/// clears ok and is replaced by a Null entry. The object is still constructed and
		/// registered, so the caller has to act on the returned flag.
		/// </summary>
		public static (bool, IfcBase) TryPipeFittingTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string str;
			bool ok = true;
			str = 1 < data.Count ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPipeFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = 2 < data.Count ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPipeFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = 3 < data.Count ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPipeFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = 4 < data.Count ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcId> applicableOccurrence_5)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPipeFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = 5 < data.Count ? data[5] : "$";
			// A collection field that fails to parse becomes a Null entry around
			// ImportIO.EmptyIfcIdCollection instead of an entry holding IfcId.Null.
			if(!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPipeFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			str = 6 < data.Count ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPipeFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			str = 7 < data.Count ? data[7] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPipeFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = 8 < data.Count ? data[8] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcId> elementType_9)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPipeFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = 9 < data.Count ? data[9] : "$";
			// The enum falls back to its own NULL member.
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcPipeFittingTypeEnum> predefinedType_10)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPipeFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcPipeFittingTypeEnum> from " + str); predefinedType_10 = new Entry<IfcPipeFittingTypeEnum>(DataEntry.Null, IfcPipeFittingTypeEnum.NULL); }
			return (ok, new IfcPipeFittingType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Emits one STEP line, with GlobalId after the own id and the other fields in parse order.
		/// The four select attributes go through SelectToIfcString with Database, while the two
		/// collections use ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return
			ImportIO.ToIfcString(IfcId) + "= IFCPIPEFITTINGTYPE(" +
			global::ImportIO.ToIfcString(GlobalId) + "," +
			ImportIO.ToIfcString(OwnerHistory) + "," +
			ImportIO.SelectToIfcString(Name, Database) + "," +
			ImportIO.SelectToIfcString(Description, Database) + "," +
			ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
			ImportIO.ToIfcString(HasPropertySets) + "," +
			ImportIO.ToIfcString(RepresentationMaps) + "," +
			ImportIO.SelectToIfcString(Tag, Database) + "," +
			ImportIO.SelectToIfcString(ElementType, Database) + "," +
			ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// PredefinedType holds no id, so the referenced ids are those of the base class.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

		/// <summary>
		/// Maps the own id, every single reference and both collections through map, then builds
		/// the copy in other through the public constructor, which registers it there. GlobalId and
		/// PredefinedType pass through unchanged, and the content hash is recomputed from the
		/// mapped values.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var copy_id = IfcId.IfcIdCopy(map);
			var copy_1_2 = OwnerHistory.IfcIdCopy(map);
			var copy_2_3 = Name.IfcIdCopy(map);
			var copy_3_4 = Description.IfcIdCopy(map);
			var copy_4_5 = ApplicableOccurrence.IfcIdCopy(map);
			var copy_5_6 = HasPropertySets.IfcIdCopy(map);
			var copy_6_7 = RepresentationMaps.IfcIdCopy(map);
			var copy_7_8 = Tag.IfcIdCopy(map);
			var copy_8_9 = ElementType.IfcIdCopy(map);
			new IfcPipeFittingType(other, copy_id, GlobalId, copy_1_2, copy_2_3, copy_3_4, copy_4_5, copy_5_6, copy_6_7, copy_7_8, copy_8_9, PredefinedType);
		}

		/// <summary>
		/// Only this method compares GlobalId and OwnerHistory; every other field is left to
		/// SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			var x = item as IfcPipeFittingType;
			if (null == x) return false;
			if (GlobalId != x.GlobalId) return false;
			if (OwnerHistory != x.OwnerHistory) return false;
			return SameContent(x);
		}

		/// <summary>
		/// Covers exactly the fields hashed in ComputeContentHash, so equal results here and equal
		/// content hashes stay in step.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			var x = item as IfcPipeFittingType;
			if (null == x) return false;
			if (Name != x.Name) return false;
			if (Description != x.Description) return false;
			if (ApplicableOccurrence != x.ApplicableOccurrence) return false;
			// HasPropertySets uses the set comparison and RepresentationMaps the plain one.
			// ComputeContentHash, DeepHash and DeepEquals make the same split, so all four must
			// change together.
			if (!HasPropertySets.ContentEqualsExpressSet(x.HasPropertySets)) return false;
			if (!RepresentationMaps.ContentEquals(x.RepresentationMaps)) return false;
			if (Tag != x.Tag) return false;
			if (ElementType != x.ElementType) return false;
			if (PredefinedType != x.PredefinedType) return false;
			return true;
		}

		/// <summary>
		/// GlobalId and OwnerHistory are excluded, as in SameContent. The enum contributes its
		/// DataEntry byte and adds its value byte only in the Value state. An unset enum therefore
		/// hashes the same regardless of the value it carries.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPipeFittingTypeEnum> predefinedType_10)
		{
			Crc32 crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			crc.Add(tag_8);
			crc.Add(elementType_9);
			crc.Add((byte)predefinedType_10.Data); if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
			return crc.Inverse;
		}

		/// <summary>
		/// Returns no ids, so this type is not recorded as an add-on to any other entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>() ; }

		/// <summary>
		/// Follows each reference into Database and hashes the entity it names rather than the id.
		/// The enum is hashed as in ComputeContentHash. Last comes the add-on list stored under
		/// this object's IfcId, which is null when addOns is null or lacks the key.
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
			crc.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			List<IfcId> addOnList = null;
			if(addOns != null && addOns.TryGetValue(IfcId, out var value)) addOnList = value;
			crc.Add(Database.DeepHashExpressSet(addOnList, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash field by field, comparing the referenced entities through both
		/// databases and the enum directly. It then compares the add-on lists, each taken from its
		/// own dictionary under its own object's IfcId, and returns false at the first difference.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			var x = item as IfcPipeFittingType;
			if (null == x) return false;
			if (!Database.DeepEquals(Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, x.Database, x.ApplicableOccurrence, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, x.Database, x.HasPropertySets, itemAddOns)) return false;
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, x.Database, x.RepresentationMaps, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, x.Database, x.Tag, itemAddOns)) return false;
			if (!Database.DeepEquals(ElementType, thisAddOns, x.Database, x.ElementType, itemAddOns)) return false;
			if (PredefinedType != x.PredefinedType) return false;
			List<IfcId> addOnList = null;
			if(thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var value)) addOnList = value;
			List<IfcId> addOnList2 = null;
			if(itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var value2)) addOnList2 = value2;
			if(!Database.DeepEqualsExpressSet(addOnList, thisAddOns, x.Database, addOnList2, itemAddOns, true)) return false;
			return true;
		}

	}
}
