/*
 * Holds one 2x3 electric heater type record and everything needed to read, write, copy and compare
 * it. Records are made by parsing a STEP attribute list, by Spawn with a fresh id, or by copying
 * into another database, and the public constructor computes a content hash and adds the record to
 * its database. SameData and SameContent compare attributes directly, while DeepHash and
 * DeepEquals follow references into the database and also fold in extra property sets supplied
 * through an add-on map keyed by IfcId.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Obtevia;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Electric heater type record. Identity is its GlobalId, so duplicates are found by content hash
	/// and deep comparison of the remaining attributes.
	/// </summary>
	public sealed class IfcElectricHeaterType : IfcFlowTerminalType
	{
		public override IfcClassId ClassId() { return IfcClassId.IfcElectricHeaterType; }
		/// <summary>
		/// Wrapped in an Entry so an unset or null value is kept apart from a real enum value; it
		/// holds no references, so it adds nothing to ReferencedIfcIds.
		/// </summary>
		public readonly Entry<IfcElectricHeaterTypeEnum> PredefinedType;
		
		/// <summary>
		/// Computes the content hash from every attribute except GlobalId and OwnerHistory, then
		/// chains to the private constructor and registers the record in the database.
		/// </summary>
		public IfcElectricHeaterType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricHeaterTypeEnum> predefinedType_10)
		: this ( database, id, globalId_1 , ownerHistory_2 , name_3 , description_4 , applicableOccurrence_5 , hasPropertySets_6 , representationMaps_7 , tag_8 , elementType_9 , predefinedType_10, ComputeContentHash(name_3 , description_4 , applicableOccurrence_5 , hasPropertySets_6 , representationMaps_7 , tag_8 , elementType_9 , predefinedType_10 ) )
		{
			// Runs after both constructors have set all fields.
			AddToDatabase();
		}
		
		/// <summary>
		/// Takes the hash ready-made; it is called only from the public constructor and does not
		/// register the record itself.
		/// </summary>
		private IfcElectricHeaterType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricHeaterTypeEnum> predefinedType_10, uint contentHash)
			: base ( database , id , globalId_1 , ownerHistory_2 , name_3 , description_4 , applicableOccurrence_5 , hasPropertySets_6 , representationMaps_7 , tag_8 , elementType_9 , contentHash )
		{
			this.PredefinedType = predefinedType_10;
		}
		
		/// <summary>
		/// Creates a new record in db under the next free id. Example: if the largest id in db is
		/// 41, the record gets id 42.
		/// </summary>
		public static IfcElectricHeaterType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricHeaterTypeEnum> predefinedType_10)
		{
			// A GlobalId already present in db is rejected with an exception before any id is
			// taken.
			if (db.GetIfcIdForGuid(globalId_1) != null)
			{
				throw new Exception("IfcElectricHeaterType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}

			return new IfcElectricHeaterType( db, new IfcId(db.MaxIfcId() + 1), globalId_1 , ownerHistory_2 , name_3 , description_4 , applicableOccurrence_5 , hasPropertySets_6 , representationMaps_7 , tag_8 , elementType_9 , predefinedType_10 );
		}
		
		/// <summary>
		/// Builds a record from the attribute strings of one STEP line; data[0] is not read here,
		/// since attributes come from data[1] to data[9] and globalId_1 is passed in separately.
		/// Parse failures do not stop the method.
		/// </summary>
		public static (bool valid, IfcBase obj) TryElectricHeaterTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool valid = true;
			string property;
			// A list shorter than the attribute count is padded with $, the STEP mark for an unset
			// value, so trailing attributes may be omitted.
			property = data.Count > 1 ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if(!ImportIO.TryFromIfcString(property, out ownerHistory_2))
			{
				// A failed attribute clears valid, logs a warning naming the raw text, and falls
				// back to a Null entry so the record can still be built.
				valid &= false;
				Messages.Handle(Messages.Type.Warning, "IfcElectricHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + property);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			property = data.Count > 2 ? data[2] : "$";
			Entry<IfcId> name_3;
			if(!ImportIO.TryFromIfcString(property, out name_3))
			{
				valid &= false;
				Messages.Handle(Messages.Type.Warning, "IfcElectricHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + property);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			property = data.Count > 3 ? data[3] : "$";
			Entry<IfcId> description_4;
			if(!ImportIO.TryFromIfcString(property, out description_4))
			{
				valid &= false;
				Messages.Handle(Messages.Type.Warning, "IfcElectricHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + property);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			property = data.Count > 4 ? data[4] : "$";
			Entry<IfcId> applicableOccurrence_5;
			if(!ImportIO.TryFromIfcString(property, out applicableOccurrence_5))
			{
				valid &= false;
				Messages.Handle(Messages.Type.Warning, "IfcElectricHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + property);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			property = data.Count > 5 ? data[5] : "$";
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
			if(!ImportIO.TryFromIfcString(property, out hasPropertySets_6))
			{
				valid &= false;
				Messages.Handle(Messages.Type.Warning, "IfcElectricHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + property);
				// Collection attributes fall back to a shared empty collection rather than a null
				// reference.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			
			property = data.Count > 6 ? data[6] : "$";
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
			if(!ImportIO.TryFromIfcString(property, out representationMaps_7))
			{
				valid &= false;
				Messages.Handle(Messages.Type.Warning, "IfcElectricHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + property);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			
			property = data.Count > 7 ? data[7] : "$";
			Entry<IfcId> tag_8;
			if(!ImportIO.TryFromIfcString(property, out tag_8))
			{
				valid &= false;
				Messages.Handle(Messages.Type.Warning, "IfcElectricHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + property);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			property = data.Count > 8 ? data[8] : "$";
			Entry<IfcId> elementType_9;
			if(!ImportIO.TryFromIfcString(property, out elementType_9))
			{
				valid &= false;
				Messages.Handle(Messages.Type.Warning, "IfcElectricHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + property);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			property = data.Count > 9 ? data[9] : "$";
			Entry<IfcElectricHeaterTypeEnum> predefinedType_10;
			if(!ImportIO.TryFromIfcString(property, out predefinedType_10))
			{
				valid &= false;
				Messages.Handle(Messages.Type.Warning, "IfcElectricHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcElectricHeaterTypeEnum> from " + property);
				// The enum fallback is a Null entry with the NULL placeholder, which
				// ComputeContentHash hashes by its Data byte only.
				predefinedType_10 = new Entry<IfcElectricHeaterTypeEnum>(DataEntry.Null, IfcElectricHeaterTypeEnum.NULL);
			}
			// The public constructor is used, so the record is added to the database even when
			// valid is false; the flag lets the caller decide.
			return (valid, new IfcElectricHeaterType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
		
		/// <summary>
		/// Writes the STEP line with attributes in the same order the parser reads them; string
		/// attributes go through SelectToIfcString with the owning database.
		/// </summary>
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= " + "IFCELECTRICHEATERTYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + PredefinedType.ToIfcString() + ");"; }
		
		/// <summary>
		/// Only the inherited references are listed; PredefinedType is an enum and refers to
		/// nothing.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach(IfcId id in base.ReferencedIfcIds())
			yield return id;
		}
		
		/// <summary>
		/// Copies this record into other, translating its own id and every referenced id through
		/// map, while GlobalId and PredefinedType are taken over as they are. The public
		/// constructor recomputes the hash from the mapped ids and registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id_save = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> ownerHistory_2_save = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> name_3_save = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> description_4_save = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> applicableOccurrence_5_save = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6_save = ImportExtensions.IfcIdCopy(HasPropertySets, map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7_save = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
			Entry<IfcId> tag_8_save = ImportExtensions.IfcIdCopy(Tag, map);
			Entry<IfcId> elementType_9_save = ImportExtensions.IfcIdCopy(ElementType, map);
			new IfcElectricHeaterType(other, id_save , GlobalId , ownerHistory_2_save , name_3_save , description_4_save , applicableOccurrence_5_save , hasPropertySets_6_save , representationMaps_7_save , tag_8_save , elementType_9_save , PredefinedType );
		}
		
		/// <summary>
		/// Full equality: GlobalId and OwnerHistory must match as well as every content attribute.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return item is IfcElectricHeaterType i &&
			       GlobalId == i.GlobalId &&
			       OwnerHistory == i.OwnerHistory &&
			       SameContent(i);
		}
		
		/// <summary>
		/// Compares ids and entries directly without following them into the database, so two
		/// records pointing at equal but separate objects count as different. HasPropertySets uses
		/// the Express-set comparison, RepresentationMaps the plain one.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			return item is IfcElectricHeaterType i &&
			       Name == i.Name &&
			       Description == i.Description &&
			       ApplicableOccurrence == i.ApplicableOccurrence &&
			       HasPropertySets.ContentEqualsExpressSet(i.HasPropertySets) &&
			       RepresentationMaps.ContentEquals(i.RepresentationMaps) &&
			       Tag == i.Tag &&
			       ElementType == i.ElementType &&
			       PredefinedType == i.PredefinedType &&
			 true;
		}
		
		/// <summary>
		/// Covers the same attributes as SameContent and leaves out GlobalId and OwnerHistory.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricHeaterTypeEnum> predefinedType_10)
		{
			Crc32 hash = new Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(hash, hasPropertySets_6);
			ImportExtensions.Add(hash, representationMaps_7);
			ImportIO.Add(hash, tag_8);
			ImportIO.Add(hash, elementType_9);
			// The Data byte goes in first and the enum value only when it is set, so the
			// placeholder of an unset or null entry does not affect the hash.
			hash.Add((byte)predefinedType_10.Data);
			if(predefinedType_10.Data == DataEntry.Value)
			hash.Add((byte)predefinedType_10.Value);
			return hash.Inverse;
		}

		/// <summary>
		/// Empty for every record of this type.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Like ComputeContentHash, but each reference is hashed through the content it points to
		/// in Database, with addOns passed along for extra items.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 hash = new Crc32();
			ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
			hash.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value)
			hash.Add((byte)PredefinedType.Value);
			List<IfcId> items;
			// Property sets attached to this record through addOns are hashed last as one set; a
			// missing map or key passes null on.
			List<IfcId> additionalPropertySetItems = addOns != null && addOns.TryGetValue(IfcId, out items) ? items : null;
			hash.Add(Database.DeepHashExpressSet(additionalPropertySetItems, addOns, callAsAddOn: true));
			return hash.Inverse;
		}
			
		/// <summary>
		/// Checks each attribute in the order DeepHash uses, resolving references in each side's
		/// own database; the first mismatch returns false.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcElectricHeaterType down)) return false;
if (!Database.DeepEquals(Name, thisAddOns, down.Database, down.Name, itemAddOns)) return false;
if (!Database.DeepEquals(Description, thisAddOns, down.Database, down.Description, itemAddOns)) return false;
if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, down.Database, down.ApplicableOccurrence, itemAddOns)) return false;
if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, down.Database, down.HasPropertySets, itemAddOns)) return false;
if (!Database.DeepEquals(RepresentationMaps, thisAddOns, down.Database, down.RepresentationMaps, itemAddOns)) return false;
if (!Database.DeepEquals(Tag, thisAddOns, down.Database, down.Tag, itemAddOns)) return false;
if (!Database.DeepEquals(ElementType, thisAddOns, down.Database, down.ElementType, itemAddOns)) return false;
// The enum holds no reference, so plain entry equality is enough.
if (PredefinedType != down.PredefinedType) return false;
			List<IfcId> items;
			// Each side looks up its add-on property sets under its own IfcId in its own map,
			// since the two records may live in different databases with different ids.
			List<IfcId> additionalPropertySetItems = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out items) ? items : null;
			List<IfcId> itemItems;
			List<IfcId> itemAdditionalPropertySetItems = itemAddOns != null && itemAddOns.TryGetValue(down.IfcId, out itemItems) ? itemItems : null;
			// The add-on sets must match too, compared with callAsAddOn: true.
			if(!Database.DeepEqualsExpressSet(additionalPropertySetItems, thisAddOns, down.Database, itemAdditionalPropertySetItems, itemAddOns, callAsAddOn: true)) return false;
			return true;
		}

	}
}
