/*
 * Models a bounding-box entity that refers to a corner entity and holds three extents. Each
 * instance carries a CRC content hash over its attributes, and the database uses that hash to find
 * instances that may match. Spawn and SpawnDeepCopyTo use it to reuse an existing matching
 * instance instead of adding a duplicate. A parsing entry point builds an instance from text
 * fields, and ToString writes one back out. DeepHash and DeepEquals extend the comparison through
 * the referenced corner and any add-ons, and they work across two databases.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{

  public sealed class IfcBoundingBox : IfcGeometricRepresentationItem
  {
    public readonly Entry<IfcId> Corner;

    public readonly Entry<double> XDim;

    public readonly Entry<double> YDim;

    public readonly Entry<double> ZDim;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcBoundingBox;
    }

    /// <summary>
    /// Computes the content hash from the arguments and then registers the new instance with the
    /// database. Every object built through this constructor is therefore added, including parsed
    /// and copied ones.
    /// </summary>
    public IfcBoundingBox( IfcDatabase database , IfcId id, Entry<IfcId> corner_1, Entry<double> xDim_2, Entry<double> yDim_3, Entry<double> zDim_4 ) 
      : this(database, id, corner_1, xDim_2, yDim_3, zDim_4, ComputeContentHash(corner_1, xDim_2, yDim_3, zDim_4))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Stores the fields without registering them. A probe built with a null database and
    /// IfcId.Null is used only to look up matches, and Spawn registers its own instance explicitly.
    /// </summary>
    private IfcBoundingBox( IfcDatabase database , IfcId id, Entry<IfcId> corner_1, Entry<double> xDim_2, Entry<double> yDim_3, Entry<double> zDim_4, uint contentHash ) 
      : base(database , id, contentHash)
    {
      Corner = corner_1;
      XDim = xDim_2;
      YDim = yDim_3;
      ZDim = zDim_4;
    }

    public static IfcBoundingBox Spawn( IfcDatabase db, Entry<IfcId> corner_1, Entry<double> xDim_2, Entry<double> yDim_3, Entry<double> zDim_4 )
    {
      uint c = ComputeContentHash(corner_1, xDim_2, yDim_3, zDim_4);
      // The database returns candidates that share the probe's content hash, or null when there
      // are none. The smallest matching id is reused. Otherwise the new id is one past the current
      // maximum, so with a maximum of 41 the new box gets 42.
      IEnumerable<IfcId> enumerable = db.ExistingIfcId(new IfcBoundingBox((IfcDatabase) null, IfcId.Null, corner_1, xDim_2, yDim_3, zDim_4, c));
      if (enumerable != null)
        return (IfcBoundingBox) db.GetObject(new IfcId(enumerable.Select(x => x.Id).Min()));
      IfcBoundingBox s_1 = new IfcBoundingBox(db, new IfcId(db.MaxIfcId() + 1), corner_1, xDim_2, yDim_3, zDim_4, c);
      s_1.AddToDatabase();
      return s_1;
    }

    public static (bool, IfcBase) TryBoundingBoxFromIfcString( IfcDatabase database, IfcId id, QGuid guid, List<string> data )
    {
      string e;
      bool i = true;
      // A field beyond the end of data is read as "$". With two fields, for example, YDim and ZDim
      // both come from "$". A field that fails to parse is logged, replaced by a Null entry and
      // makes the returned flag false, but the object is still built and registered.
      e = 0 < data.Count ? data[0] : "$";
      if (!(ImportIO.TryFromIfcString(e, out Entry<IfcId> k)))
      {
        i = false;
        Messages.Handle(Messages.Type.Error, "IfcBoundingBox " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + e);
        k = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      e = 1 < data.Count ? data[1] : "$";
      if (!(ImportIO.TryFromIfcString(e, out Entry<double> p)))
      {
        i = false;
        Messages.Handle(Messages.Type.Error, "IfcBoundingBox " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + e);
        p = new Entry<double>(DataEntry.Null, 0.0);
      }
      e = 2 < data.Count ? data[2] : "$";
      if (!(ImportIO.TryFromIfcString(e, out Entry<double> s)))
      {
        i = false;
        Messages.Handle(Messages.Type.Error, "IfcBoundingBox " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + e);
        s = new Entry<double>(DataEntry.Null, 0.0);
      }
      e = 3 < data.Count ? data[3] : "$";
      if (!(ImportIO.TryFromIfcString(e, out Entry<double> t)))
      {
        i = false;
        Messages.Handle(Messages.Type.Error, "IfcBoundingBox " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + e);
        t = new Entry<double>(DataEntry.Null, 0.0);
      }
      return (i, new IfcBoundingBox(database, id, k, p, s, t));
    }

    public override string ToString()
    {
      return ImportIO.ToIfcString(base.IfcId) + "= IFCBOUNDINGBOX(" + ImportIO.ToIfcString(Corner) + "," + ImportIO.ToIfcString(XDim) + "," + ImportIO.ToIfcString(YDim) + "," + ImportIO.ToIfcString(ZDim) + ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Only a valued, non-null Corner counts as a reference. The extents are plain numbers.
      if (Corner.Data == DataEntry.Value && Corner.Value is IfcId id && !id.IsNull)
        yield return Corner.Value;
      yield break;
    }

    public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
    {
      // Remaps the object's own id and the Corner id through map and copies the extents unchanged.
      // The public constructor registers the copy in other.
      IfcId c = base.IfcId.IfcIdCopy(map);
      Entry<IfcId> e = Corner.IfcIdCopy(map);
      new IfcBoundingBox(other, c, e, XDim, YDim, ZDim);
    }

    public override void SpawnDeepCopyTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns )
    {
      // An object that is already mapped has already been copied or matched, so it is not handled
      // a second time.
      if (map.ContainsKey(base.IfcId))
        return;
      // The corner is spawned first because the content hash is computed over the target-side
      // corner id, and so needs that id.
      Entry<IfcId> e = Corner.IfcIdSpawn(base.Database, thisAddOns, target, targetAddOns, map);
      uint inv = ComputeContentHash(e, XDim, YDim, ZDim);
      IEnumerable<IfcId> eb = target.ExistingIfcId(new IfcBoundingBox((IfcDatabase) null, IfcId.Null, e, XDim, YDim, ZDim, inv));
      if (eb != null)
      {
        // Candidates are checked in ascending id order. The first one that is deep-equal,
        // including its add-ons, is reused and recorded in map.
        IEnumerable<IfcId> db = eb.OrderBy(x => x.Id);
        using (IEnumerator<IfcId> ec = (db != null ? db.GetEnumerator() : null))
        {
          while (ec != null && ec.MoveNext())
          {
            IfcId t = ec.Current;
            IfcBoundingBox ib = (IfcBoundingBox) target.GetObject(t);
            if (DeepEquals(thisAddOns, (IfcBoundingBox) ib, targetAddOns, false))
            {
              map.Add(base.IfcId, t);
              return;
            }
          }
        }
      }
      IfcBoundingBox kb = new IfcBoundingBox(target, new IfcId(target.MaxIfcId() + 1), e, XDim, YDim, ZDim, inv);
      kb.AddToDatabase();
      // The mapping is recorded before the add-ons are spawned, so the entry already exists while
      // they run. Each add-on listed for this id in the source database is hooked onto the new id.
      map.Add(base.IfcId, kb.IfcId);
      if (thisAddOns.TryGetValue(base.IfcId, out List<IfcId> kc) && kc != null)
      {
        IEnumerable<IfcBase> eva = from id in kc select Database.GetObject(id);
        IEnumerable<IfcBase> database = eva.Where(x => x != null);
        using (IEnumerator<IfcBase> db = (database != null ? database.GetEnumerator() : null))
        {
          while (db != null && db.MoveNext())
          {
            IfcBase x = db.Current;
            x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, kb.IfcId);
          }
        }
      }
    }

    /// <summary>
    /// A bounding box is never attached as an add-on, which matches AddOnTo returning no ids, so
    /// this does nothing.
    /// </summary>
    public override void SpawnAddOnTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId )
    {
    }

    public override bool SameData( IIfcBase item )
    {
      return SameContent(item);
    }

    public override bool SameContent( IIfcBase item )
    {
      if (!(item is IfcBoundingBox b))
        return false;
      // Compares the Entry values directly. Corner therefore matches on the referenced id, not on
      // what that id points at.
      return Corner == b.Corner && XDim == b.XDim && YDim == b.YDim && ZDim == b.ZDim;
    }

    /// <summary>
    /// Hashes the fields in declaration order. Changing that order, or adding a field here without
    /// adding it to the probes, changes which existing objects Spawn can find.
    /// </summary>
    private static uint ComputeContentHash( Entry<IfcId> corner_1, Entry<double> xDim_2, Entry<double> yDim_3, Entry<double> zDim_4 )
    {
      Crc32 crc = new Crc32();
      ImportIO.Add(crc, corner_1);
      ImportIO.Add(crc, xDim_2);
      ImportIO.Add(crc, yDim_3);
      ImportIO.Add(crc, zDim_4);
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }
    
    public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
    {
      Crc32 crc = new Crc32();
      // Unlike the content hash, Corner adds the deep hash of the object it refers to. The add-on
      // set is hashed as well, and it is null when addOns has no entry for this id.
      crc.AddDeepHash(Database, Corner, addOns);
      ImportIO.Add(crc, XDim);
      ImportIO.Add(crc, YDim);
      ImportIO.Add(crc, ZDim);
      List<IfcId> list = addOns != null && addOns.TryGetValue(base.IfcId, out List<IfcId> l) ? l : (List<IfcId>) null;
      crc.Add(Database.DeepHashExpressSet(list, addOns, true));
      return crc.Inverse;
    }

    public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
    {
      if (item == null)
        return false;
      IfcBoundingBox iie = item as IfcBoundingBox;
      if (iie == null)
        return false;
      // Corner is compared structurally across the two databases, the extents by value, and
      // finally each side's add-on list is looked up by its own id.
      if (!Database.DeepEquals(Corner, thisAddOns, iie.Database, iie.Corner, itemAddOns))
        return false;
      if (XDim != iie.XDim)
        return false;
      if (YDim != iie.YDim)
        return false;
      if (ZDim != iie.ZDim)
        return false;
      List<IfcId> a = thisAddOns != null && thisAddOns.TryGetValue(base.IfcId, out List<IfcId> l) ? l : (List<IfcId>) null;
      List<IfcId> list = itemAddOns != null && itemAddOns.TryGetValue(iie.IfcId, out List<IfcId> l1) ? l1 : (List<IfcId>) null;
      return Database.DeepEqualsExpressSet(a, thisAddOns, iie.Database, list, itemAddOns, true);
    }
  }
}
