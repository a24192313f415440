using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 1591

namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// A vertex whose position is given by a single referenced geometry entry.
  /// </summary>
  public sealed class IfcVertexPoint : IfcVertex, IIfcPointOrVertexPoint
  {
    public readonly Entry<IfcId> VertexGeometry;

    #region IfcPointOrVertexPoint
    #region IfcVertex

    #region IfcBase

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcVertexPoint;
    }
    #endregion IfcBase

    #endregion IfcVertex

    #endregion IfcPointOrVertexPoint

    /// <summary>
    /// Initializes a new instance of <see cref="IfcVertexPoint"/>.
    /// Casting as <see cref="IfcVertexPoint"/>, is currently the only way to
    /// access the attributes, as member methods are not yet available.
    /// </summary>
    ///
    /// <param name="database">
    /// The database to associate the new data with. 
    /// </param>
    /// <param name="id">
    /// The IfcId of the instance, for access through operator [IfcId].
    /// </param>
    public IfcVertexPoint(IfcDatabase database, IfcId id, Entry<IfcId> vertexGeometry_1) :
      this(database, id, vertexGeometry_1, ComputeContentHash(vertexGeometry_1))
    { AddToDatabase(); }
    private IfcVertexPoint(IfcDatabase database, IfcId id, Entry<IfcId> vertexGeometry_1, uint contentHash) :
      base(database, id, contentHash)
    {
      // Must match the entry used to compute the content hash passed in.
      VertexGeometry = vertexGeometry_1;
    }
    /// <summary>
    /// Returns an existing <see cref="IfcVertexPoint"/> with 
    /// the same content that given in the constructor. If no such object was found, create
    /// a new object.
    /// </summary>
    /// <param name="db">The database to check for existing objets, and to store a new object</param>
    public static IfcVertexPoint Spawn(IfcDatabase db, Entry<IfcId> vertexGeometry_1)
    {
      uint contentHash = ComputeContentHash(vertexGeometry_1);

      // The probe is built with no database and a null Id through the private constructor and is
      // never stored; it exists only to search by content.
      IEnumerable<IfcId> eqs = db.ExistingIfcId(new IfcVertexPoint(null, IfcId.Null, vertexGeometry_1, contentHash));
      if (eqs != null)
        return (IfcVertexPoint)db.GetObject(new IfcId(eqs.Select(x => x.Id).Min())); // return the first existing with minimum Id
      // Not found, create a new and store it in the database

      var result = new IfcVertexPoint(db, new IfcId((db.MaxIfcId() + 1)), vertexGeometry_1, contentHash);
      result.AddToDatabase();
      return result;
    }

    /// <summary>
    /// Parses a string in IFC format to an attempt at an <see cref="IfcVertexPoint"/> object.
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
    public static (bool, IfcBase) TryVertexPointFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string s;  // Temporary variable to hold next string to parse
      bool ok = true;
      // A missing first argument parses as "$", the unset marker.
      s = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> vertexGeometry_1))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcVertexPoint " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        // A failed parse leaves the geometry unset with a null Id; the object is still added, and
        // the false flag is the only sign it is incomplete.
        vertexGeometry_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      return (ok, new IfcVertexPoint(database, id, vertexGeometry_1));
    }

    public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCVERTEXPOINT(" +
       ImportIO.ToIfcString(VertexGeometry) +
      ");";

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Nothing is yielded when the entry is unset or holds a null Id.
      if (VertexGeometry.Data == DataEntry.Value && !VertexGeometry.Value.IsNull)
        yield return VertexGeometry.Value;
    }

    /// <summary>
    /// Adds a copy of this instance of <see cref="IfcVertexPoint"/> with substituted references, to a provided database.
    /// </summary>
    /// <param name="map">A map from other database <see cref="IfcId"/> -> this database <see cref="IfcId"/></param>
    /// <param name="other">The database to copy this instance to</param>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // The map must already cover the referenced geometry, since its Id is remapped here along
      // with this one.
      IfcId newId = IfcId.IfcIdCopy(map);
      var vertexGeometry_1 = VertexGeometry.IfcIdCopy(map);

      // Constructing the copy stores it in the other database.
      var result = new IfcVertexPoint(other, newId, vertexGeometry_1);
    }
    /// <summary>
    /// Checks if this instance of <see cref="IfcVertexPoint"/> shares the data with another instance
    /// </summary>
    /// <param name="item">The instance to compare with</param>
    /// <returns>If the data is shared</returns>
    public override bool SameData(IIfcBase item) => SameContent(item);

    /// <summary>
    /// Checks if this instance of <see cref="IfcVertexPoint"/> has the same content as another object
    /// </summary>
    /// <param name="item">The instance to compare with</param>
    /// <returns><see langword="true"/> if <paramref name="item"/> is a <see cref="IfcVertexPoint"/> with same content, otherwise <see langword="false"/></returns>
    public override bool SameContent(IIfcBase item)
    {
      if (item is IfcVertexPoint obj)
        return VertexGeometry == obj.VertexGeometry
        ;
      return false;
    }

    private static uint ComputeContentHash(Entry<IfcId> vertexGeometry_1)
    {
      Crc32 result = new Crc32();
      ImportIO.Add(result, vertexGeometry_1);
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
      // The referenced geometry is hashed by its content through the database, not by its Id.
      ImportDeepComparison.AddDeepHash(result, (IfcDataStorage)Database, VertexGeometry, addOns);

      var myAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> thisList) ? thisList : null;
      // Add-ons under this point's Id are mixed in; null is passed when the dictionary or its
      // entry is absent.
      result.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));

      return result.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item is null) return false;
      if (item is not IfcVertexPoint obj) return false;

      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, VertexGeometry, thisAddOns, (IfcDataStorage)obj.Database, obj.VertexGeometry, itemAddOns)) return false;

      var thisMyAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnsList) ? thisAddOnsList : null;
      // The other object's add-ons are looked up by its own Id in its own dictionary.
      var itemMyAddOns = itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out List<IfcId> itemAddOnsList) ? itemAddOnsList : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisMyAddOns, thisAddOns, obj.Database, itemMyAddOns, itemAddOns, true);
    }

    #endregion
  }
}
