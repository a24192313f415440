/*
 * Models a rectangular pyramid solid: a position reference plus XLength, YLength and Height, each
 * held as an Entry value. Objects come from the public constructor, which registers at once, or
 * from Spawn, which returns the lowest-numbered existing instance with the same content before
 * creating a new one. The STEP parser also creates them from four positional strings. The private
 * constructor takes a precomputed content hash and passes it to the base along with the position.
 * ComputeContentHash, SameContent, DeepHash, DeepEquals and ToString all go through the four
 * attributes in the same order.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Version: IFC 2x3 Final
    /// Entity: IfcRectangularPyramid
    /// Express level: 3
    /// Subtype of: IfcCsgPrimitive3D
    /// Full Name: IfcRectangularPyramid
    /// Abstract: no
    /// </summary>
    public sealed class IfcRectangularPyramid : IfcCsgPrimitive3D
    {
        #region Properties
        /// <summary>
        /// Attribute: 3   XLength
        /// </summary>
        public readonly Entry<double> XLength;
        /// <summary>
        /// Attribute: 4   YLength
        /// </summary>
        public readonly Entry<double> YLength;
        /// <summary>
        /// Attribute: 5   Height
        /// </summary>
        public readonly Entry<double> Height;
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Express: 3
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcRectangularPyramid;

        /// <summary>
        /// Constructor to create from step define
        /// Express: 3
        /// </summary>
        public IfcRectangularPyramid( IfcDatabase database, IfcId id,
          Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> height_4 )
          : this( database, id,
                  position_1, xLength_2, yLength_3, height_4,
                  ComputeContentHash(
                  position_1, xLength_2, yLength_3, height_4 ) )
        {
            // Registration waits until the private constructor has set all three dimensions.
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the object, so Spawn can build a probe with no database, and
        /// AddToDatabase is called once by whichever path creates a real instance.
        /// </summary>
        private IfcRectangularPyramid( IfcDatabase database, IfcId id,
          Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> height_4, uint contentHash )
            : base( database, id,
                  position_1, contentHash )
        {
            // These three doubles are the only state this class adds; the comparison, hash, copy
            // and output methods each read all three.
            XLength = xLength_2;
            YLength = yLength_3;
            Height = height_4;
        }

        /// <summary>
        /// Create a new IfcRectangularPyramid
        /// Express: 3
        /// </summary>
        public static IfcRectangularPyramid Spawn( IfcDatabase db,
          Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> height_4 )
        {
            // Computed once so that the probe and any new instance carry the same hash.
            var hash = ComputeContentHash(
              position_1, xLength_2, yLength_3, height_4 );

            // The probe carries a null database and IfcId.Null and is not registered by its
            // constructor; ExistingIfcId only matches its content.
            var ids = db.ExistingIfcId( new IfcRectangularPyramid(
              null, IfcId.Null,
              position_1, xLength_2, yLength_3, height_4, hash ) );

            // With several matches the smallest Id is returned, such as #7 from #7 and #15; a null
            // result means no match.
            if( ids != null ) return (IfcRectangularPyramid)db.GetObject(
              new IfcId( ids.Select( x => x.Id ).Min() ) );

            // The new id follows the current maximum: 200 becomes #201, and the object is then
            // registered explicitly.
            var res = new IfcRectangularPyramid(db, new IfcId( db.MaxIfcId() + 1 ),
              position_1, xLength_2, yLength_3, height_4, hash );
            res.AddToDatabase();
            return res;
        }

        /// <summary>
        /// Returns an IfcRectangularPyramid from a step rectangularpyramid statement.
        /// Ex.: #1=IfcRectangularPyramid(#2,350.,450.,450.);
        /// Express: 3
        /// </summary>
        public static (bool, IfcBase) TryRectangularPyramidFromIfcString( IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data )
        {
            // Success goes false when any attribute fails to parse, but an instance built through
            // the registering constructor is returned in every case.
            bool Success = true;
            string p;
            // A missing position reads as "$"; a list of two entries leaves YLength and Height to
            // be parsed from "$".
            p = 0 < data.Count ? data[0] : "$";

            Entry<IfcId> attr_Position;
            if( !p.TryFromIfcString( out attr_Position ) )
            {
                // Each failure logs the entity id with the rejected text and substitutes a Null
                // entry, with IfcId.Null for Position and 0.0 for the doubles.
                Success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcRectangularPyramid " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p );
                attr_Position = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            p = 1 < data.Count ? data[1] : "$";

            Entry<double> attr_XLength;
            if( !p.TryFromIfcString( out attr_XLength ) )
            {
                Success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcRectangularPyramid " + id.ToIfcString() + " : Cannot parse Entry<double> from " + p );
                attr_XLength = new Entry<double>( DataEntry.Null, 0.0 );
            }

            p = 2 < data.Count ? data[2] : "$";

            Entry<double> attr_YLength;
            if( !p.TryFromIfcString( out attr_YLength ) )
            {
                Success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcRectangularPyramid " + id.ToIfcString() + " : Cannot parse Entry<double> from " + p );
                attr_YLength = new Entry<double>( DataEntry.Null, 0.0 );
            }

            p = 3 < data.Count ? data[3] : "$";

            Entry<double> attr_Height;
            if( !p.TryFromIfcString( out attr_Height ) )
            {
                Success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcRectangularPyramid " + id.ToIfcString() + " : Cannot parse Entry<double> from " + p );
                attr_Height = new Entry<double>( DataEntry.Null, 0.0 );
            }

            // Uses the public constructor, so the result is added to database under id.
            IfcBase res = new IfcRectangularPyramid( database, id,
             attr_Position, attr_XLength, attr_YLength, attr_Height );
            return (Success, res);
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Step string
        /// Express: 3
        /// </summary>
        public override string ToString()
        {
            // Output order matches the parser's index order, Position first.
            return IfcId.ToIfcString() + "= IFCRECTANGULARPYRAMID(" + Position.ToIfcString() + "," + XLength.ToIfcString() + "," + YLength.ToIfcString() + "," + Height.ToIfcString() + ");";
        }

        /// <summary>
        /// Express: 3
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The dimensions are doubles, so only the base's references apply.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Copy an ifc object to a new database.
        /// Express: 3
        /// </summary>
        public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
        {
            // This object's id and Position are translated through map, while the dimensions are
            // copied as they are; the public constructor then registers the copy in other.
            var newId = this.IfcId.IfcIdCopy( map );
            
            var newPosition = Position.IfcIdCopy( map );
            
            new IfcRectangularPyramid( other, newId,
             newPosition, XLength, YLength, Height );
        }

        /// <summary>
        /// Test if item has same data as this.
        /// Express: 3
        /// </summary>
        public override bool SameData( IIfcBase item )
        {
            return SameContent( item );
        }

        /// <summary>
        /// Test if item has same content as this.
        /// Express: 3
        /// </summary>
        public override bool SameContent( IIfcBase item )
        {
            // The class is sealed, so the type pattern accepts only another pyramid; Position is
            // compared as a stored entry, not through the database as in DeepEquals.
            if( item is IfcRectangularPyramid ifcObj && Position == ifcObj.Position && XLength == ifcObj.XLength && YLength == ifcObj.YLength && Height == ifcObj.Height ) return true;
            return false;
        }

        private static uint ComputeContentHash( Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> height_4 )
        {
            
            var crc = new Obtevia.Crc32();
            // There is no enum attribute here, so every attribute goes straight to the accumulator
            // in declaration order.
            crc.Add( position_1 );
            
            crc.Add( xLength_2 );
            
            crc.Add( yLength_3 );
            
            crc.Add( height_4 );
            
            return crc.Inverse;
        }

        /// <summary>
        /// Return IfcIds of add on instances.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // A pyramid is not an add-on to any other instance.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Deep hash
        /// Express: 3
        /// </summary>
        public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
        {
            var crc = new Obtevia.Crc32();
                
            // Position is deep-hashed through this object's database; the dimensions are hashed as
            // plain values.
            crc.AddDeepHash( (IfcDataStorage)Database, Position, addOns );
                
            crc.Add( XLength );
                
            crc.Add( YLength );
                
            crc.Add( Height );
                
            // A null dictionary or a missing entry for this IfcId passes a null list to
            // DeepHashExpressSet, whose result is still added.
            var ao1 = ( addOns != null && addOns.TryGetValue( IfcId, out var l ) ) ? l : null;
            crc.Add( Database.DeepHashExpressSet( ao1, addOns, true ) );
                
            return crc.Inverse;
        }

        /// <summary>
        /// Deep equals
        /// Express: 3
        /// </summary>
        public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
        {
            // Null or non-pyramid items are never deep-equal.
            if( item == null ) return false;
            var ifcObj = ( item as IfcRectangularPyramid );
            if( ifcObj == null ) return false;

            // Position is compared through both objects' databases, which may differ; the method
            // returns at the first mismatch.
            if( !((IfcDataStorage)Database).DeepEquals( Position, thisAddOns, (IfcDataStorage)ifcObj.Database, ifcObj.Position, itemAddOns ) ) return false;
                
            if( XLength != ifcObj.XLength ) return false;
                
            if( YLength != ifcObj.YLength ) return false;
                
            if( Height != ifcObj.Height ) return false;
                
            // The add-on sets, each found by its own object's IfcId, are compared last.
            var ao1 = ( thisAddOns != null && thisAddOns.TryGetValue( IfcId, out var l1 ) ) ? l1 : null;
            var ao2 = ( itemAddOns != null && itemAddOns.TryGetValue( ifcObj.IfcId, out var l2 ) ) ? l2 : null;
            if( !Database.DeepEqualsExpressSet( ao1, thisAddOns, ifcObj.Database, ao2, itemAddOns, true ) ) return false;

            return true;
        }

        #endregion Methods
    }
}
