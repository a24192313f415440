/*
 * Wraps a tapered revolved area solid in one version-tagged object, either read from an
 * Ifc4Add2Tc1 or Ifc4x3Add2 entity or newly created in a database. The public constructors read an
 * existing schema entity and pass its values to the private constructor along with the matching
 * version. In doing so they turn absent references into IfcId.Null and an absent angle into null.
 * Spawn goes the other way: it writes a new entity into the database for db.Version and wraps the
 * new entity's id.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;
using System;

namespace NotIfc.Geometry
{
	public sealed class RevolvedAreaSolidTapered : RevolvedAreaSolid
	{
		/// <summary>
		/// Reference to the end profile; IfcId.Null when the source entity had no value for it.
		/// </summary>
		public readonly IfcId EndSweptArea;
		public override RepresentationItemId RepresentationItemId => RepresentationItemId.RevolvedAreaSolidTapered;

		/// <summary>
		/// Each optional attribute is unpacked here so the base class receives plain values, and a
		/// missing angle stays null rather than becoming 0.
		/// </summary>
		public RevolvedAreaSolidTapered(Ifc4.IfcRevolvedAreaSolidTapered item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.SweptArea.HasValue ? item.SweptArea.Value : IfcId.Null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Axis.HasValue ? item.Axis.Value : IfcId.Null, item.Angle.HasValue ? item.Angle.Value : null, item.EndSweptArea.HasValue ? item.EndSweptArea.Value : IfcId.Null) { }
		public RevolvedAreaSolidTapered(Ifc4x3Add2.IfcRevolvedAreaSolidTapered item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.SweptArea.HasValue ? item.SweptArea.Value : IfcId.Null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Axis.HasValue ? item.Axis.Value : IfcId.Null, item.Angle.HasValue ? item.Angle.Value : null, item.EndSweptArea.HasValue ? item.EndSweptArea.Value : IfcId.Null) { }
		private RevolvedAreaSolidTapered(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId sweptArea, IfcId position, IfcId axis, double? angle, IfcId endSweptArea) : base(version, ifcId, sweptArea, position, axis, angle) => EndSweptArea = endSweptArea;
		/// <summary>
		/// Spawn takes a non-nullable angle, so the created entity always has an angle written,
		/// while any id that IsNull is written as a Null entry instead of a value.
		/// </summary>
		public static RevolvedAreaSolidTapered Spawn(Database db, IfcId sweptArea, IfcId position, IfcId axis, double angle, IfcId endSweptArea)
		{
			switch(db.Version)
			{
				// The tapered solid has no Ifc2x3Tc1 counterpart, so this version throws before
				// anything is written.
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1.IfcRevolvedAreaSolidTapered does not exist.");
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
					var ifc4 = NotIfc.Ifc4.IfcRevolvedAreaSolidTapered.Spawn(db.Database4, sweptArea.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, sweptArea), position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), axis.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis), new Entry<double>(DataEntry.Value, angle), endSweptArea.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, endSweptArea));
					// The wrapper takes its id from the freshly created entity but its other
					// fields from the caller's arguments, not read back from the entity.
					return new RevolvedAreaSolidTapered(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, sweptArea, position, axis, angle, endSweptArea);
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
					var ifc4x3 = NotIfc.Ifc4x3Add2.IfcRevolvedAreaSolidTapered.Spawn(db.Database4x3Add2, sweptArea.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, sweptArea), position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), axis.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis), new Entry<double>(DataEntry.Value, angle), endSweptArea.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, endSweptArea));
					return new RevolvedAreaSolidTapered(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3.IfcId, sweptArea, position, axis, angle, endSweptArea);
				// Any version not listed above throws, with the version name as the message.
				default: throw new NotImplementedException(db.Version.ToString());
			}
		}
	}
}
