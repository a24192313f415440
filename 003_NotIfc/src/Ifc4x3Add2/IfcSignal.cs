/*
 * Models a signal entity of the Ifc4x3Add2 schema: the attributes inherited from IfcFlowTerminal
 * plus one predefined-type enum. Objects reach a database in three ways: through the public
 * constructor, through Spawn, which adds a duplicate-guid check and the next free id, or through
 * the string importer. The importer parses attributes 1 to 8 of a text record and builds the
 * object even when some of them fail. The content hash computed during construction covers the
 * same fields that SameContent compares. DeepHash and DeepEquals mirror each other and also fold
 * in any add-on entities listed under this object's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static NotIfc.SharedExtensions;
using static NotIfc.ImportExtensions;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Adds only PredefinedType to the inherited attributes. Every method below handles the
    /// inherited ones explicitly in the order Name through Tag, then PredefinedType.
    /// </summary>
    public sealed class IfcSignal : IfcFlowTerminal
    {
      /// <summary>PredefinedType : IfcSignalTypeEnum;</summary>
      public readonly Entry<IfcSignalTypeEnum> PredefinedType;
      public override IfcClassId ClassId()
      {
         return IfcClassId.IfcSignal;
      }
      /// <summary>Create a new IfcSignal and add it to the database.</summary>
      public IfcSignal(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
          Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSignalTypeEnum> predefinedType_9)
         : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9,
              ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
      {
         // The content hash was already computed from the arguments by the static
         // ComputeContentHash in the this(...) call, before any field was set. Adding to the
         // database comes last, once PredefinedType has been assigned.
         AddToDatabase();
      }
      /// <summary>Create the IfcSignal data structure. Do not add it to the database, do not check duplicate guid.</summary>
      private IfcSignal(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
          Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSignalTypeEnum> predefinedType_9, uint contentHash)
          : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
      {
         // This is the only field set here; every inherited attribute and the content hash go to
         // the IfcFlowTerminal base constructor.
         PredefinedType = predefinedType_9;
      }
      /// <summary>
      /// Creates and adds a signal under the id one above the database's current maximum; for
      /// example, a maximum of 41 gives id 42. A guid that the database already maps to an id
      /// throws before anything is built. The constructors themselves make no such check.
      /// </summary>
      public static IfcSignal Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
          Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSignalTypeEnum> predefinedType_9)
      {
         if (db.GetIfcIdForGuid(globalId_1).HasValue)
            throw new Exception("IfcSignal.Spawn : database already contains guid " + globalId_1.IfcGuid);
         return new IfcSignal(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
      }
      /// <summary>
      /// Builds a signal from the split attribute strings of one imported record. data[0] is never
      /// read, because the guid arrives already parsed as globalId_1. A parse failure is logged as
      /// an error, sets that attribute to a Null entry and clears the returned flag. The object is
      /// still built and added through the public constructor, so the caller gets it together with
      /// false.
      /// </summary>
      public static (bool, IfcBase) TrySignalFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
      {
         string def; bool check = true;
         // Missing trailing attributes are read as the text $. With data.Count of 5, for example,
         // the attributes at indexes 5 to 8 are all parsed from $.
         def = data.Count < 2 ? "$" : data[1];
         if(!ImportIO.TryFromIfcString(def, out Entry<IfcId> ownerHistory_2))
         {
            // A failure does not stop parsing, so one record can log several errors, one per bad
            // attribute.
            check = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSignal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + def);
            ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         def = data.Count < 3 ? "$" : data[2];
         if (!ImportIO.TryFromIfcString(def, out Entry<IfcId> name_3))
         {
            check = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSignal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + def);
            name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         def = data.Count < 4 ? "$" : data[3];
         if (!ImportIO.TryFromIfcString(def, out Entry<IfcId> description_4))
         {
            check = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSignal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + def);
            description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         def = data.Count < 5 ? "$" : data[4];
         if (!ImportIO.TryFromIfcString(def, out Entry<IfcId> objectType_5))
         {
            check = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSignal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + def);
            objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         def = data.Count < 6 ? "$" : data[5];
         if (!ImportIO.TryFromIfcString(def, out Entry<IfcId> objectPlacement_6))
         {
            check = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSignal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + def);
            objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         def = data.Count < 7 ? "$" : data[6];
         if (!ImportIO.TryFromIfcString(def, out Entry<IfcId> representation_7))
         {
            check = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSignal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + def);
            representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         def = data.Count < 8 ? "$" : data[7];
         if (!ImportIO.TryFromIfcString(def, out Entry<IfcId> tag_8))
         {
            check = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSignal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + def);
            tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         def = data.Count < 9 ? "$" : data[8];
         if (!ImportIO.TryFromIfcString(def, out Entry<IfcSignalTypeEnum> predefinedType_9))
         {
            check = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSignal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcSignalTypeEnum> from " + def);
            // The enum fallback pairs DataEntry.Null with IfcSignalTypeEnum.NULL. Hashing reads
            // the enum value only when Data is Value, so this placeholder never reaches the hash.
            predefinedType_9 = new Entry<IfcSignalTypeEnum>(DataEntry.Null, IfcSignalTypeEnum.NULL);
         }
         // Uses the caller's id as given and skips the guid check that Spawn performs.
         return (check, new IfcSignal(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
      }
      /// <summary>
      /// Writes the entity as one record, with attributes in the order listed below, which is also
      /// the order TrySignalFromIfcString reads them. Name, Description, ObjectType and Tag go
      /// through SelectToIfcString with the database. OwnerHistory, ObjectPlacement, Representation
      /// and PredefinedType use plain ToIfcString.
      /// </summary>
      public override string ToString()
      {
         /// IfcSignal: IfcFlowTerminal
         /// 0 : GlobalId           :           IfcGloballyUniqueId; // inherited from IfcRoot
         /// 1 : OwnerHistory       :       IfcOwnerHistory; // inherited from IfcRoot
         /// 2 : Name               :               IfcLabel; // inherited from IfcRoot
         /// 3 : Description        :        IfcText; // inherited from IfcRoot
         /// 4 : ObjectType         :        IfcLabel; // inherited from IfcObject
         /// 5 : ObjectPlacement    :    IfcObjectPlacement; // inherited from IfcProduct
         /// 6 : Representation     :     IfcProductRepresentation; // inherited from IfcProduct
         /// 7 : Tag                :                 IfcIdentifier; // inherited from IfcElement
         /// 8 : PredefinedType            :            IfcSignalTypeEnum;
         return ImportIO.ToIfcString(IfcId) + "= IFCSIGNAL(" +
      global::ImportIO.ToIfcString(GlobalId) + "," +
      ImportIO.ToIfcString(OwnerHistory) + "," +
      ImportIO.SelectToIfcString(Name, Database) + "," +
      ImportIO.SelectToIfcString(Description, Database) + "," +
      ImportIO.SelectToIfcString(ObjectType, Database) + "," +
      ImportIO.ToIfcString(ObjectPlacement) + "," +
      ImportIO.ToIfcString(Representation) + "," +
      ImportIO.SelectToIfcString(Tag, Database) + "," +
      ImportIO.ToIfcString(PredefinedType) + ");";
      }
      /// <summary>
      /// PredefinedType holds no id, so the referenced ids are exactly those the base class
      /// reports.
      /// </summary>
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         /// IfcSignal : IfcFlowTerminal
         /// 0 : GlobalId           :           IfcGloballyUniqueId; // inherited from IfcRoot
         /// 1 : OwnerHistory       :       IfcOwnerHistory; // inherited from IfcRoot
         /// 2 : Name               :               IfcLabel; // inherited from IfcRoot
         /// 3 : Description        :        IfcText; // inherited from IfcRoot
         /// 4 : ObjectType         :        IfcLabel; // inherited from IfcObject
         /// 5 : ObjectPlacement    :    IfcObjectPlacement; // inherited from IfcProduct
         /// 6 : Representation     :     IfcProductRepresentation; // inherited from IfcProduct
         /// 7 : Tag                :                 IfcIdentifier; // inherited from IfcElement
         /// 8 : PredefinedType            :            IfcSignalTypeEnum;
         return base.ReferencedIfcIds();
      }
      /// <summary>
      /// Copies this signal into another database, translating every id-bearing attribute through
      /// map. GlobalId and PredefinedType pass through unchanged. The public constructor adds the
      /// copy to other and its returned instance is discarded; no guid check is made on this path.
      /// </summary>
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         IfcId id_1 = SharedExtensions.IfcIdCopy(IfcId, map);
         Entry<IfcId> ownerHistory_2 =     OwnerHistory.IfcIdCopy(map); 
         Entry<IfcId> name_3 =     Name.IfcIdCopy(map); 
         Entry<IfcId> description_4 =     Description.IfcIdCopy(map); 
         Entry<IfcId> objectType_5 =     ObjectType.IfcIdCopy(map); 
         Entry<IfcId> objectPlacement_6 =     ObjectPlacement.IfcIdCopy(map); 
         Entry<IfcId> representation_7 =     Representation.IfcIdCopy(map); 
         Entry<IfcId> tag_8 =     Tag.IfcIdCopy(map); 
         _ = new IfcSignal(other, id_1, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
      }
      /// <summary>
      /// Requires equal guid and owner history, then leaves the remaining attributes to
      /// SameContent.
      /// </summary>
      public override bool SameData(IIfcBase item)
      {
         if(item == null) return false;
         if(!(item is IfcSignal b)) return false;
         if(GlobalId != b.GlobalId) return false;
         if(OwnerHistory != b.OwnerHistory) return false;
         return SameContent(b);
      }
      /// <summary>
      /// Compares exactly the attributes that ComputeContentHash covers, leaving out guid and owner
      /// history. Two signals that differ only in those two therefore count as the same content.
      /// </summary>
      public override bool SameContent(IIfcBase item)
      {
         if(item == null) return false;
         if(!(item is IfcSignal b)) return false;
         if(Name != b.Name) return false;
         if(Description != b.Description) return false;
         if(ObjectType != b.ObjectType) return false;
         if(ObjectPlacement != b.ObjectPlacement) return false;
         if(Representation != b.Representation) return false;
         if(Tag != b.Tag) return false;
         return (PredefinedType != b.PredefinedType) ? false : true;
      }
      /// <summary>
      /// Static, so it can run inside the constructor chain before the object exists. The enum
      /// contributes its Data flag as a byte, and its value as a byte only when Data is Value. Two
      /// unset enums therefore hash alike whatever placeholder they carry. An attribute added to
      /// SameContent has to be added here too.
      /// </summary>
      private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSignalTypeEnum> predefinedType_9)
      {
         var c = new Crc32();
         c.Add(name_3);
         c.Add(description_4);
         c.Add(objectType_5);
         c.Add(objectPlacement_6);
         c.Add(representation_7);
         c.Add(tag_8);
         c.Add((byte)predefinedType_9.Data);
         if(predefinedType_9.Data==DataEntry.Value)
            c.Add((byte)predefinedType_9.Value);
         return c.Inverse;
      }
           /// <summary>
           /// Returns no ids, so in this class a signal is listed as an add-on to no entity.
           /// </summary>
           public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>() ; }
      /// <summary>
      /// Hashes each reference with AddDeepHash against Database instead of by its raw id, and
      /// hashes the enum as ComputeContentHash does. The last step folds in DeepHashExpressSet of
      /// the add-on list stored under this IfcId. When addOns is null or has no such key, null is
      /// passed instead.
      /// </summary>
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
         var c = new Crc32();
         c.AddDeepHash(Database, Name, addOns);
         c.AddDeepHash(Database, Description, addOns);
         c.AddDeepHash(Database, ObjectType, addOns);
         c.AddDeepHash(Database, ObjectPlacement, addOns);
         c.AddDeepHash(Database, Representation, addOns);
         c.AddDeepHash(Database, Tag, addOns);
         c.Add((byte)PredefinedType.Data);
         if(PredefinedType.Data==DataEntry.Value)
            c.Add((byte)PredefinedType.Value);
         c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns!=null && addOns.TryGetValue(IfcId, out List<IfcId>adds) ? adds : null, addOns, true));
         return c.Inverse;
      }
      /// <summary>
      /// Mirrors DeepHash attribute by attribute. Each reference in this database is compared with
      /// its counterpart in b's database, each side using its own add-on dictionary.
      /// </summary>
      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      {
         if(item == null) return false;
         if(!(item is IfcSignal b)) return false;
         if(!Database.DeepEquals(Name, thisAddOns, b.Database, b.Name, itemAddOns)) return false;
         if(!Database.DeepEquals(Description, thisAddOns, b.Database, b.Description, itemAddOns)) return false;
         if(!Database.DeepEquals(ObjectType, thisAddOns, b.Database, b.ObjectType, itemAddOns)) return false;
         if(!Database.DeepEquals(ObjectPlacement, thisAddOns, b.Database, b.ObjectPlacement, itemAddOns)) return false;
         if(!Database.DeepEquals(Representation, thisAddOns, b.Database, b.Representation, itemAddOns)) return false;
         if(!Database.DeepEquals(Tag, thisAddOns, b.Database, b.Tag, itemAddOns)) return false;
         // The enum carries no reference, so it is compared directly, as in SameContent.
         if(PredefinedType != b.PredefinedType) return false;
         // Each add-on list is looked up by its own object's IfcId. A null dictionary or a missing
         // key gives null for that side only.
         return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out List<IfcId>adds) ? adds : null, thisAddOns, b.Database, itemAddOns!=null && itemAddOns.TryGetValue(b.IfcId, out List<IfcId>addsb) ? addsb : null, itemAddOns, true);
      }
   }
}
