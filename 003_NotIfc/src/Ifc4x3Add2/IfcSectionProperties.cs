/*
 * Holds the section properties of a profile as an immutable record of a section type and two
 * optional profile references, stored in an IfcDatabase. Every record carries a CRC-32 content
 * hash over its three entries, and that hash backs both the lookup in Spawn and the flat
 * comparison in SameContent. Objects reach the database in one of three ways: Spawn reuses a
 * matching record or adds a new one, the import parser builds one from three text fields, and
 * AddCopyTo recreates one in another database through an id map. DeepHash and DeepEquals compare
 * the referenced profiles by their content rather than by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// The section properties of a profile.
	/// </summary>
	public sealed class IfcSectionProperties : IfcPreDefinedProperties
	{
		/// <summary>
		/// Set or null enum entry; unlike the two profile entries, it is not a reference, so it is
		/// never remapped or reported as a reference.
		/// </summary>
		public readonly Entry<IfcSectionTypeEnum> SectionType;
		public readonly Entry<IfcId> StartProfile;
		public readonly Entry<IfcId> EndProfile;
		#region Attribute Properties
		public override IfcClassId ClassId() { return IfcClassId.IfcSectionProperties; }
		#endregion
		/// <summary>
		/// Builds the object with its content hash and registers it in the database straight away;
		/// the import path and AddCopyTo rely on this registration.
		/// </summary>
		public IfcSectionProperties(IfcDatabase database, IfcId id, Entry<IfcSectionTypeEnum> sectionType_1, Entry<IfcId> startProfile_2, Entry<IfcId> endProfile_3) : this( database, id, sectionType_1, startProfile_2, endProfile_3, ComputeContentHash(sectionType_1, startProfile_2, endProfile_3) ) { AddToDatabase(); }
		private IfcSectionProperties(IfcDatabase database, IfcId id, Entry<IfcSectionTypeEnum> sectionType_1, Entry<IfcId> startProfile_2, Entry<IfcId> endProfile_3, uint contentHash) : base( database, id, contentHash )
		{
			SectionType = sectionType_1;
			StartProfile = startProfile_2;
			EndProfile = endProfile_3;
		}
		/// <summary>
		/// Returns the existing object when one with the same content is already in db, otherwise
		/// adds a new one. The probe on the next lines uses the private constructor with a null
		/// database and a null id, so it is never registered. When several ids match, the smallest
		/// wins; for example, matches 12 and 7 return object 7. A new object takes MaxIfcId() + 1
		/// and is added once, explicitly.
		/// </summary>
		public static IfcSectionProperties Spawn(IfcDatabase db, Entry<IfcSectionTypeEnum> sectionType_1, Entry<IfcId> startProfile_2, Entry<IfcId> endProfile_3)
		{
			uint contentHash = ComputeContentHash(sectionType_1, startProfile_2, endProfile_3);
			IEnumerable<IfcId> existingIds = db.ExistingIfcId( new IfcSectionProperties( null, IfcId.Null, sectionType_1, startProfile_2, endProfile_3, contentHash ) );
			if( existingIds != null ) return unchecked((IfcSectionProperties)db.GetObject( new IfcId( existingIds.Select( x => x.Id ).Min() ) ));
			var newObject = new IfcSectionProperties( db, new IfcId( db.MaxIfcId() + 1 ), sectionType_1, startProfile_2, endProfile_3, contentHash );
			newObject.AddToDatabase();
			return newObject;
		}
		public static ( bool, IfcBase ) TrySectionPropertiesFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid qGuid, List<string> data)
		{
			string dataString;
			bool isValid = true;
			// A field beyond the end of data is read as "$", so short input gives unset entries
			// instead of an index error.
			dataString = 0 < data.Count ? data[ 0 ] : "$";
			if( !ImportIO.TryFromIfcString( dataString, out Entry<IfcSectionTypeEnum> sectionType_1 ) )
			{
				isValid = false;
				Messages.Handle( Messages.Type.Error, "IfcSectionProperties " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<Ifc4x3Add2.IfcSectionTypeEnum> from " + dataString );
				// A failed parse is logged and the field falls back to a null entry, so the object
				// is still built; only the returned flag reports the error.
				sectionType_1 = new Entry<IfcSectionTypeEnum>( DataEntry.Null, IfcSectionTypeEnum.NULL );
			}
			dataString = 1 < data.Count ? data[ 1 ] : "$";
			if( !ImportIO.TryFromIfcString( dataString, out Entry<IfcId> startProfile_2 ) )
			{
				isValid = false;
				Messages.Handle( Messages.Type.Error, "IfcSectionProperties " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataString );
				startProfile_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}
			dataString = 2 < data.Count ? data[ 2 ] : "$";
			if( !ImportIO.TryFromIfcString( dataString, out Entry<IfcId> endProfile_3 ) )
			{
				isValid = false;
				Messages.Handle( Messages.Type.Error, "IfcSectionProperties " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataString );
				endProfile_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}
			// The object is built and registered even when isValid is false.
			IfcBase createdOrFoundObject = new IfcSectionProperties( database, id, sectionType_1, startProfile_2, endProfile_3 );
			return ( isValid, createdOrFoundObject );
		}
		public override string ToString() { return 
		(ImportIO.ToIfcString(IfcId)) + "= IFCSECTIONPROPERTIES(" +
		(ImportIO.ToIfcString(SectionType)) + "," +
		(ImportIO.ToIfcString(StartProfile)) + "," +
		(ImportIO.ToIfcString(EndProfile)) + ");" ; }
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Yields only set, non-null ids; unset or null profile entries add no reference.
			if( StartProfile.Data == DataEntry.Value ) if( !StartProfile.Value.IsNull ) yield return StartProfile.Value;
			if( EndProfile.Data == DataEntry.Value ) if( !EndProfile.Value.IsNull ) yield return EndProfile.Value;
		}
		/// <summary>
		/// Maps this object's id and both profile references through map, then registers the copy
		/// in other via the public constructor. SectionType is copied unchanged because it holds no
		/// id.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId myId = SharedExtensions.IfcIdCopy( IfcId, map );
			var startProfile_2 = ImportExtensions.IfcIdCopy(StartProfile, map);
			var endProfile_3 = ImportExtensions.IfcIdCopy(EndProfile, map);
			new IfcSectionProperties( other, myId, SectionType, startProfile_2, endProfile_3 );
		}
		#region IEquatable
		public override bool SameData(IIfcBase item) { return SameContent(item); }
		public override bool SameContent(IIfcBase item)
		{
			if( item == null ) return false;
			if( !( item is IfcSectionProperties o ) ) return false;
			if( SectionType != o.SectionType ) return false;
			if( StartProfile != o.StartProfile ) return false;
			if( EndProfile != o.EndProfile ) return false;
			return true;
		}
		private static uint ComputeContentHash(Entry<IfcSectionTypeEnum> sectionType_1, Entry<IfcId> startProfile_2, Entry<IfcId> endProfile_3) {
			var crc = new Crc32();
			// The value byte is added only when the entry holds a value, so two entries that are
			// both null hash alike whatever their stored Value fields hold.
			crc.Add( (byte)sectionType_1.Data ); if( sectionType_1.Data == DataEntry.Value ) crc.Add( (byte)sectionType_1.Value );
			ImportIO.Add(crc, startProfile_2 );
			ImportIO.Add(crc, endProfile_3 );
			return crc.Inverse;
		}
		#endregion
		
		#region DeepEqual
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Hashes the referenced profiles by their deep content instead of by raw id, then mixes in
		/// the deep hash of any add-ons listed under this id. This lets equal structures in
		/// different databases hash alike.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.Add( (byte)SectionType.Data ); if( SectionType.Data == DataEntry.Value ) crc.Add( (byte)SectionType.Value );
			ImportDeepComparison.AddDeepHash( crc, Database, StartProfile, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, EndProfile, addOns );
			List<IfcId> connectedAddOns = ( addOns != null && addOns.TryGetValue( IfcId, out var v ) ) ? v : null;
			crc.Add( SharedDeepComparison.DeepHashExpressSet( Database, connectedAddOns, addOns, true ) );
			return crc.Inverse;
		}
		/// <summary>
		/// Checks the same things DeepHash hashes, in the same order, across two databases that may
		/// differ, and ends by comparing the add-on sets of both sides.
		/// </summary>
		public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
		{
			if( item == null ) return false;
			if( !( item is IfcSectionProperties o ) ) return false;
			if( SectionType != o.SectionType ) return false;
			if( !ImportDeepComparison.DeepEquals( Database, StartProfile, thisAddOns, o.Database, o.StartProfile, itemAddOns ) ) return false;
			if( !ImportDeepComparison.DeepEquals( Database, EndProfile, thisAddOns, o.Database, o.EndProfile, itemAddOns ) ) return false;
			List<IfcId> connectedAddOnsThis = ( thisAddOns != null && thisAddOns.TryGetValue( IfcId, out var connectedThis ) ) ? connectedThis : null;
			List<IfcId> connectedAddOnsItem = ( itemAddOns != null && itemAddOns.TryGetValue( o.IfcId, out var connectedItem ) ) ? connectedItem : null;
			return SharedDeepComparison.DeepEqualsExpressSet( Database, connectedAddOnsThis, thisAddOns, o.Database, connectedAddOnsItem, itemAddOns, true );
		}
		#endregion
	}
}
