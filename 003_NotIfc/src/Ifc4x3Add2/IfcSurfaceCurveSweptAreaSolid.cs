/*
 * Represents one IFCSURFACECURVESWEPTAREASOLID record. The swept-area, position, directrix,
 * start-parameter and end-parameter references are held by the IfcDirectrixCurveSweptAreaSolid
 * base, and this class adds a ReferenceSurface reference. As in IfcSurfaceCurve, parsed STEP text
 * or Spawn leads to a constructor that stores the fields with a precomputed CRC content hash and
 * registers the object in its IfcDatabase. StartParam and EndParam are select-typed: they are
 * stored as ids but read and written through database-aware select conversions. Copying, listing
 * referenced ids and the content and deep comparisons all cover the five inherited attributes and
 * ReferenceSurface in one fixed order.
 */
using Obtevia;
using NotIfc;

using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcSurfaceCurveSweptAreaSolid : IfcDirectrixCurveSweptAreaSolid
	{
		/// <summary>
		/// The sixth attribute, and the only one not passed to the base constructor.
		/// </summary>
		public readonly Entry< IfcId> ReferenceSurface;
		public override IfcClassId ClassId() { return IfcClassId.IfcSurfaceCurveSweptAreaSolid; }

		/// <summary>
		/// The hash covers all six attributes, including the inherited ones, before the object is
		/// stored and registered.
		/// </summary>
		public IfcSurfaceCurveSweptAreaSolid(IfcDatabase database, IfcId id,
			Entry< IfcId> sweptArea_1,
			Entry< IfcId> position_2,
			Entry< IfcId> directrix_3,
			Entry< IfcId> startParam_4,
			Entry< IfcId> endParam_5,
			Entry< IfcId> referenceSurface_6
		)
			: this( database, id, sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, referenceSurface_6, ComputeContentHash( sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, referenceSurface_6))
		{
			AddToDatabase();
		}
		/// <summary>Use this constructor if you want direct hash; avoids recalculation.</summary>
		private IfcSurfaceCurveSweptAreaSolid( IfcDatabase database, IfcId id, 
			Entry< IfcId> sweptArea_1, 
			Entry< IfcId> position_2, 
			Entry< IfcId> directrix_3, 
			Entry< IfcId> startParam_4, 
			Entry< IfcId> endParam_5, 
			Entry< IfcId> referenceSurface_6,
			uint contentHash
			) : base( database, id, sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, contentHash)
		{
			// Private because the class is sealed. Only the public constructor and Spawn call it,
			// and Spawn relies on it not registering so that its probe stays out of the database.
			ReferenceSurface = referenceSurface_6;
		}

		/// <summary>Creates a new item or reference to existing one in database, if it exists already</summary>
		public static IfcSurfaceCurveSweptAreaSolid Spawn(IfcDatabase db,
			Entry< IfcId> sweptArea_1,
			Entry< IfcId> position_2,
			Entry< IfcId> directrix_3,
			Entry< IfcId> startParam_4,
			Entry< IfcId> endParam_5,
			Entry< IfcId> referenceSurface_6
		)
		{
			// Follows the same reuse scheme as IfcSurfaceCurve.Spawn: it looks up an unregistered
			// probe that carries the hash, and a match returns the lowest matching id.
			uint hash = ComputeContentHash( sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, referenceSurface_6);
			var existing = db.ExistingIfcId( new IfcSurfaceCurveSweptAreaSolid( null, NotIfc.IfcId.Null, sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, referenceSurface_6, hash));

			if( existing != null)
				return (IfcSurfaceCurveSweptAreaSolid) db.GetObject(
					new IfcId( existing.Select( x => x.Id).Min()));
			else
			{
				// With no match, a new record takes the next id above the current maximum and is
				// registered exactly once.
				var result = new IfcSurfaceCurveSweptAreaSolid( db, new IfcId( db.MaxIfcId() + 1),
					sweptArea_1,
					position_2,
					directrix_3,
					startParam_4,
					endParam_5,
					referenceSurface_6,
					hash
				);
				result.AddToDatabase();

				return result;
			}
		}

		/// <summary>
		/// Reads six attributes in STEP order. Positions 3 and 4 go through TrySelectFromIfcString
		/// with the database because they are select-typed; the rest are plain id references. Any
		/// failure logs an error, clears ok and leaves a null entry, but the record is still
		/// constructed and registered.
		/// </summary>
		public static (bool,IfcBase) TrySurfaceCurveSweptAreaSolidFromIfcString( IfcDatabase database, IfcId id, Obtevia.QGuid code, System.Collections.Generic.List<string> data)
		{
			bool ok = true;

			string s = 0 < data.Count ? data[0] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> sweptArea_1))
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, $"IfcSurfaceCurveSweptAreaSolid {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + s);
				sweptArea_1 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 1 < data.Count ? data[1] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> position_2))
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, $"IfcSurfaceCurveSweptAreaSolid {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + s);
				position_2 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 2 < data.Count ? data[2] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> directrix_3))
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, $"IfcSurfaceCurveSweptAreaSolid {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + s);
				directrix_3 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 3 < data.Count ? data[3] : "$";
			if( !ImportIO.TrySelectFromIfcString( s, database, out Entry<IfcId> startParam_4))
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, $"IfcSurfaceCurveSweptAreaSolid {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from " + s);
				startParam_4 = new Entry< IfcId>( DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 4 < data.Count ? data[4] : "$";
			if( !ImportIO.TrySelectFromIfcString( s, database, out Entry<IfcId> endParam_5))
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, $"IfcSurfaceCurveSweptAreaSolid {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from " + s);
				endParam_5 = new Entry< IfcId>( DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 5 < data.Count ? data[5] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> referenceSurface_6))
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, $"IfcSurfaceCurveSweptAreaSolid {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + s);
				referenceSurface_6 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null);
			}
			return (ok, new IfcSurfaceCurveSweptAreaSolid( database, id, sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, referenceSurface_6));
		}

		/// <summary>
		/// The select attributes are written through SelectToIfcString with Database, mirroring how
		/// they are parsed, while the others use plain ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return
				IfcId.ToIfcString() + "= IFCSURFACECURVESWEPTAREASOLID(" +
					SweptArea.ToIfcString() + "," +
					Position.ToIfcString() + "," +
					Directrix.ToIfcString() + "," +
					StartParam.SelectToIfcString( Database) + "," +
					EndParam.SelectToIfcString( Database) + "," +
					ReferenceSurface.ToIfcString() +
				");";
		}
		/// <summary>
		/// Base references come first, then ReferenceSurface when it holds a non-null id.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach( var id in base.ReferencedIfcIds())
				yield return id;
			if( ReferenceSurface.Data == DataEntry.Value)
			{
				var id = ReferenceSurface.Value;
				if( ! id.IsNull)
					yield return ReferenceSurface.Value;
			}
		}
		/// <summary>
		/// Every attribute here is an id reference, so all six are remapped through map along with
		/// the record's own id; constructing in other registers the copy.
		/// </summary>
		public override void AddCopyTo( System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = IfcId.IfcIdCopy( map);
			Entry< IfcId> sweptArea_1 = SweptArea.IfcIdCopy(  map);
			Entry< IfcId> position_2 = Position.IfcIdCopy(  map);
			Entry< IfcId> directrix_3 = Directrix.IfcIdCopy(  map);
			Entry< IfcId> startParam_4 = StartParam.IfcIdCopy(  map);
			Entry< IfcId> endParam_5 = EndParam.IfcIdCopy(  map);
			Entry< IfcId> referenceSurface_6 = ReferenceSurface.IfcIdCopy(  map);
			new IfcSurfaceCurveSweptAreaSolid( other, id, sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, referenceSurface_6);
		}
		public override bool SameData(IIfcBase item) { return this.SameContent(item); }
		/// <summary>
		/// Uses plain entry equality on all six attributes; the ids and databases of the two
		/// records are not compared.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if( item == null)
				return false;
			var o = item as IfcSurfaceCurveSweptAreaSolid;
			if( o == null)
				return false;
			return
				SweptArea == o.SweptArea &&
				Position == o.Position &&
				Directrix == o.Directrix &&
				StartParam == o.StartParam &&
				EndParam == o.EndParam &&
				ReferenceSurface == o.ReferenceSurface;
		}

		/// <summary>Calculates content (not ifcid or database) hash.</summary>
		private static uint ComputeContentHash( Entry< IfcId> sweptArea_1, Entry< IfcId> position_2, Entry< IfcId> directrix_3, Entry< IfcId> startParam_4, Entry< IfcId> endParam_5, Entry< IfcId> referenceSurface_6)
		{
			// Each attribute is hashed with the same ImportIO.Add in constructor order. Since CRC
			// depends on byte order, reordering these calls would change every computed hash.
			var crc = new Obtevia.Crc32();
			ImportIO.Add( crc, sweptArea_1);
			ImportIO.Add( crc, position_2);
			ImportIO.Add( crc, directrix_3);
			ImportIO.Add( crc, startParam_4);
			ImportIO.Add( crc, endParam_5);
			ImportIO.Add( crc, referenceSurface_6);

			return crc.Inverse;
		}

		// DEEP STUFF //

		/// <summary>AddTo in an add-on like IfcRelSpaceBoundary1stLevel</summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
		{
			// Returns no targets, so this solid is never an add-on to another record.
			return System.Linq.Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Follows each of the six references into Database so the result does not depend on ids.
		/// It then folds in the hash of the add-on set listed for this record's id, or of none when
		/// addOns is null or lacks it.
		/// </summary>
		public override uint DeepHash( System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
		{
			// calculate independent of ifcid
			var crc = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash( crc, Database, SweptArea, addOns);
			ImportDeepComparison.AddDeepHash( crc, Database, Position, addOns);
			ImportDeepComparison.AddDeepHash( crc, Database, Directrix, addOns);
			ImportDeepComparison.AddDeepHash( crc, Database, StartParam, addOns);
			ImportDeepComparison.AddDeepHash( crc, Database, EndParam, addOns);
			ImportDeepComparison.AddDeepHash( crc, Database, ReferenceSurface, addOns);

			// put all add-on's contract in as well, if any
			var contractIds = addOns != null && addOns.TryGetValue( IfcId, out var ids) ? ids : null;
			crc.Add( SharedDeepComparison.DeepHashExpressSet( Database, contractIds, addOns, true));

			return crc.Inverse;
		}

		/// <summary>
		/// Checks the six references in order and returns at the first mismatch, so later
		/// attributes are not compared deeply. Add-ons are compared last, each record's set looked
		/// up by its own id in its own dictionary.
		/// </summary>
		public override bool DeepEquals(
				System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
				IIfcBase item,
				System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns,
				bool callAsAddOn
			)
		{
			if( item == null)
				return false;
			var o = item as IfcSurfaceCurveSweptAreaSolid;
			if( o == null)
				return false;

			// calculate independent of ifcid
			if( ! ImportDeepComparison.DeepEquals( Database, SweptArea, thisAddOns, o.Database, o.SweptArea, itemAddOns))
				return false;
			if( ! ImportDeepComparison.DeepEquals( Database, Position, thisAddOns, o.Database, o.Position, itemAddOns))
				return false;
			if( ! ImportDeepComparison.DeepEquals( Database, Directrix, thisAddOns, o.Database, o.Directrix, itemAddOns))
				return false;
			if( ! ImportDeepComparison.DeepEquals( Database, StartParam, thisAddOns, o.Database, o.StartParam, itemAddOns))
				return false;
			if( ! ImportDeepComparison.DeepEquals( Database, EndParam, thisAddOns, o.Database, o.EndParam, itemAddOns))
				return false;
			if( ! ImportDeepComparison.DeepEquals( Database, ReferenceSurface, thisAddOns, o.Database, o.ReferenceSurface, itemAddOns))
				return false;

			// ok all other values equal, now check the add-on's
			var contractIds1 = thisAddOns != null && thisAddOns.TryGetValue( IfcId, out var ids1) ? ids1 : null;
			// The other record's add-ons are found under its own id, since the two records may sit
			// at different ids in different databases.
			var contractIds2 = itemAddOns != null && itemAddOns.TryGetValue( o.IfcId, out var ids2) ? ids2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet( Database, contractIds1, thisAddOns, o.Database, contractIds2, itemAddOns, true);
		}
	}
}
