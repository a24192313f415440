/*
 * Holds one curve bounded surface record: a basis surface id, a set of boundary ids and an
 * ImplicitOuter flag, each wrapped in an Entry. Parsing, Spawn and AddCopyTo create it, and the
 * public constructor registers it in its database while the private constructor only stores
 * fields. The hash, equality and deep comparison methods cover the three fields in declaration
 * order, treating the boundary set with the ExpressSet helpers.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcCurveBoundedSurface : IfcBoundedSurface
	{
		public readonly Entry< IfcId > BasisSurface;
		public readonly Entry< ReadOnlyCollection< IfcId > > Boundaries;
		public readonly Entry< Boolean > ImplicitOuter;
		public override IfcClassId ClassId() { return IfcClassId.IfcCurveBoundedSurface; }
		/// <summary>
		/// Registers the object through AddToDatabase once the fields and content hash are set.
		/// </summary>
		public IfcCurveBoundedSurface( IfcDatabase database, IfcId id, Entry< IfcId > basisSurface_1, Entry< ReadOnlyCollection< IfcId > > boundaries_2, Entry< Boolean > implicitOuter_3 )
			: this( database, id, basisSurface_1, boundaries_2, implicitOuter_3, ComputeContentHash( basisSurface_1, boundaries_2, implicitOuter_3 ) )
		{
			AddToDatabase();
		}
		/// <summary>
		/// Stores fields only, so Spawn can build an unregistered probe with a null database.
		/// </summary>
		private IfcCurveBoundedSurface( IfcDatabase database, IfcId id, Entry< IfcId > basisSurface_1, Entry< ReadOnlyCollection< IfcId > > boundaries_2, Entry< Boolean > implicitOuter_3, UInt32 contentHash )
			: base( database, id, contentHash )
		{
			this.BasisSurface = basisSurface_1;
			this.Boundaries = boundaries_2;
			this.ImplicitOuter = implicitOuter_3;
		}

		public static IfcCurveBoundedSurface Spawn( IfcDatabase db, Entry< IfcId > basisSurface_1, Entry< ReadOnlyCollection< IfcId > > boundaries_2, Entry< Boolean > implicitOuter_3 )
		{
			uint hash = ComputeContentHash( basisSurface_1, boundaries_2, implicitOuter_3 );
			// The probe carries IfcId.Null and no database and exists only for this lookup.
			IEnumerable<IfcId> similar = db.ExistingIfcId( new IfcCurveBoundedSurface( null, IfcId.Null, basisSurface_1, boundaries_2, implicitOuter_3, hash ) );
			if( similar != null )
				return ( IfcCurveBoundedSurface ) db.GetObject( new IfcId( similar.Select( x => x.Id ).Min() ) );

			// Takes one past the current maximum id, then registers explicitly because the private
			// constructor does not.
			IfcCurveBoundedSurface ifcCurveBoundedSurface = new IfcCurveBoundedSurface( db, new IfcId( db.MaxIfcId() + 1 ), basisSurface_1, boundaries_2, implicitOuter_3, hash );
			ifcCurveBoundedSurface.AddToDatabase();
			return ifcCurveBoundedSurface;
		}
		/// <summary>
		/// Parses the three arguments by position, using "$" when the list is short. A failure is
		/// logged, replaced by a Null entry (an empty collection for the set, false for the flag)
		/// and clears the success flag, while the object is still built and registered.
		/// </summary>
		public static (bool, IfcBase) TryCurveBoundedSurfaceFromIfcString( IfcDatabase database, IfcId id, QGuid quid, List< string > data )
		{
			bool success = true;
			string arg;
			// 0: Entry<IfcId>
			arg = data.Count > 0 ? data[ 0 ] : "$";
			Entry< IfcId > basisSurface_1;
			if( !ImportIO.TryFromIfcString( arg, out basisSurface_1 ) )
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcCurveBoundedSurface " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg );
				basisSurface_1 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			// 1: Entry<ReadOnlyCollection<IfcId>>
			arg = data.Count > 1 ? data[ 1 ] : "$";
			Entry< ReadOnlyCollection< IfcId > > boundaries_2;
			if( !ImportIO.TryFromIfcString( arg, out boundaries_2 ) )
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcCurveBoundedSurface " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + arg );
				boundaries_2 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
			}

			// 2: Entry<Boolean>
			arg = data.Count > 2 ? data[ 2 ] : "$";
			Entry< Boolean > implicitOuter_3;
			if( !ImportIO.TryFromIfcString( arg, out implicitOuter_3 ) )
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcCurveBoundedSurface " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + arg );
				implicitOuter_3 = new Entry<Boolean>( DataEntry.Null, false );
			}

			return (success, new IfcCurveBoundedSurface( database, id, basisSurface_1, boundaries_2, implicitOuter_3 ));
		}
		public override String ToString()
		{
			return this.IfcId.ToIfcString() + "= IFCCURVEBOUNDEDSURFACE(" + BasisSurface.ToIfcString() + "," + Boundaries.ToIfcString() + "," + ImplicitOuter.ToIfcString() + ");";
		}
		/// <summary>
		/// Yields the basis surface id if present and non-null, then each non-null boundary id;
		/// ImplicitOuter is a plain flag and yields nothing.
		/// </summary>
		public override IEnumerable< IfcId > ReferencedIfcIds()
		{
			if( BasisSurface.Data == DataEntry.Value ) { IfcId id = BasisSurface.Value; if( !id.IsNull ) yield return BasisSurface.Value; }
			
			if( Boundaries.Data == DataEntry.Value && Boundaries.Value != null ) 
				foreach( IfcId id in Boundaries.Value.Where( id => !id.IsNull ) )
					yield return id;
		}
		/// <summary>
		/// Only the id fields are remapped through map; ImplicitOuter is passed to the copy
		/// unchanged.
		/// </summary>
		public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
		{
			IfcId newId = SharedExtensions.IfcIdCopy( this.IfcId, map );
			Entry< IfcId > basisSurface_1 = ImportExtensions.IfcIdCopy( BasisSurface, map );
			Entry< ReadOnlyCollection< IfcId > > boundaries_2 = ImportExtensions.IfcIdCopy( Boundaries, map );
			new IfcCurveBoundedSurface( other, newId, basisSurface_1, boundaries_2, ImplicitOuter );
		}
		public override bool SameData( IIfcBase item )
		{
			return this.SameContent( item );
		}
		public override bool SameContent( IIfcBase item )
		{
			// The boundary set is compared with ContentEqualsExpressSet, and the other two fields
			// with ==.
			if( item != null && item is IfcCurveBoundedSurface s && BasisSurface == s.BasisSurface && Boundaries.ContentEqualsExpressSet( s.Boundaries ) && ImplicitOuter == s.ImplicitOuter )
				return true;
			return false;
		}

		/// <summary>
		/// The order basis surface, boundaries, flag is part of the hash value, so reordering these
		/// calls changes it.
		/// </summary>
		private static uint ComputeContentHash( Entry< IfcId > basisSurface_1, Entry< ReadOnlyCollection< IfcId > > boundaries_2, Entry< Boolean > implicitOuter_3 )
		{
			var crc32 = new Crc32();
			crc32.Add( basisSurface_1 );
			crc32.AddExpressSet( boundaries_2 );
			crc32.Add( implicitOuter_3 );
			return crc32.Inverse;
		}

		public override IEnumerable< IfcId > AddOnTo()
		{
			return Enumerable.Empty< IfcId >();
		}
		/// <summary>
		/// References are hashed through AddDeepHash with the database, the flag is added directly,
		/// and this object's add-on list is folded in last.
		/// </summary>
		public override UInt32 DeepHash( Dictionary< IfcId, List< IfcId > > addOns, bool callAsAddOn )
		{
			var crc32 = new Crc32();

			// BasisSurface : IfcId
			crc32.AddDeepHash( this.Database, BasisSurface, addOns );
			// Boundaries : SET [ 0:? ] of IfcId
			crc32.AddDeepHashExpressSet( this.Database, Boundaries, addOns );
			// ImplicitOuter : BOOLEAN
			crc32.Add( ImplicitOuter );

			List< IfcId > value = null;
			if( addOns != null ) addOns.TryGetValue( this.IfcId, out value );
			crc32.Add( this.Database.DeepHashExpressSet( value, addOns, true ) );

			return crc32.Inverse;
		}
		/// <summary>
		/// Uses the same field order as DeepHash, compares the flag with !=, and finishes by
		/// comparing the add-on lists found under each object's own id.
		/// </summary>
		public override bool DeepEquals( Dictionary< IfcId, List< IfcId > > thisAddOns, IIfcBase item, Dictionary< IfcId, List< IfcId > > itemAddOns, bool callAsAddOn )
		{
			if( item == null ) return false;
			if( !(item is IfcCurveBoundedSurface t) ) return false;

			// BasisSurface : IfcId
			if( !this.Database.DeepEquals( this.BasisSurface, thisAddOns, t.Database, t.BasisSurface, itemAddOns ) ) return false;
			// Boundaries : SET [ 0:? ] of IfcId
			if( !this.Database.DeepEqualsExpressSet( this.Boundaries, thisAddOns, t.Database, t.Boundaries, itemAddOns ) ) return false;
			// ImplicitOuter : BOOLEAN
			if( this.ImplicitOuter != t.ImplicitOuter ) return false;

			// extended
			List<IfcId> thisAddOn = null, itemAddOn = null;
			if( thisAddOns != null ) thisAddOns.TryGetValue( this.IfcId, out thisAddOn );
			if( itemAddOns != null ) itemAddOns.TryGetValue( t.IfcId, out itemAddOn );
			if( !Database.DeepEqualsExpressSet( thisAddOn, thisAddOns, t.Database, itemAddOn, itemAddOns, true ) ) return false;

			return true;
		}
	}
}
