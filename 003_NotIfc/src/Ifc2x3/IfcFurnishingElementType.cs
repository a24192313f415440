/*
 * Holds one furnishing-element-type record, following the same create, parse, write, copy and
 * compare pattern as the element class, but with nine attributes, two of them id collections.
 * HasPropertySets goes through the ExpressSet variants in the content hash, SameContent, DeepHash
 * and DeepEquals, while RepresentationMaps goes through the plain variants. The four of them must
 * stay in step, or equal content could hash differently. The class is not sealed, so both content
 * comparisons also require the other object's ClassId to equal IfcFurnishingElementType. A plain
 * instance therefore never matches a derived instance that reports a different class id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Open to derivation: the protected constructor lets a derived class supply its own content
    /// hash without this class registering the object.
    /// </summary>
    public class IfcFurnishingElementType : IfcElementType
    {
        public override IfcClassId ClassId() => IfcClassId.IfcFurnishingElementType;
        
        /// <summary>
        /// Computes the hash over the seven content attributes, then registers the object once base
        /// construction has finished.
        /// </summary>
        public IfcFurnishingElementType( IfcDatabase database,IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9 ) 
            : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, ComputeContentHash( name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9 ) )
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register; a derived class calling it decides registration itself.
        /// </summary>
        protected IfcFurnishingElementType( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, uint contentHash ) 
            : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash )
        {//Don't add to database
        }

        /// <summary>
        /// As with the element: the id is one past db.MaxIfcId(), and a known guid throws before
        /// anything is constructed.
        /// </summary>
        public static IfcFurnishingElementType Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9 )
        {
            if( db.GetIfcIdForGuid( globalId_1 ) is not null )
            {
                throw new Exception( "IfcFurnishingElementType.Spawn : database already contains guid " + globalId_1.IfcGuid );
            }
            return new IfcFurnishingElementType( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9 );
        }

        /// <summary>
        /// Reads data[1] to data[8]; a missing index is read as "$". A field that fails to parse is
        /// logged, replaced by a null entry and clears the returned flag, but the object is still
        /// built and registered.
        /// </summary>
        public static (bool, IfcBase) TryFurnishingElementTypeFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
        {
            string p;
            bool success = true;
            p = 1 < data.Count ? data[1] : "$";
            if( !ImportIO.TryFromIfcString( p, out Entry<IfcId> ownerHistory_2 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Warning, "IfcFurnishingElementType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + p );
                ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            p = 2 < data.Count ? data[2] : "$";
            if( !ImportIO.TryFromIfcString( p, out Entry<IfcId> name_3 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Warning, "IfcFurnishingElementType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + p );
                name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            p = 3 < data.Count ? data[3] : "$";
            if( !ImportIO.TryFromIfcString( p, out Entry<IfcId> description_4 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Warning, "IfcFurnishingElementType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + p );
                description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            p = 4 < data.Count ? data[4] : "$";
            if( !ImportIO.TryFromIfcString( p, out Entry<IfcId> applicableOccurrence_5 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Warning, "IfcFurnishingElementType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + p );
                applicableOccurrence_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            p = 5 < data.Count ? data[5] : "$";
            // Collection attributes are parsed into Entry<ReadOnlyCollection<IfcId>>, and the
            // warning text names that type.
            if( !ImportIO.TryFromIfcString( p, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Warning, "IfcFurnishingElementType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + p );
                // The collection fallback holds ImportIO.EmptyIfcIdCollection rather than
                // IfcId.Null, so the entry still carries a collection object.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
            }

            p = 6 < data.Count ? data[6] : "$";
            if( !ImportIO.TryFromIfcString( p, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Warning, "IfcFurnishingElementType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + p );
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
            }

            p = 7 < data.Count ? data[7] : "$";
            if( !ImportIO.TryFromIfcString( p, out Entry<IfcId> tag_8 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Warning, "IfcFurnishingElementType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + p );
                tag_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            p = 8 < data.Count ? data[8] : "$";
            if( !ImportIO.TryFromIfcString( p, out Entry<IfcId> elementType_9 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Warning, "IfcFurnishingElementType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + p );
                elementType_9 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            // Reached whether or not every field parsed; the public constructor registers the
            // result.
            return (success, new IfcFurnishingElementType( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9 ));
        }

        //Write as IFC File String
        public override string ToString() =>
            ImportIO.ToIfcString( IfcId ) + "= IFCFURNISHINGELEMENTTYPE(" + GlobalId.ToIfcString() + ","
            + ImportIO.ToIfcString( OwnerHistory ) + ","
            + ImportIO.SelectToIfcString( Name, Database ) + ","
            + ImportIO.SelectToIfcString( Description, Database ) + ","
            + ImportIO.SelectToIfcString( ApplicableOccurrence, Database ) + ","
            + ImportIO.ToIfcString( HasPropertySets ) + ","
            + ImportIO.ToIfcString( RepresentationMaps ) + ","
            + ImportIO.SelectToIfcString( Tag , Database ) + ","
            + ImportIO.SelectToIfcString( ElementType, Database ) + ");";


        /// <summary>
        /// Contributes nothing beyond the inherited id set.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        //Copy this to database other
        public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
        {
            // The own id, every single reference and both collections pass through IfcIdCopy with
            // the same map. GlobalId is reused unchanged, and the constructor registers the copy
            // in other.
            IfcId id = IfcId.IfcIdCopy( map );
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy( map );
            Entry<IfcId> name_3 = Name.IfcIdCopy( map );
            Entry<IfcId> description_4 = Description.IfcIdCopy( map );
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy( map );
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy( map );
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy( map );
            Entry<IfcId> tag_8 = Tag.IfcIdCopy( map );
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy( map );

            new IfcFurnishingElementType( other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9 );
        }

        /// <summary>
        /// Guid and owner history are compared here and then content; SameContent alone ignores
        /// them.
        /// </summary>
        public override bool SameData( IIfcBase item )
        {
            if( item is not null
                && item is IfcFurnishingElementType src
                && GlobalId == src.GlobalId
                && OwnerHistory == src.OwnerHistory )
            {
                return SameContent( src );
            }
            return false;
        }

        public override bool SameContent( IIfcBase item )
        {
            // The ClassId test rejects a derived instance whose class id differs, because the type
            // pattern alone would accept it. HasPropertySets uses ContentEqualsExpressSet,
            // matching AddExpressSet in ComputeContentHash. RepresentationMaps uses ContentEquals,
            // matching the plain Add.
            if( item is not null
                && item is IfcFurnishingElementType src
                && IfcClassId.IfcFurnishingElementType == src.ClassId()                && Name == src.Name
                && Description == src.Description
                && ApplicableOccurrence == src.ApplicableOccurrence
                && HasPropertySets.ContentEqualsExpressSet( src.HasPropertySets )
                && RepresentationMaps.ContentEquals( src.RepresentationMaps )
                && Tag == src.Tag
                && ElementType == src.ElementType )
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// The hash and SameContent cover the same seven attributes with matching variants; guid
        /// and owner history do not affect the value.
        /// </summary>
        static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9 )
        {
            var b = new Crc32();
            b.Add( name_3 );
            b.Add( description_4 );
            b.Add( applicableOccurrence_5 );
            b.AddExpressSet( hasPropertySets_6 );
            b.Add( representationMaps_7 );
            b.Add( tag_8 );
            b.Add( elementType_9 );
            return b.Inverse;
        }
        
        /// <summary>
        /// Not an add-on to any other item, so the sequence is empty.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Resolves each attribute through Database, using the ExpressSet variant only for
        /// HasPropertySets. It then adds the add-ons filed under this id, which is null when there
        /// are none. callAsAddOn is not read.
        /// </summary>
        public override uint DeepHash( Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn )
        {
            var hash = new Crc32();
            hash.AddDeepHash( Database, Name, addOns );
            hash.AddDeepHash( Database, Description, addOns );
            hash.AddDeepHash( Database, ApplicableOccurrence, addOns );
            hash.AddDeepHashExpressSet( Database, HasPropertySets, addOns );
            hash.AddDeepHash( Database, RepresentationMaps, addOns );
            hash.AddDeepHash( Database, Tag, addOns );
            hash.AddDeepHash( Database, ElementType, addOns );
            List<IfcId>? thisItem = addOns is not null && addOns.TryGetValue( IfcId, out var ln ) ? ln : null;
            hash.Add( Database.DeepHashExpressSet( thisItem, addOns, true ) );
            return hash.Inverse;
        }

        /// <summary>
        /// Checks attributes in the same order and with the same variants as DeepHash. Each side
        /// resolves references in its own database and add-on map.
        /// </summary>
        public override bool DeepEquals( Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn )
        {
            if( item is null )
            { return false; }
            if( item is not IfcFurnishingElementType src )
            { return false; }
            // The same exact-class guard as SameContent, applied before any attribute is resolved.
            if( IfcClassId.IfcFurnishingElementType != src.ClassId() )         { return false; }
            if( !Database.DeepEquals( Name, thisAddOns, src.Database, src.Name, itemAddOns ) )
            { return false; }
            if( !Database.DeepEquals( Description, thisAddOns, src.Database, src.Description, itemAddOns ) )
            { return false; }
            if( !Database.DeepEquals( ApplicableOccurrence, thisAddOns, src.Database, src.ApplicableOccurrence, itemAddOns ) )
            { return false; }
            if( !Database.DeepEqualsExpressSet( HasPropertySets, thisAddOns, src.Database, src.HasPropertySets, itemAddOns ) )
            { return false; }
            if( !Database.DeepEquals( RepresentationMaps, thisAddOns, src.Database, src.RepresentationMaps, itemAddOns ) )
            { return false; }
            if( !Database.DeepEquals( Tag, thisAddOns, src.Database, src.Tag, itemAddOns ) )
            { return false; }            
            if( !Database.DeepEquals( ElementType, thisAddOns, src.Database, src.ElementType, itemAddOns ) )
            { return false; }            
            // Add-on lists are looked up under each side's own id and compared with
            // DeepEqualsExpressSet; a side with no entry contributes null.
            List<IfcId>? thisAddOn = thisAddOns is not null && thisAddOns.TryGetValue( IfcId, out var ln ) ? ln : null;
            List<IfcId>? srcAddOn = itemAddOns is not null && itemAddOns.TryGetValue( src.IfcId, out var um ) ? um : null;
            if( !Database.DeepEqualsExpressSet( thisAddOn, thisAddOns, src.Database, srcAddOn, itemAddOns, true ) )
            { return false; }
            return true;
        }
    }
}
