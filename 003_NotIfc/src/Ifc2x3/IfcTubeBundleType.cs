/*
 * Represents one IFC 2x3 tube bundle type record held in an IfcDatabase, adding a predefined type
 * enum to the attributes inherited from its base type. Records are created by Spawn, by the string
 * parser during import, or by AddCopyTo. Each of these goes through the public constructor, which
 * computes a CRC32 content hash and then calls AddToDatabase. The content hash covers every
 * attribute except GlobalId and OwnerHistory. ToString writes the record back as a STEP-style line
 * in the same attribute order the parser reads. SameContent, ComputeContentHash, DeepHash and
 * DeepEquals visit the attributes in the same order.
 */
using System;
using System.Linq;
using System.Collections.Generic;



using System.Collections.ObjectModel;


using Obtevia;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcTubeBundleType : IfcEnergyConversionDeviceType
	{
		
		/// <summary>
		/// Held apart from the inherited attributes. It is the last argument of every constructor
		/// and the last field in the written line, the hashes and the comparisons.
		/// </summary>
		public readonly Entry<IfcTubeBundleTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcTubeBundleType;
		}

		
		/// <summary>
		/// Computes the content hash from the arguments before delegating. AddToDatabase runs only
		/// after the private constructor has set PredefinedType, so registration sees a fully built
		/// record.
		/// </summary>
		public IfcTubeBundleType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId>
 ownerHistory_2, Entry<IfcId>
 name_3, Entry<IfcId>
 description_4, Entry<IfcId>
 applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>>
 hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>>
 representationMaps_7, Entry<IfcId>
 tag_8, Entry<IfcId>
 elementType_9, Entry<IfcTubeBundleTypeEnum>
 predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}

		
		/// <summary>
		/// Only assigns fields and passes the precomputed hash to the base. Registration is left to
		/// the public constructor.
		/// </summary>
		private IfcTubeBundleType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId>
 ownerHistory_2, Entry<IfcId>
 name_3, Entry<IfcId>
 description_4, Entry<IfcId>
 applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>>
 hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>>
 representationMaps_7, Entry<IfcId>
 tag_8, Entry<IfcId>
 elementType_9, Entry<IfcTubeBundleTypeEnum>
 predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		
		/// <summary>
		/// Gives the new record the id one above the database's current maximum: with a maximum id
		/// of 41 it gets 42. Records are not matched by content here, only by GUID.
		/// </summary>
		public static IfcTubeBundleType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId>
 ownerHistory_2, Entry<IfcId>
 name_3, Entry<IfcId>
 description_4, Entry<IfcId>
 applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>>
 hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>>
 representationMaps_7, Entry<IfcId>
 tag_8, Entry<IfcId>
 elementType_9, Entry<IfcTubeBundleTypeEnum>
 predefinedType_10)
		{
			// A GUID that already maps to an id causes an exception instead of returning the
			// existing record.
			if(db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcTubeBundleType.Spawn : database already contains guid "+globalId_1.IfcGuid);
			return new IfcTubeBundleType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		
		/// <summary>
		/// Builds a record from the attribute strings of one imported line. Index 0 is not read
		/// because the GUID arrives already parsed in globalId_1. Indexes 1 to 9 supply the
		/// remaining attributes in declaration order.
		/// </summary>
		public static (bool, IfcBase) TryTubeBundleTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string text;
			// A list too short for an index makes that attribute read as "$", the STEP unset
			// value, instead of indexing past the end.
			text = data.Count > 1 ? data[1] : "$";
			Entry<IfcId>
 ownerHistory_2;
			// On a parse failure the error is reported, success is cleared and a Null entry is
			// substituted. Parsing continues through the remaining attributes, so each bad
			// attribute is reported.
			if (!ImportIO.TryFromIfcString( text, out ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundleType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			text = data.Count > 2 ? data[2] : "$";
			Entry<IfcId>
 name_3;
			if (!ImportIO.TryFromIfcString( text, out name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundleType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			text = data.Count > 3 ? data[3] : "$";
			Entry<IfcId>
 description_4;
			if (!ImportIO.TryFromIfcString( text, out description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundleType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			text = data.Count > 4 ? data[4] : "$";
			Entry<IfcId>
 applicableOccurrence_5;
			if (!ImportIO.TryFromIfcString( text, out applicableOccurrence_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundleType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			text = data.Count > 5 ? data[5] : "$";
			Entry<ReadOnlyCollection<IfcId>>
 hasPropertySets_6;
			// Collection attributes fall back to ImportIO.EmptyIfcIdCollection rather than a null
			// reference.
			if (!ImportIO.TryFromIfcString( text, out hasPropertySets_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundleType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			text = data.Count > 6 ? data[6] : "$";
			Entry<ReadOnlyCollection<IfcId>>
 representationMaps_7;
			if (!ImportIO.TryFromIfcString( text, out representationMaps_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundleType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			text = data.Count > 7 ? data[7] : "$";
			Entry<IfcId>
 tag_8;
			if (!ImportIO.TryFromIfcString( text, out tag_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundleType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			text = data.Count > 8 ? data[8] : "$";
			Entry<IfcId>
 elementType_9;
			if (!ImportIO.TryFromIfcString( text, out elementType_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundleType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			text = data.Count > 9 ? data[9] : "$";
			Entry<IfcTubeBundleTypeEnum>
 predefinedType_10;
			if (!ImportIO.TryFromIfcString( text, out predefinedType_10)) { success = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundleType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcTubeBundleTypeEnum> from " + text); predefinedType_10 = new Entry<IfcTubeBundleTypeEnum>(DataEntry.Null, IfcTubeBundleTypeEnum.NULL); }
			// The record is built through the public constructor even when success is false, so
			// the caller receives a record with Null entries together with the failure flag.
			return new(success, new IfcTubeBundleType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Writes the attributes in the order the parser reads them. Id-valued attributes that use
		/// SelectToIfcString are resolved against Database.
		/// </summary>
		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCTUBEBUNDLETYPE("
 + global::ImportIO.ToIfcString(GlobalId) + ","
 + ImportIO.ToIfcString(OwnerHistory) + ","
 + Name.SelectToIfcString(Database) + ","
 + Description.SelectToIfcString(Database) + ","
 + ApplicableOccurrence.SelectToIfcString(Database) + ","
 + HasPropertySets.ToIfcString() + ","
 + RepresentationMaps.ToIfcString() + ","
 + Tag.SelectToIfcString(Database) + ","
 + ElementType.SelectToIfcString(Database) + ","
 + PredefinedType.ToIfcString() + ");";
		}

		/// <summary>
		/// Adds no ids of its own, since PredefinedType is an enum and holds no reference.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Copies this record into another database, translating every id-valued attribute through
		/// map. GlobalId and PredefinedType carry over unchanged because they hold no id.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var owner_history_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var applicable_occurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			var has_property_sets_6 = HasPropertySets.IfcIdCopy(map);
			var representation_maps_7 = RepresentationMaps.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			var element_type_9 = ElementType.IfcIdCopy(map);
			// The public constructor is used so the copy is hashed and passed to AddToDatabase in
			// other.
			new IfcTubeBundleType(other, id, GlobalId, owner_history_2, name_3, description_4, applicable_occurrence_5, has_property_sets_6, representation_maps_7, tag_8, element_type_9, PredefinedType);
		}

		/// <summary>
		/// Full equality: GlobalId and OwnerHistory must match in addition to everything
		/// SameContent checks.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if(item == null) return false;
			if((item as IfcTubeBundleType) is not IfcTubeBundleType x) return false;
			if(GlobalId != x.GlobalId) return false;
			if(OwnerHistory != x.OwnerHistory) return false;
			return SameContent(x);
		}

		/// <summary>
		/// Checks the same attributes ComputeContentHash covers, leaving out GlobalId and
		/// OwnerHistory. Property sets use the ExpressSet comparison, while representation maps use
		/// ContentEquals, matching how each is hashed.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if(item == null) return false;
			if((item as IfcTubeBundleType) is not IfcTubeBundleType x) return false;
			if(Name != x.Name) return false;
			if(Description != x.Description) return false;
			if(ApplicableOccurrence != x.ApplicableOccurrence) return false;
			if(!HasPropertySets.ContentEqualsExpressSet(x.HasPropertySets)) return false;
			if(!RepresentationMaps.ContentEquals(x.RepresentationMaps)) return false;
			if(Tag != x.Tag) return false;
			if(ElementType != x.ElementType) return false;
			if(PredefinedType != x.PredefinedType) return false;
			return true;
		}

		private static uint ComputeContentHash(Entry<IfcId>
 name_3, Entry<IfcId>
 description_4, Entry<IfcId>
 applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>>
 hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>>
 representationMaps_7, Entry<IfcId>
 tag_8, Entry<IfcId>
 elementType_9, Entry<IfcTubeBundleTypeEnum>
 predefinedType_10)
		{
			Crc32 digest = new Crc32();
			ImportIO.Add(digest, name_3);
			ImportIO.Add(digest, description_4);
			ImportIO.Add(digest, applicableOccurrence_5);
			digest.AddExpressSet(hasPropertySets_6);
			digest.Add(representationMaps_7);
			ImportIO.Add(digest, tag_8);
			ImportIO.Add(digest, elementType_9);
				// The enum contributes its Data tag byte and adds its value byte only when Data is
				// Value, so entries without a value hash by tag alone.
				digest.Add((byte)predefinedType_10.Data); if(predefinedType_10.Data == DataEntry.Value) digest.Add((byte)predefinedType_10.Value);
			return digest.Inverse;
		}

		
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes each attribute through Database and addOns instead of only its raw value. It then
		/// mixes in the hash of the add-on ids listed for this record's id. callAsAddOn is not read
		/// here.
		/// </summary>
		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 digest = new Crc32();
			digest.AddDeepHash(Database, Name, addOns);
			digest.AddDeepHash(Database, Description, addOns);
			digest.AddDeepHash(Database, ApplicableOccurrence, addOns);
			digest.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			digest.AddDeepHash(Database, RepresentationMaps, addOns);
			digest.AddDeepHash(Database, Tag, addOns);
			digest.AddDeepHash(Database, ElementType, addOns);
				digest.Add((byte)PredefinedType.Data); if(PredefinedType.Data == DataEntry.Value) digest.Add((byte)PredefinedType.Value);
			List<IfcId> thisAddons;
			// A null addOns dictionary, or no entry for this id, leaves thisAddons at its default
			// null. That null is still passed to DeepHashExpressSet.
			if(addOns is not null && addOns.TryGetValue(IfcId, out var x)) thisAddons = x; else thisAddons = default;
			digest.Add(Database.DeepHashExpressSet(thisAddons, addOns, true));
			return digest.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash step by step: each attribute is compared against item across the two
		/// databases, then the enum directly, then the two records' add-on lists through the
		/// ExpressSet comparison.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null) return false;
			if((item as IfcTubeBundleType) is not IfcTubeBundleType x) return false;
			if(!Database.DeepEquals(Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
			if(!Database.DeepEquals(Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
			if(!Database.DeepEquals(ApplicableOccurrence, thisAddOns, x.Database, x.ApplicableOccurrence, itemAddOns)) return false;
			if(!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, x.Database, x.HasPropertySets, itemAddOns)) return false;
			if(!Database.DeepEquals(RepresentationMaps, thisAddOns, x.Database, x.RepresentationMaps, itemAddOns)) return false;
			if(!Database.DeepEquals(Tag, thisAddOns, x.Database, x.Tag, itemAddOns)) return false;
			if(!Database.DeepEquals(ElementType, thisAddOns, x.Database, x.ElementType, itemAddOns)) return false;
			if(PredefinedType != x.PredefinedType) return false;
			List<IfcId> thisAddons;
			// Each side looks up its add-ons in its own dictionary under its own id, because the
			// two records may sit in different databases.
			if(thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var t)) thisAddons = t; else thisAddons = default;
			List<IfcId> itemAddons;
			if(itemAddOns is not null && itemAddOns.TryGetValue(x.IfcId, out var u)) itemAddons = u; else itemAddons = default;
			if(!Database.DeepEqualsExpressSet(thisAddons, thisAddOns, x.Database, itemAddons, itemAddOns, true)) return false;
			return true;
		}
	}
}
