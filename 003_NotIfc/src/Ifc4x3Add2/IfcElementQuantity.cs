/*
 * Quantity set entity identified by a GlobalId, holding an optional measurement-method reference
 * and a collection of quantity references on top of the inherited name and description. Spawn
 * allocates the next free id after rejecting a duplicate guid, TryElementQuantityFromIfcString
 * builds an instance from parsed text fields, and AddCopyTo rebuilds one in another database with
 * remapped ids; all three end in the public constructor, which hashes the content and registers
 * the object. The content hash, SameContent and the deep comparisons leave out GlobalId and
 * OwnerHistory, which only SameData checks.
 */
namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcElementQuantity : IfcQuantitySet {
		/// <summary>
		/// Single reference, written through the select writer and reported by ReferencedIfcIds
		/// only when it holds a non-null id.
		/// </summary>
		public readonly   Entry<IfcId> MethodOfMeasurement;
		/// <summary>
		/// Quantity references; hashing, content comparison and deep comparison all go through the
		/// ExpressSet helpers rather than comparing the collection directly.
		/// </summary>
		public readonly   Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> Quantities;
		
		public override   IfcClassId ClassId() {
			return IfcClassId.IfcElementQuantity;
		}
		
		#region Constructor
		
		/// <summary>
		/// Computes the content hash from the four content attributes first, lets the private
		/// constructor fill the fields, and only then calls AddToDatabase, so the object is
		/// registered fully initialised.
		/// </summary>
		public IfcElementQuantity(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> methodOfMeasurement_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> quantities_6) : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, methodOfMeasurement_5, quantities_6, ComputeContentHash(name_3, description_4, methodOfMeasurement_5, quantities_6)) {
			AddToDatabase();
		}
		
		/// <summary>
		/// Sets fields without registering; the base receives the hash precomputed by the public
		/// constructor.
		/// </summary>
		private IfcElementQuantity(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> methodOfMeasurement_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> quantities_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash) {
			MethodOfMeasurement = methodOfMeasurement_5;
			Quantities = quantities_6;
		}
		#endregion
		
		#region Spawn

		/// <summary>
		/// Guid-identified, so no search for equal content is made: an existing guid throws,
		/// otherwise the id is one past the current maximum, e.g. a database whose highest id is 41
		/// yields id 42.
		/// </summary>
		public static IfcElementQuantity Spawn( IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> methodOfMeasurement_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> quantities_6 ) {
			if( db.GetIfcIdForGuid( globalId_1 ).HasValue ) throw new System.Exception( "IfcElementQuantity.Spawn : database already contains guid " + globalId_1.IfcGuid );
			return new IfcElementQuantity( db, new IfcId( db.MaxIfcId()+1 ), globalId_1, ownerHistory_2, name_3, description_4, methodOfMeasurement_5, quantities_6 );
		}
		#endregion
		
		#region TryIfcStringConstructor
		/// <summary>
		/// The guid arrives as globalId_1, so attributes 2 to 6 are read from indices 1 to 5 and
		/// any index past the end counts as "$". A field that fails to parse is logged as an error,
		/// clears parsedOk and is replaced by a null entry, so the remaining fields are still read.
		/// </summary>
		public static (bool, IfcBase) TryElementQuantityFromIfcString( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data ) {
			string field;
			bool parsedOk = true;
			// globalId_1 is constructor argument
			// ownerHistory_2
			field = 1 < data.Count ? data[1] : "$";
			if( !ImportIO.TryFromIfcString( field, out Entry<IfcId> ownerHistory_2 ) ) { parsedOk = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcElementQuantity " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + field ); ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			// name_3
			field = 2 < data.Count ? data[2] : "$";
			if( !ImportIO.TryFromIfcString( field, out Entry<IfcId> name_3 ) ) { parsedOk = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcElementQuantity " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + field ); name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			// description_4
			field = 3 < data.Count ? data[3] : "$";
			if( !ImportIO.TryFromIfcString( field, out Entry<IfcId> description_4 ) ) { parsedOk = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcElementQuantity " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + field ); description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			// methodOfMeasurement_5
			field = 4 < data.Count ? data[4] : "$";
			if( !ImportIO.TryFromIfcString( field, out Entry<IfcId> methodOfMeasurement_5 ) ) { parsedOk = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcElementQuantity " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + field ); methodOfMeasurement_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			// quantities_6
			field = 5 < data.Count ? data[5] : "$";
			// A failed collection falls back to an empty collection, not null, marked as a null
			// entry.
			if( !ImportIO.TryFromIfcString( field, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> quantities_6 ) ) { parsedOk = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcElementQuantity " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + field ); quantities_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection ); }

			// The object is built and registered even when parsedOk is false; callers learn of
			// errors only from the returned flag and the logged messages.
			IfcBase x = new IfcElementQuantity( database, id, globalId_1, ownerHistory_2, name_3, description_4, methodOfMeasurement_5, quantities_6 );
			return (parsedOk, x);
		}
		#endregion
		#region ToString
		
		public override string ToString() {
			// Name, Description and MethodOfMeasurement are written through SelectToIfcString with
			// the database, while GlobalId, OwnerHistory and Quantities use the plain writers.
			return ImportIO.ToIfcString( IfcId ) + "= IFCELEMENTQUANTITY(" + global::ImportIO.ToIfcString( GlobalId ) + "," + ImportIO.ToIfcString( OwnerHistory ) + "," + ImportIO.SelectToIfcString( Name, Database ) + "," + ImportIO.SelectToIfcString( Description, Database ) + "," + ImportIO.SelectToIfcString( MethodOfMeasurement, Database ) + "," + ImportIO.ToIfcString( Quantities ) + ");";
		}
		#endregion
		
		#region ReferencedIfcIds
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
			foreach( IfcId ifcId in base.ReferencedIfcIds() ) yield return ifcId;
			// A non-value entry and a null id are both skipped, so only real references are
			// reported.
			if( MethodOfMeasurement.Data == DataEntry.Value && !MethodOfMeasurement.Value.IsNull ) yield return MethodOfMeasurement.Value;
			// Null ids inside the collection are skipped one by one; a repeated id is yielded each
			// time it occurs.
			if( Quantities.Data == DataEntry.Value && Quantities.Value != null ) foreach( IfcId i in Quantities.Value ) if( !i.IsNull ) yield return i;
			yield break;
		}
		#endregion
		#region AddCopyTo
		
		public override void AddCopyTo( System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other ) {
			// Every reference goes through map while GlobalId is passed unchanged, so the copy in
			// other keeps the same guid; the public constructor recomputes its hash and registers
			// it there.
			IfcId idCopy = SharedExtensions.IfcIdCopy( IfcId, map );
			// globalId_1
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy( map );
			Entry<IfcId> name_3 = Name.IfcIdCopy( map );
			Entry<IfcId> description_4 = Description.IfcIdCopy( map );
			Entry<IfcId> methodOfMeasurement_5 = MethodOfMeasurement.IfcIdCopy( map );
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> quantities_6 = Quantities.IfcIdCopy( map );
			new IfcElementQuantity( other, idCopy, GlobalId, ownerHistory_2, name_3, description_4, methodOfMeasurement_5, quantities_6);
		}
		#endregion
		
		#region SameData
		
		/// <summary>
		/// Content equality plus identity: GlobalId and OwnerHistory must also match.
		/// </summary>
		public override bool SameData( IIfcBase item ) {
			if( item == null ) return false;
			if( !(item is IfcElementQuantity p) ) return false;
			if( GlobalId != p.GlobalId ) return false;
			if( OwnerHistory != p.OwnerHistory ) return false;
			return SameContent( p );
		}
		#endregion
		#region SameContent
		
		/// <summary>
		/// Checks exactly the four attributes that ComputeContentHash covers, comparing references
		/// by id rather than by what they point to.
		/// </summary>
		public override bool SameContent( IIfcBase item ) {
			if( item == null ) return false;
			if( !(item is IfcElementQuantity p) ) return false;
			if( Name != p.Name ) return false;
			if( Description != p.Description ) return false;
			if( MethodOfMeasurement != p.MethodOfMeasurement ) return false;
			if( !Quantities.ContentEqualsExpressSet( p.Quantities )) return false;
			return true;
		}
		#endregion
		#region ComputeContentHash
		
		/// <summary>
		/// Feeds each entry into one CRC32 in a fixed order and returns its inverse; GlobalId and
		/// OwnerHistory are not included.
		/// </summary>
		static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> methodOfMeasurement_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> quantities_6 ) {
			Obtevia.Crc32 contentCrc = new Obtevia.Crc32();
			ImportIO.Add( contentCrc, name_3 );
			ImportIO.Add( contentCrc, description_4 );
			ImportIO.Add( contentCrc, methodOfMeasurement_5 );
			ImportExtensions.AddExpressSet( contentCrc, quantities_6 );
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
		/// Follows each reference into Database so the hash reflects referenced content rather than
		/// raw ids, then mixes in a set hash of the add-ons listed under this IfcId; a null addOns
		/// dictionary and a missing key both give a null list.
		/// </summary>
		public override uint DeepHash( System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn ) {
			Obtevia.Crc32 deepCrc = new Obtevia.Crc32();
			// same data attributes.
			// ownerHistory (ownerHistory agregates key data) has same GlobalId on same content, better not include ownerHistory into same data and we have more applications answering true (including in same volume spaces).
			deepCrc.AddDeepHash( Database, Name, addOns );
			deepCrc.AddDeepHash( Database, Description, addOns );
			deepCrc.AddDeepHash( Database, MethodOfMeasurement, addOns );
			deepCrc.AddDeepHashExpressSet( Database, Quantities, addOns );
			System.Collections.Generic.List<IfcId> thisAddOnTo;
			thisAddOnTo = null != addOns && addOns.TryGetValue( IfcId, out thisAddOnTo ) ? thisAddOnTo : null;
			deepCrc.Add( SharedDeepComparison.DeepHashExpressSet( Database, thisAddOnTo, addOns, true ));
			return deepCrc.Inverse;
		}
		#endregion
		#region DeepEquals
		
		/// <summary>
		/// Mirrors DeepHash step by step; the two objects may sit in different databases, so each
		/// side resolves references in its own Database and looks up add-ons in its own dictionary
		/// under its own id.
		/// </summary>
		public override bool DeepEquals( System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn ) {
			if( item == null ) return false;
			if( !(item is IfcElementQuantity p) ) return false;
			// same data attributes.
			// ownerHistory (ownerHistory agregates key data) has same GlobalId on same content, better not include ownerHistory into same data and we have more applications answering true (including in same volume spaces).
			if( !ImportDeepComparison.DeepEquals( this.Database, Name, thisAddOns, p.Database, p.Name, itemAddOns ) ) return false;
			if( !ImportDeepComparison.DeepEquals( this.Database, Description, thisAddOns, p.Database, p.Description, itemAddOns ) ) return false;
			if( !ImportDeepComparison.DeepEquals( this.Database, MethodOfMeasurement, thisAddOns, p.Database, p.MethodOfMeasurement, itemAddOns ) ) return false;
			if( !ImportDeepComparison.DeepEqualsExpressSet( this.Database, Quantities, thisAddOns, p.Database, p.Quantities, itemAddOns ) ) return false;
			System.Collections.Generic.List<IfcId> thisAddOnTo, itemAddOnTo;
			thisAddOnTo = null != thisAddOns && thisAddOns.TryGetValue( IfcId, out thisAddOnTo ) ? thisAddOnTo : null;
			itemAddOnTo = null != itemAddOns && itemAddOns.TryGetValue( p.IfcId, out itemAddOnTo ) ? itemAddOnTo : null;
			if( !SharedDeepComparison.DeepEqualsExpressSet( this.Database, thisAddOnTo, thisAddOns, p.Database, itemAddOnTo, itemAddOns, true ) ) return false;
			return true;
		}
		#endregion
	}
}
