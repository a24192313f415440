/*
 * Presents the polygonal swept disk solid of IFC 4 and IFC 4x3 Add2 as one version-neutral type.
 * It adds a fillet radius to the directrix, radii and parameters that SweptDiskSolid keeps. The
 * two public constructors copy an entity that has already been read. Spawn works the other way: it
 * writes a new entity into the store for the database's version and then builds the wrapper. Every
 * path ends in the private constructor, and absent attributes arrive there as IfcId.Null or as
 * null doubles.
 */
using System;
using NotIfc;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry;

public sealed class SweptDiskSolidPolygonal : SweptDiskSolid
{
	/// <summary>
	/// Null when the source entity omits the fillet radius, or when Spawn is given none.
	/// </summary>
	public readonly double? FilletRadius;

	public override RepresentationItemId RepresentationItemId => RepresentationItemId.SweptDiskSolidPolygonal;

	/// <summary>
	/// Each optional attribute that the read entity lacks becomes IfcId.Null or a null double
	/// before it reaches the shared private constructor. So a wrapper made this way can have a null
	/// radius.
	/// </summary>
	public SweptDiskSolidPolygonal(Ifc4.IfcSweptDiskSolidPolygonal item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Directrix.HasValue ? item.Directrix.Value : IfcId.Null, item.Radius.HasValue ? item.Radius.Value : null, item.InnerRadius.HasValue ? item.InnerRadius.Value : null, item.StartParam.HasValue ? item.StartParam.Value : null, item.EndParam.HasValue ? item.EndParam.Value : null, item.FilletRadius.HasValue ? item.FilletRadius.Value : null) { }
	public SweptDiskSolidPolygonal(Ifc4x3Add2.IfcSweptDiskSolidPolygonal item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Directrix.HasValue ? item.Directrix.Value : IfcId.Null, item.Radius.HasValue ? item.Radius.Value : null, item.InnerRadius.HasValue ? item.InnerRadius.Value : null, item.StartParam.HasValue ? item.StartParam.Value : null, item.EndParam.HasValue ? item.EndParam.Value : null, item.FilletRadius.HasValue ? item.FilletRadius.Value : null) { }
	private SweptDiskSolidPolygonal(
		Obtevia.MicroIfc.IfcVersion version,
		IfcId ifcId,
		IfcId directrix,
		double? radius,
		double? innerRadius,
		double? startParam,
		double? endParam,
		double? filletRadius)
		: base(version, ifcId, directrix, radius, innerRadius, startParam, endParam)
	{
		FilletRadius = filletRadius;
	}
	/// <summary>
	/// Radius is a plain double here, so a spawned solid always carries a radius. The other numbers
	/// may be null, and a null one is written with the DataEntry.Null flag.
	/// </summary>
	public static SweptDiskSolidPolygonal Spawn(
		Database db,
		IfcId directrix,
		double radius,
		double? innerRadius,
		double? startParam,
		double? endParam,
		double? filletRadius)
	{
		switch (db.Version)
		{
			// Only the Ifc4Add2Tc1 and Ifc4x3Add2 branches create an entity; this version and any
			// unknown version throw.
			case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
				{
					throw new Exception("Ifc2x3Tc1.IfcSweptDiskSolidPolygonal does not exist.");
				}
			case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
				{
					var item = Ifc4.IfcSweptDiskSolidPolygonal.Spawn(
		db.Database4,
		directrix.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, directrix),
		new Entry<double>(DataEntry.Value, radius),
		innerRadius.HasValue ? new Entry<double>(DataEntry.Value, innerRadius.Value) : new Entry<double>(DataEntry.Null, 0),
		startParam.HasValue ? new Entry<double>(DataEntry.Value, startParam.Value) : new Entry<double>(DataEntry.Null, 0),
		endParam.HasValue ? new Entry<double>(DataEntry.Value, endParam.Value) : new Entry<double>(DataEntry.Null, 0),
		filletRadius.HasValue ? new Entry<double>(DataEntry.Value, filletRadius.Value) : new Entry<double>(DataEntry.Null, 0)
		);
					// Only the identifier comes from the new entity. Every other field is taken
					// from the caller's arguments, so the wrapper and the stored entity carry the
					// same values.
					return new SweptDiskSolidPolygonal(
		Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
		item.IfcId,
		directrix,
		radius,
		innerRadius,
		startParam,
		endParam,
		filletRadius
		);
				}
			case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
				{
					// Same mapping as the Ifc4Add2Tc1 branch, but written into the 4x3 Add2 store.
					var item = Ifc4x3Add2.IfcSweptDiskSolidPolygonal.Spawn(
		db.Database4x3Add2,
		directrix.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, directrix),
		new Entry<double>(DataEntry.Value, radius),
		innerRadius.HasValue ? new Entry<double>(DataEntry.Value, innerRadius.Value) : new Entry<double>(DataEntry.Null, 0),
		startParam.HasValue ? new Entry<double>(DataEntry.Value, startParam.Value) : new Entry<double>(DataEntry.Null, 0),
		endParam.HasValue ? new Entry<double>(DataEntry.Value, endParam.Value) : new Entry<double>(DataEntry.Null, 0),
		filletRadius.HasValue ? new Entry<double>(DataEntry.Value, filletRadius.Value) : new Entry<double>(DataEntry.Null, 0)
		);
					return new SweptDiskSolidPolygonal(
		Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
		item.IfcId,
		directrix,
		radius,
		innerRadius,
		startParam,
		endParam,
		filletRadius
		);
				}
			default:
				throw new NotImplementedException(db.Version.ToString());
		}
	}
}
