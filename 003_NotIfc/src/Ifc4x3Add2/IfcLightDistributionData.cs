/*
 * Represents a light distribution record holding one main plane angle and two lists of numbers,
 * with no references to other objects. A record is built in one of three ways: the public
 * constructor, the Spawn factory, or the IFC string parser. Each of these computes a CRC32 content
 * hash over the three attributes and registers the object in an IfcDatabase. Spawn reuses an
 * existing record with equal content instead of adding a duplicate. The SameContent, DeepHash and
 * DeepEquals overrides let the database and comparison code match records by their values and by
 * the add-on lists kept in a separate map.
 */
namespace NotIfc.Ifc4x3Add2
{
  using global::System;
  using System.Linq;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using Obtevia;
  using NotIfc;

  public sealed class IfcLightDistributionData : IfcBase
  {
    public readonly Entry<Double> MainPlaneAngle;
    /// <summary>
    /// The two list attributes are compared with ContentEquals in SameContent and DeepEquals, while
    /// the single angle uses == and !=.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<Double>> SecondaryPlaneAngle;
    public readonly Entry<ReadOnlyCollection<Double>> LuminousIntensity;

    public override IfcClassId ClassId() { return IfcClassId.IfcLightDistributionData; }
    
    /// <summary>
    /// The public constructor registers the new object in the given database as its last step. It
    /// is used by the parser and by AddCopyTo, so each call adds an object.
    /// </summary>
    public IfcLightDistributionData( IfcDatabase database,
                                    IfcId id,
                                    Entry<Double> mainPlaneAngle_1,
                                    Entry<ReadOnlyCollection<Double>> secondaryPlaneAngle_2,
                                    Entry<ReadOnlyCollection<Double>> luminousIntensity_3)
      : this( database, 
        id, 
        mainPlaneAngle_1,
        secondaryPlaneAngle_2,
        luminousIntensity_3,
        ComputeContentHash( mainPlaneAngle_1,
        secondaryPlaneAngle_2,
        luminousIntensity_3)) 
    {
      // Registration runs only after the private constructor has set every field, so the database
      // sees a complete object with its content hash.
      AddToDatabase();    
    }

    /// <summary>
    /// This constructor takes a precomputed hash and does not register the object. Spawn uses it
    /// both for a detached probe and for the object it then adds by hand.
    /// </summary>
    private IfcLightDistributionData(IfcDatabase database,
                                    IfcId id,
                                    Entry<Double> mainPlaneAngle_1,
                                    Entry<ReadOnlyCollection<Double>> secondaryPlaneAngle_2,
                                    Entry<ReadOnlyCollection<Double>> luminousIntensity_3,
                                    uint contentHash)
      : base( database, id, contentHash )
    {
      this.MainPlaneAngle = mainPlaneAngle_1;
      this.SecondaryPlaneAngle = secondaryPlaneAngle_2;
      this.LuminousIntensity = luminousIntensity_3;
    }

    public static IfcLightDistributionData Spawn( IfcDatabase db,
      Entry<Double> mainPlaneAngle_1,
      Entry<ReadOnlyCollection<Double>> secondaryPlaneAngle_2,
      Entry<ReadOnlyCollection<Double>> luminousIntensity_3)
    {
      // The hash is computed once here and shared by the probe and the new object, so both carry
      // the same value.
      uint contentHash = ComputeContentHash( mainPlaneAngle_1,
        secondaryPlaneAngle_2,
        luminousIntensity_3);

      // The probe has a null database and IfcId.Null. It exists only so ExistingIfcId can look for
      // registered records with the same content.
      var existing = db.ExistingIfcId( new IfcLightDistributionData( null, IfcId.Null, 
        mainPlaneAngle_1,
        secondaryPlaneAngle_2,
        luminousIntensity_3, 
        contentHash ) as IIfcBase);
      if (existing != null)
        return db.GetObject( new IfcId( existing.Select( x => x.Id).Min() ) ) as IfcLightDistributionData;
      
      // A new record gets the next id after the current maximum. For example, if MaxIfcId is 41,
      // the record gets 42.
      var item = new IfcLightDistributionData( db, new IfcId( db.MaxIfcId() + 1 ), 
        mainPlaneAngle_1,
        secondaryPlaneAngle_2,
        luminousIntensity_3, 
        contentHash );
      // The private constructor does not register the object, so Spawn must add it explicitly
      // here.
      item.AddToDatabase(); 
      return item;
    }
    
