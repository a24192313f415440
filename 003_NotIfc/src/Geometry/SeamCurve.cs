/*
 * Represents a seam curve from either supported schema as a SurfaceCurve subtype that stores the
 * same three attributes but reports its own RepresentationItemId. The constructors read a schema
 * entity, mapping a missing Curve3D to IfcId.Null and missing AssociatedGeometry to null. They
 * also convert the master representation to the version-independent IfcCommon enum. Spawn creates
 * the entity in the database matching db.Version, converting the enum back for that schema, and
 * wraps the new id.
 */
using NotIfc.IfcCommon;
using System.Collections.ObjectModel;
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;
using System;

namespace NotIfc.Geometry
{
	public sealed class SeamCurve : SurfaceCurve
	{
		public override RepresentationItemId RepresentationItemId => RepresentationItemId.SeamCurve;
		public SeamCurve(NotIfc.Ifc4.IfcSeamCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Curve3D.HasValue ? item.Curve3D.Value : IfcId.Null, item.AssociatedGeometry.HasValue ? item.AssociatedGeometry.Value : null, item.MasterRepresentation.Convert()) {}
		public SeamCurve(NotIfc.Ifc4x3Add2.IfcSeamCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Curve3D.HasValue ? item.Curve3D.Value : IfcId.Null, item.AssociatedGeometry.HasValue ? item.AssociatedGeometry.Value : null, item.MasterRepresentation.Convert()) {}
		/// <summary>
		/// Private, so instances come only from a schema entity or from Spawn; all field storage
		/// happens in the SurfaceCurve constructor.
		/// </summary>
		private SeamCurve(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId curve3D, ReadOnlyCollection<IfcId> associatedGeometry, IfcCommon.IfcPreferredSurfaceCurveRepresentation masterRepresentation) : base(version, ifcId, curve3D, associatedGeometry, masterRepresentation) {}
		public static SeamCurve Spawn(Database db, IfcId curve3D, ReadOnlyCollection<IfcId> associatedGeometry, IfcCommon.IfcPreferredSurfaceCurveRepresentation masterRepresentation)
		{
			switch(db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1.IfcSeamCurve does not exist.");
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
					// A null associatedGeometry becomes a Null entry, while any non-null
					// collection, even an empty one, is written as a value.
					var ifc4 = NotIfc.Ifc4.IfcSeamCurve.Spawn(db.Database4, curve3D.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, curve3D), associatedGeometry == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, associatedGeometry), masterRepresentation.ConvertTo4());
					return new SeamCurve(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, curve3D, associatedGeometry, masterRepresentation);
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
					// ConvertTo4x3Add2 maps the common enum into this schema's own enum for the
					// stored entity, while the returned wrapper keeps the caller's common value.
					var ifc4x3 = NotIfc.Ifc4x3Add2.IfcSeamCurve.Spawn(db.Database4x3Add2, curve3D.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, curve3D), associatedGeometry == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, associatedGeometry), masterRepresentation.ConvertTo4x3Add2());
					return new SeamCurve(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3.IfcId, curve3D, associatedGeometry, masterRepresentation);
				default: throw new NotImplementedException(db.Version.ToString());
			}
		}
	}
}
