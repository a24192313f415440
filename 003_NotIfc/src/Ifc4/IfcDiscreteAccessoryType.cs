/*
 * Represents one IFC4 discrete accessory type entity held in an IfcDatabase. It can be parsed from
 * a list of attribute strings, created with a fresh id by Spawn, copied by AddCopyTo, or
 * deep-copied by SpawnDeepCopyTo, and ToString writes it back out. Every path ends in the private
 * constructor, which takes a CRC32 content hash of the eight attributes after GlobalId and
 * OwnerHistory. The public constructor computes that hash and then registers the object with
 * AddToDatabase. SameContent, ComputeContentHash, DeepHash and DeepEquals all cover those eight
 * attributes and leave out GlobalId and OwnerHistory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4 {
	/// <summary>
	/// PredefinedType is the only attribute declared here; the other ten, after the id, are passed
	/// through in the same order to the base IfcElementComponentType.
	/// </summary>
	public sealed class IfcDiscreteAccessoryType : IfcElementComponentType {
		/// <summary>
		/// The Entry pairs a DataEntry state with a value; the hashes add the value byte only when
		/// the state is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcDiscreteAccessoryTypeEnum> PredefinedType;
		public override IfcClassId ClassId() {
			return IfcClassId.IfcDiscreteAccessoryType;
		}

		/// <summary>
		/// The content hash is computed from attributes 3 to 10 before chaining, so it never
		/// depends on GlobalId or OwnerHistory; AddToDatabase runs after the base and field are
		/// set, so an object made through this constructor is registered only once fully built.
		/// </summary>
		public IfcDiscreteAccessoryType( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDiscreteAccessoryTypeEnum> predefinedType_10 )
			: this( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash( name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 ) ) 
		{
			AddToDatabase();
		}
		
		/// <summary>
		/// Does not register the object, so SpawnDeepCopyTo can build an unregistered probe with a
		/// null database and can register its real copy explicitly. The precomputed hash avoids
		/// hashing twice.
		/// </summary>
		private IfcDiscreteAccessoryType( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDiscreteAccessoryTypeEnum> predefinedType_10, uint contentHash )
			: base( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash )
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Rejects a GlobalId already present in db; otherwise the new id is one above the current
		/// maximum, e.g. MaxIfcId 41 gives id 42.
		/// </summary>
		public static IfcDiscreteAccessoryType Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDiscreteAccessoryTypeEnum> predefinedType_10 ) {
			IfcId? existingId = db.GetIfcIdForGuid( globalId_1 );
			if( existingId.HasValue ) throw new Exception( "IfcDiscreteAccessoryType.Spawn : database already contains guid " + globalId_1.IfcGuid );
			return new IfcDiscreteAccessoryType( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 );
		}

		/// <summary>
		/// data is indexed by attribute position, with index 0 being GlobalId, which arrives
		/// already parsed as globalId_1, so data[i] feeds attribute i+1. Each failed parse logs an
		/// error, clears success and substitutes a null entry, then parsing continues, so one call
		/// reports every bad attribute.
		/// </summary>
		public static ( bool, IfcBase ) TryDiscreteAccessoryTypeFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data ) {
			bool success = true;
			// A missing trailing value reads as "$", the STEP unset marker, so a list of 5 items
			// leaves attributes 6 to 10 unset instead of failing.
			string text = ( 1 < data.Count ? data[1] : "$" );
			Entry<IfcId> ownerHistory_2;
			if( !ImportIO.TryFromIfcString( text, out ownerHistory_2 ) ) {
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcDiscreteAccessoryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text );
				ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}
			text = ( 2 < data.Count ? data[2] : "$" );
			Entry<IfcId> name_3;
			if( !ImportIO.TryFromIfcString( text, out name_3 ) ) {
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcDiscreteAccessoryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text );
				name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}
			text = ( 3 < data.Count ? data[3] : "$" );
			Entry<IfcId> description_4;
			if( !ImportIO.TryFromIfcString( text, out description_4 ) ) {
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcDiscreteAccessoryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text );
				description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}
			text = ( 4 < data.Count ? data[4] : "$" );
			Entry<IfcId> applicableOccurrence_5;
			if( !ImportIO.TryFromIfcString( text, out applicableOccurrence_5 ) ) {
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcDiscreteAccessoryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text );
				applicableOccurrence_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}
			text = ( 5 < data.Count ? data[5] : "$" );
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6;
			// A collection attribute falls back to a null entry holding
			// ImportIO.EmptyIfcIdCollection instead of IfcId.Null.
			if( !ImportIO.TryFromIfcString( text, out hasPropertySets_6 ) ) { 
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcDiscreteAccessoryType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text );
				hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
			}
			text = ( 6 < data.Count ? data[6] : "$" );
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7;
			if( !ImportIO.TryFromIfcString( text, out representationMaps_7 ) ) { 
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcDiscreteAccessoryType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text );
				representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
			}
			text = ( 7 < data.Count ? data[7] : "$" );
			Entry<IfcId> tag_8;
			if( !ImportIO.TryFromIfcString( text, out tag_8 ) ) {
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcDiscreteAccessoryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text );
				tag_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}
			text = ( 8 < data.Count ? data[8] : "$" );
			Entry<IfcId> elementType_9;
			if( !ImportIO.TryFromIfcString( text, out elementType_9 ) ) {
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcDiscreteAccessoryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text );
				elementType_9 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}
			text = ( 9 < data.Count ? data[9] : "$" );
			Entry<IfcDiscreteAccessoryTypeEnum> predefinedType_10;
			// An unparsable enum falls back to a null entry holding
			// IfcDiscreteAccessoryTypeEnum.NULL.
			if( !ImportIO.TryFromIfcString( text, out predefinedType_10 ) ) {
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcDiscreteAccessoryType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcDiscreteAccessoryTypeEnum> from " + text );
				predefinedType_10 = new Entry<IfcDiscreteAccessoryTypeEnum>( DataEntry.Null, IfcDiscreteAccessoryTypeEnum.NULL );
			}
			// The object is built, and registered by the public constructor, even when success is
			// false; callers must check the flag.
			return (success, new IfcDiscreteAccessoryType( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 ) );
		}

		/// <summary>
		/// Writes the attributes in declaration order. Name, Description, ApplicableOccurrence, Tag
		/// and ElementType go through SelectToIfcString with Database, and the rest through
		/// ToIfcString.
		/// </summary>
		public override string ToString() {
			return 			this.IfcId.ToIfcString() + "= IFCDISCRETEACCESSORYTYPE(" +
				GlobalId.ToIfcString() + "," +
				OwnerHistory.ToIfcString() + "," +
				Name.SelectToIfcString( Database ) + "," +
				Description.SelectToIfcString( Database ) + "," +
				ApplicableOccurrence.SelectToIfcString( Database ) + "," +
				HasPropertySets.ToIfcString() + "," +
				RepresentationMaps.ToIfcString() + "," +
				Tag.SelectToIfcString( Database ) + "," +
				ElementType.SelectToIfcString( Database ) + "," +
				PredefinedType.ToIfcString() + ");"
			;
		}

		/// <summary>
		/// PredefinedType is an enum, not a reference, so nothing is added beyond the base set.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Remaps its own id and every reference through map, then builds the object in other with
		/// the public constructor, which recomputes the hash from the remapped entries and
		/// registers it. GlobalId and PredefinedType are copied unchanged.
		/// </summary>
		public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other ) {
			IfcId idCopy = this.IfcId.IfcIdCopy( map );
			Entry<IfcId> idCopy0 = OwnerHistory.IfcIdCopy( map );
			Entry<IfcId> idCopy1 = Name.IfcIdCopy( map );
			Entry<IfcId> idCopy2 = Description.IfcIdCopy( map );
			Entry<IfcId> idCopy3 = ApplicableOccurrence.IfcIdCopy( map );
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> idCopy5 = HasPropertySets.IfcIdCopy( map );
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> idCopy6 = RepresentationMaps.IfcIdCopy( map );
			Entry<IfcId> idCopy7 = Tag.IfcIdCopy( map );
			Entry<IfcId> idCopy8 = ElementType.IfcIdCopy( map );
			new IfcDiscreteAccessoryType( other, idCopy, GlobalId, idCopy0, idCopy1, idCopy2, idCopy3, idCopy5, idCopy6, idCopy7, idCopy8, PredefinedType );
		}

		public override void SpawnDeepCopyTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns ) {

			// An id already in map has been copied or matched before, so returning keeps one
			// target per source id and avoids repeated work.
			if( map.ContainsKey( this.IfcId ) ) return;

			// Referenced entities are spawned first, so the entries built here already hold target
			// ids; each call adds its own mappings.
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
			Entry<IfcId> name_3 = Name.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
			Entry<IfcId> description_4 = Description.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
			Entry<IfcId> tag_8 = Tag.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
			Entry<IfcId> elementType_9 = ElementType.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
			// If the target already uses this GlobalId, target.SpawnGuid supplies a fresh one so
			// the guid is not duplicated in the target.
			QGuid globalId_1 = ( target.GetIfcIdForGuid( GlobalId ).HasValue ? target.SpawnGuid() : GlobalId );
			// Hashed from the remapped references, matching what a constructor in the target would
			// compute.
			uint contentHash = ComputeContentHash( name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType );

			// check for an existance of an identical entry to reduce data duplication
			IEnumerable<IfcId> ifcIdExist = target.ExistingIfcId( new IfcDiscreteAccessoryType( null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash ) );
			// The probe was built through the private constructor with a null database and
			// IfcId.Null, so it is not registered. ExistingIfcId may return null. Candidates are
			// tried in ascending id order, so the lowest id that DeepEquals accepts wins.
			if( ifcIdExist != null ) {
				foreach( IfcId t in ifcIdExist.OrderBy( x => x.Id ) ) {
					IfcDiscreteAccessoryType find = (IfcDiscreteAccessoryType) target.GetObject( t );
					if( DeepEquals( thisAddOns, find, targetAddOns, false ) ) {
						// Reuses the existing target entity; no new object is created and no
						// add-ons are spawned.
						map.Add( this.IfcId, t );
						return;
					}
				}
			}

			// The new id is one above the target's maximum, and registration is explicit because
			// the private constructor does not register.
			IfcDiscreteAccessoryType copy = new IfcDiscreteAccessoryType( target, new IfcId( target.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash );
			copy.AddToDatabase();
			// The mapping is recorded before add-ons are spawned, so an add-on that looks up this
			// id in map finds the copy.
			map.Add( this.IfcId, copy.IfcId );

			// Add-on ids are resolved in the source Database and ids with no object are skipped;
			// each add-on is spawned onto the target with copy.IfcId as its hook.
			if( thisAddOns.TryGetValue( this.IfcId, out var items ) && items != null ) {
				foreach( IfcBase addon in items.Select( id => Database.GetObject( id ) ).Where( x => x != null ) ) {
					addon.SpawnAddOnTo( map, thisAddOns, target, targetAddOns, copy.IfcId );
				}
			}
		}

		/// <summary>
		/// Empty; this matches AddOnTo reporting no entities for this type to attach to.
		/// </summary>
		public override void SpawnAddOnTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId ) {

		}

		/// <summary>
		/// Adds identity (GlobalId and OwnerHistory) to SameContent; an object of any other type is
		/// never equal.
		/// </summary>
		public override bool SameData( IIfcBase item ) {
			if( item is IfcDiscreteAccessoryType that )
				return GlobalId == that.GlobalId && OwnerHistory == that.OwnerHistory && SameContent( that );
			return false;
		}
		
		/// <summary>
		/// HasPropertySets is compared with the EXPRESS set variant and RepresentationMaps with the
		/// plain one. ComputeContentHash, DeepHash and DeepEquals make the same split, so content
		/// judged equal here also gets equal hashes.
		/// </summary>
		public override bool SameContent( IIfcBase item ) {
			if( item is IfcDiscreteAccessoryType that )
				return Name == that.Name && Description == that.Description && ApplicableOccurrence == that.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet( that.HasPropertySets ) && RepresentationMaps.ContentEquals( that.RepresentationMaps ) && Tag == that.Tag && ElementType == that.ElementType && PredefinedType == that.PredefinedType;
			return false;
		}

		/// <summary>
		/// Hashing order is fixed, and changing it changes every stored hash. The enum adds its
		/// state byte and, only when set, its value byte, so an unset PredefinedType adds one byte
		/// and a set one adds two.
		/// </summary>
		private static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDiscreteAccessoryTypeEnum> predefinedType_10 ) {
			Crc32 crc32 = new Crc32();
			ImportIO.Add( crc32, name_3 );
			ImportIO.Add( crc32, description_4 );
			ImportIO.Add( crc32, applicableOccurrence_5 );
			crc32.AddExpressSet( hasPropertySets_6 );
			crc32.Add( representationMaps_7 );
			ImportIO.Add( crc32, tag_8 );
			ImportIO.Add( crc32, elementType_9 );
			crc32.Add( (byte) predefinedType_10.Data );
			if( predefinedType_10.Data == DataEntry.Value )
				crc32.Add( (byte) predefinedType_10.Value );
			// Returns the finished checksum through crc32.Inverse.
			return crc32.Inverse;
		}
		
		/// <summary>
		/// An empty result means this type is attached to no other entity as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		
		/// <summary>
		/// Unlike ComputeContentHash, this follows each reference into Database and hashes what it
		/// points to, using addOns. It then adds the hash of this entity's own add-on list, treated
		/// as a set.
		/// </summary>
		public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn ) {
			Crc32 crc32 = new Crc32();
			ImportDeepComparison.AddDeepHash( crc32, (IfcDataStorage) Database, Name, addOns );
			ImportDeepComparison.AddDeepHash( crc32, (IfcDataStorage) Database, Description, addOns );
			ImportDeepComparison.AddDeepHash( crc32, (IfcDataStorage) Database, ApplicableOccurrence, addOns );
			ImportDeepComparison.AddDeepHashExpressSet( crc32, Database, HasPropertySets, addOns );
			ImportDeepComparison.AddDeepHash( crc32, (IfcDataStorage) Database, RepresentationMaps, addOns );
			ImportDeepComparison.AddDeepHash( crc32, (IfcDataStorage) Database, Tag, addOns );
			ImportDeepComparison.AddDeepHash( crc32, (IfcDataStorage) Database, ElementType, addOns );
			crc32.Add( (byte) PredefinedType.Data );
			if( PredefinedType.Data == DataEntry.Value )
				crc32.Add( (byte) PredefinedType.Value );
			// The list is null when addOns is null or has no entry for this id; it is passed on as
			// is.
			IList<IfcId> item2 = ( addOns != null && addOns.TryGetValue( this.IfcId, out var list ) ? list : null );
			crc32.Add( Database.DeepHashExpressSet( item2, addOns, true ) );
			return crc32.Inverse;
		}
		
		/// <summary>
		/// Compares attributes in the same order as DeepHash and returns false at the first
		/// mismatch. Each side resolves references in its own database with its own add-on map, so
		/// the two objects can come from different databases.
		/// </summary>
		public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn ) {
			if( item == null )
				return false;
			if( !( item is IfcDiscreteAccessoryType that ) )
				return false;
			if( !ImportDeepComparison.DeepEquals( (IfcDataStorage) Database, Name, thisAddOns, (IfcDataStorage) that.Database, that.Name, itemAddOns ) )
				return false;
			if( !ImportDeepComparison.DeepEquals( (IfcDataStorage) Database, Description, thisAddOns, (IfcDataStorage) that.Database, that.Description, itemAddOns ) )
				return false;
			if( !ImportDeepComparison.DeepEquals( (IfcDataStorage) Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage) that.Database, that.ApplicableOccurrence, itemAddOns ) )
				return false;
			if( !Database.DeepEqualsExpressSet( HasPropertySets, thisAddOns, that.Database, that.HasPropertySets, itemAddOns ) )
				return false;
			if( !ImportDeepComparison.DeepEquals( (IfcDataStorage) Database, RepresentationMaps, thisAddOns, (IfcDataStorage) that.Database, that.RepresentationMaps, itemAddOns ) )
				return false;
			if( !ImportDeepComparison.DeepEquals( (IfcDataStorage) Database, Tag, thisAddOns, (IfcDataStorage) that.Database, that.Tag, itemAddOns ) )
				return false;
			if( !ImportDeepComparison.DeepEquals( (IfcDataStorage) Database, ElementType, thisAddOns, (IfcDataStorage) that.Database, that.ElementType, itemAddOns ) )
				return false;
			// The enum holds no reference, so plain equality covers both state and value.
			if( PredefinedType != that.PredefinedType )
				return false;
			IList<IfcId> item2 = ( thisAddOns != null && thisAddOns.TryGetValue( this.IfcId, out var list ) ? list : null );
			IList<IfcId> item3 = ( itemAddOns != null && itemAddOns.TryGetValue( that.IfcId, out var list2 ) ? list2 : null );
			// Finally compares the two add-on lists as sets, each looked up by its own object's
			// id, and may be null on either side.
			return Database.DeepEqualsExpressSet( item2, thisAddOns, that.Database, item3, itemAddOns, true );

		}
	}
}
