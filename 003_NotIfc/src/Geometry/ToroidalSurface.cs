/*
 * Presents the toroidal surface of IFC 4 and IFC 4x3 Add2 as one version-neutral type. It adds
 * major and minor radii to the placement that ElementarySurface keeps. A wrapper is built from an
 * entity that has already been read, or by Spawn, which writes a new entity into the store for the
 * database's version and then wraps the identifier it gets back.
 */
using System;
using NotIfc;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry;

public sealed class ToroidalSurface : ElementarySurface
{
	/// <summary>
	/// Both radii are null only when a read entity omits them. A spawned surface always has both.
	/// </summary>
	public readonly double? MajorRadius;
	public readonly double? MinorRadius;

	public override RepresentationItemId RepresentationItemId => RepresentationItemId.ToroidalSurface;

	public ToroidalSurface(Ifc4.IfcToroidalSurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.MajorRadius.HasValue ? item.MajorRadius.Value : null, item.MinorRadius.HasValue ? item.MinorRadius.Value : null) { }
	public ToroidalSurface(Ifc4x3Add2.IfcToroidalSurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.MajorRadius.HasValue ? item.MajorRadius.Value : null, item.MinorRadius.HasValue ? item.MinorRadius.Value : null) { }
	private ToroidalSurface(
		Obtevia.MicroIfc.IfcVersion version,
		IfcId ifcId,
		IfcId position,
		double? majorRadius,
		double? minorRadius) : base(version, ifcId, position)
	{
		MajorRadius = majorRadius;
		MinorRadius = minorRadius;
	}
	/// <summary>
	/// Both radii are required here and are written with the DataEntry.Value flag. The position may
	/// be IfcId.Null and is then written as absent.
	/// </summary>
	public static ToroidalSurface Spawn(
		Database db,
		IfcId position,
		double majorRadius,
		double minorRadius)
	{
		switch (db.Version)
		{
			case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
				{
					throw new Exception("Ifc2x3Tc1.IfcToroidalSurface does not exist.");
				}
			case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
				{
					var item = Ifc4.IfcToroidalSurface.Spawn(
						db.Database4,
						position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
						new Entry<double>(DataEntry.Value, majorRadius),
						new Entry<double>(DataEntry.Value, minorRadius)
					);
					// The wrapper reuses the caller's arguments and takes only the new identifier
					// from the stored entity.
					return new ToroidalSurface(
						Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
						item.IfcId,
						position,
						majorRadius,
						minorRadius
					);
				}
			case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
				{
					var item = Ifc4x3Add2.IfcToroidalSurface.Spawn(
						db.Database4x3Add2,
						position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
						new Entry<double>(DataEntry.Value, majorRadius),
						new Entry<double>(DataEntry.Value, minorRadius)
					);
					return new ToroidalSurface(
						Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
						item.IfcId,
						position,
						majorRadius,
						minorRadius
					);
				}
			default:
				throw new NotImplementedException(db.Version.ToString());
		}
	}
}
