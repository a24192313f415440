/*
 * Holds one sound property set in an IfcDatabase: the global id, owner history, name and
 * description, plus an attenuation flag, a scale enum and a set of ids for sound values. Objects
 * come from parsing, from Spawn, which refuses a global id already present, or from AddCopyTo into
 * another database. Public construction always registers the object through AddToDatabase. The
 * content hash and SameContent both leave out GlobalId and OwnerHistory, while SameData also
 * requires those two to match. DeepHash and DeepEquals follow Name, Description and the
 * SoundValues ids through the database, and treat add-on lists as sets.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
  // ENTITY IfcSoundProperties
  // SUBTYPE OF (IfcPropertySetDefinition);
  //   IsAttenuating        : BOOLEAN;
  //   SoundScale           : IfcSoundScaleEnum;
  //   SoundValues          : SET OF IfcSoundValue;
  // END_ENTITY;
  public sealed class IfcSoundProperties : IfcPropertySetDefinition
  {
    // Members
    public readonly Entry<bool> IsAttenuating;
    /// <summary>
    /// The scale enum entry is hashed from its state, and from its value only when it has one.
    /// </summary>
    public readonly Entry<IfcSoundScaleEnum> SoundScale;
    /// <summary>
    /// Holds ids of other objects; ReferencedIfcIds and AddCopyTo both walk this collection.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> SoundValues;

    // Read-only
    public override IfcClassId ClassId() { return IfcClassId.IfcSoundProperties; }

    // Constructor
    //
    public IfcSoundProperties(IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<bool> isAttenuating_5,
      Entry<IfcSoundScaleEnum> soundScale_6,
      Entry<ReadOnlyCollection<IfcId>> soundValues_7)
        : this(database, id,
            globalId_1,
            ownerHistory_2,
            name_3,
            description_4,

            isAttenuating_5,
            soundScale_6,
            soundValues_7,
            ComputeContentHash(
                name_3,
                description_4,

                isAttenuating_5,
                soundScale_6,
                soundValues_7))
    {
      // Registration comes last, after every field has been set by the private constructor.
      AddToDatabase();
    }

    /// <summary>
    /// Receives the precomputed hash and does not register the object; only the public constructor
    /// and its callers add it.
    /// </summary>
    private IfcSoundProperties(IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,

      Entry<bool> isAttenuating_5,
      Entry<IfcSoundScaleEnum> soundScale_6,
      Entry<ReadOnlyCollection<IfcId>> soundValues_7,
      uint contentHash) : base(database, id,
          globalId_1,
          ownerHistory_2,
          name_3,
          description_4,

          contentHash)
    {
      IsAttenuating = isAttenuating_5;
      SoundScale = soundScale_6;
      SoundValues = soundValues_7;
    }

    // Methods
    //

    public static IfcSoundProperties Spawn(IfcDatabase db,
       QGuid globalId_1,
       Entry<IfcId> ownerHistory_2,
       Entry<IfcId> name_3,
       Entry<IfcId> description_4,

       Entry<bool> isAttenuating_5,
       Entry<IfcSoundScaleEnum> soundScale_6,
       Entry<ReadOnlyCollection<IfcId>> soundValues_7)
    {
      // Guards uniqueness by global id before a new id is taken; a clash throws and nothing is
      // added.
      if (db.GetIfcIdForGuid(globalId_1) != null)
        throw new Exception("IfcSoundProperties.Spawn : database already contains guid " + globalId_1.IfcGuid);

      // The new id is one past the current maximum: a maximum of 99 gives 100. The public
      // constructor registers the result.
      return new IfcSoundProperties(db, new IfcId(db.MaxIfcId() + 1),
          globalId_1,
          ownerHistory_2,
          name_3,
          description_4,

          isAttenuating_5,
          soundScale_6,
          soundValues_7);
    }

    /// <summary>
    /// data[0] is not read, because the global id arrives as the globalId_1 parameter. Fields are
    /// read from data[1] to data[6], in order.
    /// </summary>
    public static (bool pass, IfcBase value) TrySoundPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      string s;
      bool ret = true;

      // A missing trailing field reads as "$", the STEP mark for an unset value, instead of
      // indexing past the list.
      s = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
      {
        ret = false;
        Obtevia.Messages.Handle(Messages.Type.Error, "IfcSoundProperties " + ImportIO.ToIfcString(id) +
          " : Cannot parse Entry<IfcId> from " + s);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      s = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
      {
        ret = false;
        Obtevia.Messages.Handle(Messages.Type.Error, "IfcSoundProperties " + ImportIO.ToIfcString(id) +
          " : Cannot parse Entry<IfcId> from " + s);
        name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      s = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
      {
        ret = false;
        Obtevia.Messages.Handle(Messages.Type.Error, "IfcSoundProperties " + ImportIO.ToIfcString(id) +
          " : Cannot parse Entry<IfcId> from " + s);
        description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      s = (4 < data.Count) ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<bool> isAttenuating_5))
      {
        ret = false;
        Obtevia.Messages.Handle(Messages.Type.Error, "IfcSoundProperties " + ImportIO.ToIfcString(id) +
          " : Cannot parse Entry<bool> from " + s);
        // On failure the entry gets state Null and a placeholder value, and pass becomes false,
        // but parsing goes on.
        isAttenuating_5 = new Entry<bool>(DataEntry.Null, false);
      }

      s = (5 < data.Count) ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcSoundScaleEnum> soundScale_6))
      {
        ret = false;
        Obtevia.Messages.Handle(Messages.Type.Error, "IfcSoundProperties " + ImportIO.ToIfcString(id) +
          " : Cannot parse Entry<Ifc2x3.IfcSoundScaleEnum> from " + s);
        soundScale_6 = new Entry<IfcSoundScaleEnum>(DataEntry.Null, IfcSoundScaleEnum.NULL);
      }

      s = (6 < data.Count) ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> soundValues_7))
      {
        ret = false;
        Obtevia.Messages.Handle(Messages.Type.Error, "IfcSoundProperties " + ImportIO.ToIfcString(id) +
          " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        // The fallback collection is ImportIO.EmptyIfcIdCollection, so SoundValues is never left
        // unset after a failure.
        soundValues_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      // The object is built and registered even when some fields failed, so the caller can check
      // pass and still use value.
      IfcBase value = new IfcSoundProperties(database, id,
        globalId_1,
        ownerHistory_2,
        name_3,
        description_4,

        isAttenuating_5,
        soundScale_6,
        soundValues_7);

      return (ret, value);
    }

    public override string ToString()
    {
      // Name and Description are written through SelectToIfcString with the database; the other
      // fields are written from their entries alone.
      return ImportIO.ToIfcString(IfcId) + "= IFCSOUNDPROPERTIES(" +
            global::ImportIO.ToIfcString(GlobalId) + "," +
            ImportIO.ToIfcString(OwnerHistory) + "," +
            ImportIO.SelectToIfcString(Name, Database) + "," +
            ImportIO.SelectToIfcString(Description, Database) + "," +
            ImportIO.ToIfcString(IsAttenuating) + "," +
            ImportIO.ToIfcString(SoundScale) + "," +
            ImportIO.ToIfcString(SoundValues) + ");";
    }

    // IIfcBase
    //
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var i in base.ReferencedIfcIds())
        yield return i;
      // Ids are yielded only when the collection has a value, and null ids are skipped. An unset
      // SoundValues adds nothing to the base's references.
      if (SoundValues.Data == DataEntry.Value && SoundValues.Value != null)
        foreach (var i in SoundValues.Value.Where(id => !id.IsNull))
          yield return i;
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Every id-bearing field is remapped through map. GlobalId, IsAttenuating and SoundScale
      // carry over unchanged.
      IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
      Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> name_3 = Name.IfcIdCopy(map);
      Entry<IfcId> description_4 = Description.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> soundValues_7 = SoundValues.IfcIdCopy(map);
      // The public constructor registers the copy in the other database, so the reference is not
      // kept.
      new IfcSoundProperties(other, id,
        GlobalId,
        ownerHistory_2,
        name_3,
        description_4,

        IsAttenuating,
        SoundScale,
        soundValues_7);
    }

    public override bool SameData(IIfcBase item)
    {
      // Identity fields must match first; only then are the remaining attributes compared by
      // SameContent.
      if (item is IfcSoundProperties t)
        if (GlobalId == t.GlobalId && OwnerHistory == t.OwnerHistory)
        {
          return SameContent(t);
        }

      return false;
    }

    public override bool SameContent(IIfcBase item)
    {
      // SoundValues is compared with ContentEquals, while the other fields use ==.
      if (item is IfcSoundProperties t)
        return Name == t.Name &&
          Description == t.Description &&
          IsAttenuating == t.IsAttenuating &&
          SoundScale == t.SoundScale &&
          SoundValues.ContentEquals(t.SoundValues);

      return false;
    }

    /// <summary>
    /// Leaves out GlobalId and OwnerHistory, matching SameContent, so two sets that differ only in
    /// identity get the same hash.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<bool> isAttenuating_5, Entry<IfcSoundScaleEnum> soundScale_6, Entry<ReadOnlyCollection<IfcId>> soundValues_7)
    {
      var crc = new Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(isAttenuating_5);
      // The state byte always goes in, and the enum byte only for a real value. Two unset entries
      // therefore hash the same whatever placeholder they hold.
      crc.Add((byte)soundScale_6.Data);
      if (soundScale_6.Data == DataEntry.Value)
        crc.Add((byte)soundScale_6.Value);
      crc.Add(soundValues_7);
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Id fields go through AddDeepHash with the database and addOns; plain fields are added
    /// directly; the add-on list for this id is hashed last.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.Add(IsAttenuating);
      // Uses the same state-then-value rule as ComputeContentHash, so an unset scale contributes
      // only its state.
      crc.Add((byte)SoundScale.Data);
      if (SoundScale.Data == DataEntry.Value)
        crc.Add((byte)SoundScale.Value);
      // SoundValues is hashed through its referenced objects rather than its raw id numbers.
      crc.AddDeepHash(Database, SoundValues, addOns);
      // A null map or a missing key leaves thisAdd null before it is passed to the set hash.
      List<IfcId> thisAdd = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> tmpthis)) ? tmpthis : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAdd, addOns, true));
      return crc.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
      Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // Fields are checked in declaration order, and the first mismatch returns false.
      if (item == null)
        return false;

      if (!(item is IfcSoundProperties o))
        return false;

      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))
        return false;

      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns))
        return false;

      if (IsAttenuating != o.IsAttenuating)
        return false;

      // Flag and scale are value fields, so they are compared directly without a database.
      if (SoundScale != o.SoundScale)
        return false;

      // The SoundValues collections are compared through each side's own database and add-on map.
      if (!ImportDeepComparison.DeepEquals(Database, SoundValues, thisAddOns, o.Database, o.SoundValues, itemAddOns))
        return false;

      List<IfcId> thisAdd = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tmpthis)) ? tmpthis : null;
      List<IfcId> itemAdd = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> tmpitem)) ? tmpitem : null;
      // Add-on lists are compared last, as sets, after every field matched.
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAdd, thisAddOns, o.Database, itemAdd, itemAddOns, true);
    }
  }
}
