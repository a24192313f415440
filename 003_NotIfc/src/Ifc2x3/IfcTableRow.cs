using NotIfc.Ifc2x3;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// Ifc2x3.ifc line 32732 : ENTITY
  /// </summary>
  public sealed class IfcTableRow : IfcBase
  {
    // INSTANCE ATTRIBUTES

    // no inverse attributes

    // ordered attributes

    /// <summary>
    /// Ifc2x3.ifc line 32733 : ATTRIBUTE
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> RowCells;                     // of SELECT(IfcId)

    /// <summary>
    /// Ifc2x3.ifc line 32734 : ATTRIBUTE
    /// </summary>
    public readonly Entry<bool> IsHeading;

    // METHODS

    /// <summary>
    /// Returns ClassId
    /// </summary>
    public override IfcClassId ClassId() => IfcClassId.IfcTableRow;

    /// <summary>
    /// Where clauses will not be checked. Adds this to database.
    /// See Spawn.
    /// </summary>
    public IfcTableRow(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> rowCells, Entry<bool> isHeading)
  : this(database, id, rowCells, isHeading, ComputeContentHash(rowCells, isHeading))
    {
      // Constructing through this overload always registers the row; use Spawn to reuse an
      // existing identical row instead.
      AddToDatabase();
    }

    /// <summary>
    /// Uses precomputed contentHash
    /// </summary>
    private IfcTableRow(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> rowCells, Entry<bool> isHeading, uint contentHash)
      : base(database, id, contentHash)
    {
    RowCells = rowCells;
    IsHeading = isHeading;
    }


    /// <summary>
    /// If database already contains a line with same content, returns it, otherwise adds a new line to the database and returns that
    /// </summary>
    public static IfcTableRow Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> rowCells, Entry<bool> isHeading)
    {
      uint h = ComputeContentHash(rowCells, isHeading);

      // The probe has no database and a null id; it exists only to let the database find lines
      // with equal content hash and content.
      var it = db.ExistingIfcId(new IfcTableRow(null, IfcId.Null, rowCells, isHeading, h));

      // The lowest matching id is chosen, so identical content always resolves to the same
      // existing row.
      if (it != null)
        return (IfcTableRow)db.GetObject(new IfcId(it.Select(x => x.Id).Min()));
      else
      {
        // The new id is one above the current maximum, which keeps ids unique only while lines are
        // added one at a time.
        IfcTableRow n = new IfcTableRow(db, new IfcId(db.MaxIfcId() + 1), rowCells, isHeading, h);
        n.AddToDatabase();
        return n;
      }
    }


    /// <summary>
    /// Not in database. data.Count should be equal to number of attributes. 
    /// Trys create a new ifc line of this type with data from ifcString. 
    /// granted == false if any attribute could not be parsed. If attribute data for the type is missing, will log a message and use defaultValue instead.
    /// </summary>
    /// <param name="database"> is used to look up references </param>
    /// <returns> (granted, result) </returns>
    public static (bool, IfcBase) TryTableRowFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string a0;

      // Collection<SELECT (IfcId)>
      bool granted0 = true;
      {
        a0 = 0 < data.Count ? data[0] : "$";
        // Row cells are a select type, so they are parsed with the database available to resolve
        // the selected values.
        if (!ImportIO.TrySelectFromIfcString(a0, database, out Entry<ReadOnlyCollection<IfcId>> x))
        { granted0 = false; Messages.Handle(Messages.Type.Error, "IfcTableRow " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + a0); x = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

        //bool
        bool granted1 = true;
        {
          // A missing second attribute becomes "$", the null marker, so an IsHeading entry without
          // a value is used instead of an exception.
          a0 = 1 < data.Count ? data[1] : "$";
          if (!ImportIO.TryFromIfcString(a0, out Entry<bool> y))
          { granted1 = false; Messages.Handle(Messages.Type.Error, "IfcTableRow " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + a0); y = new Entry<bool>(DataEntry.Null, false); }

          // result
          var result = new IfcTableRow(database, id, x, y);
          var granted = granted0 && granted1;
          return (granted, result);
        }
      }
    }


    /// <summary>
    /// </summary>
    public override string ToString() =>
    ImportIO.ToIfcString(IfcId) + "= IFCTABLEROW(" +
    ImportIO.SelectToIfcString(RowCells, Database) + "," +       //Collection<SELECT (IfcId)>
    ImportIO.ToIfcString(IsHeading) +         //bool
    ");";


    /// <summary>
    /// All ifc lines that RowCells attributes points to. 
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Only ids from a list that actually holds values are yielded, and null ids in it are
      // dropped.
      if (RowCells.Data == DataEntry.Value && RowCells.Value != null)
      {
        foreach (var id in this.RowCells.Value.Where(id => !id.IsNull))
          yield return id;
      }

    }


    /// <summary>
    /// Copies Data to other database, must be and empty Ifc-entity.
    /// map must describe the mapping of every referenced IfcId in this database to every referenced IfcId in other database
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Both this row's id and every cell id are translated through map, which must contain all of
      // them.
      var id = this.IfcId.IfcIdCopy(map);
      var rowCells_0 = RowCells.IfcIdCopy(map);
      // IsHeading holds no ids, so it is copied unchanged.
      var isHeading_1 = IsHeading;

      // The constructor adds the copy to other; the local variable is otherwise unused.
      var p = new IfcTableRow(other, id, rowCells_0, isHeading_1);
    }


    /// <summary>
    /// All data attributes.
    /// </summary>
    public override bool SameData(IIfcBase item) => SameContent(item);

    /// <summary>
    /// All ifc attributes except ifcId.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      // RowCells order matters here because ContentEquals compares the list element by element.
      if (item != null && item is IfcTableRow x && RowCells.ContentEquals(x.RowCells))
        return IsHeading == x.IsHeading;

      return false;
    }

    /// <summary>
    /// Used by constructor
    /// </summary>
    private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> rowCells_0, Entry<bool> isHeading_1)
    {
      // Cells are hashed before IsHeading; this order must match what stored hashes were computed
      // with.
      Crc32 hash = new Crc32();
      ImportExtensions.Add(hash, rowCells_0);
      ImportIO.Add(hash, isHeading_1);
      return hash.Inverse;
    }


    /// <summary>
    /// Returns IfcIds of other entities that add data to this.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();


    /// <summary>
    /// A deep hash is a hash value that includes the hash values of every entity referenced by an IfcId in this.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
    {
      Crc32 hash = new Crc32();
      
      // Cells are hashed deeply through the entities they reference, while IsHeading is hashed as
      // a plain value.
      ImportDeepComparison.AddDeepHash(hash, Database, RowCells, addOns);
      ImportIO.Add(hash, IsHeading);

      var thisAdds = (addOns != null && addOns.TryGetValue(this.IfcId, out var _addsThis)) ? _addsThis : null;
      hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAdds, addOns, true));
      return hash.Inverse;
    }
    /// <summary>
    /// A deep equals tests id this and item contains same data. If not callAsAddOn, deep equals is tested on every property and 
    /// recursively on all entities with a property pointing to this, or this pointing to them. 
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item is not IfcTableRow x) return false;
      if (!ImportDeepComparison.DeepEquals(Database, RowCells, thisAddOns, x.Database, x.RowCells, itemAddOns)) return false;
      // IsHeading has no references, so plain equality is enough.
      if (IsHeading != x.IsHeading) return false;
      var thisAdds = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var _addsThis)) ? _addsThis : null;
      var otherAdds = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var _addsOther)) ? _addsOther : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAdds, thisAddOns, x.Database, otherAdds, itemAddOns, true)) return false;
      return true;
    }

    // INVERSE ATTRIBUTES

    /// <summary>
    /// Gives all tables whose Rows attribute refers to this entity
    /// </summary>
    public IEnumerable<IfcTable> OfTable
    {
      get
      {
        // Every table in the database is scanned on each access, so cost grows with the number of
        // tables.
        return Database.GetAllEntitiesOfType(IfcClassId.IfcTable).Select(x => (IfcTable)x).Where(x => x.Rows.Data == DataEntry.Value && x.Rows.Value != null && x.Rows.Value.Contains(IfcId));
      }
    }
}
}
