/*
 * Presents the IFC 4x3 Add2 linear placement entity as a version-neutral Placement that keeps the
 * identifiers of its location, axis and reference direction. A wrapper is made either from an
 * entity already read, or by Spawn, which first writes a new entity into the 4x3 store and then
 * wraps its identifier. In both cases IfcId.Null marks an attribute that is absent.
 */
using System;
using NotIfc;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry;

public sealed class Axis2PlacementLinear : Placement
{
	public readonly IfcId Axis;
	/// <summary>
	/// Axis and RefDirection hold IfcId.Null when the entity leaves them unset.
	/// </summary>
	public readonly IfcId RefDirection;


	public override RepresentationItemId RepresentationItemId => RepresentationItemId.Axis2PlacementLinear;


	public Axis2PlacementLinear(Ifc4x3Add2.IfcAxis2PlacementLinear item)
		: this(
		Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
		item.IfcId,
		item.Location.HasValue ? item.Location.Value : IfcId.Null,
		item.Axis.HasValue ? item.Axis.Value : IfcId.Null,
		item.RefDirection.HasValue ? item.RefDirection.Value : IfcId.Null
	)
	{

	}

	private Axis2PlacementLinear(
		Obtevia.MicroIfc.IfcVersion version,
		IfcId ifcId,
		IfcId location,
		IfcId axis,
		IfcId refDirection
		) : base(version, ifcId, location)
	{
		Axis = axis; RefDirection = refDirection;
	}
	/// <summary>
	/// Only an Ifc4x3Add2 database can hold this entity; the other known versions throw, and an
	/// unknown version throws NotImplementedException.
	/// </summary>
	public static Axis2PlacementLinear Spawn(
		Database db,
		IfcId location,
		IfcId axis,
		IfcId refDirection)
	{
		switch (db.Version)
		{
			case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
				{
					throw new Exception("Ifc2x3Tc1.IfcAxis2PlacementLinear does not exist.");
				}
			case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
				{
					throw new Exception("Ifc4Add2Tc1.IfcAxis2PlacementLinear does not exist.");
				}
			case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
				{
					// Each null identifier is written as a DataEntry.Null entry, so the stored
					// attribute is marked absent instead of referring to IfcId.Null.
					var item = Ifc4x3Add2.IfcAxis2PlacementLinear.Spawn(
						db.Database4x3Add2,
						location.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, location),
						axis.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis),
						refDirection.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, refDirection)
						);
					return new Axis2PlacementLinear(
						Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
						item.IfcId,
						location,
						axis,
						refDirection);
				}
			default:
				throw new NotImplementedException(db.Version.ToString());
		}
	}
}
