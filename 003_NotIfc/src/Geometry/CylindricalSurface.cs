/*
 * Wraps a cylindrical surface entity in a version-neutral object that adds Radius to the Position
 * kept by the ElementarySurface base. The constructors read from either schema, and Spawn writes
 * to the schema of the given database.
 */
using System;

namespace NotIfc.Geometry
{
	/// <see cref="NotIfc.Ifc4.IfcCylindricalSurface"/>
	/// <see cref="NotIfc.Ifc4x3Add2.IfcCylindricalSurface"/>
	public sealed class CylindricalSurface : ElementarySurface
	{
		/// <summary>
		/// Null only for read entities whose Radius attribute was absent; instances made by Spawn
		/// carry the given radius.
		/// </summary>
		public readonly Nullable<double> Radius;
		public override RepresentationItemId RepresentationItemId => RepresentationItemId.CylindricalSurface;

		/// <summary>
		/// An absent Position becomes IfcId.Null and an absent Radius becomes a null double.
		/// </summary>
		public CylindricalSurface(Ifc4.IfcCylindricalSurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Radius.HasValue ? item.Radius.Value : null) { }
		public CylindricalSurface(Ifc4x3Add2.IfcCylindricalSurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Radius.HasValue ? item.Radius.Value : null) { }
		private CylindricalSurface(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId position, Nullable<double> radius) : base(version, ifcId, position)
		{
			Radius = radius;
		}

		/// <summary>
		/// radius has no null form here, so it is always written as a value; a position equal to
		/// IfcId.Null is written as a Null entry.
		/// </summary>
		public static CylindricalSurface Spawn(Database db, IfcId position, double radius)
		{
			NotIfc.Ifc4.IfcCylindricalSurface ifc4;
			NotIfc.Ifc4x3Add2.IfcCylindricalSurface ifc4x3Add2;
			switch(db.Version)
			{
			case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1.IfcCylindricalSurface does not exist.");
			// The wrapper takes its IfcId from the new Ifc4 entity, and position and radius
			// straight from the arguments.
			case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: ifc4 = NotIfc.Ifc4.IfcCylindricalSurface.Spawn(db.Database4, position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), new Entry<double>(DataEntry.Value, radius)); return new CylindricalSurface(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, position, radius);
			// Same mapping, written into db.Database4x3Add2 with the new entity's IfcId.
			case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: ifc4x3Add2 = NotIfc.Ifc4x3Add2.IfcCylindricalSurface.Spawn(db.Database4x3Add2, position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), new Entry<double>(DataEntry.Value, radius)); return new CylindricalSurface(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2.IfcId, position, radius);
			default: throw new NotImplementedException(db.Version.ToString());
			}
		}
	}
}
