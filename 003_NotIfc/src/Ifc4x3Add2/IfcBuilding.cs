/*
 * Holds one building record in an IfcDatabase as read-only Entry attributes, built by parsing a
 * STEP parameter list, by Spawn with a fresh id, or by AddCopyTo into another database. Each path
 * ends in the public constructor, which hashes every attribute except the global id and owner
 * history, hands that hash to the base, and then registers the object with AddToDatabase. ToString
 * writes the record back as a STEP instance line. SameData and SameContent compare stored
 * attributes directly, while DeepHash and DeepEquals follow referenced ids through the database
 * and fold in add-on lists keyed by IfcId.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcBuilding : IfcFacility
    {
        /// <summary>
        /// The two elevations are plain doubles: they are hashed and compared by value and copied
        /// unchanged by AddCopyTo, unlike the IfcId-valued attributes, which are remapped or
        /// followed.
        /// </summary>
        public readonly Entry<double> ElevationOfRefHeight;
        public readonly Entry<double> ElevationOfTerrain;
        /// <summary>
        /// An id reference, so ReferencedIfcIds reports it, AddCopyTo remaps it and DeepHash and
        /// DeepEquals resolve it through the database.
        /// </summary>
        public readonly Entry<IfcId> BuildingAddress;
        
        public override IfcClassId ClassId() { return IfcClassId.IfcBuilding; }
        
        /// <summary>
        /// The content hash is computed from the arguments inside the chaining call, so the base
        /// receives it before any field is set. Every object built through this constructor is
        /// registered, including ones from a failed parse.
        /// </summary>
        public IfcBuilding( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<double> elevationOfRefHeight_10, Entry<double> elevationOfTerrain_11, Entry<IfcId> buildingAddress_12 ) 
           : this ( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, elevationOfRefHeight_10, elevationOfTerrain_11, buildingAddress_12, ComputeContentHash( name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, elevationOfRefHeight_10, elevationOfTerrain_11, buildingAddress_12 ) )
        {
            // Runs after the chained constructor has finished, so the three building fields are
            // already assigned when the object enters the database.
            AddToDatabase();
        }

        /// <summary>
        /// Only stores values and never registers the object; it is reached only through the public
        /// constructor.
        /// </summary>
        IfcBuilding( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<double> elevationOfRefHeight_10, Entry<double> elevationOfTerrain_11, Entry<IfcId> buildingAddress_12, uint contentHash ) : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, contentHash )
        {
            ElevationOfRefHeight = elevationOfRefHeight_10;
            ElevationOfTerrain = elevationOfTerrain_11;
            BuildingAddress = buildingAddress_12;
        }
        /// <summary>
        /// Creates a building with a new id and registers it, but throws instead if the global id
        /// is already in the database.
        /// </summary>
        public static IfcBuilding Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<double> elevationOfRefHeight_10, Entry<double> elevationOfTerrain_11, Entry<IfcId> buildingAddress_12 )
        {
            if ( db.GetIfcIdForGuid( globalId_1 ).HasValue ) throw new System.Exception( "IfcBuilding.Spawn : database already contains guid " + globalId_1.IfcGuid );
            // The new id is one past the database's current maximum: with MaxIfcId() at 41 the
            // building gets id 42.
            return new IfcBuilding( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, elevationOfRefHeight_10, elevationOfTerrain_11, buildingAddress_12 );
        }
        
        /// <summary>
        /// data holds the STEP parameters by position. Index 0 is not read because the global id
        /// arrives already parsed as globalId_1, and indices 1 to 11 fill the remaining attributes
        /// in declaration order. A bad field never throws: it logs an error, falls back to a Null
        /// entry and clears parseOk, and parsing goes on, so one call reports every bad field. The
        /// building is built and registered either way, so callers must check the returned flag.
        /// </summary>
        public static ( bool, IfcBase ) TryBuildingFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, System.Collections.Generic.List<string> data )
        {
            var parseOk = true;
            // An index past the end is read as "$", the STEP unset token. For a list of Count 9,
            // d9, d10 and d11 all become "$", and a short list gives unset trailing attributes
            // rather than an index exception.
            var d1 = 1 < data.Count ? data[1] : "$";
            if ( !ImportIO.TryFromIfcString( d1, out Entry<IfcId> ownerHistory_2 ) )
            {
                parseOk = false;
                Messages.Handle( Messages.Type.Error, "IfcBuilding " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d1 );
                ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }            
            var d2 = 2 < data.Count ? data[2] : "$";
            if ( !ImportIO.TryFromIfcString( d2, out Entry<IfcId> name_3 ) )
            {
                parseOk = false;
                Messages.Handle( Messages.Type.Error, "IfcBuilding " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d2 );
                name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }            
            var d3 = 3 < data.Count ? data[3] : "$";
            if ( !ImportIO.TryFromIfcString( d3, out Entry<IfcId> description_4 ) )
            {
                parseOk = false;
                Messages.Handle( Messages.Type.Error, "IfcBuilding " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d3 );
                description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }            
            var d4 = 4 < data.Count ? data[4] : "$";
            if ( !ImportIO.TryFromIfcString( d4, out Entry<IfcId> objectType_5 ) )
            {
                parseOk = false;
                Messages.Handle( Messages.Type.Error, "IfcBuilding " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d4 );
                objectType_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }            
            var d5 = 5 < data.Count ? data[5] : "$";
            if ( !ImportIO.TryFromIfcString( d5, out Entry<IfcId> objectPlacement_6 ) )
            {
                parseOk = false;
                Messages.Handle( Messages.Type.Error, "IfcBuilding " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d5 );
                objectPlacement_6 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }            
            var d6 = 6 < data.Count ? data[6] : "$";
            if ( !ImportIO.TryFromIfcString( d6, out Entry<IfcId> representation_7 ) )
            {
                parseOk = false;
                Messages.Handle( Messages.Type.Error, "IfcBuilding " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d6 );
                representation_7 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }            
            var d7 = 7 < data.Count ? data[7] : "$";
            if ( !ImportIO.TryFromIfcString( d7, out Entry<IfcId> longName_8 ) )
            {
                parseOk = false;
                Messages.Handle( Messages.Type.Error, "IfcBuilding " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d7 );
                longName_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }            
            var d8 = 8 < data.Count ? data[8] : "$";
            if ( !ImportIO.TryFromIfcString( d8, out Entry<IfcElementCompositionEnum> compositionType_9 ) )
            {
                parseOk = false;
                Messages.Handle( Messages.Type.Error, "IfcBuilding " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcElementCompositionEnum> from " + d8 );
                // The enum fallback uses the NULL member under a Null data state.
                compositionType_9 = new Entry<IfcElementCompositionEnum>( DataEntry.Null, IfcElementCompositionEnum.NULL );
            }            
            var d9 = 9 < data.Count ? data[9] : "$";
            if ( !ImportIO.TryFromIfcString( d9, out Entry<double> elevationOfRefHeight_10 ) )
            {
                parseOk = false;
                Messages.Handle( Messages.Type.Error, "IfcBuilding " + id.ToIfcString() + " : Cannot parse Entry<double> from " + d9 );
                // The double fallback is 0 under a Null data state.
                elevationOfRefHeight_10 = new Entry<double>( DataEntry.Null, 0 );
            }            
            var d10 = 10 < data.Count ? data[10] : "$";
            if ( !ImportIO.TryFromIfcString( d10, out Entry<double> elevationOfTerrain_11 ) )
            {
                parseOk = false;
                Messages.Handle( Messages.Type.Error, "IfcBuilding " + id.ToIfcString() + " : Cannot parse Entry<double> from " + d10 );
                elevationOfTerrain_11 = new Entry<double>( DataEntry.Null, 0 );
            }            
            var d11 = 11 < data.Count ? data[11] : "$";
            if ( !ImportIO.TryFromIfcString( d11, out Entry<IfcId> buildingAddress_12 ) )
            {
                parseOk = false;
                Messages.Handle( Messages.Type.Error, "IfcBuilding " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d11 );
                buildingAddress_12 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }
            // parseOk is false if any field fell back. The object passed with it is already in the
            // database.
            return ( parseOk, new IfcBuilding( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, elevationOfRefHeight_10, elevationOfTerrain_11, buildingAddress_12 ) );
        }
        
        /// <summary>
        /// Writes the attributes in the same order the parser reads them, with the global id first.
        /// Name, Description, ObjectType and LongName are written through SelectToIfcString with
        /// the database, and the rest from the entry alone.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCBUILDING(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString( Database ) + "," + Description.SelectToIfcString( Database ) + "," + ObjectType.SelectToIfcString( Database ) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + LongName.SelectToIfcString( Database ) + "," + CompositionType.ToIfcString() + "," + ElevationOfRefHeight.ToIfcString() + "," + ElevationOfTerrain.ToIfcString() + "," + BuildingAddress.ToIfcString() + ");";
        }
        
        /// <summary>
        /// Yields the inherited references first, then BuildingAddress.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach ( var r in base.ReferencedIfcIds() ) yield return r;
            // Only an entry in the Value state holding a non-null id is reported, so unset or null
            // addresses never appear as references.
            if ( BuildingAddress.Data == DataEntry.Value ) { var ifcid = BuildingAddress.Value; if ( !ifcid.IsNull ) yield return BuildingAddress.Value; }
        }

        /// <summary>
        /// Maps this object's own id and every IfcId-valued attribute through map. CompositionType,
        /// the elevations and GlobalId carry over unchanged. Nothing is returned, because the
        /// public constructor registers the copy in other.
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
            var longNameCopy = LongName.IfcIdCopy( map );
            var buildingAddressCopy = BuildingAddress.IfcIdCopy( map );
            new IfcBuilding( other, ifcIdCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, objectTypeCopy, objectPlacementCopy, representationCopy, longNameCopy, CompositionType, ElevationOfRefHeight, ElevationOfTerrain, buildingAddressCopy );
        }

        /// <summary>
        /// Adds the identity attributes, GlobalId and OwnerHistory, to the content check.
        /// </summary>
        public override bool SameData( IIfcBase item )
        {
            if ( item == null ) return false;
            if ( !( item is IfcBuilding e ) ) return false;
            if ( GlobalId != e.GlobalId ) return false;
            if ( OwnerHistory != e.OwnerHistory ) return false;
            return SameContent( e );
        }

        /// <summary>
        /// Compares exactly the attributes that ComputeContentHash covers, as stored ids without
        /// following them, so buildings equal here also share a content hash. Adding an attribute
        /// means updating both methods.
        /// </summary>
        public override bool SameContent( IIfcBase item )
        {
            if ( item == null ) return false;
            if ( !( item is IfcBuilding e ) ) return false;
            if ( Name != e.Name ) return false;
            if ( Description != e.Description ) return false;
            if ( ObjectType != e.ObjectType ) return false;
            if ( ObjectPlacement != e.ObjectPlacement ) return false;
            if ( Representation != e.Representation ) return false;
            if ( LongName != e.LongName ) return false;
            if ( CompositionType != e.CompositionType ) return false;
            if ( ElevationOfRefHeight != e.ElevationOfRefHeight ) return false;
            if ( ElevationOfTerrain != e.ElevationOfTerrain ) return false;
            if ( BuildingAddress != e.BuildingAddress ) return false;
            return true;
        }

        /// <summary>
        /// A CRC32 over the ten content attributes. The global id and owner history are left out,
        /// so two buildings that differ only in those hash alike.
        /// </summary>
        static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<double> elevationOfRefHeight_10, Entry<double> elevationOfTerrain_11, Entry<IfcId> buildingAddress_12 )
        {
            var hash = new Obtevia.Crc32();
            ImportIO.Add( hash, name_3 );
            ImportIO.Add( hash, description_4 );
            ImportIO.Add( hash, objectType_5 );
            ImportIO.Add( hash, objectPlacement_6 );
            ImportIO.Add( hash, representation_7 );
            ImportIO.Add( hash, longName_8 );
            // The enum adds its data-state byte, and its value byte only in the Value state, so
            // any two Null entries hash the same whatever value they carry.
            hash.Add( (byte)compositionType_9.Data ); if ( compositionType_9.Data == DataEntry.Value ) hash.Add( (byte)compositionType_9.Value );
            ImportIO.Add( hash, elevationOfRefHeight_10 );
            ImportIO.Add( hash, elevationOfTerrain_11 );
            ImportIO.Add( hash, buildingAddress_12 );
            return hash.Inverse;
        }

        /// <summary>
        /// A building is never an add-on to another object, so this yields no ids.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        }
        
        /// <summary>
        /// Unlike the content hash, id attributes go through AddDeepHash with the database and
        /// add-on map, so the result depends on the referenced objects rather than raw id numbers.
        /// The enum and elevations are hashed directly, and the add-on set is mixed in last.
        /// </summary>
        public override uint DeepHash( System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn )
        {
            var hash = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash( hash, Database, Name, addOns );
            ImportDeepComparison.AddDeepHash( hash, Database, Description, addOns );
            ImportDeepComparison.AddDeepHash( hash, Database, ObjectType, addOns );
            ImportDeepComparison.AddDeepHash( hash, Database, ObjectPlacement, addOns );
            ImportDeepComparison.AddDeepHash( hash, Database, Representation, addOns );
            ImportDeepComparison.AddDeepHash( hash, Database, LongName, addOns );
            hash.Add( (byte)CompositionType.Data ); if ( CompositionType.Data == DataEntry.Value ) hash.Add( (byte)CompositionType.Value );
            ImportIO.Add( hash, ElevationOfRefHeight );
            ImportIO.Add( hash, ElevationOfTerrain );
            ImportDeepComparison.AddDeepHash( hash, Database, BuildingAddress, addOns );
            // Takes the add-on list stored under this building's id. A null map or a missing key
            // passes null to DeepHashExpressSet.
            var deepHashAddOns = addOns != null && addOns.TryGetValue( this.IfcId, out System.Collections.Generic.List<IfcId> addOnsValue1 ) ? addOnsValue1 : null;
            hash.Add( SharedDeepComparison.DeepHashExpressSet( Database, deepHashAddOns, addOns, true ) );
            return hash.Inverse;
        }

        /// <summary>
        /// Checks the same attributes in the same order as DeepHash. Each side's references resolve
        /// in its own database, so buildings in two databases with different ids can still match.
        /// Add-on lists are looked up per side by each object's own IfcId before the sets are
        /// compared.
        /// </summary>
        public override bool DeepEquals( System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn )
        {
            if ( item == null ) return false;
            if ( !( item is IfcBuilding i ) ) return false;
            if ( !ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, i.Database, i.Name, itemAddOns ) ) return false;
            if ( !ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, i.Database, i.Description, itemAddOns ) ) return false;
            if ( !ImportDeepComparison.DeepEquals( Database, ObjectType, thisAddOns, i.Database, i.ObjectType, itemAddOns ) ) return false;
            if ( !ImportDeepComparison.DeepEquals( Database, ObjectPlacement, thisAddOns, i.Database, i.ObjectPlacement, itemAddOns ) ) return false;
            if ( !ImportDeepComparison.DeepEquals( Database, Representation, thisAddOns, i.Database, i.Representation, itemAddOns ) ) return false;
            if ( !ImportDeepComparison.DeepEquals( Database, LongName, thisAddOns, i.Database, i.LongName, itemAddOns ) ) return false;
            if ( CompositionType != i.CompositionType ) return false;
            if ( ElevationOfRefHeight != i.ElevationOfRefHeight ) return false;
            if ( ElevationOfTerrain != i.ElevationOfTerrain ) return false;
            if ( !ImportDeepComparison.DeepEquals( Database, BuildingAddress, thisAddOns, i.Database, i.BuildingAddress, itemAddOns ) ) return false;
            var deepEqualsAddOns = thisAddOns != null && thisAddOns.TryGetValue( this.IfcId, out System.Collections.Generic.List<IfcId> addOnsValue1 ) ? addOnsValue1 : null;
            var iAddOns = itemAddOns != null && itemAddOns.TryGetValue( i.IfcId, out System.Collections.Generic.List<IfcId> addOnsValue2 ) ? addOnsValue2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet( Database, deepEqualsAddOns, thisAddOns, i.Database, iAddOns, itemAddOns, true );
        }
    }
}
