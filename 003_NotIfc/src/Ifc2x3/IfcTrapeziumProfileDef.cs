/*
 * Holds a trapezium profile record in an IfcDatabase: three inherited attributes (profile type, a
 * name reference and a position reference) plus four numeric dimensions. The record has no guid,
 * so Spawn deduplicates by content. It hashes the seven attributes, builds an unregistered probe,
 * asks db for matches, and returns the lowest-id match before creating anything new. Parsing and
 * copying use the public constructor, which hashes and registers. Spawn builds its new record with
 * the private constructor and registers it itself, so the hash it already computed is reused. Deep
 * hashing and deep comparison follow the same attribute order and follow the two references
 * through the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Has no guid or owner history, so content alone decides whether two profiles are the same.
    /// </summary>
    public sealed class IfcTrapeziumProfileDef : IfcParameterizedProfileDef
    {

        #region Attributes

        /// <summary>
        /// The four dimensions are stored as given, with no range or sign check in this class.
        /// </summary>
        public readonly Entry<Double> BottomXDim;
        public readonly Entry<Double> TopXDim;
        public readonly Entry<Double> YDim;
        public readonly Entry<Double> TopXOffset;

        #endregion         // Attributes

        //──────────────────────────────────────────────────────────────────────────────────────────────────■

        public override IfcClassId ClassId() => IfcClassId.IfcTrapeziumProfileDef;

        //──────────────────────────────────────────────────────────────────────────────────────────────────■

        #region Constructor

        // First constructor :
        public IfcTrapeziumProfileDef(
            IfcDatabase database,
            IfcId id,
            Entry<IfcProfileTypeEnum> profileType_1,                       // IfcProfileDef
            Entry<IfcId> profileName_2,                                    // IfcProfileDef
            Entry<IfcId> position_3,                                       // IfcParameterizedProfileDef
            Entry<Double> bottomXDim_4,                                    // IfcTrapeziumProfileDef ■
            Entry<Double> topXDim_5,                                       // IfcTrapeziumProfileDef ■
            Entry<Double> yDim_6,                                          // IfcTrapeziumProfileDef ■
            Entry<Double> topXOffset_7                                     // IfcTrapeziumProfileDef ■
        )
            : this
            (
                database, id, profileType_1, profileName_2, position_3, bottomXDim_4, topXDim_5, yDim_6, topXOffset_7,
                ComputeContentHash (profileType_1, profileName_2, position_3, bottomXDim_4, topXDim_5, yDim_6, topXOffset_7)
            )
        {
            // Registers the profile after the private constructor has assigned all four
            // dimensions.
            AddToDatabase();
        }

        // Full internal constructor :
        private IfcTrapeziumProfileDef(
            IfcDatabase database,
            IfcId id,
            Entry<IfcProfileTypeEnum> profileType_1,                       // IfcProfileDef
            Entry<IfcId> profileName_2,                                    // IfcProfileDef
            Entry<IfcId> position_3,                                       // IfcParameterizedProfileDef
            Entry<Double> bottomXDim_4,                                    // IfcTrapeziumProfileDef ■
            Entry<Double> topXDim_5,                                       // IfcTrapeziumProfileDef ■
            Entry<Double> yDim_6,                                          // IfcTrapeziumProfileDef ■
            Entry<Double> topXOffset_7,                                    // IfcTrapeziumProfileDef ■
            UInt32 contentHash )
            : base(database, id, profileType_1, profileName_2, position_3, contentHash)
        {
            this.BottomXDim = bottomXDim_4;
            this.TopXDim = topXDim_5;
            this.YDim = yDim_6;
            this.TopXOffset = topXOffset_7;
        }

        // Factory :
        public static IfcTrapeziumProfileDef Spawn
        (
        IfcDatabase db,
            Entry<IfcProfileTypeEnum> profileType_1,                       // IfcProfileDef
            Entry<IfcId> profileName_2,                                    // IfcProfileDef
            Entry<IfcId> position_3,                                       // IfcParameterizedProfileDef
            Entry<Double> bottomXDim_4,                                    // IfcTrapeziumProfileDef ■
            Entry<Double> topXDim_5,                                       // IfcTrapeziumProfileDef ■
            Entry<Double> yDim_6,                                          // IfcTrapeziumProfileDef ■
            Entry<Double> topXOffset_7                                     // IfcTrapeziumProfileDef ■
        )
        {
            // This single hash serves both the lookup probe and any record that may be created
            // afterwards.
            UInt32 key = ComputeContentHash( profileType_1, profileName_2, position_3, bottomXDim_4, topXDim_5, yDim_6, topXOffset_7 );

            // The probe has a null database and a Null id and goes through the private
            // constructor, so building it adds nothing to db. It only carries the attributes and
            // key that ExistingIfcId matches against.
            var e = db.ExistingIfcId(
                new IfcTrapeziumProfileDef (
                    null, IfcId.Null, profileType_1, profileName_2, position_3, bottomXDim_4, topXDim_5, yDim_6, topXOffset_7, key )
            );
            
            if( null != e )
            {
                // When matches exist, the one with the smallest Id is returned; for example,
                // matches with ids 12 and 7 yield record 7. Identical data passed to Spawn again
                // therefore comes back as that same record.
                return (IfcTrapeziumProfileDef) db.GetObject( new IfcId( e.Select( x => x.Id ).Min() ) );
            }

            // The new id is one past db.MaxIfcId(), the same rule the guid-bearing types use.
            var o = new IfcTrapeziumProfileDef(
                    db,
                    new IfcId( db.MaxIfcId() + 1),
                    profileType_1,
                    profileName_2,
                    position_3,
                    bottomXDim_4,
                    topXDim_5,
                    yDim_6,
                    topXOffset_7, key);

            // The private constructor does not register, so this explicit call is what adds the
            // new profile to db.
            o.AddToDatabase();
            return o;
        }

        // Parse :
        public static (bool parsedWithoutError, IfcBase instance) TryTrapeziumProfileDefFromIfcString( IfcDatabase database,
            IfcId id,
            QGuid _,
            List<String> data
        )
        {
            // True means no parse error. A profile has no guid, so
            // the fields start at data[0].
            bool success = true;			// no error when parsing

            // IfcProfileDef
            // Enum profileType_1,
            string ifcText_1 = 0 < data.Count ? data[0] : "$";
            // Attribute n comes from data[n - 1]. With only 3 items, all four dimension texts read
            // "$", and TryFromIfcString decides whether that parses.
            if( false == ImportIO.TryFromIfcString( ifcText_1, out Entry<IfcProfileTypeEnum> profileType_1 ) )
            {
                success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcTrapeziumProfileDef {ImportIO.ToIfcString (id)} : " +
                    $"Cannot parse Entry<Ifc2x3.IfcProfileTypeEnum> from {ifcText_1}" );
                // A failure is reported with the record id and the raw text, marks the result
                // unsuccessful, and falls back to a Null entry so parsing continues with the next
                // field.
                profileType_1 = new Entry<IfcProfileTypeEnum>( DataEntry.Null, IfcProfileTypeEnum.NULL );
            }
            // Entry<IfcId> profileName_2,
            string ifcText_2 = 1 < data.Count ? data[1] : "$";
            if( false == ImportIO.TryFromIfcString( ifcText_2, out Entry<IfcId> profileName_2 ) )
            {
                success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcTrapeziumProfileDef {ImportIO.ToIfcString (id)} : " +
                    $"Cannot parse Entry<IfcId> from {ifcText_2}" );
                profileName_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            // IfcParameterizedProfileDef
            // Entry<IfcId> position_3,
            string ifcText_3 = 2 < data.Count ? data[2] : "$";
            if( false == ImportIO.TryFromIfcString( ifcText_3, out Entry<IfcId> position_3 ) )
            {
                success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcTrapeziumProfileDef {ImportIO.ToIfcString (id)} : " +
                    $"Cannot parse Entry<IfcId> from {ifcText_3}" );
                position_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            // IfcTrapeziumProfileDef
            // Entry<double> bottomXDim_4,
            string ifcText_4 = 3 < data.Count ? data[3] : "$";
            if( false == ImportIO.TryFromIfcString( ifcText_4, out Entry<Double> bottomXDim_4 ) )
            {
                success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcTrapeziumProfileDef {ImportIO.ToIfcString (id)} : " +
                    $"Cannot parse Entry<double> from {ifcText_4}" );
                // The numeric fallback keeps 0.0 as the value beneath the Null flag, so code that
                // reads Value without checking Data sees zero.
                bottomXDim_4 = new Entry<Double>( DataEntry.Null, 0.0 );
            }
            // Entry<double> topXDim_5,
            string ifcText_5 = 4 < data.Count ? data[4] : "$";
            if( false == ImportIO.TryFromIfcString( ifcText_5, out Entry<Double> topXDim_5 ) )
            {
                success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcTrapeziumProfileDef {ImportIO.ToIfcString (id)} : " +
                    $"Cannot parse Entry<double> from {ifcText_5}" );
                topXDim_5 = new Entry<Double>( DataEntry.Null, 0.0 );
            }
            // Entry<double> yDim_6, 
            string ifcText_6 = 5 < data.Count ? data[5] : "$";
            if( false == ImportIO.TryFromIfcString( ifcText_6, out Entry<Double> yDim_6 ) )
            {
                success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcTrapeziumProfileDef {ImportIO.ToIfcString (id)} : " +
                    $"Cannot parse Entry<double> from {ifcText_6}" );
                yDim_6 = new Entry<Double>( DataEntry.Null, 0.0 );
            }
            // Entry<double> topXOffset_7
            string ifcText_7 = 6 < data.Count ? data[6] : "$";
            if( false == ImportIO.TryFromIfcString( ifcText_7, out Entry<Double> topXOffset_7 ) )
            {
                success = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcTrapeziumProfileDef {ImportIO.ToIfcString (id)} : " +
                    $"Cannot parse Entry<double> from {ifcText_7}" );
                // The instance below is built with the public constructor, so it is registered
                // even when success is false. Unlike Spawn, this path does not look for an
                // existing profile with the same content.
                topXOffset_7 = new Entry<Double>( DataEntry.Null, 0.0 );
            }

            // Return :
            return (
                success,
                instance: new IfcTrapeziumProfileDef( database, id, profileType_1, profileName_2, position_3,
                                                      bottomXDim_4, topXDim_5, yDim_6, topXOffset_7 )
            );
        }

        #endregion         // Constructor

        #region Conversion

        /// <summary>
        /// Attribute order matches the parse indices. Only ProfileName goes through
        /// SelectToIfcString with the Database.
        /// </summary>
        public override String ToString()
        {
            return $"{ImportIO.ToIfcString( IfcId )}= IFCTRAPEZIUMPROFILEDEF(" +
                $"{ImportIO.ToIfcString( ProfileType )}," +
                $"{ImportIO.SelectToIfcString( ProfileName, Database )}," +
                $"{ImportIO.ToIfcString( Position )}," +
                $"{ImportIO.ToIfcString( BottomXDim )}," +
                $"{ImportIO.ToIfcString( TopXDim )}," +
                $"{ImportIO.ToIfcString( YDim )}," +
                $"{ImportIO.ToIfcString( TopXOffset )}"+
                $");";
        }

        #endregion         // Conversion

        #region Comparison

        /// <summary>
        /// Only the inherited references are reported, because the four dimensions are plain
        /// numbers.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// ProfileName, Position and the record's own id are remapped through map, while
        /// ProfileType and the dimensions are carried over as values. The public constructor then
        /// registers the copy in other, without the content lookup Spawn performs.
        /// </summary>
        public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
        {
            IfcId newId          = IfcId.IfcIdCopy( map );
            Entry<IfcId> profileName = ProfileName.IfcIdCopy( map );
            Entry<IfcId> position    = Position.IfcIdCopy( map );

            var o = new IfcTrapeziumProfileDef( other, newId, ProfileType, profileName, position, BottomXDim, TopXDim, YDim, TopXOffset );
        }

        /// <summary>
        /// With no guid or owner history to compare, data equality is the same as content equality.
        /// </summary>
        public override bool SameData( IIfcBase item )
        {
            return SameContent( item );
        }

        // Test item is the same as this (all members, except key on id field).
        public override bool SameContent( IIfcBase item )
        {
            if( item != null )
            {
                if( item is IfcTrapeziumProfileDef typedItem )
                {
                    // Compares the same seven attributes that ComputeContentHash covers, each with
                    // the Entry equality operator.
                    if( ProfileType == typedItem.ProfileType
                        && ProfileName == typedItem.ProfileName
                        && Position == typedItem.Position
                        && BottomXDim == typedItem.BottomXDim
                        && TopXDim == typedItem.TopXDim
                        && YDim == typedItem.YDim
                        && TopXOffset == typedItem.TopXOffset
                    )
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion         // Comparison

        #region Hash & IfcClass

        /// <summary>
        /// Computes a CRC32 of all seven attributes in declaration order. The enum contributes its
        /// Data byte, plus its value byte only when set; the references and dimensions go through
        /// Crc32.Add.
        /// </summary>
        private static UInt32 ComputeContentHash(
            Entry<IfcProfileTypeEnum> profileType_1,                       // IfcProfileDef
            Entry<IfcId> profileName_2,                                    // IfcProfileDef
            Entry<IfcId> position_3,                                       // IfcParameterizedProfileDef
            Entry<Double> bottomXDim_4,                                    // IfcTrapeziumProfileDef ■
            Entry<Double> topXDim_5,                                       // IfcTrapeziumProfileDef ■
            Entry<Double> yDim_6,                                          // IfcTrapeziumProfileDef ■
            Entry<Double> topXOffset_7                                     // IfcTrapeziumProfileDef ■
        )
        {
            var c = new Crc32();

            // Equivalent to IfcProfileDef
            c.Add( (Byte) profileType_1.Data );
            if( profileType_1.Data == DataEntry.Value )
            {
                c.Add( (Byte) profileType_1.Value );
            }
            // ProfileName and Position are hashed by the Entry itself rather than by what they
            // reference; DeepHash differs on this point.
            c.Add( profileName_2 );

            // Equivalent to IfcParameterizedProfileDef
            c.Add( position_3 );

            // Equivalent to IfcTrapeziumProfileDef
            c.Add( bottomXDim_4 );
            c.Add( topXDim_5 );
            c.Add( yDim_6);
            c.Add( topXOffset_7 );

            // Reading Inverse ends the hash, and changing the order of the adds above would change
            // the result.
            return c.Inverse;
        }

        /// <summary>
        /// Returns no ids, so this profile has no add-on targets of its own.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // IfcTrapeziumProfileDef : N/A
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// ProfileName and Position are hashed by the deep content of what they reference, while
        /// the enum and the four dimensions are hashed directly, in the same order DeepEquals
        /// checks them.
        /// </summary>
        public override UInt32 DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
        {
            var c = new Crc32();

            // Equivalent to IfcProfileDef
            c.Add( (Byte) ProfileType.Data );
            if( ProfileType.Data == DataEntry.Value )
            {
                c.Add( (Byte) ProfileType.Value );
            }
            c.AddDeepHash( Database, ProfileName, addOns );

            // Equivalent to IfcParameterizedProfileDef
            c.AddDeepHash( Database, Position, addOns );

            // Equivalent to IfcTrapeziumProfileDef
            c.Add( BottomXDim );
            c.Add( TopXDim );
            c.Add( YDim );
            c.Add( TopXOffset );

            // Add on : IfcTrapeziumProfileDef : N/A
            var addOnIds = addOns != null && addOns.TryGetValue( IfcId, out List<IfcId> addOnIdsOfId ) ? addOnIdsOfId : null;
            // The add-on ids found under this record's IfcId, or null when there are none, are
            // hashed as an unordered set and appended last.
            c.Add( Database.DeepHashExpressSet( addOnIds, addOns, true ) );
            return c.Inverse;
        }

        /// <summary>
        /// Checks in the same order as DeepHash and stops at the first difference. References are
        /// resolved in each record's own database, so equal content under different id numbering
        /// can still match.
        /// </summary>
        public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
        {
            if( item == null )
            {
                return false;
            }
            if( !( item is IfcTrapeziumProfileDef typedItem ) )
            {
                return false;
            }

            // Begin : Content in Express UML
            // Equivalent to IfcProfileDef
            if( ProfileType != typedItem.ProfileType )
            {
                // The enum and the dimensions hold no references, so they are compared directly
                // instead of through Database.
                return false;
            }
            if( false == Database.DeepEquals( ProfileName, thisAddOns, typedItem.Database, typedItem.ProfileName, itemAddOns ) )
            {
                return false;
            }

            // Equivalent to IfcParameterizedProfileDef
            if( false == Database.DeepEquals( Position, thisAddOns, typedItem.Database, typedItem.Position, itemAddOns ) )
            {
                return false;
            }

            // Equivalent to IfcTrapeziumProfileDef
            if( BottomXDim != typedItem.BottomXDim )
            {
                return false;
            }
            if( TopXDim != typedItem.TopXDim )
            {
                return false;
            }
            if( YDim != typedItem.YDim )
            {
                return false;
            }
            if( TopXOffset != typedItem.TopXOffset )
            {
                return false;
            }
            // End

            // Add on : IfcTrapeziumProfileDef : N/A
            var thisAddOnIds     = thisAddOns != null && thisAddOns.TryGetValue( IfcId, out List<IfcId> thisAddOnIdsOfId ) ? thisAddOnIdsOfId : null;
            // Each side's add-ons are looked up under its own id in its own dictionary, and either
            // may come back null.
            var itemIdsOfAddOnId = itemAddOns != null && itemAddOns.TryGetValue( typedItem.IfcId, out List<IfcId> itemAddOnIdsOfId ) ? itemAddOnIdsOfId : null;
            if( false == Database.DeepEqualsExpressSet( thisAddOnIds, thisAddOns, typedItem.Database, itemIdsOfAddOnId, itemAddOns, true ) )
            {
                return false;
            }

            // Reached only when every attribute and both add-on sets match.
            return true;
        }

        #endregion         // Hash & IfcClass
    }
}