    public static (bool,IfcBase) TryLightDistributionDataFromIfcString( IfcDatabase database, IfcId id, QGuid guid, List<string> data)
    {
      bool success = true;
      // A missing position is parsed as "$", so a short attribute list still yields a record with
      // null entries.
      string s = data.Count > 0 ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<Double> mainPlaneAngle_1)) 
      {
        success = false;
        Messages.Handle( Messages.Type.Error, "IfcLightDistributionData " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from "+ s );
        mainPlaneAngle_1 =  new Entry<double>(DataEntry.Null, 0.0);
      }
      s = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<Double>> secondaryPlaneAngle_2)) 
      {
        success = false;
        Messages.Handle( Messages.Type.Error, "IfcLightDistributionData " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from "+ s );
        secondaryPlaneAngle_2 =  new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
      }
      s = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<Double>> luminousIntensity_3)) 
      {
        success = false;
        Messages.Handle( Messages.Type.Error, "IfcLightDistributionData " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from "+ s );
        luminousIntensity_3 =  new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
      }
      // The record is built and added to the database even when a field failed to parse. The
      // caller learns of the failure only through the flag and the logged messages.
      return ( success, new IfcLightDistributionData(database, id,  
        mainPlaneAngle_1, 
        secondaryPlaneAngle_2, 
        luminousIntensity_3));
    }

    public override string ToString()
    {
      return ImportIO.ToIfcString(this.IfcId) + "= IFCLIGHTDISTRIBUTIONDATA(" +
        ImportIO.ToIfcString(MainPlaneAngle) + "," +
        ImportIO.ToIfcString(SecondaryPlaneAngle) + "," +
        ImportIO.ToIfcString(LuminousIntensity) + 
      ");";
    }
    
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // None of the three attributes refers to another object.
      return Enumerable.Empty<IfcId>();
    }                      

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var id = this.IfcId.IfcIdCopy(map);
      // The attributes are plain values and are passed on unchanged. Only the record's own id is
      // translated through the map, and the public constructor adds the copy to the other
      // database.
      new IfcLightDistributionData(other, id,
        MainPlaneAngle,
        SecondaryPlaneAngle,
        LuminousIntensity);
    }  

    public override bool SameData( IIfcBase item)
    {   
      // The record has no identity attributes beyond its values, so data equality is the same as
      // content equality.
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      if (item is IfcLightDistributionData item_IfcLightDistributionData)
        if ( MainPlaneAngle == item_IfcLightDistributionData.MainPlaneAngle)
        if (SecondaryPlaneAngle.ContentEquals(item_IfcLightDistributionData.SecondaryPlaneAngle))
        if (LuminousIntensity.ContentEquals(item_IfcLightDistributionData.LuminousIntensity))
          return true;
      return false;
    }    
    
    private static uint ComputeContentHash(Entry<Double> mainPlaneAngle_1, Entry<ReadOnlyCollection<Double>> secondaryPlaneAngle_2, Entry<ReadOnlyCollection<Double>> luminousIntensity_3)
    {
      // The three attributes are hashed in declaration order, the same order DeepHash uses for its
      // value part.
      var crc = new Crc32();
      crc.Add( mainPlaneAngle_1 );
      crc.Add( secondaryPlaneAngle_2 );
      crc.Add( luminousIntensity_3 );
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) 
    {
      var hash = new Crc32();
      // Add hash as value
      hash.Add( MainPlaneAngle ); // double
      hash.Add( SecondaryPlaneAngle );// ReadOnlyCollection<double>
      hash.Add( LuminousIntensity );// ReadOnlyCollection<double>
      // Add hash as reference
      var thisAddOns = ( addOns != null && addOns.TryGetValue( this.IfcId, out List<IfcId> thisAddOns2) ) ? thisAddOns2 : null;
      hash.Add( SharedDeepComparison.DeepHashExpressSet( this.Database, thisAddOns, addOns, true ) );// references
      return hash.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // A null item is never deep-equal. Any other type is rejected further down.
      if (item == null)
        return false;
      if (item is IfcLightDistributionData item_IfcLightDistributionData)
      {
        if (this.MainPlaneAngle != item_IfcLightDistributionData.MainPlaneAngle)
          return false;
        if (!SecondaryPlaneAngle.ContentEquals( item_IfcLightDistributionData.SecondaryPlaneAngle))
          return false;
        if (!LuminousIntensity.ContentEquals( item_IfcLightDistributionData.LuminousIntensity))
          return false;
        var thisAddOns2 = ( thisAddOns != null && thisAddOns.TryGetValue( this.IfcId, out List<IfcId> thisAddOns3) ) ? thisAddOns3 : null;
        var itemAddOns2 = ( itemAddOns != null && itemAddOns.TryGetValue( item_IfcLightDistributionData.IfcId, out List<IfcId> itemAddOns3) ) ? itemAddOns3 : null;
        // The values alone are not enough: the add-on lists of both records must also match across
        // their own databases.
        if (!SharedDeepComparison.DeepEqualsExpressSet( this.Database, thisAddOns2, thisAddOns, item_IfcLightDistributionData.Database, itemAddOns2, itemAddOns, true ))// references
          return false;
        return true;
      }
      return false;
    }
  }
}
