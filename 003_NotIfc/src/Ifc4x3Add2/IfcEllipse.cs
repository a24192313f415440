/*
 * Curve entity made of a position reference and two semi-axis lengths, without a GlobalId. Having
 * no guid, Spawn reuses an existing entity with equal content instead of creating a duplicate, and
 * SameData reduces to SameContent. The content hash, SameContent and the deep comparisons cover
 * position and both semi-axes; the axes are compared as stored values, and the deep variants
 * follow the position through the database.
 */
namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcEllipse : IfcConic {
		/// <summary>
		/// Semi-axis values; copied unchanged by AddCopyTo and hashed by value.
		/// </summary>
		public readonly   Entry<double> SemiAxis1;
		public readonly   Entry<double> SemiAxis2;
		
		public override   IfcClassId ClassId() {
			return IfcClassId.IfcEllipse;
		}
		
		#region Constructor
		
		/// <summary>
		/// Hashes the three attributes, fills the fields through the private constructor, then
		/// registers the object.
		/// </summary>
		public IfcEllipse(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> semiAxis1_2, Entry<double> semiAxis2_3) : this( database, id, position_1, semiAxis1_2, semiAxis2_3, ComputeContentHash(position_1, semiAxis1_2, semiAxis2_3)) {
			AddToDatabase();
		}
		
		/// <summary>
		/// Does not register; Spawn uses it both for an unregistered probe with a null database and
		/// for the new instance it then adds itself.
		/// </summary>
		private IfcEllipse(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> semiAxis1_2, Entry<double> semiAxis2_3, uint contentHash) : base(database, id, position_1, contentHash) {
			SemiAxis1 = semiAxis1_2;
			SemiAxis2 = semiAxis2_3;
		}
		#endregion
		
		#region Spawn

		/// <summary>
		/// The probe asks db for entities with equal content; if any exist the lowest id wins, e.g.
		/// matches 12 and 7 return 7. Otherwise the new object gets MaxIfcId()+1 and is registered
		/// explicitly, since the private constructor does not.
		/// </summary>
		public static IfcEllipse Spawn( IfcDatabase db, Entry<IfcId> position_1, Entry<double> semiAxis1_2, Entry<double> semiAxis2_3 ) {
			uint contentHash = ComputeContentHash(position_1, semiAxis1_2, semiAxis2_3);
			IfcEllipse copy = new IfcEllipse( null, IfcId.Null, position_1, semiAxis1_2, semiAxis2_3, contentHash );
			System.Collections.Generic.IEnumerable<IfcId> match = db.ExistingIfcId( copy );
			if( match != null ) return (IfcEllipse)db.GetObject( new IfcId( System.Linq.Enumerable.Min( match, x => x.Id ) ) );
			IfcEllipse s = new IfcEllipse( db, new IfcId( db.MaxIfcId()+1 ), position_1, semiAxis1_2, semiAxis2_3, contentHash );
			s.AddToDatabase();
			return s;
		}
		#endregion
		
		#region TryIfcStringConstructor
		/// <summary>
		/// Attributes start at index 0 because this entity has no guid; a missing index reads as
		/// "$". Position is read with TrySelectFromIfcString and the database, and each failed
		/// field is logged, clears parsedOk and falls back to a null entry, 0.0 for the axes.
		/// </summary>
		public static (bool, IfcBase) TryEllipseFromIfcString( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data ) {
			string field;
			bool parsedOk = true;
			// position_1
			field = 0 < data.Count ? data[0] : "$";
			if( !ImportIO.TrySelectFromIfcString( field, database, out Entry<IfcId> position_1 ) ) { parsedOk = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcEllipse " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<SELECT (IfcId)> from " + field ); position_1 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			// semiAxis1_2
			field = 1 < data.Count ? data[1] : "$";
			if( !ImportIO.TryFromIfcString( field, out Entry<double> semiAxis1_2 ) ) { parsedOk = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcEllipse " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<double> from " + field ); semiAxis1_2 = new Entry<double>( DataEntry.Null, 0.0 ); }
			// semiAxis2_3
			field = 2 < data.Count ? data[2] : "$";
			if( !ImportIO.TryFromIfcString( field, out Entry<double> semiAxis2_3 ) ) { parsedOk = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcEllipse " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<double> from " + field ); semiAxis2_3 = new Entry<double>( DataEntry.Null, 0.0 ); }

			// Built and registered regardless of parsedOk.
			IfcBase x = new IfcEllipse( database, id, position_1, semiAxis1_2, semiAxis2_3 );
			return (parsedOk, x);
		}
		#endregion
		#region ToString
		
		public override string ToString() {
			// Writes position through the select writer and both axes as plain values.
			return ImportIO.ToIfcString( IfcId ) + "= IFCELLIPSE(" + ImportIO.SelectToIfcString( Position, Database ) + "," + ImportIO.ToIfcString( SemiAxis1 ) + "," + ImportIO.ToIfcString( SemiAxis2 ) + ");";
		}
		#endregion
		
		#region ReferencedIfcIds
		/// <summary>
		/// Reports only what the base yields; the semi-axes are numbers, not references.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
			foreach( IfcId ifcId in base.ReferencedIfcIds() ) yield return ifcId;
			yield break;
		}
		#endregion
		#region AddCopyTo
		
		/// <summary>
		/// Only Position needs remapping; the semi-axes are values and pass through as they are.
		/// </summary>
		public override void AddCopyTo( System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other ) {
			IfcId idCopy = SharedExtensions.IfcIdCopy( IfcId, map );
			Entry<IfcId> position_1 = Position.IfcIdCopy( map );
			new IfcEllipse( other, idCopy, position_1, SemiAxis1, SemiAxis2);
		}
		#endregion
		
		#region SameData
		
		/// <summary>
		/// No guid or owner history exists here, so data equality and content equality are the same
		/// test.
		/// </summary>
		public override bool SameData( IIfcBase item ) {
			return SameContent( item );
		}
		#endregion
		#region SameContent
		
		/// <summary>
		/// Compares position by id, not by the entity it points to; DeepEquals is the variant that
		/// follows it.
		/// </summary>
		public override bool SameContent( IIfcBase item ) {
			if( item == null ) return false;
			if( !(item is IfcEllipse p) ) return false;
			if( Position != p.Position ) return false;
			if( SemiAxis1 != p.SemiAxis1 ) return false;
			if( SemiAxis2 != p.SemiAxis2 ) return false;
			return true;
		}
		#endregion
		#region ComputeContentHash
		
		/// <summary>
		/// One CRC32 over position, first axis and second axis in that order, returned as its
		/// inverse.
		/// </summary>
		static uint ComputeContentHash( Entry<IfcId> position_1, Entry<double> semiAxis1_2, Entry<double> semiAxis2_3 ) {
			Obtevia.Crc32 contentCrc = new Obtevia.Crc32();
			ImportIO.Add( contentCrc, position_1 );
			ImportIO.Add( contentCrc, semiAxis1_2 );
			ImportIO.Add( contentCrc, semiAxis2_3 );
			return contentCrc.Inverse;
		}
		#endregion
		#region AddOnTo
		
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() {
			return System.Linq.Enumerable.Empty<IfcId>();
		}
		#endregion
		#region DeepHash
		
		/// <summary>
		/// Position is hashed by following it into Database, the axes by value; the add-ons stored
		/// under this IfcId are then hashed as a set, with a null list when addOns is null or lacks
		/// the key.
		/// </summary>
		public override uint DeepHash( System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn ) {
			Obtevia.Crc32 deepCrc = new Obtevia.Crc32();
			// same data attributes.
			// ownerHistory (ownerHistory agregates key data) has same GlobalId on same content, better not include ownerHistory into same data and we have more applications answering true (including in same volume spaces).
			deepCrc.AddDeepHash( Database, Position, addOns );
			ImportIO.Add( deepCrc, SemiAxis1 );
			ImportIO.Add( deepCrc, SemiAxis2 );
			System.Collections.Generic.List<IfcId> thisAddOnTo;
			thisAddOnTo = null != addOns && addOns.TryGetValue( IfcId, out thisAddOnTo ) ? thisAddOnTo : null;
			deepCrc.Add( SharedDeepComparison.DeepHashExpressSet( Database, thisAddOnTo, addOns, true ));
			return deepCrc.Inverse;
		}
		#endregion
		#region DeepEquals
		
		/// <summary>
		/// Same order as DeepHash; each side resolves position and add-ons in its own database and
		/// dictionary, and the axes must match exactly.
		/// </summary>
		public override bool DeepEquals( System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn ) {
			if( item == null ) return false;
			if( !(item is IfcEllipse p) ) return false;
			// same data attributes.
			// ownerHistory (ownerHistory agregates key data) has same GlobalId on same content, better not include ownerHistory into same data and we have more applications answering true (including in same volume spaces).
			if( !ImportDeepComparison.DeepEquals( this.Database, Position, thisAddOns, p.Database, p.Position, itemAddOns ) ) return false;
			if( SemiAxis1 != p.SemiAxis1 ) return false;
			if( SemiAxis2 != p.SemiAxis2 ) return false;
			System.Collections.Generic.List<IfcId> thisAddOnTo, itemAddOnTo;
			thisAddOnTo = null != thisAddOns && thisAddOns.TryGetValue( IfcId, out thisAddOnTo ) ? thisAddOnTo : null;
			itemAddOnTo = null != itemAddOns && itemAddOns.TryGetValue( p.IfcId, out itemAddOnTo ) ? itemAddOnTo : null;
			if( !SharedDeepComparison.DeepEqualsExpressSet( this.Database, thisAddOnTo, thisAddOns, p.Database, itemAddOnTo, itemAddOns, true ) ) return false;
			return true;
		}
		#endregion
	}
}
