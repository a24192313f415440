/*
 * Holds one curve bounded plane record in an IfcDatabase: a basis surface id, an outer boundary id
 * and a set of inner boundary ids, each wrapped in an Entry that records whether a value is
 * present. Objects come from parsing a STEP argument list, from Spawn, which reuses a matching
 * object, or from AddCopyTo into another database. The public constructor registers the object in
 * its database, while the private one only stores fields. The content hash, SameContent, DeepHash
 * and DeepEquals all cover the same three fields in the same order.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcCurveBoundedPlane : IfcBoundedSurface
	{
		public readonly Entry< IfcId > BasisSurface;
		public readonly Entry< IfcId > OuterBoundary;
		public readonly Entry< ReadOnlyCollection< IfcId > > InnerBoundaries;
		public override IfcClassId ClassId() { return IfcClassId.IfcCurveBoundedPlane; }
		/// <summary>
		/// Computes the content hash first and then calls AddToDatabase, so any object built
		/// through this constructor is already registered when it returns.
		/// </summary>
		public IfcCurveBoundedPlane( IfcDatabase database, IfcId id, Entry< IfcId > basisSurface_1, Entry< IfcId > outerBoundary_2, Entry< ReadOnlyCollection< IfcId > > innerBoundaries_3 )
			: this( database, id, basisSurface_1, outerBoundary_2, innerBoundaries_3, ComputeContentHash( basisSurface_1, outerBoundary_2, innerBoundaries_3 ) )
		{
			AddToDatabase();
		}
		/// <summary>
		/// Never calls AddToDatabase, which is what lets Spawn build a lookup probe with a null
		/// database.
		/// </summary>
		private IfcCurveBoundedPlane( IfcDatabase database, IfcId id, Entry< IfcId > basisSurface_1, Entry< IfcId > outerBoundary_2, Entry< ReadOnlyCollection< IfcId > > innerBoundaries_3, UInt32 contentHash )
			: base( database, id, contentHash )
		{
			this.BasisSurface = basisSurface_1;
			this.OuterBoundary = outerBoundary_2;
			this.InnerBoundaries = innerBoundaries_3;
		}

		/// <summary>
		/// Returns a matching object if ExistingIfcId reports one, otherwise creates and registers
		/// a new object.
		/// </summary>
		public static IfcCurveBoundedPlane Spawn( IfcDatabase db, Entry< IfcId > basisSurface_1, Entry< IfcId > outerBoundary_2, Entry< ReadOnlyCollection< IfcId > > innerBoundaries_3 )
		{
			uint hash = ComputeContentHash( basisSurface_1, outerBoundary_2, innerBoundaries_3 );
			// The probe has no database and IfcId.Null, and it goes through the private
			// constructor, so it only serves the lookup and is never registered.
			IEnumerable<IfcId> similar = db.ExistingIfcId( new IfcCurveBoundedPlane( null, IfcId.Null, basisSurface_1, outerBoundary_2, innerBoundaries_3, hash ) );
			if( similar != null )
				return ( IfcCurveBoundedPlane ) db.GetObject( new IfcId( similar.Select( x => x.Id ).Min() ) );

			// A new id is one past the current maximum, so with ids up to 40 the new object gets
			// 41, and AddToDatabase must follow because the private constructor does not register
			// it.
			IfcCurveBoundedPlane ifcCurveBoundedPlane = new IfcCurveBoundedPlane( db, new IfcId( db.MaxIfcId() + 1 ), basisSurface_1, outerBoundary_2, innerBoundaries_3, hash );
			ifcCurveBoundedPlane.AddToDatabase();
			return ifcCurveBoundedPlane;
		}
		/// <summary>
		/// Reads the three arguments by position, taking "$" for any missing one. A field that
		/// fails to parse is logged, set to a Null entry and clears the success flag, but the
		/// object is still built and registered, so callers must check the returned flag.
		/// </summary>
		public static (bool, IfcBase) TryCurveBoundedPlaneFromIfcString( IfcDatabase database, IfcId id, QGuid quid, List< string > data )
		{
			bool success = true;
			string arg;
			// 0: Entry<IfcId>
			arg = data.Count > 0 ? data[ 0 ] : "$";
			Entry< IfcId > basisSurface_1;
			if( !ImportIO.TryFromIfcString( arg, out basisSurface_1 ) )
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcCurveBoundedPlane " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg );
				basisSurface_1 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			// 1: Entry<IfcId>
			arg = data.Count > 1 ? data[ 1 ] : "$";
			Entry< IfcId > outerBoundary_2;
			if( !ImportIO.TryFromIfcString( arg, out outerBoundary_2 ) )
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcCurveBoundedPlane " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg );
				outerBoundary_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			// 2: Entry<ReadOnlyCollection<IfcId>>
			arg = data.Count > 2 ? data[ 2 ] : "$";
			Entry< ReadOnlyCollection< IfcId > > innerBoundaries_3;
			if( !ImportIO.TryFromIfcString( arg, out innerBoundaries_3 ) )
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcCurveBoundedPlane " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + arg );
				// A failed set falls back to ImportIO.EmptyIfcIdCollection rather than a null
				// value.
				innerBoundaries_3 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
			}

			return (success, new IfcCurveBoundedPlane( database, id, basisSurface_1, outerBoundary_2, innerBoundaries_3 ));
		}
		public override String ToString()
		{
			return this.IfcId.ToIfcString() + "= IFCCURVEBOUNDEDPLANE(" + BasisSurface.ToIfcString() + "," + OuterBoundary.ToIfcString() + "," + InnerBoundaries.ToIfcString() + ");";
		}
		/// <summary>
		/// Yields only ids whose entry holds a value and is not null: basis surface, then outer
		/// boundary, then each inner boundary. A Null or empty inner set adds nothing.
		/// </summary>
		public override IEnumerable< IfcId > ReferencedIfcIds()
		{
			{ IfcId id; if( BasisSurface.Data == DataEntry.Value && !(id = BasisSurface.Value).IsNull ) yield return BasisSurface.Value; }
			{ IfcId id; if( OuterBoundary.Data == DataEntry.Value && !(id = OuterBoundary.Value).IsNull ) yield return OuterBoundary.Value; }
			
			if( InnerBoundaries.Data == DataEntry.Value && InnerBoundaries.Value != null ) 
				foreach( IfcId id in InnerBoundaries.Value.Where( id => !id.IsNull ) )
					yield return id;
		}
		/// <summary>
		/// Rebuilds the object in the other database with its own id and all three reference fields
		/// translated through map; the public constructor registers the copy there.
		/// </summary>
		public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
		{
			IfcId newId = SharedExtensions.IfcIdCopy( this.IfcId, map );
			Entry< IfcId > basisSurface_1 = ImportExtensions.IfcIdCopy( BasisSurface, map );
			Entry< IfcId > outerBoundary_2 = ImportExtensions.IfcIdCopy( OuterBoundary, map );
			Entry< ReadOnlyCollection< IfcId > > innerBoundaries_3 = ImportExtensions.IfcIdCopy( InnerBoundaries, map );
			new IfcCurveBoundedPlane( other, newId, basisSurface_1, outerBoundary_2, innerBoundaries_3 );
		}
		public override bool SameData( IIfcBase item )
		{
			return this.SameContent( item );
		}
		/// <summary>
		/// The single ids are compared with ==, while the inner set goes through
		/// ContentEqualsExpressSet, as it goes through AddExpressSet in ComputeContentHash.
		/// </summary>
		public override bool SameContent( IIfcBase item )
		{
			if( item != null && item is IfcCurveBoundedPlane s && BasisSurface == s.BasisSurface && OuterBoundary == s.OuterBoundary && InnerBoundaries.ContentEqualsExpressSet( s.InnerBoundaries ) )
				return true;
			return false;
		}

		/// <summary>
		/// Feeds the fields into a CRC32 in declaration order and returns Inverse, so reordering
		/// these calls changes every computed hash.
		/// </summary>
		private static uint ComputeContentHash( Entry< IfcId > basisSurface_1, Entry< IfcId > outerBoundary_2, Entry< ReadOnlyCollection< IfcId > > innerBoundaries_3 )
		{
			var crc32 = new Crc32();
			crc32.Add( basisSurface_1 );
			crc32.Add( outerBoundary_2 );
			crc32.AddExpressSet( innerBoundaries_3 );
			return crc32.Inverse;
		}
		public override IEnumerable< IfcId > AddOnTo()
		{
			return Enumerable.Empty< IfcId >();
		}
		/// <summary>
		/// Each reference goes to AddDeepHash along with the database and addOns instead of being
		/// added as a raw entry. The hash of this object's add-on list is folded in last, and a
		/// missing key or a null addOns passes null to DeepHashExpressSet.
		/// </summary>
		public override UInt32 DeepHash( Dictionary< IfcId, List< IfcId > > addOns, bool callAsAddOn )
		{
			var crc32 = new Crc32();

			// BasisSurface : IfcId
			crc32.AddDeepHash( this.Database, BasisSurface, addOns );
			// OuterBoundary : IfcId
			crc32.AddDeepHash( this.Database, OuterBoundary, addOns );
			// InnerBoundaries : SET [ 0:? ] of IfcId
			crc32.AddDeepHashExpressSet( this.Database, InnerBoundaries, addOns );

			List< IfcId > value = null;
			if( addOns != null ) addOns.TryGetValue( this.IfcId, out value );
			crc32.Add( this.Database.DeepHashExpressSet( value, addOns, true ) );

			return crc32.Inverse;
		}
		/// <summary>
		/// Returns false for null or for another type. It then compares the fields across both
		/// databases in DeepHash order, and finally the add-on lists stored under each object's own
		/// id.
		/// </summary>
		public override bool DeepEquals( Dictionary< IfcId, List< IfcId > > thisAddOns, IIfcBase item, Dictionary< IfcId, List< IfcId > > itemAddOns, bool callAsAddOn )
		{
			if( item == null ) return false;
			if( !(item is IfcCurveBoundedPlane t) ) return false;

			// BasisSurface : IfcId
			if( !this.Database.DeepEquals( this.BasisSurface, thisAddOns, t.Database, t.BasisSurface, itemAddOns ) ) return false;
			// OuterBoundary : IfcId
			if( !this.Database.DeepEquals( this.OuterBoundary, thisAddOns, t.Database, t.OuterBoundary, itemAddOns ) ) return false;
			// InnerBoundaries : SET [ 0:? ] of IfcId
			if( !this.Database.DeepEqualsExpressSet( this.InnerBoundaries, thisAddOns, t.Database, t.InnerBoundaries, itemAddOns ) ) return false;

			// extended
			List<IfcId> thisAddOn = null, itemAddOn = null;
			if( thisAddOns != null ) thisAddOns.TryGetValue( this.IfcId, out thisAddOn );
			if( itemAddOns != null ) itemAddOns.TryGetValue( t.IfcId, out itemAddOn );
			if( !Database.DeepEqualsExpressSet( thisAddOn, thisAddOns, t.Database, itemAddOn, itemAddOns, true ) ) return false;

			return true;
		}
	}
}
