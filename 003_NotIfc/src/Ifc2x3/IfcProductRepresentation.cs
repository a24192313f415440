/*
 * Models a product-representation record that holds two single references and a list of
 * references, and ties it to an IfcDatabase. Instances come from the public constructor, from
 * Spawn (which first looks for an equal record), from STEP text parsing, or from AddCopyTo into
 * another database. A content hash is computed once from the three fields and handed to the base
 * class. SameContent compares fields directly, while DeepHash and DeepEquals follow the references
 * and also fold in the add-ons stored under this id.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using static Obtevia.Messages;

namespace NotIfc.Ifc2x3
{
  public class IfcProductRepresentation : IfcBase
  {
    #region Properties

    public readonly Entry<IfcId> Name;
    public readonly Entry<IfcId> Description;
    public readonly Entry<ReadOnlyCollection<IfcId>> Representations;

    public override IfcClassId ClassId() => IfcClassId.IfcProductRepresentation;

    #endregion

    #region Constructor

    /// <summary>
    /// The public overload computes the content hash itself and, unlike the protected overload,
    /// ends with AddToDatabase, so every object built here is added to the given database.
    /// </summary>
    public IfcProductRepresentation(IfcDatabase database, IfcId id,
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<ReadOnlyCollection<IfcId>> representations_3
      ) : this(database, id,
                                          name_1, description_2,

                                          representations_3,
                                          ComputeContentHash(
                                          name_1, description_2,

                                          representations_3)
                                         )
    {
      AddToDatabase();
    }


    /// <summary>
    /// Only stores the fields and passes the given hash on. Because it skips AddToDatabase, Spawn
    /// can use it to build a throwaway probe with a null database.
    /// </summary>
    protected IfcProductRepresentation(IfcDatabase database, IfcId id,
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<ReadOnlyCollection<IfcId>> representations_3
       , uint contentHash
      ) : base(database, id, contentHash)
    {
      Name = name_1;
      Description = description_2;
      Representations = representations_3;
    }


    /// <summary>
    /// Reuses a record with equal content instead of adding a duplicate. If ExistingIfcId reports
    /// matches, the smallest id wins, so matches at 12 and 7 return the object at 7. Otherwise the
    /// new record takes the next id, so with MaxIfcId() at 40 it becomes 41.
    /// </summary>
    public static IfcProductRepresentation Spawn(IfcDatabase db,
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<ReadOnlyCollection<IfcId>> representations_3      
      )
    {
      var contentHash = ComputeContentHash(
        name_1, description_2,
                                           representations_3
                                          );
      var existing = db.ExistingIfcId(
        new IfcProductRepresentation(null, IfcId.Null, name_1, description_2,
                                     representations_3, contentHash));
      if (existing != null) return (IfcProductRepresentation)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      var s = new IfcProductRepresentation(db, new IfcId(db.MaxIfcId() + 1),
        name_1, description_2,
                                           representations_3,  contentHash);
      s.AddToDatabase();
      return s;
    }

    #endregion

    #region IFC

    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// Create instance from IFC STEP string. ID and data section are separated.
    /// </summary>
    /// <param name="database"></param>
    /// <param name="id"></param>
    /// <param name="c"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public static (bool success, IfcBase item) TryProductRepresentationFromIfcString(
      IfcDatabase database, IfcId id,
      QGuid c, List<string> data)
    {
      // An absent position reads as "$", so a two-item list still parses Representations from "$".
      // A failed field clears success, is reported through Handle and gets a Null entry, so an
      // object is built either way and success tells the caller whether every field was read.
      var success = true;
      string d;
      d = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> name_1))
      {
        success = false;
        Handle(Type.Error,
          "IfcProductRepresentation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
        name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      d = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> description_2))
      {
        success = false;
        Handle(Type.Error,
          "IfcProductRepresentation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
        description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      d = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(d, out Entry<ReadOnlyCollection<IfcId>> representations_3))
      {
        success = false;
        Handle(Type.Error,
          "IfcProductRepresentation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + d);
        representations_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }


      // This goes through the public constructor, so even a partly failed parse ends with
      // AddToDatabase under the given id.
      return (success, new IfcProductRepresentation(database, id,
        name_1, description_2,
        representations_3));
    }

    public override string ToString() =>
      ImportIO.ToIfcString(IfcId) + "= IFCPRODUCTREPRESENTATION(" +
      ImportIO.SelectToIfcString(Name, Database) + "," +
      ImportIO.SelectToIfcString(Description, Database) + "," +
      ImportIO.ToIfcString(Representations) +
      ");";

    #endregion

    #region Methods

    /// <summary>
    /// Yields only entries whose Data is Value and skips null ids. For example, with Name and
    /// Description unset and representations [5, null, 9], it yields 5 and 9.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (Name.Data == DataEntry.Value)
      {
        var p = Name.Value;
        if (!p.IsNull) yield return Name.Value;
      }
      if (Description.Data == DataEntry.Value)
      {
        var p = Description.Value;
        if (!p.IsNull) yield return Description.Value;
      }
      if (Representations.Data == DataEntry.Value)
      {
        if (Representations.Value != null)
        {
          foreach (var e in Representations.Value.Where(id => !id.IsNull))
             yield return e;
        }
      }
    }

    /// <summary>
    /// Maps this record's id and every reference through map. The copy is then built in the other
    /// database by the public constructor, which hashes the mapped fields and adds the copy there.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var newId = IfcId.IfcIdCopy(map);

      var name_1 = Name.IfcIdCopy(map);

      var description_2 = Description.IfcIdCopy(map);

      var representations_3 = Representations.IfcIdCopy(map);


      new IfcProductRepresentation(other, newId, name_1, description_2,
        representations_3);
    }

    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    /// <summary>
    /// The item must be an IfcProductRepresentation whose ClassId is still
    /// IfcProductRepresentation, so a subclass that reports its own class id never matches. The
    /// list is compared with ContentEquals. IfcId is not compared, so equal fields at different ids
    /// count as the same.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item is IfcProductRepresentation _x)
        if (IfcClassId.IfcProductRepresentation == _x.ClassId())
          if (Name == _x.Name)
            if (Description == _x.Description)
              if (Representations.ContentEquals(_x.Representations))
                return true;
      return false;
    }

    // ReSharper disable once InconsistentNaming
    // ReSharper disable once MergeConditionalExpression
    private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> representations_3)
    {
      // Feeds CRC32 with Name, Description and Representations in that order. Changing the order
      // changes the hash for the same data, so the hash would no longer agree with hashes already
      // passed to the base class.
      var c = new Crc32();

      ImportIO.Add(c, name_1);

      ImportIO.Add(c, description_2);

      ImportExtensions.Add(c, representations_3);
      return c.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// Compute hash that represents this EXPRESS data including its References.
    /// </summary>
    /// <param name="addOns"></param>
    /// <param name="callAsAddOn"></param>
    /// <returns></returns>
    public override uint DeepHash(
      Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var c = new Crc32();

      // IfcProductRepresentation
      ImportDeepComparison.AddDeepHash(c, Database, Name, addOns);

      ImportDeepComparison.AddDeepHash(c, Database, Description, addOns);

      ImportDeepComparison.AddDeepHash(c, Database, Representations, addOns);

      List<IfcId> l;
      // A null add-on dictionary, or one with no entry for this IfcId, passes null to
      // DeepHashExpressSet.
      if (addOns == null || !addOns.TryGetValue(IfcId, out l))
        l = null;
      c.Add(SharedDeepComparison.DeepHashExpressSet(Database, l, addOns, true));

      return c.Inverse;
    }

    public override bool DeepEquals(
      Dictionary<IfcId, List<IfcId>> thisAddOns,
      IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns,
      bool callAsAddOn)
    {
      // Returns false at the first difference it meets. It checks type and class id first, then
      // each reference compared deeply across the two databases, then the add-on sets looked up
      // under each object's own id.
      if (!(item is IfcProductRepresentation _x)) return false;
      if (IfcClassId.IfcProductRepresentation != _x.ClassId()) return false;

      // IfcProductRepresentation
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, _x.Database,
        _x.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, _x.Database,
        _x.Description, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Representations, thisAddOns, _x.Database,
        _x.Representations, itemAddOns))
        return false;

      List<IfcId> l;
      List<IfcId> l2;
      if (thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out l))
        l = null;
      if (itemAddOns == null || !itemAddOns.TryGetValue(_x.IfcId, out l2))
        l2 = null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, l, thisAddOns,
        _x.Database, l2, itemAddOns, true);
    }
    #endregion
  }
}
