/*
 * Holds one transport element type record inside an IfcDatabase and handles its creation, parsing,
 * text output, copying and comparison. A record can be made three ways. Spawn builds a new one
 * with the next free id after checking that the guid is not already taken.
 * TryTransportElementTypeFromIfcString builds one from attribute texts that are already split.
 * AddCopyTo rebuilds one in another database with its ids remapped. All three go through the
 * public constructor, which computes the content hash and then calls AddToDatabase. Comparison has
 * three levels: SameData, SameContent, and DeepHash/DeepEquals, which follow references through
 * the database and include caller-supplied add-on ids.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Adds PredefinedType to the attributes inherited from IfcElementType. The guid through
    /// ElementType are passed to the base constructor and read back through its members, so each
    /// method here lists them in the same parameter order.
    /// </summary>
    public sealed class IfcTransportElementType : IfcElementType
    {
        /// <summary>
        /// Species the predefined types of a Tranpsort element manufacturer's type information.
        /// </summary>
        public readonly Entry<IfcTransportElementTypeEnum> PredefinedType;

        //──────────────────────────────────────────────────────────────────────────────────────────────────■

        public override IfcClassId ClassId() => IfcClassId.IfcTransportElementType;

        //──────────────────────────────────────────────────────────────────────────────────────────────────■

        #region Constructor

        public IfcTransportElementType
        (
        IfcDatabase database,
        IfcId id,
        QGuid globalId_1,                                                       // IfcRoot
        Entry<IfcId> ownerHistory_2,                                            // -
        Entry<IfcId> name_3,                                                    // -
        Entry<IfcId> description_4,                                             // -
        Entry<IfcId> applicableOccurrence_5,                                    // -
        Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,                     // -
        Entry<ReadOnlyCollection<IfcId>> representationMaps_7,                  // -
        Entry<IfcId> tag_8,                                                     // -
        Entry<IfcId> elementType_9,                                             // -
        Entry<IfcTransportElementTypeEnum> predefinedType_10
        )
        : this
        (
        database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6,
        representationMaps_7, tag_8, elementType_9, predefinedType_10,
        ComputeContentHash( name_3, description_4, applicableOccurrence_5,
            hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 )
        )
        {
            // Registration happens here, only after the private constructor has assigned
            // PredefinedType, so the record is complete when it is added to the database.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a content hash computed in advance and passes it to the base constructor with the
        /// inherited attributes. It does not call AddToDatabase, so an object built only through
        /// this constructor is not registered.
        /// </summary>
        private IfcTransportElementType
        (
        IfcDatabase database,
        IfcId id,
        QGuid globalId_1,                                                       // IfcRoot
        Entry<IfcId> ownerHistory_2,                                            // -
        Entry<IfcId> name_3,                                                    // -
        Entry<IfcId> description_4,                                             // -
        Entry<IfcId> applicableOccurrence_5,                                    // -
        Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,                     // -
        Entry<ReadOnlyCollection<IfcId>> representationMaps_7,                  // -
        Entry<IfcId> tag_8,                                                     // -
        Entry<IfcId> elementType_9,                                             // -
        Entry<IfcTransportElementTypeEnum> predefinedType_10,
        UInt32 contentHash
        )
        : base(database, id, globalId_1,
            ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6,
            representationMaps_7, tag_8, elementType_9, contentHash)
        {
            this.PredefinedType = predefinedType_10;
        }

        // Factory :
        public static IfcTransportElementType Spawn
        (
        IfcDatabase db,
        QGuid globalId_1,                                                       // IfcRoot
        Entry<IfcId> ownerHistory_2,                                            // -
        Entry<IfcId> name_3,                                                    // -
        Entry<IfcId> description_4,                                             // -
        Entry<IfcId> applicableOccurrence_5,                                    // -
        Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,                     // -
        Entry<ReadOnlyCollection<IfcId>> representationMaps_7,                  // -
        Entry<IfcId> tag_8,                                                     // -
        Entry<IfcId> elementType_9,                                             // -
        Entry<IfcTransportElementTypeEnum> predefinedType_10
        )
        {
            // Constraints Guid is unique.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                // Spawn rejects a guid that db already maps to an id. The error message shows the
                // guid in its IfcGuid text form.
                throw new Exception($"IfcTransportElementType.Spawn : database already contains guid {globalId_1.IfcGuid}");
            }

            // The new id is one past db.MaxIfcId(); for example, it is 41 when the largest id is
            // 40. The public constructor then adds the record to db.
            return new IfcTransportElementType
            (
                    db,
                    new IfcId(db.MaxIfcId() + 1),
                    globalId_1,
                    ownerHistory_2,
                    name_3,
                    description_4,
                    applicableOccurrence_5,
                    hasPropertySets_6,
                    representationMaps_7,
                    tag_8,
                    elementType_9,
                    predefinedType_10
            );
        }

        // Parse :
        public static (bool parsedWithoutError, IfcBase instance) TryTransportElementTypeFromIfcString
        (
        IfcDatabase database,
        IfcId id,
        QGuid globalId_1,
        List<string> data
        )
        {
            // True means every field parsed, and any failure below
            // sets it to false. The tuple exposes it as parsedWithoutError.
            bool success = true;			// no error when parsing

            // IfcRoot
            // Entry<IfcId> ownerHistory_2,
            string ifcText_2 = 1 < data.Count ? data[1] : "$";
            // Attribute n is read from data[n - 1]. data[0] is not read here, because the guid
            // arrives already parsed as globalId_1. An index past the end of the list yields "$",
            // the STEP text for an unset attribute, instead of an out-of-range access. For
            // example, with 8 items both the ElementType and PredefinedType texts are "$".
            if( false == ImportIO.TryFromIfcString( ifcText_2, out Entry<IfcId> ownerHistory_2 ) )
            {
                // A failed field does not stop the parse. success becomes false, an error naming
                // this record's id and the raw text is reported, and a Null entry is put in place
                // so the remaining fields are still parsed.
                success = false;
                Messages.Handle( Messages.Type.Error, $"IfcTransportElementType {ImportIO.ToIfcString( id )} : " +
                    $"Cannot parse Entry<IfcId> from {ifcText_2}" );
                ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }
            // Entry<IfcId> name_3,
            string ifcText_3 = 2 < data.Count ? data[2] : "$";
            if( false == ImportIO.TryFromIfcString( ifcText_3, out Entry<IfcId> name_3 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Error, $"IfcTransportElementType {ImportIO.ToIfcString( id )} : " +
                    $"Cannot parse Entry<IfcId> from {ifcText_3}" );
                name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }
            // Entry<IfcId> description_4,
            string ifcText_4 = 3 < data.Count ? data[3] : "$";
            if( false == ImportIO.TryFromIfcString( ifcText_4, out Entry<IfcId> description_4 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Error, $"IfcTransportElementType {ImportIO.ToIfcString( id )} : " +
                    $"Cannot parse Entry<IfcId> from {ifcText_4}" );
                description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }
            // Entry<IfcId> applicableOccurrence_5,
            string ifcText_5 = 4 < data.Count ? data[4] : "$";
            if( false == ImportIO.TryFromIfcString( ifcText_5, out Entry<IfcId> applicableOccurrence_5 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Error, $"IfcTransportElementType {ImportIO.ToIfcString( id )} : " +
                    $"Cannot parse Entry<IfcId> from {ifcText_5}" );
                applicableOccurrence_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }
            // Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            string ifcText_6 = 5 < data.Count ? data[5] : "$";
            if( false == ImportIO.TryFromIfcString( ifcText_6, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Error, $"IfcTransportElementType {ImportIO.ToIfcString( id )} : " +
                    $"Cannot parse Entry<ReadOnlyCollection<IfcId>> from {ifcText_6}" );
                // Collection fields fall back to a Null entry whose value is
                // ImportIO.EmptyIfcIdCollection, not a null reference.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
            }
            // Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            string ifcText_7 = 6 < data.Count ? data[6] : "$";
            if( false == ImportIO.TryFromIfcString( ifcText_7, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Error, $"IfcTransportElementType {ImportIO.ToIfcString( id )} : " +
                    $"Cannot parse Entry<ReadOnlyCollection<IfcId>> from {ifcText_7}" );
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
            }
            // Entry<IfcId> tag_8,
            string ifcText_8 = 7 < data.Count ? data[7] : "$";
            if( false == ImportIO.TryFromIfcString( ifcText_8, out Entry<IfcId> tag_8 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Error, $"IfcTransportElementType {ImportIO.ToIfcString( id )} : " +
                    $"Cannot parse Entry<IfcId> from {ifcText_8}" );
                tag_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            // IfcElementType
            // Entry<IfcId> elementType_9
            string ifcText_9 = 8 < data.Count ? data[8] : "$";
            // ElementType is the only attribute here that belongs to IfcElementType; it follows
            // the same read, report and fall back pattern as the IfcRoot fields above.
            if( false == ImportIO.TryFromIfcString( ifcText_9, out Entry<IfcId> elementType_9 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Error, $"IfcTransportElementType {ImportIO.ToIfcString( id )} : " +
                    $"Cannot parse Entry<IfcId> from {ifcText_9}" );
                elementType_9 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            // Entry<IfcTransportElementTypeEnum> predefinedType_10;
            string ifcText_10 = 9 < data.Count ? data[9] : "$";
            if( false == ImportIO.TryFromIfcString( ifcText_10, out Entry<IfcTransportElementTypeEnum> predefinedType_10 ) )
            {
                success = false;
                Messages.Handle( Messages.Type.Error, $"IfcTransportElementType {ImportIO.ToIfcString( id )} : " +
                    $"Cannot parse Entry<Ifc2x3.IfcTransportElementTypeEnum> from {ifcText_10}" );
                // The enum fallback stores IfcTransportElementTypeEnum.NULL beneath the Null flag.
                // The instance returned below is built with the public constructor even when
                // success is false, so it is added to the database in either case; callers must
                // check parsedWithoutError.
                predefinedType_10 = new Entry<IfcTransportElementTypeEnum>( DataEntry.Null, IfcTransportElementTypeEnum.NULL );
            }

            // Return :
            return (
                success,
                instance: new IfcTransportElementType
                (
                    database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5,
                    hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10
                )
            );
        }

        #endregion         // Constructor

        #region Conversion

        /// <summary>
        /// Writes the record as one STEP data line, with the attributes in the same order the
        /// parser reads them. Name, Description, ApplicableOccurrence, Tag and ElementType go
        /// through SelectToIfcString with the Database; the other attributes go through
        /// ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return $"{ImportIO.ToIfcString( IfcId )}= IFCTRANSPORTELEMENTTYPE(" +
                $"{(global::ImportIO.ToIfcString( GlobalId ))}," +
                $"{ImportIO.ToIfcString( OwnerHistory )}," +
                $"{ImportIO.SelectToIfcString( Name, Database )}," +
                $"{ImportIO.SelectToIfcString( Description, Database )}," +
                $"{ImportIO.SelectToIfcString( ApplicableOccurrence, Database )}," +
                $"{ImportIO.ToIfcString( HasPropertySets )}," +
                $"{ImportIO.ToIfcString( RepresentationMaps )}," +
                $"{ImportIO.SelectToIfcString( Tag, Database )}," +
                $"{ImportIO.SelectToIfcString( ElementType, Database )}," +
                $"{ImportIO.ToIfcString( PredefinedType )}" +
                $");";
        }

        #endregion         // Conversion

        #region Comparison

        /// <summary>
        /// Adds no ids of its own, because PredefinedType is an enum and not a reference.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Builds a copy in the other database. The record's own id and every id-valued attribute
        /// are translated through map, while GlobalId and PredefinedType are kept as they are.
        /// </summary>
        public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
        {
            IfcId newId = IfcId.IfcIdCopy( map );
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy( map );
            Entry<IfcId> name_3 = Name.IfcIdCopy( map );
            Entry<IfcId> description_4 = Description.IfcIdCopy( map );
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy( map );
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy( map );
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy( map );
            Entry<IfcId> tag_8 = Tag.IfcIdCopy( map );
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy( map );

            // The public constructor is what places the copy in other, since it calls
            // AddToDatabase.
            var o = new IfcTransportElementType( other, newId, GlobalId, ownerHistory_2, name_3, description_4,
                applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType );
        }

        /// <summary>
        /// Stricter than SameContent: GlobalId and OwnerHistory must also be equal, and SameContent
        /// leaves both out.
        /// </summary>
        public override bool SameData( IIfcBase item )
        {
            if( null != item )
            {
                if( item is IfcTransportElementType typedItem )
                {
                    if( GlobalId == typedItem.GlobalId && OwnerHistory == typedItem.OwnerHistory )
                    {
                        return SameContent( typedItem );
                    }
                }
            }
            return false;
        }

        public override bool SameContent( IIfcBase item )
        {
            // Content
            if( null != item )
            {
                if( item is IfcTransportElementType typedItem )
                {
                    // Checks the same attributes ComputeContentHash uses, with the same
                    // set-versus-list treatment. HasPropertySets is compared as an unordered set,
                    // and RepresentationMaps is compared in order.
                    if( Name == typedItem.Name
                     && Description == typedItem.Description
                     && ApplicableOccurrence == typedItem.ApplicableOccurrence
                     && HasPropertySets.ContentEqualsExpressSet( typedItem.HasPropertySets )
                     && RepresentationMaps.ContentEquals( typedItem.RepresentationMaps )
                     && Tag == typedItem.Tag
                     && ElementType == typedItem.ElementType
                     && PredefinedType == typedItem.PredefinedType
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
        /// Computes a CRC32 over the content attributes in a fixed order. The guid and owner
        /// history are not hashed, so records that differ only in those two share a content hash.
        /// </summary>
        private static UInt32 ComputeContentHash
        (
        // IfcRoot
        Entry<IfcId> name_3,                                                    // -
        Entry<IfcId> description_4,                                             // -
        Entry<IfcId> applicableOccurrence_5,                                    // -
        Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,                     // -
        Entry<ReadOnlyCollection<IfcId>> representationMaps_7,                  // -
        Entry<IfcId> tag_8,                                                     // -

        // IfcElementType
        Entry<IfcId> elementType_9,                                             // -

        Entry<IfcTransportElementTypeEnum> predefinedType_10
        )
        {
            var c = new Crc32();

            // Equivalent to IfcRoot & IfcObjectDefinition
            c.Add( name_3 );
            c.Add( description_4 );
            c.Add( applicableOccurrence_5 );
            // HasPropertySets is added as a set, so its order does not affect the hash; the
            // RepresentationMaps list on the next line is added in order.
            c.AddExpressSet( hasPropertySets_6 );
            c.Add( representationMaps_7 );
            c.Add( tag_8 );

            // Equivalent to IfcElementType
            c.Add( elementType_9 );

            // The enum adds its Data byte, and adds its value byte only when Data is Value. A Null
            // entry therefore feeds one byte and a set entry two, so a Null entry and a set entry
            // with the same underlying value feed different bytes.
            c.Add( (Byte) predefinedType_10.Data );
            if( predefinedType_10.Data == DataEntry.Value )
            {
                c.Add( (Byte) predefinedType_10.Value );
            }

            // The result is read from Inverse after every attribute has been added. Because CRC
            // depends on order, adding the attributes in a different order would change the hash.
            return c.Inverse;
        }

        // Attention ! Since declared as HasInverse(nameof(IfcRelDefinesByType.RelatingType)), we should not use it.
        public override IEnumerable<IfcId> AddOnTo()
        {
            // Returns no ids. Add-on ids for this record are instead supplied by the caller
            // through the addOns dictionary given to DeepHash and DeepEquals.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike ComputeContentHash, referenced records are hashed through Database by their own
        /// deep content rather than by id. Two databases with different numbering can therefore
        /// give the same value for equivalent data.
        /// </summary>
        public override UInt32 DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
        {
            var c = new Crc32();

            // Attribute heriting for IfcObjectDefinition
            c.AddDeepHash( Database, Name, addOns );
            c.AddDeepHash( Database, Description, addOns );
            c.AddDeepHash( Database, ApplicableOccurrence, addOns );
            c.AddDeepHashExpressSet( Database, HasPropertySets, addOns );                 // Unordered Collection !
            c.AddDeepHash( Database, RepresentationMaps, addOns );
            c.AddDeepHash( Database, Tag, addOns );

            // Attribute heriting for IfcElementType
            c.AddDeepHash( Database, ElementType, addOns );

            // PredefinedType holds no reference and is hashed with the same Data-then-value rule
            // as in ComputeContentHash.
            c.Add( (Byte) PredefinedType.Data );
            if( PredefinedType.Data == DataEntry.Value )
            {
                c.Add( (Byte) PredefinedType.Value );
            }

            // Add on : "HasInverse(nameof(IfcRelDefinesByType.RelatingType))" already visited explicitly.
            var addOnIds = addOns != null && addOns.TryGetValue( IfcId, out List<IfcId> addOnIdsOfId ) ? addOnIdsOfId : null;
            // Add-on ids are looked up under this record's IfcId. If there is no dictionary or no
            // entry, null is passed on, and DeepHashExpressSet decides what that contributes.
            c.Add( Database.DeepHashExpressSet( addOnIds, addOns, true ) );

            return c.Inverse;
        }

        /// <summary>
        /// Checks the same attributes in the same order as DeepHash and returns false at the first
        /// mismatch. Each referenced attribute is resolved in its own record's database: this
        /// Database on one side and typedItem.Database on the other.
        /// </summary>
        public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
        {
            if( item == null )
            {
                return false;
            }
            if( !( item is IfcTransportElementType typedItem ) )
            {
                return false;
            }

            // Attribute heriting for IfcObjectDefinition
            if( false == Database.DeepEquals( Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns ) )
            {
                return false;
            }
            if( false == Database.DeepEquals( Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns ) )
            {
                return false;
            }
            if( false == Database.DeepEquals( ApplicableOccurrence, thisAddOns, typedItem.Database, typedItem.ApplicableOccurrence, itemAddOns ) )
            {
                return false;
            }
            if( false == Database.DeepEqualsExpressSet( HasPropertySets, thisAddOns, typedItem.Database, typedItem.HasPropertySets, itemAddOns ) )
            {
                return false;
            }
            if( false == Database.DeepEquals( RepresentationMaps, thisAddOns, typedItem.Database, typedItem.RepresentationMaps, itemAddOns ) )
            {
                return false;
            }
            if( false == Database.DeepEquals( Tag, thisAddOns, typedItem.Database, typedItem.Tag, itemAddOns ) )
            {
                return false;
            }

            // Attribute heriting for IfcElementType
            if( false == Database.DeepEquals( ElementType, thisAddOns, typedItem.Database, typedItem.ElementType, itemAddOns ) )
            {
                return false;
            }

            // PredefinedType holds no reference, so a direct Entry comparison is enough.
            if( PredefinedType != typedItem.PredefinedType )
            {
                return false;
            }

            // Add on : "HasInverse(nameof(IfcRelDefinesByType.RelatingType))" already visited explicitly.
            var thisAddOnIds     = thisAddOns != null && thisAddOns.TryGetValue( IfcId, out List<IfcId> thisAddOnIdsOfId ) ? thisAddOnIdsOfId : null;
            // Each side's add-on list is looked up in its own dictionary under its own id, because
            // ids need not match between the two databases; either list may be null.
            var thisAndItemIdsOfId = itemAddOns != null && itemAddOns.TryGetValue( typedItem.IfcId, out List<IfcId> itemAddOnIdsOfId ) ? itemAddOnIdsOfId : null;
            if( false == Database.DeepEqualsExpressSet( thisAddOnIds, thisAddOns, typedItem.Database, thisAndItemIdsOfId, itemAddOns, true ) )
            {
                return false;
            }

            // Reached only when every attribute and both add-on sets match.
            return true;
        }

        #endregion         // Hash & IfcClass
    }
}
