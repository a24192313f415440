using System;
using System.Collections.Generic;
using System.Linq;
using static Obtevia.Messages;
using BinaryReader = System.IO.BinaryReader;
using Obtevia;
using Crc32 = Obtevia.Crc32;
using static NotIfc.ImportIO;

// IfcSurfaceStyleWithTextures
namespace NotIfc.Ifc4
{
  public sealed class IfcSurfaceStyleWithTextures : IfcPresentationItem, IIfcSurfaceStyleElementSelect
  {
    public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> Textures;

    public override IfcClassId ClassId() => IfcClassId.IfcSurfaceStyleWithTextures;


    public IfcSurfaceStyleWithTextures(IfcDatabase database, IfcId id, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> textures_1)
      : this(database, id, textures_1, ComputeContentHash(textures_1))
    {
      AddToDatabase();
    }


    private IfcSurfaceStyleWithTextures(IfcDatabase database, IfcId id, 
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> textures_1, 
      uint contentHash)
      : base(database, id, contentHash)
    {
      this.Textures = textures_1;
    }


    /// <summary>
    /// Return an existing instance that has the same content, or create a new one and add to the database.
    /// </summary>
    public static IfcSurfaceStyleWithTextures Spawn(
      IfcDatabase db,
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> textures_1)
    {
      uint                            contentHash = ComputeContentHash(textures_1);
      IEnumerable<IfcId> existingIfcIds    = db.ExistingIfcId(
        new IfcSurfaceStyleWithTextures(null, IfcId.Null, 
          textures_1,
          contentHash) );
      if (existingIfcIds!=null)
      {
        IfcId id = new IfcId( existingIfcIds.Select(x => x.Id).Min() );
        return (IfcSurfaceStyleWithTextures) db.GetObject(id);
      }
      IfcSurfaceStyleWithTextures r = new IfcSurfaceStyleWithTextures(db, new IfcId(db.MaxIfcId()+1),
        textures_1,
        contentHash);
      r.AddToDatabase();
      return r;
    }


    /// <summary>
    /// Parse an entity from an IFC data stream.
    /// </summary>
    /// <param name="database"> The database that the entity should belong to. </param>
    /// <param name="id"> Id of the entity. </param>
    /// <param name="globalId"> GlobalId of the entity. </param>
    /// <param name="data"> Attribute data, each as an unparsed string. </param>
    public static (bool, IfcBase) TrySurfaceStyleWithTexturesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
    {
      bool ok = true;
      int index = 0;

      string attrIndex = index < data.Count ? data[index] : "$"; index++;
      if (!ImportIO.TryFromIfcString(attrIndex, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> textures_1))
      {
        ok=false;
        Handle(
          Messages.Type.Warning,
          $"IfcSurfaceStyleWithTextures {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {attrIndex}" );
        textures_1=new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null,(System.Collections.ObjectModel.ReadOnlyCollection<IfcId>) ImportIO.EmptyIfcIdCollection);
      }
      return (ok, new IfcSurfaceStyleWithTextures(database, id,
        textures_1));
    }


    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCSURFACESTYLEWITHTEXTURES(" +
               ImportIO.ToIfcString(Textures) + ");";
    }


    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (Textures.Data == DataEntry.Value && Textures.Value != null)
      {
        // Exclude null members
        foreach (var id in Textures.Value.Where(id => !id.IsNull))
          yield return id;
      }
    }


    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> textures_1 = Textures.IfcIdCopy(map);
      new IfcSurfaceStyleWithTextures(other, id, 
        textures_1);
#if DEBUG
      map.Add(IfcId,id);
#endif
    }


    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target,Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(IfcId))
      {
        Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> textures_1 = Textures.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        uint                  h                             = ComputeContentHash(textures_1);
        IEnumerable<IfcId>    existing                      = target.ExistingIfcId(new IfcSurfaceStyleWithTextures(null, IfcId.Null,
          textures_1, h));
        if (existing!=null)
        {
          foreach (IfcId idx in existing.OrderBy(x => x.Id))
          {
            IfcSurfaceStyleWithTextures obj = (IfcSurfaceStyleWithTextures) target.GetObject(idx);
            if (DeepEquals(thisAddOns, obj, targetAddOns, false) )
            {
              map.Add(IfcId, idx);
#if DEBUG
              Handle(
                Messages.Type.Error,
                "NotIfc.Ifc4.IfcSurfaceStyleWithTextures " + this.IfcId.ToIfcString() + " already exists in target as " + obj.IfcId.ToIfcString());
#endif
              return;
            }
          }
        }
        IfcSurfaceStyleWithTextures sink = new IfcSurfaceStyleWithTextures(target, new IfcId(target.MaxIfcId()+1),
          textures_1, h);
        sink.AddToDatabase();
        map.Add(IfcId,sink.IfcId);
#if DEBUG
        Handle(
          Messages.Type.Error,
          "NotIfc.Ifc4.IfcSurfaceStyleWithTextures " + this.IfcId.ToIfcString() + " = " + sink.IfcId.ToIfcString() );
#endif
        if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnIds))
        {
          if (addOnIds!=null)
          {
            IfcBase[] addOns = addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null).ToArray();
#if DEBUG
            Handle(
              Messages.Type.Error,
              $"NotIfc.Ifc4.IfcSurfaceStyleWithTextures {this.IfcId.ToIfcString()} : {addOns.Length} add-ons");
#endif
            foreach (IfcBase addOn in addOns)
              addOn.SpawnAddOnTo(map,thisAddOns,target,targetAddOns,sink.IfcId);
          }
        }
      }
    }


    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
      #if DEBUG
      Handle(
        Messages.Type.Error,
        "NotIfc.Ifc4.IfcSurfaceStyleWithTextures " + this.IfcId.ToIfcString() + " : SpawnAddOnTo not supported");
        #endif
    }


#region Instance comparison


    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
      {
        if (item is IfcSurfaceStyleWithTextures x)
          if (Textures.ContentEquals(x.Textures))
            return true;
      }

      return false;
    }

#endregion

    private static uint ComputeContentHash(Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> textures_1)    
    {
      Crc32      crc = new Crc32();
      ImportExtensions.Add(crc, textures_1);
      return crc.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Array.Empty<IfcId>();
    }


#region Deep comparison


    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32      crc     = new Crc32();
      ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage) Database, Textures, addOns);
      List<IfcId> ownAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> found) ? found : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
      return crc.Inverse;
    }


    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns,bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcSurfaceStyleWithTextures other)) return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage) Database, Textures, thisAddOns, (IfcDataStorage) other.Database, other.Textures, itemAddOns)) return false;
      List<IfcId> ownAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisFound) ? thisFound : null;
      List<IfcId> otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemFound) ? itemFound : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, ownAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
    }


#endregion
  }
}
