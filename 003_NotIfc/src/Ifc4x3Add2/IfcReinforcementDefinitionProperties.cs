/*
 * Holds a reinforcement definition property set: a GlobalId, owner history, name and description
 * passed to the base, plus a definition type reference and a list of section definition
 * references. Instances are keyed by GlobalId: Spawn throws when the database already holds the
 * guid and never reuses matching content. The content hash, SameContent, DeepHash and DeepEquals
 * cover only Name, Description, DefinitionType and the section list. SameData adds the GlobalId
 * and OwnerHistory checks. Parsing, copying and Spawn all register the new object through the
 * public constructor's AddToDatabase call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcReinforcementDefinitionProperties : IfcPreDefinedPropertySet
  {
    /// <summary>
    /// This is an optional reference; ReferencedIfcIds yields it only when it is present and
    /// non-null.
    /// </summary>
    public readonly Entry<IfcId> DefinitionType;

    /// <summary>
    /// This is an optional list of references. ReferencedIfcIds skips a null list and null ids
    /// inside it, and content comparison uses ContentEquals rather than ==.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> ReinforcementSectionDefinitions;

    public override IfcClassId ClassId() => IfcClassId.IfcReinforcementDefinitionProperties;

    /// <summary>
    /// The hash leaves out globalId_1 and ownerHistory_2, so two sets that differ only there get
    /// the same content hash.
    /// </summary>
    public IfcReinforcementDefinitionProperties(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> definitionType_5, Entry<ReadOnlyCollection<IfcId>> reinforcementSectionDefinitions_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, definitionType_5, reinforcementSectionDefinitions_6, ComputeContentHash(name_3, description_4, definitionType_5, reinforcementSectionDefinitions_6))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Stores the two own fields and hands identity and the inherited attributes to the base
    /// constructor; nothing is registered here.
    /// </summary>
    private IfcReinforcementDefinitionProperties(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> definitionType_5, Entry<ReadOnlyCollection<IfcId>> reinforcementSectionDefinitions_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
    {
      DefinitionType = definitionType_5;

      ReinforcementSectionDefinitions = reinforcementSectionDefinitions_6;
    }

    public static IfcReinforcementDefinitionProperties Spawn(IfcDatabase db,
      QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> definitionType_5, Entry<ReadOnlyCollection<IfcId>> reinforcementSectionDefinitions_6)
    {
      // Any id already mapped to this guid makes Spawn throw; no content-based reuse is attempted.
      if(db.GetIfcIdForGuid(globalId_1) != null)
      {
        throw new Exception("IfcReinforcementDefinitionProperties.Spawn : database already contains guid " + globalId_1.IfcGuid);
      }

      // The new id is one above the current maximum, and the public constructor registers it.
      return new IfcReinforcementDefinitionProperties(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, definitionType_5, reinforcementSectionDefinitions_6);
    }
    
    /// <summary>
    /// The GlobalId arrives as globalId_1, so data[0] is not read here and parsing starts at index
    /// 1.
    /// </summary>
    public static (bool, IfcBase) TryReinforcementDefinitionPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool r = true;

      // A missing position is read as "$"; e.g. a list of five strings leaves
      // ReinforcementSectionDefinitions parsed from "$".
      var s = 1 < data.Count ? data[1] : "$";

      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
      {
        r = false;

        Messages.Handle(Messages.Type.Error, "IfcReinforcementDefinitionProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);

        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 2 < data.Count ? data[2] : "$";

      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
      {
        r = false;

        Messages.Handle(Messages.Type.Error, "IfcReinforcementDefinitionProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);

        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 3 < data.Count ? data[3] : "$";

      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
      {
        r = false;

        Messages.Handle(Messages.Type.Error, "IfcReinforcementDefinitionProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);

        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 4 < data.Count ? data[4] : "$";

      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> definitionType_5))
      {
        r = false;

        Messages.Handle(Messages.Type.Error, "IfcReinforcementDefinitionProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);

        definitionType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 5 < data.Count ? data[5] : "$";

      if(!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> reinforcementSectionDefinitions_6))
      {
        r = false;

        Messages.Handle(Messages.Type.Error, "IfcReinforcementDefinitionProperties " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);

        // A failed list becomes a Null entry wrapping the shared empty collection rather than
        // null, so code reading Value gets an empty list.
        reinforcementSectionDefinitions_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      // The object is built and registered even when r is false.
      return (r, new IfcReinforcementDefinitionProperties(database, id, globalId_1, ownerHistory_2, name_3, description_4, definitionType_5, reinforcementSectionDefinitions_6));
    }

    /// <summary>
    /// OwnerHistory and the list are written directly; Name, Description and DefinitionType go
    /// through SelectToIfcString with the Database.
    /// </summary>
    public override string ToString() => IfcId.ToIfcString() + "= IFCREINFORCEMENTDEFINITIONPROPERTIES(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + DefinitionType.SelectToIfcString(Database) + "," + ReinforcementSectionDefinitions.ToIfcString() + ");";

    /// <summary>
    /// Ids come in order: base references first, then DefinitionType, then list members in list
    /// order.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach(var idr in base.ReferencedIfcIds())
      {
        yield return idr;
      }

      if(DefinitionType.Data == DataEntry.Value)
      {
        if(!(DefinitionType.Value.IsNull))
        {
          yield return DefinitionType.Value;
        }
      }

      if(ReinforcementSectionDefinitions.Data == DataEntry.Value)
      {
        if(ReinforcementSectionDefinitions.Value != null)
        {
          foreach(var id in ReinforcementSectionDefinitions.Value.Where(id => !id.IsNull))
          {
            yield return id;
          }
        }
      }
    }

    /// <summary>
    /// Every reference, including OwnerHistory, is remapped through map, while GlobalId is kept, so
    /// the copy in other carries the same guid.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var ifcId = IfcId.IfcIdCopy(map);

      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);

      var name_3 = Name.IfcIdCopy(map);

      var description_4 = Description.IfcIdCopy(map);

      var definitionType_5 = DefinitionType.IfcIdCopy(map);

      var reinforcementSectionDefinitions_6 = ReinforcementSectionDefinitions.IfcIdCopy(map);

      new IfcReinforcementDefinitionProperties(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, definitionType_5, reinforcementSectionDefinitions_6);
    }

    /// <summary>
    /// Data equality first requires matching GlobalId and OwnerHistory, then falls through to the
    /// content comparison.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if(item == null)
      {
        return false;
      }

      if(!(item is IfcReinforcementDefinitionProperties o))
      {
        return false;
      }

      if(GlobalId != o.GlobalId)
      {
        return false;
      }

      if(OwnerHistory != o.OwnerHistory)
      {
        return false;
      }

      return SameContent(o);
    }

    public override bool SameContent(IIfcBase item)
    {
      if(item == null)
      {
        return false;
      }

      if(!(item is IfcReinforcementDefinitionProperties o))
      {
        return false;
      }

      return Name == o.Name && Description == o.Description && DefinitionType == o.DefinitionType && ReinforcementSectionDefinitions.ContentEquals(o.ReinforcementSectionDefinitions);
    }

    /// <summary>
    /// Hashes Name, Description, DefinitionType and the list in that order. GlobalId and
    /// OwnerHistory are left out, matching SameContent.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> definitionType_5, Entry<ReadOnlyCollection<IfcId>> reinforcementSectionDefinitions_6)
    {
      var crc = new Obtevia.Crc32();

        crc.Add(name_3);
      
        crc.Add(description_4);
      
        crc.Add(definitionType_5);
      
        crc.Add(reinforcementSectionDefinitions_6);
      

      return crc.Inverse;
    }


    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// All four hashed fields are references, so each goes through AddDeepHash with the addOns map;
    /// GlobalId and OwnerHistory play no part.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var hash = new Crc32();


      hash.AddDeepHash(Database, Name, addOns);
      
      hash.AddDeepHash(Database, Description, addOns);
      
      hash.AddDeepHash(Database, DefinitionType, addOns);
      
      hash.AddDeepHash(Database, ReinforcementSectionDefinitions, addOns);
      
      // The add-ons stored under this IfcId are hashed as a set after the fields. If the map or
      // the entry is missing, null is passed.
      var addOnOf = addOns != null && addOns.TryGetValue(IfcId, out var l)? l : null;

      hash.Add(Database.DeepHashExpressSet(addOnOf, addOns, true));

      return hash.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if(item == null)
      {
        return false;
      }

      if(!(item is IfcReinforcementDefinitionProperties o))
      {
        return false;
      }


      // Each field is compared through both databases in order, returning false at the first
      // mismatch; add-on sets are compared only after all four agree.
      if(!(Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns)))
      {
        return false;
      }
      
      if(!(Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns)))
      {
        return false;
      }
      
      if(!(Database.DeepEquals(DefinitionType, thisAddOns, o.Database, o.DefinitionType, itemAddOns)))
      {
        return false;
      }
      
      if(!(Database.DeepEquals(ReinforcementSectionDefinitions, thisAddOns, o.Database, o.ReinforcementSectionDefinitions, itemAddOns)))
      {
        return false;
      }
      

      // Each side looks up its add-ons under its own IfcId in its own map; a missing map or entry
      // gives null.
      var thisAddOnOf = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisL)? thisL : null;
      var itemAddOnOf = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var itemL)? itemL : null;

      return Database.DeepEqualsExpressSet(thisAddOnOf, thisAddOns, o.Database, itemAddOnOf, itemAddOns, true);
    }
  }
}
