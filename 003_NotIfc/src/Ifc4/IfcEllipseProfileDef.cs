/*
 * Represents an ellipse profile: a profile type, a profile name, a position and two semi-axis
 * lengths. Objects enter a database through the public constructor, through Spawn (which reuses an
 * existing object with the same content), through parsing of positional text arguments, or through
 * the two copy paths. AddCopyTo remaps ids one to one, while SpawnDeepCopyTo spawns referenced
 * objects first and reuses deep-equal matches in the target. A CRC over the fields is computed
 * before construction and passed down. Existing candidates are looked up by that CRC, and DeepHash
 * and DeepEquals then compare referenced objects by their content rather than by their ids.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Obtevia;



namespace NotIfc.Ifc4
{
  /// <remarks>
  /// https://standards.buildingsmart.org/IFC/DEV/IFC4_3/FINAL/HTML/link/ifcellipseprofiledef.htm
  /// </remarks>
	public sealed class IfcEllipseProfileDef : IfcParameterizedProfileDef
	{
    /// <summary>
    /// Semi-axis lengths are plain numbers, so they take part in hashing and equality by value and
    /// never need id remapping during copies.
    /// </summary>
    public readonly Entry<double> SemiAxis1;
    public readonly Entry<double> SemiAxis2;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcEllipseProfileDef;
    }

    /// <summary>
    /// Computes the content hash from the arguments, then registers the finished object in the
    /// database; the private constructor below skips registration.
    /// </summary>
    public IfcEllipseProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1,Entry<IfcId> profileName_2,Entry<IfcId> position_3,Entry<double> semiAxis1_4,Entry<double> semiAxis2_5)
      : this(database, id, profileType_1,profileName_2,position_3,semiAxis1_4,semiAxis2_5, ComputeContentHash(profileType_1,profileName_2,position_3,semiAxis1_4,semiAxis2_5))
    {
      AddToDatabase();
    }
    
    /// <summary>
    /// Does not register the object, so it can build probe objects with a null database for
    /// duplicate lookup, or objects that are registered explicitly later.
    /// </summary>
    private IfcEllipseProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1,Entry<IfcId> profileName_2,Entry<IfcId> position_3,Entry<double> semiAxis1_4,Entry<double> semiAxis2_5, uint contentHash)
      : base(database, id, profileType_1,profileName_2,position_3, contentHash)
    {
      SemiAxis1 = semiAxis1_4;
      SemiAxis2 = semiAxis2_5;
    }

    /// <summary>
    /// Returns an existing object when the database reports matches for the probe's content,
    /// choosing the one with the smallest id; otherwise it creates and registers a new object at
    /// MaxIfcId() + 1.
    /// </summary>
    public static IfcEllipseProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1,Entry<IfcId> profileName_2,Entry<IfcId> position_3,Entry<double> semiAxis1_4,Entry<double> semiAxis2_5)
    { 
      uint contentHash = ComputeContentHash(profileType_1,profileName_2,position_3,semiAxis1_4,semiAxis2_5);
      // The probe has a null database and a null id and is never registered; it only carries the
      // fields and hash for the lookup.
      var existing = db.ExistingIfcId(new IfcEllipseProfileDef(null, IfcId.Null, profileType_1,profileName_2,position_3,semiAxis1_4,semiAxis2_5, contentHash));
      if (null != existing)
        return (IfcEllipseProfileDef)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      var spawned = new IfcEllipseProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1,profileName_2,position_3,semiAxis1_4,semiAxis2_5, contentHash);
      spawned.AddToDatabase();
      return spawned;
    }

    /// <summary>
    /// Parses five positional arguments in order; a missing trailing argument is parsed as "$". For
    /// example, a list of three strings reads both semi-axes from "$". On a parse failure it logs
    /// an error, sets the flag to false and substitutes a Null entry, and it still builds and
    /// registers the object.
    /// </summary>
    public static (bool,IfcBase) TryEllipseProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			string s;
			bool ret = true;

			s = ((0 < data.Count) ? (data[0]) : ("$"));
      Entry<Ifc4.IfcProfileTypeEnum> ar_0;
			if (!ImportIO.TryFromIfcString(s, out ar_0))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcEllipseProfileDef " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcProfileTypeEnum> from " + s);
				ar_0 = new Entry<Ifc4.IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
			}

			s = ((1 < data.Count) ? (data[1]) : ("$"));
      Entry<IfcId> ar_1;
			if (!ImportIO.TryFromIfcString(s, out ar_1))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcEllipseProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ar_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = ((2 < data.Count) ? (data[2]) : ("$"));
      Entry<IfcId> ar_2;
			if (!ImportIO.TryFromIfcString(s, out ar_2))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcEllipseProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ar_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = ((3 < data.Count) ? (data[3]) : ("$"));
      Entry<double> ar_3;
			if (!ImportIO.TryFromIfcString(s, out ar_3))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcEllipseProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				ar_3 = new Entry<double>(DataEntry.Null, default);
			}

			s = ((4 < data.Count) ? (data[4]) : ("$"));
      Entry<double> ar_4;
			if (!ImportIO.TryFromIfcString(s, out ar_4))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcEllipseProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				ar_4 = new Entry<double>(DataEntry.Null, default);
			}

			return (ret, new IfcEllipseProfileDef(database, id, ar_0, ar_1, ar_2, ar_3, ar_4));
		}

    public override string ToString()
    {
			// Only ProfileName is written through SelectToIfcString with the database; the other
			// fields format themselves.
			return IfcId.ToIfcString() + "= IFCELLIPSEPROFILEDEF(" + (ProfileType.ToIfcString() + "," + ImportIO.SelectToIfcString(ProfileName, Database) + "," + Position.ToIfcString() + "," + SemiAxis1.ToIfcString() + "," + SemiAxis2.ToIfcString()) + ");";
    }
    
    /// <summary>
    /// The semi-axes hold no references, so the only referenced ids are the ones the base class
    /// reports.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
    
    /// <summary>
    /// Looks up this object's id and its two reference fields in the map, keeps the enum and the
    /// doubles as they are, and registers the copy in the other database through the public
    /// constructor.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId ll_id = IfcId.IfcIdCopy(map);
      Entry<IfcId> ll_profileName2 = ProfileName.IfcIdCopy(map);
      Entry<IfcId> ll_position3 = Position.IfcIdCopy(map);
      new IfcEllipseProfileDef(other, ll_id, ProfileType,ll_profileName2,ll_position3,SemiAxis1,SemiAxis2);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // An object that is already in the map has been copied or matched before, so a repeat call
      // does nothing.
      if (!map.ContainsKey(IfcId))
      {
        // Referenced objects are spawned into the target first, so the hash and the candidate
        // lookup use their target-side ids.
        Entry<IfcId> newProfileName2 = ProfileName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> newPosition3 = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        uint contentHash = ComputeContentHash(ProfileType,newProfileName2,newPosition3,SemiAxis1,SemiAxis2);
        var existing = target.ExistingIfcId(new IfcEllipseProfileDef(null, IfcId.Null, ProfileType,newProfileName2,newPosition3,SemiAxis1,SemiAxis2, contentHash));
        if (null != existing)
        {
          // Candidates are tried in ascending id order, and the first one that is deep-equal is
          // reused, so the lowest matching id wins.
          foreach (var exid in existing.OrderBy(x => x.Id))
          {
            IfcEllipseProfileDef existingRec = (IfcEllipseProfileDef)target.GetObject(exid);
            if (DeepEquals(thisAddOns, existingRec, targetAddOns, false))
            {
              map.Add(IfcId, exid);
              return;
            }
          }
        }
        IfcEllipseProfileDef spawnedSpawn = new IfcEllipseProfileDef(target, new IfcId(target.MaxIfcId() + 1), ProfileType,newProfileName2,newPosition3,SemiAxis1,SemiAxis2, contentHash);
        spawnedSpawn.AddToDatabase();
        // The mapping is recorded before the add-ons are spawned, so any map lookup of this id
        // during that step finds the new copy.
        map.Add(IfcId, spawnedSpawn.IfcId);
        // Add-ons attached to this source object are spawned onto the new object's id; ids that no
        // longer resolve to an object are skipped.
        if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnThis) && null != addOnThis)
        {
          foreach (IfcBase item in addOnThis.Select(id => Database.GetObject(id)).Where(x => null != x))
          {
            item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawnedSpawn.IfcId);
          }
        }
      }
    }
    
    /// <summary>
    /// Does nothing, and AddOnTo returns nothing, so this type never takes part as an add-on
    /// itself.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }
    
    /// <summary>
    /// This type has no identity fields beyond its content, so same data means same content.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }
    
    public override bool SameContent(IIfcBase item)
    {
      // Compares entries directly, so references match only by id, not by the content of the
      // referenced objects.
      if (null != item && item is IfcEllipseProfileDef x && ProfileType == x.ProfileType
          && ProfileName == x.ProfileName
          && Position == x.Position
            && SemiAxis1 == x.SemiAxis1
            && SemiAxis2 == x.SemiAxis2)
        return true;
      return false;
    }

    /// <summary>
    /// Hashes the Data flag of the profile type and adds its value only when Data is Value, so two
    /// Null entries with different leftover values hash the same. The other four entries are added
    /// as they are.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1,Entry<IfcId> profileName_2,Entry<IfcId> position_3,Entry<double> semiAxis1_4,Entry<double> semiAxis2_5)
    { 
      Crc32 contentCrc = new Obtevia.Crc32();
      contentCrc.Add((byte)profileType_1.Data);
      if (profileType_1.Data == DataEntry.Value)
        contentCrc.Add((byte)profileType_1.Value);
      contentCrc.Add(profileName_2);
      contentCrc.Add(position_3);
      contentCrc.Add(semiAxis1_4);
      contentCrc.Add(semiAxis2_5);
      return contentCrc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Mirrors ComputeContentHash but replaces the two references with the deep hashes of their
    /// targets, then adds the hash of the add-on set listed for this id; a null dictionary gives a
    /// null set.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Obtevia.Crc32 s = new Obtevia.Crc32();
      s.Add((byte)ProfileType.Data);
      if (ProfileType.Data == DataEntry.Value)
        s.Add((byte)ProfileType.Value);
      s.AddDeepHash(Database, ProfileName, addOns);
      s.AddDeepHash(Database, Position, addOns);
      s.Add(SemiAxis1);
      s.Add(SemiAxis2);
      List<IfcId> addOnsThis = (null != addOns && addOns.TryGetValue(IfcId, out List<IfcId> dic)) ? dic : null;
      s.Add(Database.DeepHashExpressSet(addOnsThis, addOns, true));
      return s.Inverse;
    }

    /// <summary>
    /// Runs the cheap checks (type, enum, doubles) alongside the deep reference comparisons, stops
    /// at the first mismatch, and compares the add-on sets of both objects last; the two objects
    /// may live in different databases.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (null == item)
        return false;
      if (!(item is IfcEllipseProfileDef s))
        return false;
      if (ProfileType != s.ProfileType)
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, s.Database, s.ProfileName, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, s.Database, s.Position, itemAddOns))
        return false;
      if (SemiAxis1 != s.SemiAxis1)
        return false;
      if (SemiAxis2 != s.SemiAxis2)
        return false;
      List<IfcId> addOnsThis = (null != thisAddOns && thisAddOns.TryGetValue(IfcId, out List<IfcId> dic)) ? dic : null;
      List<IfcId> addOnsItem = (null != itemAddOns && itemAddOns.TryGetValue(s.IfcId, out List<IfcId> dic2)) ? dic2 : null;
      return Database.DeepEqualsExpressSet(addOnsThis, thisAddOns, s.Database, addOnsItem, itemAddOns, true);
    }
	}
}
