/*
 * Models a boxed half-space solid: the inherited base surface and agreement flag plus a reference
 * to an enclosing entity. Construction computes a CRC content hash over all three attributes.
 * Spawn and SpawnDeepCopyTo use it to ask the database for instances that may match, so they can
 * reuse one instead of creating a duplicate. Text parsing, writing back to text, shallow copying
 * by id remapping, and deep hashing and comparison that follow both references and add-ons
 * complete the entity's life cycle between databases.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{

  public sealed class IfcBoxedHalfSpace : IfcHalfSpaceSolid
  {
    public readonly Entry<IfcId> Enclosure;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcBoxedHalfSpace;
    }

    /// <summary>
    /// Hashes all three arguments and registers the object, so parsed and copied instances always
    /// enter the database.
    /// </summary>
    public IfcBoxedHalfSpace( IfcDatabase database , IfcId id, Entry<IfcId> baseSurface_1, Entry<bool> agreementFlag_2, Entry<IfcId> enclosure_3 ) 
      : this(database, id, baseSurface_1, agreementFlag_2, enclosure_3, ComputeContentHash(baseSurface_1, agreementFlag_2, enclosure_3))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Passes the surface and flag to the base class and leaves registration to the caller. Spawn
    /// and the lookup probes depend on that.
    /// </summary>
    private IfcBoxedHalfSpace( IfcDatabase database , IfcId id, Entry<IfcId> baseSurface_1, Entry<bool> agreementFlag_2, Entry<IfcId> enclosure_3, uint contentHash ) 
      : base(database , id, baseSurface_1, agreementFlag_2, contentHash)
    {
      Enclosure = enclosure_3;
    }

    public static IfcBoxedHalfSpace Spawn( IfcDatabase db, Entry<IfcId> baseSurface_1, Entry<bool> agreementFlag_2, Entry<IfcId> enclosure_3 )
    {
      uint c = ComputeContentHash(baseSurface_1, agreementFlag_2, enclosure_3);
      // The probe has no database and a null id. Only its attributes and hash matter for the
      // lookup. With matches 12 and 7, object 7 is returned; with none, a new object gets the
      // maximum id plus one.
      IEnumerable<IfcId> enumerable = db.ExistingIfcId(new IfcBoxedHalfSpace((IfcDatabase) null, IfcId.Null, baseSurface_1, agreementFlag_2, enclosure_3, c));
      if (enumerable != null)
        return (IfcBoxedHalfSpace) db.GetObject(new IfcId(enumerable.Select(x => x.Id).Min()));
      IfcBoxedHalfSpace s_1 = new IfcBoxedHalfSpace(db, new IfcId(db.MaxIfcId() + 1), baseSurface_1, agreementFlag_2, enclosure_3, c);
      s_1.AddToDatabase();
      return s_1;
    }

    public static (bool, IfcBase) TryBoxedHalfSpaceFromIfcString( IfcDatabase database, IfcId id, QGuid guid, List<string> data )
    {
      string e;
      bool i = true;
      // Missing fields are read as "$". Each failed parse logs an error, substitutes a Null entry
      // and clears the success flag, yet the object is still constructed and registered.
      e = 0 < data.Count ? data[0] : "$";
      if (!(ImportIO.TryFromIfcString(e, out Entry<IfcId> k)))
      {
        i = false;
        Messages.Handle(Messages.Type.Error, "IfcBoxedHalfSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + e);
        k = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      e = 1 < data.Count ? data[1] : "$";
      if (!(ImportIO.TryFromIfcString(e, out Entry<bool> p)))
      {
        i = false;
        Messages.Handle(Messages.Type.Error, "IfcBoxedHalfSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + e);
        p = new Entry<bool>(DataEntry.Null, false);
      }
      e = 2 < data.Count ? data[2] : "$";
      if (!(ImportIO.TryFromIfcString(e, out Entry<IfcId> s)))
      {
        i = false;
        Messages.Handle(Messages.Type.Error, "IfcBoxedHalfSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + e);
        s = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      return (i, new IfcBoxedHalfSpace(database, id, k, p, s));
    }

    public override string ToString()
    {
      return ImportIO.ToIfcString(base.IfcId) + "= IFCBOXEDHALFSPACE(" + ImportIO.ToIfcString(BaseSurface) + "," + ImportIO.ToIfcString(AgreementFlag) + "," + ImportIO.ToIfcString(Enclosure) + ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // The base-class references come first, then Enclosure when it holds a non-null id.
      foreach (IfcId id in base.ReferencedIfcIds())
        yield return id;
      if (Enclosure.Data == DataEntry.Value && Enclosure.Value is IfcId id1 && !id1.IsNull)
        yield return Enclosure.Value;
      yield break;
    }

    public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
    {
      // Both references go through map, while the agreement flag is copied as it is.
      IfcId c = base.IfcId.IfcIdCopy(map);
      Entry<IfcId> e = BaseSurface.IfcIdCopy(map);
      Entry<IfcId> i = Enclosure.IfcIdCopy(map);
      new IfcBoxedHalfSpace(other, c, e, AgreementFlag, i);
    }

    public override void SpawnDeepCopyTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns )
    {
      // Skips objects already mapped, so shared references are copied only once.
      if (map.ContainsKey(base.IfcId))
        return;
      // Both references are spawned in the target before hashing, because the hash covers their
      // target-side ids.
      Entry<IfcId> e = BaseSurface.IfcIdSpawn(base.Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> b = Enclosure.IfcIdSpawn(base.Database, thisAddOns, target, targetAddOns, map);
      uint inv = ComputeContentHash(e, AgreementFlag, b);
      IEnumerable<IfcId> ed = target.ExistingIfcId(new IfcBoxedHalfSpace((IfcDatabase) null, IfcId.Null, e, AgreementFlag, b, inv));
      if (ed != null)
      {
        // The first candidate in ascending id order that passes DeepEquals is reused.
        IEnumerable<IfcId> db = ed.OrderBy(x => x.Id);
        using (IEnumerator<IfcId> ee = (db != null ? db.GetEnumerator() : null))
        {
          while (ee != null && ee.MoveNext())
          {
            IfcId t = ee.Current;
            IfcBoxedHalfSpace ib = (IfcBoxedHalfSpace) target.GetObject(t);
            if (DeepEquals(thisAddOns, (IfcBoxedHalfSpace) ib, targetAddOns, false))
            {
              map.Add(base.IfcId, t);
              return;
            }
          }
        }
      }
      IfcBoxedHalfSpace eb = new IfcBoxedHalfSpace(target, new IfcId(target.MaxIfcId() + 1), e, AgreementFlag, b, inv);
      eb.AddToDatabase();
      // Records the new id before re-creating this object's add-ons in the target, each hooked
      // onto the new id.
      map.Add(base.IfcId, eb.IfcId);
      if (thisAddOns.TryGetValue(base.IfcId, out List<IfcId> ec) && ec != null)
      {
        IEnumerable<IfcBase> eva = from id in ec select Database.GetObject(id);
        IEnumerable<IfcBase> database = eva.Where(x => x != null);
        using (IEnumerator<IfcBase> db = (database != null ? database.GetEnumerator() : null))
        {
          while (db != null && db.MoveNext())
          {
            IfcBase x = db.Current;
            x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, eb.IfcId);
          }
        }
      }
    }

    /// <summary>
    /// Never used as an add-on, consistent with AddOnTo returning no ids.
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
      if (!(item is IfcBoxedHalfSpace b))
        return false;
      // Shallow equality: references must have the same id, not merely equivalent content.
      return BaseSurface == b.BaseSurface && AgreementFlag == b.AgreementFlag && Enclosure == b.Enclosure;
    }

    /// <summary>
    /// The hash order is surface, flag, enclosure. The probes and the stored objects must hash the
    /// same way to find each other.
    /// </summary>
    private static uint ComputeContentHash( Entry<IfcId> baseSurface_1, Entry<bool> agreementFlag_2, Entry<IfcId> enclosure_3 )
    {
      Crc32 crc = new Crc32();
      ImportIO.Add(crc, baseSurface_1);
      ImportIO.Add(crc, agreementFlag_2);
      ImportIO.Add(crc, enclosure_3);
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }
    
    public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
    {
      Crc32 crc = new Crc32();
      // Both references contribute the deep hash of the objects they point at, and the flag its
      // plain value. The add-on set hash is then appended.
      crc.AddDeepHash(Database, BaseSurface, addOns);
      ImportIO.Add(crc, AgreementFlag);
      crc.AddDeepHash(Database, Enclosure, addOns);
      List<IfcId> list = addOns != null && addOns.TryGetValue(base.IfcId, out List<IfcId> l) ? l : (List<IfcId>) null;
      crc.Add(Database.DeepHashExpressSet(list, addOns, true));
      return crc.Inverse;
    }

    public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
    {
      if (item == null)
        return false;
      IfcBoxedHalfSpace iie = item as IfcBoxedHalfSpace;
      if (iie == null)
        return false;
      // Checks run from cheapest to most costly: type, base surface, flag, enclosure, then the
      // add-on lists from each side's own map.
      if (!Database.DeepEquals(BaseSurface, thisAddOns, iie.Database, iie.BaseSurface, itemAddOns))
        return false;
      if (AgreementFlag != iie.AgreementFlag)
        return false;
      if (!Database.DeepEquals(Enclosure, thisAddOns, iie.Database, iie.Enclosure, itemAddOns))
        return false;
      List<IfcId> a = thisAddOns != null && thisAddOns.TryGetValue(base.IfcId, out List<IfcId> l) ? l : (List<IfcId>) null;
      List<IfcId> list = itemAddOns != null && itemAddOns.TryGetValue(iie.IfcId, out List<IfcId> l1) ? l1 : (List<IfcId>) null;
      return Database.DeepEqualsExpressSet(a, thisAddOns, iie.Database, list, itemAddOns, true);
    }
  }
}
