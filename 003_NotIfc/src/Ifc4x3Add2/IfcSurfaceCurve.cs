/*
 * Represents one IFCSURFACECURVE record in an IfcDatabase. It holds a 3D curve reference, a list
 * of associated geometry references and a preferred-representation enum, each wrapped in an Entry
 * that is either a value or null. Records are created from parsed STEP text through
 * TrySurfaceCurveFromIfcString, or through Spawn, which reuses an existing record with equal
 * content. Both paths end in a constructor that stores the fields together with a precomputed CRC
 * content hash. ToString writes the record back out, ReferencedIfcIds and AddCopyTo follow and
 * remap its id references, and SameContent, DeepHash and DeepEquals compare records by content.
 */
using Obtevia;
using NotIfc;

using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public class IfcSurfaceCurve : IfcCurve, IIfcCurveOnSurface
	{
		/// <summary>
		/// Reference to another record; ReferencedIfcIds reports it only when the entry holds a
		/// value that is not the null id.
		/// </summary>
		public readonly Entry< IfcId> Curve3D;
		/// <summary>
		/// List of record ids; SameContent compares it with ContentEquals, that is by its contents
		/// rather than by collection identity.
		/// </summary>
		public readonly Entry< System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> AssociatedGeometry;
		/// <summary>
		/// An enum rather than a reference, so AddCopyTo passes it over unchanged and the hashes
		/// add its value byte only when Data is Value.
		/// </summary>
		public readonly Entry< IfcPreferredSurfaceCurveRepresentation> MasterRepresentation;
		public override IfcClassId ClassId() { return IfcClassId.IfcSurfaceCurve; }

		/// <summary>
		/// Computes the content hash from the three attributes before delegating, then registers
		/// the object, so building through this constructor always adds the object to the given
		/// database.
		/// </summary>
		public IfcSurfaceCurve(IfcDatabase database, IfcId id,
			Entry< IfcId> curve3D_1,
			Entry< System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> associatedGeometry_2,
			Entry< IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3
		)
			: this( database, id, curve3D_1, associatedGeometry_2, masterRepresentation_3, ComputeContentHash( curve3D_1, associatedGeometry_2, masterRepresentation_3))
		{
			AddToDatabase();
		}
		/// <summary>Use this constructor if you want direct hash; avoids recalculation.</summary>
		protected IfcSurfaceCurve( IfcDatabase database, IfcId id, 
			Entry< IfcId> curve3D_1, 
			Entry< System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> associatedGeometry_2, 
			Entry< IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3,
			uint contentHash
			) : base( database, id, contentHash)
		{
			// Only stores the fields and hands the hash to base; it does not call AddToDatabase,
			// which lets Spawn build an unregistered probe object.
			Curve3D = curve3D_1;
			AssociatedGeometry = associatedGeometry_2;
			MasterRepresentation = masterRepresentation_3;
		}

		/// <summary>Creates a new item or reference to existing one in database, if it exists already</summary>
		public static IfcSurfaceCurve Spawn(IfcDatabase db,
			Entry< IfcId> curve3D_1,
			Entry< System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> associatedGeometry_2,
			Entry< IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3
		)
		{
			uint hash = ComputeContentHash( curve3D_1, associatedGeometry_2, masterRepresentation_3);
			// The probe has no database and a null id and is never registered; a non-null result
			// from ExistingIfcId is treated as a set of matching ids.
			var existing = db.ExistingIfcId( new IfcSurfaceCurve( null, NotIfc.IfcId.Null, curve3D_1, associatedGeometry_2, masterRepresentation_3, hash));

			// With several matches the smallest id wins, e.g. matches 12 and 7 give record 7, so
			// the choice does not depend on the order of the matches.
			if( existing != null)
				return (IfcSurfaceCurve) db.GetObject(
					new IfcId( existing.Select( x => x.Id).Min()));
			else
			{
				// A new id is one above the current maximum, e.g. 41 when the largest is 40; the
				// hash-taking constructor reuses the hash, and registration happens once, on the
				// next line.
				var result = new IfcSurfaceCurve( db, new IfcId( db.MaxIfcId() + 1),
					curve3D_1,
					associatedGeometry_2,
					masterRepresentation_3,
					hash
				);
				result.AddToDatabase();

				return result;
			}
		}

		/// <summary>
		/// Reads the attribute strings in order, treating a missing position as "$". A failed parse
		/// logs an error, clears ok and substitutes a null entry (an empty id collection for
		/// AssociatedGeometry), so an object is still built and registered even when ok is false.
		/// </summary>
		public static (bool,IfcBase) TrySurfaceCurveFromIfcString( IfcDatabase database, IfcId id, Obtevia.QGuid code, System.Collections.Generic.List<string> data)
		{
			bool ok = true;

			string s = 0 < data.Count ? data[0] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> curve3D_1))
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, $"IfcSurfaceCurve {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + s);
				curve3D_1 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 1 < data.Count ? data[1] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> associatedGeometry_2))
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, $"IfcSurfaceCurve {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				associatedGeometry_2 = new Entry< System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = 2 < data.Count ? data[2] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3))
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, $"IfcSurfaceCurve {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcPreferredSurfaceCurveRepresentation> from " + s);
				masterRepresentation_3 = new Entry< IfcPreferredSurfaceCurveRepresentation>( DataEntry.Null, IfcPreferredSurfaceCurveRepresentation.NULL);
			}
			return (ok, new IfcSurfaceCurve( database, id, curve3D_1, associatedGeometry_2, masterRepresentation_3));
		}

		/// <summary>
		/// Writes the id, then the attributes in the same order they are parsed in.
		/// </summary>
		public override string ToString()
		{
			return
				IfcId.ToIfcString() + "= IFCSURFACECURVE(" +
					Curve3D.ToIfcString() + "," +
					AssociatedGeometry.ToIfcString() + "," +
					MasterRepresentation.ToIfcString() +
				");";
		}
		/// <summary>
		/// Yields only real references: Curve3D and each AssociatedGeometry id. It skips entries
		/// whose Data is not Value, a null list and null ids.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			if( Curve3D.Data == DataEntry.Value)
			{
				var id = Curve3D.Value;
				if( ! id.IsNull)
					yield return Curve3D.Value;
			}
			if( AssociatedGeometry.Data == DataEntry.Value)
				if( AssociatedGeometry.Value != null)
					foreach( var id in AssociatedGeometry.Value)
						if( ! id.IsNull)
							yield return id;
		}
		/// <summary>
		/// Duplicates this record into another database, translating its own id and every id
		/// reference through map; the public constructor registers the copy there.
		/// </summary>
		public override void AddCopyTo( System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = IfcId.IfcIdCopy( map);
			Entry< IfcId> curve3D_1 = Curve3D.IfcIdCopy(  map);
			Entry< System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> associatedGeometry_2 = AssociatedGeometry.IfcIdCopy(  map);
			new IfcSurfaceCurve( other, id, curve3D_1, associatedGeometry_2, MasterRepresentation);
		}
		public override bool SameData(IIfcBase item) { return this.SameContent(item); }
		/// <summary>
		/// Compares attributes only; ids and databases are not checked, so records at different ids
		/// can have the same content.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if( item == null)
				return false;
			var o = item as IfcSurfaceCurve;
			if( o == null)
				return false;
			return
				IfcClassId.IfcSurfaceCurve == o.ClassId() &&
				Curve3D == o.Curve3D &&
				AssociatedGeometry.ContentEquals(  o.AssociatedGeometry) &&
				MasterRepresentation == o.MasterRepresentation;
		}

		/// <summary>Calculates content (not ifcid or database) hash.</summary>
		private static uint ComputeContentHash( Entry< IfcId> curve3D_1, Entry< System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> associatedGeometry_2, Entry< IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3)
		{
			// The attributes are hashed in constructor order. For MasterRepresentation the Data
			// byte goes in first, so a null entry and a value entry hash differently.
			var crc = new Obtevia.Crc32();
			ImportIO.Add( crc, curve3D_1);
			ImportExtensions.Add( crc, associatedGeometry_2);
			crc.Add( (byte)(masterRepresentation_3.Data));
			if( masterRepresentation_3.Data == DataEntry.Value)
				crc.Add( (byte)(masterRepresentation_3.Value));

			return crc.Inverse;
		}

		// DEEP STUFF //

		/// <summary>AddTo in an add-on like IfcRelSpaceBoundary1stLevel</summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
		{
			// Returns no targets, so this record is not an add-on to any other record.
			return System.Linq.Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Unlike ComputeContentHash, this hashes references by following them into Database, so
		/// equal structures under different ids hash alike. The add-ons listed under this record's
		/// id are hashed in as a set; none are added when addOns is null or lacks the id.
		/// </summary>
		public override uint DeepHash( System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
		{
			// calculate independent of ifcid
			var crc = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash( crc, Database, Curve3D, addOns);
			ImportDeepComparison.AddDeepHash( crc, Database, AssociatedGeometry, addOns);
			crc.Add( (byte)(MasterRepresentation.Data));
			if( MasterRepresentation.Data == DataEntry.Value)
				crc.Add( (byte)(MasterRepresentation.Value));

			// put all add-on's contract in as well, if any
			var contractIds = addOns != null && addOns.TryGetValue( IfcId, out var ids) ? ids : null;
			crc.Add( SharedDeepComparison.DeepHashExpressSet( Database, contractIds, addOns, true));

			return crc.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash. It checks the class, follows both references within each record's own
		/// database and compares the enum directly. It then compares the two add-on sets, each
		/// looked up by its own record's id.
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
			var o = item as IfcSurfaceCurve;
			if( o == null)
				return false;
			if( IfcClassId.IfcSurfaceCurve != o.ClassId())
				return false;

			// calculate independent of ifcid
			if( ! ImportDeepComparison.DeepEquals( Database, Curve3D, thisAddOns, o.Database, o.Curve3D, itemAddOns))
				return false;
			if( ! ImportDeepComparison.DeepEquals( Database, AssociatedGeometry, thisAddOns, o.Database, o.AssociatedGeometry, itemAddOns))
				return false;
			if( MasterRepresentation != o.MasterRepresentation)
				return false;

			// ok all other values equal, now check the add-on's
			var contractIds1 = thisAddOns != null && thisAddOns.TryGetValue( IfcId, out var ids1) ? ids1 : null;
			var contractIds2 = itemAddOns != null && itemAddOns.TryGetValue( o.IfcId, out var ids2) ? ids2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet( Database, contractIds1, thisAddOns, o.Database, contractIds2, itemAddOns, true);
		}
	}
}
