/*
 * Represents one slab record held in an IfcDatabase and moves it between text, memory and other
 * databases. Parsing reads positional field strings into typed entries, ToString writes them back
 * in the same order, and Spawn, AddCopyTo and SpawnDeepCopyTo create instances in a database with
 * new or translated ids. The public constructor computes a content hash over every field except
 * GlobalId and OwnerHistory and registers the object, while the private one only builds it. Deep
 * copying shares a map of source id to target id and add-on lists keyed by id, and reuses an
 * existing target object when its content hash and DeepEquals match.
 */
namespace NotIfc.Ifc4
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using Obtevia;

	/// <summary>
	/// Adds no fields of its own; every attribute is stored by the IfcSlab base, and this type
	/// overrides parsing, printing, copying, hashing and comparison for its own class id.
	/// </summary>
	public sealed class IfcSlabStandardCase : IfcSlab
	{
		public override IfcClassId ClassId() => IfcClassId.IfcSlabStandardCase;

		// fields in order of parameters
		/// <param name="globalId_1">
		/// IfcRoot.GlobalId : IfcGloballyUniqueId
		/// </param>
		/// <param name="ownerHistory_2">
		/// IfcRoot.OwnerHistory : OPTIONAL IfcOwnerHistory
		/// </param>
		/// <param name="name_3">
		/// IfcRoot.Name : OPTIONAL IfcLabel
		/// </param>
		/// <param name="description_4">
		/// IfcRoot.Description : OPTIONAL IfcText
		/// </param>
		/// <param name="objectType_5">
		/// IfcObject.ObjectType : OPTIONAL IfcLabel
		/// </param>
		/// <param name="objectPlacement_6">
		/// IfcProduct.ObjectPlacement : OPTIONAL IfcObjectPlacement
		/// </param>
		/// <param name="representation_7">
		/// IfcProduct.Representation : OPTIONAL IfcProductRepresentation
		/// </param>
		/// <param name="tag_8">
		/// IfcElement.Tag : OPTIONAL IfcIdentifier
		/// </param>
		/// <param name="predefinedType_9">
		/// IfcSlab.PredefinedType : OPTIONAL IfcSlabTypeEnum
		/// </param>
		public IfcSlabStandardCase( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSlabTypeEnum> predefinedType_9) : 
				this( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash( name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Builds the object from an already computed content hash and does not register it, so
		/// callers can make unregistered probe instances or add the object to a database
		/// themselves.
		/// </summary>
		IfcSlabStandardCase( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSlabTypeEnum> predefinedType_9, uint contentHash) : 	
				base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, contentHash)
		{
		}

		/// <summary>
		/// Takes the id one above the database's current maximum, so if MaxIfcId returns 41 the new
		/// slab gets 42; a GlobalId already present in the database throws instead of creating a
		/// second entity with that guid.
		/// </summary>
		public static IfcSlabStandardCase Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSlabTypeEnum> predefinedType_9)
		{
			if( db.GetIfcIdForGuid( globalId_1) != null)
				throw new Exception( "IfcSlabStandardCase.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcSlabStandardCase( db, new IfcId( db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// Index 0 of data is not read because the guid arrives already parsed as globalId_1;
		/// fields 1 to 8 fill the remaining attributes in constructor order.
		/// </summary>
		public static (bool success, IfcBase slab) TrySlabStandardCaseFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string str;			

			// A missing trailing field falls back to "$", the STEP marker for an unset value, so a
			// list of 3 strings leaves fields 3 to 8 parsed as "$".
			str = ( 1 < data.Count) ? data[ 1] : "$";
			if( ! ImportIO.TryFromIfcString( str, out Entry< IfcId> ownerHistory_2))
			{
				// A parse failure only clears success and logs; the loop over fields goes on so
				// every bad field is reported in one pass.
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcSlabStandardCase " + ImportIO.ToIfcString( id) + " : Cannot parse Entry<IfcId> from " + str);
				// The failed field becomes a Null entry so the object can still be built.
				ownerHistory_2 = new Entry< IfcId>( DataEntry.Null, NotIfc.IfcId.Null);
			}

			str = ( 2 < data.Count) ? data[ 2] : "$";
			if( ! ImportIO.TryFromIfcString( str, out Entry< IfcId> name_3))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcSlabStandardCase " + ImportIO.ToIfcString( id) + " : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry< IfcId>( DataEntry.Null, NotIfc.IfcId.Null);
			}

			str = ( 3 < data.Count) ? data[ 3] : "$";
			if( ! ImportIO.TryFromIfcString( str, out Entry< IfcId> description_4))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcSlabStandardCase " + ImportIO.ToIfcString( id) + " : Cannot parse Entry<IfcId> from " + str);
				description_4 = new Entry< IfcId>( DataEntry.Null, NotIfc.IfcId.Null);
			}

			str = ( 4 < data.Count) ? data[ 4] : "$";
			if( ! ImportIO.TryFromIfcString( str, out Entry< IfcId> objectType_5))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcSlabStandardCase " + ImportIO.ToIfcString( id) + " : Cannot parse Entry<IfcId> from " + str);
				objectType_5 = new Entry< IfcId>( DataEntry.Null, NotIfc.IfcId.Null);
			}

			str = ( 5 < data.Count) ? data[ 5] : "$";
			if( ! ImportIO.TryFromIfcString( str, out Entry< IfcId> objectPlacement_6))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcSlabStandardCase " + ImportIO.ToIfcString( id) + " : Cannot parse Entry<IfcId> from " + str);
				objectPlacement_6 = new Entry< IfcId>( DataEntry.Null, NotIfc.IfcId.Null);
			}

			str = ( 6 < data.Count) ? data[ 6] : "$";
			if( ! ImportIO.TryFromIfcString( str, out Entry< IfcId> representation_7))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcSlabStandardCase " + ImportIO.ToIfcString( id) + " : Cannot parse Entry<IfcId> from " + str);
				representation_7 = new Entry< IfcId>( DataEntry.Null, NotIfc.IfcId.Null);
			}

			str = ( 7 < data.Count) ? data[ 7] : "$";
			if( ! ImportIO.TryFromIfcString( str, out Entry< IfcId> tag_8))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcSlabStandardCase " + ImportIO.ToIfcString( id) + " : Cannot parse Entry<IfcId> from " + str);
				tag_8 = new Entry< IfcId>( DataEntry.Null, NotIfc.IfcId.Null);
			}

			str = ( 8 < data.Count) ? data[ 8] : "$";
			if( ! ImportIO.TryFromIfcString( str, out Entry< IfcSlabTypeEnum> predefinedType_9))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcSlabStandardCase " + ImportIO.ToIfcString( id) + " : Cannot parse Entry<Ifc4.IfcSlabTypeEnum> from " + str);
				// The enum field uses the enum's own NULL member as its placeholder value instead
				// of IfcId.Null.
				predefinedType_9 = new Entry< IfcSlabTypeEnum>( DataEntry.Null, IfcSlabTypeEnum.NULL);
			}

			// The object is built even when success is false, and the public constructor adds it
			// to the database either way.
			return ( success, new IfcSlabStandardCase( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		public override string ToString()
		{
			var builder = new StringBuilder();
			// Fields are written in the same order the parser and constructors read them, so the
			// output can be parsed back into the same field positions.
			builder.Append( ImportIO.ToIfcString( this.IfcId) + "= IFCSLABSTANDARDCASE(");
			builder.Append( GlobalId.ToIfcString() + ",");
			builder.Append( ImportIO.ToIfcString( this.OwnerHistory) + ",");
			// Name, Description, ObjectType and Tag go through SelectToIfcString with the
			// database, while OwnerHistory, ObjectPlacement and Representation use the plain
			// ToIfcString.
			builder.Append( ImportIO.SelectToIfcString( this.Name, this.Database) + ",");
			builder.Append( ImportIO.SelectToIfcString( this.Description, this.Database) + ",");
			builder.Append( ImportIO.SelectToIfcString( this.ObjectType, this.Database) + ",");
			builder.Append( ImportIO.ToIfcString( this.ObjectPlacement) + ",");
			builder.Append( ImportIO.ToIfcString( this.Representation) + ",");
			builder.Append( ImportIO.SelectToIfcString( this.Tag, this.Database) + ",");
			builder.Append( ImportIO.ToIfcString( this.PredefinedType));
			builder.Append( ");");
			return builder.ToString();
		}

		/// <summary>
		/// Returns a new instance with the same IfcId and guid and only placement and
		/// representation replaced; it goes through the public constructor, so the new instance is
		/// also added to the database.
		/// </summary>
		public override IfcProduct UpdateWithGeometry( IfcId representationId, IfcId objectPlacementId)
		{
			// A null id becomes a Null entry and any other id a Value entry, so passing IfcId.Null
			// clears the representation.
			Entry< IfcId> entryRepresentationId = 
				( representationId.IsNull)
				? new Entry< IfcId>( DataEntry.Null, representationId)
				: new Entry< IfcId>( DataEntry.Value, representationId);

			Entry< IfcId> entryObjectPlacementId = 
				( objectPlacementId.IsNull)
				? new Entry< IfcId>( DataEntry.Null, objectPlacementId)
				: new Entry< IfcId>( DataEntry.Value, objectPlacementId);

			// The constructor takes placement before representation, which is why the two entries
			// appear here in the opposite order to the method parameters.
			return new IfcSlabStandardCase( this.Database, this.IfcId,
				this.GlobalId, this.OwnerHistory, this.Name, this.Description, this.ObjectType, 
				entryObjectPlacementId, entryRepresentationId, this.Tag, this.PredefinedType);
		}

        public override IEnumerable< IfcId> ReferencedIfcIds()
        {
            // Adds no references beyond those the base class already reports.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Translates each referenced id through map with IfcIdCopy and builds the copy in other;
        /// the public constructor registers it there, so the local variable needs no further use.
        /// </summary>
        public override void AddCopyTo( Dictionary< IfcId, IfcId> map, IfcDatabase other)
        {
			var id_1 = this.IfcId.IfcIdCopy( map);
			var ownerHistory_2 = this.OwnerHistory.IfcIdCopy( map);
			var name_3 = this.Name.IfcIdCopy( map);
			var description_4 = this.Description.IfcIdCopy( map);
			var objectType_5 = this.ObjectType.IfcIdCopy( map);
			var objectPlacement_6 = this.ObjectPlacement.IfcIdCopy( map);
			var representation_7 = this.Representation.IfcIdCopy( map);
			var tag_8 = this.Tag.IfcIdCopy( map);
			var copy = new IfcSlabStandardCase( other, id_1,
				this.GlobalId, ownerHistory_2, name_3, description_4, objectType_5, 
				objectPlacement_6, representation_7, tag_8, this.PredefinedType);
		}

        public override void SpawnDeepCopyTo( Dictionary< IfcId, IfcId> map, Dictionary< IfcId, List< IfcId>> thisAddOns, 
			IfcDatabase target, Dictionary< IfcId, List< IfcId>> targetAddOns)
        {
			// A source object already in map has been copied or matched before, so it is not
			// copied again and map.Add below cannot meet a duplicate key.
			if( map.ContainsKey( this.IfcId))
				return; // already copied

			// Referenced objects are copied first so that their target ids are known before the
			// content hash and the lookup below use them.
			var ownerHistory_2 = this.OwnerHistory.IfcIdSpawn( this.Database, thisAddOns, target, targetAddOns, map);
			var name_3 = this.Name.IfcIdSpawn( this.Database, thisAddOns, target, targetAddOns, map);
			var description_4 = this.Description.IfcIdSpawn( this.Database, thisAddOns, target, targetAddOns, map);
			var objectType_5 = this.ObjectType.IfcIdSpawn( this.Database, thisAddOns, target, targetAddOns, map);
			var objectPlacement_6 = this.ObjectPlacement.IfcIdSpawn( this.Database, thisAddOns, target, targetAddOns, map);
			var representation_7 = this.Representation.IfcIdSpawn( this.Database, thisAddOns, target, targetAddOns, map);
			var tag_8 = this.Tag.IfcIdSpawn( this.Database, thisAddOns, target, targetAddOns, map);

			// The guid is kept when the target does not yet use it, otherwise a fresh guid is
			// taken so two target objects never share one.
			var globalId_1 = (target.GetIfcIdForGuid( this.GlobalId) == null) ? this.GlobalId : target.SpawnGuid();
			var contentHash = ComputeContentHash( name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, this.PredefinedType);
			// The probe instance has no database and a Null id and goes through the private
			// constructor, so it is only used as a lookup key and is never registered.
			var founds = target.ExistingIfcId(
				new IfcSlabStandardCase(
					null, NotIfc.IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6,
					representation_7, tag_8, this.PredefinedType, contentHash));
			if( founds != null)
			{
				// Candidates are tried in ascending id order and the first deep match wins, so the
				// same inputs always map to the same existing object.
				foreach( IfcId id in founds.OrderBy( x => x.Id))
				{
					var item = (IfcSlabStandardCase) target.GetObject( id);
					if( this.DeepEquals( thisAddOns, item, targetAddOns, false))
					{
						map.Add( this.IfcId, id);
						return;
					}
				}
			}

			// With no match, the slab gets the next free id in target and the hash already
			// computed, and is then added explicitly because the private constructor does not
			// register it.
			var spawned_thisIfcId = new IfcSlabStandardCase( target, new IfcId( target.MaxIfcId() + 1),
				globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, this.PredefinedType, contentHash);
			spawned_thisIfcId.AddToDatabase();
			map.Add( this.IfcId, spawned_thisIfcId.IfcId);

			// After the slab is mapped, each add-on recorded for it in the source is copied, with
			// the new slab's id passed as the hook; ids that no longer resolve to an object are
			// skipped.
			if( thisAddOns.TryGetValue( this.IfcId, out var addons) &&
				addons != null)
				foreach( var ifcBase in addons.Select( id => this.Database.GetObject( id)).Where( x => x != null))
					ifcBase.SpawnAddOnTo( map, thisAddOns, target, targetAddOns, spawned_thisIfcId.IfcId);
        }

		/// <summary>
		/// Does nothing, matching AddOnTo below, which reports no objects for a slab to be an
		/// add-on of.
		/// </summary>
		public override void SpawnAddOnTo( Dictionary< IfcId, IfcId> map, Dictionary< IfcId, List< IfcId>> thisAddOns, IfcDatabase target, Dictionary< IfcId, List< IfcId>> targetAddOns, IfcId hookId)
        {}


        /// <summary>
        /// Full equality: GlobalId and OwnerHistory plus every field checked by SameContent.
        /// </summary>
        public override bool SameData( IIfcBase item)
        {	
			return 
				( item != null) &&
				(item is IfcSlabStandardCase content) &&
				( this.GlobalId == content.GlobalId) && ( this.OwnerHistory == content.OwnerHistory) && ( this.SameContent( content));
        }

        /// <summary>
        /// Compares exactly the fields that ComputeContentHash covers, so objects that differ only
        /// in guid or owner history count as the same content.
        /// </summary>
        public override bool SameContent( IIfcBase item)
        {	
			return 
				( item != null) &&
				(item is IfcSlabStandardCase content) &&
				( this.Name == content.Name) && ( this.Description == content.Description) && ( this.ObjectType == content.ObjectType) && ( this.ObjectPlacement == content.ObjectPlacement) && ( this.Representation == content.Representation) && ( this.Tag == content.Tag) && ( this.PredefinedType == content.PredefinedType);
        }

		static uint ComputeContentHash( Entry< IfcId> name_3, Entry< IfcId> description_4, Entry< IfcId> objectType_5, Entry< IfcId> objectPlacement_6, Entry< IfcId> representation_7, Entry< IfcId> tag_8, Entry< IfcSlabTypeEnum> predefinedType_9)
		{
			var crc32 = new Crc32();
			crc32.Add( name_3);
			crc32.Add( description_4);
			crc32.Add( objectType_5);
			crc32.Add( objectPlacement_6);
			crc32.Add( representation_7);
			crc32.Add( tag_8);
			// The enum is hashed as its entry tag, plus the value byte only when a value is
			// present, so all Null entries hash alike whatever value they hold.
			crc32.Add( (byte) predefinedType_9.Data);
			if( predefinedType_9.Data == DataEntry.Value)
				crc32.Add( (byte) predefinedType_9.Value);
			return crc32.Inverse;
		}

        public override IEnumerable< IfcId> AddOnTo()
        {
            return Enumerable.Empty< IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, referenced objects are hashed by what they contain in the
        /// database rather than by id, and the slab's add-on set is folded in, so equal structures
        /// in different databases can hash alike.
        /// </summary>
        public override uint DeepHash( Dictionary< IfcId, List< IfcId>> addOns, bool callAsAddOn)
        {
			var crc32 = new Crc32();
			crc32.AddDeepHash( this.Database, this.Name, addOns);
			crc32.AddDeepHash( this.Database, this.Description, addOns);
			crc32.AddDeepHash( this.Database, this.ObjectType, addOns);
			crc32.AddDeepHash( this.Database, this.ObjectPlacement, addOns);
			crc32.AddDeepHash( this.Database, this.Representation, addOns);
			crc32.AddDeepHash( this.Database, this.Tag, addOns);
			crc32.Add( (byte) this.PredefinedType.Data);
			if( this.PredefinedType.Data == DataEntry.Value)
				crc32.Add( (byte) this.PredefinedType.Value);
			// With no add-on dictionary or no entry for this id, a null set is hashed instead.
			var iEnumerableIfcRelAssociates = addOns != null && addOns.TryGetValue( this.IfcId, out var outAddOns) ? outAddOns : null;
			crc32.Add( this.Database.DeepHashExpressSet( iEnumerableIfcRelAssociates, addOns, true));

			return crc32.Inverse;
        }


		/// <summary>
		/// Checks the same fields in the same order as DeepHash and returns false at the first
		/// mismatch; GlobalId and OwnerHistory are not compared, which lets SpawnDeepCopyTo match a
		/// target object that has a different guid.
		/// </summary>
		public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
			if( item == null)
				return false;
			var other = item as IfcSlabStandardCase;
			if( other == null)
				return false;
			
			
			// Each reference is compared through the two databases, so references to equal content
			// under different ids still match.
			if( ! this.Database.DeepEquals( this.Name, thisAddOns, other.Database, other.Name, itemAddOns))
				return false;
			
			if( ! this.Database.DeepEquals( this.Description, thisAddOns, other.Database, other.Description, itemAddOns))
				return false;
			
			if( ! this.Database.DeepEquals( this.ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
				return false;
			
			if( ! this.Database.DeepEquals( this.ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns))
				return false;
			
			if( ! this.Database.DeepEquals( this.Representation, thisAddOns, other.Database, other.Representation, itemAddOns))
				return false;
			
			if( ! this.Database.DeepEquals( this.Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
				return false;
			
			// The enum entry is compared directly because it refers to no other object.
			if( this.PredefinedType != other.PredefinedType)
				return false;


			// Each side's add-on list is looked up in its own dictionary and is null when absent,
			// and the two sets are then compared across both databases.
			IList< IfcId> iEnumerableIfcRelAssociates1 = thisAddOns != null && thisAddOns.TryGetValue( this.IfcId, out var outAddOns1) ? outAddOns1 : null;
			IList< IfcId> iEnumerableIfcRelAssociates2 = itemAddOns != null && itemAddOns.TryGetValue( other.IfcId, out var outAddOns2) ? outAddOns2 : null;
			if( ! this.Database.DeepEqualsExpressSet( iEnumerableIfcRelAssociates1, thisAddOns, other.Database, iEnumerableIfcRelAssociates2, itemAddOns, true))
				return false;

			return true;
		}

	}
}
