/*
 * Holds a vertex record with no attributes of its own in an IfcDatabase. New records come from the
 * public constructor, from Spawn, or from the text importer, and each new one is added to the
 * database once. Spawn first returns an equal record that already exists, if there is one. Shallow
 * matching uses SameContent and a fixed content hash. DeepHash and DeepEquals look only at the
 * add-on list stored under this record's IfcId.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Obtevia;
using ValueTuple = System.ValueTuple;
namespace NotIfc
{
	namespace Ifc4x3Add2
	{
		public class IfcVertex : IfcTopologicalRepresentationItem
		{
			#region Declarations

			public override IfcClassId ClassId() { return IfcClassId.IfcVertex; }

			#endregion

			#region IfcVertex

				public IfcVertex( IfcDatabase database
					, IfcId id ) : this( database, id, ComputeContentHash() )
				{
					AddToDatabase();
				}

			/// <summary>
			/// Builds the object without adding it to a database. Spawn uses it to make a throwaway
			/// probe with a null database and a null id.
			/// </summary>
			protected IfcVertex( IfcDatabase database
				, IfcId id
				, uint contentHash ) : base( database, id, contentHash )
			{
			}

			public static IfcVertex Spawn( IfcDatabase db )
			{
				uint contentHash = ComputeContentHash( );
				var existing = db.ExistingIfcId( new IfcVertex( null, NotIfc.IfcId.Null, contentHash ) );
				// When equal records already exist, the one with the smallest Id is returned; for
				// example, matches #12 and #7 return #7.
				if ( existing != null )
					return (IfcVertex)db.GetObject( new IfcId( existing.Select( x => x.Id ).Min() ) );
				// With no match, the record takes the next id after the database's current
				// maximum, such as 41 when the highest is 40. It is added here because the
				// protected constructor does not add it.
				var r = new IfcVertex( db, new IfcId( db.MaxIfcId() + 1 ), contentHash );
				r.AddToDatabase();
				return r;
			}

			public static (bool, IfcBase) TryVertexFromIfcString( IfcDatabase database
				, IfcId id
				, QGuid globalId
				, List<string> data )
			{
				return ( true
					, new IfcVertex(
						database
						, id
						)
					);
			}

			#endregion

			#region Overrides

			public override string ToString() { return $"{IfcId.ToIfcString()}= IFCVERTEX(" + ");"; }

			public override IEnumerable<IfcId> ReferencedIfcIds()
			{
				yield break;
			}

			public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
			{
				var newIfcId = SharedExtensions.IfcIdCopy( IfcId, map );
				var newTarget = new IfcVertex( other,
					newIfcId
					);
			}

			public override bool SameData( IIfcBase item ) { return SameContent( item ); }

			public override bool SameContent( IIfcBase item )
			{
				// The ClassId test rejects derived records. An IfcVertexPoint passes the type test
				// but reports a different ClassId, so it never matches a plain vertex here.
				return item is IfcVertex typed ? IfcClassId.IfcVertex == typed.ClassId() : false;
			}

			private static uint ComputeContentHash()
			{
				// Every plain vertex gets this same content hash, a value with all 32 bits set.
				return ~0u;
			}

			#endregion

			#region DeepCopy support

			public override IEnumerable<IfcId> AddOnTo()
			{
				yield break;
			}

			public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
			{
				Crc32 c = new Crc32();

				var thisAddOn = ( addOns != null && addOns.TryGetValue( IfcId, out var x1 ) ) ? x1 : null;
				c.Add( SharedDeepComparison.DeepHashExpressSet( Database, thisAddOn, addOns, true ) );
				return c.Inverse;
			}

			public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
			{
				if ( item == null )
					return false;
				if ( !( item is IfcVertex typed ) )
					return false;
				if ( IfcClassId.IfcVertex != typed.ClassId() )
					return false;

				var lastAddOn = ( thisAddOns != null && thisAddOns.TryGetValue( IfcId, out var x2 ) ) ? x2 : null;
				var typedAddOn = ( itemAddOns != null && itemAddOns.TryGetValue( typed.IfcId, out var x3 ) ) ? x3 : null;
				if ( !SharedDeepComparison.DeepEqualsExpressSet( Database, lastAddOn, thisAddOns, typed.Database, typedAddOn, itemAddOns, true ) )
					return false;
				return true;
			}

			#endregion
		}
	} // end namespace Ifc4x3Add2
} // end namespace NotIfc
