/*
 * Models one type-product entity held in an IfcDatabase. Entities are built by Spawn with a fresh
 * id, by parsing a STEP attribute list, or by copying into another database, and the public
 * constructor registers each one in the database it is given. A CRC content hash over every
 * attribute except GlobalId and OwnerHistory is computed before the base constructor runs, and it
 * covers the same fields that SameContent compares. ToString writes the entity back as a STEP
 * line. ReferencedIfcIds, DeepHash and DeepEquals follow its id links through the database, and
 * ReferencedBy scans the database for relations that point back at it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public class IfcTypeProduct : IfcTypeObject, IIfcProductSelect, IIfcBase, IEquatable<IIfcBase>
    {
        /// <summary>
        /// Ordered list of representation-map ids. When set, ReferencedIfcIds yields each non-null
        /// id, and the deep hash and deep equality follow each one through the database.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> RepresentationMaps;
        /// <summary>
        /// Stored as an id and, like Name, Description and ApplicableOccurrence, rendered through
        /// the database in ToString rather than written as a bare id.
        /// </summary>
        public readonly Entry<IfcId> Tag;

        public override IfcClassId ClassId() { return IfcClassId.IfcTypeProduct; }

        /// <summary>
        /// The content hash is computed from the attribute values before chaining, because the
        /// protected constructor takes it as an argument. AddToDatabase then registers the finished
        /// entity, so every call through here, including from parsing and copying, adds an entity
        /// to the database passed in.
        /// </summary>
        public IfcTypeProduct( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8 ) : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, ComputeContentHash( name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8 ) )
        {
            AddToDatabase();
        }
        /// <summary>
        /// Stores the attributes and forwards the caller's hash without registering anything, which
        /// leaves the AddToDatabase step to whoever calls this constructor.
        /// </summary>
        protected IfcTypeProduct( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, uint contentHash ) : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, contentHash )
        {
            RepresentationMaps = representationMaps_7;
            Tag = tag_8;
        }

        public static IfcTypeProduct Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8 )
        {
            // Throws if the GlobalId already maps to an id in this database, so Spawn never
            // creates a second entity for one guid.
            if ( db.GetIfcIdForGuid( globalId_1 ).HasValue ) { throw new Exception( "IfcTypeProduct.Spawn : database already contains guid " + globalId_1.IfcGuid ); }
            // The new id is one past the current maximum; for example, a database whose highest id
            // is 41 gives the entity id 42, and the public constructor then adds it.
            return new IfcTypeProduct( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8 );
        }

        // First data item of class has index 1
        public static (bool isFullyParsed, IfcBase decodedEntity ) TryTypeProductFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
        {
            // Attributes are read from positions 1 to 7 of data, because the GlobalId arrives
            // already decoded. fullyParsed stays true only if all seven attributes parse.
            var fullyParsed = true;
            string dataS;
            // A record shorter than the schema is read as if its missing trailing items were the
            // STEP unset marker $, so a short list does not cause an index error.
            dataS = 1 < data.Count ? data[1] : "$";
            if ( ! dataS.TryFromIfcString( out Entry<IfcId> ownerHistory_2 ) )
            {
                // A value that fails to parse is reported at Info level and replaced by a Null
                // entry. Parsing carries on, so one bad attribute does not lose the whole entity.
                fullyParsed = false;
                Messages.Handle( Messages.Type.Info, $"IfcTypeProduct {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataS}" );
                ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            dataS = 2 < data.Count ? data[2] : "$";
            if ( ! dataS.TryFromIfcString( out Entry<IfcId> name_3 ) )
            {
                fullyParsed = false;
                Messages.Handle( Messages.Type.Info, $"IfcTypeProduct {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataS}" );
                name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            dataS = 3 < data.Count ? data[3] : "$";
            if ( ! dataS.TryFromIfcString( out Entry<IfcId> description_4 ) )
            {
                fullyParsed = false;
                Messages.Handle( Messages.Type.Info, $"IfcTypeProduct {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataS}" );
                description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            dataS = 4 < data.Count ? data[4] : "$";
            if ( ! dataS.TryFromIfcString( out Entry<IfcId> applicableOccurrence_5 ) )
            {
                fullyParsed = false;
                Messages.Handle( Messages.Type.Info, $"IfcTypeProduct {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataS}" );
                applicableOccurrence_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            dataS = 5 < data.Count ? data[5] : "$";
            if ( ! dataS.TryFromIfcString( out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 ) )
            {
                fullyParsed = false;
                Messages.Handle( Messages.Type.Info, $"IfcTypeProduct {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {dataS}" );
                // Collection attributes fall back to a Null entry that holds the shared empty id
                // collection instead of a null reference, which keeps later enumeration from
                // needing a null check.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
            }

            dataS = 6 < data.Count ? data[6] : "$";
            if ( ! dataS.TryFromIfcString( out Entry<ReadOnlyCollection<IfcId>> representationMaps_7 ) )
            {
                fullyParsed = false;
                Messages.Handle( Messages.Type.Info, $"IfcTypeProduct {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {dataS}" );
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
            }

            dataS = 7 < data.Count ? data[7] : "$";
            if ( ! dataS.TryFromIfcString( out Entry<IfcId> tag_8 ) )
            {
                fullyParsed = false;
                Messages.Handle( Messages.Type.Info, $"IfcTypeProduct {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataS}" );
                tag_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            // The entity is built and added to the database even when fullyParsed is false; the
            // flag only tells the caller that some attribute was defaulted.
            return (fullyParsed, new IfcTypeProduct( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8 ) );
        }

        /// <summary>
        /// Writes the entity as a STEP instance line with its attributes in schema order. The
        /// id-valued label and text attributes go through SelectToIfcString with the database,
        /// while GlobalId, OwnerHistory and both collections use ImportIO.
        /// </summary>
        public override string ToString()
        {
            //IfcTypeProduct= IFCTYPEPRODUCT(
            //0  GlobalId : IfcGloballyUniqueId
            //1  OwnerHistory : OPTIONAL IfcOwnerHistory
            //2  Name : OPTIONAL IfcLabel
            //3  Description : OPTIONAL IfcText
            //4  ApplicableOccurrence : OPTIONAL IfcIdentifier
            //5  HasPropertySets : OPTIONAL SET OF IfcPropertySetDefinition
            //6  RepresentationMaps : OPTIONAL LIST OF
            //UNIQUE IfcRepresentationMap
            //7  Tag : OPTIONAL IfcLabel
            //);
            return this.IfcId.ToIfcString() + "= IFCTYPEPRODUCT(" +
            global::ImportIO.ToIfcString( GlobalId ) + "," +
            ImportIO.ToIfcString( OwnerHistory ) + "," +
            ( Name ).SelectToIfcString(Database) + "," +
            ( Description ).SelectToIfcString(Database) + "," +
            ( ApplicableOccurrence ).SelectToIfcString(Database) + "," +
            ImportIO.ToIfcString( HasPropertySets ) + "," +
            ImportIO.ToIfcString( RepresentationMaps ) + "," +
            ( Tag ).SelectToIfcString(Database) + ");";
        }

        /// <summary>
        /// Lazily yields every id this entity links to: the base class ids first, then the non-null
        /// representation-map ids in list order, then Tag when it holds a non-null id. Unset
        /// entries and a null list add nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach ( var id in base.ReferencedIfcIds() )
            {
                yield return id;
            }
            if ( RepresentationMaps.Data == DataEntry.Value )
            {
                if ( RepresentationMaps.Value != null )
                {
                    foreach ( var value in RepresentationMaps.Value.Where( id => ! id.IsNull ) )
                    {
                        yield return value;
                    }
                }
            }
            if ( Tag.Data == DataEntry.Value )
            {
                if ( ! Tag.Value.IsNull ) { yield return Tag.Value; }
            }
        }

        /// <summary>
        /// Translates the entity's own id and every id-valued attribute through map and reuses
        /// GlobalId unchanged. The public constructor then recomputes the hash from the translated
        /// ids and registers the copy in other.
        /// </summary>
        public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
        {
            var copyIfcId = IfcId.IfcIdCopy( map );
            var copyOwnerHistory = OwnerHistory.IfcIdCopy( map );
            var copyName = Name.IfcIdCopy( map );
            var copyDescription = Description.IfcIdCopy( map );
            var copyApplicableOccurrence = ApplicableOccurrence.IfcIdCopy( map );
            var copyHasPropertySets = HasPropertySets.IfcIdCopy( map );
            var copyRepresentationMaps = RepresentationMaps.IfcIdCopy( map );
            var copyTag = Tag.IfcIdCopy( map );
            new IfcTypeProduct( other, copyIfcId, GlobalId, copyOwnerHistory, copyName, copyDescription, copyApplicableOccurrence, copyHasPropertySets, copyRepresentationMaps, copyTag );
        }

        /// <summary>
        /// GlobalId and OwnerHistory must match before the content check runs, because the content
        /// comparison leaves both of them out.
        /// </summary>
        public override bool SameData( IIfcBase item )
        {
            if ( item != null && item is IfcTypeProduct x )
            {
                if ( GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory ) { return SameContent( x ); }
            }
            return false;
        }

        public override bool SameContent( IIfcBase item )
        {
            if ( item != null && item is IfcTypeProduct x )
            {
                // The class id check limits a match to exact IfcTypeProduct instances, so a
                // subclass object fails here even when the cast succeeds. HasPropertySets uses the
                // set comparison and RepresentationMaps the list comparison, the same split the
                // content hash uses.
                if ( IfcClassId.IfcTypeProduct == x.ClassId() && Name == x.Name && Description == x.Description && ApplicableOccurrence == x.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet( HasPropertySets, x.HasPropertySets ) && RepresentationMaps.ContentEquals( x.RepresentationMaps ) && Tag == x.Tag ) { return true; }
            }
            return false;
        }

        /// <summary>
        /// Feeds the same attributes that SameContent compares into a CRC in a fixed order, so
        /// entities that are equal by content get the same hash. Adding or removing an attribute
        /// here needs the matching change in SameContent.
        /// </summary>
        private static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8 )
        {
            Crc32 crc = new Crc32();
            ImportIO.Add( crc, name_3 );
            ImportIO.Add( crc, description_4 );
            ImportIO.Add( crc, applicableOccurrence_5 );
            ImportExtensions.AddExpressSet( crc, hasPropertySets_6 );
            ImportExtensions.Add( crc, representationMaps_7 );
            ImportIO.Add( crc, tag_8 );
            return crc.Inverse;
        }
        /// <summary>
        /// Returns an empty sequence, meaning this entity names no other entity that it is attached
        /// to.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        // Deep Comparison

        public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
        {
            // Hashes the content attributes by following their ids through the database, so
            // equivalent linked data in different databases can hash alike even when the ids
            // differ. GlobalId and OwnerHistory are left out, as in the content hash.
            Crc32 crc = new Crc32( );
            ImportDeepComparison.AddDeepHash( crc, Database, Name, addOns );
            ImportDeepComparison.AddDeepHash( crc, Database, Description, addOns );
            ImportDeepComparison.AddDeepHash( crc, Database, ApplicableOccurrence, addOns );
            ImportDeepComparison.AddDeepHashExpressSet( crc, Database, HasPropertySets, addOns );
            ImportDeepComparison.AddDeepHash( crc, Database, RepresentationMaps, addOns );
            ImportDeepComparison.AddDeepHash( crc, Database, Tag, addOns );
            // Looks up the entities recorded as add-ons of this one. A null map and a missing key
            // both give null, and the hash of that add-on set is mixed in last.
            var dependentIds = addOns == null || ! addOns.TryGetValue( IfcId, out List<IfcId> dependents ) ? null : dependents;
            crc.Add( SharedDeepComparison.DeepHashExpressSet( Database, dependentIds, addOns, true ) );
            return crc.Inverse;
        }

        public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
        {
            // Checks run in the same attribute order as DeepHash and stop at the first mismatch.
            // Each side resolves its ids in its own database.
            if ( item == null ) { return false; }
            if ( ! ( item is IfcTypeProduct x ) ) { return false; }
            if ( IfcClassId.IfcTypeProduct != x.ClassId() ) { return false; }
            if ( ! ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, x.Database, x.Name, itemAddOns ) ) { return false; }
            if ( ! ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, x.Database, x.Description, itemAddOns ) ) { return false; }
            if ( ! ImportDeepComparison.DeepEquals( Database, ApplicableOccurrence, thisAddOns, x.Database, x.ApplicableOccurrence, itemAddOns ) ) { return false; }
            if ( ! ImportDeepComparison.DeepEqualsExpressSet( Database, HasPropertySets, thisAddOns, x.Database, x.HasPropertySets, itemAddOns ) ) { return false; }
            if ( ! ImportDeepComparison.DeepEquals( Database, RepresentationMaps, thisAddOns, x.Database, x.RepresentationMaps, itemAddOns ) ) { return false; }
            if ( ! ImportDeepComparison.DeepEquals( Database, Tag, thisAddOns, x.Database, x.Tag, itemAddOns ) ) { return false; }

            // Each add-on list is looked up by that entity's own id in its own map, and once every
            // attribute has matched, the set comparison of the two lists decides the result.
            var thisDependentIds = thisAddOns == null || ! thisAddOns.TryGetValue( IfcId, out List<IfcId> thisDependents ) ? null : thisDependents;
            var thatDependentIds = itemAddOns == null || ! itemAddOns.TryGetValue( x.IfcId, out List<IfcId> thatDependents ) ? null : thatDependents;
            return SharedDeepComparison.DeepEqualsExpressSet( Database, thisDependentIds, thisAddOns, x.Database, thatDependentIds, itemAddOns, true );
        }

        /// <summary>
        /// Inverse link computed on demand. Each enumeration scans every IfcRelAssignsToProduct in
        /// the database and keeps those whose set RelatingProduct equals this entity's id, so the
        /// cost grows with the number of such relations.
        /// </summary>
        public IEnumerable<IfcRelAssignsToProduct> ReferencedBy
        {
            get
            {
                return Database.GetAllEntitiesOfType( IfcClassId.IfcRelAssignsToProduct ).Select( x => (IfcRelAssignsToProduct)x ).Where( x => x.RelatingProduct.Data == DataEntry.Value && x.RelatingProduct.Value == IfcId );
            }
        }

    }
}
