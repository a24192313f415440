/*
 * Wraps an intersection curve in a version-neutral object with no fields of its own: curve3D,
 * associatedGeometry and masterRepresentation are all stored by SurfaceCurve. The schema-specific
 * preferred-representation enum is mapped to the shared NotIfc.IfcCommon enum on read with
 * Convert. On write it is mapped back with ConvertTo4 or ConvertTo4x3Add2. Callers therefore work
 * with one enum type for both Ifc4Add2Tc1 and Ifc4x3Add2.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using NotIfc.IfcCommon;

namespace NotIfc.Geometry
{
	/// <see cref="NotIfc.Ifc4.IfcIntersectionCurve"/>
	/// <see cref="NotIfc.Ifc4x3Add2.IfcIntersectionCurve"/>
	public sealed class IntersectionCurve : SurfaceCurve
	{
		public override RepresentationItemId RepresentationItemId => RepresentationItemId.IntersectionCurve;
		/// <summary>
		/// Curve3D falls back to IfcId.Null and AssociatedGeometry to null. MasterRepresentation is
		/// passed whole to Convert, which yields the common enum.
		/// </summary>
		public IntersectionCurve(NotIfc.Ifc4.IfcIntersectionCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Curve3D.HasValue ? item.Curve3D.Value : IfcId.Null, item.AssociatedGeometry.HasValue ? item.AssociatedGeometry.Value : default, item.MasterRepresentation.Convert()) {}
		public IntersectionCurve(NotIfc.Ifc4x3Add2.IfcIntersectionCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Curve3D.HasValue ? item.Curve3D.Value : IfcId.Null, item.AssociatedGeometry.HasValue ? item.AssociatedGeometry.Value : default, item.MasterRepresentation.Convert()) {}

		/// <summary>
		/// Every value is forwarded to SurfaceCurve, in the order curve3D, associatedGeometry,
		/// masterRepresentation.
		/// </summary>
		private IntersectionCurve(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId curve3D, ReadOnlyCollection<IfcId> associatedGeometry, NotIfc.IfcCommon.IfcPreferredSurfaceCurveRepresentation masterRepresentation) : base(version, ifcId, curve3D, associatedGeometry, masterRepresentation) {}

		/// <summary>
		/// An IfcId.Null curve3D and a null associatedGeometry become Null entries, and
		/// masterRepresentation is converted for the target schema.
		/// </summary>
		public static IntersectionCurve Spawn(Database db, IfcId curve3D, ReadOnlyCollection<IfcId> associatedGeometry, NotIfc.IfcCommon.IfcPreferredSurfaceCurveRepresentation masterRepresentation)
		{
			NotIfc.Ifc4.IfcIntersectionCurve ifc4;
			NotIfc.Ifc4x3Add2.IfcIntersectionCurve ifc4x3Add2;
			switch(db.Version)
			{
			case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1.IfcIntersectionCurve does not exist.");
			// The returned wrapper keeps the common-enum masterRepresentation the caller passed,
			// not the converted Ifc4 value.
			case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: ifc4 = NotIfc.Ifc4.IfcIntersectionCurve.Spawn(db.Database4, curve3D.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, curve3D), associatedGeometry == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, associatedGeometry), masterRepresentation.ConvertTo4()); return new IntersectionCurve(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, curve3D, associatedGeometry, masterRepresentation);
			// Same as the Ifc4 branch, but ConvertTo4x3Add2 makes the written enum value match the
			// Ifc4x3Add2 type.
			case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: ifc4x3Add2 = NotIfc.Ifc4x3Add2.IfcIntersectionCurve.Spawn(db.Database4x3Add2, curve3D.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, curve3D), associatedGeometry == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, associatedGeometry), masterRepresentation.ConvertTo4x3Add2()); return new IntersectionCurve(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2.IfcId, curve3D, associatedGeometry, masterRepresentation);
			default: throw new NotImplementedException(db.Version.ToString());
			}
		}
	}
}
