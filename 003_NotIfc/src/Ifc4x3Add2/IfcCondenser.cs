/*
 * Represents one condenser occurrence held in an IfcDatabase: it reads its attributes from a
 * parsed list of strings, writes them back as one text line, copies itself into another database,
 * and compares or hashes itself against other items. Every construction path ends in the public
 * constructor. That constructor first hashes the content attributes and then registers the object
 * through AddToDatabase. GlobalId and OwnerHistory are left out of both the content hash and
 * SameContent, and SameData adds them back on top. DeepHash and DeepEquals hand references to the
 * deep-comparison helpers and also fold in this item's add-on list.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic; // for Dictionary
using System.Linq;


namespace NotIfc.Ifc4x3Add2
{	
	public sealed class IfcCondenser : IfcEnergyConversionDevice 
	{
		/// <summary>
		/// Held in an Entry, so its Data tag can mark it null instead of holding a value; it
		/// carries no id, so it adds nothing to ReferencedIfcIds or to the id remapping in
		/// AddCopyTo.
		/// </summary>
		public readonly Entry<IfcCondenserTypeEnum> PredefinedType; 
		public override IfcClassId ClassId() => IfcClassId.IfcCondenser;
    /// <summary>
    /// Computes the content hash from the passed attributes before the object exists and hands it
    /// to the private constructor, which needs it for the base call.
    /// </summary>
    public IfcCondenser(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCondenserTypeEnum> predefinedType_9) 
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			// Registration runs only after the private constructor has set PredefinedType.
			AddToDatabase(); 
		}

    /// <summary>
    /// Only stores values and does not register; being private, it is reached here only through the
    /// public constructor's chain.
    /// </summary>
    private IfcCondenser(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCondenserTypeEnum> predefinedType_9, uint contentHash) 
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) 
		{
			PredefinedType = predefinedType_9; 
		}

    /// <summary>
    /// Takes the next id after the database maximum, so if MaxIfcId returns 41 the new item gets
    /// 42. It throws when db already maps the guid to an id.
    /// </summary>
    public static IfcCondenser Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCondenserTypeEnum> predefinedType_9)
		{
			if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcCondenser.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcCondenser(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

    /// <summary>
    /// data[0] is not read because the guid arrives already parsed as globalId_1; entries 1 to 8
    /// map in order to OwnerHistory through PredefinedType. An entry past the end of the list is
    /// read as "$", so with Count 5 entries 5 to 8 take that text. A parse failure logs an error,
    /// substitutes a null entry and sets success to false, but parsing continues and the object is
    /// still built, so every bad field gets reported.
    /// </summary>
    public static (bool, IfcBase) TryCondenserFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			
      string cs_1 = 1 >= data.Count ? "$" : data[1];
			if (!ImportIO.TryFromIfcString(cs_1, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcCondenser " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cs_1);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // use default value
			}
			
      string cs_2 = 2 >= data.Count ? "$" : data[2];
			if (!ImportIO.TryFromIfcString(cs_2, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcCondenser " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cs_2);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // use default value
			}
			
      string cs_3 = 3 >= data.Count ? "$" : data[3];
			if (!ImportIO.TryFromIfcString(cs_3, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcCondenser " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cs_3);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // use default value
			}
			
      string cs_4 = 4 >= data.Count ? "$" : data[4];
			if (!ImportIO.TryFromIfcString(cs_4, out Entry<IfcId> objectType_5))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcCondenser " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cs_4);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // use default value
			}
			
      string cs_5 = 5 >= data.Count ? "$" : data[5];
			if (!ImportIO.TryFromIfcString(cs_5, out Entry<IfcId> objectPlacement_6))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcCondenser " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cs_5);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // use default value
			}
			
      string cs_6 = 6 >= data.Count ? "$" : data[6];
			if (!ImportIO.TryFromIfcString(cs_6, out Entry<IfcId> representation_7))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcCondenser " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cs_6);
				representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // use default value
			}
			
      string cs_7 = 7 >= data.Count ? "$" : data[7];
			if (!ImportIO.TryFromIfcString(cs_7, out Entry<IfcId> tag_8))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcCondenser " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cs_7);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // use default value
			}
			
      string cs_8 = 8 >= data.Count ? "$" : data[8];
			if (!ImportIO.TryFromIfcString(cs_8, out Entry<IfcCondenserTypeEnum> predefinedType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcCondenser " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcCondenserTypeEnum> from " + cs_8);
				// The enum fallback pairs a Null tag with the NULL member, in line with the null
				// entries substituted for the reference attributes above.
				predefinedType_9 = new Entry<IfcCondenserTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcCondenserTypeEnum.NULL); // use default value
			}
			

			// Goes through the public constructor, so the item is hashed and added to database
			// even when success is false.
			return (success, new IfcCondenser(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}


		/// <summary>
		/// Writes the attributes in the same order the parser reads them, GlobalId first. Name,
		/// Description, ObjectType and Tag are resolved through SelectToIfcString with the
		/// database, while the rest are written directly from their entries.
		/// </summary>
		public override String ToString() 
		{
			return ImportIO.ToIfcString(this.IfcId) + 
        "= IFCCONDENSER(" + 
				global::ImportIO.ToIfcString(GlobalId) + "," + 
				ImportIO.ToIfcString(OwnerHistory) + "," + 
				ImportIO.SelectToIfcString(Name, Database) + "," + 
				ImportIO.SelectToIfcString(Description, Database) + "," + 
				ImportIO.SelectToIfcString(ObjectType, Database) + "," + 
				ImportIO.ToIfcString(ObjectPlacement) + "," + 
				ImportIO.ToIfcString(Representation) + "," + 
				ImportIO.SelectToIfcString(Tag, Database) + "," + 
				ImportIO.ToIfcString(PredefinedType) + 
			");";
    }

		/// <summary>
		/// Only the inherited references are listed, since the one field added here is an enum.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

    /// <summary>
    /// Maps this item's own id and every reference through map; GlobalId and PredefinedType pass on
    /// unchanged because they hold no ids. The copy is built with the public constructor, so its
    /// content hash is recomputed from the mapped ids and it is registered in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
      IfcId copy_IfcId = SharedExtensions.IfcIdCopy(this.IfcId, map);
      Entry<IfcId> copy_OwnerHistory = global::NotIfc.ImportExtensions.IfcIdCopy(OwnerHistory, map);
      Entry<IfcId> copy_Name = global::NotIfc.ImportExtensions.IfcIdCopy(Name, map);
      Entry<IfcId> copy_Description = global::NotIfc.ImportExtensions.IfcIdCopy(Description, map);
      Entry<IfcId> copy_ObjectType = global::NotIfc.ImportExtensions.IfcIdCopy(ObjectType, map);
      Entry<IfcId> copy_ObjectPlacement = global::NotIfc.ImportExtensions.IfcIdCopy(ObjectPlacement, map);
      Entry<IfcId> copy_Representation = global::NotIfc.ImportExtensions.IfcIdCopy(Representation, map);
      Entry<IfcId> copy_Tag = global::NotIfc.ImportExtensions.IfcIdCopy(Tag, map);
      new IfcCondenser(other, copy_IfcId, this.GlobalId, copy_OwnerHistory, copy_Name, copy_Description, copy_ObjectType, copy_ObjectPlacement, copy_Representation, copy_Tag, PredefinedType);
		}
    
		/// <summary>
		/// Full equality: guid and owner history must match as well as everything SameContent
		/// checks.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
      IfcCondenser i = item as IfcCondenser;
			if (i == null) return false;
      if (GlobalId != i.GlobalId) return false;
      if (OwnerHistory != i.OwnerHistory) return false;
      return SameContent(i);
		}

    /// <summary>
    /// Compares the same attributes that ComputeContentHash covers; keep the two lists in step when
    /// adding or removing an attribute.
    /// </summary>
    public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
      IfcCondenser i = item as IfcCondenser;
			if (i == null) return false;
      if (Name != i.Name) return false;
      if (Description != i.Description) return false;
      if (ObjectType != i.ObjectType) return false;
      if (ObjectPlacement != i.ObjectPlacement) return false;
      if (Representation != i.Representation) return false;
      if (Tag != i.Tag) return false;
      if (PredefinedType != i.PredefinedType) return false;
      return true;
		}

    /// <summary>
    /// Folds each content attribute into a CRC32 in a fixed order and returns its Inverse. The enum
    /// adds its Data tag byte, followed by its value byte only when Data is Value, so two null
    /// entries hash alike whatever member they store.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCondenserTypeEnum> predefinedType_9)
		{
			Crc32 crc32 = new Crc32();
      ImportIO.Add(crc32, name_3);
      ImportIO.Add(crc32, description_4);
      ImportIO.Add(crc32, objectType_5);
      ImportIO.Add(crc32, objectPlacement_6);
      ImportIO.Add(crc32, representation_7);
      ImportIO.Add(crc32, tag_8);
      crc32.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value) crc32.Add((byte)predefinedType_9.Value);

			return crc32.Inverse;
		}

    
		public override IEnumerable<IfcId> AddOnTo()
		{
    return Enumerable.Empty<IfcId>(); // AddOn is Empty, this is not an add-on onto something, and it does not have a back-link to restore
		}
    
		/// <summary>
		/// Passes each reference, together with Database and addOns, to ImportDeepComparison
		/// instead of hashing the bare entry. It then appends a hash of this item's add-on list,
		/// looked up by its IfcId. When addOns is null or lacks that id, null is passed in its
		/// place.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc32 = new Crc32();
      ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, ObjectPlacement, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, Representation, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, Tag, addOns);
      crc32.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> l)) ? l : null, addOns, true));
		return crc32.Inverse;
		}

    /// <summary>
    /// Checks attributes in the same order as DeepHash, comparing references across the two
    /// databases. PredefinedType is compared directly. The two add-on lists are each looked up by
    /// their own item's IfcId in their own dictionary. GlobalId and OwnerHistory are not compared,
    /// so items with different guids can still be deep-equal.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
      IfcCondenser i = item as IfcCondenser;
			if (i == null) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, i.Database, i.ObjectType, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, i.Database, i.ObjectPlacement, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, i.Database, i.Representation, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, i.Database, i.Tag, itemAddOns)) return false;
      if (PredefinedType != i.PredefinedType) return false;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> l)) ? l : null, thisAddOns, i.Database, (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> o)) ? o : null, itemAddOns, true)) return false;
		return true;
		}

  }
}
