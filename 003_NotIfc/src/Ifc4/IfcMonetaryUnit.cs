/*
 * Represents a monetary unit record whose single attribute is the id of a currency string kept in
 * the database. CurrencyCode resolves that id through Database.GetString. Spawn and
 * SpawnDeepCopyTo hash the attribute with CRC32, look up existing ids through a probe object built
 * with a null database, and reuse a match before allocating the maximum id plus one.
 * ReferencedIfcIds reports the currency id, and DeepHash and DeepEquals follow it into the
 * database.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Int = System.Int32;
using Real = System.Double;
using Txt = System.String;
using Lgc = System.Boolean;
using Bin = System.Byte;

namespace NotIfc.Ifc4
{
  /********************************************/
  public sealed class IfcMonetaryUnit : IfcBase, IIfcUnit, IIfcBase, IEquatable<IIfcBase>, IMonetaryUnit, IUnit
  {
    /// <summary>
    /// Set once by the constructor; it holds the id of the currency text, not the text itself.
    /// </summary>
    public readonly Entry<IfcId> Currency;


    public override IfcClassId ClassId() { return IfcClassId.IfcMonetaryUnit; }
    public string CurrencyCode
    {
      get
      {
        // Any entry state other than Value, such as a null entry, yields null instead of a string
        // lookup.
        if (Currency.Data != DataEntry.Value)
          return null;
        return Database.GetString(Currency.Value);
      }
    }


    /*************************************************************/
    public IfcMonetaryUnit(IfcDatabase database, IfcId id, Entry<IfcId> currency_1) :
      this(database, id, currency_1, ComputeContentHash(currency_1))
    {
      AddToDatabase();
    }

    /*************************************************************/
    private IfcMonetaryUnit(IfcDatabase database, IfcId id, Entry<IfcId> currency_1, uint contentHash) :
      base(database, id, contentHash)
    {
      Currency = currency_1;
    }

    /*************************************************************/
    public static IfcMonetaryUnit Spawn(IfcDatabase db, Entry<IfcId> currency_1)
    {
      var contentHash = ComputeContentHash(currency_1);
      // The probe is only a lookup key. When several stored units match, the one with the smallest
      // id is returned.
      var qIds = db.ExistingIfcId(new IfcMonetaryUnit(database: null, id: IfcId.Null, currency_1: currency_1, contentHash: contentHash));
      if (qIds is not null)
        return (IfcMonetaryUnit)db.GetObject(new IfcId(qIds.Select(x => x.Id).Min()));
      // With the database's maximum id at 9, the new unit gets id 10 and is then registered.
      var newObject = new IfcMonetaryUnit(db, new IfcId(db.MaxIfcId() + 1), currency_1, contentHash);
      newObject.AddToDatabase();
      return newObject;
    }


    /// <summary>
    /// A missing first item is read as "$". A parse failure logs an error, stores a null entry and
    /// returns false, but a unit is still constructed and registered.
    /// </summary>
    public static (bool, IfcBase) TryMonetaryUnitFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
    {
      bool success = true;
      string attr;
      attr = (0 < data.Count) ? data[0] : "$";
      Entry<IfcId> _currency_1;
      if (!ImportIO.TryFromIfcString(attr, out _currency_1))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcMonetaryUnit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attr);
        _currency_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      return (success, new IfcMonetaryUnit(database, id, _currency_1));
    }


    /******************************************************/
    public override string ToString()
    {
      // Writes the id text, "= IFCMONETARYUNIT(", the currency through SelectToIfcString with the
      // database, and ");".
      return ImportIO.ToIfcString(IfcId) + "= IFCMONETARYUNIT(" +
      ImportIO.SelectToIfcString(Currency,Database)  + ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Yields the currency id only when the entry holds a value and that id is not null;
      // otherwise the sequence is empty.
      if (Currency.Data == DataEntry.Value)
      {
        var qVal = Currency.Value;
        if (!qVal.IsNull)
          yield return Currency.Value;
      }
    }

    /******************************************************/
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var newIfcId = this.IfcId.IfcIdCopy(map);
      // The own id and the currency id are translated through map, and the constructor registers
      // the copy in other.
      var newCurrency_1 = Currency.IfcIdCopy(map);
      var newObject = new IfcMonetaryUnit(other, newIfcId, newCurrency_1);
    }

    /******************************************************/
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(this.IfcId))
      {
        // The currency is copied first so that the hash below uses its id in target.
        var newCurrency_1 = Currency.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var contentHash = ComputeContentHash(newCurrency_1);
        var qIfc = target.ExistingIfcId(new IfcMonetaryUnit(database: null, id: IfcId.Null, currency_1: newCurrency_1, contentHash: contentHash));
        if (qIfc is not null)
        {

          // Existing candidates are tried from the lowest id up, and the first deep-equal one is
          // mapped and ends the method.
          foreach (var qIfcId in qIfc.OrderBy(x => x.Id))
          {
            var qObject = (IfcMonetaryUnit)target.GetObject(qIfcId);
            if (qObject is not null && DeepEquals(thisAddOns, qObject, targetAddOns, false))
            {
              // only map not add object.
              map.Add(this.IfcId, qIfcId);
              return;
            }
          }
        }
        var newObject = new IfcMonetaryUnit(target, new IfcId(target.MaxIfcId() + 1), newCurrency_1, contentHash);
        newObject.AddToDatabase();
        map.Add(this.IfcId, newObject.IfcId);
        // thisAddOns must not be null here; the new unit's id becomes the hook for each resolvable
        // add-on.
        if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns))
        {
          if (addOns is not null)
          {
            foreach (var qAddOn in addOns.Select(id => Database.GetObject(id)).Where(x=>x is not null))
            {
              qAddOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObject.IfcId);
            }
          }
        }
      }
    }

    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }


    /***************************************************/

    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      // Compares the currency entries directly, so two units with different ids for equal strings
      // are not the same.
      if (item is not null && item is IfcMonetaryUnit mu &&
        Currency == mu.Currency)
        return true;
      return false;
    }

    /***************************************************/
    private static uint ComputeContentHash(Entry<IfcId> currency_1)
    {
      Crc32 crc32 = new Crc32();
      crc32.Add(currency_1);
      return crc32.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc32 = new Crc32();
      // Hashes the referenced currency through the database instead of its raw id, then adds the
      // hash of this unit's add-on list.
      crc32.AddDeepHash(Database, Currency, addOns);
      var qAddOns = (addOns is not null && addOns.TryGetValue(IfcId, out var a)) ? a : null;
      crc32.Add(Database.DeepHashExpressSet(qAddOns, addOns, true));
      return crc32.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item is null || item is not IfcMonetaryUnit o)
        return false;
      // Compares the currency in each unit's own database, then the two add-on lists, each null
      // when its dictionary or entry is missing.
      if (!Database.DeepEquals(Currency, thisAddOns, o.Database, o.Currency, itemAddOns))
        return false;
      var qAddOns = (thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var a)) ? a : null;
      var qItemAddOns = (itemAddOns is not null && itemAddOns.TryGetValue(o.IfcId, out var b)) ? b : null;
      return Database.DeepEqualsExpressSet(qAddOns, thisAddOns, o.Database, qItemAddOns, itemAddOns, true);
    }
  }
}
