/*
 * Represents one sound-value property set record held in an IfcDatabase. It has three attributes
 * of its own on top of the inherited guid, owner history, name and description. Records come from
 * Spawn, from TrySoundValueFromIfcString while reading STEP text, or from AddCopyTo. Each of these
 * goes through the public constructor, which computes a CRC of the content attributes before the
 * base constructor runs and then registers the object with AddToDatabase. ToString writes the
 * attributes in the same positions the parser reads them. SameContent, ComputeContentHash,
 * DeepHash and DeepEquals all leave out GlobalId and OwnerHistory, so two records that differ only
 * there count as equal in content.
 */
namespace NotIfc.Ifc2x3
{
  public sealed class IfcSoundValue : IfcPropertySetDefinition
  {
    /// <summary>
    /// Read with the plain TryFromIfcString and written with ToIfcString. ReferencedIfcIds yields
    /// it only when it holds a non-null id.
    /// </summary>
    public readonly Entry<IfcId /* IfcValue */> SoundLevelTimeSeries;
    /// <summary>
    /// A number rather than an id, so AddCopyTo never remaps it, ReferencedIfcIds never lists it,
    /// and DeepEquals compares it by value.
    /// </summary>
    public readonly Entry<double> Frequency;
    /// <summary>
    /// Parsed with TrySelectFromIfcString against the database and written with SelectToIfcString.
    /// SoundLevelTimeSeries uses the plain id forms for both instead.
    /// </summary>
    public readonly Entry<IfcId /* SELECT (IfcFrequencyProperty, IfcReferenceValue, IfcTable) */> SoundLevelSingleValue;
    public override IfcClassId ClassId() { return IfcClassId.IfcSoundValue; }
    /// <summary>
    /// Hashes the five content attributes and passes the hash to the private constructor.
    /// AddToDatabase runs only after every field is set, so each object built here is registered in
    /// database. No id or guid check happens in this constructor; Spawn checks the guid before
    /// calling it.
    /// </summary>
    public IfcSoundValue(
      IfcDatabase database,
      IfcId id,
      Obtevia.QGuid globalId_1,
      Entry<IfcId /* IfcOwnerHistory */> ownerHistory_2,
      Entry<IfcId /* IfcLabel */> name_3,
      Entry<IfcId /* IfcText */> description_4,
      Entry<IfcId /* IfcValue */> soundLevelTimeSeries_5,
      Entry<double> frequency_6,
      Entry<IfcId /* SELECT (IfcFrequencyProperty, IfcReferenceValue, IfcTable) */> soundLevelSingleValue_7
    ) : this(
      database,
      id,
      globalId_1,
      ownerHistory_2,
      name_3,
      description_4,
      soundLevelTimeSeries_5,
      frequency_6,
      soundLevelSingleValue_7,
      ComputeContentHash(
        name_3,
        description_4,
        soundLevelTimeSeries_5,
        frequency_6,
        soundLevelSingleValue_7
      )
    ) { AddToDatabase(); }
    /// <summary>
    /// Takes the precomputed hash so it can reach the base constructor. It does not register the
    /// object; the public constructor does that.
    /// </summary>
    private IfcSoundValue(
      IfcDatabase database,
      IfcId id,
      Obtevia.QGuid globalId_1,
      Entry<IfcId /* IfcOwnerHistory */> ownerHistory_2,
      Entry<IfcId /* IfcLabel */> name_3,
      Entry<IfcId /* IfcText */> description_4,
      Entry<IfcId /* IfcValue */> soundLevelTimeSeries_5,
      Entry<double> frequency_6,
      Entry<IfcId /* SELECT (IfcFrequencyProperty, IfcReferenceValue, IfcTable) */> soundLevelSingleValue_7,
      uint contentHash
    ) : base(
      database,
      id,
      globalId_1,
      ownerHistory_2,
      name_3,
      description_4,
      contentHash
    )
    {
      SoundLevelTimeSeries = soundLevelTimeSeries_5;
      Frequency = frequency_6;
      SoundLevelSingleValue = soundLevelSingleValue_7;
    }
    /// <summary>
    /// Throws when the guid is already mapped to an id. Otherwise it takes MaxIfcId()+1 as the new
    /// id, so if the highest id in db is 41, the new record gets 42.
    /// </summary>
    public static IfcSoundValue Spawn(
      IfcDatabase db,
      Obtevia.QGuid globalId_1,
      Entry<IfcId /* IfcOwnerHistory */> ownerHistory_2,
      Entry<IfcId /* IfcLabel */> name_3,
      Entry<IfcId /* IfcText */> description_4,
      Entry<IfcId /* IfcValue */> soundLevelTimeSeries_5,
      Entry<double> frequency_6,
      Entry<IfcId /* SELECT (IfcFrequencyProperty, IfcReferenceValue, IfcTable) */> soundLevelSingleValue_7
    )
    {
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
      {
        throw new System.Exception("IfcSoundValue.Spawn : database already contains guid " + globalId_1.IfcGuid);
      }
      return new IfcSoundValue(
        db,
        new IfcId(db.MaxIfcId() + 1),
        globalId_1,
        ownerHistory_2,
        name_3,
        description_4,
        soundLevelTimeSeries_5,
        frequency_6,
        soundLevelSingleValue_7
      );
    }
    /// <summary>
    /// data[0] is the GlobalId, which arrives already parsed as globalId_1, so reading starts at
    /// index 1. A failed attribute logs a warning, clears success and falls back to a Null entry.
    /// The method therefore always returns an object, and the flag tells the caller whether any
    /// attribute was lost.
    /// </summary>
    public static (bool, IfcBase) TrySoundValueFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
    {
      var success = true;
      // A list shorter than seven reads its missing trailing attributes as "$", the STEP unset
      // token. With four strings, indices 4 to 6 all become "$".
      var s_ownerHistory_2 = 1 < data.Count ? data[1] : "$";
      var s_name_3 = 2 < data.Count ? data[2] : "$";
      var s_description_4 = 3 < data.Count ? data[3] : "$";
      var s_soundLevelTimeSeries_5 = 4 < data.Count ? data[4] : "$";
      var s_frequency_6 = 5 < data.Count ? data[5] : "$";
      var s_soundLevelSingleValue_7 = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(s_ownerHistory_2, out Entry<IfcId> ownerHistory_2))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcSoundValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_ownerHistory_2);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      if (!ImportIO.TryFromIfcString(s_name_3, out Entry<IfcId> name_3))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcSoundValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_name_3);
        name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      if (!ImportIO.TryFromIfcString(s_description_4, out Entry<IfcId> description_4))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcSoundValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_description_4);
        description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      if (!ImportIO.TryFromIfcString(s_soundLevelTimeSeries_5, out Entry<IfcId> soundLevelTimeSeries_5))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcSoundValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_soundLevelTimeSeries_5);
        soundLevelTimeSeries_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      // The 0.0 here is only the payload of a Null entry, so Data still tells it apart from a
      // parsed zero.
      if (!ImportIO.TryFromIfcString(s_frequency_6, out Entry<double> frequency_6))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcSoundValue " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s_frequency_6);
        frequency_6 = new Entry<double>(DataEntry.Null, 0.0);
      }
      if (!ImportIO.TrySelectFromIfcString(s_soundLevelSingleValue_7, database, out Entry<IfcId> soundLevelSingleValue_7))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcSoundValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s_soundLevelSingleValue_7);
        soundLevelSingleValue_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      // The object is built through the public constructor, so it is added to the database even
      // when success is false.
      return (success, new IfcSoundValue(database, id, globalId_1, ownerHistory_2, name_3, description_4, soundLevelTimeSeries_5, frequency_6, soundLevelSingleValue_7));
    }
    /// <summary>
    /// Writes attributes 0 to 6 in the order the importer reads them. Reordering them here would
    /// misalign the output when it is parsed again.
    /// </summary>
    public override string ToString()
    {
      return
        this.IfcId.ToIfcString() + "= IFCSOUNDVALUE(" +
        /*      0 GlobalId : IfcGloballyUniqueId                           */ GlobalId.ToIfcString() + "," +
        /*      1 OwnerHistory : IfcOwnerHistory                           */ OwnerHistory.ToIfcString() + "," +
        /*      2 Name : OPTIONAL IfcLabel                                 */ Name.SelectToIfcString(Database) + "," +
        /*      3 Description : OPTIONAL IfcText                           */ Description.SelectToIfcString(Database) + "," +
        /*      4 SoundLevelTimeSeries : OPTIONAL IfcValue                 */ SoundLevelTimeSeries.ToIfcString() + "," +
        /*      5 Frequency : OPTIONAL REAL                                */ Frequency.ToIfcString() + "," +
        /*      6 SoundLevelSingleValue : OPTIONAL IfcValue                */ SoundLevelSingleValue.SelectToIfcString(Database) + ");";
    }
    /// <summary>
    /// Yields the base references first. Each of the two id attributes follows only when it holds a
    /// value whose id is not null; unset or Null entries add nothing.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var i in base.ReferencedIfcIds()) { yield return i; }
      if (SoundLevelTimeSeries.Data == DataEntry.Value &&
        SoundLevelTimeSeries.Value is IfcId SoundLevelTimeSeries_reference1 && !SoundLevelTimeSeries_reference1.IsNull) { yield return SoundLevelTimeSeries_reference1; }
      if (SoundLevelSingleValue.Data == DataEntry.Value &&
        SoundLevelSingleValue.Value is IfcId SoundLevelSingleValue_reference1 && !SoundLevelSingleValue_reference1.IsNull) { yield return SoundLevelSingleValue_reference1; }
    }
    /// <summary>
    /// Recreates this record in other, translating the record id and every id-valued attribute
    /// through map. Frequency and GlobalId pass through unchanged. The constructor registers the
    /// copy in other, so nothing needs returning.
    /// </summary>
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var copy_id = this.IfcId.IfcIdCopy(map);
      var copy_ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var copy_name_3 = Name.IfcIdCopy(map);
      var copy_description_4 = Description.IfcIdCopy(map);
      var copy_soundLevelTimeSeries_5 = SoundLevelTimeSeries.IfcIdCopy(map);
      var copy_soundLevelSingleValue_7 = SoundLevelSingleValue.IfcIdCopy(map);
      new IfcSoundValue(
        other,
        copy_id,
        GlobalId,
        copy_ownerHistory_2,
        copy_name_3,
        copy_description_4,
        copy_soundLevelTimeSeries_5,
        Frequency,
        copy_soundLevelSingleValue_7
      );
    }
    /// <summary>
    /// Requires the same guid and owner history, then defers to SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null) return false;
      if (!(item is IfcSoundValue typedItem)) return false;
      if (GlobalId != typedItem.GlobalId) return false;
      if (OwnerHistory != typedItem.OwnerHistory) return false;
      return SameContent(typedItem);
    }
    /// <summary>
    /// Compares id attributes as stored ids rather than by what they point to. DeepEquals is the
    /// comparison that follows references.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      if (!(item is IfcSoundValue typedItem)) return false;
      if (Name != typedItem.Name) return false;
      if (Description != typedItem.Description) return false;
      if (SoundLevelTimeSeries != typedItem.SoundLevelTimeSeries) return false;
      if (Frequency != typedItem.Frequency) return false;
      if (SoundLevelSingleValue != typedItem.SoundLevelSingleValue) return false;
      return true;
    }
    /// <summary>
    /// Covers the same five attributes that SameContent compares, so equal content yields an equal
    /// hash.
    /// </summary>
    private static uint ComputeContentHash(
      Entry<IfcId /* IfcLabel */> name_3,
      Entry<IfcId /* IfcText */> description_4,
      Entry<IfcId /* IfcValue */> soundLevelTimeSeries_5,
      Entry<double> frequency_6,
      Entry<IfcId /* SELECT (IfcFrequencyProperty, IfcReferenceValue, IfcTable) */> soundLevelSingleValue_7
    )
    {
      var crc = new Obtevia.Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, soundLevelTimeSeries_5);
      ImportIO.Add(crc, frequency_6);
      ImportIO.Add(crc, soundLevelSingleValue_7);
      return crc.Inverse;
    }
    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }
    /// <summary>
    /// Follows references through Database and addOns instead of using raw ids, and adds Frequency
    /// by value. The add-on set for this id is mixed in last.
    /// </summary>
    public override uint DeepHash(
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns,
      bool callAsAddOn
    )
    {
      var crc = new Obtevia.Crc32();
      /*      0 Name : OPTIONAL IfcLabel                                 */ crc.AddDeepHash(Database, Name, addOns);
      /*      1 Description : OPTIONAL IfcText                           */ crc.AddDeepHash(Database, Description, addOns);
      /*      2 SoundLevelTimeSeries : OPTIONAL IfcValue                 */ crc.AddDeepHash(Database, SoundLevelTimeSeries, addOns);
      /*      3 Frequency : OPTIONAL REAL                                */ crc.Add(Frequency);
      /*      4 SoundLevelSingleValue : OPTIONAL IfcValue                */ crc.AddDeepHash(Database, SoundLevelSingleValue, addOns);
      // A null dictionary and a missing key both give a null list.
      System.Collections.Generic.List<IfcId> x_addOns = (addOns != null && addOns.TryGetValue(this.IfcId, out var ao)) ? ao : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, x_addOns, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// Checks the same attributes in the same order as DeepHash, resolving each side in its own
    /// database. It returns false at the first mismatch and finally compares both add-on lists as
    /// sets.
    /// </summary>
    public override bool DeepEquals(
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
      IIfcBase item,
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns,
      bool callAsAddOn
    )
    {
      if (item == null) return false;
      if (!(item is IfcSoundValue typedItem)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, SoundLevelTimeSeries, thisAddOns, typedItem.Database, typedItem.SoundLevelTimeSeries, itemAddOns)) return false;
      if (Frequency != typedItem.Frequency) return false;
      if (!ImportDeepComparison.DeepEquals(Database, SoundLevelSingleValue, thisAddOns, typedItem.Database, typedItem.SoundLevelSingleValue, itemAddOns)) return false;
      System.Collections.Generic.List<IfcId> x_ao = ((thisAddOns != null) && thisAddOns.TryGetValue(this.IfcId, out var _x_ao)) ? _x_ao : null;
      System.Collections.Generic.List<IfcId> item_ao = ((itemAddOns != null) && itemAddOns.TryGetValue(typedItem.IfcId, out var _item_ao)) ? _item_ao : null;
      if (!NotIfc.SharedDeepComparison.DeepEqualsExpressSet(Database, x_ao, thisAddOns, typedItem.Database, item_ao, itemAddOns, true)) return false;
      return true;
    }
  }
}
