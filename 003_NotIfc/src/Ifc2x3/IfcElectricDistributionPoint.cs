/*
 * Defines a database record for an electric distribution point: ten positional attributes on top
 * of those handled by the base class, with two fields of its own. Objects are created in one of
 * three ways: Spawn builds a new record with a fresh id, TryElectricDistributionPointFromIfcString
 * parses a list of text fields, and AddCopyTo rebuilds the record in another database with
 * remapped ids. Each of these goes through the public constructor, which hashes the content
 * attributes and registers the object. The comparison methods come at two depths: SameData and
 * SameContent compare stored entries directly, while DeepHash and DeepEquals follow references
 * through the database and include add-on sets.
 */
using System;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcElectricDistributionPoint : IfcFlowController
    {
        /// <summary>
        /// Entry wrapper whose Data flag tells whether an enum value is present; when Data is not
        /// DataEntry.Value, the hashing code ignores Value.
        /// </summary>
        public readonly Entry<IfcElectricDistributionPointFunctionEnum> DistributionPointFunction;
        /// <summary>
        /// Held as a reference by IfcId, so it is written with SelectToIfcString, remapped when
        /// copying and reported by ReferencedIfcIds.
        /// </summary>
        public readonly Entry<IfcId> UserDefinedFunction;
        public override IfcClassId ClassId() { return IfcClassId.IfcElectricDistributionPoint; }

        /// <summary>
        /// Computes the content hash from the eight content attributes before chaining; the global
        /// id and owner history are left out, matching the fields that SameContent compares.
        /// </summary>
        public IfcElectricDistributionPoint( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricDistributionPointFunctionEnum> distributionPointFunction_9, Entry<IfcId> userDefinedFunction_10 )
            : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, distributionPointFunction_9, userDefinedFunction_10, ComputeContentHash( name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, distributionPointFunction_9, userDefinedFunction_10 ) )
        {
            // Runs after the private constructor has set both fields, so the object is complete
            // when it is added to the database.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not register the object, so the public constructor
        /// above is the only route that adds it to a database.
        /// </summary>
        private IfcElectricDistributionPoint( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricDistributionPointFunctionEnum> distributionPointFunction_9, Entry<IfcId> userDefinedFunction_10, uint contentHash )
            : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash )
        {
            DistributionPointFunction = distributionPointFunction_9;
            UserDefinedFunction = userDefinedFunction_10;
        }

        public static IfcElectricDistributionPoint Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricDistributionPointFunctionEnum> distributionPointFunction_9, Entry<IfcId> userDefinedFunction_10 )
        {
            // Global ids must be unique within a database; a duplicate throws rather than creating
            // a second record.
            if ( db.GetIfcIdForGuid( globalId_1 ).HasValue )
                throw new Exception( "IfcElectricDistributionPoint.Spawn : database already contains guid " + globalId_1.IfcGuid );
            // The new id is one past the current maximum; for example, if MaxIfcId returns 41, the
            // record gets id 42.
            return new IfcElectricDistributionPoint( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, distributionPointFunction_9, userDefinedFunction_10 );
        }

        /// <summary>
        /// Reads attributes from positions 1 to 9 of data, while position 0 is not read here
        /// because the global id arrives as a separate argument. A field that fails to parse logs
        /// an error, is replaced by a null entry, and parsing goes on, so an object is always built
        /// and registered; the returned bool is false if any field failed.
        /// </summary>
        public static ( bool, IfcBase ) TryElectricDistributionPointFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
        {
            bool ok = true;
            // A list shorter than the attribute count has its missing trailing fields read as the
            // token "$"; for example, with five items, positions 5 to 9 are all treated as "$".
            var str = ( 1 < data.Count ) ? data[ 1 ] : "$";
            Entry<IfcId> ownerHistory_2;
            if ( !ImportIO.TryFromIfcString( str, out ownerHistory_2 ) )
            {
                ok = false;
                Messages.Handle( Messages.Type.ERROR, "IfcElectricDistributionPoint " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + str );
                // The fallback is a Null-flagged entry, so the later code, which checks Data
                // before using Value, skips its placeholder id.
                ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }
            str = ( 2 < data.Count ) ? data[ 2 ] : "$";
            Entry<IfcId> name_3;
            if ( !ImportIO.TryFromIfcString( str, out name_3 ) )
            {
                ok = false;
                Messages.Handle( Messages.Type.ERROR, "IfcElectricDistributionPoint " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + str );
                name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }
            str = ( 3 < data.Count ) ? data[ 3 ] : "$";
            Entry<IfcId> description_4;
            if ( !ImportIO.TryFromIfcString( str, out description_4 ) )
            {
                ok = false;
                Messages.Handle( Messages.Type.ERROR, "IfcElectricDistributionPoint " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + str );
                description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }
            str = ( 4 < data.Count ) ? data[ 4 ] : "$";
            Entry<IfcId> objectType_5;
            if ( !ImportIO.TryFromIfcString( str, out objectType_5 ) )
            {
                ok = false;
                Messages.Handle( Messages.Type.ERROR, "IfcElectricDistributionPoint " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + str );
                objectType_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }
            str = ( 5 < data.Count ) ? data[ 5 ] : "$";
            Entry<IfcId> objectPlacement_6;
            if ( !ImportIO.TryFromIfcString( str, out objectPlacement_6 ) )
            {
                ok = false;
                Messages.Handle( Messages.Type.ERROR, "IfcElectricDistributionPoint " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + str );
                objectPlacement_6 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }
            str = ( 6 < data.Count ) ? data[ 6 ] : "$";
            Entry<IfcId> representation_7;
            if ( !ImportIO.TryFromIfcString( str, out representation_7 ) )
            {
                ok = false;
                Messages.Handle( Messages.Type.ERROR, "IfcElectricDistributionPoint " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + str );
                representation_7 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }
            str = ( 7 < data.Count ) ? data[ 7 ] : "$";
            Entry<IfcId> tag_8;
            if ( !ImportIO.TryFromIfcString( str, out tag_8 ) )
            {
                ok = false;
                Messages.Handle( Messages.Type.ERROR, "IfcElectricDistributionPoint " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + str );
                tag_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }
            str = ( 8 < data.Count ) ? data[ 8 ] : "$";
            Entry<IfcElectricDistributionPointFunctionEnum> distributionPointFunction_9;
            if ( !ImportIO.TryFromIfcString( str, out distributionPointFunction_9 ) )
            {
                ok = false;
                Messages.Handle( Messages.Type.ERROR, "IfcElectricDistributionPoint " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<Ifc2x3.IfcElectricDistributionPointFunctionEnum> from " + str );
                // The enum fallback pairs the Null flag with the enum's NULL member instead of an
                // id.
                distributionPointFunction_9 = new Entry<IfcElectricDistributionPointFunctionEnum>( DataEntry.Null, IfcElectricDistributionPointFunctionEnum.NULL );
            }
            str = ( 9 < data.Count ) ? data[ 9 ] : "$";
            Entry<IfcId> userDefinedFunction_10;
            if ( !ImportIO.TryFromIfcString( str, out userDefinedFunction_10 ) )
            {
                ok = false;
                Messages.Handle( Messages.Type.ERROR, "IfcElectricDistributionPoint " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + str );
                userDefinedFunction_10 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }
            // Goes through the public constructor, so the object is added to the database even
            // when ok is false.
            return ( ok, new IfcElectricDistributionPoint( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, distributionPointFunction_9, userDefinedFunction_10 ) );
        }

        /// <summary>
        /// Writes the attributes in the same positional order that the parser reads them, ending
        /// with ");".
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString()
                + "= IFCELECTRICDISTRIBUTIONPOINT("
                + GlobalId.ToIfcString() + ","
                + OwnerHistory.ToIfcString() + ","
                + Name.SelectToIfcString( Database ) + ","
                + Description.SelectToIfcString( Database ) + ","
                + ObjectType.SelectToIfcString( Database ) + ","
                + ObjectPlacement.ToIfcString() + ","
                + Representation.ToIfcString() + ","
                + Tag.SelectToIfcString( Database ) + ","
                + DistributionPointFunction.ToIfcString() + ","
                + UserDefinedFunction.SelectToIfcString( Database ) + ");";
        }

        /// <summary>
        /// Yields the ids the base class reports, followed by the user-defined function reference,
        /// only when it holds a non-null id.
        /// </summary>
        public override IEnumerable< IfcId > ReferencedIfcIds()
        {
            foreach ( var id in base.ReferencedIfcIds() ) yield return id;
            // A Null-flagged entry has no meaningful Value, so the flag is checked before the id
            // is read.
            if ( UserDefinedFunction.Data == DataEntry.Value ) {
                var projIfcId = UserDefinedFunction.Value;
                if ( !projIfcId.IsNull )
                    yield return UserDefinedFunction.Value;
            }
        }

        /// <summary>
        /// Rebuilds this record in another database, translating each id through map; the global id
        /// and the enum entry are carried over unchanged because they are not id references.
        /// </summary>
        public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
        {
            var ifcId = IfcId.IfcIdCopy( map );
            var ownerHistory_2 = OwnerHistory.IfcIdCopy( map );
            var name_3 = Name.IfcIdCopy( map );
            var description_4 = Description.IfcIdCopy( map );
            var objectType_5 = ObjectType.IfcIdCopy( map );
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy( map );
            var representation_7 = Representation.IfcIdCopy( map );
            var tag_8 = Tag.IfcIdCopy( map );
            var userDefinedFunction_10 = UserDefinedFunction.IfcIdCopy( map );
            // The new instance is not kept here, because the public constructor registers it in
            // the target database.
            new IfcElectricDistributionPoint( other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, DistributionPointFunction, userDefinedFunction_10 );
        }

        /// <summary>
        /// Identity-level comparison: global id and owner history must match, and then all content
        /// attributes via SameContent.
        /// </summary>
        public override bool SameData( IIfcBase item )
        {
            if ( item == null ) return false;
            var item2 = item as IfcElectricDistributionPoint;
            if ( item2 == null ) return false;
            if ( GlobalId != item2.GlobalId ) return false;
            if ( OwnerHistory != item2.OwnerHistory ) return false;
            return SameContent( item2 );
        }

        /// <summary>
        /// Compares the same eight attributes that feed ComputeContentHash, so objects that compare
        /// equal here also get equal content hashes.
        /// </summary>
        public override bool SameContent( IIfcBase item )
        {
            if ( item == null ) return false;
            var item2 = item as IfcElectricDistributionPoint;
            if ( item2 == null ) return false;
            if ( Name != item2.Name ) return false;
            if ( Description != item2.Description ) return false;
            if ( ObjectType != item2.ObjectType ) return false;
            if ( ObjectPlacement != item2.ObjectPlacement ) return false;
            if ( Representation != item2.Representation ) return false;
            if ( Tag != item2.Tag ) return false;
            if ( DistributionPointFunction != item2.DistributionPointFunction ) return false;
            if ( UserDefinedFunction != item2.UserDefinedFunction ) return false;
            return true;
        }

        /// <summary>
        /// CRC over the content attributes in declaration order; reordering the Add calls changes
        /// every stored hash.
        /// </summary>
        private static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricDistributionPointFunctionEnum> distributionPointFunction_9, Entry<IfcId> userDefinedFunction_10 )
        {
            var h = new Crc32();
            h.Add(name_3);
            h.Add(description_4);
            h.Add(objectType_5);
            h.Add(objectPlacement_6);
            h.Add(representation_7);
            h.Add(tag_8);
            // The presence flag is hashed first and the value only when present, so a null entry
            // and a set entry add different byte sequences.
            h.Add( (byte)distributionPointFunction_9.Data );
            if ( distributionPointFunction_9.Data == DataEntry.Value )
                h.Add( (byte)distributionPointFunction_9.Value );
            h.Add(userDefinedFunction_10);
            return h.Inverse;
        }
        /// <summary>
        /// Returns no ids, so this entity does not attach itself as an add-on to any other record.
        /// </summary>
        public override IEnumerable< IfcId > AddOnTo()
        {
            return System.Linq.Enumerable.Empty< IfcId >();
        }
        /// <summary>
        /// Unlike ComputeContentHash, each reference is hashed through AddDeepHash with the
        /// database and add-on map instead of by its raw id. The enum is still hashed directly, and
        /// the add-ons attached to this record are hashed as a set at the end.
        /// </summary>
        public override uint DeepHash( Dictionary< IfcId, List< IfcId > > addOns, bool callAsAddOn )
        {
            var h = new Crc32();
            ImportDeepComparison.AddDeepHash( h, Database, Name, addOns );
            ImportDeepComparison.AddDeepHash( h, Database, Description, addOns );
            ImportDeepComparison.AddDeepHash( h, Database, ObjectType, addOns );
            ImportDeepComparison.AddDeepHash( h, Database, ObjectPlacement, addOns );
            ImportDeepComparison.AddDeepHash( h, Database, Representation, addOns );
            ImportDeepComparison.AddDeepHash( h, Database, Tag, addOns );
            h.Add( (byte)DistributionPointFunction.Data );
            if ( DistributionPointFunction.Data == DataEntry.Value )
                h.Add( (byte)DistributionPointFunction.Value );
            ImportDeepComparison.AddDeepHash( h, Database, UserDefinedFunction, addOns );
            // A null map, or no entry for this id, passes null as this record's add-on list.
            var thisAddOns = ( ( ( addOns != null ) && addOns.TryGetValue( IfcId, out var o ) ) ? o : null );
            h.Add( SharedDeepComparison.DeepHashExpressSet( Database, thisAddOns, addOns, true ) );
            return h.Inverse;
        }
        /// <summary>
        /// Checks attributes in the same order as DeepHash and returns false at the first mismatch,
        /// resolving each reference in its own object's database. The enum entry needs no lookup,
        /// so it is compared with !=, and the add-on sets of both records are compared last.
        /// </summary>
        public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
        {
            if ( item == null ) return false;
            var item2 = ( item as IfcElectricDistributionPoint );
            if ( item2 == null ) return false;
            if ( !ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, item2.Database, item2.Name, itemAddOns ) ) return false;
            if ( !ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, item2.Database, item2.Description, itemAddOns ) ) return false;
            if ( !ImportDeepComparison.DeepEquals( Database, ObjectType, thisAddOns, item2.Database, item2.ObjectType, itemAddOns ) ) return false;
            if ( !ImportDeepComparison.DeepEquals( Database, ObjectPlacement, thisAddOns, item2.Database, item2.ObjectPlacement, itemAddOns ) ) return false;
            if ( !ImportDeepComparison.DeepEquals( Database, Representation, thisAddOns, item2.Database, item2.Representation, itemAddOns ) ) return false;
            if ( !ImportDeepComparison.DeepEquals( Database, Tag, thisAddOns, item2.Database, item2.Tag, itemAddOns ) ) return false;
            if ( DistributionPointFunction != item2.DistributionPointFunction ) return false;
            if ( !ImportDeepComparison.DeepEquals( Database, UserDefinedFunction, thisAddOns, item2.Database, item2.UserDefinedFunction, itemAddOns ) ) return false;
            // Each side's add-ons are looked up in its own map by its own id, because the two
            // records may sit in different databases with different ids.
            var addOns = ( ( ( thisAddOns != null ) && thisAddOns.TryGetValue( IfcId, out var o ) ) ? o : null );
            var itemAddOn = ( ( ( itemAddOns != null ) && itemAddOns.TryGetValue( item2.IfcId, out var io ) ) ? io : null );
            if ( !SharedDeepComparison.DeepEqualsExpressSet( Database, addOns, thisAddOns, item2.Database, itemAddOn, itemAddOns, true ) ) return false;
            return true;
        }

    }
}
