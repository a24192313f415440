/*
 * Represents a single material constituent held in an IfcDatabase, with five attributes stored as
 * Entry values. Four are IfcId references: name, description and category text is read back
 * through Database.GetString. The fraction is kept as a plain double. An entity comes from parsing
 * attribute strings, from Spawn (which reuses a matching entity), or from copying between
 * databases with AddCopyTo or SpawnDeepCopyTo. Duplicate lookups pair a CRC32 content hash over
 * the attributes with ExistingIfcId, queried through a probe instance that has no database and is
 * never registered. DeepHash and DeepEquals extend the comparison to referenced entities and
 * attached add-ons.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Obtevia;

namespace NotIfc.Ifc4 {
	public sealed class IfcMaterialConstituent : IfcMaterialDefinition, IMaterialConstituent {
		/// <summary>
		/// Name of the constituent; e.g. concrete.
		/// </summary>
		public readonly Entry <IfcId>/*IfcLabel <A1> IOPT*/ Name;

		/// <summary>
		/// Reference to the description text, resolved through Database.GetString by
		/// GetDescription.
		/// </summary>
		public readonly Entry <IfcId>/*IfcText <A2> IOPT*/ Description;

		/// <summary>
		/// Reference to the material entity; unlike the text attributes it is resolved through
		/// Database.GetObject.
		/// </summary>
		public readonly Entry <IfcId>/*IfcMaterial <A3>*/ Material;

		/// <summary>
		/// Stored by value rather than as a reference, so it is never returned from
		/// ReferencedIfcIds and is never remapped when copying.
		/// </summary>
		public readonly Entry <double>/*IfcNormalisedRatioMeasure <A4> IOPT*/ Fraction;

		/// <summary>
		/// Reference to the category text, resolved the same way as Name.
		/// </summary>
		public readonly Entry <IfcId>/*IfcLabel <A5> IOPT*/ Category;

		/// <summary>
		/// Returns the <see cref="IfcClassId"/> that corresponds to the entity type.
		/// </summary>
		public override IfcClassId ClassId() {
			return IfcClassId.IfcMaterialConstituent;
		}

		/// <summary>
		/// Name of the constituent; e.g. concrete.
		/// </summary>
		public string GetName {
			get {
				if (this.Name.Data != DataEntry.Value)
					return null;
				return this.Database.GetString( this.Name.Value );
			}
		}

		/// <summary>
		/// Returns null unless the entry holds a value; otherwise it looks the id up as a string in
		/// the owning database.
		/// </summary>
		public string GetDescription {
			get {
				if (this.Description.Data != DataEntry.Value)
					return null;
				return this.Database.GetString( this.Description.Value );
			}
		}

		public string GetCategory {
			get {
				if (this.Category.Data != DataEntry.Value)
					return null;
				return this.Database.GetString( this.Category.Value );
			}
		}

		/// <summary>
		/// Returns null when the entry holds no value, and also when the looked-up object is not an
		/// IMaterial, because of the "as" cast.
		/// </summary>
		public IMaterial GetMaterial {
			get {
				if (this.Material.Data != DataEntry.Value)
					return null;
				return this.Database.GetObject( this.Material.Value ) as IMaterial;
			}
		}

		/// <summary>
		/// An unset fraction reads as 0, so callers cannot tell it apart from a stored 0 through
		/// this property alone.
		/// </summary>
		public double GetFraction {
			get {
				if (this.Fraction.Data != DataEntry.Value)
					return 0;
				return this.Fraction.Value;
			}
		}

		/// <summary>
		/// Public path used by the parser and by AddCopyTo: it keeps the caller's id, computes the
		/// hash, delegates to the private constructor and then registers the entity.
		/// </summary>
		public IfcMaterialConstituent( IfcDatabase database, IfcId id, Entry <IfcId> name_1, Entry <IfcId> description_2, Entry <IfcId> material_3, Entry <double> fraction_4, Entry <IfcId> category_5 )
			: this( database, id, name_1, description_2, material_3, fraction_4, category_5, ComputeContentHash( name_1, description_2, material_3, fraction_4, category_5 ) ) {
			this.AddToDatabase();
		}

		/// <summary>
		/// Stores the fields without registering, so Spawn can pick a fresh id first and probes
		/// with a null database stay out of any store.
		/// </summary>
		private IfcMaterialConstituent( IfcDatabase database, IfcId id, Entry <IfcId> name_1, Entry <IfcId> description_2, Entry <IfcId> material_3, Entry <double> fraction_4, Entry <IfcId> category_5, uint contentHash )
			: base( database, id, contentHash ) {
			this.Name = name_1;
			this.Description = description_2;
			this.Material = material_3;
			this.Fraction = fraction_4;
			this.Category = category_5;
		}

		/// <summary>
		/// Returns the lowest id that ExistingIfcId reports for the same content, with no deep
		/// check; for example, matches 12 and 7 yield entity 7. Otherwise it creates the entity
		/// under MaxIfcId() + 1 (40 gives 41) and registers it.
		/// </summary>
		public static IfcMaterialConstituent Spawn( IfcDatabase db, Entry <IfcId> name_1, Entry <IfcId> description_2, Entry <IfcId> material_3, Entry <double> fraction_4, Entry <IfcId> category_5 ) {
			uint contentHash = ComputeContentHash( name_1, description_2, material_3, fraction_4, category_5 );
			IEnumerable<IfcId> existingIfcId = db.ExistingIfcId( new IfcMaterialConstituent( null, NotIfc.IfcId.Null, name_1, description_2, material_3, fraction_4, category_5, contentHash ) );
			if (existingIfcId != null)
				return (IfcMaterialConstituent) db.GetObject( new IfcId( existingIfcId.Select( x => x.Id ).Min() ) );
			IfcMaterialConstituent result = new IfcMaterialConstituent( db, new IfcId( db.MaxIfcId() + 1 ), name_1, description_2, material_3, fraction_4, category_5, contentHash );
			result.AddToDatabase();
			return result;
		}

		/// <summary>
		/// Positions 0 to 4 map to Name, Description, Material, Fraction and Category, and a
		/// missing position reads as "$". A failed parse logs an error, sets that entry to
		/// DataEntry.Null and clears success. The entity is still built and registered through the
		/// public constructor.
		/// </summary>
		public static ( bool Success, IfcBase Entity ) TryMaterialConstituentFromIfcString( IfcDatabase database, IfcId id, Obtevia.QGuid qGuid, List<string> data ) { bool success = true;
			string item;
			item = ( 0 < data.Count ) ? data[0] : "$";
			Entry<IfcId> @value6;
			if (!ImportIO.TryFromIfcString( item, out @value6 )) {
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcMaterialConstituent " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + item );
				@value6 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}

			item = ( 1 < data.Count ) ? data[1] : "$";
			Entry<IfcId> @value7;
			if (!ImportIO.TryFromIfcString( item, out @value7 )) {
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcMaterialConstituent " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + item );
				@value7 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}

			item = ( 2 < data.Count ) ? data[2] : "$";
			Entry<IfcId> @value8;
			if (!ImportIO.TryFromIfcString( item, out @value8 )) {
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcMaterialConstituent " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + item );
				@value8 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}

			item = ( 3 < data.Count ) ? data[3] : "$";
			Entry<double> @value9;
			if (!ImportIO.TryFromIfcString( item, out @value9 )) {
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcMaterialConstituent " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<double> from " + item );
				@value9 = new Entry<double>( DataEntry.Null, 0.0 );
			}

			item = ( 4 < data.Count ) ? data[4] : "$";
			Entry<IfcId> @value10;
			if (!ImportIO.TryFromIfcString( item, out @value10 )) {
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcMaterialConstituent " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + item );
				@value10 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}

			return (success, new IfcMaterialConstituent( database, id, @value6, @value7, @value8, @value9, @value10 ));
			}

		public override string ToString() {
			// The name, description and category go through SelectToIfcString with the database so
			// their ids can be turned into text. The material reference and the fraction go
			// through ToIfcString.
			return ImportIO.ToIfcString( this.IfcId ) + "= IFCMATERIALCONSTITUENT(" + ImportIO.SelectToIfcString( this.Name, this.Database ) + "," + ImportIO.SelectToIfcString( this.Description, this.Database ) + "," + ImportIO.ToIfcString( this.Material ) + "," + ImportIO.ToIfcString( this.Fraction ) + "," + ImportIO.SelectToIfcString( this.Category, this.Database ) + ");";

		}

		/// <summary>
		/// Yields the four reference attributes, in declaration order, when they hold a non-null
		/// id; the fraction is skipped because it is not a reference.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			if (this.Name.Data == DataEntry.Value && !this.Name.Value.IsNull)
				yield return this.Name.Value;
			if (this.Description.Data == DataEntry.Value && !this.Description.Value.IsNull)
				yield return this.Description.Value;
			if (this.Material.Data == DataEntry.Value && !this.Material.Value.IsNull)
				yield return this.Material.Value;
			if (this.Category.Data == DataEntry.Value && !this.Category.Value.IsNull)
				yield return this.Category.Value;
		}

		/// <summary>
		/// Rewrites every id, including this entity's own, through map and keeps the fraction as
		/// is. The public constructor registers the result in other with no duplicate lookup.
		/// </summary>
		public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other ) {
			IfcId ifcId = this.IfcId.IfcIdCopy( map );
			Entry <IfcId> name_ = this.Name.IfcIdCopy( map );
			Entry <IfcId> description_ = this.Description.IfcIdCopy( map );
			Entry <IfcId> material_ = this.Material.IfcIdCopy( map );
			Entry <IfcId> category_ = this.Category.IfcIdCopy( map );
			new IfcMaterialConstituent( other, ifcId, name_, description_, material_, this.Fraction, category_ );
		}

		/// <summary>
		/// Does nothing if map already has this id. Referenced entities are spawned first so the
		/// hash and the probe use target-side ids. Candidates are tried in ascending id order, and
		/// the first that passes DeepEquals is reused with no add-ons copied. Otherwise a new
		/// entity gets MaxIfcId() + 1, goes into map before its add-ons are spawned, and each
		/// existing add-on object is hooked to the new id.
		/// </summary>
		public override void SpawnDeepCopyTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns ) {

			if (!map.ContainsKey( this.IfcId )) {
				Entry <IfcId> name_ = this.Name.IfcIdSpawn( this.Database, thisAddOns, target, targetAddOns, map );
				Entry <IfcId> description_ = this.Description.IfcIdSpawn( this.Database, thisAddOns, target, targetAddOns, map );
				Entry <IfcId> material_ = this.Material.IfcIdSpawn( this.Database, thisAddOns, target, targetAddOns, map );
				Entry <IfcId> category_ = this.Category.IfcIdSpawn( this.Database, thisAddOns, target, targetAddOns, map );
				uint contentHash = ComputeContentHash( name_, description_, material_, this.Fraction, category_ );
				IEnumerable<IfcId> existingIfcId = target.ExistingIfcId( new IfcMaterialConstituent( null, NotIfc.IfcId.Null, name_, description_, material_, this.Fraction, category_, contentHash ) );
				if (existingIfcId != null) {
					foreach (IfcId ifcId in existingIfcId.OrderBy( x => x.Id )) {
						IfcMaterialConstituent other = (IfcMaterialConstituent) target.GetObject( ifcId );
						if (this.DeepEquals( thisAddOns, other, targetAddOns, false )) {
							map.Add( this.IfcId, ifcId );
							return;
						}
					}
				}
				IfcMaterialConstituent result = new IfcMaterialConstituent( target, new IfcId( target.MaxIfcId() + 1 ), name_, description_, material_, this.Fraction, category_, contentHash );
				result.AddToDatabase();
				map.Add( this.IfcId, result.IfcId );
				if (thisAddOns.TryGetValue( this.IfcId, out var value ) && value != null) {
					foreach (IfcBase ifcBase in from x in from id in value select this.Database.GetObject( id ) where x != null select x)
						ifcBase.SpawnAddOnTo( map, thisAddOns, target, targetAddOns, result.IfcId );
				}
			}
		}

		/// <summary>
		/// Empty: being spawned as another entity's add-on brings nothing across.
		/// </summary>
		public override void SpawnAddOnTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId ) {

		}

		public override bool SameData( IIfcBase item ) => this.SameContent( item );

		/// <summary>
		/// Shallow check: attributes are compared with == on the Entry values, so references must
		/// hold identical ids and the fraction must match exactly as a double.
		/// </summary>
		public override bool SameContent( IIfcBase item ) {
			if (item != null) {
				IfcMaterialConstituent other = item as IfcMaterialConstituent;
				if ((other != null) && (this.Name == other.Name) && (this.Description == other.Description) && (this.Material == other.Material) && (this.Fraction == other.Fraction) && (this.Category == other.Category))
					return true;
			}
			return false;
		}

		/// <summary>
		/// CRC32 over the five entries in constructor order; Spawn and SpawnDeepCopyTo rebuild it
		/// the same way so the probe can be matched against stored entities.
		/// </summary>
		private static uint ComputeContentHash( Entry <IfcId> name_1, Entry <IfcId> description_2, Entry <IfcId> material_3, Entry <double> fraction_4, Entry <IfcId> category_5 ) {
			Crc32 hash = new Crc32();
			ImportIO.Add( hash, name_1 );
			ImportIO.Add( hash, description_2 );
			ImportIO.Add( hash, material_3 );
			ImportIO.Add( hash, fraction_4 );
			ImportIO.Add( hash, category_5 );
			return hash.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Referenced attributes are hashed through their targets with AddDeepHash, while the
		/// fraction is hashed by value. The add-ons listed for this id in addOns, or null when
		/// there are none, are then folded in through DeepHashExpressSet.
		/// </summary>
		public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn ) {
			Crc32 crc = new Crc32();
			crc.AddDeepHash( this.Database, this.Name, addOns );
			crc.AddDeepHash( this.Database, this.Description, addOns );
			crc.AddDeepHash( this.Database, this.Material, addOns );
			ImportIO.Add( crc, this.Fraction );
			crc.AddDeepHash( this.Database, this.Category, addOns );
			List<IfcId> list;
			List<IfcId> addOnIds = addOns != null && addOns.TryGetValue( this.IfcId, out list ) ? list : null;
			crc.Add( this.Database.DeepHashExpressSet( addOnIds, addOns, true ) );
			return crc.Inverse;
		}

		/// <summary>
		/// Returns false for null or another entity type, then compares the attributes in
		/// declaration order and stops at the first mismatch. The fraction must be exactly equal.
		/// Last, the add-on lists of both entities, looked up by their own ids, are compared as
		/// sets.
		/// </summary>
		public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn ) {

			if (item == null)
				return false;
			IfcMaterialConstituent other = item as IfcMaterialConstituent;
			if (other == null)
				return false;

			if (!ImportDeepComparison.DeepEquals( this.Database, this.Name, thisAddOns, other.Database, other.Name, itemAddOns ))
				return false;
			if (!ImportDeepComparison.DeepEquals( this.Database, this.Description, thisAddOns, other.Database, other.Description, itemAddOns ))
				return false;
			if (!ImportDeepComparison.DeepEquals( this.Database, this.Material, thisAddOns, other.Database, other.Material, itemAddOns ))
				return false;
			if (this.Fraction != other.Fraction)
				return false;
			if (!ImportDeepComparison.DeepEquals( this.Database, this.Category, thisAddOns, other.Database, other.Category, itemAddOns ))
				return false;
			List<IfcId> list; List<IfcId> thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue( this.IfcId, out list ) ? list : null;
			List<IfcId> list2; List<IfcId> otherAddOnIds = itemAddOns != null && itemAddOns.TryGetValue( other.IfcId, out list2 ) ? list2 : null;
			return this.Database.DeepEqualsExpressSet( thisAddOnIds, thisAddOns, other.Database, otherAddOnIds, itemAddOns, true );
			}

		/// <summary>
		/// Lazily scans every constituent-set entity in the database on each enumeration and keeps
		/// those whose constituent collection holds a value, is non-null and contains this id.
		/// </summary>
		public IEnumerable<IfcMaterialConstituentSet> ToMaterialConstituentSet => from x in from x in this.Database.GetAllEntitiesOfType( IfcClassId.IfcMaterialConstituentSet ) select (IfcMaterialConstituentSet) x where x.MaterialConstituents.Data == DataEntry.Value && x.MaterialConstituents.Value != null && x.MaterialConstituents.Value.Contains( this.IfcId ) select x;
	}
}
