/*
 * Keeps one hatching record in an IfcDatabase: four references to other records plus an angle
 * value. It follows the same pattern as IfcFillAreaStyle: parsing from positional text fields,
 * writing back to a text line, shallow copying through an id map, and deep copying with reuse of
 * equal records in another database. A CRC32 content hash of the five fields is fixed at
 * construction and lets ExistingIfcId return candidate duplicates. DeepHash and DeepEquals extend
 * the comparison into the referenced records and the add-on lists.
 */
using System;
using System.Collections.Generic;
using NotIfc;
using System.Linq;
using NotIfc.Ifc4;
using Obtevia;
namespace NotIfc.Ifc4
{
	// Type
	public sealed class IfcFillAreaStyleHatching : IfcGeometricRepresentationItem, IIfcFillStyleSelect
	{
		/// <summary>
		/// Each of the four reference fields holds an IfcId inside an Entry that may be Null.
		/// StartOfNextHatchLine is the only one parsed and written as a select.
		/// </summary>
		public readonly Entry<IfcId> HatchLineAppearance;
		public readonly Entry<IfcId> StartOfNextHatchLine;
		public readonly Entry<IfcId> PointOfReferenceHatchLine;
		public readonly Entry<IfcId> PatternStart;
		/// <summary>
		/// The only non-reference field: it is hashed and compared by value, copied unchanged by
		/// both copy methods, and never mapped or followed.
		/// </summary>
		public readonly Entry<double> HatchLineAngle;
		public override IfcClassId ClassId() => IfcClassId.IfcFillAreaStyleHatching;
		/// <summary>
		/// Computes the content hash from all five fields, then registers the object through
		/// AddToDatabase; the result must not be added to the database again.
		/// </summary>
		public IfcFillAreaStyleHatching( IfcDatabase database, IfcId id , Entry<IfcId> hatchLineAppearance_1 , Entry<IfcId> startOfNextHatchLine_2 , Entry<IfcId> pointOfReferenceHatchLine_3 , Entry<IfcId> patternStart_4 , Entry<double> hatchLineAngle_5 ) :
			this( database, id, hatchLineAppearance_1, startOfNextHatchLine_2, pointOfReferenceHatchLine_3, patternStart_4, hatchLineAngle_5, ComputeContentHash(hatchLineAppearance_1, startOfNextHatchLine_2, pointOfReferenceHatchLine_3, patternStart_4, hatchLineAngle_5 ) ) { AddToDatabase();}
		/// <summary>
		/// Does not register the object and takes a hash computed elsewhere. It serves both probes
		/// with a null database and new records that Spawn and SpawnDeepCopyTo add themselves. The
		/// base receives no name here.
		/// </summary>
		IfcFillAreaStyleHatching( IfcDatabase database, IfcId id , Entry<IfcId> hatchLineAppearance_1 , Entry<IfcId> startOfNextHatchLine_2 , Entry<IfcId> pointOfReferenceHatchLine_3 , Entry<IfcId> patternStart_4 , Entry<double> hatchLineAngle_5, uint contentHash ) :
			base( database, id , contentHash)
		{
			HatchLineAppearance = hatchLineAppearance_1;
			StartOfNextHatchLine = startOfNextHatchLine_2;
			PointOfReferenceHatchLine = pointOfReferenceHatchLine_3;
			PatternStart = patternStart_4;
			HatchLineAngle = hatchLineAngle_5;
		}
		/// <summary>
		/// Returns an existing equal record when the database reports one, choosing the lowest
		/// matching id (matches 30 and 12 give 12). Otherwise it creates a record with id
		/// MaxIfcId() + 1, for example 42 when the maximum is 41, and registers it.
		/// </summary>
		public static IfcFillAreaStyleHatching Spawn( IfcDatabase db ,Entry<IfcId> hatchLineAppearance_1 , Entry<IfcId> startOfNextHatchLine_2 , Entry<IfcId> pointOfReferenceHatchLine_3 , Entry<IfcId> patternStart_4 , Entry<double> hatchLineAngle_5 )
		{
			uint computedContentHash = ComputeContentHash(hatchLineAppearance_1, startOfNextHatchLine_2, pointOfReferenceHatchLine_3, patternStart_4, hatchLineAngle_5 );
			// The probe has no database and a null id; it exists only to hand ExistingIfcId the
			// content and hash to search by.
			IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcFillAreaStyleHatching( null, IfcId.Null, hatchLineAppearance_1, startOfNextHatchLine_2, pointOfReferenceHatchLine_3, patternStart_4, hatchLineAngle_5, computedContentHash ));
			if ( existing != null) return (IfcFillAreaStyleHatching)db.GetObject( new IfcId(existing.Select(x => x.Id).Min()));
			else
			{
				IfcFillAreaStyleHatching self = new IfcFillAreaStyleHatching( db, new IfcId(db.MaxIfcId() + 1), hatchLineAppearance_1, startOfNextHatchLine_2, pointOfReferenceHatchLine_3, patternStart_4, hatchLineAngle_5, computedContentHash );
				self.AddToDatabase();
				return self;
			}
		}
		/// <summary>
		/// Reads positions 0 to 4 in field order, and any missing position is read as "$". If data
		/// holds only three strings, PatternStart and HatchLineAngle both get "$". Each failure is
		/// logged with the id and raw text, sets success to false and substitutes a Null entry, so
		/// the object is still built.
		/// </summary>
		public static (bool, IfcBase) TryFillAreaStyleHatchingFromIfcString( IfcDatabase database, IfcId id, Obtevia.QGuid guid_, List<string> data )
		{
			bool success = true;
			string sHatchLineAppearanceIfcCurveStyleFont = 0 < data.Count ? data[0] : "$";
			Entry<IfcId> HatchLineAppearance;
			if ( ! ImportIO.TryFromIfcString( sHatchLineAppearanceIfcCurveStyleFont, out HatchLineAppearance ) )
			{
				success = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcFillAreaStyleHatching " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + sHatchLineAppearanceIfcCurveStyleFont );
				HatchLineAppearance = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}
			string sStartOfNextHatchLineSELECT = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> StartOfNextHatchLine;
			// Only this field uses the select reader, which is given database; the other
			// references use the plain id reader.
			if ( ! ImportIO.TrySelectFromIfcString( sStartOfNextHatchLineSELECT, database, out StartOfNextHatchLine ) )
			{
				success = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcFillAreaStyleHatching " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<SELECT (IfcId)> from " + sStartOfNextHatchLineSELECT );
				StartOfNextHatchLine = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}
			string sPointOfReferenceHatchLineIfcCartesianPoint = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> PointOfReferenceHatchLine;
			if ( ! ImportIO.TryFromIfcString( sPointOfReferenceHatchLineIfcCartesianPoint, out PointOfReferenceHatchLine ) )
			{
				success = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcFillAreaStyleHatching " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + sPointOfReferenceHatchLineIfcCartesianPoint );
				PointOfReferenceHatchLine = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}
			string sPatternStartIfcCartesianPoint = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> PatternStart;
			if ( ! ImportIO.TryFromIfcString( sPatternStartIfcCartesianPoint, out PatternStart ) )
			{
				success = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcFillAreaStyleHatching " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + sPatternStartIfcCartesianPoint );
				PatternStart = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}
			string sHatchLineAngleBOXED_REAL = 4 < data.Count ? data[4] : "$";
			Entry<double> HatchLineAngle;
			if ( ! ImportIO.TryFromIfcString( sHatchLineAngleBOXED_REAL, out HatchLineAngle ) )
			{
				success = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcFillAreaStyleHatching " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<double> from " + sHatchLineAngleBOXED_REAL );
				// A failed angle becomes a Null entry carrying 0.
				HatchLineAngle = new Entry<double>( DataEntry.Null, 0 );
			}
			// Built with the public constructor, so the record is added to database even when
			// success is false.
			return ( success, new IfcFillAreaStyleHatching( database, id, HatchLineAppearance, StartOfNextHatchLine, PointOfReferenceHatchLine, PatternStart, HatchLineAngle ) );
		}
		public override string ToString()
		{
			// Writes the fields in parse order; StartOfNextHatchLine uses the select writer with
			// Database, matching its parsing.
			return ImportIO.ToIfcString( IfcId ) + "= IFCFILLAREASTYLEHATCHING(" + ImportIO.ToIfcString( HatchLineAppearance ) + "," + ImportIO.SelectToIfcString( StartOfNextHatchLine, Database ) + "," + ImportIO.ToIfcString( PointOfReferenceHatchLine ) + "," + ImportIO.ToIfcString( PatternStart ) + "," + ImportIO.ToIfcString( HatchLineAngle ) + ");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// A field contributes its id only when its entry holds a value and that id is not
			// null. Only these four fields are reported, in declaration order, and HatchLineAngle
			// never is.
			if ( HatchLineAppearance.Data == DataEntry.Value )
			{
				IfcId id = (IfcId)HatchLineAppearance.Value;
				if ( ! id.IsNull)
					yield return (IfcId)HatchLineAppearance.Value;
			}
			if ( StartOfNextHatchLine.Data == DataEntry.Value )
			{
				IfcId id = (IfcId)StartOfNextHatchLine.Value;
				if ( ! id.IsNull)
					yield return (IfcId)StartOfNextHatchLine.Value;
			}
			if ( PointOfReferenceHatchLine.Data == DataEntry.Value )
			{
				IfcId id = (IfcId)PointOfReferenceHatchLine.Value;
				if ( ! id.IsNull)
					yield return (IfcId)PointOfReferenceHatchLine.Value;
			}
			if ( PatternStart.Data == DataEntry.Value )
			{
				IfcId id = (IfcId)PatternStart.Value;
				if ( ! id.IsNull)
					yield return (IfcId)PatternStart.Value;
			}
		}
		public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other  )
		{
			// The own id and all four references are translated through map, and the angle is
			// copied unchanged. The public constructor registers the copy in other.
			IfcId mapperId = SharedExtensions.IfcIdCopy( IfcId, map);
			Entry<IfcId> mapperHatchLineAppearance_1 = ImportExtensions.IfcIdCopy( HatchLineAppearance, map );
			Entry<IfcId> mapperStartOfNextHatchLine_2 = ImportExtensions.IfcIdCopy( StartOfNextHatchLine, map );
			Entry<IfcId> mapperPointOfReferenceHatchLine_3 = ImportExtensions.IfcIdCopy( PointOfReferenceHatchLine, map );
			Entry<IfcId> mapperPatternStart_4 = ImportExtensions.IfcIdCopy( PatternStart, map );
			new IfcFillAreaStyleHatching( other, mapperId, mapperHatchLineAppearance_1, mapperStartOfNextHatchLine_2, mapperPointOfReferenceHatchLine_3, mapperPatternStart_4, HatchLineAngle );
		}
		public override void SpawnDeepCopyTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns )
		{
			// A source id already in map was handled earlier, so it is skipped and map keeps one
			// target per source.
			if ( ! map.ContainsKey( IfcId ) )
			{
				// Each reference is spawned into target before this record, so the hash and probe
				// below are built from target ids, not source ids.
				Entry<IfcId> mapperHatchLineAppearance_1 = ImportExtensions.IfcIdSpawn( HatchLineAppearance, Database, thisAddOns, target, targetAddOns, map );
				Entry<IfcId> mapperStartOfNextHatchLine_2 = ImportExtensions.IfcIdSpawn( StartOfNextHatchLine, Database, thisAddOns, target, targetAddOns, map );
				Entry<IfcId> mapperPointOfReferenceHatchLine_3 = ImportExtensions.IfcIdSpawn( PointOfReferenceHatchLine, Database, thisAddOns, target, targetAddOns, map );
				Entry<IfcId> mapperPatternStart_4 = ImportExtensions.IfcIdSpawn( PatternStart, Database, thisAddOns, target, targetAddOns, map );
				uint computedContentHash = ComputeContentHash(mapperHatchLineAppearance_1, mapperStartOfNextHatchLine_2, mapperPointOfReferenceHatchLine_3, mapperPatternStart_4, HatchLineAngle );
				// Candidates share the content hash but may still differ deeper, so each is
				// checked with DeepEquals below.
				IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcFillAreaStyleHatching( null, IfcId.Null, mapperHatchLineAppearance_1, mapperStartOfNextHatchLine_2, mapperPointOfReferenceHatchLine_3, mapperPatternStart_4, HatchLineAngle, computedContentHash ));
				if ( existing != null)
				{
					// Candidates are tried in ascending id order, so the lowest deep-equal record
					// in target is reused and recorded in map.
					foreach ( IfcId id in existing.OrderBy( x => x.Id))
					{
						IfcFillAreaStyleHatching instance = (IfcFillAreaStyleHatching)target.GetObject(id);
						if ( DeepEquals( thisAddOns, instance, targetAddOns, false ) )
						{
							map.Add( IfcId, id);
							return;
						}
					}
				}
				// No deep-equal candidate was found, so a new record gets the next free id in
				// target and is registered explicitly.
				IfcFillAreaStyleHatching self = new IfcFillAreaStyleHatching( target, new IfcId(target.MaxIfcId() + 1), mapperHatchLineAppearance_1, mapperStartOfNextHatchLine_2, mapperPointOfReferenceHatchLine_3, mapperPatternStart_4, HatchLineAngle , computedContentHash);
				self.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so each add-on can hook onto
				// self.IfcId.
				map.Add( IfcId, self.IfcId );
				if ( thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
					foreach ( IfcBase addon in addOns.Select( id => Database.GetObject(id)).Where( x => x != null))
						addon.SpawnAddOnTo( map, thisAddOns, target, targetAddOns, self.IfcId);
			}
		}
		/// <summary>
		/// Does nothing; AddOnTo likewise reports no hosts for this type.
		/// </summary>
		public override void SpawnAddOnTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId )
		{
		}
		public override bool SameData( IIfcBase item )
		{
			return SameContent( item);
		}
		public override bool SameContent( IIfcBase item )
		{
			// Shallow check: all five entries are compared with ==, with no lookup of the
			// referenced records.
			if ( item != null && item is IfcFillAreaStyleHatching x)
				return
					HatchLineAppearance == x.HatchLineAppearance &&
					StartOfNextHatchLine == x.StartOfNextHatchLine &&
					PointOfReferenceHatchLine == x.PointOfReferenceHatchLine &&
					PatternStart == x.PatternStart &&
					HatchLineAngle == x.HatchLineAngle;
			return false;
		}
		/// <summary>
		/// Adds the five fields to the CRC32 in declaration order. Every stored or probe hash of
		/// this type comes from here, so changing the fields or their order changes all hashes.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> hatchLineAppearance_1, Entry<IfcId> startOfNextHatchLine_2, Entry<IfcId> pointOfReferenceHatchLine_3, Entry<IfcId> patternStart_4, Entry<double> hatchLineAngle_5)
		{
			Crc32 crc32 = new Crc32();
			ImportIO.Add( crc32, hatchLineAppearance_1 );
			ImportIO.Add( crc32, startOfNextHatchLine_2 );
			ImportIO.Add( crc32, pointOfReferenceHatchLine_3 );
			ImportIO.Add( crc32, patternStart_4 );
			ImportIO.Add( crc32, hatchLineAngle_5 );
			return crc32.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// The four references are hashed through the records they point to in Database, the angle
		/// by value. The hash of this object's own add-on list (null when absent) is added last.
		/// </summary>
		public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns , bool callAsAddOn )
		{
			Crc32 crc32 = new Crc32();
			ImportDeepComparison.AddDeepHash( crc32, Database, HatchLineAppearance, addOns );
			ImportDeepComparison.AddDeepHash( crc32, Database, StartOfNextHatchLine, addOns );
			ImportDeepComparison.AddDeepHash( crc32, Database, PointOfReferenceHatchLine, addOns );
			ImportDeepComparison.AddDeepHash( crc32, Database, PatternStart, addOns );
			ImportIO.Add( crc32, HatchLineAngle );
			List<IfcId> ownAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> l) ? l : null;
			crc32.Add( SharedDeepComparison.DeepHashExpressSet( Database, ownAddOns, addOns, true) );
			return crc32.Inverse;
		}
		/// <summary>
		/// Returns at the first difference: type, then each reference resolved in each object's own
		/// database, then the angle. It ends by comparing the add-on lists looked up by each side's
		/// id.
		/// </summary>
		public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns , IIfcBase item , Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
		{
			if ( item == null ) return false;
			if ( ! ( item is IfcFillAreaStyleHatching x ) ) return false;
			if ( ! ImportDeepComparison.DeepEquals( Database, HatchLineAppearance, thisAddOns, x.Database, x.HatchLineAppearance, itemAddOns ) ) return false;
			if ( ! ImportDeepComparison.DeepEquals( Database, StartOfNextHatchLine, thisAddOns, x.Database, x.StartOfNextHatchLine, itemAddOns ) ) return false;
			if ( ! ImportDeepComparison.DeepEquals( Database, PointOfReferenceHatchLine, thisAddOns, x.Database, x.PointOfReferenceHatchLine, itemAddOns ) ) return false;
			if ( ! ImportDeepComparison.DeepEquals( Database, PatternStart, thisAddOns, x.Database, x.PatternStart, itemAddOns ) ) return false;
			if ( ! ( HatchLineAngle == x.HatchLineAngle ) ) return false;
			List<IfcId> first = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> l_1 ) ? l_1 : null;
			List<IfcId> second = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> l_2 ) ? l_2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet( Database, first, thisAddOns, x.Database, second, itemAddOns, true);
		}
	}
}
