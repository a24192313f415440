/*
 * Holds one equipment standard record in an IfcDatabase: a global id, an owner history and three
 * content entries, name, description and object type. The public constructor hashes those three
 * entries and registers the object, so parsing, Spawn and AddCopyTo all leave it stored in a
 * database. Parsing and ToString share one positional field order. SameData compares all five
 * attributes, while the content hash, SameContent, DeepHash and DeepEquals use only the three
 * content entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
   public sealed class IfcEquipmentStandard : IfcControl
   {
      public override IfcClassId ClassId()  { return IfcClassId.IfcEquipmentStandard; }

      /// <summary>
      /// Hashes the three content entries first, then registers the object once the private
      /// constructor chain has set its fields.
      /// </summary>
      public IfcEquipmentStandard(IfcDatabase database, IfcId id, QGuid globalId_1, 
         Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5) :
         this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, ComputeContentHash(name_3, description_4, objectType_5))
      {
         AddToDatabase();
      }

      IfcEquipmentStandard(IfcDatabase database, IfcId id, QGuid globalId_1, 
         Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, uint contentHash) :
         base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
      {
      }

      // this handles duplicate guids and throw an exception if it cannot create the object in the database
      public static IfcEquipmentStandard Spawn(IfcDatabase db, QGuid globalId_1, 
         Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5)
      {
         if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcEquipmentStandard.Spawn : database already contains guid " + globalId_1.IfcGuid);
         // The id is the current maximum plus one, so a highest id of 9 gives 10.
         return new IfcEquipmentStandard(db, new IfcId(db.MaxIfcId() + 1), globalId_1, 
            ownerHistory_2, name_3, description_4, objectType_5);
      }

      /// <summary>
      /// Reads data[1] to data[4] as owner history, name, description and object type. Missing
      /// positions are parsed from "$". A failed field is logged, set to a null entry and marks ok
      /// false, yet the standard is still constructed and registered.
      /// </summary>
      public static (bool, IfcBase) TryEquipmentStandardFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
      {
         bool ok = true;
         string s;
         s = (1 < data.Count) ? data[1] : "$";
         if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
         {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcEquipmentStandard " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         s = (2 < data.Count) ? data[2] : "$";
         if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
         {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcEquipmentStandard " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         s = (3 < data.Count) ? data[3] : "$";
         if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
         {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcEquipmentStandard " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         s = (4 < data.Count) ? data[4] : "$";
         if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
         {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcEquipmentStandard " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         return (ok, new IfcEquipmentStandard(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5));
      }

      public override string ToString()
      {
         // Writes the fields in the order the parser reads them, with the three content entries
         // rendered through SelectToIfcString against the database.
         return IfcId.ToIfcString() +"= IFCEQUIPMENTSTANDARD(" +
                               GlobalId.ToIfcString() +"," +
                             OwnerHistory.ToIfcString() +"," +
                                    Name.SelectToIfcString(Database) +"," +
                             Description.SelectToIfcString(Database) +"," +
                              ObjectType.SelectToIfcString(Database) +");";
      }

      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         // The base result is returned as is.
         return base.ReferencedIfcIds();
      }

      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         // All ids are mapped through map while the guid is kept; the copy is registered in other
         // by the public constructor and is not returned.
         var newIfcId                    = IfcId.IfcIdCopy(map);
         var new_ownerHistory_2          = OwnerHistory.IfcIdCopy(map);
         var new_name_3                  =         Name.IfcIdCopy(map);
         var new_description_4           =  Description.IfcIdCopy(map);
         var new_objectType_5            =   ObjectType.IfcIdCopy(map);
         new IfcEquipmentStandard(other, newIfcId, GlobalId, 
            new_ownerHistory_2, new_name_3, new_description_4, new_objectType_5);
      }
      public override bool SameData(IIfcBase item)
      {
         if (item == null) return false;
         if (!(item is IfcEquipmentStandard i)) return false;
         // Only this method looks at GlobalId and OwnerHistory; SameContent alone would accept two
         // standards that differ in them.
         if (GlobalId != i.GlobalId || OwnerHistory != i.OwnerHistory) return false;
         return SameContent(i);
      }

      public override bool SameContent(IIfcBase item)
      {
         if (item == null) return false;
         if (!(item is IfcEquipmentStandard i)) return false;
         return Name == i.Name &&
                Description == i.Description &&
                ObjectType == i.ObjectType;
      }

      /// <summary>
      /// Uses the order name, description, object type, the same three entries SameContent
      /// compares.
      /// </summary>
      static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5)
      {
         Crc32 hasher = new Crc32();
         hasher.Add(name_3);
         hasher.Add(description_4);
         hasher.Add(objectType_5);
         return hasher.Inverse;
      }

      public override IEnumerable<IfcId> AddOnTo()
      {
         // This type is never an add-on to another object.
         return Enumerable.Empty<IfcId>();
      }

      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
         Crc32 hasher = new Crc32();
         hasher.AddDeepHash(Database, Name, addOns);
         hasher.AddDeepHash(Database, Description, addOns);
         hasher.AddDeepHash(Database, ObjectType, addOns);
         // A null dictionary or a missing entry for this id gives a null list for the add-on hash.
         List<IfcId> myAddOns = addOns?.TryGetValue(IfcId, out List<IfcId> found) == true ? found : null;
         hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
         return hasher.Inverse;
      }

      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      {
         if (item == null) return false;
         if (!(item is IfcEquipmentStandard i)) return false;
         // Stops at the first differing entry, resolving each side in its own database.
         if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, i.Database, i.ObjectType, itemAddOns)) return false;
         List<IfcId> myAddOns = thisAddOns?.TryGetValue(IfcId, out List<IfcId> found) == true ? found : null;
         List<IfcId> itsAddOns = itemAddOns?.TryGetValue(i.IfcId, out List<IfcId> foundToo) == true ? foundToo : null;
         // When every entry matches, the result depends only on whether the two add-on sets, found
         // under each side's own id, compare equal.
         return SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, i.Database, itsAddOns, itemAddOns, true);
      }
   }
}
