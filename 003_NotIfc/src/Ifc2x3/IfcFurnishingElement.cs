/*
 * Holds one furnishing-element record in an IfcDatabase and lets it be created, parsed from the
 * fields of a file line, written back as a line, copied into another database and compared. The
 * public constructor computes a CRC32 content hash over the six content attributes (everything
 * except guid and owner history), passes it to the base class and then registers the object with
 * AddToDatabase. Spawn, the parser and AddCopyTo all go through that constructor, so each of them
 * registers the new object. SameData and SameContent compare the stored entries directly. DeepHash
 * and DeepEquals follow the references into the database and include the add-on items filed under
 * this element's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Sealed, so the type pattern `item is IfcFurnishingElement` in the comparisons already means
    /// this exact class, and no separate ClassId test is made.
    /// </summary>
    public sealed class IfcFurnishingElement : IfcElement
    {
        public override IfcClassId ClassId() => IfcClassId.IfcFurnishingElement;

        /// <summary>
        /// The hash is computed before base construction because the base constructor takes it as
        /// an argument. Registration comes last, after the base has stored every attribute.
        /// </summary>
        public IfcFurnishingElement( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8 ) 
            : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash( name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8 ) )
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes a hash that is already computed and does not register the object. It is private,
        /// so only the public constructor reaches it.
        /// </summary>
        IfcFurnishingElement( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash ) 
            : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash )
        {//Don't add to database
        }

        /// <summary>
        /// The new id is one past the current maximum: if db.MaxIfcId() returns 41, the element
        /// gets #42. The guid test throws before any object is constructed, so a rejected call
        /// builds and registers nothing.
        /// </summary>
        public static IfcFurnishingElement Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8 )
        {
            if( db.GetIfcIdForGuid( globalId_1 ) is not null )
            {
                throw new Exception( "IfcFurnishingElement.Spawn : database already contains guid " + globalId_1.IfcGuid );
            }
            return new IfcFurnishingElement( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8 );
        }

        /// <summary>
        /// Reads attributes from data[1] to data[7]; data[0] is not read, because the guid arrives
        /// already parsed in globalId_1. A field that fails to parse is logged as a warning and
        /// replaced by a null entry, and the returned flag turns false, but parsing carries on with
        /// the rest. For example, with a list of five strings, indices 5, 6 and 7 are read as "$".
        /// </summary>
        public static (bool, IfcBase) TryFurnishingElementFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
        {
            string p;
            bool success = true;
            // A short list is not treated as an error: a missing trailing field is read as the
            // unset marker "$" and parsed like any other value.
            p = 1 < data.Count ? data[1] : "$";
            if( !ImportIO.TryFromIfcString( p, out Entry<IfcId> ownerHistory_2 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Warning, "IfcFurnishingElement " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + p );
                // The null fallback keeps the constructor call below valid. The same pattern
                // repeats for every attribute that follows.
                ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            p = 2 < data.Count ? data[2] : "$";
            if( !ImportIO.TryFromIfcString( p, out Entry<IfcId> name_3 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Warning, "IfcFurnishingElement " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + p );
                name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            p = 3 < data.Count ? data[3] : "$";
            if( !ImportIO.TryFromIfcString( p, out Entry<IfcId> description_4 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Warning, "IfcFurnishingElement " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + p );
                description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            p = 4 < data.Count ? data[4] : "$";
            if( !ImportIO.TryFromIfcString( p, out Entry<IfcId> objectType_5 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Warning, "IfcFurnishingElement " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + p );
                objectType_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            p = 5 < data.Count ? data[5] : "$";
            if( !ImportIO.TryFromIfcString( p, out Entry<IfcId> objectPlacement_6 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Warning, "IfcFurnishingElement " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + p );
                objectPlacement_6 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            p = 6 < data.Count ? data[6] : "$";
            if( !ImportIO.TryFromIfcString( p, out Entry<IfcId> representation_7 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Warning, "IfcFurnishingElement " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + p );
                representation_7 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            p = 7 < data.Count ? data[7] : "$";
            if( !ImportIO.TryFromIfcString( p, out Entry<IfcId> tag_8 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Warning, "IfcFurnishingElement " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + p );
                tag_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            // The object is built and registered even when success is false, so callers get a
            // registered element in both cases and must check the flag for partial failure.
            return (success, new IfcFurnishingElement( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8 ));
        }

        //Write as IFC File String
        public override string ToString() =>
            ImportIO.ToIfcString( IfcId ) + "= IFCFURNISHINGELEMENT(" + GlobalId.ToIfcString() + ","
            + ImportIO.ToIfcString( OwnerHistory ) + ","
            + ImportIO.SelectToIfcString( Name, Database ) + ","
            + ImportIO.SelectToIfcString( Description, Database ) + ","
            + ImportIO.SelectToIfcString( ObjectType, Database ) + ","
            + ImportIO.ToIfcString( ObjectPlacement ) + ","
            + ImportIO.ToIfcString( Representation ) + ","
            + ImportIO.SelectToIfcString( Tag, Database ) + ");";


        /// <summary>
        /// Adds no ids of its own; every referenced id comes from the inherited implementation.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        //Copy this to database other
        public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
        {
            // Every id, including this object's own, is translated through map, while GlobalId is
            // reused unchanged. No duplicate-guid test is made here, unlike Spawn. The constructor
            // call at the end registers the copy in other.
            IfcId id = IfcId.IfcIdCopy( map );
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy( map );
            Entry<IfcId> name_3 = Name.IfcIdCopy( map );
            Entry<IfcId> description_4 = Description.IfcIdCopy( map );
            Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy( map );
            Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy( map );
            Entry<IfcId> representation_7 = Representation.IfcIdCopy( map );
            Entry<IfcId> tag_8 = Tag.IfcIdCopy( map );

            new IfcFurnishingElement( other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8 );
        }

        /// <summary>
        /// Adds guid and owner history on top of SameContent, which ignores them. Two elements with
        /// different guids can therefore share content yet differ here.
        /// </summary>
        public override bool SameData( IIfcBase item )
        {
            if( item is not null
                && item is IfcFurnishingElement src
                && GlobalId == src.GlobalId
                && OwnerHistory == src.OwnerHistory )
            {
                return SameContent( src );
            }
            return false;
        }

        public override bool SameContent( IIfcBase item )
        {
            // Compares stored entries with ==, so referenced objects are not followed: two
            // elements pointing at distinct but identical placements are unequal here, and only
            // DeepEquals treats them as equal.
            if( item is not null
                && item is IfcFurnishingElement src
                && Name == src.Name
                && Description == src.Description
                && ObjectType == src.ObjectType
                && ObjectPlacement == src.ObjectPlacement
                && Representation == src.Representation
                && Tag == src.Tag )
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Covers exactly the six attributes that SameContent compares, so equal content yields an
        /// equal hash. Changing one list without the other breaks that link.
        /// </summary>
        static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8 )
        {
            var b = new Crc32();
            b.Add( name_3 );
            b.Add( description_4 );
            b.Add( objectType_5 );
            b.Add( objectPlacement_6 );
            b.Add( representation_7 );
            b.Add( tag_8 );
            return b.Inverse;
        }
        
        /// <summary>
        /// This element is not an add-on to any other item, so the sequence is empty.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Hashes what each attribute resolves to in Database, with addOns passed along, in the
        /// same order DeepEquals checks them. Then it folds in the add-ons filed under this
        /// element's id. The callAsAddOn parameter is not used in this body.
        /// </summary>
        public override uint DeepHash( Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn )
        {
            var hash = new Crc32();
            hash.AddDeepHash( Database, Name, addOns );
            hash.AddDeepHash( Database, Description, addOns );
            hash.AddDeepHash( Database, ObjectType, addOns );
            hash.AddDeepHash( Database, ObjectPlacement, addOns );
            hash.AddDeepHash( Database, Representation, addOns );
            hash.AddDeepHash( Database, Tag, addOns );
            // When addOns is null or has no entry for this id, thisItem stays null and is still
            // passed on, so the add-on term is always part of the hash.
            List<IfcId>? thisItem = addOns is not null && addOns.TryGetValue( IfcId, out var ln ) ? ln : null;
            hash.Add( Database.DeepHashExpressSet( thisItem, addOns, true ) );
            return hash.Inverse;
        }

        /// <summary>
        /// Stops at the first mismatching attribute. Each side resolves its references in its own
        /// database with its own add-on map, so elements held in two different databases can be
        /// compared. Guid and owner history are left out, as in DeepHash.
        /// </summary>
        public override bool DeepEquals( Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn )
        {
            if( item is null )
            { return false; }
            if( item is not IfcFurnishingElement src )
            { return false; }
            if( !Database.DeepEquals( Name, thisAddOns, src.Database, src.Name, itemAddOns ) )
            { return false; }
            if( !Database.DeepEquals( Description, thisAddOns, src.Database, src.Description, itemAddOns ) )
            { return false; }
            if( !Database.DeepEquals( ObjectType, thisAddOns, src.Database, src.ObjectType, itemAddOns ) )
            { return false; }
            if( !Database.DeepEquals( ObjectPlacement, thisAddOns, src.Database, src.ObjectPlacement, itemAddOns ) )
            { return false; }
            if( !Database.DeepEquals( Representation, thisAddOns, src.Database, src.Representation, itemAddOns ) )
            { return false; }
            if( !Database.DeepEquals( Tag, thisAddOns, src.Database, src.Tag, itemAddOns ) )
            { return false; }            
            // Each side's add-on list is looked up under its own id, since the two ids may differ
            // across databases; a missing entry gives null.
            List<IfcId>? thisAddOn = thisAddOns is not null && thisAddOns.TryGetValue( IfcId, out var ln ) ? ln : null;
            List<IfcId>? srcAddOn = itemAddOns is not null && itemAddOns.TryGetValue( src.IfcId, out var um ) ? um : null;
            if( !Database.DeepEqualsExpressSet( thisAddOn, thisAddOns, src.Database, srcAddOn, itemAddOns, true ) )
            { return false; }
            return true;
        }
    }
}
