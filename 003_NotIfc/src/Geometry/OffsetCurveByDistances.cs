/*
 * Represents an offset curve defined by a list of point-by-distance references plus an optional
 * tag, layered on the basis curve kept by OffsetCurve. The public constructor reads an Ifc4x3Add2
 * record. Spawn writes a new one and returns a wrapper holding the stored record's identifier
 * together with the caller's arguments.
 */
using NotIfc.Ifc4x3Add2;
using Obtevia.MicroIfc;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace NotIfc.Geometry
{
	/// <summary>
	/// Definition from IAI: An offset curve by distances represents a curve offset from a basis curve by a list of point by distance expressions.
	/// </summary>
	public sealed class OffsetCurveByDistances : OffsetCurve
	{
		public readonly ReadOnlyCollection<IfcId> OffsetValues;
		public readonly string Tag;

		public override RepresentationItemId RepresentationItemId => RepresentationItemId.OffsetCurveByDistances;

		/// <summary>
		/// The tag is held in the record as a reference to a string record, so reading resolves it
		/// through the item's Database; a missing tag or offset list becomes null.
		/// </summary>
		public OffsetCurveByDistances(IfcOffsetCurveByDistances item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId,
			item.BasisCurve.HasValue ? item.BasisCurve.Value : IfcId.Null,
			item.OffsetValues.HasValue ? item.OffsetValues.Value : null,
			item.Tag.HasValue ? item.Database.GetString( item.Tag.Value) : null)
		{

		}

		private OffsetCurveByDistances(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId basisCurve, ReadOnlyCollection<IfcId> offsetValues, string tag) : base(version, ifcId, basisCurve)
		{
			OffsetValues = offsetValues;
			Tag = tag;
		}

		public static OffsetCurveByDistances Spawn(Database db, IfcId basisCurve, ReadOnlyCollection<IfcId> offsetValues, string tag)
		{
			switch (db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: { throw new System.Exception("Ifc2x3Tc1.IfcOffsetCurveByDistances does not exist."); }
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: { throw new System.Exception("Ifc4Add2Tc1.IfcOffsetCurveByDistances does not exist."); }
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
					{
						var ifcDB = db.Database4x3Add2;
						// A non-null tag first creates its own string record in the same store,
						// and that record's IfcId is what gets referenced, so each call with a tag
						// adds one extra record. A null tag or list is written as a Null entry.
						var ifc23 = IfcOffsetCurveByDistances.Spawn(ifcDB, basisCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, basisCurve),
							offsetValues == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, offsetValues),
							tag == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ifcDB, tag).IfcId));
						return new OffsetCurveByDistances(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc23.IfcId, basisCurve, offsetValues, tag);
					}
				default: { throw new System.NotImplementedException(db.Version.ToString()); }
			}
		}
	}
}
