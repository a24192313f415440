/*
 * Defines the entity that holds a texture coordinate table as a list of lists of doubles, with no
 * references to other entities. Every path that builds an instance from outside input registers it
 * in the given database immediately. Spawn and SpawnDeepCopyTo first check for an entity with
 * equal content, using an unregistered probe that carries the CRC content hash. When such an
 * entity exists they reuse the one with the lowest id instead of adding a duplicate. Hashing,
 * equality and deep comparison look at TexCoordsList and at any add-ons keyed by this entity's id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
  public sealed class IfcTextureVertexList : IfcPresentationItem
  {
    /// <summary>
    /// The inner collections are the rows of the table. After a parse failure this is a null entry
    /// with an empty outer collection.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> TexCoordsList;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcTextureVertexList;
    }

    /// <summary>
    /// Registers itself once the private constructor has stored the table and its content hash.
    /// </summary>
    public IfcTextureVertexList(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> texCoordsList_1)
    : this(database, id, texCoordsList_1, ComputeContentHash(texCoordsList_1))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Does not register. A null database and IfcId.Null are enough for the content probes passed
    /// to ExistingIfcId.
    /// </summary>
    private IfcTextureVertexList(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> texCoordsList_1, uint contentHash) : base(database, id, contentHash)
    {
      this.TexCoordsList = texCoordsList_1;
    }

    public static IfcTextureVertexList Spawn(IfcDatabase db, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> texCoordsList_1)
    {
      var contentHash = ComputeContentHash(texCoordsList_1);
      // A non-null result lists ids of entities in db whose content matches the probe.
      var sameContent = db.ExistingIfcId(new IfcTextureVertexList(null, IfcId.Null, texCoordsList_1, contentHash));

      if (sameContent != null)
        return (IfcTextureVertexList)db.GetObject(new IfcId(sameContent.Select(x => x.Id).Min()));

      // Otherwise the new entity takes the maximum id plus one and is registered explicitly,
      // because this constructor does not register itself.
      var ifc = new IfcTextureVertexList(db, new IfcId(db.MaxIfcId() + 1), texCoordsList_1, contentHash);
      ifc.AddToDatabase();
      return ifc;
    }

    public static (bool, IfcBase) TryTextureVertexListFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string s;
      var success = true;
      // The table is the only positional field. If data is empty, "$" is parsed instead.
      s = 0 < data.Count ? data[0] : "$";
      Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> texCoordsList_1;

      if (!ImportIO.TryFromIfcString(s, out texCoordsList_1)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTextureVertexList " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> from " + s);
        // On failure the error names the entity id and the raw text. The field becomes a null
        // entry over an empty collection of collections.
        texCoordsList_1 = new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Null, ImportIO.EmptyDoubleCollectionCollection);
      }

      // Built and registered whether or not parsing succeeded. Only the flag shows the difference.
      return (success, new IfcTextureVertexList(database, id, texCoordsList_1));
    }

    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCTEXTUREVERTEXLIST("
      + ImportIO.ToIfcString(TexCoordsList)
      + ");";
    }

    /// <summary>
    /// Empty, because the table contains numbers only.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var ifcId = IfcId.IfcIdCopy(map);
      // The copy reuses the same TexCoordsList object, with the id translated through map. The
      // public constructor adds it to other.
      new IfcTextureVertexList(other, ifcId, TexCoordsList);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // A mapped entity is skipped, so each source entity is copied or matched at most once per
      // map.
      if (!map.ContainsKey(IfcId)) {

        var contentHash = ComputeContentHash(TexCoordsList);
        var sameContent = target.ExistingIfcId(new IfcTextureVertexList(null, IfcId.Null, TexCoordsList, contentHash));

        if (sameContent != null) {

          // Scans candidates from the lowest id. The first that deep-equals this one, add-ons
          // included, is mapped and the method returns.
          foreach (var other in sameContent.OrderBy(x => x.Id)) {
            var otherIfc = (IfcTextureVertexList)target.GetObject(other);

            if (DeepEquals(thisAddOns, otherIfc, targetAddOns, false)) {
              map.Add(IfcId, other);
              return;
            }
          }
        }

        // No candidate matched, so a fresh entity with the next id is added. The map entry is
        // written before add-ons are spawned.
        var ifc = new IfcTextureVertexList(target, new IfcId(target.MaxIfcId() + 1), TexCoordsList, contentHash);
        ifc.AddToDatabase();
        map.Add(IfcId, ifc.IfcId);

        List<IfcId> addOnIds;

        if (thisAddOns.TryGetValue(IfcId, out addOnIds) && addOnIds != null) {
          // Only add-ons found in this entity's database are spawned. Each receives the new id as
          // its hook.
          foreach (var addOn in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifc.IfcId);
        }
      }
    }

    /// <summary>
    /// Has no add-on behaviour of its own.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    /// <summary>
    /// SameData also uses this. Only TexCoordsList content is compared; ids and add-ons are
    /// ignored.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item is IfcTextureVertexList ifc)
        return TexCoordsList.ContentEquals(ifc.TexCoordsList);
      return false;
    }

    /// <summary>
    /// CRC-32 over the whole table, finished through Inverse. Spawn, SpawnDeepCopyTo and the public
    /// constructor all use this same value.
    /// </summary>
    static uint ComputeContentHash(Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> texCoordsList_1)
    {
      var hash = new Crc32();
      hash.Add(texCoordsList_1);
      return hash.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Adds the deep hash of the add-on set to the table hash. With no dictionary or entry, the set
    /// passed is null.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var hash = new Crc32();
      hash.Add(TexCoordsList);

      List<IfcId> addOnIds;
      var addOns2 = (addOns != null) && addOns.TryGetValue(IfcId, out addOnIds) ? addOnIds : null;
      hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns2, addOns, true));

      return hash.Inverse;
    }

    /// <summary>
    /// Returns false for null or another type, then compares tables. Finally it checks that both
    /// add-on sets deep-match across the two databases.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcTextureVertexList x))
        return false;

      if (!TexCoordsList.ContentEquals(x.TexCoordsList))
        return false;

      List<IfcId> addOnIds;
      var addOns1 = (thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out addOnIds) ? addOnIds : null;

      List<IfcId> addOnIds2;
      var addOns2 = (itemAddOns != null) && itemAddOns.TryGetValue(x.IfcId, out addOnIds2) ? addOnIds2 : null;

      return SharedDeepComparison.DeepEqualsExpressSet(Database, addOns1, thisAddOns, x.Database, addOns2, itemAddOns, true);
    }

  }

}
