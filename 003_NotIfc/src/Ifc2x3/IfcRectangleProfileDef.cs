/*
 * Models a plain rectangular profile: XDim and YDim added to the parameterised profile's type,
 * name and position. It is also the base class of the hollow profile. Instances are built by the
 * public constructor, which registers at once, by Spawn, which reuses the lowest-numbered existing
 * match, or by the STEP parser reading five positional strings. The protected constructor takes a
 * ready hash, so a subclass can supply one covering its own attributes. SameContent and DeepEquals
 * check ClassId as well as type, so an instance of a subclass never compares equal to a plain
 * rectangle.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Version: IFC 2x3 Final
    /// Entity: IfcRectangleProfileDef
    /// Express level: 3
    /// Subtype of: IfcParameterizedProfileDef
    /// Full Name: IfcRectangleProfileDef
    /// Abstract: no
    /// </summary>
    public class IfcRectangleProfileDef : IfcParameterizedProfileDef
    {
        #region Properties
        /// <summary>
        /// Attribute: 5   XDim
        /// Description: Formal propositions:
        /// WR1 : XDim &gt; 0.;
        /// </summary>
        public readonly Entry<double> XDim;
        /// <summary>
        /// Attribute: 6   YDim
        /// Description: Formal propositions:
        /// WR2 : YDim &gt; 0.;
        /// </summary>
        public readonly Entry<double> YDim;
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Express: 3
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcRectangleProfileDef;

        /// <summary>
        /// Constructor to create from step define
        /// Express: 3
        /// </summary>
        public IfcRectangleProfileDef( IfcDatabase database, IfcId id,
          Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5 )
          : this( database, id,
                  profileType_1, profileName_2, position_3, xDim_4, yDim_5,
                  ComputeContentHash(
                  profileType_1, profileName_2, position_3, xDim_4, yDim_5 ) )
        {
            // AddToDatabase runs only after this class's fields are set; a subclass built through
            // the protected constructor handles its own registration.
            AddToDatabase();
        }

        /// <summary>
        /// Protected so that a subclass can pass a hash covering its extra attributes; it assigns
        /// XDim and YDim and does not add the object to any database.
        /// </summary>
        protected IfcRectangleProfileDef( IfcDatabase database, IfcId id,
          Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5, uint contentHash )
            : base( database, id,
                  profileType_1, profileName_2, position_3, contentHash )
        {
            XDim = xDim_4;
            YDim = yDim_5;
        }

        /// <summary>
        /// Create a new IfcRectangleProfileDef
        /// Express: 3
        /// </summary>
        public static IfcRectangleProfileDef Spawn( IfcDatabase db,
          Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5 )
        {
            // The hash is computed once and used both for the probe and for any newly created
            // instance.
            var hash = ComputeContentHash(
              profileType_1, profileName_2, position_3, xDim_4, yDim_5 );

            // The probe has a null database and IfcId.Null and is not registered by its
            // constructor; it exists only for ExistingIfcId to match content against.
            var ids = db.ExistingIfcId( new IfcRectangleProfileDef(
              null, IfcId.Null,
              profileType_1, profileName_2, position_3, xDim_4, yDim_5, hash ) );

            // A non-null result returns the stored match with the smallest Id: #3 out of #3 and
            // #9.
            if( ids != null ) return (IfcRectangleProfileDef)db.GetObject(
              new IfcId( ids.Select( x => x.Id ).Min() ) );

            // Otherwise the new id is one past MaxIfcId (120 gives #121), and the object is
            // registered explicitly because the protected constructor does not do it.
            var res = new IfcRectangleProfileDef(db, new IfcId( db.MaxIfcId() + 1 ),
              profileType_1, profileName_2, position_3, xDim_4, yDim_5, hash );
            res.AddToDatabase();
            return res;
        }

        /// <summary>
        /// Returns an IfcRectangleProfileDef from a step rectangleprofiledef statement.
        /// Ex.: #1=IfcRectangleProfileDef(.PARAMETERISED_PROFILE.,#2,100.,300.);
        /// Express: 3
        /// </summary>
        public static (bool, IfcBase) TryRectangleProfileDefFromIfcString( IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data )
        {
            // Success reports whether every attribute parsed; a failure is logged and replaced by
            // a Null entry, and an instance is still built and registered.
            bool Success = true;
            string p;
            // Missing positions read as "$", the STEP unset marker; only indices 0 to 4 are read,
            // and any extra entries are ignored.
            p = 0 < data.Count ? data[0] : "$";

            Entry<IfcProfileTypeEnum> attr_ProfileType;
            if( !p.TryFromIfcString( out attr_ProfileType ) )
            {
                Success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcRectangleProfileDef " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcProfileTypeEnum> from " + p );
                // The fallback for an unparseable profile type is a Null entry holding
                // IfcProfileTypeEnum.NULL, which the hashes skip because Data is not Value.
                attr_ProfileType = new Entry<IfcProfileTypeEnum>( DataEntry.Null, IfcProfileTypeEnum.NULL );
            }

            p = 1 < data.Count ? data[1] : "$";

            Entry<IfcId> attr_ProfileName;
            if( !p.TryFromIfcString( out attr_ProfileName ) )
            {
                Success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcRectangleProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p );
                attr_ProfileName = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            p = 2 < data.Count ? data[2] : "$";

            Entry<IfcId> attr_Position;
            if( !p.TryFromIfcString( out attr_Position ) )
            {
                Success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcRectangleProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p );
                attr_Position = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            p = 3 < data.Count ? data[3] : "$";

            Entry<double> attr_XDim;
            if( !p.TryFromIfcString( out attr_XDim ) )
            {
                Success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcRectangleProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + p );
                attr_XDim = new Entry<double>( DataEntry.Null, 0.0 );
            }

            p = 4 < data.Count ? data[4] : "$";

            Entry<double> attr_YDim;
            if( !p.TryFromIfcString( out attr_YDim ) )
            {
                Success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcRectangleProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + p );
                attr_YDim = new Entry<double>( DataEntry.Null, 0.0 );
            }

            // The public constructor adds the parsed object to database under id, whether or not
            // Success is true.
            IfcBase res = new IfcRectangleProfileDef( database, id,
             attr_ProfileType, attr_ProfileName, attr_Position, attr_XDim, attr_YDim );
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
            // Attributes are written in the order the parser reads them; ProfileName needs
            // Database for SelectToIfcString.
            return IfcId.ToIfcString() + "= IFCRECTANGLEPROFILEDEF(" + ProfileType.ToIfcString() + "," + ProfileName.SelectToIfcString( Database ) + "," + Position.ToIfcString() + "," + XDim.ToIfcString() + "," + YDim.ToIfcString() + ");";
        }

        /// <summary>
        /// Express: 3
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // XDim and YDim are doubles, so no references are added beyond those the base reports.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Copy an ifc object to a new database.
        /// Express: 3
        /// </summary>
        public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
        {
            // This object's id and both references are translated through map; profile type and
            // dimensions are copied unchanged.
            var newId = this.IfcId.IfcIdCopy( map );
            
            var newProfileName = ProfileName.IfcIdCopy( map );
            
            var newPosition = Position.IfcIdCopy( map );
            
            // The public constructor registers the copy in other.
            new IfcRectangleProfileDef( other, newId,
             ProfileType, newProfileName, newPosition, XDim, YDim );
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
            // The ClassId test keeps subclasses out. A hollow profile passes the type pattern but
            // reports IfcRectangleHollowProfileDef, so comparing a plain rectangle with a hollow
            // one returns false even when their five shared attributes match.
            if( item is IfcRectangleProfileDef ifcObj && IfcClassId.IfcRectangleProfileDef == ifcObj.ClassId() && ProfileType == ifcObj.ProfileType && ProfileName == ifcObj.ProfileName && Position == ifcObj.Position && XDim == ifcObj.XDim && YDim == ifcObj.YDim ) return true;
            return false;
        }

        private static uint ComputeContentHash( Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5 )
        {
            
            var crc = new Obtevia.Crc32();
            // The profile type always contributes its data-state byte, and its value byte only
            // when set, so unset types hash the same regardless of their stored default.
            crc.Add( (byte)profileType_1.Data );
            if( profileType_1.Data == DataEntry.Value )
            {
                crc.Add( (byte)profileType_1.Value );
            }
            
            // The remaining attributes follow in declaration order; changing this order changes
            // every hash.
            crc.Add( profileName_2 );
            
            crc.Add( position_3 );
            
            crc.Add( xDim_4 );
            
            crc.Add( yDim_5 );
            
            return crc.Inverse;
        }

        /// <summary>
        /// Return IfcIds of add on instances.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // This entity is not an add-on to any other instance.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Deep hash
        /// Express: 3
        /// </summary>
        public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
        {
            var crc = new Obtevia.Crc32();
                
            crc.Add( (byte)ProfileType.Data );
            if( ProfileType.Data == DataEntry.Value )
            {
                crc.Add( (byte)ProfileType.Value );
            }
                
            // References are deep-hashed through this object's database rather than as stored
            // entries, while the two dimensions are hashed directly.
            crc.AddDeepHash( (IfcDataStorage)Database, ProfileName, addOns );
                
            crc.AddDeepHash( (IfcDataStorage)Database, Position, addOns );
                
            crc.Add( XDim );
                
            crc.Add( YDim );
                
            // A null addOns, or no entry for this IfcId, gives a null list, which is still folded
            // into the hash through DeepHashExpressSet.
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
            if( item == null ) return false;
            var ifcObj = ( item as IfcRectangleProfileDef );
            if( ifcObj == null ) return false;

            // The same guard as in SameContent: the cast accepts subclasses, so the ClassId check
            // is what rejects them.
            if( IfcClassId.IfcRectangleProfileDef != ifcObj.ClassId() ) return false;
                
            if( ProfileType != ifcObj.ProfileType ) return false;
                
            // References are compared across the two objects' own databases, which may differ; the
            // method returns at the first mismatch.
            if( !((IfcDataStorage)Database).DeepEquals( ProfileName, thisAddOns, (IfcDataStorage)ifcObj.Database, ifcObj.ProfileName, itemAddOns ) ) return false;
                
            if( !((IfcDataStorage)Database).DeepEquals( Position, thisAddOns, (IfcDataStorage)ifcObj.Database, ifcObj.Position, itemAddOns ) ) return false;
                
            if( XDim != ifcObj.XDim ) return false;
                
            if( YDim != ifcObj.YDim ) return false;
                
            // Add-on sets are compared last, each looked up by its own object's IfcId in its own
            // dictionary.
            var ao1 = ( thisAddOns != null && thisAddOns.TryGetValue( IfcId, out var l1 ) ) ? l1 : null;
            var ao2 = ( itemAddOns != null && itemAddOns.TryGetValue( ifcObj.IfcId, out var l2 ) ) ? l2 : null;
            if( !Database.DeepEqualsExpressSet( ao1, thisAddOns, ifcObj.Database, ao2, itemAddOns, true ) ) return false;

            return true;
        }

        #endregion Methods
    }
}
