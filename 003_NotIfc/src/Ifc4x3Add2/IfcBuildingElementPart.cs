/*
 * Holds one building element part record in an IfcDatabase as read-only Entry attributes, built by
 * parsing a STEP parameter list, by Spawn with a fresh id, or by AddCopyTo into another database.
 * Every path runs through the public constructor, which hashes the content attributes, passes that
 * hash to the base and then registers the object with AddToDatabase. ToString writes it back as a
 * STEP instance line. SameData and SameContent compare stored values, while DeepHash and
 * DeepEquals resolve references through the database and include add-on lists keyed by IfcId.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcBuildingElementPart : IfcElementComponent
    {
        /// <summary>
        /// The only attribute beyond the base: an enum entry that is hashed and compared by value
        /// and copied unchanged.
        /// </summary>
        public readonly Entry<IfcBuildingElementPartTypeEnum> PredefinedType;
        
        public override IfcClassId ClassId() { return IfcClassId.IfcBuildingElementPart; }
        
        /// <summary>
        /// The content hash is computed from the arguments in the chaining call, before any field
        /// is set. The object is then registered after PredefinedType is assigned, which also
        /// happens for objects from a failed parse.
        /// </summary>
        public IfcBuildingElementPart( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBuildingElementPartTypeEnum> predefinedType_9 ) 
           : this ( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash( name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9 ) )
        {
            AddToDatabase();
        }

        /// <summary>
        /// Only stores PredefinedType and hands the rest to the base; it does not register the
        /// object.
        /// </summary>
        IfcBuildingElementPart( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBuildingElementPartTypeEnum> predefinedType_9, uint contentHash ) : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash )
        {
            PredefinedType = predefinedType_9;
        }
        /// <summary>
        /// Throws if the global id is already in the database. Otherwise the new id is MaxIfcId()
        /// plus one, so a maximum of 17 gives id 18.
        /// </summary>
        public static IfcBuildingElementPart Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBuildingElementPartTypeEnum> predefinedType_9 )
        {
            if ( db.GetIfcIdForGuid( globalId_1 ).HasValue ) throw new System.Exception( "IfcBuildingElementPart.Spawn : database already contains guid " + globalId_1.IfcGuid );
            return new IfcBuildingElementPart( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9 );
        }
        
        /// <summary>
        /// data[0] is skipped because the global id arrives parsed as globalId_1, and data[1] to
        /// data[8] fill the other attributes in order. Each failed field logs an error, takes a
        /// Null fallback and clears parseOk, and parsing continues. The part is constructed, and so
        /// registered, whatever the flag says.
        /// </summary>
        public static ( bool, IfcBase ) TryBuildingElementPartFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, System.Collections.Generic.List<string> data )
        {
            var parseOk = true;
            // Indices past the end read as "$", the STEP unset token. A list of Count 6 leaves d6,
            // d7 and d8 as "$", so the trailing attributes come out unset instead of throwing.
            var d1 = 1 < data.Count ? data[1] : "$";
            if ( !ImportIO.TryFromIfcString( d1, out Entry<IfcId> ownerHistory_2 ) )
            {
                parseOk = false;
                Messages.Handle( Messages.Type.Error, "IfcBuildingElementPart " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d1 );
                ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }            
            var d2 = 2 < data.Count ? data[2] : "$";
            if ( !ImportIO.TryFromIfcString( d2, out Entry<IfcId> name_3 ) )
            {
                parseOk = false;
                Messages.Handle( Messages.Type.Error, "IfcBuildingElementPart " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d2 );
                name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }            
            var d3 = 3 < data.Count ? data[3] : "$";
            if ( !ImportIO.TryFromIfcString( d3, out Entry<IfcId> description_4 ) )
            {
                parseOk = false;
                Messages.Handle( Messages.Type.Error, "IfcBuildingElementPart " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d3 );
                description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }            
            var d4 = 4 < data.Count ? data[4] : "$";
            if ( !ImportIO.TryFromIfcString( d4, out Entry<IfcId> objectType_5 ) )
            {
                parseOk = false;
                Messages.Handle( Messages.Type.Error, "IfcBuildingElementPart " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d4 );
                objectType_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }            
            var d5 = 5 < data.Count ? data[5] : "$";
            if ( !ImportIO.TryFromIfcString( d5, out Entry<IfcId> objectPlacement_6 ) )
            {
                parseOk = false;
                Messages.Handle( Messages.Type.Error, "IfcBuildingElementPart " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d5 );
                objectPlacement_6 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }            
            var d6 = 6 < data.Count ? data[6] : "$";
            if ( !ImportIO.TryFromIfcString( d6, out Entry<IfcId> representation_7 ) )
            {
                parseOk = false;
                Messages.Handle( Messages.Type.Error, "IfcBuildingElementPart " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d6 );
                representation_7 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }            
            var d7 = 7 < data.Count ? data[7] : "$";
            if ( !ImportIO.TryFromIfcString( d7, out Entry<IfcId> tag_8 ) )
            {
                parseOk = false;
                Messages.Handle( Messages.Type.Error, "IfcBuildingElementPart " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d7 );
                tag_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }            
            var d8 = 8 < data.Count ? data[8] : "$";
            if ( !ImportIO.TryFromIfcString( d8, out Entry<IfcBuildingElementPartTypeEnum> predefinedType_9 ) )
            {
                parseOk = false;
                Messages.Handle( Messages.Type.Error, "IfcBuildingElementPart " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcBuildingElementPartTypeEnum> from " + d8 );
                // The enum fallback uses the NULL member under a Null data state.
                predefinedType_9 = new Entry<IfcBuildingElementPartTypeEnum>( DataEntry.Null, IfcBuildingElementPartTypeEnum.NULL );
            }
            return ( parseOk, new IfcBuildingElementPart( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9 ) );
        }
        
        public override string ToString()
        {
            // Writes fields in parse order. Name, Description, ObjectType and Tag need the
            // database to render, and the rest are written from the entry alone.
            return IfcId.ToIfcString() + "= IFCBUILDINGELEMENTPART(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString( Database ) + "," + Description.SelectToIfcString( Database ) + "," + ObjectType.SelectToIfcString( Database ) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString( Database ) + "," + PredefinedType.ToIfcString() + ");";
        }
        
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            // This class adds no id-valued attribute of its own, so it reports exactly the
            // inherited references.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Remaps this object's id and each IfcId-valued attribute through map, keeping GlobalId
        /// and PredefinedType. The public constructor places the copy in other, and nothing is
        /// returned.
        /// </summary>
        public override void AddCopyTo( System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other )
        {
            var ifcIdCopy = IfcId.IfcIdCopy( map );
            var ownerHistoryCopy = OwnerHistory.IfcIdCopy( map );
            var nameCopy = Name.IfcIdCopy( map );
            var descriptionCopy = Description.IfcIdCopy( map );
            var objectTypeCopy = ObjectType.IfcIdCopy( map );
            var objectPlacementCopy = ObjectPlacement.IfcIdCopy( map );
            var representationCopy = Representation.IfcIdCopy( map );
            var tagCopy = Tag.IfcIdCopy( map );
            new IfcBuildingElementPart( other, ifcIdCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, objectTypeCopy, objectPlacementCopy, representationCopy, tagCopy, PredefinedType );
        }

        /// <summary>
        /// Content equality plus matching GlobalId and OwnerHistory.
        /// </summary>
        public override bool SameData( IIfcBase item )
        {
            if ( item == null ) return false;
            if ( !( item is IfcBuildingElementPart e ) ) return false;
            if ( GlobalId != e.GlobalId ) return false;
            if ( OwnerHistory != e.OwnerHistory ) return false;
            return SameContent( e );
        }

        /// <summary>
        /// Compares the same attributes that ComputeContentHash hashes, as stored ids. Keep the two
        /// in step when adding an attribute.
        /// </summary>
        public override bool SameContent( IIfcBase item )
        {
            if ( item == null ) return false;
            if ( !( item is IfcBuildingElementPart e ) ) return false;
            if ( Name != e.Name ) return false;
            if ( Description != e.Description ) return false;
            if ( ObjectType != e.ObjectType ) return false;
            if ( ObjectPlacement != e.ObjectPlacement ) return false;
            if ( Representation != e.Representation ) return false;
            if ( Tag != e.Tag ) return false;
            if ( PredefinedType != e.PredefinedType ) return false;
            return true;
        }

        /// <summary>
        /// A CRC32 over the seven content attributes, leaving out the global id and owner history.
        /// </summary>
        static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBuildingElementPartTypeEnum> predefinedType_9 )
        {
            var hash = new Obtevia.Crc32();
            ImportIO.Add( hash, name_3 );
            ImportIO.Add( hash, description_4 );
            ImportIO.Add( hash, objectType_5 );
            ImportIO.Add( hash, objectPlacement_6 );
            ImportIO.Add( hash, representation_7 );
            ImportIO.Add( hash, tag_8 );
            // Adds the data-state byte, and the value byte only in the Value state, so all Null
            // entries contribute the same bytes.
            hash.Add( (byte)predefinedType_9.Data ); if ( predefinedType_9.Data == DataEntry.Value ) hash.Add( (byte)predefinedType_9.Value );
            return hash.Inverse;
        }

        /// <summary>
        /// A part is never an add-on to another object, so this yields no ids.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        }
        
        /// <summary>
        /// Id attributes are hashed through the objects they reference, and the enum by its state
        /// and value. The add-on set stored under this part's id is then folded in.
        /// </summary>
        public override uint DeepHash( System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn )
        {
            var hash = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash( hash, Database, Name, addOns );
            ImportDeepComparison.AddDeepHash( hash, Database, Description, addOns );
            ImportDeepComparison.AddDeepHash( hash, Database, ObjectType, addOns );
            ImportDeepComparison.AddDeepHash( hash, Database, ObjectPlacement, addOns );
            ImportDeepComparison.AddDeepHash( hash, Database, Representation, addOns );
            ImportDeepComparison.AddDeepHash( hash, Database, Tag, addOns );
            hash.Add( (byte)PredefinedType.Data ); if ( PredefinedType.Data == DataEntry.Value ) hash.Add( (byte)PredefinedType.Value );
            // A null map or no entry for this id leaves the add-on list null.
            var deepHashAddOns = addOns != null && addOns.TryGetValue( this.IfcId, out System.Collections.Generic.List<IfcId> addOnsValue1 ) ? addOnsValue1 : null;
            hash.Add( SharedDeepComparison.DeepHashExpressSet( Database, deepHashAddOns, addOns, true ) );
            return hash.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash field by field, resolving each side in its own database so that equal
        /// structures with different ids can match. Each side's add-on list is found under its own
        /// IfcId before the sets are compared.
        /// </summary>
        public override bool DeepEquals( System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn )
        {
            if ( item == null ) return false;
            if ( !( item is IfcBuildingElementPart i ) ) return false;
            if ( !ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, i.Database, i.Name, itemAddOns ) ) return false;
            if ( !ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, i.Database, i.Description, itemAddOns ) ) return false;
            if ( !ImportDeepComparison.DeepEquals( Database, ObjectType, thisAddOns, i.Database, i.ObjectType, itemAddOns ) ) return false;
            if ( !ImportDeepComparison.DeepEquals( Database, ObjectPlacement, thisAddOns, i.Database, i.ObjectPlacement, itemAddOns ) ) return false;
            if ( !ImportDeepComparison.DeepEquals( Database, Representation, thisAddOns, i.Database, i.Representation, itemAddOns ) ) return false;
            if ( !ImportDeepComparison.DeepEquals( Database, Tag, thisAddOns, i.Database, i.Tag, itemAddOns ) ) return false;
            if ( PredefinedType != i.PredefinedType ) return false;
            var deepEqualsAddOns = thisAddOns != null && thisAddOns.TryGetValue( this.IfcId, out System.Collections.Generic.List<IfcId> addOnsValue1 ) ? addOnsValue1 : null;
            var iAddOns = itemAddOns != null && itemAddOns.TryGetValue( i.IfcId, out System.Collections.Generic.List<IfcId> addOnsValue2 ) ? addOnsValue2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet( Database, deepEqualsAddOns, thisAddOns, i.Database, iAddOns, itemAddOns, true );
        }
    }
}
