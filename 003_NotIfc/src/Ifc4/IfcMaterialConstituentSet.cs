/*
 * Represents a named material constituent set that keeps its constituents as a read-only
 * collection of IfcId references, plus name and description references resolved as text. It
 * follows the same life cycle as single entities: parsed from attribute strings, spawned with
 * reuse of a matching entity, or copied across databases with ids remapped through a shared map.
 * Its content hash, shallow equality, deep hash and deep equality treat the constituent collection
 * through the ExpressSet helpers rather than with plain equality. A probe instance with no
 * database is built from the private constructor for ExistingIfcId lookups and is never
 * registered.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Obtevia;

namespace NotIfc.Ifc4 {
	public sealed class IfcMaterialConstituentSet : IfcMaterialDefinition, IMaterialConstituentSet {
		/// <summary>
		/// Name of the material constituent set.
		/// </summary>
		public readonly Entry <IfcId>/*IfcLabel <A1> IOPT*/ Name;

		/// <summary>
		/// Description of the material constituent set.
		/// </summary>
		public readonly Entry <IfcId>/*IfcText <A2> IOPT*/ Description;

		/// <summary>
		/// List of all constituents being part of the set.
		/// </summary>
		public readonly Entry <ReadOnlyCollection<IfcId /*IfcMaterialConstituent <I1>*/> /*IfcMaterialConstituent <A3> SET [1:?] OF*/> MaterialConstituents;

		/// <summary>
		/// Returns the <see cref="IfcClassId"/> that corresponds to the entity type.
		/// </summary>
		public override IfcClassId ClassId() {
			return IfcClassId.IfcMaterialConstituentSet;
		}

		/// <summary>
		/// Name of the material constituent set.
		/// </summary>
		public string GetName {
			get {
				if (this.Name.Data != DataEntry.Value)
					return null;
				return this.Database.GetString( this.Name.Value );
			}
		}

		/// <summary>
		/// Description of the material constituent set.
		/// </summary>
		public string GetDescription {
			get {
				if (this.Description.Data != DataEntry.Value)
					return null;
				return this.Database.GetString( this.Description.Value );
			}
		}

		/// <summary>
		/// List of all constituents being part of the set.
		/// </summary>
		public IEnumerable<IMaterialConstituent> GetMaterialConstituents {
			// Returns null, not an empty sequence, when the attribute holds no value. Otherwise
			// each id is resolved lazily through GetObject, and OfType drops nulls and objects
			// that are not constituents.
			get {
				if (this.MaterialConstituents.Data != DataEntry.Value)
					return null;
				return this.MaterialConstituents.Value.Select( this.Database.GetObject ).OfType<IMaterialConstituent>();
			}
		}

		/// <summary>
		/// Public path for the parser and AddCopyTo: it keeps the given id, hashes the content,
		/// delegates to the private constructor and registers the result.
		/// </summary>
		public IfcMaterialConstituentSet( IfcDatabase database, IfcId id, Entry <IfcId> name_1, Entry <IfcId> description_2, Entry <ReadOnlyCollection<IfcId>> materialConstituents_3 )
			: this( database, id, name_1, description_2, materialConstituents_3, ComputeContentHash( name_1, description_2, materialConstituents_3 ) ) {
			this.AddToDatabase();
		}

		/// <summary>
		/// Stores the fields without registering, for probes with a null database and for Spawn,
		/// which picks the id itself.
		/// </summary>
		private IfcMaterialConstituentSet( IfcDatabase database, IfcId id, Entry <IfcId> name_1, Entry <IfcId> description_2, Entry <ReadOnlyCollection<IfcId>> materialConstituents_3, uint contentHash )
			: base( database, id, contentHash ) {
			this.Name = name_1;
			this.Description = description_2;
			this.MaterialConstituents = materialConstituents_3;
		}

		/// <summary>
		/// Reuses the lowest id that ExistingIfcId reports for the same content, with no deep
		/// comparison; otherwise it creates and registers an entity under MaxIfcId() + 1.
		/// </summary>
		public static IfcMaterialConstituentSet Spawn( IfcDatabase db, Entry <IfcId> name_1, Entry <IfcId> description_2, Entry <ReadOnlyCollection<IfcId>> materialConstituents_3 ) {
			uint contentHash = ComputeContentHash( name_1, description_2, materialConstituents_3 );
			IEnumerable<IfcId> existingIfcId = db.ExistingIfcId( new IfcMaterialConstituentSet( null, NotIfc.IfcId.Null, name_1, description_2, materialConstituents_3, contentHash ) );
			if (existingIfcId != null)
				return (IfcMaterialConstituentSet) db.GetObject( new IfcId( existingIfcId.Select( x => x.Id ).Min() ) );
			IfcMaterialConstituentSet result = new IfcMaterialConstituentSet( db, new IfcId( db.MaxIfcId() + 1 ), name_1, description_2, materialConstituents_3, contentHash );
			result.AddToDatabase();
			return result;
		}

		/// <summary>
		/// Positions 0 to 2 map to Name, Description and MaterialConstituents, and absent positions
		/// read as "$". When the collection fails to parse it falls back to DataEntry.Null with the
		/// shared empty id collection, so later code never sees a null collection from this path.
		/// On any failure success turns false, yet the entity is still built and registered.
		/// </summary>
		public static ( bool Success, IfcBase Entity ) TryMaterialConstituentSetFromIfcString( IfcDatabase database, IfcId id, Obtevia.QGuid qGuid, List<string> data ) { bool success = true;
			string item;
			item = ( 0 < data.Count ) ? data[0] : "$";
			Entry<IfcId> @value1;
			if (!ImportIO.TryFromIfcString( item, out @value1 )) {
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcMaterialConstituentSet " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + item );
				@value1 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}

			item = ( 1 < data.Count ) ? data[1] : "$";
			Entry<IfcId> @value2;
			if (!ImportIO.TryFromIfcString( item, out @value2 )) {
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcMaterialConstituentSet " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + item );
				@value2 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}

			item = ( 2 < data.Count ) ? data[2] : "$";
			Entry<ReadOnlyCollection<IfcId>> @value3;
			if (!ImportIO.TryFromIfcString( item, out @value3 )) {
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcMaterialConstituentSet " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item );
				@value3 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
			}

			return (success, new IfcMaterialConstituentSet( database, id, @value1, @value2, @value3 ));
			}

		public override string ToString() {
			// Name and description go through SelectToIfcString with the database to become text,
			// while the collection is written through ToIfcString.
			return ImportIO.ToIfcString( this.IfcId ) + "= IFCMATERIALCONSTITUENTSET(" + ImportIO.SelectToIfcString( this.Name, this.Database ) + "," + ImportIO.SelectToIfcString( this.Description, this.Database ) + "," + ImportIO.ToIfcString( this.MaterialConstituents ) + ");";

		}

		/// <summary>
		/// Yields name and description ids when set, then each non-null id of the collection in
		/// stored order. A collection entry whose value is null is skipped.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			if (this.Name.Data == DataEntry.Value && !this.Name.Value.IsNull)
				yield return this.Name.Value;
			if (this.Description.Data == DataEntry.Value && !this.Description.Value.IsNull)
				yield return this.Description.Value;
			if (this.MaterialConstituents.Data == DataEntry.Value && this.MaterialConstituents.Value != null) {
				foreach (IfcId id in this.MaterialConstituents.Value.Where( id => !id.IsNull ))
					yield return id;
			}
		}

		/// <summary>
		/// Rewrites this id, name, description and every collection id through map; the public
		/// constructor registers the copy in other with no duplicate lookup.
		/// </summary>
		public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other ) {
			IfcId ifcId = this.IfcId.IfcIdCopy( map );
			Entry <IfcId> name_ = this.Name.IfcIdCopy( map );
			Entry <IfcId> description_ = this.Description.IfcIdCopy( map );
			Entry <ReadOnlyCollection<IfcId>> materialConstituents_ = this.MaterialConstituents.IfcIdCopy( map );
			new IfcMaterialConstituentSet( other, ifcId, name_, description_, materialConstituents_ );
		}

		/// <summary>
		/// Skips entities already in map. Each constituent is spawned first so the collection holds
		/// target ids before hashing. Candidates are checked in ascending id order with DeepEquals,
		/// and the first match is reused without copying add-ons. Otherwise the new entity takes
		/// MaxIfcId() + 1 and is added to map before its add-ons are spawned against it.
		/// </summary>
		public override void SpawnDeepCopyTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns ) {

			if (!map.ContainsKey( this.IfcId )) {
				Entry <IfcId> name_ = this.Name.IfcIdSpawn( this.Database, thisAddOns, target, targetAddOns, map );
				Entry <IfcId> description_ = this.Description.IfcIdSpawn( this.Database, thisAddOns, target, targetAddOns, map );
				Entry <ReadOnlyCollection<IfcId>> materialConstituents_ = this.MaterialConstituents.IfcIdSpawn( this.Database, thisAddOns, target, targetAddOns, map );
				uint contentHash = ComputeContentHash( name_, description_, materialConstituents_ );
				IEnumerable<IfcId> existingIfcId = target.ExistingIfcId( new IfcMaterialConstituentSet( null, NotIfc.IfcId.Null, name_, description_, materialConstituents_, contentHash ) );
				if (existingIfcId != null) {
					foreach (IfcId ifcId in existingIfcId.OrderBy( x => x.Id )) {
						IfcMaterialConstituentSet other = (IfcMaterialConstituentSet) target.GetObject( ifcId );
						if (this.DeepEquals( thisAddOns, other, targetAddOns, false )) {
							map.Add( this.IfcId, ifcId );
							return;
						}
					}
				}
				IfcMaterialConstituentSet result = new IfcMaterialConstituentSet( target, new IfcId( target.MaxIfcId() + 1 ), name_, description_, materialConstituents_, contentHash );
				result.AddToDatabase();
				map.Add( this.IfcId, result.IfcId );
				if (thisAddOns.TryGetValue( this.IfcId, out var value ) && value != null) {
					foreach (IfcBase ifcBase in from x in from id in value select this.Database.GetObject( id ) where x != null select x)
						ifcBase.SpawnAddOnTo( map, thisAddOns, target, targetAddOns, result.IfcId );
				}
			}
		}

		/// <summary>
		/// Empty: being spawned as an add-on of another entity brings nothing across.
		/// </summary>
		public override void SpawnAddOnTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId ) {

		}

		public override bool SameData( IIfcBase item ) => this.SameContent( item );

		/// <summary>
		/// Name and description must hold identical Entry values, while the constituent collection
		/// is compared with ContentEqualsExpressSet instead of ==.
		/// </summary>
		public override bool SameContent( IIfcBase item ) {
			if (item != null) {
				IfcMaterialConstituentSet other = item as IfcMaterialConstituentSet;
				if ((other != null) && (this.Name == other.Name) && (this.Description == other.Description) && this.MaterialConstituents.ContentEqualsExpressSet( other.MaterialConstituents ))
					return true;
			}
			return false;
		}

		/// <summary>
		/// CRC32 over name, description and the collection in that order, with the collection added
		/// through AddExpressSet; it must match the hashing in Spawn and SpawnDeepCopyTo for the
		/// probe lookup to find stored entities.
		/// </summary>
		private static uint ComputeContentHash( Entry <IfcId> name_1, Entry <IfcId> description_2, Entry <ReadOnlyCollection<IfcId>> materialConstituents_3 ) {
			Crc32 hash = new Crc32();
			ImportIO.Add( hash, name_1 );
			ImportIO.Add( hash, description_2 );
			hash.AddExpressSet( materialConstituents_3 );
			return hash.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// The hash covers referenced content, not raw ids: name and description through
		/// AddDeepHash, the collection through AddDeepHashExpressSet, then this entity's add-ons
		/// (null when none are listed) through DeepHashExpressSet.
		/// </summary>
		public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn ) {
			Crc32 crc = new Crc32();
			crc.AddDeepHash( this.Database, this.Name, addOns );
			crc.AddDeepHash( this.Database, this.Description, addOns );
			crc.AddDeepHashExpressSet( this.Database, this.MaterialConstituents, addOns );
			List<IfcId> list;
			List<IfcId> addOnIds = addOns != null && addOns.TryGetValue( this.IfcId, out list ) ? list : null;
			crc.Add( this.Database.DeepHashExpressSet( addOnIds, addOns, true ) );
			return crc.Inverse;
		}

		/// <summary>
		/// Returns false on null or a different entity type. Otherwise it checks name, description
		/// and then the constituent collection by deep comparison, and finally compares both
		/// entities' add-on lists, each taken from its own add-on map.
		/// </summary>
		public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn ) {

			if (item == null)
				return false;
			IfcMaterialConstituentSet other = item as IfcMaterialConstituentSet;
			if (other == null)
				return false;

			if (!ImportDeepComparison.DeepEquals( this.Database, this.Name, thisAddOns, other.Database, other.Name, itemAddOns ))
				return false;
			if (!ImportDeepComparison.DeepEquals( this.Database, this.Description, thisAddOns, other.Database, other.Description, itemAddOns ))
				return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet( this.Database, this.MaterialConstituents, thisAddOns, other.Database, other.MaterialConstituents, itemAddOns ))
				return false;
			List<IfcId> list; List<IfcId> thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue( this.IfcId, out list ) ? list : null;
			List<IfcId> list2; List<IfcId> otherAddOnIds = itemAddOns != null && itemAddOns.TryGetValue( other.IfcId, out list2 ) ? list2 : null;
			return this.Database.DeepEqualsExpressSet( thisAddOnIds, thisAddOns, other.Database, otherAddOnIds, itemAddOns, true );
			}
	}
}
