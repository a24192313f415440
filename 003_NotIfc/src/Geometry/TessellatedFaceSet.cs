/*
 * Abstract version-neutral base for tessellated face sets that adds the identifier of the
 * coordinate list to TessellatedItem. It also takes part in boolean operations as an
 * IBooleanOperand. Subclasses pass their version and identifier through the protected constructor.
 */
using System;
using NotIfc;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry;

public abstract class TessellatedFaceSet : TessellatedItem, IBooleanOperand
{
	/// <summary>
	/// IfcId.Null when the source entity has no coordinates.
	/// </summary>
	public readonly IfcId Coordinates;

	public override RepresentationItemId RepresentationItemId => RepresentationItemId.TessellatedFaceSet;

	public TessellatedFaceSet(Ifc4.IfcTessellatedFaceSet item)
		: this(
		Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
		item.IfcId,
		item.Coordinates.HasValue ? item.Coordinates.Value : IfcId.Null
		)
	{

	}
	public TessellatedFaceSet(Ifc4x3Add2.IfcTessellatedFaceSet item)
		: this(
		Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
		item.IfcId,
		item.Coordinates.HasValue ? item.Coordinates.Value : IfcId.Null
		)
	{

	}

	protected TessellatedFaceSet(
		Obtevia.MicroIfc.IfcVersion version,
		IfcId ifcId,
		IfcId coordinates)
		: base(version, ifcId)
	{
		Coordinates = coordinates;
	}
	/// <summary>
	/// Always throws, because the entity is abstract in both IFC 4 schemas and absent from 2x3.
	/// Concrete subclasses such as TriangulatedFaceSet have their own Spawn.
	/// </summary>
	public static TessellatedFaceSet Spawn(Database db, IfcId coordinates)
	{
		switch (db.Version)
		{
			case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
				{
					throw new Exception("Ifc2x3Tc1.IfcTessellatedFaceSet does not exist.");
				}
			case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
				{
					throw new Exception("Ifc4Add2Tc1.IfcTessellatedFaceSet is abstract.");
				}
			case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
				{
					throw new Exception("Ifc4x3Add2.IfcTessellatedFaceSet is abstract.");
				}
			default:
				throw new NotImplementedException(db.Version.ToString());
		}
	}
}
