/*
 * Holds a predefined dimension symbol whose only datum is the inherited Name entry, hashed at
 * construction. Spawn reuses an equal object before it creates one. The parser, ToString,
 * AddCopyTo and the shallow and deep comparisons each handle just that single field plus any
 * add-ons.
 */
using System;
using System.Collections.Generic;
using Obtevia;
using System.Linq;

namespace NotIfc.Ifc2x3
{
  public sealed class IfcPreDefinedDimensionSymbol : IfcPreDefinedSymbol
  {
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcPreDefinedDimensionSymbol;
    }

    /// <summary>
    /// Computes the hash and registers the object in database under id. The parser and AddCopyTo
    /// both rely on this.
    /// </summary>
    public IfcPreDefinedDimensionSymbol(IfcDatabase database, IfcId id, Entry<IfcId> name_1)
    : this(database, id, name_1, ComputeContentHash(name_1))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Stores the data without registering it.
    /// </summary>
    private IfcPreDefinedDimensionSymbol(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash)
    : base(database, id, name_1, contentHash)
    {
    }

    public static IfcPreDefinedDimensionSymbol Spawn(IfcDatabase db, Entry<IfcId> name_1)
    {
      uint contentHash = ComputeContentHash(name_1);
      // The probe has no database and a null id, so it is never added anywhere.
      IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcPreDefinedDimensionSymbol(null, IfcId.Null, name_1, contentHash));
      if (existing != null)
      {
        // With several matches the lowest id wins. For matches 12 and 5, object 5 is returned.
        return (IfcPreDefinedDimensionSymbol)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      }
      // A new object gets the highest id plus one, for example 20 becomes 21.
      IfcPreDefinedDimensionSymbol result = new IfcPreDefinedDimensionSymbol(db, new IfcId(db.MaxIfcId() + 1), name_1, contentHash);
      result.AddToDatabase();
      return result;
    }

    /// <summary>
    /// A missing first token is read as "$". A parse failure logs an error, substitutes a Null name
    /// and returns false, yet the object is still created and registered.
    /// </summary>
    public static ValueTuple<bool, IfcBase> TryPreDefinedDimensionSymbolFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string str;
      bool result = true;
      str = 0 < data.Count ? data[0] : "$";
      Entry<IfcId> name_1;
      if (!ImportIO.TryFromIfcString(str, out name_1))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, "IfcPreDefinedDimensionSymbol " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      return new ValueTuple<bool, IfcBase>(result, new IfcPreDefinedDimensionSymbol(database, id, name_1));
    }

    public override string ToString()
    {
      // The name goes through SelectToIfcString with the database because it can refer to another
      // entity.
      return ImportIO.ToIfcString(IfcId) + "= IFCPREDEFINEDDIMENSIONSYMBOL("
               + ImportIO.SelectToIfcString(Name, Database) + ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Both the own id and the name are translated through map. The constructor registers the
      // copy in other.
      IfcId ifcid_1 = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> name_1 = Name.IfcIdCopy(map);
      new IfcPreDefinedDimensionSymbol(other, ifcid_1, name_1);
    }

    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      if (item == null)
      {
        return false;
      }
      IfcPreDefinedDimensionSymbol item_1 = item as IfcPreDefinedDimensionSymbol;
      return
                item_1 != null &&
        this.Name == item_1.Name;
    }

    /// <summary>
    /// Only the name feeds the hash, so two symbols with equal names share a content hash.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_1)
    {
      Crc32 crc = new Crc32();
      ImportIO.Add(crc, name_1);
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 hash = new Crc32();
      ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
      List<IfcId> aggregates;
      // A missing dictionary or key leaves the add-on list null. Its set hash is still added.
      List<IfcId> addOnsOfThis = addOns != null && addOns.TryGetValue(this.IfcId, out aggregates) ? aggregates : null;
      hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsOfThis, addOns, true));
      return hash.Inverse;
    }

    /// <summary>
    /// Resolves the names in each object's own database, then compares the add-on sets found under
    /// each object's id.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
      {
        return false;
      }
      IfcPreDefinedDimensionSymbol cast = item as IfcPreDefinedDimensionSymbol;
      if (cast == null)
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, this.Name, thisAddOns, cast.Database, cast.Name, itemAddOns))
      {
        return false;
      }
      List<IfcId> aggregates;
      // The shared out variable is reassigned before each use.
      List<IfcId> thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out aggregates) ? aggregates : null;
      List<IfcId> itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(cast.IfcId, out aggregates) ? aggregates : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, cast.Database, itemAddOn, itemAddOns, true);
    }
  }
}
