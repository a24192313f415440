/*
 * Models one unitary control element held in an IfcDatabase: a product that adds an enum-valued
 * PredefinedType to the distribution-control fields. Entities come from Spawn, from parsing a STEP
 * attribute list, or from copying into another database, and the public constructor adds each one
 * to its database. A CRC content hash over every attribute except GlobalId and OwnerHistory is
 * computed before the base constructor runs and covers the same fields as SameContent. DeepHash
 * and DeepEquals resolve linked ids through each entity's own database and then compare the add-on
 * entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcUnitaryControlElement : IfcDistributionControlElement
    {
        /// <summary>
        /// Holds an enum value rather than an id, so it is copied as is, hashed as raw bytes, and
        /// never appears among the referenced ids.
        /// </summary>
        public readonly Entry<IfcUnitaryControlElementTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcUnitaryControlElement; }

        /// <summary>
        /// The hash is computed before chaining because the private constructor takes it as an
        /// argument. The entity is then registered, so every construction through here adds an
        /// entity to database.
        /// </summary>
        public IfcUnitaryControlElement( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcUnitaryControlElementTypeEnum> predefinedType_9 ) : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash( name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9 ) )
        {
            AddToDatabase();
        }
        /// <summary>
        /// Only the public constructor reaches this one, so every instance built from outside the
        /// class ends up registered in its database.
        /// </summary>
        private IfcUnitaryControlElement( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcUnitaryControlElementTypeEnum> predefinedType_9, uint contentHash ) : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash )
        {
            PredefinedType = predefinedType_9;
        }

        public static IfcUnitaryControlElement Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcUnitaryControlElementTypeEnum> predefinedType_9 )
        {
            // Throws if the guid already maps to an id, so Spawn never makes two entities for one
            // guid.
            if ( db.GetIfcIdForGuid( globalId_1 ).HasValue ) { throw new Exception( "IfcUnitaryControlElement.Spawn : database already contains guid " + globalId_1.IfcGuid ); }
            // The id is one past the database's current maximum; for example, a highest id of 99
            // gives id 100.
            return new IfcUnitaryControlElement( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9 );
        }

        // First data item of class has index 1
        public static (bool isFullyParsed, IfcBase decodedEntity ) TryUnitaryControlElementFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
        {
            // Positions 1 to 8 of data hold the attributes that follow GlobalId, which arrives
            // already decoded. fullyParsed turns false on the first failure, but parsing carries
            // on through the rest.
            var fullyParsed = true;
            string dataS;
            // Missing trailing items are read as the STEP unset marker $, so a record shorter than
            // the schema does not cause an index error.
            dataS = 1 < data.Count ? data[1] : "$";
            if ( ! dataS.TryFromIfcString( out Entry<IfcId> ownerHistory_2 ) )
            {
                // A failed attribute is logged at Info level and replaced by a Null entry, which
                // keeps the entity usable.
                fullyParsed = false;
                Messages.Handle( Messages.Type.Info, $"IfcUnitaryControlElement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataS}" );
                ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            dataS = 2 < data.Count ? data[2] : "$";
            if ( ! dataS.TryFromIfcString( out Entry<IfcId> name_3 ) )
            {
                fullyParsed = false;
                Messages.Handle( Messages.Type.Info, $"IfcUnitaryControlElement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataS}" );
                name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            dataS = 3 < data.Count ? data[3] : "$";
            if ( ! dataS.TryFromIfcString( out Entry<IfcId> description_4 ) )
            {
                fullyParsed = false;
                Messages.Handle( Messages.Type.Info, $"IfcUnitaryControlElement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataS}" );
                description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            dataS = 4 < data.Count ? data[4] : "$";
            if ( ! dataS.TryFromIfcString( out Entry<IfcId> objectType_5 ) )
            {
                fullyParsed = false;
                Messages.Handle( Messages.Type.Info, $"IfcUnitaryControlElement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataS}" );
                objectType_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            dataS = 5 < data.Count ? data[5] : "$";
            if ( ! dataS.TryFromIfcString( out Entry<IfcId> objectPlacement_6 ) )
            {
                fullyParsed = false;
                Messages.Handle( Messages.Type.Info, $"IfcUnitaryControlElement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataS}" );
                objectPlacement_6 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            dataS = 6 < data.Count ? data[6] : "$";
            if ( ! dataS.TryFromIfcString( out Entry<IfcId> representation_7 ) )
            {
                fullyParsed = false;
                Messages.Handle( Messages.Type.Info, $"IfcUnitaryControlElement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataS}" );
                representation_7 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            dataS = 7 < data.Count ? data[7] : "$";
            if ( ! dataS.TryFromIfcString( out Entry<IfcId> tag_8 ) )
            {
                fullyParsed = false;
                Messages.Handle( Messages.Type.Info, $"IfcUnitaryControlElement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataS}" );
                tag_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }

            // PredefinedType is parsed as the enum; on failure it falls back to a Null entry
            // holding the enum's NULL member.
            dataS = 8 < data.Count ? data[8] : "$";
            if ( ! dataS.TryFromIfcString( out Entry<IfcUnitaryControlElementTypeEnum> predefinedType_9 ) )
            {
                fullyParsed = false;
                Messages.Handle( Messages.Type.Info, $"IfcUnitaryControlElement {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcUnitaryControlElementTypeEnum> from {dataS}" );
                predefinedType_9 = new Entry<IfcUnitaryControlElementTypeEnum>( DataEntry.Null, IfcUnitaryControlElementTypeEnum.NULL );
            }

            // The entity is constructed and added to the database even when some attributes were
            // defaulted; the returned flag only reports that this happened.
            return (fullyParsed, new IfcUnitaryControlElement( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9 ) );
        }

        /// <summary>
        /// Writes the entity as a STEP instance line with its attributes in schema order. Name,
        /// Description, ObjectType and Tag go through SelectToIfcString with the database, while
        /// placement, representation and the enum use ImportIO.
        /// </summary>
        public override string ToString()
        {
            //0  GlobalId : IfcGloballyUniqueId
            //1  OwnerHistory : OPTIONAL IfcOwnerHistory
            //2  Name : OPTIONAL IfcLabel
            //3  Description : OPTIONAL IfcText
            //4  ObjectType : OPTIONAL IfcLabel
            //5  ObjectPlacement : OPTIONAL IfcObjectPlacement
            //6  Representation : OPTIONAL IfcProductRepresentation
            //7  Tag : OPTIONAL IfcLabel
            //8  PredefinedType : OPTIONAL IfcUnitaryControlElementTypeEnum
            return this.IfcId.ToIfcString() + "= IFCUNITARYCONTROLELEMENT(" +
            global::ImportIO.ToIfcString( GlobalId ) + "," +
            ImportIO.ToIfcString( OwnerHistory ) + "," +
            ( Name ).SelectToIfcString(Database) + "," +
            ( Description ).SelectToIfcString(Database) + "," +
            ( ObjectType ).SelectToIfcString(Database) + "," +
            ImportIO.ToIfcString( ObjectPlacement ) + "," +
            ImportIO.ToIfcString( Representation ) + "," +
            ( Tag ).SelectToIfcString(Database) + "," +
            ImportIO.ToIfcString( PredefinedType ) + ");";
        }

        /// <summary>
        /// Adds nothing beyond the base ids, because the only attribute introduced here is an enum.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Translates the entity's own id and every id-valued attribute through map into other,
        /// keeps GlobalId, and passes PredefinedType unchanged since it holds no id. The public
        /// constructor then recomputes the hash and registers the copy.
        /// </summary>
        public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
        {
            var copyIfcId = IfcId.IfcIdCopy( map );
            var copyOwnerHistory = OwnerHistory.IfcIdCopy( map );
            var copyName = Name.IfcIdCopy( map );
            var copyDescription = Description.IfcIdCopy( map );
            var copyObjectType = ObjectType.IfcIdCopy( map );
            var copyObjectPlacement = ObjectPlacement.IfcIdCopy( map );
            var copyRepresentation = Representation.IfcIdCopy( map );
            var copyTag = Tag.IfcIdCopy( map );
            new IfcUnitaryControlElement( other, copyIfcId, GlobalId, copyOwnerHistory, copyName, copyDescription, copyObjectType, copyObjectPlacement, copyRepresentation, copyTag, PredefinedType );
        }

        public override bool SameData( IIfcBase item )
        {
            if ( item != null && item is IfcUnitaryControlElement x )
            {
                // GlobalId and OwnerHistory are checked here because the content comparison leaves
                // both of them out.
                if ( GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory ) { return SameContent( x ); }
            }
            return false;
        }

        public override bool SameContent( IIfcBase item )
        {
            if ( item != null && item is IfcUnitaryControlElement x )
            {
                // No class id check is needed, since the class is sealed and a successful cast
                // already means the exact type.
                if ( Name == x.Name && Description == x.Description && ObjectType == x.ObjectType && ObjectPlacement == x.ObjectPlacement && Representation == x.Representation && Tag == x.Tag && PredefinedType == x.PredefinedType ) { return true; }
            }
            return false;
        }

        private static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcUnitaryControlElementTypeEnum> predefinedType_9 )
        {
            Crc32 crc = new Crc32();
            ImportIO.Add( crc, name_3 );
            ImportIO.Add( crc, description_4 );
            ImportIO.Add( crc, objectType_5 );
            ImportIO.Add( crc, objectPlacement_6 );
            ImportIO.Add( crc, representation_7 );
            ImportIO.Add( crc, tag_8 );
            // The Data state byte is always added, and the value byte only when a value is set. An
            // unset or null entry therefore contributes one byte, a set entry contributes two, and
            // entries in different states hash differently.
            crc.Add( (byte)predefinedType_9.Data );
            if ( predefinedType_9.Data == DataEntry.Value ) { crc.Add( (byte)predefinedType_9.Value ); }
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
            // Hashes the content attributes by following ids through the database, so equivalent
            // data in different databases can hash alike despite different ids. PredefinedType is
            // added by value, exactly as in the content hash.
            Crc32 crc = new Crc32( );
            ImportDeepComparison.AddDeepHash( crc, Database, Name, addOns );
            ImportDeepComparison.AddDeepHash( crc, Database, Description, addOns );
            ImportDeepComparison.AddDeepHash( crc, Database, ObjectType, addOns );
            ImportDeepComparison.AddDeepHash( crc, Database, ObjectPlacement, addOns );
            ImportDeepComparison.AddDeepHash( crc, Database, Representation, addOns );
            ImportDeepComparison.AddDeepHash( crc, Database, Tag, addOns );
            crc.Add( (byte)PredefinedType.Data );
            if ( PredefinedType.Data == DataEntry.Value ) { crc.Add( (byte)PredefinedType.Value ); }
            // A null add-on map or a missing entry for this id gives null; the hash of the add-on
            // set is then mixed in last.
            var dependentIds = addOns == null || ! addOns.TryGetValue( IfcId, out List<IfcId> dependents ) ? null : dependents;
            crc.Add( SharedDeepComparison.DeepHashExpressSet( Database, dependentIds, addOns, true ) );
            return crc.Inverse;
        }

        public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
        {
            // Checks follow DeepHash's order and return at the first mismatch, with each side
            // resolving ids in its own database. PredefinedType is compared directly because it
            // holds no id.
            if ( item == null ) { return false; }
            if ( ! ( item is IfcUnitaryControlElement x ) ) { return false; }
            if ( ! ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, x.Database, x.Name, itemAddOns ) ) { return false; }
            if ( ! ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, x.Database, x.Description, itemAddOns ) ) { return false; }
            if ( ! ImportDeepComparison.DeepEquals( Database, ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns ) ) { return false; }
            if ( ! ImportDeepComparison.DeepEquals( Database, ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns ) ) { return false; }
            if ( ! ImportDeepComparison.DeepEquals( Database, Representation, thisAddOns, x.Database, x.Representation, itemAddOns ) ) { return false; }
            if ( ! ImportDeepComparison.DeepEquals( Database, Tag, thisAddOns, x.Database, x.Tag, itemAddOns ) ) { return false; }
            if ( PredefinedType != x.PredefinedType ) { return false; }
            // Add-on lists are looked up by each entity's own id in its own map, and their set
            // comparison decides the final result.
            var thisDependentIds = thisAddOns == null || ! thisAddOns.TryGetValue( IfcId, out List<IfcId> thisDependents ) ? null : thisDependents;
            var thatDependentIds = itemAddOns == null || ! itemAddOns.TryGetValue( x.IfcId, out List<IfcId> thatDependents ) ? null : thatDependents;
            return SharedDeepComparison.DeepEqualsExpressSet( Database, thisDependentIds, thisAddOns, x.Database, thatDependentIds, itemAddOns, true );
        }

    }
}
