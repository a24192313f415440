using NotIfc.Ifc2x3;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// Ifc2x3.ifc line 32721 : ENTITY
  /// </summary>
  public sealed class IfcTable : IfcBase, IIfcMetricValueSelect
  {
    // INSTANCE ATTRIBUTES

    // no inverse attributes

    // ordered attributes

    /// <summary>
    /// Ifc2x3.ifc line 32722 : ATTRIBUTE
    /// </summary>
    public readonly Entry<IfcId> Name;

    /// <summary>
    /// Ifc2x3.ifc line 32723 : ATTRIBUTE
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> Rows;                         // of IfcTableRow

    // METHODS

    /// <summary>
    /// Returns ClassId
    /// </summary>
    public override IfcClassId ClassId() => IfcClassId.IfcTable;

    /// <summary>
    /// Where clauses will not be checked. Adds this to database.
    /// See Spawn.
    /// </summary>
    public IfcTable(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<ReadOnlyCollection<IfcId>> rows)
  : this(database, id, name, rows, ComputeContentHash(name, rows))
    {
      // The public constructor adds itself to the database; the private one does not, so Spawn can
      // build a probe instance without registering it.
      AddToDatabase();
    }

    /// <summary>
    /// Uses precomputed contentHash
    /// </summary>
    private IfcTable(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<ReadOnlyCollection<IfcId>> rows, uint contentHash)
      : base(database, id, contentHash)
    {
    Name = name;
    Rows = rows;
    }


    /// <summary>
    /// If database already contains a line with same content, returns it, otherwise adds a new line to the database and returns that
    /// </summary>
    public static IfcTable Spawn(IfcDatabase db, Entry<IfcId> name, Entry<ReadOnlyCollection<IfcId>> rows)
    {
      uint h = ComputeContentHash(name, rows);

      // A detached probe with a null database and null id is built only so the database can search
      // for lines with the same content hash and content.
      var it = db.ExistingIfcId(new IfcTable(null, IfcId.Null, name, rows, h));

      // When several lines match, the smallest id is returned, so repeated Spawn calls with the
      // same content always give the same entity.
      if (it != null)
        return (IfcTable)db.GetObject(new IfcId(it.Select(x => x.Id).Min()));
      else
      {
        // New ids are one past the current maximum, so ids stay unique as long as nothing else
        // assigns ids concurrently.
        IfcTable n = new IfcTable(db, new IfcId(db.MaxIfcId() + 1), name, rows, h);
        // The private constructor does not register the entity, so it is added here explicitly.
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
    public static (bool, IfcBase) TryTableFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string a0;
      bool granted = true;

      // IfcId
      a0 = 0 < data.Count ? data[0] : "$";
      // A missing attribute is read as "$", the file format's null marker, so short data lists
      // parse as null rather than failing.
      if (!ImportIO.TryFromIfcString(a0, out Entry<IfcId> x))
      { granted = false; Messages.Handle(Messages.Type.Error, "IfcTable " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + a0); x = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

      // ReadOnlyCollection<IfcId>
      a0 = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(a0, out Entry<ReadOnlyCollection<IfcId>> y))
      { granted = false; Messages.Handle(Messages.Type.Error, "IfcTable " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + a0); y = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

      // result
      var result = new IfcTable(database, id, x, y);
      // The entity is built and added to the database even when granted is false, using null
      // defaults for the attributes that failed.
      return (granted, result);
    }


    /// <summary>
    /// </summary>
    public override string ToString() =>
    ImportIO.ToIfcString(IfcId) + "= IFCTABLE(" +
    ImportIO.SelectToIfcString(Name, Database) + "," +       //IfcId
    ImportIO.ToIfcString(Rows) +         //ReadOnlyCollection<IfcId>
    ");";


    /// <summary>
    /// All ifc lines that Name and Rows attributes point to. 
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Only an entry that holds a value can reference another line; a null or derived entry
      // contributes nothing.
      if (Name.Data == DataEntry.Value)
      {
        var id = Name.Value;
        if (!id.IsNull)
          yield return Name.Value;
      }

      // Null ids inside the list are skipped, so callers never receive IfcId.Null as a reference.
      if (Rows.Data == DataEntry.Value && Rows.Value != null)
      {
        foreach (var id in this.Rows.Value.Where(id => !id.IsNull))
          yield return id;
      }

    }


    /// <summary>
    /// Copies Data to other database, must be and empty Ifc-entity.
    /// map must describe the mapping of every referenced IfcId in this database to every referenced IfcId in other database
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Every id, including this entity's own, must be present in map; the copy keeps the mapped
      // ids rather than allocating new ones.
      var id = this.IfcId.IfcIdCopy(map);
      var name_0 = Name.IfcIdCopy(map);
      var rows_1 = Rows.IfcIdCopy(map);

      // The public constructor registers the copy in other, so the unused local is still needed
      // for its side effect.
      var p = new IfcTable(other, id, name_0, rows_1);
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
      // Name is compared by value while Rows is compared element by element, since the collections
      // are different instances.
      if (item != null && item is IfcTable x && Name == x.Name)
        return Rows.ContentEquals(x.Rows);

      return false;
    }

    /// <summary>
    /// Used by constructor
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_0, Entry<ReadOnlyCollection<IfcId>> rows_1)
    {
      // The order of the Add calls defines the content hash; changing it changes every stored hash
      // and breaks Spawn's lookup of existing lines.
      Crc32 hash = new Crc32();
      ImportIO.Add(hash, name_0);
      ImportExtensions.Add(hash, rows_1);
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
      
      ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Rows, addOns);

      // Entities registered as add-ons of this id are hashed as an unordered set, so their order
      // in the list does not change the result.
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
      if (item is not IfcTable x) return false;
      // Referenced entities are compared across the two databases by their content, not by their
      // ids, so equal tables with different numbering still match.
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Rows, thisAddOns, x.Database, x.Rows, itemAddOns)) return false;
      var thisAdds = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var _addsThis)) ? _addsThis : null;
      var otherAdds = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var _addsOther)) ? _addsOther : null;
      // Add-on lists missing from either dictionary are passed as null and compared as part of the
      // same check.
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAdds, thisAddOns, x.Database, otherAdds, itemAddOns, true)) return false;
      return true;
    }
}
}
