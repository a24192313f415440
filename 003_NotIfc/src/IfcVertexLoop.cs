/*
 * Holds a loop record whose single attribute, LoopVertex, refers to another record by IfcId. New
 * records come from the public constructor, from Spawn, or from the text importer, which parses
 * the first attribute string. Spawn returns the lowest-numbered equal record if one exists, or
 * else allocates the next free id. The content hash and SameContent compare the reference entry
 * itself. DeepHash and DeepEquals follow the reference through ImportDeepComparison and then
 * compare this record's add-on list.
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
		public sealed class IfcVertexLoop : IfcLoop
		{
			#region Declarations

			/// <summary>
			/// Holds either a null marker or a value. Only a value with a non-null id counts as a
			/// reference in ReferencedIfcIds.
			/// </summary>
			public readonly Entry<IfcId> LoopVertex;

			public override IfcClassId ClassId() { return IfcClassId.IfcVertexLoop; }

			#endregion

			#region IfcVertexLoop

				public IfcVertexLoop( IfcDatabase database
					, IfcId id
					, Entry<IfcId> loopVertex ) : this( database, id, loopVertex, ComputeContentHash( loopVertex ) )
				{
					AddToDatabase();
				}

			private IfcVertexLoop( IfcDatabase database
				, IfcId id
				, Entry<IfcId> loopVertex
				, uint contentHash ) : base( database, id, contentHash )
			{
				LoopVertex = loopVertex;
			}

			public static IfcVertexLoop Spawn( IfcDatabase db
				, Entry<IfcId> loopVertex )
			{
				uint contentHash = ComputeContentHash( loopVertex );
				var existing = db.ExistingIfcId( new IfcVertexLoop( null, NotIfc.IfcId.Null, loopVertex, contentHash ) );
				if ( existing != null )
					return (IfcVertexLoop)db.GetObject( new IfcId( existing.Select( x => x.Id ).Min() ) );
				var r = new IfcVertexLoop( db, new IfcId( db.MaxIfcId() + 1 ), loopVertex, contentHash );
				r.AddToDatabase();
				return r;
			}

			public static (bool, IfcBase) TryVertexLoopFromIfcString( IfcDatabase database
				, IfcId id
				, QGuid globalId
				, List<string> data )
			{
				bool ok = true;
				// A missing attribute is read as "$", so a short data list parses the same way as
				// an explicit $ in the text.
				string sLoopVertex = 0 < data.Count ? data[0] : "$";
				if ( !ImportIO.TryFromIfcString( sLoopVertex, out Entry<IfcId> loopVertex ) )
				{
					// On a parse failure the error is logged and the field falls back to a null
					// entry. The object is still built and added to the database, and false is
					// returned beside it.
					ok = false;
					Messages.Handle( Messages.Type.Error, $"IfcVertexLoop {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + sLoopVertex );
					loopVertex = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
				}
				return ( ok
					, new IfcVertexLoop(
						database
						, id
						, loopVertex
						)
					);
			}

			#endregion

			#region Overrides

			public override string ToString() { return $"{IfcId.ToIfcString()}= IFCVERTEXLOOP(" + LoopVertex.ToIfcString() + ");"; }

			public override IEnumerable<IfcId> ReferencedIfcIds()
			{
				if ( LoopVertex.Data == DataEntry.Value )
				{
					var ifcId = LoopVertex.Value;
					if ( !ifcId.IsNull )
						yield return LoopVertex.Value;
				}
			}

			public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
			{
				var newIfcId = SharedExtensions.IfcIdCopy( IfcId, map );
				// Both this record's id and the vertex id it points at are translated through the
				// same map, so the copy's reference follows the same id mapping as the copy
				// itself.
				var newLoopVertex = LoopVertex.IfcIdCopy( map );
				// Building the copy with the public constructor is what adds it to other.
				var newTarget = new IfcVertexLoop( other,
					newIfcId
					, newLoopVertex
					);
			}

			public override bool SameData( IIfcBase item ) { return SameContent( item ); }

			public override bool SameContent( IIfcBase item )
			{
				// This is a shallow check: the two entries must be equal, and the referenced
				// records are not examined.
				return item is IfcVertexLoop typed ? LoopVertex == typed.LoopVertex : false;
			}

			private static uint ComputeContentHash( Entry<IfcId> loopVertex )
			{
				Crc32 c = new Crc32();
				c.Add( loopVertex );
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

				// The referenced vertex is hashed first and the add-on list second. CRC-32 depends
				// on input order, so this order must stay fixed for hashes to remain comparable.
				ImportDeepComparison.AddDeepHash( c, Database, LoopVertex, addOns );

				var thisAddOn = ( addOns != null && addOns.TryGetValue( IfcId, out var x1 ) ) ? x1 : null;
				c.Add( SharedDeepComparison.DeepHashExpressSet( Database, thisAddOn, addOns, true ) );
				return c.Inverse;
			}

			public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
			{
				if ( item == null )
					return false;
				if ( !( item is IfcVertexLoop typed ) )
					return false;

				// The class is sealed, so no ClassId test is needed. The references are compared
				// across the two databases before the add-on lists.
				if ( !ImportDeepComparison.DeepEquals( Database, LoopVertex, thisAddOns, typed.Database, typed.LoopVertex, itemAddOns ) )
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
