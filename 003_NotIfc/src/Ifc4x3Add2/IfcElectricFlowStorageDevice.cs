/*
 * Represents one IFC electric flow storage device occurrence in an IfcDatabase: the flow storage
 * device attributes plus a PredefinedType enum entry. The public constructor hashes the content
 * and registers the object, and Spawn, the STEP parser TryElectricFlowStorageDeviceFromIfcString
 * and AddCopyTo all create records through it. ToString writes the record back as a STEP instance
 * line. SameData and SameContent compare stored ids, while DeepHash and DeepEquals pass Database
 * and add-on lists with each reference, each hash covering the same fields as its matching
 * equality check.
 */
namespace NotIfc.Ifc4x3Add2 {
public sealed class IfcElectricFlowStorageDevice : IfcFlowStorageDevice
{
	/// <summary>
	/// The only attribute added here; it holds an enum and no id, so it is copied unchanged and
	/// never remapped.
	/// </summary>
	public readonly Entry<IfcElectricFlowStorageDeviceTypeEnum> PredefinedType;

	public override IfcClassId ClassId( )
	{ return IfcClassId.IfcElectricFlowStorageDevice; }

	/// <summary>
	/// Runs ComputeContentHash on every attribute except GlobalId and OwnerHistory, then calls
	/// AddToDatabase after the private constructor has set PredefinedType. Every record built this
	/// way is registered, including parsed and copied ones.
	/// </summary>
	public IfcElectricFlowStorageDevice( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_9 ) : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash( name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9 ) )
	{ AddToDatabase(  ); }

