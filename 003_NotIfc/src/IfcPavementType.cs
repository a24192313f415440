/*
 * Holds one IFCPAVEMENTTYPE record in an IfcDatabase, adding a PredefinedType enum entry to the
 * attributes kept by the base type. It reads the record from positional attribute strings, writes
 * it back as a record line, copies it into another database with remapped ids, and compares and
 * hashes it. The public constructor computes a CRC32 content hash from every attribute except
 * GlobalId and OwnerHistory, then registers the finished object. SameData compares GlobalId and
 * OwnerHistory and then defers to SameContent. DeepHash and DeepEquals also follow references
 * through the database and fold in any add-on ids keyed by this object's id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc
{
  namespace Ifc4x3Add2
  {
    public sealed class IfcPavementType : IfcBuiltElementType
    {

      /// <summary>
      /// Assigned only in the private constructor. It is hashed as its Data byte, plus its enum
      /// value as a byte only when Data is Value, and is compared with == in SameContent and
      /// DeepEquals.
      /// </summary>
      public readonly Entry<IfcPavementTypeEnum> PredefinedType;
      
      /// <summary>Return type information</summary>
      public override IfcClassId ClassId() { return IfcClassId.IfcPavementType; }      

      /// <summary>
      /// Chains to the private constructor with a content hash built from attributes 3 to 10, so
      /// GlobalId and OwnerHistory never change that hash. Every object built here, including those
      /// from the parser, Spawn and AddCopyTo, is then registered in the database.
      /// </summary>
      public IfcPavementType(
        IfcDatabase database,
        IfcId id,
Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPavementTypeEnum> predefinedType_10
        )
        : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash( name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
      {
      // Runs after the private constructor has assigned PredefinedType, so the object is complete
      // when it is added to the database.
      AddToDatabase();
      }
      /// <summary>
      /// Only assigns fields and passes the precomputed hash to the base; it does not register the
      /// object in the database.
      /// </summary>
      private IfcPavementType(
        IfcDatabase database,
        IfcId id,
Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPavementTypeEnum> predefinedType_10,
        uint contentHash
        )
        : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
      {
        PredefinedType = predefinedType_10;
      }

      /// <summary>
      /// Builds a new registered object whose id is one above the database's current maximum; with
      /// MaxIfcId() at 41, the new object gets id 42.
      /// </summary>
      public static IfcPavementType Spawn(
        IfcDatabase db,
        Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPavementTypeEnum> predefinedType_10)
      {
        // A guid may map to only one object in the database. If GetIfcIdForGuid already has a
        // value, nothing is created and the exception carries the guid's IfcGuid text.
        if ((db.GetIfcIdForGuid(globalId_1).HasValue))
        {
          throw new Exception( "IfcPavementType.Spawn : database already contains guid " + globalId_1.IfcGuid);
        }

        return new IfcPavementType(
          db,
          new IfcId(db.MaxIfcId() + 1),
      globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);

      }

      // try import from ifc
      public static (Boolean, IfcBase) TryPavementTypeFromIfcString(
        IfcDatabase database,
        IfcId id,
Obtevia.QGuid globalId_1, List<string> data)
      {
        // Stays true only if every attribute parses. A failed attribute is logged, set to a Null
        // entry and parsing carries on, so the object is always built and the caller decides what
        // to do with a false flag.
        bool ok = true;
        Entry<IfcId> ownerHistory_2;
        {
          // Index 0 is not read here because the guid comes in as globalId_1. When the list is too
          // short, the missing attribute is parsed as if it had been written as "$".
          String s = 1 < data.Count ? data[1] : "$";
          if (!ImportIO.TryFromIfcString(s, out ownerHistory_2))
          {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcPavementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
          }
        }

        Entry<IfcId> name_3;
        {
          String s = 2 < data.Count ? data[2] : "$";
          if (!ImportIO.TryFromIfcString(s, out name_3))
          {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcPavementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
          }
        }

        Entry<IfcId> description_4;
        {
          String s = 3 < data.Count ? data[3] : "$";
          if (!ImportIO.TryFromIfcString(s, out description_4))
          {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcPavementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
          }
        }

        Entry<IfcId> applicableOccurrence_5;
        {
          String s = 4 < data.Count ? data[4] : "$";
          if (!ImportIO.TryFromIfcString(s, out applicableOccurrence_5))
          {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcPavementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
          }
        }

        Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
        {
          String s = 5 < data.Count ? data[5] : "$";
          if (!ImportIO.TryFromIfcString(s, out hasPropertySets_6))
          {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcPavementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
            // A failed collection falls back to ImportIO.EmptyIfcIdCollection with a Null marker,
            // not to a null reference.
            hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
          }
        }

        Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
        {
          String s = 6 < data.Count ? data[6] : "$";
          if (!ImportIO.TryFromIfcString(s, out representationMaps_7))
          {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcPavementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
            representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
          }
        }

        Entry<IfcId> tag_8;
        {
          String s = 7 < data.Count ? data[7] : "$";
          if (!ImportIO.TryFromIfcString(s, out tag_8))
          {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcPavementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
          }
        }

        Entry<IfcId> elementType_9;
        {
          String s = 8 < data.Count ? data[8] : "$";
          if (!ImportIO.TryFromIfcString(s, out elementType_9))
          {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcPavementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
          }
        }

        Entry<IfcPavementTypeEnum> predefinedType_10;
        {
          String s = 9 < data.Count ? data[9] : "$";
          if (!ImportIO.TryFromIfcString(s, out predefinedType_10))
          {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcPavementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcPavementTypeEnum> from " + s);
            // A failed enum falls back to IfcPavementTypeEnum.NULL with a Null marker, in the same
            // way the id attributes fall back to IfcId.Null.
            predefinedType_10 = new Entry<IfcPavementTypeEnum>(DataEntry.Null, IfcPavementTypeEnum.NULL);
          }
        }

        // The public constructor both hashes and registers the object, so it enters the database
        // even when ok is false. Unlike Spawn, this path does not check for a duplicate guid.
        return (ok, new IfcPavementType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
      }


      /// <summary>
      /// Writes the attributes in the same positional order the parser reads them. Name,
      /// Description, ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with
      /// the Database; the others use plain ToIfcString.
      /// </summary>
      public override string ToString()
      {
        return ImportIO.ToIfcString(IfcId) + "= IFCPAVEMENTTYPE("
          + global::ImportIO.ToIfcString(GlobalId) + ","
          + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
      }

      /// <summary>
      /// Yields only the base type's references; PredefinedType is an enum and adds no ids.
      /// </summary>
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
      foreach (IfcId i in base.ReferencedIfcIds()) yield return i;
      yield break;
    }

      /// <summary>
      /// Maps this object's id and each id-valued attribute through map. GlobalId and
      /// PredefinedType are carried over unchanged, and the public constructor registers the copy
      /// in other.
      /// </summary>
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
        var newId = SharedExtensions.IfcIdCopy(IfcId, map);
        Entry<IfcId> newOwnerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
        Entry<IfcId> newName_3 = ImportExtensions.IfcIdCopy(Name, map);
        Entry<IfcId> newDescription_4 = ImportExtensions.IfcIdCopy(Description, map);
        Entry<IfcId> newApplicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
        Entry<ReadOnlyCollection<IfcId>> newHasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
        Entry<ReadOnlyCollection<IfcId>> newRepresentationMaps_7 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
        Entry<IfcId> newTag_8 = ImportExtensions.IfcIdCopy(Tag, map);
        Entry<IfcId> newElementType_9 = ImportExtensions.IfcIdCopy(ElementType, map);
        new IfcPavementType(other, newId, GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newApplicableOccurrence_5, newHasPropertySets_6, newRepresentationMaps_7, newTag_8, newElementType_9, PredefinedType);
      }

      /// <summary>
      /// Equal data means equal content plus the same GlobalId and OwnerHistory, the two attributes
      /// left out of the content hash.
      /// </summary>
      public override bool SameData(IIfcBase item)
      {
          if (item == null) return false;
        return item is IfcPavementType i
          && GlobalId == i.GlobalId
          && OwnerHistory == i.OwnerHistory 
                    && SameContent(i); }

      /// <summary>
      /// Compares the same attributes that ComputeContentHash hashes. HasPropertySets uses the
      /// ExpressSet comparison while RepresentationMaps uses plain ContentEquals, matching the hash
      /// calls.
      /// </summary>
      public override bool SameContent(IIfcBase item)
      {
          if (item == null) return false;
      return item is IfcPavementType i
          && Name == i.Name
          && Description == i.Description
          && ApplicableOccurrence == i.ApplicableOccurrence
          && ImportExtensions.ContentEqualsExpressSet(HasPropertySets, i.HasPropertySets)
          && ImportExtensions.ContentEquals(RepresentationMaps, i.RepresentationMaps)
          && Tag == i.Tag
          && ElementType == i.ElementType
          && PredefinedType == i.PredefinedType;      }

      /// <summary>
      /// Must stay in step with SameContent: the same attributes in the same order, with the
      /// ExpressSet variant used for HasPropertySets in both. Otherwise objects with equal content
      /// could receive different hashes. The result is the CRC's Inverse.
      /// </summary>
      private static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPavementTypeEnum> predefinedType_10)
      {
        Crc32 contentHash = new Crc32();
        ImportIO.Add(contentHash, name_3);
        ImportIO.Add(contentHash, description_4);
        ImportIO.Add(contentHash, applicableOccurrence_5);
      ImportExtensions.AddExpressSet(contentHash, hasPropertySets_6);
      ImportExtensions.Add(contentHash, representationMaps_7);
        ImportIO.Add(contentHash, tag_8);
        ImportIO.Add(contentHash, elementType_9);
        // The Data byte is always added, so a Null entry and a set value hash differently. The
        // value byte is added only when a value is present.
        contentHash.Add((byte)predefinedType_10.Data);
        if (predefinedType_10.Data == DataEntry.Value) contentHash.Add((byte)predefinedType_10.Value);
        return contentHash.Inverse;
      }
      /// <summary>
      /// Returns an empty sequence, so this object is never listed as an add-on of another object.
      /// </summary>
      public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Uses the same attribute order as ComputeContentHash, but each reference is resolved through
    /// Database and addOns rather than hashed as a raw id. The hash of this object's add-on list is
    /// folded in at the end.
    /// </summary>
    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
    {
      Crc32 contentHash = new Crc32();

      ImportDeepComparison.AddDeepHash(contentHash, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(contentHash, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(contentHash, Database, ApplicableOccurrence, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(contentHash, Database, HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(contentHash, Database, RepresentationMaps, addOns);
      ImportDeepComparison.AddDeepHash(contentHash, Database, Tag, addOns);
      ImportDeepComparison.AddDeepHash(contentHash, Database, ElementType, addOns);
      contentHash.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) contentHash.Add((byte)PredefinedType.Value);
      // When addOns is null or has no entry for this id, addOnIds is null and is passed on as
      // null.
      List<IfcId>? addOnIds = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId>? l)) ? l : null;
      contentHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
      return contentHash.Inverse;
    }


    /// <summary>
    /// Checks attributes in the same order as DeepHash and returns false at the first mismatch.
    /// Each side's references resolve in that side's own database, so the two objects may belong to
    /// different databases.
    /// </summary>
    public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;

      IfcPavementType? sameSchemaObject = item as IfcPavementType;
      if (sameSchemaObject == null) return false;

      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, sameSchemaObject.Database, sameSchemaObject.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, sameSchemaObject.Database, sameSchemaObject.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, sameSchemaObject.Database, sameSchemaObject.ApplicableOccurrence, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, sameSchemaObject.Database, sameSchemaObject.HasPropertySets, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, sameSchemaObject.Database, sameSchemaObject.RepresentationMaps, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, sameSchemaObject.Database, sameSchemaObject.Tag, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, sameSchemaObject.Database, sameSchemaObject.ElementType, itemAddOns)) return false;
      // PredefinedType holds no reference, so it is compared directly rather than resolved.
      if (PredefinedType != sameSchemaObject.PredefinedType) return false;
      List<IfcId>? addOnIds = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId>? l)) ? l : null;
      // Each side's add-on list is looked up in its own dictionary under its own id, because the
      // two ids need not match.
      List<IfcId>? addOnIds2 = (itemAddOns != null && itemAddOns.TryGetValue(sameSchemaObject.IfcId, out List<IfcId>? l2)) ? l2 : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOnIds, thisAddOns, sameSchemaObject.Database, addOnIds2, itemAddOns, true)) return false;
      return true;
    }
  }
}
}
