/*
 * Represents one Z-shaped parameterized profile record. It holds six numeric dimensions on top of
 * the profile type, name and position passed to the base class. Records are created in three ways:
 * parsed from Ifc text, spawned with reuse of an existing record of equal content, or copied into
 * another database with ids remapped. The public constructor computes the content hash and adds
 * the record to its database. The private constructor only sets fields, so Spawn can build a
 * lookup probe that never enters a database. The record can be written back as Ifc text and
 * compared shallowly by stored values or deeply through the objects it references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
#pragma warning disable
using IfcIdDictionary = System.Collections.Generic.Dictionary<NotIfc.IfcId, NotIfc.IfcId>;
namespace NotIfc.Ifc2x3
{
  public sealed class IfcZShapeProfileDef : IfcParameterizedProfileDef
  {
    /// <summary>
    /// Each dimension is an Entry holding a DataEntry state plus a value. ComputeContentHash and
    /// DeepHash hash them in this declaration order, and SameContent and DeepEquals compare them
    /// exactly with ==.
    /// </summary>
    public readonly  Entry<double> Depth;
    public readonly  Entry<double> FlangeWidth;
    public readonly  Entry<double> WebThickness;
    public readonly  Entry<double> FlangeThickness;
    public readonly  Entry<double> FilletRadius;
    public readonly  Entry<double> EdgeRadius;
    /// <summary>
    /// Returns <see cref="NotIfc.Ifc2x3.IfcClassId.IfcZShapeProfileDef"/>.
    /// </summary>
    /// <returns><see cref="NotIfc.Ifc2x3.IfcClassId.IfcZShapeProfileDef"/></returns>
    public override IfcClassId ClassId() { return IfcClassId.IfcZShapeProfileDef; }
    /// <summary>
    /// Constructor of <see cref="NotIfc.Ifc2x3.IfcZShapeProfileDef"/>.
    /// </summary>
    public IfcZShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> flangeWidth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> edgeRadius_9)
      : this( database,  id,  profileType_1,  profileName_2,  position_3,  depth_4,  flangeWidth_5,  webThickness_6,  flangeThickness_7,  filletRadius_8,  edgeRadius_9, ComputeContentHash(profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, edgeRadius_9) )
    {
      // This runs after the chained private constructor has assigned every field, so the database
      // receives a fully initialised object. The base class throws ArgumentException when the id
      // kind does not fit the class, either inline or regular.
      AddToDatabase();
    }
    /// <summary>
    /// Private constructor of <see cref="NotIfc.Ifc2x3.IfcZShapeProfileDef"/>.
    /// Not adding to database and computing hashcode.
    /// </summary>
    IfcZShapeProfileDef( IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> flangeWidth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> edgeRadius_9, uint contentHash )
      : base( database, id,  profileType_1,  profileName_2,  position_3, contentHash )
    {
      // The dimensions are assigned here, and the remaining attributes are assigned by the base
      // constructor. Nothing is added to a database, which lets Spawn use this constructor both
      // for its throwaway probe and for its new instance.
      Depth = depth_4;
      FlangeWidth = flangeWidth_5;
      WebThickness = webThickness_6;
      FlangeThickness = flangeThickness_7;
      FilletRadius = filletRadius_8;
      EdgeRadius = edgeRadius_9;
    }

    /// <summary>
    /// Conditionally create new <see cref="NotIfc.Ifc2x3.IfcZShapeProfileDef"/>
    /// and add to database.
    /// Only create a new instance if there is no <see cref="NotIfc.Ifc2x3.IfcZShapeProfileDef"/> with same content in database.
    /// </summary>
    public static IfcZShapeProfileDef Spawn( IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> flangeWidth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> edgeRadius_9 )
    {
      // The hash is computed once and passed to both the probe and the new instance, so they carry
      // the same ContentHash without hashing twice.
      uint contentHash = ComputeContentHash( profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, edgeRadius_9 );
      // The probe has a null database and IfcId.Null and is used only as a search key.
      // ExistingIfcId gives null when no stored record matches, otherwise a set of matching ids.
      var existing = db.ExistingIfcId(
          new IfcZShapeProfileDef(  null, IfcId.Null,  profileType_1,  profileName_2,  position_3,  depth_4,  flangeWidth_5,  webThickness_6,  flangeThickness_7,  filletRadius_8,  edgeRadius_9, contentHash ) );
      // When several records match, the lowest Id wins: matches 12 and 7 return the object with id
      // 7. The cast assumes the stored object is of this class.
      if( existing != null )
        return (IfcZShapeProfileDef) db.GetObject( new IfcId( existing.Select( x => x.Id ).Min() ) );
      // The new id is one past the database maximum, so a maximum of 40 gives 41. The private
      // constructor avoids recomputing the hash and does not add to the database, so AddToDatabase
      // is called explicitly on the next line.
      var newInstance = new IfcZShapeProfileDef( db, new IfcId( db.MaxIfcId() + 1 ),  profileType_1,  profileName_2,  position_3,  depth_4,  flangeWidth_5,  webThickness_6,  flangeThickness_7,  filletRadius_8,  edgeRadius_9, contentHash );
      newInstance.AddToDatabase();
      return newInstance;
    }
    /// <summary>
    /// Reads the nine attributes by position from data. A position past the end of the list is read
    /// as "$". A failed parse logs an error, substitutes a Null entry and clears success, but
    /// parsing continues so every problem is reported.
    /// </summary>
    public static ( bool success, IfcBase x) TryZShapeProfileDefFromIfcString( IfcDatabase database, IfcId id, QGuid c, List<string> data )
    {
      bool success = true;
      // For example, a list of three items reads positions 3 to 8, depth through edge radius, as
      // "$".
      string dataItem = ( 0 < data.Count ) ? data[ 0 ] : "$";
      if ( !ImportIO.TryFromIfcString( dataItem, out Entry<IfcProfileTypeEnum> profileType_1 ) )
      {
        success = false;
        Messages.Handle( Messages.Type.Error, "IfcZShapeProfileDef " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<Ifc2x3.IfcProfileTypeEnum> from " + dataItem );
        // The Null state with the NULL enum value gives a usable entry, so construction can still
        // proceed after a parse error.
        profileType_1 = new Entry<IfcProfileTypeEnum>( DataEntry.Null, IfcProfileTypeEnum.NULL );
      }
      dataItem = ( 1 < data.Count ) ? data[ 1 ] : "$";
      if ( !ImportIO.TryFromIfcString( dataItem, out Entry<IfcId> profileName_2 ) )
      {
        success = false;
        Messages.Handle( Messages.Type.Error, "IfcZShapeProfileDef " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataItem );
        profileName_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
      }
      dataItem = ( 2 < data.Count ) ? data[ 2 ] : "$";
      if ( !ImportIO.TryFromIfcString( dataItem, out Entry<IfcId> position_3 ) )
      {
        success = false;
        Messages.Handle( Messages.Type.Error, "IfcZShapeProfileDef " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataItem );
        position_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
      }
      dataItem = ( 3 < data.Count ) ? data[ 3 ] : "$";
      if ( !ImportIO.TryFromIfcString( dataItem, out Entry<double> depth_4 ) )
      {
        success = false;
        Messages.Handle( Messages.Type.Error, "IfcZShapeProfileDef " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<double> from " + dataItem );
        // Numeric fallbacks use the Null state with value 0. The same pattern repeats for each
        // dimension below.
        depth_4 = new Entry<double>( DataEntry.Null, 0 );
      }
      dataItem = ( 4 < data.Count ) ? data[ 4 ] : "$";
      if ( !ImportIO.TryFromIfcString( dataItem, out Entry<double> flangeWidth_5 ) )
      {
        success = false;
        Messages.Handle( Messages.Type.Error, "IfcZShapeProfileDef " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<double> from " + dataItem );
        flangeWidth_5 = new Entry<double>( DataEntry.Null, 0 );
      }
      dataItem = ( 5 < data.Count ) ? data[ 5 ] : "$";
      if ( !ImportIO.TryFromIfcString( dataItem, out Entry<double> webThickness_6 ) )
      {
        success = false;
        Messages.Handle( Messages.Type.Error, "IfcZShapeProfileDef " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<double> from " + dataItem );
        webThickness_6 = new Entry<double>( DataEntry.Null, 0 );
      }
      dataItem = ( 6 < data.Count ) ? data[ 6 ] : "$";
      if ( !ImportIO.TryFromIfcString( dataItem, out Entry<double> flangeThickness_7 ) )
      {
        success = false;
        Messages.Handle( Messages.Type.Error, "IfcZShapeProfileDef " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<double> from " + dataItem );
        flangeThickness_7 = new Entry<double>( DataEntry.Null, 0 );
      }
      dataItem = ( 7 < data.Count ) ? data[ 7 ] : "$";
      if ( !ImportIO.TryFromIfcString( dataItem, out Entry<double> filletRadius_8 ) )
      {
        success = false;
        Messages.Handle( Messages.Type.Error, "IfcZShapeProfileDef " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<double> from " + dataItem );
        filletRadius_8 = new Entry<double>( DataEntry.Null, 0 );
      }
      dataItem = ( 8 < data.Count ) ? data[ 8 ] : "$";
      if ( !ImportIO.TryFromIfcString( dataItem, out Entry<double> edgeRadius_9 ) )
      {
        success = false;
        Messages.Handle( Messages.Type.Error, "IfcZShapeProfileDef " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<double> from " + dataItem );
        edgeRadius_9 = new Entry<double>( DataEntry.Null, 0 );
      }
      // The public constructor adds the record to the database even when success is false, so
      // callers get a stored object in both cases.
      return ( success, new IfcZShapeProfileDef( database, id,  profileType_1,  profileName_2,  position_3,  depth_4,  flangeWidth_5,  webThickness_6,  flangeThickness_7,  filletRadius_8,  edgeRadius_9 ) );
    }
    /// <summary>
    /// <see cref="NotIfc.Ifc2x3.IfcZShapeProfileDef" /> to Ifc data string
    /// </summary>
    public override string ToString()
    {
      // Attributes are written in constructor parameter order, which is also hash order.
      // ProfileName alone goes through SelectToIfcString with the Database.
      return    ImportIO.ToIfcString( IfcId ) + "= IFCZSHAPEPROFILEDEF(" +
                  ImportIO.ToIfcString( ProfileType ) + "," +
                  ImportIO.SelectToIfcString( ProfileName, Database ) + "," +
                  ImportIO.ToIfcString( Position ) + "," +
                  ImportIO.ToIfcString( Depth ) + "," +
                  ImportIO.ToIfcString( FlangeWidth ) + "," +
                  ImportIO.ToIfcString( WebThickness ) + "," +
                  ImportIO.ToIfcString( FlangeThickness ) + "," +
                  ImportIO.ToIfcString( FilletRadius ) + "," +
                  ImportIO.ToIfcString( EdgeRadius ) + ");";
    }
    /// <summary>
    /// Lists referenced <see cref="NotIfc.IfcId"/>.
    /// </summary>
    /// <returns></returns>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // The six dimensions are plain numbers carrying no ids, so only the base attributes
      // contribute references.
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// Add a copy of this to <paramref name="other"/> <see cref="NotIfc.Ifc2x3.IfcDatabase"/> and <paramref name="map"/>.
    /// Map updated values.
    /// </summary>
    /// <param name="map"></param>
    /// <param name="other"></param>
    public override void AddCopyTo( IfcIdDictionary map, IfcDatabase other )
    {
      // The own id and the two id-valued attributes are passed through IfcIdCopy with the map. The
      // profile type and dimensions are reused unchanged. The public constructor then adds the
      // copy to other.
      var newId = IfcId.IfcIdCopy( map );
      var profileName_2_cpy = ProfileName.IfcIdCopy( map );
      var position_3_cpy = Position.IfcIdCopy( map );
      new IfcZShapeProfileDef( database: other, id: newId, profileType_1: ProfileType, profileName_2: profileName_2_cpy, position_3: position_3_cpy, depth_4: Depth, flangeWidth_5: FlangeWidth, webThickness_6: WebThickness, flangeThickness_7: FlangeThickness, filletRadius_8: FilletRadius, edgeRadius_9: EdgeRadius );
    }

    /// <summary>
    /// Compare item.
    /// Uses <see cref="SameContent(IIfcBase)"/>
    /// </summary>
    /// <param name="item">item to compare with</param>
    /// <returns>same</returns>
    public override bool SameData( IIfcBase item )
    {
      // For this class, data equality and content equality are the same test.
      return SameContent( item );
    }

    /// <summary>
    /// Compare content.
    /// Note error or hash collision 
    /// returns true when differing external <see cref="NotIfc.IfcId"/>-references.
    /// </summary>
    /// <param name="item">item to compare with</param>
    /// <returns>same content</returns>
    public override bool SameContent( IIfcBase item )
    {
      if ( item != null )
      {
        if ( item is IfcZShapeProfileDef typedItem )
        {
          // ProfileName and Position are compared as stored ids, not by the content they point to;
          // DeepEquals covers that case. Doubles must match exactly, so 0.1 and 0.1000001 differ.
          return ProfileType == typedItem.ProfileType &&
              ProfileName == typedItem.ProfileName &&
              Position == typedItem.Position &&
              Depth == typedItem.Depth &&
              FlangeWidth == typedItem.FlangeWidth &&
              WebThickness == typedItem.WebThickness &&
              FlangeThickness == typedItem.FlangeThickness &&
              FilletRadius == typedItem.FilletRadius &&
              EdgeRadius == typedItem.EdgeRadius;
        }
      }
      // A null item or an item of any other class is never equal.
      return false;
    }
    /// <summary>
    /// Compute the content hashCode.
    /// </summary>
    static uint ComputeContentHash( Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> flangeWidth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> edgeRadius_9 )
    {
      // The DataEntry state byte is always hashed, but the enum value only when the state is
      // Value. A Null profile type therefore adds one byte and a set one adds two.
      var crc = new Crc32();
      crc.Add( (byte) profileType_1.Data );
      if ( profileType_1.Data == DataEntry.Value )
        crc.Add( (byte) profileType_1.Value );
      ImportIO.Add( crc, profileName_2 );
      ImportIO.Add( crc, position_3 );
      ImportIO.Add( crc, depth_4 );
      ImportIO.Add( crc, flangeWidth_5 );
      ImportIO.Add( crc, webThickness_6 );
      ImportIO.Add( crc, flangeThickness_7 );
      ImportIO.Add( crc, filletRadius_8 );
      ImportIO.Add( crc, edgeRadius_9 );
      return crc.Inverse;
    }

    /// <summary>
    /// Returns empty enumerable.
    /// </summary>
    /// <returns></returns>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    ///<inheritdoc cref="IfcBase.DeepHash(Dictionary{IfcId, List{IfcId}}, bool)"/>
    public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
    {
      // Follows the ComputeContentHash order, but replaces the two id attributes with deep hashes
      // of the objects they reference. It then mixes in a hash over this record's add-ons.
      var crc = new Crc32();
      crc.Add( (byte) ProfileType.Data );
      if ( ProfileType.Data == DataEntry.Value )
        crc.Add( (byte) ProfileType.Value );
      ImportDeepComparison.AddDeepHash( crc, Database, ProfileName, addOns );
      ImportDeepComparison.AddDeepHash( crc, Database, Position, addOns );
      ImportIO.Add( crc, Depth );
      ImportIO.Add( crc, FlangeWidth );
      ImportIO.Add( crc, WebThickness );
      ImportIO.Add( crc, FlangeThickness );
      ImportIO.Add( crc, FilletRadius );
      ImportIO.Add( crc, EdgeRadius );
      // The add-on list is null when addOns is null or has no entry for this id, and that null
      // list is passed on.
      List<IfcId> thisAddOns = ( addOns != null && addOns.TryGetValue( IfcId, out List<IfcId> tmpThisAddOns ) ) ? tmpThisAddOns : null;
      crc.Add( SharedDeepComparison.DeepHashExpressSet( Database, thisAddOns, addOns, true ) );
      return crc.Inverse;
    }

    ///<inheritdoc cref="IfcBase.DeepEquals(Dictionary{IfcId, List{IfcId}}, IIfcBase, Dictionary{IfcId, List{IfcId}}, bool)"/>
    public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
    {
      // Checks run in attribute order and return false at the first mismatch. The two id
      // attributes are compared through their referenced objects across both databases, so equal
      // content under different ids can still match.
      if ( item == null )
        return false;
      if ( !( item is IfcZShapeProfileDef typedItem ) )
        return false;
      if ( ProfileType != typedItem.ProfileType )
        return false;
      if ( !ImportDeepComparison.DeepEquals( Database, ProfileName, thisAddOns, typedItem.Database, typedItem.ProfileName, itemAddOns ) )
        return false;
      if ( !ImportDeepComparison.DeepEquals( Database, Position, thisAddOns, typedItem.Database, typedItem.Position, itemAddOns ) )
        return false;
      if ( Depth != typedItem.Depth )
        return false;
      if ( FlangeWidth != typedItem.FlangeWidth )
        return false;
      if ( WebThickness != typedItem.WebThickness )
        return false;
      if ( FlangeThickness != typedItem.FlangeThickness )
        return false;
      if ( FilletRadius != typedItem.FilletRadius )
        return false;
      if ( EdgeRadius != typedItem.EdgeRadius )
        return false;
      // Each side looks up add-ons by its own id in its own dictionary. Either list may be null
      // when the dictionary is null or lacks that id.
      List<IfcId> thisOtherAddOns = ( thisAddOns != null && thisAddOns.TryGetValue( IfcId, out List<IfcId> tmpThisOtherAddOns ) ) ? tmpThisOtherAddOns : null;
      List<IfcId> itemOtherAddOns = ( itemAddOns != null && itemAddOns.TryGetValue( typedItem.IfcId, out List<IfcId> tmpItemOtherAddOns ) ) ? tmpItemOtherAddOns : null;
      return SharedDeepComparison.DeepEqualsExpressSet( Database, thisOtherAddOns, thisAddOns, typedItem.Database, itemOtherAddOns, itemAddOns, true );
    }
  }
}