	/// <summary>
	/// Assigns fields without registering; the public constructor is its only caller and supplies
	/// the hash.
	/// </summary>
	IfcElectricFlowStorageDevice( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_9, uint contentHash ) : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash )
	{
		this.PredefinedType = predefinedType_9;
	}

	/// <summary>
	/// Refuses a GlobalId the database already resolves, and otherwise takes the next id after the
	/// current maximum, e.g. 42 when MaxIfcId() is 41.
	/// </summary>
	public static IfcElectricFlowStorageDevice Spawn( IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_9 )
	{
		if ( db.GetIfcIdForGuid( globalId_1 ).HasValue )
			throw new System.Exception( "IfcElectricFlowStorageDevice.Spawn : database already contains guid " + globalId_1.IfcGuid );
		return new IfcElectricFlowStorageDevice( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9 );
	}

	/// <summary>
	/// Reads attributes 2 to 9 from data[1] to data[8]; data[0] is skipped because the GlobalId is
	/// passed in already parsed. An absent index becomes "$", so data of length 3 leaves ObjectType
	/// through PredefinedType as "$". Each parse failure logs an error, substitutes a null entry
	/// and clears success, but the remaining attributes are still read and the object is still
	/// constructed and registered, so the caller must check the returned flag.
	/// </summary>
	public static System.ValueTuple<bool, IfcBase> TryElectricFlowStorageDeviceFromIfcString( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data )
	{	string param;		bool success = true;
		param = ( 1 < data.Count ) ? data[ 1 ] : "$";
		Entry<IfcId> ownerHistory_2;
		if ( !ImportIO.TryFromIfcString( param, out ownerHistory_2 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcElectricFlowStorageDevice " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + param ); ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null ); }
		param = ( 2 < data.Count ) ? data[ 2 ] : "$";
		Entry<IfcId> name_3;
		if ( !ImportIO.TryFromIfcString( param, out name_3 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcElectricFlowStorageDevice " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + param ); name_3 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null ); }
		param = ( 3 < data.Count ) ? data[ 3 ] : "$";
		Entry<IfcId> description_4;
		if ( !ImportIO.TryFromIfcString( param, out description_4 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcElectricFlowStorageDevice " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + param ); description_4 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null ); }
		param = ( 4 < data.Count ) ? data[ 4 ] : "$";
		Entry<IfcId> objectType_5;
		if ( !ImportIO.TryFromIfcString( param, out objectType_5 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcElectricFlowStorageDevice " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + param ); objectType_5 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null ); }
		param = ( 5 < data.Count ) ? data[ 5 ] : "$";
		Entry<IfcId> objectPlacement_6;
		if ( !ImportIO.TryFromIfcString( param, out objectPlacement_6 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcElectricFlowStorageDevice " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + param ); objectPlacement_6 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null ); }
		param = ( 6 < data.Count ) ? data[ 6 ] : "$";
		Entry<IfcId> representation_7;
		if ( !ImportIO.TryFromIfcString( param, out representation_7 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcElectricFlowStorageDevice " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + param ); representation_7 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null ); }
		param = ( 7 < data.Count ) ? data[ 7 ] : "$";
		Entry<IfcId> tag_8;
		if ( !ImportIO.TryFromIfcString( param, out tag_8 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcElectricFlowStorageDevice " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + param ); tag_8 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null ); }
		param = ( 8 < data.Count ) ? data[ 8 ] : "$";
		Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_9;
		// A bad enum string becomes the NULL member inside a null entry.
		if ( !ImportIO.TryFromIfcString( param, out predefinedType_9 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcElectricFlowStorageDevice " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<Ifc4x3Add2.IfcElectricFlowStorageDeviceTypeEnum> from " + param ); predefinedType_9 = new Entry<IfcElectricFlowStorageDeviceTypeEnum>( DataEntry.Null, IfcElectricFlowStorageDeviceTypeEnum.NULL ); }
		return (success, new IfcElectricFlowStorageDevice( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9 ) );
	}

	public override string ToString()
	{
		// Attribute order follows the parse indices so the line can be read back. ObjectPlacement
		// and Representation are written with plain ToIfcString, while Name, Description,
		// ObjectType and Tag use SelectToIfcString with the Database.
		return ImportIO.ToIfcString(IfcId) + "= IFCELECTRICFLOWSTORAGEDEVICE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
	}
	public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
	{
		// The enum attribute adds no references, so the base list is complete.
		return base.ReferencedIfcIds();
	}
	/// <summary>
	/// Maps this id and each reference attribute through map and constructs the copy in other,
	/// where the public constructor registers it; GlobalId and PredefinedType pass through as they
	/// are.
	/// </summary>
	public override void AddCopyTo( System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other )
	{	IfcId newId = this.IfcId.IfcIdCopy(map);
		Entry<IfcId> newOwnerHistory = OwnerHistory.IfcIdCopy(map);
		Entry<IfcId> newName = Name.IfcIdCopy(map);
		Entry<IfcId> newDescription = Description.IfcIdCopy(map);
		Entry<IfcId> newObjectType = ObjectType.IfcIdCopy(map);
		Entry<IfcId> newObjectPlacement = ObjectPlacement.IfcIdCopy(map);
		Entry<IfcId> newRepresentation = Representation.IfcIdCopy(map);
		Entry<IfcId> newTag = Tag.IfcIdCopy(map);
		new IfcElectricFlowStorageDevice( other, newId, GlobalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, PredefinedType);
	}
	public override bool SameData(IIfcBase item)
	{
		// Extends SameContent with GlobalId and OwnerHistory, the two attributes the content hash
		// omits.
		if ( !(item is IfcElectricFlowStorageDevice other ) ) return false;
		if ( GlobalId != other.GlobalId ) return false;
		if ( OwnerHistory != other.OwnerHistory ) return false;
		return SameContent(item);
	}
	public override bool SameContent(IIfcBase item)
	{
		// Checks the same seven attributes ComputeContentHash covers, comparing raw ids rather
		// than referenced content; a field added to one must be added to the other.
		if ( !(item is IfcElectricFlowStorageDevice other ) ) return false;
		if ( Name != other.Name ) return false;
		if ( Description != other.Description ) return false;
		if ( ObjectType != other.ObjectType ) return false;
		if ( ObjectPlacement != other.ObjectPlacement ) return false;
		if ( Representation != other.Representation ) return false;
		if ( Tag != other.Tag ) return false;
		if ( PredefinedType != other.PredefinedType ) return false;
		return true;
	}

	/// <summary>
	/// Runs a CRC32 over the content attributes in declaration order and returns crc.Inverse, which
	/// the public constructor passes to the base constructor.
	/// </summary>
	static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_9 )
	{
		Obtevia.Crc32 crc = new Obtevia.Crc32();
		ImportIO.Add( crc, name_3 );
		ImportIO.Add( crc, description_4 );
		ImportIO.Add( crc, objectType_5 );
		ImportIO.Add( crc, objectPlacement_6 );
		ImportIO.Add( crc, representation_7 );
		ImportIO.Add( crc, tag_8 );
		// Hashes the Data byte always and the enum byte only for DataEntry.Value, so null entries
		// hash the same regardless of their stored value.
		crc.Add((byte)predefinedType_9.Data);
		if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
		return crc.Inverse;
	}

	public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
	{ return System.Linq.Enumerable.Empty<IfcId>( ); }

	/// <summary>
	/// Like ComputeContentHash, but each reference is passed to AddDeepHash with Database and the
	/// addOns map, and the add-on list kept under this IfcId is folded in last. If addOns is null
	/// or has no entry, a null list is hashed. Must keep the same field set and order as
	/// DeepEquals.
	/// </summary>
	public override uint DeepHash( System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn )
	{
		Obtevia.Crc32 crc = new Obtevia.Crc32();
		ImportDeepComparison.AddDeepHash( crc, Database, Name, addOns );
		ImportDeepComparison.AddDeepHash( crc, Database, Description, addOns );
		ImportDeepComparison.AddDeepHash( crc, Database, ObjectType, addOns );
		ImportDeepComparison.AddDeepHash( crc, Database, ObjectPlacement, addOns );
		ImportDeepComparison.AddDeepHash( crc, Database, Representation, addOns );
		ImportDeepComparison.AddDeepHash( crc, Database, Tag, addOns );
		crc.Add((byte)PredefinedType.Data);
		if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
		System.Collections.Generic.List<IfcId> item_hasAssociations, addIn_hasAssociations;
		item_hasAssociations = addOns != null && addOns.TryGetValue(IfcId, out addIn_hasAssociations) ? addIn_hasAssociations : null; crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, item_hasAssociations, addOns, true));
		return crc.Inverse;
	}

	public override bool DeepEquals( System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn )
	{
		// Rejects null or a different class before any field is read.
		if ( item is null ) return false;
		if ( !(item is IfcElectricFlowStorageDevice other ) ) return false;
		if ( !ImportDeepComparison.DeepEquals( Database, Name, thisAddOns , other.Database, other.Name, itemAddOns) ) return false;
		if ( !ImportDeepComparison.DeepEquals( Database, Description, thisAddOns , other.Database, other.Description, itemAddOns) ) return false;
		if ( !ImportDeepComparison.DeepEquals( Database, ObjectType, thisAddOns , other.Database, other.ObjectType, itemAddOns) ) return false;
		if ( !ImportDeepComparison.DeepEquals( Database, ObjectPlacement, thisAddOns , other.Database, other.ObjectPlacement, itemAddOns) ) return false;
		if ( !ImportDeepComparison.DeepEquals( Database, Representation, thisAddOns , other.Database, other.Representation, itemAddOns) ) return false;
		if ( !ImportDeepComparison.DeepEquals( Database, Tag, thisAddOns , other.Database, other.Tag, itemAddOns) ) return false;
		// Compared directly, since an enum entry needs no database.
		if ( PredefinedType != other.PredefinedType ) return false;
		System.Collections.Generic.List<IfcId> item_hasAssociations, addIn_hasAssociations;
		item_hasAssociations = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out addIn_hasAssociations) ? addIn_hasAssociations : null; System.Collections.Generic.List<IfcId> other_hasAssociations, other_addIn_hasAssociations;
		// Add-on lists are looked up per side under each record's own IfcId in its own map, with
		// null standing for none, the same way DeepHash does.
		other_hasAssociations = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out other_addIn_hasAssociations) ? other_addIn_hasAssociations : null; if (!SharedDeepComparison.DeepEqualsExpressSet (Database, item_hasAssociations, thisAddOns , other.Database, other_hasAssociations, itemAddOns, true) ) return false;
		return true;
	}
}}
