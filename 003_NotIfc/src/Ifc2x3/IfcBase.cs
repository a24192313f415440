using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using IfcIdDictionary = System.Collections.Generic.Dictionary<NotIfc.IfcId, NotIfc.IfcId>;
namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// <see cref="NotIfc.Ifc2x3.IfcBase"/> is the base of the IfcClassId specific classes.
  /// </summary>
  public abstract class IfcBase : IIfcBase, IEquatable<IIfcBase>
  {
    /// <summary>
    /// <see cref="NotIfc.IfcId"/> of which <see cref="NotIfc.Ifc2x3.IfcBase"/> is part.
    /// </summary>
    public readonly IfcId IfcId;
    /// <summary>
    /// <see cref="NotIfc.Ifc2x3.IfcDatabase"/> the <see cref="NotIfc.Ifc2x3.IfcBase"/> is, or will be added to.
    /// </summary>
    public readonly IfcDatabase Database;
    /// <summary>
    /// Content hash,
    /// that should assume equality on difference of class (<see cref="IfcId.ClassId"/>),
    /// and assume inequality when union of data and referenced data deviates.
    /// Note error it returns true when differing external <see cref="NotIfc.IfcId"/>-references.
    /// </summary>
    public readonly uint ContentHash;
    ///<inheritdoc cref="IIfcBase.ClassId()"/>
    public abstract IfcClassId ClassId();
    /// <summary>
    /// Lists referenced <see cref="NotIfc.IfcId"/>.
    /// </summary>
    /// <returns></returns>
    public abstract IEnumerable<IfcId> ReferencedIfcIds();
    /// <summary>
    /// Add a copy of this to <paramref name="other"/> <see cref="NotIfc.Ifc2x3.IfcDatabase"/> and <paramref name="map"/>.
    /// Map updated values.
    /// </summary>
    /// <param name="map"></param>
    /// <param name="other"></param>
    public abstract void AddCopyTo( IfcIdDictionary map, IfcDatabase other );
    /// <summary>
    /// Compare data with <paramref name="item"/>.
    /// </summary>
    /// <param name="item">item to compare with</param>
    /// <returns>same data</returns>
    public abstract bool SameData( IIfcBase item );
    /// <summary>
    /// Compare content with <paramref name="item"/>.
    /// </summary>
    /// <param name="item">item to compare with</param>
    /// <returns>same content</returns>
    public abstract bool SameContent( IIfcBase item );
    /// <summary>
    /// Lists <see cref="NotIfc.IfcId"/> this is an add-on to.
    /// </summary>
    /// <returns></returns>
    public abstract IEnumerable<IfcId> AddOnTo();
    /// <summary>
    /// Hash of the content including referenced data and add-ons.
    /// </summary>
    /// <param name="addOns">add-ons per <see cref="NotIfc.IfcId"/></param>
    /// <param name="callAsAddOn">called as add-on</param>
    /// <returns>deep hash</returns>
    public abstract uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn );
    /// <summary>
    /// Compare content including referenced data and add-ons.
    /// </summary>
    /// <param name="thisAddOns">add-ons of this database</param>
    /// <param name="item">item to compare with</param>
    /// <param name="itemAddOns">add-ons of the database of <paramref name="item"/></param>
    /// <param name="callAsAddOn">called as add-on</param>
    /// <returns>deep equal</returns>
    public abstract bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn );
    ///<inheritdoc cref="IIfcBase.ClassNr()"/>
    public ushort GetClassNr()
    { return (ushort) ClassId();  }
    ///<inheritdoc cref="IIfcBase.IfcId()"/>
    public IfcId GetIfcId()
    {
      return IfcId;
    }
    /// <summary>
    /// Get <see cref="NotIfc.Ifc2x3.IfcRoot"/> <see cref="Obtevia.QGuid"/> or null.
    /// </summary>
    /// <returns></returns>
    public QGuid? GetGuid()
    { return ( this is IfcRoot ) ? ((IfcRoot) this).GlobalId : (QGuid?) null; }
    /// <summary>
    /// <see cref="NotIfc.Ifc2x3.IfcBase"/> to Ifc data string
    /// </summary>
    public string ToIfcString()
    { return ToString(); }
    /// <summary>
    /// Constructor of <see cref="NotIfc.Ifc2x3.IfcBase"/>.
    /// </summary>
    protected IfcBase( IfcDatabase db, IfcId ifcId, uint contentHash )
    {
      // db is null for the lookup probes built by Spawn, so nothing here may touch the database.
      IfcId = ifcId;
      Database = db;
      ContentHash = contentHash;
    }

    ///<inheritdoc cref="IIfcBase.Update(IfcIdDictionary)"/>
    public void Update( IfcIdDictionary map )
    {
      // The map may send this id to itself but never to a different id. E.g. with {5→5, 7→9},
      // entry 5 passes this check.
      if ( map.TryGetValue( IfcId, out IfcId value ) && IfcId != value )
        throw new ArgumentException( "Update call on " + ImportIO.ToIfcString( IfcId ) + " : " + ToIfcString() +
                                     " should not alter IfcId!" );
      // A copy under the same id is made only when some referenced id is in the map. In the
      // example, an entry referencing 7 is rebuilt with 9 in the same database.
      if( ReferencedIfcIds().Any( id => map.ContainsKey( id ) ) )
        AddCopyTo( map, Database );
    }

    /// <summary>
    /// Content hash code.
    /// </summary>
    /// <returns><see cref="ContentHash"/></returns>
    public uint ContentHashCode()
    {
      return ContentHash;
    }

    /// <summary>
    /// Compare item using <see cref="SameContent(IIfcBase)"/>.
    /// </summary>
    /// <param name="item">item to compare with</param>
    /// <returns>same content</returns>
    public bool ContentEquals( IIfcBase item )
    {
      return SameContent( item );
    }

    ///<inheritdoc cref="IIfcBase.SameData(IIfcBase)()"/>
    public bool DataEquals( IIfcBase item )
    {
      return SameData( item );
    }

    /// <summary>
    /// HashCode of <see cref="NotIfc.IfcId"/>.
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
      // Only the id is hashed. This is consistent with Equals, which requires equal ids, so equal
      // objects share a hash code.
      return IfcId.Id;
    }
    /// <summary>
    /// Compare to other <see cref="NotIfc.IIfcBase"/> <paramref name="item"/>.
    /// </summary>
    /// <param name="item"><see cref="NotIfc.IIfcBase"/> to compare with.</param>
    /// <returns>same <see cref="NotIfc.IfcId"/> and data content.</returns>
    public override bool Equals( object item )
    {
      return ( item is IIfcBase ) && Equals( ( (IIfcBase) item ) );
    }

    ///<inheritdoc cref="Equals(object item)"/>
    public bool Equals( IIfcBase item )
    {
      if ( item != null && item is IfcBase typedItem )
      {
        if( IfcId == typedItem.IfcId )
        {
          // Equal ids alone are not enough. The data must also match, and entries from different
          // databases can still compare equal.
          return SameData( typedItem );
        }
      }
      return false;
    }

    /// <summary>
    ///  Method to add <see cref="NotIfc.Ifc2x3.IfcBase"/> to <see cref="Database"/>.
    /// </summary>
    protected void AddToDatabase()
    {
      // Inline types must carry an inline (negative) id. All other types are added only when their
      // id is a regular reference.
      if ( this is IIfcInline )
      {
        if ( IfcId.IsInline )
          Database.AddObject( this );
        else
          throw new ArgumentException( "Object of type " + ClassId().ToString() + " should have an inline (negative) IfcId, but received " + ImportIO.ToIfcString( IfcId ) );
      }
      else if ( IfcId.IsReference )
      {
        Database.AddObject( this );
      }
      else
        throw new ArgumentException( "Object of type " + ClassId().ToString() + " should have a regular (positive) IfcId, but received " + ImportIO.ToIfcString( IfcId ) );
    }
  }
}
