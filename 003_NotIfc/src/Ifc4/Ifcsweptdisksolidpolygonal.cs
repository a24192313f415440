/*
 * Extends the swept disk solid with an optional fillet radius as a sixth Entry, repeating the base
 * class's creation, parsing, copying, hashing and comparison paths with that field added. The
 * content hash here covers all six entries, and the base fields are set through the protected base
 * constructor. The class is sealed and its hash-taking constructor is private, so lookup probes
 * and unregistered objects are built only inside this class. The public constructor registers each
 * instance it creates, and Spawn and SpawnDeepCopyTo register new objects explicitly after their
 * lookups fail.
 */
using NotIfc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
  /// <summary>IfcSweptDiskSolidPolygonal</summary>
  /// <remarks>TemplateType: ENTITY,
  ///ORIGINAL DATABASE TABLE:
  ///IfcSweptDiskSolidPolygonal
  /// SUBTYPE OF (IfcSweptDiskSolid);
  ///     FilletRadius : IfcPositiveLengthMeasure OPTIONAL;
  ///)
  ///</remarks>
  public sealed class IfcSweptDiskSolidPolygonal : IfcSweptDiskSolid
  {
    /// <inheritdoc/>
    public readonly Entry<double> FilletRadius;

    /// <summary>
    /// Because this id differs from the base id, the base class's SameContent and DeepEquals,
    /// called on a base instance, reject objects of this type.
    /// </summary>
    public override IfcClassId ClassId() => IfcClassId.IfcSweptDiskSolidPolygonal;

    /// <summary>
    /// Hashes all six entries, passes them through the private constructor, then registers the
    /// object with AddToDatabase.
    /// </summary>
    public IfcSweptDiskSolidPolygonal(IfcDatabase database, IfcId id, Entry<IfcId> directrix_1, Entry<double> radius_2, Entry<double> innerRadius_3, Entry<double> startParam_4, Entry<double> endParam_5, Entry<double> filletRadius_6) 
      : this(database, id, directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5, filletRadius_6, ComputeContentHash(directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5, filletRadius_6)) => AddToDatabase();

    /// <summary>
    /// Gives the first five entries and the six-entry hash to the base constructor, so the base's
    /// five-entry hash is never stored for this type; nothing is registered here.
    /// </summary>
    IfcSweptDiskSolidPolygonal(IfcDatabase database, IfcId id, Entry<IfcId> directrix_1, Entry<double> radius_2, Entry<double> innerRadius_3, Entry<double> startParam_4, Entry<double> endParam_5, Entry<double> filletRadius_6, uint contentHash) : base(database, id, directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5, contentHash)
    {
      FilletRadius = filletRadius_6;
    }

    /// <summary>
    /// Reuses the stored object with the smallest id among those matching the six-entry hash, e.g.
    /// 7 among 7 and 12; otherwise it creates and registers a new one.
    /// </summary>
    public static IfcSweptDiskSolidPolygonal  Spawn(IfcDatabase db, Entry<IfcId> directrix_1, Entry<double> radius_2, Entry<double> innerRadius_3, Entry<double> startParam_4, Entry<double> endParam_5, Entry<double> filletRadius_6)
    {
      uint contentHash = ComputeContentHash(directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5, filletRadius_6);

      // The probe exists only as a lookup key; with a null database and IfcId.Null it is never
      // added to db.
      var possibleIds = db.ExistingIfcId(new IfcSweptDiskSolidPolygonal(null, IfcId.Null, directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5, filletRadius_6, contentHash));
      if (possibleIds != null)
      {
        var id = new IfcId(possibleIds.Select(x => x.Id).Min()); // Get minimum
        return (IfcSweptDiskSolidPolygonal)db.GetObject(id);
      }

      // The new id is the current maximum plus one, e.g. 41 after 40.
      IfcSweptDiskSolidPolygonal newItem = new IfcSweptDiskSolidPolygonal(db, new IfcId(db.MaxIfcId() + 1), directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5, filletRadius_6, contentHash);
      newItem.AddToDatabase();
      return newItem;
    }

    /// <summary>
    /// Reads data positions 0 to 5, with the fillet radius last. Missing trailing positions are
    /// read as "$", and each field that fails to parse is logged, replaced by a Null entry and
    /// clears success while the remaining fields are still parsed.
    /// </summary>
    public static (bool success, IfcBase item) TrySweptDiskSolidPolygonalFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid entityGuid, List<string> data)
    {
      string tmp;
      bool success = true;
      tmp =  data.Count > 0 ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> directrix_1))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcSweptDiskSolidPolygonal {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {tmp}");
        directrix_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // NULL
      }

      tmp =  data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(tmp, out Entry<double> radius_2))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcSweptDiskSolidPolygonal {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {tmp}");
        radius_2 = new Entry<double>(DataEntry.Null, default); // NULL
      }

      tmp =  data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(tmp, out Entry<double> innerRadius_3))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcSweptDiskSolidPolygonal {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {tmp}");
        innerRadius_3 = new Entry<double>(DataEntry.Null, default); // NULL
      }

      tmp =  data.Count > 3 ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(tmp, out Entry<double> startParam_4))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcSweptDiskSolidPolygonal {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {tmp}");
        startParam_4 = new Entry<double>(DataEntry.Null, default); // NULL
      }

      tmp =  data.Count > 4 ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(tmp, out Entry<double> endParam_5))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcSweptDiskSolidPolygonal {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {tmp}");
        endParam_5 = new Entry<double>(DataEntry.Null, default); // NULL
      }

      // A five-element list, as written for the base class, leaves the fillet radius parsed from
      // "$".
      tmp =  data.Count > 5 ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(tmp, out Entry<double> filletRadius_6))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcSweptDiskSolidPolygonal {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {tmp}");
        filletRadius_6 = new Entry<double>(DataEntry.Null, default); // NULL
      }

      // The object is built and registered even when success is false, so failed fields remain in
      // the database as Null entries.
      return (success, new IfcSweptDiskSolidPolygonal(database, id, directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5, filletRadius_6));
    }

    public override string ToString()
    {
      // The fillet radius is written last, matching its parser position 5.
      return ImportIO.ToIfcString(IfcId) + "= IFCSWEPTDISKSOLIDPOLYGONAL(" +
      ImportIO.ToIfcString(Directrix) + "," +
      ImportIO.ToIfcString(Radius) + "," +
      ImportIO.ToIfcString(InnerRadius) + "," +
      ImportIO.ToIfcString(StartParam) + "," +
      ImportIO.ToIfcString(EndParam) + "," +
      ImportIO.ToIfcString(FilletRadius) + ");";
    }

    /// <summary>
    /// The fillet radius is a number, so only the inherited directrix can yield a reference.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        foreach (var referenced in base.ReferencedIfcIds()) yield return referenced;
    }

    // Copy functions
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
    {
      // Remaps this id and the directrix through map and keeps all five numeric entries; the
      // public constructor registers the copy in other.
      IfcId ifcId = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> directrix_1 = Directrix.IfcIdCopy(map);
      new IfcSweptDiskSolidPolygonal(other, ifcId, directrix_1, Radius, InnerRadius, StartParam, EndParam, FilletRadius);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // Ids already in map are skipped, so an object shared by several others is copied once.
      if(!map.ContainsKey(this.IfcId))
      {
        // The directrix is spawned in target before hashing, so the probe carries the target-side
        // id.
        Entry<IfcId> directrix_1 = Directrix.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        uint directrix_1ContentHash = ComputeContentHash(directrix_1, Radius, InnerRadius, StartParam, EndParam, FilletRadius);
        var possibleIds = target.ExistingIfcId(new IfcSweptDiskSolidPolygonal(null, IfcId.Null, directrix_1, Radius, InnerRadius, StartParam, EndParam, FilletRadius, directrix_1ContentHash));
        if (possibleIds != null)
        {
          // Loop over all existing IfcId in possible id order until we find one that matches this add ons
          foreach (var id in possibleIds.OrderBy(x => x.Id))
          {
            // Candidates are checked in ascending id order with DeepEquals, add-ons included; the
            // first match is mapped and no copy is made.
            IfcSweptDiskSolidPolygonal checkAgainst = (IfcSweptDiskSolidPolygonal)target.GetObject(id);
            if (DeepEquals(thisAddOns, checkAgainst, targetAddOns, false))
            {
              map.Add(this.IfcId, id); // Add mapping
              return;
            }
          }
        }

        // No candidate matched, so a new object is created in target with the next free id and the
        // six-entry hash.
        IfcSweptDiskSolidPolygonal copy = new IfcSweptDiskSolidPolygonal(target, new IfcId(target.MaxIfcId() + 1), directrix_1, Radius, InnerRadius, StartParam, EndParam, FilletRadius, directrix_1ContentHash);
        copy.AddToDatabase();
        // The mapping is added before add-ons are spawned, so they find this object already linked
        // to its copy.
        map.Add(this.IfcId, copy.IfcId); // Add mapping

        // All add ons referencing me
          if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns) && addOns != null)
            foreach (var addOn in addOns.Select((id) => Database.GetObject(id)).Where(x => x != null))
              addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
      }
    }

    /// <summary>
    /// This type adds nothing when spawned as an add-on.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
      // Hook Addons would be added here
    }

    public override bool SameData(IIfcBase item) => SameContent(item);

    /// <summary>
    /// There is no class id test because the class is sealed, so the type pattern admits only exact
    /// instances; all six entries must then be equal.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if(item != null && item is IfcSweptDiskSolidPolygonal check) return 
        Directrix==check.Directrix && Radius==check.Radius && InnerRadius==check.InnerRadius && StartParam==check.StartParam && EndParam==check.EndParam && FilletRadius==check.FilletRadius;
      return false;
    }

    /// <summary>
    /// Six-entry CRC32 in declaration order; being private and static, it is separate from the base
    /// class's five-entry method of the same name.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> directrix_1, Entry<double> radius_2, Entry<double> innerRadius_3, Entry<double> startParam_4, Entry<double> endParam_5, Entry<double> filletRadius_6)
    {
      Obtevia.Crc32 crc32 = new Obtevia.Crc32();
      crc32.Add(directrix_1);
      crc32.Add(radius_2);
      crc32.Add(innerRadius_3);
      crc32.Add(startParam_4);
      crc32.Add(endParam_5);
      crc32.Add(filletRadius_6);
      return crc32.Inverse;
    }

    /// <summary>
    /// Objects of this type are never add-ons to another object.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// The directrix goes through AddDeepHash with the database and add-on map, the five numbers
    /// are added directly, and the hash of this object's add-on set is appended; a null or missing
    /// addOns entry passes a null list.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
    {
      Obtevia.Crc32 crc32 = new Obtevia.Crc32();
      crc32.AddDeepHash(Database, Directrix, addOns);
      crc32.Add(Radius);
      crc32.Add(InnerRadius);
      crc32.Add(StartParam);
      crc32.Add(EndParam);
      crc32.Add(FilletRadius);
      // Include hash of all add on
      List<IfcId> myAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> list) ? list : null;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
      return crc32.Inverse;
    }

    /// <summary>
    /// Returns false at the first difference among type, directrix across both databases, the five
    /// numbers, and the two add-on sets, each looked up by its own object's id.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcSweptDiskSolidPolygonal check)) return false;
      if (!Database.DeepEquals(Directrix, thisAddOns, check.Database, check.Directrix, itemAddOns)) return false;
      if (Radius != check.Radius) return false;
      if (InnerRadius != check.InnerRadius) return false;
      if (StartParam != check.StartParam) return false;
      if (EndParam != check.EndParam) return false;
      if (FilletRadius != check.FilletRadius) return false;
      // Deep compare of all add on        
      List<IfcId> myAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> list) ? list : null;
      List<IfcId> checkAddOns = itemAddOns != null && itemAddOns.TryGetValue(check.IfcId, out List<IfcId> checklist) ? checklist : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, check.Database, checkAddOns, itemAddOns, true)) return false;
      return true;
    }


  }
}
