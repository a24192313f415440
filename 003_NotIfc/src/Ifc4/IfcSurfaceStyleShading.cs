using System;
using System.Collections.Generic;
using System.Linq;
using static Obtevia.Messages;
using BinaryReader = System.IO.BinaryReader;
using Obtevia;
using Crc32 = Obtevia.Crc32;
using static NotIfc.ImportIO;

// IfcSurfaceStyleShading
namespace NotIfc.Ifc4
{
  public class IfcSurfaceStyleShading : IfcPresentationItem, IIfcSurfaceStyleElementSelect
  {
    public readonly Entry<IfcId> SurfaceColour;
    public readonly Entry<double> Transparency;

    public override IfcClassId ClassId() => IfcClassId.IfcSurfaceStyleShading;


    public IfcSurfaceStyleShading(IfcDatabase database, IfcId id, Entry<IfcId> surfaceColour_1, Entry<double> transparency_2)
      : this(database, id, surfaceColour_1, transparency_2, ComputeContentHash(surfaceColour_1, transparency_2))
    {
      AddToDatabase();
    }


    protected IfcSurfaceStyleShading(IfcDatabase database, IfcId id, 
      Entry<IfcId> surfaceColour_1, 
      Entry<double> transparency_2, 
      uint contentHash)
      : base(database, id, contentHash)
    {
      this.SurfaceColour = surfaceColour_1;
      this.Transparency = transparency_2;
    }


    /// <summary>
    /// Return an existing instance that has the same content, or create a new one and add to the database.
    /// </summary>
    public static IfcSurfaceStyleShading Spawn(
      IfcDatabase db,
      Entry<IfcId> surfaceColour_1,
      Entry<double> transparency_2)
    {
      uint                            contentHash = ComputeContentHash(surfaceColour_1,transparency_2);
      IEnumerable<IfcId> existingIfcIds    = db.ExistingIfcId(
        new IfcSurfaceStyleShading(null, IfcId.Null, 
          surfaceColour_1,transparency_2,
          contentHash) );
      if (existingIfcIds!=null)
      {
        IfcId id = new IfcId( existingIfcIds.Select(x => x.Id).Min() );
        return (IfcSurfaceStyleShading) db.GetObject(id);
      }
      IfcSurfaceStyleShading r = new IfcSurfaceStyleShading(db, new IfcId(db.MaxIfcId()+1),
        surfaceColour_1,transparency_2,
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
    public static (bool, IfcBase) TrySurfaceStyleShadingFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
    {
      bool ok = true;
      int index = 0;

      string attrIndex = index < data.Count ? data[index] : "$"; index++;
      if (!ImportIO.TryFromIfcString(attrIndex, out Entry<IfcId> surfaceColour_1))
      {
        ok=false;
        Handle(
          Messages.Type.Warning,
          $"IfcSurfaceStyleShading {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {attrIndex}" );
        surfaceColour_1=new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      attrIndex = index < data.Count ? data[index] : "$"; index++;
      if (!ImportIO.TryFromIfcString(attrIndex, out Entry<double> transparency_2))
      {
        ok=false;
        Handle(
          Messages.Type.Warning,
          $"IfcSurfaceStyleShading {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {attrIndex}" );
        transparency_2=new Entry<double>(DataEntry.Null, 0);
      }
      return (ok, new IfcSurfaceStyleShading(database, id,
        surfaceColour_1,
        transparency_2));
    }


    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCSURFACESTYLESHADING(" +
               ImportIO.ToIfcString(SurfaceColour) + "," +
               ImportIO.ToIfcString(Transparency) + ");";
    }


    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (SurfaceColour.Data == DataEntry.Value)
      {
        var id = SurfaceColour.Value;  if (!id.IsNull) yield return SurfaceColour.Value;
      }
    }


    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
      Entry<IfcId> surfaceColour_1 = SurfaceColour.IfcIdCopy(map);
      new IfcSurfaceStyleShading(other, id, 
        surfaceColour_1, Transparency);
#if DEBUG
      map.Add(IfcId,id);
#endif
    }


    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target,Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(IfcId))
      {
        Entry<IfcId> surfaceColour_1 = SurfaceColour.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        uint                  h                             = ComputeContentHash(surfaceColour_1,Transparency);
        IEnumerable<IfcId>    existing                      = target.ExistingIfcId(new IfcSurfaceStyleShading(null, IfcId.Null,
          surfaceColour_1, Transparency, h));
        if (existing!=null)
        {
          foreach (IfcId idx in existing.OrderBy(x => x.Id))
          {
            IfcSurfaceStyleShading obj = (IfcSurfaceStyleShading) target.GetObject(idx);
            if (DeepEquals(thisAddOns, obj, targetAddOns, false) )
            {
              map.Add(IfcId, idx);
#if DEBUG
              Handle(
                Messages.Type.Error,
                "NotIfc.Ifc4.IfcSurfaceStyleShading " + this.IfcId.ToIfcString() + " already exists in target as " + obj.IfcId.ToIfcString());
#endif
              return;
            }
          }
        }
        IfcSurfaceStyleShading sink = new IfcSurfaceStyleShading(target, new IfcId(target.MaxIfcId()+1),
          surfaceColour_1, Transparency, h);
        sink.AddToDatabase();
        map.Add(IfcId,sink.IfcId);
#if DEBUG
        Handle(
          Messages.Type.Error,
          "NotIfc.Ifc4.IfcSurfaceStyleShading " + this.IfcId.ToIfcString() + " = " + sink.IfcId.ToIfcString() );
#endif
        if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnIds))
        {
          if (addOnIds!=null)
          {
            IfcBase[] addOns = addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null).ToArray();
#if DEBUG
            Handle(
              Messages.Type.Error,
              $"NotIfc.Ifc4.IfcSurfaceStyleShading {this.IfcId.ToIfcString()} : {addOns.Length} add-ons");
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
        "NotIfc.Ifc4.IfcSurfaceStyleShading " + this.IfcId.ToIfcString() + " : SpawnAddOnTo not supported");
        #endif
    }


#region Instance comparison


    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
      {
        if (item is IfcSurfaceStyleShading x)
          if ((IfcClassId.IfcSurfaceStyleShading == x.ClassId()) && (SurfaceColour == x.SurfaceColour) && (Transparency == x.Transparency))
            return true;
      }

      return false;
    }

#endregion

    private static uint ComputeContentHash(Entry<IfcId> surfaceColour_1, Entry<double> transparency_2)    
    {
      Crc32      crc = new Crc32();
      ImportIO.Add(crc, surfaceColour_1);
      ImportIO.Add(crc, transparency_2);
      return crc.Inverse;
    }


    public override IEnumerable<IfcId> AddOnTo()
    {
      return Array.Empty<IfcId>();
    }


#region Deep comparison


    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc = new Crc32();
      ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage) Database, SurfaceColour, addOns);
      ImportIO.Add(crc, Transparency);
      List<IfcId> ownAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> found) ? found : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
      return crc.Inverse;
    }


    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns,bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcSurfaceStyleShading other)) return false;
      if (IfcClassId.IfcSurfaceStyleShading!=other.ClassId()) return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage) Database, SurfaceColour, thisAddOns, (IfcDataStorage) other.Database, other.SurfaceColour, itemAddOns)) return false;
      if (Transparency!=other.Transparency) return false;
      List<IfcId> ownAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisFound) ? thisFound : null;
      List<IfcId> otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemFound) ? itemFound : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, ownAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
    }


#endregion
  }
}
