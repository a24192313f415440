/*
 * Holds a vertex that carries one attribute, VertexGeometry, which refers to another record by
 * IfcId; it can be used wherever IIfcPointOrVertexPoint is accepted. It chains to IfcVertex's
 * protected constructor, so the record is added to the database once, after VertexGeometry is set.
 * That happens in this class's public constructor or in Spawn. Shallow matching uses a CRC-32
 * content hash of the entry together with SameContent. Deep matching follows the reference through
 * ImportDeepComparison and adds this record's add-on list.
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
		public sealed class IfcVertexPoint : IfcVertex, IIfcPointOrVertexPoint
		{
			#region Declarations

			public readonly Entry<IfcId> VertexGeometry;

			public override IfcClassId ClassId() { return IfcClassId.IfcVertexPoint; }

			#endregion

			#region IfcVertexPoint

				public IfcVertexPoint( IfcDatabase database
					, IfcId id
					, Entry<IfcId> vertexGeometry ) : this( database, id, vertexGeometry, ComputeContentHash( vertexGeometry ) )
				{
					AddToDatabase();
				}

			private IfcVertexPoint( IfcDatabase database
				, IfcId id
				, Entry<IfcId> vertexGeometry
				, uint contentHash ) : base( database, id, contentHash )
			{
				VertexGeometry = vertexGeometry;
			}

			public static IfcVertexPoint Spawn( IfcDatabase db
				, Entry<IfcId> vertexGeometry )
			{
				uint contentHash = ComputeContentHash( vertexGeometry );
				// The probe has a null database and a null id and is never added. If an equal
				// record exists, the one with the smallest id is returned instead of a new one.
				var existing = db.ExistingIfcId( new IfcVertexPoint( null, NotIfc.IfcId.Null, vertexGeometry, contentHash ) );
				if ( existing != null )
					return (IfcVertexPoint)db.GetObject( new IfcId( existing.Select( x => x.Id ).Min() ) );
				var r = new IfcVertexPoint( db, new IfcId( db.MaxIfcId() + 1 ), vertexGeometry, contentHash );
				r.AddToDatabase();
				return r;
			}

			public static (bool, IfcBase) TryVertexPointFromIfcString( IfcDatabase database
				, IfcId id
				, QGuid globalId
				, List<string> data )
			{
				bool ok = true;
				// Index 0 holds the only attribute, and a missing entry reads as "$". A parse
				// failure logs an error and stores a null entry, but the object is still created
				// and returned paired with false.
				string sVertexGeometry = 0 < data.Count ? data[0] : "$";
				if ( !ImportIO.TryFromIfcString( sVertexGeometry, out Entry<IfcId> vertexGeometry ) )
				{
					ok = false;
					Messages.Handle( Messages.Type.Error, $"IfcVertexPoint {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + sVertexGeometry );
					vertexGeometry = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
				}
				return ( ok
					, new IfcVertexPoint(
						database
						, id
						, vertexGeometry
						)
					);
			}

			#endregion

			#region Overrides

			public override string ToString() { return $"{IfcId.ToIfcString()}= IFCVERTEXPOINT(" + VertexGeometry.ToIfcString() + ");"; }

			public override IEnumerable<IfcId> ReferencedIfcIds()
			{
				// Yields the geometry id only when the entry holds a value and that id is not
				// null. A null entry yields nothing.
				if ( VertexGeometry.Data == DataEntry.Value )
				{
					var ifcId = VertexGeometry.Value;
					if ( !ifcId.IsNull )
						yield return VertexGeometry.Value;
				}
			}

			public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
			{
				var newIfcId = SharedExtensions.IfcIdCopy( IfcId, map );
				var newVertexGeometry = VertexGeometry.IfcIdCopy( map );
				var newTarget = new IfcVertexPoint( other,
					newIfcId
					, newVertexGeometry
					);
			}

			public override bool SameData( IIfcBase item ) { return SameContent( item ); }

			public override bool SameContent( IIfcBase item )
			{
				// Replaces IfcVertex's check. Only another IfcVertexPoint with an equal
				// VertexGeometry entry matches, so a plain IfcVertex never does.
				return item is IfcVertexPoint typed ? VertexGeometry == typed.VertexGeometry : false;
			}

			private static uint ComputeContentHash( Entry<IfcId> vertexGeometry )
			{
				Crc32 c = new Crc32();
				c.Add( vertexGeometry );
				return c.Inverse;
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

				// Hashes the referenced geometry first and the add-on list second. Keeping this
				// order fixed keeps hashes comparable between records.
				ImportDeepComparison.AddDeepHash( c, Database, VertexGeometry, addOns );

				var thisAddOn = ( addOns != null && addOns.TryGetValue( IfcId, out var x1 ) ) ? x1 : null;
				c.Add( SharedDeepComparison.DeepHashExpressSet( Database, thisAddOn, addOns, true ) );
				return c.Inverse;
			}

			public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
			{
				if ( item == null )
					return false;
				if ( !( item is IfcVertexPoint typed ) )
					return false;

				if ( !ImportDeepComparison.DeepEquals( Database, VertexGeometry, thisAddOns, typed.Database, typed.VertexGeometry, itemAddOns ) )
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
