/*
 * Holds one equipment element record in an IfcDatabase: a global id, an owner history and six
 * further entry references. The public constructor computes a CRC-based content hash over the six
 * content entries and then registers the object, so parsing, spawning and copying all end with the
 * object stored in a database. The parser reads positional string fields, and ToString writes them
 * back in the same order. Content hashing, SameContent, DeepHash and DeepEquals leave out GlobalId
 * and OwnerHistory; SameData adds those two back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
   public sealed class IfcEquipmentElement : IfcElement
   {
      public override IfcClassId ClassId()  { return IfcClassId.IfcEquipmentElement; }

      /// <summary>
      /// This is the constructor that registers the object. It computes the content hash before
      /// delegating, and it calls AddToDatabase only after the chained constructor has set every
      /// field.
      /// </summary>
      public IfcEquipmentElement(IfcDatabase database, IfcId id, QGuid globalId_1, 
         Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, 
         Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8) :
         this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, 
         objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, 
         objectPlacement_6, representation_7, tag_8))
      {
         AddToDatabase();
      }

      /// <summary>
      /// Only forwards a precomputed hash to the base and does not register anything, so it is
      /// reached only through the public constructor's chain.
      /// </summary>
      IfcEquipmentElement(IfcDatabase database, IfcId id, QGuid globalId_1, 
         Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, 
         Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash) :
         base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, 
         objectPlacement_6, representation_7, tag_8, contentHash)
      {
      }

      // this handles duplicate guids and throw an exception if it cannot create the object in the database
      public static IfcEquipmentElement Spawn(IfcDatabase db, QGuid globalId_1, 
         Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, 
         Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
      {
         // The guid check runs before an id is allocated, so a duplicate throws before any object
         // is constructed.
         if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcEquipmentElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
         // The new id is one above the current maximum: a database whose highest id is 41 gives
         // the new element id 42.
         return new IfcEquipmentElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, 
            ownerHistory_2, name_3, description_4, objectType_5, 
            objectPlacement_6, representation_7, tag_8);
      }

      /// <summary>
      /// Fields are read by position: data[1] to data[7] map to owner history through tag, and
      /// data[0] is not read because the guid arrives as globalId_1. A position past the end of the
      /// list is parsed from the text "$", so a five-item list parses positions 5 to 7 from "$". A
      /// field that fails to parse is logged and replaced by a null entry, and parsing continues.
      /// The element is still built and registered, with false in the first tuple item.
      /// </summary>
      public static (bool, IfcBase) TryEquipmentElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
      {
         bool ok = true;
         string s;
         s = (1 < data.Count) ? data[1] : "$";
         if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
         {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcEquipmentElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         s = (2 < data.Count) ? data[2] : "$";
         if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
         {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcEquipmentElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         s = (3 < data.Count) ? data[3] : "$";
         if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
         {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcEquipmentElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         s = (4 < data.Count) ? data[4] : "$";
         if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
         {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcEquipmentElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         s = (5 < data.Count) ? data[5] : "$";
         if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
         {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcEquipmentElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         s = (6 < data.Count) ? data[6] : "$";
         if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
         {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcEquipmentElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         s = (7 < data.Count) ? data[7] : "$";
         if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
         {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcEquipmentElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         // Goes through the public constructor, so the record is added to the database even when
         // ok is false.
         return (ok, new IfcEquipmentElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
      }

      public override string ToString()
      {
         // Name, Description, ObjectType and Tag are written with SelectToIfcString against the
         // database, while the other references use plain ToIfcString.
         return IfcId.ToIfcString() +"= IFCEQUIPMENTELEMENT(" +
                               GlobalId.ToIfcString() +"," +
                             OwnerHistory.ToIfcString() +"," +
                                    Name.SelectToIfcString(Database) +"," +
                             Description.SelectToIfcString(Database) +"," +
                              ObjectType.SelectToIfcString(Database) +"," +
                        ObjectPlacement.ToIfcString() +"," +
                          Representation.ToIfcString() +"," +
                                     Tag.SelectToIfcString(Database) +");";
      }

      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         // The base result is returned unchanged.
         return base.ReferencedIfcIds();
      }

      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         // Every reference, including this object's own id, is translated through map. GlobalId is
         // passed on as is, so the copy in other keeps the source guid.
         var newIfcId                    = IfcId.IfcIdCopy(map);
         var new_ownerHistory_2          = OwnerHistory.IfcIdCopy(map);
         var new_name_3                  =         Name.IfcIdCopy(map);
         var new_description_4           =  Description.IfcIdCopy(map);
         var new_objectType_5            =   ObjectType.IfcIdCopy(map);
         var new_objectPlacement_6       = ObjectPlacement.IfcIdCopy(map);
         var new_representation_7        =  Representation.IfcIdCopy(map);
         var new_tag_8                   =          Tag.IfcIdCopy(map);
         // Nothing is returned here; the public constructor adds the copy to other.
         new IfcEquipmentElement(other, newIfcId, GlobalId, 
            new_ownerHistory_2, new_name_3, new_description_4, new_objectType_5, 
            new_objectPlacement_6, new_representation_7, new_tag_8);
      }
      public override bool SameData(IIfcBase item)
      {
         if (item == null) return false;
         if (!(item is IfcEquipmentElement i)) return false;
         // Two elements with equal content but different guids or owner histories fail here and
         // still match in SameContent.
         if (GlobalId != i.GlobalId || OwnerHistory != i.OwnerHistory) return false;
         return SameContent(i);
      }

      public override bool SameContent(IIfcBase item)
      {
         if (item == null) return false;
         if (!(item is IfcEquipmentElement i)) return false;
         return Name == i.Name &&
                Description == i.Description &&
                ObjectType == i.ObjectType &&
                ObjectPlacement == i.ObjectPlacement &&
                Representation == i.Representation &&
                Tag == i.Tag;
      }

      /// <summary>
      /// Hashes the same six entries that SameContent compares, in attribute order, so records that
      /// differ only in GlobalId or OwnerHistory share a content hash.
      /// </summary>
      static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, 
         Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
      {
         Crc32 hasher = new Crc32();
         hasher.Add(name_3);
         hasher.Add(description_4);
         hasher.Add(objectType_5);
         hasher.Add(objectPlacement_6);
         hasher.Add(representation_7);
         hasher.Add(tag_8);
         return hasher.Inverse;
      }

      public override IEnumerable<IfcId> AddOnTo()
      {
         // This type attaches to no other object as an add-on.
         return Enumerable.Empty<IfcId>();
      }

      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
         // Each reference contributes the deep hash of what it points to in Database, not its raw
         // id.
         Crc32 hasher = new Crc32();
         hasher.AddDeepHash(Database, Name, addOns);
         hasher.AddDeepHash(Database, Description, addOns);
         hasher.AddDeepHash(Database, ObjectType, addOns);
         hasher.AddDeepHash(Database, ObjectPlacement, addOns);
         hasher.AddDeepHash(Database, Representation, addOns);
         hasher.AddDeepHash(Database, Tag, addOns);
         // If addOns is null or has no list for this id, the comparison with true fails and null
         // is passed on.
         List<IfcId> myAddOns = addOns?.TryGetValue(IfcId, out List<IfcId> found) == true ? found : null;
         hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
         return hasher.Inverse;
      }

      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      {
         if (item == null) return false;
         if (!(item is IfcEquipmentElement i)) return false;
         // Returns false at the first attribute that differs. Each side resolves its entries in
         // its own database, so the two elements may come from different databases.
         if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, i.Database, i.ObjectType, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, i.Database, i.ObjectPlacement, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, i.Database, i.Representation, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, i.Database, i.Tag, itemAddOns)) return false;
         // Each side's add-on list is looked up in its own dictionary under its own id; a missing
         // dictionary or missing entry gives null.
         List<IfcId> myAddOns = thisAddOns?.TryGetValue(IfcId, out List<IfcId> found) == true ? found : null;
         List<IfcId> itsAddOns = itemAddOns?.TryGetValue(i.IfcId, out List<IfcId> foundToo) == true ? foundToo : null;
         return SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, i.Database, itsAddOns, itemAddOns, true);
      }
   }
}
