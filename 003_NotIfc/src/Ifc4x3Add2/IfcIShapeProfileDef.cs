/*
 * Holds an I-shaped profile definition and registers it in an IfcDatabase: three attributes go to
 * the parameterized-profile base and seven dimension entries are kept here. Every construction
 * path computes a CRC-32 content hash over all ten attributes before the base constructor runs.
 * The public constructor registers the object, while Spawn first looks for an equal object and
 * reuses the lowest-numbered one. The string reader builds through the public constructor, and
 * AddCopyTo recreates the object in another database with remapped references. SameContent
 * compares ids shallowly, while DeepHash and DeepEquals follow references and add-ons.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcIShapeProfileDef : IfcParameterizedProfileDef
  {
    /// <summary>
    /// Dimensions are Entry&lt;double&gt; rather than bare doubles so an unset attribute can be
    /// kept; the reader stores a failed parse as DataEntry.Null with 0.0.
    /// </summary>
    readonly public Entry<double> OverallWidth;
    readonly public Entry<double> OverallDepth;
    readonly public Entry<double> WebThickness;
    readonly public Entry<double> FlangeThickness;
    readonly public Entry<double> FilletRadius;
    readonly public Entry<double> FlangeEdgeRadius;
    readonly public Entry<double> FlangeSlope;

    public override IfcClassId ClassId() { return IfcClassId.IfcIShapeProfileDef; }
    #region Constructors
    /// <summary>
    /// Computes the content hash from the arguments and delegates to the private constructor. It
    /// registers the object only after every field is set, so an instance built this way is in the
    /// database as soon as it exists.
    /// </summary>
    public IfcIShapeProfileDef(IfcDatabase database, IfcId id, 
      Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> overallWidth_4,
      Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8,
      Entry<double> flangeEdgeRadius_9, Entry<double> flangeSlope_10)
      : this(database, id, 
          profileType_1, profileName_2, position_3, overallWidth_4,
          overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8,
          flangeEdgeRadius_9, flangeSlope_10,
          ComputeContentHash(profileType_1, profileName_2, position_3, overallWidth_4,
          overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8,
          flangeEdgeRadius_9, flangeSlope_10))
    {
      AddToDatabase();
    }
    /// <summary>
    /// Sets the fields and hands the precomputed hash to the base but does not register. This lets
    /// Spawn build an unregistered probe and decide itself when to call AddToDatabase.
    /// </summary>
    IfcIShapeProfileDef(IfcDatabase database, IfcId id, 
      Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> overallWidth_4,
      Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8,
      Entry<double> flangeEdgeRadius_9, Entry<double> flangeSlope_10, uint contentHash)
      : base(database, id, profileType_1, profileName_2, position_3, contentHash )
    {
      OverallWidth = overallWidth_4;
      OverallDepth = overallDepth_5;
      WebThickness = webThickness_6;
      FlangeThickness = flangeThickness_7;
      FilletRadius = filletRadius_8;
      FlangeEdgeRadius = flangeEdgeRadius_9;
      FlangeSlope = flangeSlope_10;
    }
    #endregion

    #region Handling duplicates
    /// <summary>
    /// Returns an existing object with the same content if db has one, otherwise creates and
    /// registers a new one, so repeated calls with equal arguments yield one shared instance.
    /// </summary>
    public static IfcIShapeProfileDef Spawn(IfcDatabase db,
      Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> overallWidth_4,
      Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8,
      Entry<double> flangeEdgeRadius_9, Entry<double> flangeSlope_10 )
    {
      var hash = ComputeContentHash(profileType_1, profileName_2, position_3, overallWidth_4,
              overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8,
              flangeEdgeRadius_9, flangeSlope_10);

      // The probe has a null database and IfcId.Null and is not registered anywhere; it only
      // carries the attributes and hash to ExistingIfcId.
      var similar = db.ExistingIfcId(new IfcIShapeProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, overallWidth_4,
              overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8,
              flangeEdgeRadius_9, flangeSlope_10, hash));
      // With several matches the lowest id wins, e.g. ids 12 and 7 give object 7, so the result
      // does not depend on the order the matches come in.
      if (similar != null) return (IfcIShapeProfileDef)db.GetObject( new IfcId( similar.Select( x => x.Id).Min()));

      // The new id is one past the current maximum, e.g. MaxIfcId 41 gives 42; the private
      // constructor does not register, hence the explicit AddToDatabase below.
      var item = new IfcIShapeProfileDef(db, new IfcId(db.MaxIfcId() + 1),
        profileType_1, profileName_2, position_3, overallWidth_4,
        overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8,
        flangeEdgeRadius_9, flangeSlope_10, hash );
      item.AddToDatabase();
      return item;
    }
    #endregion

    #region Read From Strings
    /// <summary>
    /// Parses the ten positional attribute strings of one record. Each failure is logged, replaced
    /// by a Null entry and clears ok, but an object is still returned, already registered through
    /// the public constructor, so callers must check the bool.
    /// </summary>
    public static (bool,IfcBase) TryIShapeProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data )
    {
      var ok = true;
      string input;

      // A short list is padded by reading missing positions as "$", e.g. with eight strings
      // FlangeEdgeRadius and FlangeSlope both parse from "$".
      input = 0 < data.Count ? data[0] : "$";
      Entry<IfcProfileTypeEnum> profileType_1;
      if( ImportIO.TryFromIfcString(input, out profileType_1) == false)
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, $"IfcIShapeProfileDef {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcProfileTypeEnum> from {input}");
        // The value paired with DataEntry.Null does not affect the hash, which adds an enum value
        // only when its tag is DataEntry.Value.
        profileType_1 = new Entry<IfcProfileTypeEnum>( DataEntry.Null, IfcProfileTypeEnum.NULL );
      }

      input = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> profileName_2;
      if( ImportIO.TryFromIfcString(input, out profileName_2) == false)
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, $"IfcIShapeProfileDef {id.ToIfcString()} : Cannot parse Entry<IfcId> from {input}");
        profileName_2 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
      }

      input = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> position_3;
      if( ImportIO.TryFromIfcString(input, out position_3) == false)
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, $"IfcIShapeProfileDef {id.ToIfcString()} : Cannot parse Entry<IfcId> from {input}");
        position_3 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
      }

      input = 3 < data.Count ? data[3] : "$";
      Entry<double> overallWidth_4;
      if( ImportIO.TryFromIfcString(input, out overallWidth_4) == false)
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, $"IfcIShapeProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {input}");
        overallWidth_4 = new Entry<double>( DataEntry.Null, 0.0 );
      }

      input = 4 < data.Count ? data[4] : "$";
      Entry<double> overallDepth_5;
      if( ImportIO.TryFromIfcString(input, out overallDepth_5) == false)
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, $"IfcIShapeProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {input}");
        overallDepth_5 = new Entry<double>( DataEntry.Null, 0.0 );
      }

      input = 5 < data.Count ? data[5] : "$";
      Entry<double> webThickness_6;
      if( ImportIO.TryFromIfcString(input, out webThickness_6) == false)
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, $"IfcIShapeProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {input}");
        webThickness_6 = new Entry<double>( DataEntry.Null, 0.0 );
      }

      input = 6 < data.Count ? data[6] : "$";
      Entry<double> flangeThickness_7;
      if( ImportIO.TryFromIfcString(input, out flangeThickness_7) == false)
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, $"IfcIShapeProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {input}");
        flangeThickness_7 = new Entry<double>( DataEntry.Null, 0.0 );
      }

      input = 7 < data.Count ? data[7] : "$";
      Entry<double> filletRadius_8;
      if( ImportIO.TryFromIfcString(input, out filletRadius_8) == false)
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, $"IfcIShapeProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {input}");
        filletRadius_8 = new Entry<double>( DataEntry.Null, 0.0 );
      }

      input = 8 < data.Count ? data[8] : "$";
      Entry<double> flangeEdgeRadius_9;
      if( ImportIO.TryFromIfcString(input, out flangeEdgeRadius_9) == false)
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, $"IfcIShapeProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {input}");
        flangeEdgeRadius_9 = new Entry<double>( DataEntry.Null, 0.0 );
      }

      input = 9 < data.Count ? data[9] : "$";
      Entry<double> flangeSlope_10;
      if( ImportIO.TryFromIfcString(input, out flangeSlope_10) == false)
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, $"IfcIShapeProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {input}");
        flangeSlope_10 = new Entry<double>( DataEntry.Null, 0.0 );
      }

      return ( ok, new IfcIShapeProfileDef(database, id,
        profileType_1, profileName_2, position_3, overallWidth_4,
        overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8,
        flangeEdgeRadius_9, flangeSlope_10 ) );
    }
    #endregion

    #region Methods from IIfcBase
    /// <summary>
    /// Writes the attributes in the same order the reader expects, base attributes first;
    /// ProfileName is written with SelectToIfcString, which is given Database.
    /// </summary>
    public override string ToString() =>
      $"{IfcId.ToIfcString()}= IFCISHAPEPROFILEDEF(" +
        $"{ImportIO.ToIfcString(ProfileType)}," +
        $"{ImportIO.SelectToIfcString(ProfileName, Database)}," +
        $"{ImportIO.ToIfcString(Position)}," +
        $"{ImportIO.ToIfcString(OverallWidth)}," +
        $"{ImportIO.ToIfcString(OverallDepth)}," +
        $"{ImportIO.ToIfcString(WebThickness)}," +
        $"{ImportIO.ToIfcString(FlangeThickness)}," +
        $"{ImportIO.ToIfcString(FilletRadius)}," +
        $"{ImportIO.ToIfcString(FlangeEdgeRadius)}," +
        $"{ImportIO.ToIfcString(FlangeSlope)});";
    
    public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

    /// <summary>
    /// Remaps its own id, ProfileName and Position through map and reuses the enum and dimensions
    /// unchanged. The public constructor registers the copy in other; referenced objects are not
    /// copied here.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var id1 = this.IfcId.IfcIdCopy( map);
      var b2 = ProfileName.IfcIdCopy( map);
      var c3 = Position.IfcIdCopy( map);
      new IfcIShapeProfileDef(other, id1, ProfileType, b2, c3, OverallWidth, OverallDepth, WebThickness, FlangeThickness, FilletRadius,
        FlangeEdgeRadius, FlangeSlope);
    }

    /// <summary>
    /// Every attribute of this class is part of the content, so SameData is SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item) => SameContent(item);

    /// <summary>
    /// Shallow comparison: references are compared as ids, so two profiles pointing at different
    /// but equal Position objects differ here.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      if (!(item is IfcIShapeProfileDef other)) return false;
      return ProfileType == other.ProfileType &&
         ProfileName == other.ProfileName &&
         Position == other.Position &&
         OverallWidth == other.OverallWidth &&
         OverallDepth == other.OverallDepth &&
         WebThickness == other.WebThickness &&
         FlangeThickness == other.FlangeThickness &&
         FilletRadius == other.FilletRadius &&
         FlangeEdgeRadius == other.FlangeEdgeRadius &&
         FlangeSlope == other.FlangeSlope;
    }
    /// <summary>
    /// Covers the same ten attributes SameContent compares, in declaration order; any change to the
    /// set or order must be made in both.
    /// </summary>
    private static uint ComputeContentHash(
      Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> overallWidth_4,
      Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8,
      Entry<double> flangeEdgeRadius_9, Entry<double> flangeSlope_10)
    {
      var crc = new Crc32();
      // The enum adds its Data tag byte, and its value byte only when the tag is DataEntry.Value,
      // so two unset entries hash equally whatever value they hold.
      crc.Add((byte)profileType_1.Data);
      if (profileType_1.Data == DataEntry.Value)
        crc.Add((byte)profileType_1.Value);
      crc.Add( profileName_2);
      crc.Add( position_3);
      crc.Add( overallWidth_4);
      crc.Add( overallDepth_5);
      crc.Add( webThickness_6);
      crc.Add( flangeThickness_7);
      crc.Add( filletRadius_8);
      crc.Add( flangeEdgeRadius_9);
      crc.Add( flangeSlope_10);
      return crc.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    // leave IfcId out of the Hash
    public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
    {
      // Same layout as ComputeContentHash, but ProfileName and Position go through AddDeepHash
      // with the database and addOns, so the referenced objects' contents count instead of their
      // ids.
      var hash = new Crc32();
      hash.Add((byte)ProfileType.Data);
      if (ProfileType.Data == DataEntry.Value)
        hash.Add((byte)ProfileType.Value);
      hash.AddDeepHash( this.Database, ProfileName, addOns);
      hash.AddDeepHash( this.Database, Position, addOns);
      hash.Add( OverallWidth);
      hash.Add( OverallDepth);
      hash.Add( WebThickness);
      hash.Add( FlangeThickness);
      hash.Add( FilletRadius);
      hash.Add( FlangeEdgeRadius);
      hash.Add( FlangeSlope);
      // Add-ons are looked up under this object's id; a null dictionary or a missing entry passes
      // null to DeepHashExpressSet, whose result is still mixed in.
      var thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var thisAddOnToId) ? thisAddOnToId : null;
      hash.Add(this.Database.DeepHashExpressSet( thisAddOns, addOns, true ));
      return hash.Inverse;
    }

    /// <summary>
    /// Checks the same attributes in the same order as DeepHash, following only the two references,
    /// possibly into another database; keep both methods in step.
    /// </summary>
    public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, 
      IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
    {
      if (item == null) return false;
      if (!(item is IfcIShapeProfileDef other)) return false;
      if (ProfileType != other.ProfileType) return false;
      if (!this.Database.DeepEquals( ProfileName, thisAddOns, other.Database, other.ProfileName, itemAddOns)) return false;
      if (!this.Database.DeepEquals( Position, thisAddOns, other.Database, other.Position, itemAddOns)) return false;
      if (OverallWidth != other.OverallWidth) return false;
      if (OverallDepth != other.OverallDepth) return false;
      if (WebThickness != other.WebThickness) return false;
      if (FlangeThickness != other.FlangeThickness) return false;
      if (FilletRadius != other.FilletRadius) return false;
      if (FlangeEdgeRadius != other.FlangeEdgeRadius) return false;
      if (FlangeSlope != other.FlangeSlope) return false;
      // Each side's add-on list comes from its own dictionary under its own id, and the two sets
      // are compared last, after all cheaper checks.
      var thisAddOnToId = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisAddOnToId2) ? thisAddOnToId2 : null;
      var itemAddOnToId = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemAddOnToId2) ? itemAddOnToId2 : null;
      return this.Database.DeepEqualsExpressSet(thisAddOnToId, thisAddOns, other.Database, itemAddOnToId, itemAddOns, true);
    }


    #endregion
  } // class
} // namespace
