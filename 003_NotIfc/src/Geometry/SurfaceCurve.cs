/*
 * Represents a surface curve independently of schema version: a 3D curve id, its associated
 * geometry ids and the preferred master representation. Public constructors read an Ifc4 or
 * Ifc4x3Add2 entity, and the protected constructor does the field storage. That constructor is
 * shared by subclasses such as SeamCurve, which change only RepresentationItemId. Spawn writes a
 * new entity into the database for db.Version and returns a wrapper carrying the new id.
 */
using NotIfc.IfcCommon;
using System.Collections.ObjectModel;
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;
using System;

namespace NotIfc.Geometry
{
	public class SurfaceCurve : Curve
	{
		public readonly IfcId Curve3D;
		/// <summary>
		/// Null when the entity had no associated geometry.
		/// </summary>
		public readonly ReadOnlyCollection<IfcId> AssociatedGeometry;
		/// <summary>
		/// Kept in the version-independent IfcCommon enum; Convert on read and ConvertTo4 or
		/// ConvertTo4x3Add2 in Spawn translate to and from each schema.
		/// </summary>
		public readonly IfcCommon.IfcPreferredSurfaceCurveRepresentation MasterRepresentation;
		/// <summary>
		/// Overridable so derived curve types can report their own identifier while reusing this
		/// class's storage.
		/// </summary>
		public override RepresentationItemId RepresentationItemId => RepresentationItemId.SurfaceCurve;
		public SurfaceCurve(NotIfc.Ifc4.IfcSurfaceCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Curve3D.HasValue ? item.Curve3D.Value : IfcId.Null, item.AssociatedGeometry.HasValue ? item.AssociatedGeometry.Value : null, item.MasterRepresentation.Convert()) {}
		public SurfaceCurve(NotIfc.Ifc4x3Add2.IfcSurfaceCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Curve3D.HasValue ? item.Curve3D.Value : IfcId.Null, item.AssociatedGeometry.HasValue ? item.AssociatedGeometry.Value : null, item.MasterRepresentation.Convert()) {}
		/// <summary>
		/// Protected rather than private so SeamCurve can pass its already unpacked values through;
		/// there are no null checks, so IfcId.Null and a null collection are stored as given.
		/// </summary>
		protected SurfaceCurve(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId curve3D, ReadOnlyCollection<IfcId> associatedGeometry, IfcCommon.IfcPreferredSurfaceCurveRepresentation masterRepresentation) : base(version, ifcId)
		{
			Curve3D             = curve3D;
			AssociatedGeometry  = associatedGeometry;
			MasterRepresentation = masterRepresentation;
		}
		/// <summary>
		/// Returns exactly a SurfaceCurve, so a derived type needs its own Spawn, as SeamCurve has,
		/// to create its own entity.
		/// </summary>
		public static SurfaceCurve Spawn(Database db, IfcId curve3D, ReadOnlyCollection<IfcId> associatedGeometry, IfcCommon.IfcPreferredSurfaceCurveRepresentation masterRepresentation)
		{
			switch(db.Version)
			{
				// Ifc2x3Tc1 is rejected with an exception before anything is written to the
				// database.
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1.IfcSurfaceCurve does not exist.");
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
					var ifc4 = NotIfc.Ifc4.IfcSurfaceCurve.Spawn(db.Database4, curve3D.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, curve3D), associatedGeometry == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, associatedGeometry), masterRepresentation.ConvertTo4());
					return new SurfaceCurve(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, curve3D, associatedGeometry, masterRepresentation);
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
					var ifc4x3 = NotIfc.Ifc4x3Add2.IfcSurfaceCurve.Spawn(db.Database4x3Add2, curve3D.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, curve3D), associatedGeometry == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, associatedGeometry), masterRepresentation.ConvertTo4x3Add2());
					return new SurfaceCurve(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3.IfcId, curve3D, associatedGeometry, masterRepresentation);
				default: throw new NotImplementedException(db.Version.ToString());
			}
		}
	}
}
