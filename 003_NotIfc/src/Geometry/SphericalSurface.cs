/*
 * Holds a spherical surface's position id and radius, read from an Ifc4Add2Tc1 or Ifc4x3Add2
 * entity or created through Spawn for the database's version, with Ifc2x3Tc1 and unlisted versions
 * throwing.
 */
using System;
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Geometry
{
	public sealed class SphericalSurface : ElementarySurface
	{
		/// <summary>
		/// Null when the source entity's radius was absent; objects made by Spawn always carry a
		/// value here.
		/// </summary>
		public readonly double? Radius;
		public override RepresentationItemId RepresentationItemId => RepresentationItemId.SphericalSurface;

		public SphericalSurface(Ifc4.IfcSphericalSurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Radius.HasValue ? item.Radius.Value : null) { }
		public SphericalSurface(Ifc4x3Add2.IfcSphericalSurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Radius.HasValue ? item.Radius.Value : null) { }
		private SphericalSurface(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId position, double? radius) : base(version, ifcId, position) => Radius = radius;
		/// <summary>
		/// The position becomes a Null entry when position.IsNull, but radius is always written as
		/// a value, e.g. Spawn(db, IfcId.Null, 2.5) stores a Null position and radius 2.5.
		/// </summary>
		public static SphericalSurface Spawn(Database db, IfcId position, double radius)
		{
			switch(db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1.IfcSphericalSurface does not exist.");
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
					var ifc4 = NotIfc.Ifc4.IfcSphericalSurface.Spawn(db.Database4, position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), new Entry<double>(DataEntry.Value, radius));
					// Only the id comes from the created entity; position and radius are the
					// arguments as given.
					return new SphericalSurface(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, position, radius);
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
					var ifc4x3 = NotIfc.Ifc4x3Add2.IfcSphericalSurface.Spawn(db.Database4x3Add2, position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), new Entry<double>(DataEntry.Value, radius));
					return new SphericalSurface(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3.IfcId, position, radius);
				default: throw new NotImplementedException(db.Version.ToString());
			}
		}
	}
}
