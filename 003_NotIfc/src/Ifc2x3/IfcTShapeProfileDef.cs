using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// IfcTShapeProfileDef
  ///The T-shape profile consists of a web and a single flange. The cross section is defined with reference to a local placement in 2D space.
  /// </summary>
  public sealed class IfcTShapeProfileDef : IfcParameterizedProfileDef
  {
    /// <summary>
    /// Depth
    /// 
    /// definition: The overall height of the Tee, measured parallel to the Y-axis.
    /// </summary>
    public readonly Entry<double> Depth;

    /// <summary>
    /// FlangeWidth
    /// 
    /// definition: The flange width, measured parallel to the X-axis.
    /// </summary>
    public readonly Entry<double> FlangeWidth;

    /// <summary>
    /// WebThickness
    /// 
    /// definition: The web thickness of the Tee section, measured perpendicular to the stem.
    /// </summary>
    public readonly Entry<double> WebThickness;

    /// <summary>
    /// FlangeThickness
    /// 
    /// definition: The flange thickness, measured perpendicular to the flange itself.
    /// </summary>
    public readonly Entry<double> FlangeThickness;

    /// <summary>
    /// FilletRadius
    /// 
    /// definition: The fillet radius describes the curvature of tee-section from the stem to the flange.
    /// </summary>
    public readonly Entry<double> FilletRadius;

    /// <summary>
    /// FlangeEdgeRadius
    /// 
    /// definition: The flange edge radius describes the transition curve between flanges edge and tip surface.
    /// </summary>
    public readonly Entry<double> FlangeEdgeRadius;

    /// <summary>
    /// WebEdgeRadius
    /// 
    /// definition: The web edge radius describes the transition curve between webs edge and tip surface.
    /// </summary>
    public readonly Entry<double> WebEdgeRadius;

    /// <summary>
    /// WebSlope
    /// 
    /// definition: The web slope defines the radial angle between the flanges surface and the webs surface. With a zero value the web is perpendicular to the flange.
    /// </summary>
    public readonly Entry<double> WebSlope;

    /// <summary>
    /// FlangeSlope
    /// 
    /// definition: The flange slope defines the radial angle between the flanges surface and the central line representing the X-axis. With a zero value the flange is perpendicular to the web.
    /// </summary>
    public readonly Entry<double> FlangeSlope;

    /// <summary>
    /// CentreOfGravityInY
    /// 
    /// definition: Location of the centre of gravity along the Y-axis, in the profile's coordinate system (the position-coordinate system of the IfcParameterizedProfileDef).
    /// </summary>
    public readonly Entry<double> CentreOfGravityInY;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcTShapeProfileDef;
    }

    /// <summary>
    /// Main constructor of class IfcTShapeProfileDef. This will create an object, compute its hash and add it to the database.
    /// No checks are performed to ensure that the arguments are valid.
    /// </summary>
    public IfcTShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> flangeWidth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> flangeEdgeRadius_9, Entry<double> webEdgeRadius_10, Entry<double> webSlope_11, Entry<double> flangeSlope_12, Entry<double> centreOfGravityInY_13)
      : this(database, id, profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, flangeEdgeRadius_9, webEdgeRadius_10, webSlope_11, flangeSlope_12, centreOfGravityInY_13, ComputeContentHash(profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, flangeEdgeRadius_9, webEdgeRadius_10, webSlope_11, flangeSlope_12, centreOfGravityInY_13))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Constructor of class IfcTShapeProfileDef. Sets the database, id and content hash of the base class
    /// but does not add the object to the database. No checks are performed to ensure that the arguments are valid.
    /// </summary>
    private IfcTShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> flangeWidth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> flangeEdgeRadius_9, Entry<double> webEdgeRadius_10, Entry<double> webSlope_11, Entry<double> flangeSlope_12, Entry<double> centreOfGravityInY_13, uint contentHash)
      : base(database, id, profileType_1, profileName_2, position_3, contentHash)
    {
      Depth = depth_4;
      FlangeWidth = flangeWidth_5;
      WebThickness = webThickness_6;
      FlangeThickness = flangeThickness_7;
      FilletRadius = filletRadius_8;
      FlangeEdgeRadius = flangeEdgeRadius_9;
      WebEdgeRadius = webEdgeRadius_10;
      WebSlope = webSlope_11;
      FlangeSlope = flangeSlope_12;
      CentreOfGravityInY = centreOfGravityInY_13;
    }

    /// <summary>
    /// Returns the existing object with the same content from the database, or creates a new one
    /// with the next free id and adds it to the database.
    /// </summary>
    public static IfcTShapeProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> flangeWidth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> flangeEdgeRadius_9, Entry<double> webEdgeRadius_10, Entry<double> webSlope_11, Entry<double> flangeSlope_12, Entry<double> centreOfGravityInY_13)
    {
      // The three inherited base fields are hashed first, ahead of the ten dimensions, in the same
      // order as the constructor takes them.
      uint contentHash = ComputeContentHash(profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, flangeEdgeRadius_9, webEdgeRadius_10, webSlope_11, flangeSlope_12, centreOfGravityInY_13);
      var existingId = db.ExistingIfcId(new IfcTShapeProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, flangeEdgeRadius_9, webEdgeRadius_10, webSlope_11, flangeSlope_12, centreOfGravityInY_13, contentHash));
      if (existingId != null)
        return (IfcTShapeProfileDef)db.GetObject(new IfcId(existingId.Select(x => x.Id).Min()));
      // New ids are one above the current maximum; gaps are never filled.
      var obj = new IfcTShapeProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, flangeEdgeRadius_9, webEdgeRadius_10, webSlope_11, flangeSlope_12, centreOfGravityInY_13, contentHash);
      obj.AddToDatabase();
      return obj;
    }

    /// <summary>
    /// Parses an IFC ASCII string to construct an object of type IfcTShapeProfileDef.
    /// The construction also issues messages if the ASCII string is not according to the schema.
    /// </summary> 
    public static (bool, IfcBase) TryTShapeProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string str;
      bool success = true;

      // Arguments 0 to 2 belong to the base profile and 3 to 12 to the T-shape, in the order the
      // file format lists them; a missing one reads as "$".
      str = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcProfileTypeEnum> profileType_1))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcProfileTypeEnum> from " + str);
        profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
      }
      str = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> profileName_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> position_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<double> depth_4))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
        // A failed number is stored as Null with 0 behind it; the Null state keeps it apart from a
        // real 0 in hashing and comparison.
        depth_4 = new Entry<double>(DataEntry.Null, 0);
      }
      str = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<double> flangeWidth_5))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
        flangeWidth_5 = new Entry<double>(DataEntry.Null, 0);
      }
      str = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<double> webThickness_6))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
        webThickness_6 = new Entry<double>(DataEntry.Null, 0);
      }
      str = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<double> flangeThickness_7))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
        flangeThickness_7 = new Entry<double>(DataEntry.Null, 0);
      }
      str = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<double> filletRadius_8))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
        filletRadius_8 = new Entry<double>(DataEntry.Null, 0);
      }
      str = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<double> flangeEdgeRadius_9))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
        flangeEdgeRadius_9 = new Entry<double>(DataEntry.Null, 0);
      }
      str = 9 < data.Count ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<double> webEdgeRadius_10))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
        webEdgeRadius_10 = new Entry<double>(DataEntry.Null, 0);
      }
      str = 10 < data.Count ? data[10] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<double> webSlope_11))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
        webSlope_11 = new Entry<double>(DataEntry.Null, 0);
      }
      str = 11 < data.Count ? data[11] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<double> flangeSlope_12))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
        flangeSlope_12 = new Entry<double>(DataEntry.Null, 0);
      }
      str = 12 < data.Count ? data[12] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<double> centreOfGravityInY_13))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
        centreOfGravityInY_13 = new Entry<double>(DataEntry.Null, 0);
      }
      // The object is built and added to the database whatever success is.
      return (success, new IfcTShapeProfileDef(database, id, profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, flangeEdgeRadius_9, webEdgeRadius_10, webSlope_11, flangeSlope_12, centreOfGravityInY_13));
    }

    public override string ToString()
    {
      // ProfileName goes through the SELECT writer although it is parsed as a plain id reference;
      // the order of fields must match the parse order above.
      return ImportIO.ToIfcString(IfcId) + "= IFCTSHAPEPROFILEDEF(" + ImportIO.ToIfcString(ProfileType) + "," + ImportIO.SelectToIfcString(ProfileName, Database) + "," + ImportIO.ToIfcString(Position) + "," + ImportIO.ToIfcString(Depth) + "," + ImportIO.ToIfcString(FlangeWidth) + "," + ImportIO.ToIfcString(WebThickness) + "," + ImportIO.ToIfcString(FlangeThickness) + "," + ImportIO.ToIfcString(FilletRadius) + "," + ImportIO.ToIfcString(FlangeEdgeRadius) + "," + ImportIO.ToIfcString(WebEdgeRadius) + "," + ImportIO.ToIfcString(WebSlope) + "," + ImportIO.ToIfcString(FlangeSlope) + "," + ImportIO.ToIfcString(CentreOfGravityInY) + ");";
    }

    /// <summary>
    /// Returns a list of IfcId references to objects contained in this object.
    /// This can be used recursively to traverse the whole content of a file.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // All ten dimensions are plain numbers, so the only references are the inherited ones.
      return base.ReferencedIfcIds();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // This object does not already exist in destination database.
      // This is guaranteed by the map which contains any such instance.
      var Id = IfcId.IfcIdCopy(map);
      // Only ProfileName and Position are references and get remapped; ProfileType and the
      // dimensions are copied as they are.
      var profileName_2 = ProfileName.IfcIdCopy(map);
      var position_3 = Position.IfcIdCopy(map);
      new IfcTShapeProfileDef(other, Id, ProfileType, profileName_2, position_3, Depth, FlangeWidth, WebThickness, FlangeThickness, FilletRadius, FlangeEdgeRadius, WebEdgeRadius, WebSlope, FlangeSlope, CentreOfGravityInY);
    }

    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      if (!(item is IfcTShapeProfileDef obj))
        return false;
      if (ProfileType != obj.ProfileType)
        return false;
      if (ProfileName != obj.ProfileName)
        return false;
      if (Position != obj.Position)
        return false;
      // Dimensions are compared exactly, with no tolerance, so 0.1+0.2 and 0.3 count as different
      // profiles and are not merged.
      if (Depth != obj.Depth)
        return false;
      if (FlangeWidth != obj.FlangeWidth)
        return false;
      if (WebThickness != obj.WebThickness)
        return false;
      if (FlangeThickness != obj.FlangeThickness)
        return false;
      if (FilletRadius != obj.FilletRadius)
        return false;
      if (FlangeEdgeRadius != obj.FlangeEdgeRadius)
        return false;
      if (WebEdgeRadius != obj.WebEdgeRadius)
        return false;
      if (WebSlope != obj.WebSlope)
        return false;
      if (FlangeSlope != obj.FlangeSlope)
        return false;
      if (CentreOfGravityInY != obj.CentreOfGravityInY)
        return false;
      return true;
    }

    private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> flangeWidth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> flangeEdgeRadius_9, Entry<double> webEdgeRadius_10, Entry<double> webSlope_11, Entry<double> flangeSlope_12, Entry<double> centreOfGravityInY_13)
    {
      var h = new Crc32();
      // The Data state byte is hashed before the enum value, so unset and set-to-first-member hash
      // differently.
      h.Add((byte)profileType_1.Data); if (profileType_1.Data == DataEntry.Value) h.Add((byte)(profileType_1.Value));
      h.Add(profileName_2);
      h.Add(position_3);
      h.Add(depth_4);
      h.Add(flangeWidth_5);
      h.Add(webThickness_6);
      h.Add(flangeThickness_7);
      h.Add(filletRadius_8);
      h.Add(flangeEdgeRadius_9);
      h.Add(webEdgeRadius_10);
      h.Add(webSlope_11);
      h.Add(flangeSlope_12);
      h.Add(centreOfGravityInY_13);
      // Changing the field set or order changes every stored hash and the match with objects
      // hashed before.
      return h.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
	  return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var h = new Crc32();
      h.Add((byte)ProfileType.Data); if (ProfileType.Data == DataEntry.Value) h.Add((byte)(ProfileType.Value));
      // References are hashed by the content they point to, so the same profile in two databases
      // hashes alike even under other ids.
      h.AddDeepHash(Database, ProfileName, addOns);
      h.AddDeepHash(Database, Position, addOns);
      h.Add(Depth);
      h.Add(FlangeWidth);
      h.Add(WebThickness);
      h.Add(FlangeThickness);
      h.Add(FilletRadius);
      h.Add(FlangeEdgeRadius);
      h.Add(WebEdgeRadius);
      h.Add(WebSlope);
      h.Add(FlangeSlope);
      h.Add(CentreOfGravityInY);

      // Add-ons attached to this profile's id become part of its deep hash; no entry counts as
      // none.
      var ao1 = addOns != null && addOns.TryGetValue(this.IfcId, out var found1) ? found1 : null;
      h.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, ao1, addOns, true));
      return h.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcTShapeProfileDef obj)) return false;
      // Compare the two objects' data
      if (ProfileType != obj.ProfileType) return false;
      if (!this.Database.DeepEquals(ProfileName, thisAddOns, obj.Database, obj.ProfileName, itemAddOns)) return false;
      if (!this.Database.DeepEquals(Position, thisAddOns, obj.Database, obj.Position, itemAddOns)) return false;
      if (Depth != obj.Depth) return false;
      if (FlangeWidth != obj.FlangeWidth) return false;
      if (WebThickness != obj.WebThickness) return false;
      if (FlangeThickness != obj.FlangeThickness) return false;
      if (FilletRadius != obj.FilletRadius) return false;
      if (FlangeEdgeRadius != obj.FlangeEdgeRadius) return false;
      if (WebEdgeRadius != obj.WebEdgeRadius) return false;
      if (WebSlope != obj.WebSlope) return false;
      if (FlangeSlope != obj.FlangeSlope) return false;
      if (CentreOfGravityInY != obj.CentreOfGravityInY) return false;

      var ao1 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var found1) ? found1 : null;
      var ao2 = itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out var found2) ? found2 : null;
      // Add-on lists are compared as sets once every field matches.
      return SharedDeepComparison.DeepEqualsExpressSet(this.Database, ao1, thisAddOns, obj.Database, ao2, itemAddOns, true);
    }
  }
}
