/*
 * Represents one IFC electric distribution board type record held in an IfcDatabase, extending the
 * flow controller type with a PredefinedType enum entry. The public constructor hashes the content
 * and registers the object. Spawn uses it to create records under a fresh id, and
 * TryElectricDistributionBoardTypeFromIfcString uses it to build a record from the parsed
 * attribute strings of a STEP instance. ToString writes the record back in that form, and
 * AddCopyTo clones it into another database with remapped ids. SameData and SameContent compare
 * stored values, while DeepHash and DeepEquals pass Database and add-on lists with each reference,
 * each hash covering the same fields as its matching equality check.
 */
namespace NotIfc.Ifc4x3Add2 {
public sealed class IfcElectricDistributionBoardType : IfcFlowControllerType
{
	/// <summary>
	/// The only attribute this class adds; it holds an enum and no id, so it contributes nothing to
	/// ReferencedIfcIds and is copied unchanged by AddCopyTo.
	/// </summary>
	public readonly Entry<IfcElectricDistributionBoardTypeEnum> PredefinedType;

	public override IfcClassId ClassId( )
	{ return IfcClassId.IfcElectricDistributionBoardType; }

	/// <summary>
	/// Computes the content hash from every attribute except GlobalId and OwnerHistory, hands it to
	/// the private constructor, then calls AddToDatabase. The private constructor body runs first,
	/// so PredefinedType is already set when the object is registered; every object built through
	/// this overload gets AddToDatabase called, including those built by the parse and copy methods
	/// below.
	/// </summary>
	public IfcElectricDistributionBoardType( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricDistributionBoardTypeEnum> predefinedType_10 ) : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash( name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 ) )
	{ AddToDatabase(  ); }

