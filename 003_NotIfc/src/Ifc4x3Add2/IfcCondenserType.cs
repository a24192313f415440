/*
 * Represents one condenser type held in an IfcDatabase. It parses itself from attribute strings,
 * writes itself back as one text line, copies itself into another database, and compares and
 * hashes itself against other items. Beyond the occurrence attributes it carries
 * ApplicableOccurrence, ElementType, and two id collections, HasPropertySets and
 * RepresentationMaps. The public constructor hashes the content attributes, passes the hash to the
 * private constructor and then registers the object; GlobalId and OwnerHistory stay out of both
 * the hash and SameContent. In every hash and comparison, HasPropertySets goes through the
 * ExpressSet variants of the helpers, while RepresentationMaps uses the plain ones.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic; // for Dictionary
using System.Collections.ObjectModel;
using System.Linq;


namespace NotIfc.Ifc4x3Add2
{	

	public sealed class IfcCondenserType : IfcEnergyConversionDeviceType 
	{
		/// <summary>
		/// Stored as an Entry whose Data tag can mark it null; it holds no id, so copying passes it
		/// on unchanged.
		/// </summary>
		public readonly Entry<IfcCondenserTypeEnum> PredefinedType; 
		public override IfcClassId ClassId() => IfcClassId.IfcCondenserType;
    /// <summary>
    /// The hash covers every attribute after OwnerHistory, both collections included, and is
    /// computed before the private constructor runs.
    /// </summary>
    public IfcCondenserType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCondenserTypeEnum> predefinedType_10) 
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Called only after the private constructor has set PredefinedType.
			AddToDatabase(); 
		}

    /// <summary>
    /// Only assigns fields; reached through the public constructor above, which supplies the hash
    /// and registers afterwards.
    /// </summary>
    private IfcCondenserType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCondenserTypeEnum> predefinedType_10, uint contentHash) 
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) 
		{
			PredefinedType = predefinedType_10; 
		}

    /// <summary>
    /// Allocates the id after the current maximum, for example 42 when MaxIfcId is 41. It throws an
    /// Exception for a guid that db already maps to an id.
    /// </summary>
    public static IfcCondenserType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCondenserTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcCondenserType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcCondenserType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

    /// <summary>
    /// Reads data[1] to data[9] in attribute order, from OwnerHistory through PredefinedType;
    /// data[0] is skipped because the guid is supplied already parsed. Entries past the end of the
    /// list are read as "$", so with Count 7 entries 7, 8 and 9 are read that way. Each failed
    /// parse logs an error naming this item, sets success to false and substitutes a null entry.
    /// Parsing still continues and the object is built, so one bad field does not hide errors in
    /// later ones.
    /// </summary>
    public static (bool, IfcBase) TryCondenserTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			
      string cs_1 = 1 >= data.Count ? "$" : data[1];
			if (!ImportIO.TryFromIfcString(cs_1, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cs_1);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // use default value
			}
			
      string cs_2 = 2 >= data.Count ? "$" : data[2];
			if (!ImportIO.TryFromIfcString(cs_2, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cs_2);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // use default value
			}
			
      string cs_3 = 3 >= data.Count ? "$" : data[3];
			if (!ImportIO.TryFromIfcString(cs_3, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cs_3);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // use default value
			}
			
      string cs_4 = 4 >= data.Count ? "$" : data[4];
			if (!ImportIO.TryFromIfcString(cs_4, out Entry<IfcId> applicableOccurrence_5))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cs_4);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // use default value
			}
			
      string cs_5 = 5 >= data.Count ? "$" : data[5];
			if (!ImportIO.TryFromIfcString(cs_5, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + cs_5);
				// A collection that fails to parse becomes a Null-tagged entry holding
				// ImportIO.EmptyIfcIdCollection as its value.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); // use default value
			}
			
      string cs_6 = 6 >= data.Count ? "$" : data[6];
			if (!ImportIO.TryFromIfcString(cs_6, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + cs_6);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); // use default value
			}
			
      string cs_7 = 7 >= data.Count ? "$" : data[7];
			if (!ImportIO.TryFromIfcString(cs_7, out Entry<IfcId> tag_8))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cs_7);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // use default value
			}
			
      string cs_8 = 8 >= data.Count ? "$" : data[8];
			if (!ImportIO.TryFromIfcString(cs_8, out Entry<IfcId> elementType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cs_8);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // use default value
			}
			
      string cs_9 = 9 >= data.Count ? "$" : data[9];
			if (!ImportIO.TryFromIfcString(cs_9, out Entry<IfcCondenserTypeEnum> predefinedType_10))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcCondenserType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcCondenserTypeEnum> from " + cs_9);
				predefinedType_10 = new Entry<IfcCondenserTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcCondenserTypeEnum.NULL); // use default value
			}
			

			// Built through the public constructor even when success is false, so the item is
			// hashed and added to database either way.
			return (success, new IfcCondenserType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}


		/// <summary>
		/// Emits the ten attributes in the parser's order after the id. ApplicableOccurrence and
		/// ElementType, like Name, Description and Tag, go through SelectToIfcString with the
		/// database, while OwnerHistory and the two collections are written straight from their
		/// entries.
		/// </summary>
		public override String ToString() 
		{
			return ImportIO.ToIfcString(this.IfcId) + 
        "= IFCCONDENSERTYPE(" + 
				global::ImportIO.ToIfcString(GlobalId) + "," + 
				ImportIO.ToIfcString(OwnerHistory) + "," + 
				ImportIO.SelectToIfcString(Name, Database) + "," + 
				ImportIO.SelectToIfcString(Description, Database) + "," + 
				ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + 
				ImportIO.ToIfcString(HasPropertySets) + "," + 
				ImportIO.ToIfcString(RepresentationMaps) + "," + 
				ImportIO.SelectToIfcString(Tag, Database) + "," + 
				ImportIO.SelectToIfcString(ElementType, Database) + "," + 
				ImportIO.ToIfcString(PredefinedType) + 
			");";
    }

		/// <summary>
		/// Returns only the base references, since PredefinedType, the one field added here, is an
		/// enum.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

    /// <summary>
    /// Maps the copy's own id and each reference through map; the two collections are passed whole
    /// to the collection overload of IfcIdCopy. GlobalId and PredefinedType carry over unchanged.
    /// Building through the public constructor recomputes the hash over the mapped ids and
    /// registers the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
      IfcId copy_IfcId = SharedExtensions.IfcIdCopy(this.IfcId, map);
      Entry<IfcId> copy_OwnerHistory = global::NotIfc.ImportExtensions.IfcIdCopy(OwnerHistory, map);
      Entry<IfcId> copy_Name = global::NotIfc.ImportExtensions.IfcIdCopy(Name, map);
      Entry<IfcId> copy_Description = global::NotIfc.ImportExtensions.IfcIdCopy(Description, map);
      Entry<IfcId> copy_ApplicableOccurrence = global::NotIfc.ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
      Entry<ReadOnlyCollection<IfcId>> copy_HasPropertySets = global::NotIfc.ImportExtensions.IfcIdCopy(HasPropertySets, map);
      Entry<ReadOnlyCollection<IfcId>> copy_RepresentationMaps = global::NotIfc.ImportExtensions.IfcIdCopy(RepresentationMaps, map);
      Entry<IfcId> copy_Tag = global::NotIfc.ImportExtensions.IfcIdCopy(Tag, map);
      Entry<IfcId> copy_ElementType = global::NotIfc.ImportExtensions.IfcIdCopy(ElementType, map);
      new IfcCondenserType(other, copy_IfcId, this.GlobalId, copy_OwnerHistory, copy_Name, copy_Description, copy_ApplicableOccurrence, copy_HasPropertySets, copy_RepresentationMaps, copy_Tag, copy_ElementType, PredefinedType);
		}
    
		/// <summary>
		/// Adds guid and owner history on top of the content check.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
      IfcCondenserType i = item as IfcCondenserType;
			if (i == null) return false;
      if (GlobalId != i.GlobalId) return false;
      if (OwnerHistory != i.OwnerHistory) return false;
      return SameContent(i);
		}

    /// <summary>
    /// Covers the attributes that ComputeContentHash covers. HasPropertySets is compared with
    /// ContentEqualsExpressSet and RepresentationMaps with ContentEquals, the same split the hash
    /// makes between AddExpressSet and Add; a change to one side needs the same change on the
    /// other.
    /// </summary>
    public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
      IfcCondenserType i = item as IfcCondenserType;
			if (i == null) return false;
      if (Name != i.Name) return false;
      if (Description != i.Description) return false;
      if (ApplicableOccurrence != i.ApplicableOccurrence) return false;
      if (!HasPropertySets.ContentEqualsExpressSet(i.HasPropertySets)) return false;
      if (!RepresentationMaps.ContentEquals(i.RepresentationMaps)) return false;
      if (Tag != i.Tag) return false;
      if (ElementType != i.ElementType) return false;
      if (PredefinedType != i.PredefinedType) return false;
      return true;
		}

    /// <summary>
    /// Adds each attribute to a CRC32 in declaration order and returns its Inverse. For the enum
    /// only the Data tag byte is added unless Data is Value, so null entries hash alike regardless
    /// of the stored member.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCondenserTypeEnum> predefinedType_10)
		{
			Crc32 crc32 = new Crc32();
      ImportIO.Add(crc32, name_3);
      ImportIO.Add(crc32, description_4);
      ImportIO.Add(crc32, applicableOccurrence_5);
      ImportExtensions.AddExpressSet(crc32, hasPropertySets_6);
      ImportExtensions.Add(crc32, representationMaps_7);
      ImportIO.Add(crc32, tag_8);
      ImportIO.Add(crc32, elementType_9);
      crc32.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value) crc32.Add((byte)predefinedType_10.Value);

			return crc32.Inverse;
		}

    
		public override IEnumerable<IfcId> AddOnTo()
		{
    return Enumerable.Empty<IfcId>(); // AddOn is Empty, this is not an add-on onto something, and it does not have a back-link to restore
		}
    
		/// <summary>
		/// Passes every reference and both collections to ImportDeepComparison with Database and
		/// addOns, in the content-hash order and with the same ExpressSet split. It then appends a
		/// hash of this item's add-on list. When addOns is null or lacks this IfcId, null goes in
		/// its place.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc32 = new Crc32();
      ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, ApplicableOccurrence, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, RepresentationMaps, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, Tag, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, ElementType, addOns);
      crc32.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> l)) ? l : null, addOns, true));
		return crc32.Inverse;
		}

    /// <summary>
    /// Mirrors DeepHash field by field across the two databases, returning false at the first
    /// mismatch. Each side looks up its add-on list by its own IfcId in its own dictionary.
    /// GlobalId and OwnerHistory are not compared.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
      IfcCondenserType i = item as IfcCondenserType;
			if (i == null) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, i.Database, i.ApplicableOccurrence, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, i.Database, i.HasPropertySets, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, i.Database, i.RepresentationMaps, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, i.Database, i.Tag, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, i.Database, i.ElementType, itemAddOns)) return false;
      if (PredefinedType != i.PredefinedType) return false;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> l)) ? l : null, thisAddOns, i.Database, (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> o)) ? o : null, itemAddOns, true)) return false;
		return true;
		}

  }
}
