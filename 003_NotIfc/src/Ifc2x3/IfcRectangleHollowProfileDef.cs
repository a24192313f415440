/*
 * Models a hollow rectangular profile: the plain rectangle profile's five attributes plus a wall
 * thickness and two fillet radii, each held as an Entry value that records whether it is set.
 * Instances come from three paths. The public constructor registers the object at once. Spawn
 * reuses an existing instance with the same content before creating one. The STEP parser maps up
 * to eight positional strings to attributes. Every constructor path goes through the private
 * constructor with a ComputeContentHash value. SameContent, DeepHash and DeepEquals cover the same
 * eight attributes in the same order, and ToString writes them out in that order.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Version: IFC 2x3 Final
    /// Entity: IfcRectangleHollowProfileDef
    /// Express level: 6
    /// Subtype of: IfcRectangleProfileDef
    /// Full Name: IfcRectangleHollowProfileDef
    /// Abstract: no
    /// </summary>
    public sealed class IfcRectangleHollowProfileDef : IfcRectangleProfileDef
    {
        #region Properties
        /// <summary>
        /// Attribute: 10   WallThickness
        /// </summary>
        public readonly Entry<double> WallThickness;
        /// <summary>
        /// Attribute: 11   InnerFilletRadius
        /// Description: If form values are known:
        /// InnerFilletRadius &gt; 0
        ///	InnerFilletRadius + WallThickness &lt; ( YDim WallThickness ).
        /// </summary>
        /// <remarks>Domain=NotIfc.Double and OptionalInstance = True</remarks>
        public readonly Entry<double> InnerFilletRadius;
        /// <summary>
        /// Attribute: 12   OuterFilletRadius
        /// Description: If form values are known:
        /// OuterFilletRadius &gt; 0
        /// OuterFilletRadius &lt; ( YDim / 4.).
        /// </summary>
        /// <remarks>Domain=NotIfc.Double and OptionalInstance = True</remarks>
        public readonly Entry<double> OuterFilletRadius;
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Express: 6
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcRectangleHollowProfileDef;

        /// <summary>
        /// Constructor to create from step define
        /// Express: 6
        /// </summary>
        public IfcRectangleHollowProfileDef( IfcDatabase database, IfcId id,
          Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5,
          Entry<double> wallThickness_6, Entry<double> innerFilletRadius_7, Entry<double> outerFilletRadius_8 )
          : this( database, id,
                  profileType_1, profileName_2, position_3, xDim_4, yDim_5,
                  wallThickness_6, innerFilletRadius_7, outerFilletRadius_8,
                  ComputeContentHash(
                  profileType_1, profileName_2, position_3, xDim_4, yDim_5,
                  wallThickness_6, innerFilletRadius_7, outerFilletRadius_8 ) )
        {
            // Registration happens only here, after the private constructor has set every field;
            // the private constructor never calls AddToDatabase, which lets Spawn build a probe
            // with a null database.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed content hash and hands it, with the five inherited attributes, to
        /// IfcRectangleProfileDef's protected constructor. Chaining to the base's public
        /// constructor instead would hash only five attributes and call AddToDatabase before the
        /// three hollow fields below are assigned.
        /// </summary>
        private IfcRectangleHollowProfileDef( IfcDatabase database, IfcId id,
          Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5,
          Entry<double> wallThickness_6, Entry<double> innerFilletRadius_7, Entry<double> outerFilletRadius_8, uint contentHash )
            : base( database, id,
                  profileType_1, profileName_2, position_3, xDim_4, yDim_5, contentHash )
        {
            // These three values are the only state this class adds; SameContent,
            // ComputeContentHash, DeepHash, DeepEquals, ToString and AddCopyTo each read all
            // three, so a further attribute would need adding to every one of them.
            WallThickness = wallThickness_6;
            InnerFilletRadius = innerFilletRadius_7;
            OuterFilletRadius = outerFilletRadius_8;
        }

        /// <summary>
        /// Create a new IfcRectangleHollowProfileDef
        /// Express: 6
        /// </summary>
        public static IfcRectangleHollowProfileDef Spawn( IfcDatabase db,
          Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5,
          Entry<double> wallThickness_6, Entry<double> innerFilletRadius_7, Entry<double> outerFilletRadius_8 )
        {
            // The hash is computed once and shared by the probe and, when nothing matches, by the
            // new instance, so both carry the same content hash.
            var hash = ComputeContentHash(
              profileType_1, profileName_2, position_3, xDim_4, yDim_5,
              wallThickness_6, innerFilletRadius_7, outerFilletRadius_8 );

            // The probe goes through the private constructor with a null database and IfcId.Null,
            // so its constructor never registers it; it only carries the content and hash that
            // ExistingIfcId matches against.
            var ids = db.ExistingIfcId( new IfcRectangleHollowProfileDef(
              null, IfcId.Null,
              profileType_1, profileName_2, position_3, xDim_4, yDim_5,
              wallThickness_6, innerFilletRadius_7, outerFilletRadius_8, hash ) );

            // A non-null result means at least one match, and the match with the smallest numeric
            // Id wins: matches #40 and #12 return the object stored as #12. A null result falls
            // through to creation.
            if( ids != null ) return (IfcRectangleHollowProfileDef)db.GetObject(
              new IfcId( ids.Select( x => x.Id ).Min() ) );

            // New ids continue from the database maximum: if MaxIfcId returns 57, the new instance
            // becomes #58.
            var res = new IfcRectangleHollowProfileDef(db, new IfcId( db.MaxIfcId() + 1 ),
              profileType_1, profileName_2, position_3, xDim_4, yDim_5,
              wallThickness_6, innerFilletRadius_7, outerFilletRadius_8, hash );
            // Registration is explicit here because the private constructor does not add the
            // object itself.
            res.AddToDatabase();
            return res;
        }

        /// <summary>
        /// Returns an IfcRectangleHollowProfileDef from a step rectanglehollowprofiledef statement.
        /// Ex.: #1=IfcRectangleHollowProfileDef(.PARAMETERISED_PROFILE.,#2,100.,300.,2.,2.5);
        /// Express: 6
        /// </summary>
        public static (bool, IfcBase) TryRectangleHollowProfileDefFromIfcString( IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data )
        {
            // Success turns false when any attribute fails to parse, yet the method still builds
            // and returns an instance, so callers have to check the flag rather than expect a null
            // result.
            bool Success = true;
            string p;
            // Attributes are read by position, and a list shorter than eight entries yields "$",
            // the STEP unset marker, for each missing index; data with six entries leaves both
            // fillet radii to be parsed from "$".
            p = 0 < data.Count ? data[0] : "$";

            Entry<IfcProfileTypeEnum> attr_ProfileType;
            // On a parse failure the error is reported with the entity id and the rejected text,
            // and the attribute falls back to a Null entry; every attribute below repeats this
            // pattern, with 0.0 as the fallback for doubles.
            if( !p.TryFromIfcString( out attr_ProfileType ) )
            {
                Success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcRectangleHollowProfileDef " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcProfileTypeEnum> from " + p );
                // ComputeContentHash and DeepHash add only the Data byte when Data is not Value,
                // so this NULL fallback value never reaches a hash.
                attr_ProfileType = new Entry<IfcProfileTypeEnum>( DataEntry.Null, IfcProfileTypeEnum.NULL );
            }

            p = 1 < data.Count ? data[1] : "$";

            Entry<IfcId> attr_ProfileName;
            if( !p.TryFromIfcString( out attr_ProfileName ) )
            {
                Success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcRectangleHollowProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p );
                attr_ProfileName = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            p = 2 < data.Count ? data[2] : "$";

            Entry<IfcId> attr_Position;
            if( !p.TryFromIfcString( out attr_Position ) )
            {
                Success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcRectangleHollowProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p );
                attr_Position = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            p = 3 < data.Count ? data[3] : "$";

            Entry<double> attr_XDim;
            if( !p.TryFromIfcString( out attr_XDim ) )
            {
                Success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcRectangleHollowProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + p );
                attr_XDim = new Entry<double>( DataEntry.Null, 0.0 );
            }

            p = 4 < data.Count ? data[4] : "$";

            Entry<double> attr_YDim;
            if( !p.TryFromIfcString( out attr_YDim ) )
            {
                Success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcRectangleHollowProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + p );
                attr_YDim = new Entry<double>( DataEntry.Null, 0.0 );
            }

            p = 5 < data.Count ? data[5] : "$";

            Entry<double> attr_WallThickness;
            if( !p.TryFromIfcString( out attr_WallThickness ) )
            {
                Success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcRectangleHollowProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + p );
                attr_WallThickness = new Entry<double>( DataEntry.Null, 0.0 );
            }

            p = 6 < data.Count ? data[6] : "$";

            Entry<double> attr_InnerFilletRadius;
            if( !p.TryFromIfcString( out attr_InnerFilletRadius ) )
            {
                Success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcRectangleHollowProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + p );
                attr_InnerFilletRadius = new Entry<double>( DataEntry.Null, 0.0 );
            }

            // Index 7 is the last attribute read; any entries beyond it in data are ignored.
            p = 7 < data.Count ? data[7] : "$";

            Entry<double> attr_OuterFilletRadius;
            if( !p.TryFromIfcString( out attr_OuterFilletRadius ) )
            {
                Success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcRectangleHollowProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + p );
                attr_OuterFilletRadius = new Entry<double>( DataEntry.Null, 0.0 );
            }

            // The public constructor is used, so the parsed instance is added to database under
            // the given id even when Success is false.
            IfcBase res = new IfcRectangleHollowProfileDef( database, id,
             attr_ProfileType, attr_ProfileName, attr_Position, attr_XDim, attr_YDim,
             attr_WallThickness, attr_InnerFilletRadius, attr_OuterFilletRadius );
            return (Success, res);
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Step string
        /// Express: 6
        /// </summary>
        public override string ToString()
        {
            // Fields are written in the same attribute order the parser reads them. ProfileName
            // alone is formatted through SelectToIfcString with the owning Database.
            return IfcId.ToIfcString() + "= IFCRECTANGLEHOLLOWPROFILEDEF(" + ProfileType.ToIfcString() + "," + ProfileName.SelectToIfcString( Database ) + "," + Position.ToIfcString() + "," + XDim.ToIfcString() + "," + YDim.ToIfcString() + "," + WallThickness.ToIfcString() + "," + InnerFilletRadius.ToIfcString() + "," + OuterFilletRadius.ToIfcString() + ");";
        }

        /// <summary>
        /// Express: 6
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The three hollow attributes are doubles, so the references are only those the base
            // reports.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Copy an ifc object to a new database.
        /// Express: 6
        /// </summary>
        public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
        {
            // IfcIdCopy translates this object's id and each of the two reference attributes
            // through map; profile type and the five doubles are passed on as they are.
            var newId = this.IfcId.IfcIdCopy( map );
            
            var newProfileName = ProfileName.IfcIdCopy( map );
            
            var newPosition = Position.IfcIdCopy( map );
            
            // The public constructor adds the copy to other, so nothing needs to be returned.
            new IfcRectangleHollowProfileDef( other, newId,
             ProfileType, newProfileName, newPosition, XDim, YDim,
             WallThickness, InnerFilletRadius, OuterFilletRadius );
        }

        /// <summary>
        /// Test if item has same data as this.
        /// Express: 6
        /// </summary>
        public override bool SameData( IIfcBase item )
        {
            // For this entity, data equality is the same test as content equality.
            return SameContent( item );
        }

        /// <summary>
        /// Test if item has same content as this.
        /// Express: 6
        /// </summary>
        public override bool SameContent( IIfcBase item )
        {
            // The class is sealed, so the type pattern matches only another hollow profile. All
            // eight attributes must match under Entry's ==, with references compared as stored
            // entries, whereas DeepEquals resolves them through the databases.
            if( item is IfcRectangleHollowProfileDef ifcObj && ProfileType == ifcObj.ProfileType && ProfileName == ifcObj.ProfileName && Position == ifcObj.Position && XDim == ifcObj.XDim && YDim == ifcObj.YDim && WallThickness == ifcObj.WallThickness && InnerFilletRadius == ifcObj.InnerFilletRadius && OuterFilletRadius == ifcObj.OuterFilletRadius ) return true;
            return false;
        }

        private static uint ComputeContentHash( Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5,
          Entry<double> wallThickness_6, Entry<double> innerFilletRadius_7, Entry<double> outerFilletRadius_8 )
        {
            
            // Attributes are fed to the Crc32 accumulator in declaration order, so reordering
            // these calls changes every hash even though SameContent would still agree.
            var crc = new Obtevia.Crc32();
            // The enum's data state is always hashed, and its value only when Data is Value, so
            // two unset profile types hash alike whatever default value they hold.
            crc.Add( (byte)profileType_1.Data );
            if( profileType_1.Data == DataEntry.Value )
            {
                crc.Add( (byte)profileType_1.Value );
            }
            
            crc.Add( profileName_2 );
            
            crc.Add( position_3 );
            
            crc.Add( xDim_4 );
            
            crc.Add( yDim_5 );
            
            crc.Add( wallThickness_6 );
            
            crc.Add( innerFilletRadius_7 );
            
            crc.Add( outerFilletRadius_8 );
            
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
        /// Express: 6
        /// </summary>
        public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
        {
            // Unlike ComputeContentHash, the two reference attributes go through AddDeepHash with
            // this object's database rather than being hashed as stored entries; the five doubles
            // are hashed directly.
            var crc = new Obtevia.Crc32();
                
            crc.Add( (byte)ProfileType.Data );
            if( ProfileType.Data == DataEntry.Value )
            {
                crc.Add( (byte)ProfileType.Value );
            }
                
            crc.AddDeepHash( (IfcDataStorage)Database, ProfileName, addOns );
                
            crc.AddDeepHash( (IfcDataStorage)Database, Position, addOns );
                
            crc.Add( XDim );
                
            crc.Add( YDim );
                
            crc.Add( WallThickness );
                
            crc.Add( InnerFilletRadius );
                
            crc.Add( OuterFilletRadius );
                
            // The add-on list for this IfcId is looked up in addOns; a null dictionary or a
            // missing key gives null, and that null is still passed on to DeepHashExpressSet.
            var ao1 = ( addOns != null && addOns.TryGetValue( IfcId, out var l ) ) ? l : null;
            crc.Add( Database.DeepHashExpressSet( ao1, addOns, true ) );
                
            return crc.Inverse;
        }

        /// <summary>
        /// Deep equals
        /// Express: 6
        /// </summary>
        public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
        {
            // A null item, or one that is not a hollow profile, is never deep-equal.
            if( item == null ) return false;
            var ifcObj = ( item as IfcRectangleHollowProfileDef );
            if( ifcObj == null ) return false;

            // Attributes are compared in declaration order, and the method returns at the first
            // difference.
            if( ProfileType != ifcObj.ProfileType ) return false;
                
            // Each reference is resolved in its own object's database, so the two objects may
            // belong to different databases.
            if( !((IfcDataStorage)Database).DeepEquals( ProfileName, thisAddOns, (IfcDataStorage)ifcObj.Database, ifcObj.ProfileName, itemAddOns ) ) return false;
                
            if( !((IfcDataStorage)Database).DeepEquals( Position, thisAddOns, (IfcDataStorage)ifcObj.Database, ifcObj.Position, itemAddOns ) ) return false;
                
            if( XDim != ifcObj.XDim ) return false;
                
            if( YDim != ifcObj.YDim ) return false;
                
            if( WallThickness != ifcObj.WallThickness ) return false;
                
            if( InnerFilletRadius != ifcObj.InnerFilletRadius ) return false;
                
            if( OuterFilletRadius != ifcObj.OuterFilletRadius ) return false;
                
            // Each side's add-on list is looked up by that object's own IfcId in its own
            // dictionary, and the two sets are compared last.
            var ao1 = ( thisAddOns != null && thisAddOns.TryGetValue( IfcId, out var l1 ) ) ? l1 : null;
            var ao2 = ( itemAddOns != null && itemAddOns.TryGetValue( ifcObj.IfcId, out var l2 ) ) ? l2 : null;
            if( !Database.DeepEqualsExpressSet( ao1, thisAddOns, ifcObj.Database, ao2, itemAddOns, true ) ) return false;

            return true;
        }

        #endregion Methods
    }
}