	/// <summary>
	/// Assigns fields only and never calls AddToDatabase; its only caller is the public
	/// constructor, which supplies the precomputed contentHash.
	/// </summary>
	IfcElectricDistributionBoardType( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricDistributionBoardTypeEnum> predefinedType_10, uint contentHash ) : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash )
	{
		this.PredefinedType = predefinedType_10;
	}

	/// <summary>
	/// Creates a record under the next id after the current maximum, e.g. id 42 when MaxIfcId()
	/// returns 41. A GlobalId the database already resolves throws instead, so Spawn never adds a
	/// second record with the same GUID.
	/// </summary>
	public static IfcElectricDistributionBoardType Spawn( IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricDistributionBoardTypeEnum> predefinedType_10 )
	{
		if ( db.GetIfcIdForGuid( globalId_1 ).HasValue )
			throw new System.Exception( "IfcElectricDistributionBoardType.Spawn : database already contains guid " + globalId_1.IfcGuid );
		return new IfcElectricDistributionBoardType( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 );
	}

	/// <summary>
	/// Builds the record from the attribute strings of one STEP instance; data[0] is not read
	/// because the GlobalId arrives already parsed as globalId_1, so data[1] holds OwnerHistory and
	/// data[9] PredefinedType. An index past the end reads as "$", the STEP marker for an unset
	/// attribute, so a list of 5 strings leaves indices 5 to 9 as "$". A failed parse logs an
	/// error, substitutes a null entry and clears success, but parsing continues, so every bad
	/// attribute is reported and the object is still built and registered.
	/// </summary>
	public static System.ValueTuple<bool, IfcBase> TryElectricDistributionBoardTypeFromIfcString( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data )
	{	string param;		bool success = true;
		param = ( 1 < data.Count ) ? data[ 1 ] : "$";
		Entry<IfcId> ownerHistory_2;
		if ( !ImportIO.TryFromIfcString( param, out ownerHistory_2 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcElectricDistributionBoardType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + param ); ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null ); }
		param = ( 2 < data.Count ) ? data[ 2 ] : "$";
		Entry<IfcId> name_3;
		if ( !ImportIO.TryFromIfcString( param, out name_3 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcElectricDistributionBoardType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + param ); name_3 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null ); }
		param = ( 3 < data.Count ) ? data[ 3 ] : "$";
		Entry<IfcId> description_4;
		if ( !ImportIO.TryFromIfcString( param, out description_4 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcElectricDistributionBoardType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + param ); description_4 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null ); }
		param = ( 4 < data.Count ) ? data[ 4 ] : "$";
		Entry<IfcId> applicableOccurrence_5;
		if ( !ImportIO.TryFromIfcString( param, out applicableOccurrence_5 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcElectricDistributionBoardType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + param ); applicableOccurrence_5 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null ); }
		param = ( 5 < data.Count ) ? data[ 5 ] : "$";
		Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6;
		// Collection attributes fall back to a null entry holding ImportIO.EmptyIfcIdCollection,
		// so the entry carries a collection object rather than a null reference.
		if ( !ImportIO.TryFromIfcString( param, out hasPropertySets_6 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcElectricDistributionBoardType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + param ); hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection ); }
		param = ( 6 < data.Count ) ? data[ 6 ] : "$";
		Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7;
		if ( !ImportIO.TryFromIfcString( param, out representationMaps_7 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcElectricDistributionBoardType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + param ); representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection ); }
		param = ( 7 < data.Count ) ? data[ 7 ] : "$";
		Entry<IfcId> tag_8;
		if ( !ImportIO.TryFromIfcString( param, out tag_8 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcElectricDistributionBoardType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + param ); tag_8 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null ); }
		param = ( 8 < data.Count ) ? data[ 8 ] : "$";
		Entry<IfcId> elementType_9;
		if ( !ImportIO.TryFromIfcString( param, out elementType_9 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcElectricDistributionBoardType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + param ); elementType_9 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null ); }
		param = ( 9 < data.Count ) ? data[ 9 ] : "$";
		Entry<IfcElectricDistributionBoardTypeEnum> predefinedType_10;
		// An unparseable enum falls back to the NULL member inside a null entry.
		if ( !ImportIO.TryFromIfcString( param, out predefinedType_10 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcElectricDistributionBoardType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<Ifc4x3Add2.IfcElectricDistributionBoardTypeEnum> from " + param ); predefinedType_10 = new Entry<IfcElectricDistributionBoardTypeEnum>( DataEntry.Null, IfcElectricDistributionBoardTypeEnum.NULL ); }
		return (success, new IfcElectricDistributionBoardType( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 ) );
	}

	public override string ToString()
	{
		// Attribute order must match the data indices read by
		// TryElectricDistributionBoardTypeFromIfcString for the line to parse back into the same
		// record. Name, Description, ApplicableOccurrence, Tag and ElementType go through
		// SelectToIfcString, which also takes the Database.
		return ImportIO.ToIfcString(IfcId) + "= IFCELECTRICDISTRIBUTIONBOARDTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
	}
	public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
	{
		// Nothing is added over the base because PredefinedType is an enum and carries no id.
		return base.ReferencedIfcIds();
	}
	/// <summary>
	/// Maps this id and every reference attribute through map and constructs the copy in other;
	/// GlobalId and PredefinedType carry over unchanged. The public constructor registers the copy,
	/// which is why nothing is returned.
	/// </summary>
	public override void AddCopyTo( System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other )
	{	IfcId newId = this.IfcId.IfcIdCopy(map);
		Entry<IfcId> newOwnerHistory = OwnerHistory.IfcIdCopy(map);
		Entry<IfcId> newName = Name.IfcIdCopy(map);
		Entry<IfcId> newDescription = Description.IfcIdCopy(map);
		Entry<IfcId> newApplicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
		Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> newHasPropertySets = HasPropertySets.IfcIdCopy(map);
		Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> newRepresentationMaps = RepresentationMaps.IfcIdCopy(map);
		Entry<IfcId> newTag = Tag.IfcIdCopy(map);
		Entry<IfcId> newElementType = ElementType.IfcIdCopy(map);
		new IfcElectricDistributionBoardType( other, newId, GlobalId, newOwnerHistory, newName, newDescription, newApplicableOccurrence, newHasPropertySets, newRepresentationMaps, newTag, newElementType, PredefinedType);
	}
	public override bool SameData(IIfcBase item)
	{
		// SameData is SameContent plus the two attributes the content hash leaves out, GlobalId
		// and OwnerHistory.
		if ( !(item is IfcElectricDistributionBoardType other ) ) return false;
		if ( GlobalId != other.GlobalId ) return false;
		if ( OwnerHistory != other.OwnerHistory ) return false;
		return SameContent(item);
	}
	public override bool SameContent(IIfcBase item)
	{
		// Compares exactly the attributes hashed by ComputeContentHash, so equal content gives an
		// equal contentHash; a field added here needs the same field in the hash. References are
		// compared as stored ids, not by what they point to.
		if ( !(item is IfcElectricDistributionBoardType other ) ) return false;
		if ( Name != other.Name ) return false;
		if ( Description != other.Description ) return false;
		if ( ApplicableOccurrence != other.ApplicableOccurrence ) return false;
		// HasPropertySets uses the set comparison and RepresentationMaps the plain one, matching
		// AddExpressSet and Add in ComputeContentHash and the set/plain split in the deep methods.
		if ( !HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) ) return false;
		if ( !RepresentationMaps.ContentEquals(other.RepresentationMaps) ) return false;
		if ( Tag != other.Tag ) return false;
		if ( ElementType != other.ElementType ) return false;
		if ( PredefinedType != other.PredefinedType ) return false;
		return true;
	}

	/// <summary>
	/// Feeds the content attributes into a CRC32 in a fixed order and returns crc.Inverse. GlobalId
	/// and OwnerHistory are excluded, so records differing only in those hash alike.
	/// </summary>
	static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricDistributionBoardTypeEnum> predefinedType_10 )
	{
		Obtevia.Crc32 crc = new Obtevia.Crc32();
		ImportIO.Add( crc, name_3 );
		ImportIO.Add( crc, description_4 );
		ImportIO.Add( crc, applicableOccurrence_5 );
		crc.AddExpressSet( hasPropertySets_6 );
		crc.Add( representationMaps_7 );
		ImportIO.Add( crc, tag_8 );
		ImportIO.Add( crc, elementType_9 );
		// The enum is hashed as its DataEntry byte, then its value byte only when Data is
		// DataEntry.Value, so two null entries hash the same whatever Value they hold.
		crc.Add((byte)predefinedType_10.Data);
		if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
		return crc.Inverse;
	}

	/// <summary>
	/// Always empty for this type.
	/// </summary>
	public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
	{ return System.Linq.Enumerable.Empty<IfcId>( ); }

	/// <summary>
	/// Hashes the same content attributes as ComputeContentHash, but passes Database and addOns
	/// with each reference instead of hashing the raw entry. It then folds in the add-on list
	/// stored in addOns under this IfcId. Field order and the set/plain choice mirror DeepEquals,
	/// and the two must stay in step so that records DeepEquals accepts also hash equally.
	/// </summary>
	public override uint DeepHash( System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn )
	{
		Obtevia.Crc32 crc = new Obtevia.Crc32();
		ImportDeepComparison.AddDeepHash( crc, Database, Name, addOns );
		ImportDeepComparison.AddDeepHash( crc, Database, Description, addOns );
		ImportDeepComparison.AddDeepHash( crc, Database, ApplicableOccurrence, addOns );
		ImportDeepComparison.AddDeepHashExpressSet( crc, Database, HasPropertySets, addOns );
		ImportDeepComparison.AddDeepHash( crc, Database, RepresentationMaps, addOns );
		ImportDeepComparison.AddDeepHash( crc, Database, Tag, addOns );
		ImportDeepComparison.AddDeepHash( crc, Database, ElementType, addOns );
		crc.Add((byte)PredefinedType.Data);
		if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
		System.Collections.Generic.List<IfcId> item_hasAssociations, addIn_hasAssociations;
		// When addOns is null or has no entry for this IfcId, null is passed to
		// DeepHashExpressSet, the same value DeepEquals uses in that case.
		item_hasAssociations = addOns != null && addOns.TryGetValue(IfcId, out addIn_hasAssociations) ? addIn_hasAssociations : null; crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, item_hasAssociations, addOns, true));
		return crc.Inverse;
	}

	public override bool DeepEquals( System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn )
	{
		// Rejects null and other classes first, then compares each content attribute across the
		// two databases, each side resolved with its own add-on map.
		if ( item is null ) return false;
		if ( !(item is IfcElectricDistributionBoardType other ) ) return false;
		if ( !ImportDeepComparison.DeepEquals( Database, Name, thisAddOns , other.Database, other.Name, itemAddOns) ) return false;
		if ( !ImportDeepComparison.DeepEquals( Database, Description, thisAddOns , other.Database, other.Description, itemAddOns) ) return false;
		if ( !ImportDeepComparison.DeepEquals( Database, ApplicableOccurrence, thisAddOns , other.Database, other.ApplicableOccurrence, itemAddOns) ) return false;
		if ( !ImportDeepComparison.DeepEqualsExpressSet( Database, HasPropertySets, thisAddOns , other.Database, other.HasPropertySets, itemAddOns) ) return false;
		if ( !ImportDeepComparison.DeepEquals( Database, RepresentationMaps, thisAddOns , other.Database, other.RepresentationMaps, itemAddOns) ) return false;
		if ( !ImportDeepComparison.DeepEquals( Database, Tag, thisAddOns , other.Database, other.Tag, itemAddOns) ) return false;
		if ( !ImportDeepComparison.DeepEquals( Database, ElementType, thisAddOns , other.Database, other.ElementType, itemAddOns) ) return false;
		// The enum needs no database lookup and is compared directly.
		if ( PredefinedType != other.PredefinedType ) return false;
		System.Collections.Generic.List<IfcId> item_hasAssociations, addIn_hasAssociations;
		item_hasAssociations = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out addIn_hasAssociations) ? addIn_hasAssociations : null; System.Collections.Generic.List<IfcId> other_hasAssociations, other_addIn_hasAssociations;
		// Each side's add-on list is looked up under its own IfcId in its own map, so records with
		// different ids in different databases can still match.
		other_hasAssociations = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out other_addIn_hasAssociations) ? other_addIn_hasAssociations : null; if (!SharedDeepComparison.DeepEqualsExpressSet (Database, item_hasAssociations, thisAddOns , other.Database, other_hasAssociations, itemAddOns, true) ) return false;
		return true;
	}
}}
