/*
 * Models a signal type object of the Ifc4x3Add2 schema: the attributes inherited from
 * IfcFlowTerminalType, including two id collections, plus a predefined-type enum. It shares the
 * lifecycle of IfcSignal. The public constructor computes a content hash and adds the object,
 * Spawn adds a duplicate-guid check and the next free id, and the importer parses attributes 1 to
 * 9 while tolerating failures. HasPropertySets is hashed and compared with the ExpressSet helpers
 * throughout, while RepresentationMaps uses the plain ones. These choices stay matched across
 * SameContent, ComputeContentHash, DeepHash and DeepEquals.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using static NotIfc.SharedExtensions;
using static NotIfc.ImportExtensions;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Adds only PredefinedType to the inherited attributes. Every method below lists the inherited
    /// ones explicitly in the order Name through ElementType, then PredefinedType, and parsing,
    /// printing, hashing and comparing all share that order.
    /// </summary>
    public sealed class IfcSignalType : IfcFlowTerminalType
    {
      /// <summary>PredefinedType : IfcSignalTypeEnum;</summary>
      public readonly Entry<IfcSignalTypeEnum> PredefinedType;
      public override IfcClassId ClassId()
      {
         return IfcClassId.IfcSignalType;
      }
      /// <summary>Create a new IfcSignalType and add it to the database.</summary>
      public IfcSignalType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
          Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSignalTypeEnum> predefinedType_10)
         : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,
              ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
      {
         // The static ComputeContentHash has already hashed the arguments in the this(...) call,
         // before any field was set. Adding to the database happens only after PredefinedType is
         // assigned, so the object is complete at that point.
         AddToDatabase();
      }
      /// <summary>Create the IfcSignalType data structure. Do not add it to the database, do not check duplicate guid.</summary>
      private IfcSignalType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
          Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSignalTypeEnum> predefinedType_10, uint contentHash)
          : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
      {
         // Set after the base constructor has taken every inherited attribute and the content
         // hash.
         PredefinedType = predefinedType_10;
      }
      /// <summary>
      /// Creates and adds a type object under the id one above the database's current maximum; for
      /// example, a maximum of 100 yields id 101. A guid that the database already maps to an id
      /// raises an exception before anything is built. The constructors themselves never perform
      /// this check.
      /// </summary>
      public static IfcSignalType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
          Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSignalTypeEnum> predefinedType_10)
      {
         if (db.GetIfcIdForGuid(globalId_1).HasValue)
            throw new Exception("IfcSignalType.Spawn : database already contains guid " + globalId_1.IfcGuid);
         return new IfcSignalType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
      }
      /// <summary>
      /// Parses attributes 1 to 9 of one imported record. data[0] is never read, since the guid
      /// arrives as globalId_1. Each failed attribute is logged as an error, set to a Null entry
      /// and clears the returned flag. The object is still built and added through the public
      /// constructor, so the caller receives it along with false.
      /// </summary>
      public static (bool, IfcBase) TrySignalTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
      {
         string def; bool check = true;
         // Missing trailing attributes are read as the text $. With data.Count of 6, for example,
         // the attributes at indexes 6 to 9 are all parsed from $.
         def = data.Count < 2 ? "$" : data[1];
         if(!ImportIO.TryFromIfcString(def, out Entry<IfcId> ownerHistory_2))
         {
            // A failure does not stop parsing, so a record with several bad attributes logs one
            // error for each.
            check = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSignalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + def);
            ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         def = data.Count < 3 ? "$" : data[2];
         if (!ImportIO.TryFromIfcString(def, out Entry<IfcId> name_3))
         {
            check = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSignalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + def);
            name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         def = data.Count < 4 ? "$" : data[3];
         if (!ImportIO.TryFromIfcString(def, out Entry<IfcId> description_4))
         {
            check = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSignalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + def);
            description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         def = data.Count < 5 ? "$" : data[4];
         if (!ImportIO.TryFromIfcString(def, out Entry<IfcId> applicableOccurrence_5))
         {
            check = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSignalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + def);
            applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         def = data.Count < 6 ? "$" : data[5];
         if (!ImportIO.TryFromIfcString(def, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
         {
            check = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSignalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + def);
            // The collection fallback pairs DataEntry.Null with ImportIO.EmptyIfcIdCollection
            // instead of a null collection, and RepresentationMaps below does the same.
            hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
         }
         def = data.Count < 7 ? "$" : data[6];
         if (!ImportIO.TryFromIfcString(def, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
         {
            check = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSignalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + def);
            representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
         }
         def = data.Count < 8 ? "$" : data[7];
         if (!ImportIO.TryFromIfcString(def, out Entry<IfcId> tag_8))
         {
            check = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSignalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + def);
            tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         def = data.Count < 9 ? "$" : data[8];
         if (!ImportIO.TryFromIfcString(def, out Entry<IfcId> elementType_9))
         {
            check = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSignalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + def);
            elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         def = data.Count < 10 ? "$" : data[9];
         if (!ImportIO.TryFromIfcString(def, out Entry<IfcSignalTypeEnum> predefinedType_10))
         {
            check = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSignalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcSignalTypeEnum> from " + def);
            // The enum fallback pairs DataEntry.Null with IfcSignalTypeEnum.NULL. Hashing reads
            // the enum value only when Data is Value, so this placeholder never reaches the hash.
            predefinedType_10 = new Entry<IfcSignalTypeEnum>(DataEntry.Null, IfcSignalTypeEnum.NULL);
         }
         // Uses the caller's id unchanged and skips the guid check that Spawn performs.
         return (check, new IfcSignalType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
      }
      /// <summary>
      /// Writes the record in the order listed below, which is also the order
      /// TrySignalTypeFromIfcString parses it. Name, Description, ApplicableOccurrence, Tag and
      /// ElementType go through SelectToIfcString with the database. OwnerHistory, both collections
      /// and PredefinedType use plain ToIfcString. Reordering here would break reading the output
      /// back.
      /// </summary>
      public override string ToString()
      {
         /// IfcSignalType: IfcFlowTerminalType
         /// 0 : GlobalId           :           IfcGloballyUniqueId; // inherited from IfcRoot
         /// 1 : OwnerHistory       :       IfcOwnerHistory; // inherited from IfcRoot
         /// 2 : Name               :               IfcLabel; // inherited from IfcRoot
         /// 3 : Description        :        IfcText; // inherited from IfcRoot
         /// 4 : ApplicableOccurrence       :       IfcLabel; // inherited from IfcTypeObject
         /// 5 : HasPropertySets    :    IfcPropertySetDefinition; // inherited from IfcTypeObject
         /// 6 : RepresentationMaps :    IfcRepresentationMap; // inherited from IfcTypeProduct
         /// 7 : Tag                :                 IfcLabel; // inherited from IfcTypeProduct
         /// 8 : ElementType        :        IfcLabel; // inherited from IfcElementType
         /// 9 : PredefinedType            :            IfcSignalTypeEnum;
         return ImportIO.ToIfcString(IfcId) + "= IFCSIGNALTYPE(" +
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
      /// PredefinedType holds no id, so the referenced ids are exactly those the base class
      /// reports.
      /// </summary>
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         /// IfcSignalType : IfcFlowTerminalType
         /// 0 : GlobalId           :           IfcGloballyUniqueId; // inherited from IfcRoot
         /// 1 : OwnerHistory       :       IfcOwnerHistory; // inherited from IfcRoot
         /// 2 : Name               :               IfcLabel; // inherited from IfcRoot
         /// 3 : Description        :        IfcText; // inherited from IfcRoot
         /// 4 : ApplicableOccurrence       :       IfcLabel; // inherited from IfcTypeObject
         /// 5 : HasPropertySets    :    IfcPropertySetDefinition; // inherited from IfcTypeObject
         /// 6 : RepresentationMaps :    IfcRepresentationMap; // inherited from IfcTypeProduct
         /// 7 : Tag                :                 IfcLabel; // inherited from IfcTypeProduct
         /// 8 : ElementType        :        IfcLabel; // inherited from IfcElementType
         /// 9 : PredefinedType            :            IfcSignalTypeEnum;
         return base.ReferencedIfcIds();
      }
      /// <summary>
      /// Copies into another database by mapping every id-bearing attribute through map, both
      /// collections included. GlobalId and PredefinedType pass through unchanged because they hold
      /// no local id. The public constructor adds the copy to other and its returned instance is
      /// dropped; no guid check takes place.
      /// </summary>
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         IfcId id_1 = SharedExtensions.IfcIdCopy(IfcId, map);
         Entry<IfcId> ownerHistory_2 =     OwnerHistory.IfcIdCopy(map); 
         Entry<IfcId> name_3 =     Name.IfcIdCopy(map); 
         Entry<IfcId> description_4 =     Description.IfcIdCopy(map); 
         Entry<IfcId> applicableOccurrence_5 =     ApplicableOccurrence.IfcIdCopy(map); 
         Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 =     HasPropertySets.IfcIdCopy(map); 
         Entry<ReadOnlyCollection<IfcId>> representationMaps_7 =     RepresentationMaps.IfcIdCopy(map); 
         Entry<IfcId> tag_8 =     Tag.IfcIdCopy(map); 
         Entry<IfcId> elementType_9 =     ElementType.IfcIdCopy(map); 
         _ = new IfcSignalType(other, id_1, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
      }
      /// <summary>
      /// Requires equal guid and owner history, then defers to SameContent for the remaining
      /// attributes.
      /// </summary>
      public override bool SameData(IIfcBase item)
      {
         if(item == null) return false;
         if(!(item is IfcSignalType b)) return false;
         if(GlobalId != b.GlobalId) return false;
         if(OwnerHistory != b.OwnerHistory) return false;
         return SameContent(b);
      }
      /// <summary>
      /// Compares the attributes that ComputeContentHash covers, leaving out guid and owner
      /// history. HasPropertySets uses ContentEqualsExpressSet and RepresentationMaps uses
      /// ContentEquals, matching AddExpressSet and Add in the hash. Changing one side without the
      /// other could let equal content hash differently.
      /// </summary>
      public override bool SameContent(IIfcBase item)
      {
         if(item == null) return false;
         if(!(item is IfcSignalType b)) return false;
         if(Name != b.Name) return false;
         if(Description != b.Description) return false;
         if(ApplicableOccurrence != b.ApplicableOccurrence) return false;
         if(!HasPropertySets.ContentEqualsExpressSet(b.HasPropertySets)) return false;
         if(!RepresentationMaps.ContentEquals(b.RepresentationMaps)) return false;
         if(Tag != b.Tag) return false;
         if(ElementType != b.ElementType) return false;
         return (PredefinedType != b.PredefinedType) ? false : true;
      }
      /// <summary>
      /// Static, so it runs inside the constructor chain before the object exists. The two
      /// collections are hashed with different helpers, in step with SameContent. The enum
      /// contributes its Data flag as a byte, and its value only when Data is Value. Two unset
      /// enums therefore hash identically whatever placeholder value they carry.
      /// </summary>
      private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSignalTypeEnum> predefinedType_10)
      {
         var c = new Crc32();
         c.Add(name_3);
         c.Add(description_4);
         c.Add(applicableOccurrence_5);
         c.AddExpressSet(hasPropertySets_6);
         c.Add(representationMaps_7);
         c.Add(tag_8);
         c.Add(elementType_9);
         c.Add((byte)predefinedType_10.Data);
         if(predefinedType_10.Data==DataEntry.Value)
            c.Add((byte)predefinedType_10.Value);
         return c.Inverse;
      }
           /// <summary>
           /// Returns no ids, so in this class a type object is an add-on to no entity.
           /// </summary>
           public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>() ; }
      /// <summary>
      /// Hashes each reference and collection through Database with the deep-hash helpers instead
      /// of by raw id, again using the ExpressSet variant for HasPropertySets. The enum is hashed
      /// as in ComputeContentHash.
      /// </summary>
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
         var c = new Crc32();
         c.AddDeepHash(Database, Name, addOns);
         c.AddDeepHash(Database, Description, addOns);
         c.AddDeepHash(Database, ApplicableOccurrence, addOns);
         c.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
         c.AddDeepHash(Database, RepresentationMaps, addOns);
         c.AddDeepHash(Database, Tag, addOns);
         c.AddDeepHash(Database, ElementType, addOns);
         c.Add((byte)PredefinedType.Data);
         if(PredefinedType.Data==DataEntry.Value)
            c.Add((byte)PredefinedType.Value);
         // Folds in DeepHashExpressSet of the add-on list stored under this IfcId. When addOns is
         // null or lacks the key, null is passed instead.
         c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns!=null && addOns.TryGetValue(IfcId, out List<IfcId>adds) ? adds : null, addOns, true));
         return c.Inverse;
      }
      /// <summary>
      /// Mirrors DeepHash in order and in helpers. Each attribute is compared across the two
      /// databases, each side using its own add-on dictionary. HasPropertySets uses
      /// DeepEqualsExpressSet, and RepresentationMaps uses plain DeepEquals.
      /// </summary>
      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      {
         if(item == null) return false;
         if(!(item is IfcSignalType b)) return false;
         if(!Database.DeepEquals(Name, thisAddOns, b.Database, b.Name, itemAddOns)) return false;
         if(!Database.DeepEquals(Description, thisAddOns, b.Database, b.Description, itemAddOns)) return false;
         if(!Database.DeepEquals(ApplicableOccurrence, thisAddOns, b.Database, b.ApplicableOccurrence, itemAddOns)) return false;
         if(!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, b.Database, b.HasPropertySets, itemAddOns)) return false;
         if(!Database.DeepEquals(RepresentationMaps, thisAddOns, b.Database, b.RepresentationMaps, itemAddOns)) return false;
         if(!Database.DeepEquals(Tag, thisAddOns, b.Database, b.Tag, itemAddOns)) return false;
         if(!Database.DeepEquals(ElementType, thisAddOns, b.Database, b.ElementType, itemAddOns)) return false;
         // The enum carries no reference, so a direct comparison is enough, as in SameContent.
         if(PredefinedType != b.PredefinedType) return false;
         // Each add-on list is fetched by its own object's IfcId. A null dictionary or a missing
         // key gives null for that side only.
         return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out List<IfcId>adds) ? adds : null, thisAddOns, b.Database, itemAddOns!=null && itemAddOns.TryGetValue(b.IfcId, out List<IfcId>addsb) ? addsb : null, itemAddOns, true);
      }
   }
}
