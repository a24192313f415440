/*
 * Holds one set of reinforcement bar properties as six Entry fields and keeps it in an
 * IfcDatabase. Objects enter the database in three ways: Spawn reuses a stored record with equal
 * content, the text parser builds one, and AddCopyTo copies one into another database. The public
 * constructor registers itself through AddToDatabase, but the private one does not, so it can
 * serve as an unregistered lookup probe. A CRC content hash over all six fields is computed at
 * construction. DeepHash and DeepEquals go further by following the SteelGrade reference and the
 * add-on lists held in the caller's maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// There is no GlobalId here, so matching stored records for reuse depends only on the field
  /// contents.
  /// </summary>
  public sealed class IfcReinforcementBarProperties : IfcPreDefinedProperties
  {
    public readonly Entry<double> TotalCrossSectionArea;

    /// <summary>
    /// This is the only field that references another object, so ReferencedIfcIds, AddCopyTo,
    /// DeepHash and DeepEquals each handle it differently from the plain value fields.
    /// </summary>
    public readonly Entry<IfcId> SteelGrade;

    public readonly Entry<IfcReinforcingBarSurfaceEnum> BarSurface;

    public readonly Entry<double> EffectiveDepth;

    public readonly Entry<double> NominalBarDiameter;

    public readonly Entry<int> BarCount;

    public override IfcClassId ClassId() => IfcClassId.IfcReinforcementBarProperties;

    /// <summary>
    /// Computes the content hash from the arguments, chains to the private constructor, then
    /// registers the object, so the parse and copy paths that call this constructor always add to
    /// the database.
    /// </summary>
    public IfcReinforcementBarProperties(IfcDatabase database, IfcId id,
      Entry<double> totalCrossSectionArea_1, Entry<IfcId> steelGrade_2, Entry<IfcReinforcingBarSurfaceEnum> barSurface_3, Entry<double> effectiveDepth_4, Entry<double> nominalBarDiameter_5, Entry<int> barCount_6) : this(database, id, totalCrossSectionArea_1, steelGrade_2, barSurface_3, effectiveDepth_4, nominalBarDiameter_5, barCount_6, ComputeContentHash(totalCrossSectionArea_1, steelGrade_2, barSurface_3, effectiveDepth_4, nominalBarDiameter_5, barCount_6))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Stores the fields and passes the hash to the base, but does not register, which lets Spawn
    /// build a throwaway instance with a null database and IfcId.Null purely for lookup.
    /// </summary>
    private IfcReinforcementBarProperties(IfcDatabase database, IfcId id,
      Entry<double> totalCrossSectionArea_1, Entry<IfcId> steelGrade_2, Entry<IfcReinforcingBarSurfaceEnum> barSurface_3, Entry<double> effectiveDepth_4, Entry<double> nominalBarDiameter_5, Entry<int> barCount_6, uint contentHash) : base(database, id, contentHash)
    {
      TotalCrossSectionArea = totalCrossSectionArea_1;

      SteelGrade = steelGrade_2;

      BarSurface = barSurface_3;

      EffectiveDepth = effectiveDepth_4;

      NominalBarDiameter = nominalBarDiameter_5;

      BarCount = barCount_6;
    }

    public static IfcReinforcementBarProperties Spawn(IfcDatabase db,
      Entry<double> totalCrossSectionArea_1, Entry<IfcId> steelGrade_2, Entry<IfcReinforcingBarSurfaceEnum> barSurface_3, Entry<double> effectiveDepth_4, Entry<double> nominalBarDiameter_5, Entry<int> barCount_6)
    {
      var contentHash = ComputeContentHash(totalCrossSectionArea_1, steelGrade_2, barSurface_3, effectiveDepth_4, nominalBarDiameter_5, barCount_6);

      // The probe carries the precomputed hash; a non-null result is a collection of ids whose
      // stored records match.
      var existingIfcId = db.ExistingIfcId(new IfcReinforcementBarProperties(null, IfcId.Null, totalCrossSectionArea_1, steelGrade_2, barSurface_3, effectiveDepth_4, nominalBarDiameter_5, barCount_6, contentHash));

      if(existingIfcId != null)
      {
        // When several stored records match, the lowest id wins (matches 12 and 7 return object
        // 7), so repeated Spawn calls with equal content return the same object.
        return (IfcReinforcementBarProperties)db.GetObject(new IfcId(existingIfcId.Select(x => x.Id).Min()));
      }
      else
      {
        // The new id is one above the current maximum, e.g. a maximum of 40 gives 41.
        var o = new IfcReinforcementBarProperties(db, new IfcId(db.MaxIfcId() + 1), totalCrossSectionArea_1, steelGrade_2, barSurface_3, effectiveDepth_4, nominalBarDiameter_5, barCount_6, contentHash);

        // Registration is done explicitly because the private constructor skips it.
        o.AddToDatabase();

        return o;
      }
    }
    
    /// <summary>
    /// Parses the six positional strings in order: area, steel grade, surface, depth, diameter,
    /// count. A missing position is read as "$", so a list of four strings leaves
    /// NominalBarDiameter and BarCount parsed from "$".
    /// </summary>
    public static (bool, IfcBase) TryReinforcementBarPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      bool r = true;

      var s = 0 < data.Count ? data[0] : "$";

      if(!ImportIO.TryFromIfcString(s, out Entry<double> totalCrossSectionArea_1))
      {
        r = false;

        Messages.Handle(Messages.Type.Error, "IfcReinforcementBarProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);

        // A failed field gets a Null entry and parsing continues, so every bad field is reported,
        // not just the first.
        totalCrossSectionArea_1 = new Entry<double>(DataEntry.Null, 0d);
      }

      s = 1 < data.Count ? data[1] : "$";

      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> steelGrade_2))
      {
        r = false;

        Messages.Handle(Messages.Type.Error, "IfcReinforcementBarProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);

        steelGrade_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 2 < data.Count ? data[2] : "$";

      if(!ImportIO.TryFromIfcString(s, out Entry<Ifc4x3Add2.IfcReinforcingBarSurfaceEnum> barSurface_3))
      {
        r = false;

        Messages.Handle(Messages.Type.Error, "IfcReinforcementBarProperties " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcReinforcingBarSurfaceEnum> from " + s);

        barSurface_3 = new Entry<IfcReinforcingBarSurfaceEnum>(DataEntry.Null, IfcReinforcingBarSurfaceEnum.NULL);
      }

      s = 3 < data.Count ? data[3] : "$";

      if(!ImportIO.TryFromIfcString(s, out Entry<double> effectiveDepth_4))
      {
        r = false;

        Messages.Handle(Messages.Type.Error, "IfcReinforcementBarProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);

        effectiveDepth_4 = new Entry<double>(DataEntry.Null, 0d);
      }

      s = 4 < data.Count ? data[4] : "$";

      if(!ImportIO.TryFromIfcString(s, out Entry<double> nominalBarDiameter_5))
      {
        r = false;

        Messages.Handle(Messages.Type.Error, "IfcReinforcementBarProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);

        nominalBarDiameter_5 = new Entry<double>(DataEntry.Null, 0d);
      }

      s = 5 < data.Count ? data[5] : "$";

      if(!ImportIO.TryFromIfcString(s, out Entry<int> barCount_6))
      {
        r = false;

        Messages.Handle(Messages.Type.Error, "IfcReinforcementBarProperties " + id.ToIfcString() + " : Cannot parse Entry<int> from " + s);

        barCount_6 = new Entry<int>(DataEntry.Null, 0);
      }

      // The object is built and registered even when r is false, so callers must check the flag.
      return (r, new IfcReinforcementBarProperties(database, id, totalCrossSectionArea_1, steelGrade_2, barSurface_3, effectiveDepth_4, nominalBarDiameter_5, barCount_6));
    }

    /// <summary>
    /// SteelGrade is written through SelectToIfcString with the Database; the other fields are
    /// written on their own.
    /// </summary>
    public override string ToString() => IfcId.ToIfcString() + "= IFCREINFORCEMENTBARPROPERTIES(" + TotalCrossSectionArea.ToIfcString() + "," + SteelGrade.SelectToIfcString(Database) + "," + BarSurface.ToIfcString() + "," + EffectiveDepth.ToIfcString() + "," + NominalBarDiameter.ToIfcString() + "," + BarCount.ToIfcString() + ");";

    /// <summary>
    /// Yields at most one id: SteelGrade, and only when it holds a value and that id is not null.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if(SteelGrade.Data == DataEntry.Value)
      {
        if(!(SteelGrade.Value.IsNull))
        {
          yield return SteelGrade.Value;
        }
      }
    }

    /// <summary>
    /// Remaps this object's id and SteelGrade through map and builds the copy in other with the
    /// registering constructor; value fields pass through unchanged.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var ifcId = IfcId.IfcIdCopy(map);

      var steelGrade_2 = SteelGrade.IfcIdCopy(map);

      new IfcReinforcementBarProperties(other, ifcId, TotalCrossSectionArea, steelGrade_2, BarSurface, EffectiveDepth, NominalBarDiameter, BarCount);
    }

    /// <summary>
    /// With no GlobalId or owner history, data equality reduces to content equality.
    /// </summary>
    public override bool SameData(IIfcBase item) => SameContent(item);

    public override bool SameContent(IIfcBase item)
    {
      if(item == null)
      {
        return false;
      }

      if(!(item is IfcReinforcementBarProperties o))
      {
        return false;
      }

      return TotalCrossSectionArea == o.TotalCrossSectionArea && SteelGrade == o.SteelGrade && BarSurface == o.BarSurface && EffectiveDepth == o.EffectiveDepth && NominalBarDiameter == o.NominalBarDiameter && BarCount == o.BarCount;
    }

    private static uint ComputeContentHash(Entry<double> totalCrossSectionArea_1, Entry<IfcId> steelGrade_2, Entry<IfcReinforcingBarSurfaceEnum> barSurface_3, Entry<double> effectiveDepth_4, Entry<double> nominalBarDiameter_5, Entry<int> barCount_6)
    {
      var crc = new Obtevia.Crc32();

        crc.Add(totalCrossSectionArea_1);
      
        crc.Add(steelGrade_2);
      
        // The enum is hashed as its Data flag byte, plus its value byte only when a value is
        // present, so two entries without a value hash alike whatever placeholder enum they carry.
        crc.Add((byte)barSurface_3.Data);

      if(barSurface_3.Data == DataEntry.Value)
      {
        crc.Add((byte)barSurface_3.Value);
      }      

        crc.Add(effectiveDepth_4);
      
        crc.Add(nominalBarDiameter_5);
      
        crc.Add(barCount_6);
      

      return crc.Inverse;
    }


    /// <summary>
    /// This type adds onto no other object.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var hash = new Crc32();


      hash.Add(TotalCrossSectionArea);
      
      // SteelGrade goes through AddDeepHash with Database and addOns, instead of the plain Add
      // used for the value fields.
      hash.AddDeepHash(Database, SteelGrade, addOns);
      
      hash.Add((byte)BarSurface.Data);

      if(BarSurface.Data == DataEntry.Value)
      {
        hash.Add((byte)BarSurface.Value);
      }      

      hash.Add(EffectiveDepth);
      
      hash.Add(NominalBarDiameter);
      
      hash.Add(BarCount);
      

      // The add-ons stored under this object's IfcId are hashed as a set and folded in last. If
      // the map or the entry is missing, null is passed.
      var addOnOf = addOns != null && addOns.TryGetValue(IfcId, out var l)? l : null;

      hash.Add(Database.DeepHashExpressSet(addOnOf, addOns, true));

      return hash.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if(item == null)
      {
        return false;
      }

      if(!(item is IfcReinforcementBarProperties o))
      {
        return false;
      }


      // Checks run in field order and stop at the first mismatch, so the add-on sets are compared
      // only when all fields agree.
      if(!(TotalCrossSectionArea == o.TotalCrossSectionArea))
      {
        return false;
      }
      
      // SteelGrade is compared through both databases and both add-on maps, not by id equality.
      if(!(Database.DeepEquals(SteelGrade, thisAddOns, o.Database, o.SteelGrade, itemAddOns)))
      {
        return false;
      }
      
      if(!(BarSurface == o.BarSurface))
      {
        return false;
      }
      
      if(!(EffectiveDepth == o.EffectiveDepth))
      {
        return false;
      }
      
      if(!(NominalBarDiameter == o.NominalBarDiameter))
      {
        return false;
      }
      
      if(!(BarCount == o.BarCount))
      {
        return false;
      }
      

      // Each side looks up its add-ons under its own IfcId in its own map; a missing map or entry
      // gives null.
      var thisAddOnOf = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisL)? thisL : null;
      var itemAddOnOf = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var itemL)? itemL : null;

      return Database.DeepEqualsExpressSet(thisAddOnOf, thisAddOns, o.Database, itemAddOnOf, itemAddOns, true);
    }
  }
}
