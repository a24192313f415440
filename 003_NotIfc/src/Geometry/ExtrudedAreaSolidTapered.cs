/*
 * Wraps a tapered extruded area solid in a version-neutral object. It reuses ExtrudedAreaSolid for
 * the swept area, position, direction and depth, and adds only a second profile reference,
 * EndSweptArea. Entities read from Ifc4Add2Tc1 or Ifc4x3Add2 come in through the public
 * constructors. Spawn writes a new entity into the schema that db.Version selects and returns its
 * wrapper, built from the caller's arguments and the new entity's IfcId.
 */
using System;

namespace NotIfc.Geometry
{
	/// <see cref="NotIfc.Ifc4.IfcExtrudedAreaSolidTapered"/>
	/// <see cref="NotIfc.Ifc4x3Add2.IfcExtrudedAreaSolidTapered"/>
	public sealed class ExtrudedAreaSolidTapered : ExtrudedAreaSolid
	{
		/// <summary>
		/// IfcId.Null when the source entity had no EndSweptArea.
		/// </summary>
		public readonly IfcId EndSweptArea;
		public override RepresentationItemId RepresentationItemId => RepresentationItemId.ExtrudedAreaSolidTapered;

		/// <summary>
		/// Each absent reference becomes IfcId.Null and an absent Depth becomes a null double, so
		/// the wrapper can hold partly filled entities.
		/// </summary>
		public ExtrudedAreaSolidTapered(Ifc4.IfcExtrudedAreaSolidTapered item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.SweptArea.HasValue ? item.SweptArea.Value : IfcId.Null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.ExtrudedDirection.HasValue ? item.ExtrudedDirection.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null, item.EndSweptArea.HasValue ? item.EndSweptArea.Value : IfcId.Null) { }
		public ExtrudedAreaSolidTapered(Ifc4x3Add2.IfcExtrudedAreaSolidTapered item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.SweptArea.HasValue ? item.SweptArea.Value : IfcId.Null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.ExtrudedDirection.HasValue ? item.ExtrudedDirection.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null, item.EndSweptArea.HasValue ? item.EndSweptArea.Value : IfcId.Null) { }
		/// <summary>
		/// Only endSweptArea is kept here; the other five values go to the ExtrudedAreaSolid
		/// constructor in the same order.
		/// </summary>
		private ExtrudedAreaSolidTapered(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId sweptArea, IfcId position, IfcId extrudedDirection, Nullable<double> depth, IfcId endSweptArea) : base(version, ifcId, sweptArea, position, extrudedDirection, depth)
		{
			EndSweptArea = endSweptArea;
		}

		/// <summary>
		/// The four IfcId arguments map to Null entries when they are IsNull. depth is a plain
		/// double and is written as a value in both schemas.
		/// </summary>
		public static ExtrudedAreaSolidTapered Spawn(Database db, IfcId sweptArea, IfcId position, IfcId extrudedDirection, double depth, IfcId endSweptArea)
		{
			NotIfc.Ifc4.IfcExtrudedAreaSolidTapered ifc4;
			NotIfc.Ifc4x3Add2.IfcExtrudedAreaSolidTapered ifc4x3Add2;
			switch(db.Version)
			{
			case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1.IfcExtrudedAreaSolidTapered does not exist.");
			// The schema Spawn takes its arguments in the order sweptArea, position,
			// extrudedDirection, depth, endSweptArea. Swapping two IfcId arguments would still
			// compile but would attach the wrong references.
			case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: ifc4 = NotIfc.Ifc4.IfcExtrudedAreaSolidTapered.Spawn(db.Database4, sweptArea.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, sweptArea), position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), extrudedDirection.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, extrudedDirection), new Entry<double>(DataEntry.Value, depth), endSweptArea.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, endSweptArea)); return new ExtrudedAreaSolidTapered(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, sweptArea, position, extrudedDirection, depth, endSweptArea);
			// Same mapping as the Ifc4 branch, written into db.Database4x3Add2, with the IfcId
			// taken from that new entity.
			case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: ifc4x3Add2 = NotIfc.Ifc4x3Add2.IfcExtrudedAreaSolidTapered.Spawn(db.Database4x3Add2, sweptArea.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, sweptArea), position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), extrudedDirection.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, extrudedDirection), new Entry<double>(DataEntry.Value, depth), endSweptArea.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, endSweptArea)); return new ExtrudedAreaSolidTapered(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2.IfcId, sweptArea, position, extrudedDirection, depth, endSweptArea);
			default: throw new NotImplementedException(db.Version.ToString());
			}
		}
	}
}
