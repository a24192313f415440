using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 1591

namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// A loop made of a single vertex, stored as one reference.
  /// </summary>
  public sealed class IfcVertexLoop : IfcLoop
  {
    public readonly Entry<IfcId> LoopVertex;

    #region IfcLoop

    #region IfcBase

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcVertexLoop;
    }
    #endregion IfcBase

    #endregion IfcLoop

    /// <summary>
    /// Initializes a new instance of <see cref="IfcVertexLoop"/>.
    /// Casting as <see cref="IfcVertexLoop"/>, is currently the only way to
    /// access the attributes, as member methods are not yet available.
    /// </summary>
    ///
    /// <param name="database">
    /// The database to associate the new data with. 
    /// </param>
    /// <param name="id">
    /// The IfcId of the instance, for access through operator [IfcId].
    /// </param>
    public IfcVertexLoop(IfcDatabase database, IfcId id, Entry<IfcId> loopVertex_1) :
      this(database, id, loopVertex_1, ComputeContentHash(loopVertex_1))
    { AddToDatabase(); }
    private IfcVertexLoop(IfcDatabase database, IfcId id, Entry<IfcId> loopVertex_1, uint contentHash) :
      base(database, id, contentHash)
    {
      // Must stay consistent with ComputeContentHash, since the hash passed in was computed from
      // this same entry.
      LoopVertex = loopVertex_1;
    }
    /// <summary>
    /// Returns an existing <see cref="IfcVertexLoop"/> with 
    /// the same content that given in the constructor. If no such object was found, create
    /// a new object.
    /// </summary>
    /// <param name="db">The database to check for existing objets, and to store a new object</param>
    public static IfcVertexLoop Spawn(IfcDatabase db, Entry<IfcId> loopVertex_1)
    {
      uint contentHash = ComputeContentHash(loopVertex_1);

      // The probe has no database and a null Id and goes through the private constructor, so it is
      // never added; it only supplies content and hash for the search.
      IEnumerable<IfcId> eqs = db.ExistingIfcId(new IfcVertexLoop(null, IfcId.Null, loopVertex_1, contentHash));
      if (eqs != null)
        return (IfcVertexLoop)db.GetObject(new IfcId(eqs.Select(x => x.Id).Min())); // return the first existing with minimum Id
      // Not found, create a new and store it in the database

      var result = new IfcVertexLoop(db, new IfcId((db.MaxIfcId() + 1)), loopVertex_1, contentHash);
      result.AddToDatabase();
      return result;
    }

    /// <summary>
    /// Parses a string in IFC format to an attempt at an <see cref="IfcVertexLoop"/> object.
    /// </summary>
    /// <remarks>
    /// A bool is returned, indicating if the parsing was ok. If false, the returned object may be 
    /// incomplete (some data default initialized). 
    /// This data should be cleaned from the database, 
    /// before new data is possibly added with the same <see cref="IfcId"/>.
    /// </remarks>

    /// <param name="database">
    /// The database to associate the new data with. 
    /// </param>
    /// <param name="data">
    /// Contains data in IFC string format.
    /// </param>
    /// <param name="c">The QGuid</param>

    /// <returns>A bool, and a possibly expanded <paramref name="database"/> with the parsed from <paramref name="data"/> object.</returns>
    public static (bool, IfcBase) TryVertexLoopFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string s;  // Temporary variable to hold next string to parse
      bool ok = true;
      // An absent first argument is treated as "$", the unset marker.
      s = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> loopVertex_1))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcVertexLoop " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        // On parse failure the vertex becomes unset with a null Id, and the object is still
        // created and added by the public constructor.
        loopVertex_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      return (ok, new IfcVertexLoop(database, id, loopVertex_1));
    }

    public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCVERTEXLOOP(" +
       ImportIO.ToIfcString(LoopVertex) +
      ");";

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Unset entries and null Ids produce no references.
      if (LoopVertex.Data == DataEntry.Value && !LoopVertex.Value.IsNull)
        yield return LoopVertex.Value;
    }

    /// <summary>
    /// Adds a copy of this instance of <see cref="IfcVertexLoop"/> with substituted references, to a provided database.
    /// </summary>
    /// <param name="map">A map from other database <see cref="IfcId"/> -> this database <see cref="IfcId"/></param>
    /// <param name="other">The database to copy this instance to</param>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // References are remapped through the same map as the Id, so referenced objects must be
      // mapped first.
      IfcId newId = IfcId.IfcIdCopy(map);
      var loopVertex_1 = LoopVertex.IfcIdCopy(map);

      // The constructor stores the copy in the other database.
      var result = new IfcVertexLoop(other, newId, loopVertex_1);
    }
    /// <summary>
    /// Checks if this instance of <see cref="IfcVertexLoop"/> shares the data with another instance
    /// </summary>
    /// <param name="item">The instance to compare with</param>
    /// <returns>If the data is shared</returns>
    public override bool SameData(IIfcBase item) => SameContent(item);

    /// <summary>
    /// Checks if this instance of <see cref="IfcVertexLoop"/> has the same content as another object
    /// </summary>
    /// <param name="item">The instance to compare with</param>
    /// <returns><see langword="true"/> if <paramref name="item"/> is a <see cref="IfcVertexLoop"/> with same content, otherwise <see langword="false"/></returns>
    public override bool SameContent(IIfcBase item)
    {
      if (item is IfcVertexLoop obj)
        return LoopVertex == obj.LoopVertex
        ;
      return false;
    }

    private static uint ComputeContentHash(Entry<IfcId> loopVertex_1)
    {
      Crc32 result = new Crc32();
      ImportIO.Add(result, loopVertex_1);
      return result.Inverse;
    }
    #region Deep Compare

    /// <summary>
    /// Checks if there exist any <see cref="IfcRepresentationItem"/> that references this instance as an AddOn
    /// </summary>
    /// <returns>An empty <see cref="IEnumerable{IfcId}"/> - so it is never true</returns>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 result = new Crc32();
      // The referenced vertex is followed through the database, so the hash reflects its content
      // rather than its Id.
      ImportDeepComparison.AddDeepHash(result, (IfcDataStorage)Database, LoopVertex, addOns);

      var myAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> thisList) ? thisList : null;
      // Add-ons under this object's Id are included; null is passed when there are none.
      result.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));

      return result.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item is null) return false;
      if (item is not IfcVertexLoop obj) return false;

      // The vertex is compared first; a mismatch returns before add-ons are looked up.
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, LoopVertex, thisAddOns, (IfcDataStorage)obj.Database, obj.LoopVertex, itemAddOns)) return false;

      var thisMyAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnsList) ? thisAddOnsList : null;
      // Each side's add-ons are looked up by its own Id, as the two objects may come from
      // different databases.
      var itemMyAddOns = itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out List<IfcId> itemAddOnsList) ? itemAddOnsList : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisMyAddOns, thisAddOns, obj.Database, itemMyAddOns, itemAddOns, true);
    }

    #endregion
  }
}
