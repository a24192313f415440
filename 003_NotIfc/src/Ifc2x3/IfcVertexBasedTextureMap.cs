using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

#pragma warning disable 1591

namespace NotIfc.Ifc2x3
{
  /// <summary>
  ///   A texture map based on vertices, referencing a list of texture vertices and a list of texture points.
  /// </summary>
  public sealed class IfcVertexBasedTextureMap : IfcBase
  {
    /// <summary>
    /// The references to the texture vertices.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> TextureVertices;
    /// <summary>
    /// The references to the texture points.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> TexturePoints;

    #region IfcBase

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcVertexBasedTextureMap;
    }
    #endregion IfcBase

    /// <summary>
    /// Initializes a new instance of <see cref="IfcVertexBasedTextureMap"/>.
    /// Casting as <see cref="IfcVertexBasedTextureMap"/>, is currently the only way to
    /// access the attributes, as member methods are not yet available.
    /// </summary>
    ///
    /// <param name="database">
    /// The database to associate the new data with. 
    /// </param>
    /// <param name="id">
    /// The IfcId of the instance, for access through operator [IfcId].
    /// </param>
    /// <param name="textureVertices_1">
    /// The references to the texture vertices.
    /// </param>
    /// <param name="texturePoints_2">
    /// The references to the texture points.
    /// </param>
    public IfcVertexBasedTextureMap(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> textureVertices_1, Entry<ReadOnlyCollection<IfcId>> texturePoints_2) :
      this(database, id, textureVertices_1, texturePoints_2, ComputeContentHash(textureVertices_1, texturePoints_2))
    { AddToDatabase(); }
    private IfcVertexBasedTextureMap(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> textureVertices_1, Entry<ReadOnlyCollection<IfcId>> texturePoints_2, uint contentHash) :
      base(database, id, contentHash)
    {
      // The hash was already computed from these same two entries by the caller, so changing what
      // is stored here without changing ComputeContentHash makes lookups by content miss.
      TextureVertices = textureVertices_1;
      TexturePoints = texturePoints_2;
    }
    /// <summary>
    /// Returns an existing <see cref="IfcVertexBasedTextureMap"/> with 
    /// the same content that given in the constructor. If no such object was found, create
    /// a new object.
    /// </summary>
    /// <param name="db">The database to check for existing objets, and to store a new object</param>
    /// 
    /// <param name="textureVertices_1">
    /// The references to the texture vertices.
    /// </param>
    /// <param name="texturePoints_2">
    /// The references to the texture points.
    /// </param>
    public static IfcVertexBasedTextureMap Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> textureVertices_1, Entry<ReadOnlyCollection<IfcId>> texturePoints_2)
    {
      uint contentHash = ComputeContentHash(textureVertices_1, texturePoints_2);

      // The probe is built with a null database and IfcId.Null through the private constructor,
      // which skips AddToDatabase, so it only carries content and its hash for the lookup and is
      // never stored.
      IEnumerable<IfcId> eqs = db.ExistingIfcId(new IfcVertexBasedTextureMap(null, IfcId.Null, textureVertices_1, texturePoints_2, contentHash));
      if (eqs != null)
        return (IfcVertexBasedTextureMap)db.GetObject(new IfcId(eqs.Select(x => x.Id).Min())); // return the first existing with minimum Id
      // Not found, create a new and store it in the database

      var result = new IfcVertexBasedTextureMap(db, new IfcId((db.MaxIfcId() + 1)), textureVertices_1, texturePoints_2, contentHash);
      result.AddToDatabase();
      return result;
    }

    /// <summary>
    /// Parses a string in IFC format to an attempt at an <see cref="IfcVertexBasedTextureMap"/> object.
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
    /// <param name="c">The QGuid</param>

    /// <returns>A bool, and a possibly expanded <paramref name="database"/> with the parsed from <paramref name="data"/> object.</returns>
    public static (bool, IfcBase) TryVertexBasedTextureMapFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string s;  // Temporary variable to hold next string to parse
      bool ok = true;
      // A missing position is read as "$", the unset marker, so a short argument list is parsed as
      // unset attributes rather than throwing.
      s = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> textureVertices_1))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcVertexBasedTextureMap " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        // On failure the attribute falls back to unset with an empty collection, so the object is
        // still built and stored and the caller must use the returned flag to discard it.
        textureVertices_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      s = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> texturePoints_2))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcVertexBasedTextureMap " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        texturePoints_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      // The public constructor adds the object to the database even when ok is false.
      return (ok, new IfcVertexBasedTextureMap(database, id, textureVertices_1, texturePoints_2));
    }

    /// <summary>
    /// Returns a string in IFC format that represents this <see cref="IfcVertexBasedTextureMap"/> object.
    /// </summary>
    /// <returns>A <see cref="string"/> that represents this <see cref="IfcVertexBasedTextureMap"/> object</returns>
    public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCVERTEXBASEDTEXTUREMAP(" +
       ImportIO.ToIfcString(TextureVertices) + "," +
       ImportIO.ToIfcString(TexturePoints) +
      ");";

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Only entries holding a value are walked, and null Ids inside the lists are skipped, so an
      // unset or empty list yields nothing.
      if (TextureVertices.Data == DataEntry.Value && TextureVertices.Value != null)
        foreach (IfcId id in TextureVertices.Value.Where(id => !id.IsNull))
          yield return id;

      if (TexturePoints.Data == DataEntry.Value && TexturePoints.Value != null)
        foreach (IfcId id in TexturePoints.Value.Where(id => !id.IsNull))
          yield return id;
    }

    /// <summary>
    /// Adds a copy of this instance of <see cref="IfcVertexBasedTextureMap"/> with substituted references, to a provided database.
    /// </summary>
    /// <param name="map">A map from other database <see cref="IfcId"/> -> this database <see cref="IfcId"/></param>
    /// <param name="other">The database to copy this instance to</param>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // The new Id and every reference go through the same map, so the map must already hold
      // entries for all referenced Ids before this copy is made.
      IfcId newId = IfcId.IfcIdCopy(map);
      var textureVertices_1 = TextureVertices.IfcIdCopy(map);
      var texturePoints_2 = TexturePoints.IfcIdCopy(map);

      // Construction alone stores the copy in the other database; the local is not needed
      // afterwards.
      var result = new IfcVertexBasedTextureMap(other, newId, textureVertices_1, texturePoints_2);
    }

    /// <summary>
    /// Checks if this instance of <see cref="IfcVertexBasedTextureMap"/> shares the data with another instance
    /// </summary>
    /// <param name="item">The instance to compare with</param>
    /// <returns>If the data is shared</returns>
    public override bool SameData(IIfcBase item) => SameContent(item);

    /// <summary>
    /// Checks if this instance of <see cref="IfcVertexBasedTextureMap"/> has the same content as another object
    /// </summary>
    /// <param name="item">The instance to compare with</param>
    /// <returns><see langword="true"/> if <paramref name="item"/> is a <see cref="IfcVertexBasedTextureMap"/> with same content, otherwise <see langword="false"/></returns>
    public override bool SameContent(IIfcBase item)
    {
      // Only another texture map can match; the vertex list is compared before the point list.
      if (item is IfcVertexBasedTextureMap obj)
        return TextureVertices.ContentEquals(obj.TextureVertices)
               && TexturePoints.ContentEquals(obj.TexturePoints)
        ;
      return false;
    }

    private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> textureVertices_1, Entry<ReadOnlyCollection<IfcId>> texturePoints_2)
    {
      Crc32 result = new Crc32();
      ImportExtensions.Add(result, textureVertices_1);
      ImportExtensions.Add(result, texturePoints_2);
      // The same two entries in the same order feed the hash as feed SameContent, so objects that
      // compare equal also hash equal.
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
      // Referenced objects are hashed through the database, so two maps with different Ids but
      // equivalent targets hash alike.
      ImportDeepComparison.AddDeepHash(result, (IfcDataStorage)Database, TextureVertices, addOns);
      ImportDeepComparison.AddDeepHash(result, (IfcDataStorage)Database, TexturePoints, addOns);

      var myAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> thisList) ? thisList : null;
      // Add-ons registered under this object's Id are folded into the hash; with no dictionary or
      // no entry, null is passed.
      result.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));

      return result.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item is null) return false;
      // A null item fails the type pattern too, but the separate check keeps the early exit
      // explicit.
      if (item is not IfcVertexBasedTextureMap obj) return false;

      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, TextureVertices, thisAddOns, (IfcDataStorage)obj.Database, obj.TextureVertices, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, TexturePoints, thisAddOns, (IfcDataStorage)obj.Database, obj.TexturePoints, itemAddOns)) return false;

      var thisMyAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnsList) ? thisAddOnsList : null;
      var itemMyAddOns = itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out List<IfcId> itemAddOnsList) ? itemAddOnsList : null;
      // Add-on lists are looked up by each object's own Id in its own dictionary, since the two
      // objects may live in different databases with different Ids.
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisMyAddOns, thisAddOns, obj.Database, itemMyAddOns, itemAddOns, true);
    }

    #endregion
  }
}
