/*
 * Holds one curve segment record: a transition code, which is passed to and read back from the
 * base IfcSegment, plus four reference entries for placement, segment start, segment length and
 * parent curve. Segment start and segment length are SELECT values stored as IfcId, so both
 * parsing and output need the database. Spawn reuses a matching object, the public constructor
 * registers new ones, and AddCopyTo remaps references into another database. The content hash and
 * DeepHash both add the transition code as raw bytes before the four references.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcCurveSegment : IfcSegment
	{
		public readonly Entry< IfcId > Placement;
		public readonly Entry< IfcId > SegmentStart;
		public readonly Entry< IfcId > SegmentLength;
		public readonly Entry< IfcId > ParentCurve;
		public override IfcClassId ClassId() { return IfcClassId.IfcCurveSegment; }
		/// <summary>
		/// Hashes all five fields, including the transition code, and then registers the object
		/// with AddToDatabase.
		/// </summary>
		public IfcCurveSegment( IfcDatabase database, IfcId id, Entry< IfcTransitionCode > transition_1, Entry< IfcId > placement_2, Entry< IfcId > segmentStart_3, Entry< IfcId > segmentLength_4, Entry< IfcId > parentCurve_5 )
			: this( database, id, transition_1, placement_2, segmentStart_3, segmentLength_4, parentCurve_5, ComputeContentHash( transition_1, placement_2, segmentStart_3, segmentLength_4, parentCurve_5 ) )
		{
			AddToDatabase();
		}
		/// <summary>
		/// The transition code goes to the base constructor and is read later through Transition;
		/// this constructor never registers the object.
		/// </summary>
		private IfcCurveSegment( IfcDatabase database, IfcId id, Entry< IfcTransitionCode > transition_1, Entry< IfcId > placement_2, Entry< IfcId > segmentStart_3, Entry< IfcId > segmentLength_4, Entry< IfcId > parentCurve_5, UInt32 contentHash )
			: base( database, id, transition_1, contentHash )
		{
			this.Placement = placement_2;
			this.SegmentStart = segmentStart_3;
			this.SegmentLength = segmentLength_4;
			this.ParentCurve = parentCurve_5;
		}

		/// <summary>
		/// Looks up a match with an unregistered probe and returns the lowest matching Id.
		/// Otherwise it creates an object with id MaxIfcId()+1, so the object after id 40 gets 41,
		/// and registers it.
		/// </summary>
		public static IfcCurveSegment Spawn( IfcDatabase db, Entry< IfcTransitionCode > transition_1, Entry< IfcId > placement_2, Entry< IfcId > segmentStart_3, Entry< IfcId > segmentLength_4, Entry< IfcId > parentCurve_5 )
		{
			uint hash = ComputeContentHash( transition_1, placement_2, segmentStart_3, segmentLength_4, parentCurve_5 );
			IEnumerable<IfcId> similar = db.ExistingIfcId( new IfcCurveSegment( null, IfcId.Null, transition_1, placement_2, segmentStart_3, segmentLength_4, parentCurve_5, hash ) );
			if( similar != null )
				return ( IfcCurveSegment ) db.GetObject( new IfcId( similar.Select( x => x.Id ).Min() ) );

			IfcCurveSegment ifcCurveSegment = new IfcCurveSegment( db, new IfcId( db.MaxIfcId() + 1 ), transition_1, placement_2, segmentStart_3, segmentLength_4, parentCurve_5, hash );
			ifcCurveSegment.AddToDatabase();
			return ifcCurveSegment;
		}
		/// <summary>
		/// Parses five arguments by position, with "$" for any missing one. A failed transition
		/// falls back to IfcTransitionCode.NULL and a failed reference to IfcId.Null, each marked
		/// as a Null entry and logged, with the success flag cleared. The object is built and
		/// registered even when parsing fails.
		/// </summary>
		public static (bool, IfcBase) TryCurveSegmentFromIfcString( IfcDatabase database, IfcId id, QGuid quid, List< string > data )
		{
			bool success = true;
			string arg;
			// 0: Entry<IfcTransitionCode>
			arg = data.Count > 0 ? data[ 0 ] : "$";
			Entry< IfcTransitionCode > transition_1;
			if( !ImportIO.TryFromIfcString( arg, out transition_1 ) )
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcCurveSegment " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcTransitionCode> from " + arg );
				transition_1 = new Entry<IfcTransitionCode>( DataEntry.Null, IfcTransitionCode.NULL );
			}

			// 1: Entry<IfcId>
			arg = data.Count > 1 ? data[ 1 ] : "$";
			Entry< IfcId > placement_2;
			if( !ImportIO.TryFromIfcString( arg, out placement_2 ) )
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcCurveSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg );
				placement_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			// 2: Entry<SELECT (IfcId)>
			arg = data.Count > 2 ? data[ 2 ] : "$";
			Entry< IfcId > segmentStart_3;
			// SELECT arguments go through TrySelectFromIfcString with the database, unlike the
			// plain reference fields.
			if( !ImportIO.TrySelectFromIfcString( arg, database, out segmentStart_3 ) )
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcCurveSegment " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + arg );
				segmentStart_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			// 3: Entry<SELECT (IfcId)>
			arg = data.Count > 3 ? data[ 3 ] : "$";
			Entry< IfcId > segmentLength_4;
			if( !ImportIO.TrySelectFromIfcString( arg, database, out segmentLength_4 ) )
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcCurveSegment " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + arg );
				segmentLength_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			// 4: Entry<IfcId>
			arg = data.Count > 4 ? data[ 4 ] : "$";
			Entry< IfcId > parentCurve_5;
			if( !ImportIO.TryFromIfcString( arg, out parentCurve_5 ) )
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcCurveSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg );
				parentCurve_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			return (success, new IfcCurveSegment( database, id, transition_1, placement_2, segmentStart_3, segmentLength_4, parentCurve_5 ));
		}
		public override String ToString()
		{
			// Writes SegmentStart and SegmentLength with SelectToIfcString and the database,
			// mirroring how they are parsed.
			return this.IfcId.ToIfcString() + "= IFCCURVESEGMENT(" + Transition.ToIfcString() + "," + Placement.ToIfcString() + "," + SegmentStart.SelectToIfcString( Database ) + "," + SegmentLength.SelectToIfcString( Database ) + "," + ParentCurve.ToIfcString() + ");";
		}
		/// <summary>
		/// Yields each of the four references that holds a non-null value, in field order; the
		/// transition code is not a reference.
		/// </summary>
		public override IEnumerable< IfcId > ReferencedIfcIds()
		{
			{ IfcId id; if( Placement.Data == DataEntry.Value && !(id = Placement.Value).IsNull ) yield return Placement.Value; }
			{ IfcId id; if( SegmentStart.Data == DataEntry.Value && !(id = SegmentStart.Value).IsNull ) yield return SegmentStart.Value; }
			{ IfcId id; if( SegmentLength.Data == DataEntry.Value && !(id = SegmentLength.Value).IsNull ) yield return SegmentLength.Value; }
			{ IfcId id; if( ParentCurve.Data == DataEntry.Value && !(id = ParentCurve.Value).IsNull ) yield return ParentCurve.Value; }
		}
		/// <summary>
		/// Remaps the id and the four references through map, and passes Transition unchanged to
		/// the copy.
		/// </summary>
		public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
		{
			IfcId newId = SharedExtensions.IfcIdCopy( this.IfcId, map );
			Entry< IfcId > placement_2 = ImportExtensions.IfcIdCopy( Placement, map );
			Entry< IfcId > segmentStart_3 = ImportExtensions.IfcIdCopy( SegmentStart, map );
			Entry< IfcId > segmentLength_4 = ImportExtensions.IfcIdCopy( SegmentLength, map );
			Entry< IfcId > parentCurve_5 = ImportExtensions.IfcIdCopy( ParentCurve, map );
			new IfcCurveSegment( other, newId, Transition, placement_2, segmentStart_3, segmentLength_4, parentCurve_5 );
		}
		public override bool SameData( IIfcBase item )
		{
			return this.SameContent( item );
		}
		public override bool SameContent( IIfcBase item )
		{
			// All five fields are compared with ==; there is no collection field here.
			if( item != null && item is IfcCurveSegment s && Transition == s.Transition && Placement == s.Placement && SegmentStart == s.SegmentStart && SegmentLength == s.SegmentLength && ParentCurve == s.ParentCurve )
				return true;
			return false;
		}

		/// <summary>
		/// Adds the Data byte first, and the transition value byte only when Data is Value. A Null
		/// transition therefore hashes the same whatever placeholder its Value holds, so NULL and
		/// any other code hash alike when absent.
		/// </summary>
		private static uint ComputeContentHash( Entry< IfcTransitionCode > transition_1, Entry< IfcId > placement_2, Entry< IfcId > segmentStart_3, Entry< IfcId > segmentLength_4, Entry< IfcId > parentCurve_5 )
		{
			var crc32 = new Crc32();
			crc32.Add( ( byte ) transition_1.Data );
			if( transition_1.Data == DataEntry.Value )
				crc32.Add( ( byte ) transition_1.Value );
			crc32.Add( placement_2 );
			crc32.Add( segmentStart_3 );
			crc32.Add( segmentLength_4 );
			crc32.Add( parentCurve_5 );
			return crc32.Inverse;
		}

		public override IEnumerable< IfcId > AddOnTo()
		{
			return Enumerable.Empty< IfcId >();
		}
		/// <summary>
		/// The transition code is hashed the same way as in ComputeContentHash. The four references
		/// go through AddDeepHash with the database, and this object's add-on list is folded in
		/// last.
		/// </summary>
		public override UInt32 DeepHash( Dictionary< IfcId, List< IfcId > > addOns, bool callAsAddOn )
		{
			var crc32 = new Crc32();

			// Transition : IfcTransitionCode
			crc32.Add( ( byte ) Transition.Data );
			if( Transition.Data == DataEntry.Value )
				crc32.Add( ( byte ) Transition.Value );
			// Placement : IfcId
			crc32.AddDeepHash( this.Database, Placement, addOns );
			// SegmentStart : IfcId
			crc32.AddDeepHash( this.Database, SegmentStart, addOns );
			// SegmentLength : IfcId
			crc32.AddDeepHash( this.Database, SegmentLength, addOns );
			// ParentCurve : IfcId
			crc32.AddDeepHash( this.Database, ParentCurve, addOns );

			List< IfcId > value = null;
			if( addOns != null ) addOns.TryGetValue( this.IfcId, out value );
			crc32.Add( this.Database.DeepHashExpressSet( value, addOns, true ) );

			return crc32.Inverse;
		}
		/// <summary>
		/// Compares Transition directly and then each reference across both databases, stopping at
		/// the first difference. It ends with the add-on lists found under each object's own id.
		/// </summary>
		public override bool DeepEquals( Dictionary< IfcId, List< IfcId > > thisAddOns, IIfcBase item, Dictionary< IfcId, List< IfcId > > itemAddOns, bool callAsAddOn )
		{
			if( item == null ) return false;
			if( !(item is IfcCurveSegment t) ) return false;

			// Transition : IfcTransitionCode
			if( this.Transition != t.Transition ) return false;
			// Placement : IfcId
			if( !this.Database.DeepEquals( this.Placement, thisAddOns, t.Database, t.Placement, itemAddOns ) ) return false;
			// SegmentStart : IfcId
			if( !this.Database.DeepEquals( this.SegmentStart, thisAddOns, t.Database, t.SegmentStart, itemAddOns ) ) return false;
			// SegmentLength : IfcId
			if( !this.Database.DeepEquals( this.SegmentLength, thisAddOns, t.Database, t.SegmentLength, itemAddOns ) ) return false;
			// ParentCurve : IfcId
			if( !this.Database.DeepEquals( this.ParentCurve, thisAddOns, t.Database, t.ParentCurve, itemAddOns ) ) return false;

			// extended
			List<IfcId> thisAddOn = null, itemAddOn = null;
			if( thisAddOns != null ) thisAddOns.TryGetValue( this.IfcId, out thisAddOn );
			if( itemAddOns != null ) itemAddOns.TryGetValue( t.IfcId, out itemAddOn );
			if( !Database.DeepEqualsExpressSet( thisAddOn, thisAddOns, t.Database, itemAddOn, itemAddOns, true ) ) return false;

			return true;
		}
	}
}
