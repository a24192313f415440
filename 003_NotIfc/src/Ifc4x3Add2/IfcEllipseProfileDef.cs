/*
 * Ellipse profile definition: a profile type enumeration, a profile name reference, a position
 * reference and two semi-axis values, with no GlobalId. Spawn searches the database for an
 * equal-content entity before creating one, the parser builds one from text fields, and AddCopyTo
 * rebuilds it in another database with remapped references. The content hash, SameContent and the
 * deep comparisons cover all five attributes; the enumeration is hashed as bytes and references by
 * id or, in the deep variants, by following them into the database.
 */
namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcEllipseProfileDef : IfcParameterizedProfileDef {
		/// <summary>
		/// Stored values, copied as they are and compared exactly.
		/// </summary>
		public readonly   Entry<double> SemiAxis1;
		public readonly   Entry<double> SemiAxis2;
		
		public override   IfcClassId ClassId() {
			return IfcClassId.IfcEllipseProfileDef;
		}
		
		#region Constructor
		
		/// <summary>
		/// Hashes all five attributes, fills the fields, then registers.
		/// </summary>
		public IfcEllipseProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> semiAxis1_4, Entry<double> semiAxis2_5) : this( database, id, profileType_1, profileName_2, position_3, semiAxis1_4, semiAxis2_5, ComputeContentHash(profileType_1, profileName_2, position_3, semiAxis1_4, semiAxis2_5)) {
			AddToDatabase();
		}
		
		/// <summary>
		/// Does not register; Spawn relies on this for its null-database probe and registers its
		/// own new instance afterwards.
		/// </summary>
		private IfcEllipseProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> semiAxis1_4, Entry<double> semiAxis2_5, uint contentHash) : base(database, id, profileType_1, profileName_2, position_3, contentHash) {
			SemiAxis1 = semiAxis1_4;
			SemiAxis2 = semiAxis2_5;
		}
		#endregion
		
		#region Spawn

		/// <summary>
		/// Equal content already in db is reused, lowest id first, e.g. matches 9 and 4 return 4;
		/// otherwise the new object takes MaxIfcId()+1 and is registered explicitly.
		/// </summary>
		public static IfcEllipseProfileDef Spawn( IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> semiAxis1_4, Entry<double> semiAxis2_5 ) {
			uint contentHash = ComputeContentHash(profileType_1, profileName_2, position_3, semiAxis1_4, semiAxis2_5);
			IfcEllipseProfileDef copy = new IfcEllipseProfileDef( null, IfcId.Null, profileType_1, profileName_2, position_3, semiAxis1_4, semiAxis2_5, contentHash );
			System.Collections.Generic.IEnumerable<IfcId> match = db.ExistingIfcId( copy );
			if( match != null ) return (IfcEllipseProfileDef)db.GetObject( new IfcId( System.Linq.Enumerable.Min( match, x => x.Id ) ) );
			IfcEllipseProfileDef s = new IfcEllipseProfileDef( db, new IfcId( db.MaxIfcId()+1 ), profileType_1, profileName_2, position_3, semiAxis1_4, semiAxis2_5, contentHash );
			s.AddToDatabase();
			return s;
		}
		#endregion
		
		#region TryIfcStringConstructor
		/// <summary>
		/// Fields start at index 0 since the entity has no guid; a missing index reads as "$". Each
		/// failed field is logged, clears parsedOk and falls back to a null entry, with
		/// IfcProfileTypeEnum.NULL for the type and 0.0 for the axes.
		/// </summary>
		public static (bool, IfcBase) TryEllipseProfileDefFromIfcString( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data ) {
			string field;
			bool parsedOk = true;
			// profileType_1
			field = 0 < data.Count ? data[0] : "$";
			if( !ImportIO.TryFromIfcString( field, out Entry<IfcProfileTypeEnum> profileType_1 ) ) { parsedOk = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcEllipseProfileDef " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<Ifc4x3Add2.IfcProfileTypeEnum> from " + field ); profileType_1 = new Entry<IfcProfileTypeEnum>( DataEntry.Null, IfcProfileTypeEnum.NULL ); }
			// profileName_2
			field = 1 < data.Count ? data[1] : "$";
			if( !ImportIO.TryFromIfcString( field, out Entry<IfcId> profileName_2 ) ) { parsedOk = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcEllipseProfileDef " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + field ); profileName_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			// position_3
			field = 2 < data.Count ? data[2] : "$";
			// Unlike IfcEllipse, Position here is parsed with the plain reader, not the select
			// reader.
			if( !ImportIO.TryFromIfcString( field, out Entry<IfcId> position_3 ) ) { parsedOk = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcEllipseProfileDef " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + field ); position_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			// semiAxis1_4
			field = 3 < data.Count ? data[3] : "$";
			if( !ImportIO.TryFromIfcString( field, out Entry<double> semiAxis1_4 ) ) { parsedOk = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcEllipseProfileDef " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<double> from " + field ); semiAxis1_4 = new Entry<double>( DataEntry.Null, 0.0 ); }
			// semiAxis2_5
			field = 4 < data.Count ? data[4] : "$";
			if( !ImportIO.TryFromIfcString( field, out Entry<double> semiAxis2_5 ) ) { parsedOk = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcEllipseProfileDef " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<double> from " + field ); semiAxis2_5 = new Entry<double>( DataEntry.Null, 0.0 ); }

			// Registered even when a field failed; only the returned flag reports it.
			IfcBase x = new IfcEllipseProfileDef( database, id, profileType_1, profileName_2, position_3, semiAxis1_4, semiAxis2_5 );
			return (parsedOk, x);
		}
		#endregion
		#region ToString
		
		public override string ToString() {
			// ProfileName goes through the select writer with the database, while ProfileType,
			// Position and both axes use the plain writers.
			return ImportIO.ToIfcString( IfcId ) + "= IFCELLIPSEPROFILEDEF(" + ImportIO.ToIfcString( ProfileType ) + "," + ImportIO.SelectToIfcString( ProfileName, Database ) + "," + ImportIO.ToIfcString( Position ) + "," + ImportIO.ToIfcString( SemiAxis1 ) + "," + ImportIO.ToIfcString( SemiAxis2 ) + ");";
		}
		#endregion
		
		#region ReferencedIfcIds
		/// <summary>
		/// Adds nothing to the base sequence; the axes and the enumeration hold no ids.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
			foreach( IfcId ifcId in base.ReferencedIfcIds() ) yield return ifcId;
			yield break;
		}
		#endregion
		#region AddCopyTo
		
		/// <summary>
		/// Only ProfileName and Position are remapped through map; ProfileType and the axes are
		/// values and are passed unchanged.
		/// </summary>
		public override void AddCopyTo( System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other ) {
			IfcId idCopy = SharedExtensions.IfcIdCopy( IfcId, map );
			// profileType_1
			Entry<IfcId> profileName_2 = ProfileName.IfcIdCopy( map );
			Entry<IfcId> position_3 = Position.IfcIdCopy( map );
			new IfcEllipseProfileDef( other, idCopy, ProfileType, profileName_2, position_3, SemiAxis1, SemiAxis2);
		}
		#endregion
		
		#region SameData
		
		/// <summary>
		/// Without a guid or owner history, data equality is content equality.
		/// </summary>
		public override bool SameData( IIfcBase item ) {
			return SameContent( item );
		}
		#endregion
		#region SameContent
		
		/// <summary>
		/// Compares all five attributes as stored, with references by id only.
		/// </summary>
		public override bool SameContent( IIfcBase item ) {
			if( item == null ) return false;
			if( !(item is IfcEllipseProfileDef p) ) return false;
			if( ProfileType != p.ProfileType ) return false;
			if( ProfileName != p.ProfileName ) return false;
			if( Position != p.Position ) return false;
			if( SemiAxis1 != p.SemiAxis1 ) return false;
			if( SemiAxis2 != p.SemiAxis2 ) return false;
			return true;
		}
		#endregion
		#region ComputeContentHash
		
		/// <summary>
		/// Writes the DataEntry state as one byte and the enumeration value as a second byte only
		/// when the state is Value, so a null type contributes one byte whatever value it stores;
		/// the remaining entries follow in declaration order before the inverse is returned.
		/// </summary>
		static uint ComputeContentHash( Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> semiAxis1_4, Entry<double> semiAxis2_5 ) {
			Obtevia.Crc32 contentCrc = new Obtevia.Crc32();
			contentCrc.Add( (byte)profileType_1.Data );
			if( profileType_1.Data == DataEntry.Value ) contentCrc.Add( (byte)profileType_1.Value );
			ImportIO.Add( contentCrc, profileName_2 );
			ImportIO.Add( contentCrc, position_3 );
			ImportIO.Add( contentCrc, semiAxis1_4 );
			ImportIO.Add( contentCrc, semiAxis2_5 );
			return contentCrc.Inverse;
		}
		#endregion
		#region AddOnTo
		
		/// <summary>
		/// Always empty for this entity.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() {
			return System.Linq.Enumerable.Empty<IfcId>();
		}
		#endregion
		#region DeepHash
		
		/// <summary>
		/// Repeats the enumeration bytes of ComputeContentHash, follows ProfileName and Position
		/// into Database, adds the axes by value, and finally hashes the add-ons stored under this
		/// IfcId as a set; the list is null when addOns is null or lacks this key.
		/// </summary>
		public override uint DeepHash( System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn ) {
			Obtevia.Crc32 deepCrc = new Obtevia.Crc32();
			// same data attributes.
			// ownerHistory (ownerHistory agregates key data) has same GlobalId on same content, better not include ownerHistory into same data and we have more applications answering true (including in same volume spaces).
			deepCrc.Add( (byte)ProfileType.Data );
			if( ProfileType.Data == DataEntry.Value ) deepCrc.Add( (byte)ProfileType.Value );
			deepCrc.AddDeepHash( Database, ProfileName, addOns );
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
		/// Checks in DeepHash order and stops at the first mismatch; ProfileType and the axes are
		/// compared as stored entries, the references through each side's own database and add-on
		/// dictionary.
		/// </summary>
		public override bool DeepEquals( System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn ) {
			if( item == null ) return false;
			if( !(item is IfcEllipseProfileDef p) ) return false;
			// same data attributes.
			// ownerHistory (ownerHistory agregates key data) has same GlobalId on same content, better not include ownerHistory into same data and we have more applications answering true (including in same volume spaces).
			if( ProfileType != p.ProfileType ) return false;
			if( !ImportDeepComparison.DeepEquals( this.Database, ProfileName, thisAddOns, p.Database, p.ProfileName, itemAddOns ) ) return false;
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
