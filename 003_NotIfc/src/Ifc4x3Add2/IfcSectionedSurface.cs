/*
 * Holds a sectioned surface as an immutable record: one directrix reference and two lists of ids,
 * for positions and for cross sections, stored in an IfcDatabase. It follows the same life cycle
 * as the other entity records. Spawn deduplicates by content hash and comparison, the parser
 * builds an object from three text fields and logs bad ones, and AddCopyTo rebuilds the object in
 * another database through an id map. The list attributes need their own treatment throughout:
 * they are hashed and compared element by element, references are collected from them while
 * skipping null ids, and a list that fails to parse becomes an empty collection rather than a null
 * one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// A composite surface formed from a directrix and a list of curves that each describes a profile at a longitudinal position along the directrix.
	/// </summary>
	public sealed class IfcSectionedSurface : IfcSurface
	{
		public readonly Entry<IfcId> Directrix;
		/// <summary>
		/// Id lists, or a null entry. The code does not check whether this list and CrossSections
		/// have the same length.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> CrossSectionPositions;
		public readonly Entry<ReadOnlyCollection<IfcId>> CrossSections;
		#region Attribute Properties
		public override IfcClassId ClassId() { return IfcClassId.IfcSectionedSurface; }
		#endregion
		/// <summary>
		/// Computes the content hash over all three entries, list elements included, then registers
		/// the object.
		/// </summary>
		public IfcSectionedSurface(IfcDatabase database, IfcId id, Entry<IfcId> directrix_1, Entry<ReadOnlyCollection<IfcId>> crossSectionPositions_2, Entry<ReadOnlyCollection<IfcId>> crossSections_3) : this( database, id, directrix_1, crossSectionPositions_2, crossSections_3, ComputeContentHash(directrix_1, crossSectionPositions_2, crossSections_3) ) { AddToDatabase(); }
		private IfcSectionedSurface(IfcDatabase database, IfcId id, Entry<IfcId> directrix_1, Entry<ReadOnlyCollection<IfcId>> crossSectionPositions_2, Entry<ReadOnlyCollection<IfcId>> crossSections_3, uint contentHash) : base( database, id, contentHash )
		{
			Directrix = directrix_1;
			CrossSectionPositions = crossSectionPositions_2;
			CrossSections = crossSections_3;
		}
		/// <summary>
		/// Deduplicates by content: an unregistered probe is matched against db, and the smallest
		/// matching id is returned. Otherwise the object gets MaxIfcId() + 1 and is added once.
		/// </summary>
		public static IfcSectionedSurface Spawn(IfcDatabase db, Entry<IfcId> directrix_1, Entry<ReadOnlyCollection<IfcId>> crossSectionPositions_2, Entry<ReadOnlyCollection<IfcId>> crossSections_3)
		{
			uint contentHash = ComputeContentHash(directrix_1, crossSectionPositions_2, crossSections_3);
			IEnumerable<IfcId> existingIds = db.ExistingIfcId( new IfcSectionedSurface( null, IfcId.Null, directrix_1, crossSectionPositions_2, crossSections_3, contentHash ) );
			if( existingIds != null ) return unchecked((IfcSectionedSurface)db.GetObject( new IfcId( existingIds.Select( x => x.Id ).Min() ) ));
			var newObject = new IfcSectionedSurface( db, new IfcId( db.MaxIfcId() + 1 ), directrix_1, crossSectionPositions_2, crossSections_3, contentHash );
			newObject.AddToDatabase();
			return newObject;
		}
		public static ( bool, IfcBase ) TrySectionedSurfaceFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid qGuid, List<string> data)
		{
			string dataString;
			bool isValid = true;
			// Missing trailing fields read as "$", the unset marker.
			dataString = 0 < data.Count ? data[ 0 ] : "$";
			if( !ImportIO.TryFromIfcString( dataString, out Entry<IfcId> directrix_1 ) )
			{
				isValid = false;
				Messages.Handle( Messages.Type.Error, "IfcSectionedSurface " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataString );
				directrix_1 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}
			dataString = 1 < data.Count ? data[ 1 ] : "$";
			if( !ImportIO.TryFromIfcString( dataString, out Entry<ReadOnlyCollection<IfcId>> crossSectionPositions_2 ) )
			{
				isValid = false;
				Messages.Handle( Messages.Type.Error, "IfcSectionedSurface " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataString );
				// The fallback keeps a non-null empty collection behind the null entry, so code
				// that reads Value does not meet a null list.
				crossSectionPositions_2 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
			}
			dataString = 2 < data.Count ? data[ 2 ] : "$";
			if( !ImportIO.TryFromIfcString( dataString, out Entry<ReadOnlyCollection<IfcId>> crossSections_3 ) )
			{
				isValid = false;
				Messages.Handle( Messages.Type.Error, "IfcSectionedSurface " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataString );
				crossSections_3 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
			}
			// Registered in the database even when one or more fields failed to parse.
			IfcBase createdOrFoundObject = new IfcSectionedSurface( database, id, directrix_1, crossSectionPositions_2, crossSections_3 );
			return ( isValid, createdOrFoundObject );
		}
		public override string ToString() { return 
		(ImportIO.ToIfcString(IfcId)) + "= IFCSECTIONEDSURFACE(" +
		(ImportIO.ToIfcString(Directrix)) + "," +
		(ImportIO.ToIfcString(CrossSectionPositions)) + "," +
		(ImportIO.ToIfcString(CrossSections)) + ");" ; }
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if( Directrix.Data == DataEntry.Value ) if( !Directrix.Value.IsNull ) yield return Directrix.Value;
			// Each list is walked only when it is set and non-null. Null ids are skipped, but
			// repeated ids are yielded once for each time they occur; for example, positions [5,
			// null, 5] yield 5 twice.
			if( CrossSectionPositions.Data == DataEntry.Value && CrossSectionPositions.Value != null ) foreach( IfcId id in CrossSectionPositions.Value.Where( id => !id.IsNull ) ) yield return id;
			if( CrossSections.Data == DataEntry.Value && CrossSections.Value != null ) foreach( IfcId id in CrossSections.Value.Where( id => !id.IsNull ) ) yield return id;
		}
		/// <summary>
		/// Remaps the directrix and every id in both lists through map, then registers the copy in
		/// other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId myId = SharedExtensions.IfcIdCopy( IfcId, map );
			var directrix_1 = ImportExtensions.IfcIdCopy(Directrix, map);
			var crossSectionPositions_2 = ImportExtensions.IfcIdCopy(CrossSectionPositions, map);
			var crossSections_3 = ImportExtensions.IfcIdCopy(CrossSections, map);
			new IfcSectionedSurface( other, myId, directrix_1, crossSectionPositions_2, crossSections_3 );
		}
		#region IEquatable
		public override bool SameData(IIfcBase item) { return SameContent(item); }
		public override bool SameContent(IIfcBase item)
		{
			if( item == null ) return false;
			if( !( item is IfcSectionedSurface o ) ) return false;
			// The single reference is compared as an entry. The lists are compared element by
			// element by ContentEquals rather than with !=.
			if( Directrix != o.Directrix ) return false;
			if( !ImportExtensions.ContentEquals(CrossSectionPositions, o.CrossSectionPositions) ) return false;
			if( !ImportExtensions.ContentEquals(CrossSections, o.CrossSections) ) return false;
			return true;
		}
		private static uint ComputeContentHash(Entry<IfcId> directrix_1, Entry<ReadOnlyCollection<IfcId>> crossSectionPositions_2, Entry<ReadOnlyCollection<IfcId>> crossSections_3) {
			var crc = new Crc32();
			ImportIO.Add(crc, directrix_1 );
			// List entries are hashed through ImportExtensions.Add, which takes the collection
			// form, while the single directrix uses ImportIO.Add.
			ImportExtensions.Add(crc, crossSectionPositions_2 );
			ImportExtensions.Add(crc, crossSections_3 );
			return crc.Inverse;
		}
		#endregion
		
		#region DeepEqual
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Hashes the directrix and the items of both lists by their deep content, then mixes in
		/// the deep hash of any add-ons recorded under this id.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash( crc, Database, Directrix, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, CrossSectionPositions, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, CrossSections, addOns );
			List<IfcId> connectedAddOns = ( addOns != null && addOns.TryGetValue( IfcId, out var v ) ) ? v : null;
			crc.Add( SharedDeepComparison.DeepHashExpressSet( Database, connectedAddOns, addOns, true ) );
			return crc.Inverse;
		}
		/// <summary>
		/// Compares the attributes in the same order as DeepHash hashes them, so both methods
		/// decide alike: the directrix first, then positions, then sections, and last the add-on
		/// sets of the two objects.
		/// </summary>
		public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
		{
			if( item == null ) return false;
			if( !( item is IfcSectionedSurface o ) ) return false;
			if( !ImportDeepComparison.DeepEquals( Database, Directrix, thisAddOns, o.Database, o.Directrix, itemAddOns ) ) return false;
			if( !ImportDeepComparison.DeepEquals( Database, CrossSectionPositions, thisAddOns, o.Database, o.CrossSectionPositions, itemAddOns ) ) return false;
			if( !ImportDeepComparison.DeepEquals( Database, CrossSections, thisAddOns, o.Database, o.CrossSections, itemAddOns ) ) return false;
			List<IfcId> connectedAddOnsThis = ( thisAddOns != null && thisAddOns.TryGetValue( IfcId, out var connectedThis ) ) ? connectedThis : null;
			List<IfcId> connectedAddOnsItem = ( itemAddOns != null && itemAddOns.TryGetValue( o.IfcId, out var connectedItem ) ) ? connectedItem : null;
			return SharedDeepComparison.DeepEqualsExpressSet( Database, connectedAddOnsThis, thisAddOns, o.Database, connectedAddOnsItem, itemAddOns, true );
		}
		#endregion
	}
}
