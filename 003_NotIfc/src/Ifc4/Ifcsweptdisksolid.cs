/*
 * Holds a solid swept along a directrix reference, with a radius, an inner radius and start and
 * end parameters stored as five Entry fields in an IfcDatabase. Objects enter a database in three
 * ways: through the public constructor, through Spawn, which reuses a stored object found by
 * content hash, or by parsing positional strings. ComputeContentHash serves both construction and
 * lookups, so a probe built with a null database carries the same hash as a stored object with
 * equal entries. Deep copies remap the directrix into a target database and test candidates with
 * DeepEquals, which also compares add-on lists.
 */
using NotIfc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
  /// <summary>IfcSweptDiskSolid</summary>
  /// <remarks>TemplateType: ENTITY,
  ///ORIGINAL DATABASE TABLE:
  ///IfcSweptDiskSolid
  ///(
  ///     Directrix : IfcCurve;
  ///     Radius : IfcPositiveLengthMeasure;
  ///     InnerRadius : IfcPositiveLengthMeasure OPTIONAL;
  ///     StartParam : IfcParameterValue OPTIONAL;
  ///     EndParam : IfcParameterValue OPTIONAL;
  ///)
  ///</remarks>
  public class IfcSweptDiskSolid : IfcSolidModel
  {
    /// <inheritdoc/>
    public readonly Entry<IfcId> Directrix;

    /// <inheritdoc/>
    public readonly Entry<double> Radius;

    /// <inheritdoc/>
    public readonly Entry<double> InnerRadius;

    /// <inheritdoc/>
    public readonly Entry<double> StartParam;

    /// <inheritdoc/>
    public readonly Entry<double> EndParam;

    /// <summary>
    /// Both SameContent and DeepEquals compare against this id, so a subclass instance, which
    /// reports a different id, is never judged equal to this class.
    /// </summary>
    public override IfcClassId ClassId() => IfcClassId.IfcSweptDiskSolid;

    /// <summary>
    /// Hashes the entries and chains to the protected constructor, then registers the finished
    /// object with AddToDatabase; parsing and AddCopyTo rely on this registration.
    /// </summary>
    public IfcSweptDiskSolid(IfcDatabase database, IfcId id, Entry<IfcId> directrix_1, Entry<double> radius_2, Entry<double> innerRadius_3, Entry<double> startParam_4, Entry<double> endParam_5) 
      : this(database, id, directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5, ComputeContentHash(directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5)) => AddToDatabase();

    /// <summary>
    /// Sets the fields without registering, so Spawn and SpawnDeepCopyTo can build unregistered
    /// lookup probes and call AddToDatabase themselves.
    /// </summary>
    protected IfcSweptDiskSolid(IfcDatabase database, IfcId id, Entry<IfcId> directrix_1, Entry<double> radius_2, Entry<double> innerRadius_3, Entry<double> startParam_4, Entry<double> endParam_5, uint contentHash) : base(database, id, contentHash)
    {
      Directrix = directrix_1;
      Radius = radius_2;
      InnerRadius = innerRadius_3;
      StartParam = startParam_4;
      EndParam = endParam_5;
    }

    /// <summary>
    /// When several stored ids share the hash, the smallest wins, e.g. candidates 12 and 7 return
    /// object 7.
    /// </summary>
    public static IfcSweptDiskSolid  Spawn(IfcDatabase db, Entry<IfcId> directrix_1, Entry<double> radius_2, Entry<double> innerRadius_3, Entry<double> startParam_4, Entry<double> endParam_5)
    {
      uint contentHash = ComputeContentHash(directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5);

      // The probe has no database and a null id and serves only as the key for ExistingIfcId; a
      // null result means no candidate.
      var possibleIds = db.ExistingIfcId(new IfcSweptDiskSolid(null, IfcId.Null, directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5, contentHash));
      if (possibleIds != null)
      {
        var id = new IfcId(possibleIds.Select(x => x.Id).Min()); // Get minimum
        return (IfcSweptDiskSolid)db.GetObject(id);
      }

      // The new id is one above the current maximum, e.g. 41 when db's highest id is 40.
      IfcSweptDiskSolid newItem = new IfcSweptDiskSolid(db, new IfcId(db.MaxIfcId() + 1), directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5, contentHash);
      newItem.AddToDatabase();
      return newItem;
    }

    /// <summary>
    /// Parses directrix, radius, inner radius, start and end parameter from data positions 0 to 4.
    /// A field that fails to parse is logged, set to a Null entry and clears success, but parsing
    /// continues and the object is still built and registered.
    /// </summary>
    public static (bool success, IfcBase item) TrySweptDiskSolidFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid entityGuid, List<string> data)
    {
      string tmp;
      bool success = true;
      // With three strings in data, positions 3 and 4 fall back to "$".
      tmp =  data.Count > 0 ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> directrix_1))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcSweptDiskSolid {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {tmp}");
        directrix_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // NULL
      }

      tmp =  data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(tmp, out Entry<double> radius_2))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcSweptDiskSolid {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {tmp}");
        radius_2 = new Entry<double>(DataEntry.Null, default); // NULL
      }

      tmp =  data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(tmp, out Entry<double> innerRadius_3))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcSweptDiskSolid {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {tmp}");
        innerRadius_3 = new Entry<double>(DataEntry.Null, default); // NULL
      }

      tmp =  data.Count > 3 ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(tmp, out Entry<double> startParam_4))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcSweptDiskSolid {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {tmp}");
        startParam_4 = new Entry<double>(DataEntry.Null, default); // NULL
      }

      tmp =  data.Count > 4 ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(tmp, out Entry<double> endParam_5))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcSweptDiskSolid {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {tmp}");
        endParam_5 = new Entry<double>(DataEntry.Null, default); // NULL
      }

      return (success, new IfcSweptDiskSolid(database, id, directrix_1, radius_2, innerRadius_3, startParam_4, endParam_5));
    }

    public override string ToString()
    {
      // Fields are written in the order the parser reads them, so output position n matches data
      // index n.
      return ImportIO.ToIfcString(IfcId) + "= IFCSWEPTDISKSOLID(" +
      ImportIO.ToIfcString(Directrix) + "," +
      ImportIO.ToIfcString(Radius) + "," +
      ImportIO.ToIfcString(InnerRadius) + "," +
      ImportIO.ToIfcString(StartParam) + "," +
      ImportIO.ToIfcString(EndParam) + ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        // Only the directrix can point to another object, and only when it holds a value with a
        // non-null id.
        if (Directrix.Data == DataEntry.Value && !Directrix.Value.IsNull) yield return Directrix.Value;
    }

    // Copy functions
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
    {
      // The copy gets its own id and directrix remapped through map and the numbers unchanged; the
      // public constructor registers it in other.
      IfcId ifcId = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> directrix_1 = Directrix.IfcIdCopy(map);
      new IfcSweptDiskSolid(other, ifcId, directrix_1, Radius, InnerRadius, StartParam, EndParam);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // An id already in map was handled earlier in this pass, so shared objects are copied at
      // most once.
      if(!map.ContainsKey(this.IfcId))
      {
        // The directrix is spawned first so the hash and probe use its target-side id.
        Entry<IfcId> directrix_1 = Directrix.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        uint directrix_1ContentHash = ComputeContentHash(directrix_1, Radius, InnerRadius, StartParam, EndParam);
        var possibleIds = target.ExistingIfcId(new IfcSweptDiskSolid(null, IfcId.Null, directrix_1, Radius, InnerRadius, StartParam, EndParam, directrix_1ContentHash));
        if (possibleIds != null)
        {
          // Loop over all existing IfcId in possible id order until we find one that matches this add ons
          foreach (var id in possibleIds.OrderBy(x => x.Id))
          {
            // Candidates are tried in ascending id order; the first that DeepEquals this object,
            // add-ons included, is mapped instead of copied.
            IfcSweptDiskSolid checkAgainst = (IfcSweptDiskSolid)target.GetObject(id);
            if (DeepEquals(thisAddOns, checkAgainst, targetAddOns, false))
            {
              map.Add(this.IfcId, id); // Add mapping
              return;
            }
          }
        }

        IfcSweptDiskSolid copy = new IfcSweptDiskSolid(target, new IfcId(target.MaxIfcId() + 1), directrix_1, Radius, InnerRadius, StartParam, EndParam, directrix_1ContentHash);
        copy.AddToDatabase();
        // The mapping is recorded before add-ons are spawned, so map already links this object to
        // its copy while they run.
        map.Add(this.IfcId, copy.IfcId); // Add mapping

        // All add ons referencing me
          if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns) && addOns != null)
            foreach (var addOn in addOns.Select((id) => Database.GetObject(id)).Where(x => x != null))
              addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
      }
    }

    /// <summary>
    /// This entity adds nothing when spawned as an add-on.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
      // Hook Addons would be added here
    }

    public override bool SameData(IIfcBase item) => SameContent(item);

    /// <summary>
    /// Needs the same class id and all five entries equal under ==.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if(item != null && item is IfcSweptDiskSolid check) return IfcClassId.IfcSweptDiskSolid==check.ClassId() &&
        Directrix==check.Directrix && Radius==check.Radius && InnerRadius==check.InnerRadius && StartParam==check.StartParam && EndParam==check.EndParam;
      return false;
    }

    /// <summary>
    /// CRC32 over the five entries in declaration order, returning its Inverse; every constructor
    /// and lookup calls this one method, so equal entries give equal hashes.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> directrix_1, Entry<double> radius_2, Entry<double> innerRadius_3, Entry<double> startParam_4, Entry<double> endParam_5)
    {
      Obtevia.Crc32 crc32 = new Obtevia.Crc32();
      crc32.Add(directrix_1);
      crc32.Add(radius_2);
      crc32.Add(innerRadius_3);
      crc32.Add(startParam_4);
      crc32.Add(endParam_5);
      return crc32.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// Unlike the content hash, the directrix enters through AddDeepHash with the database and
    /// add-on map rather than as a raw id, and the hash of this object's add-on set is appended; a
    /// null or missing addOns entry passes a null list.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
    {
      Obtevia.Crc32 crc32 = new Obtevia.Crc32();
      crc32.AddDeepHash(Database, Directrix, addOns);
      crc32.Add(Radius);
      crc32.Add(InnerRadius);
      crc32.Add(StartParam);
      crc32.Add(EndParam);
      // Include hash of all add on
      List<IfcId> myAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> list) ? list : null;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
      return crc32.Inverse;
    }

    /// <summary>
    /// Returns false at the first difference: null, class id, directrix across both databases, the
    /// four numbers, then the add-on sets.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcSweptDiskSolid check)) return false;
      if (IfcClassId.IfcSweptDiskSolid != check.ClassId()) return false;
      if (!Database.DeepEquals(Directrix, thisAddOns, check.Database, check.Directrix, itemAddOns)) return false;
      if (Radius != check.Radius) return false;
      if (InnerRadius != check.InnerRadius) return false;
      if (StartParam != check.StartParam) return false;
      if (EndParam != check.EndParam) return false;
      // Deep compare of all add on        
      List<IfcId> myAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> list) ? list : null;
      List<IfcId> checkAddOns = itemAddOns != null && itemAddOns.TryGetValue(check.IfcId, out List<IfcId> checklist) ? checklist : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, check.Database, checkAddOns, itemAddOns, true)) return false;
      return true;
    }


  }
}
