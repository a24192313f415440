/*
 * Abstract, field-free base for tessellated geometry. It only records the schema version and
 * identifier through GeometricRepresentationItem, and its subclasses build on it.
 */
using System;
using NotIfc;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry;

public abstract class TessellatedItem : GeometricRepresentationItem
{
	public override RepresentationItemId RepresentationItemId => RepresentationItemId.TessellatedItem;

	public TessellatedItem(Ifc4.IfcTessellatedItem item)
		: this(
		Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
		item.IfcId
		)
	{

	}
	public TessellatedItem(Ifc4x3Add2.IfcTessellatedItem item)
		: this(
		Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
		item.IfcId
		)
	{

	}

	protected TessellatedItem(
		Obtevia.MicroIfc.IfcVersion version,
		IfcId ifcId)
		: base(version, ifcId)
	{
	}
	/// <summary>
	/// Throws for every version: the entity is abstract in IFC 4 and 4x3 Add2 and does not exist in
	/// 2x3.
	/// </summary>
	public static TessellatedItem Spawn(Database db)
	{
		switch (db.Version)
		{
			case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
				{
					throw new Exception("Ifc2x3Tc1.IfcTessellatedItem does not exist.");
				}
			case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
				{
					throw new Exception("Ifc4Add2Tc1.IfcTessellatedItem is abstract.");
				}
			case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
				{
					throw new Exception("Ifc4x3Add2.IfcTessellatedItem is abstract.");
				}
			default:
				throw new NotImplementedException(db.Version.ToString());
		}
	}
}
