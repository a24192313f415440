/*
 * Wraps an Ifc4x3Add2 directrix derived reference swept area solid record in a geometry object,
 * and creates new such records in a Database. Reading goes through the public constructor. It
 * turns each absent optional reference into IfcId.Null and the start and end parameters into
 * CurveMeasureSelect values, then hands them to the fixed reference base class. Spawn writes the
 * record into the version-specific store first and then builds the wrapper from the identifier
 * that store returns, so the wrapper and the stored record share one IfcId.
 */
using NotIfc.Ifc4x3Add2;
using Obtevia.MicroIfc;
using System;
using System.Linq;
using System.Text;

namespace NotIfc.Geometry
{
	/// <summary>
	/// Definition from IAI: A directrix derived referenced swept area solid is a directrix defined swept area solid using a fixed reference for orientation of the swept profile along the directrix path.
	/// </summary>
	public sealed class DirectrixDerivedReferenceSweptAreaSolid : FixedReferenceSweptAreaSolid
	{
		public override RepresentationItemId RepresentationItemId => RepresentationItemId.DirectrixDerivedReferenceSweptAreaSolid;

		/// <summary>
		/// Absent SweptArea, Position, Directrix and FixedReference entries become IfcId.Null, so
		/// callers test IsNull rather than HasValue; the curve parameters are resolved through the
		/// item's own Database.
		/// </summary>
		public DirectrixDerivedReferenceSweptAreaSolid(Ifc4x3Add2.IfcDirectrixDerivedReferenceSweptAreaSolid item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.SweptArea.HasValue ? item.SweptArea.Value : IfcId.Null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Directrix.HasValue ? item.Directrix.Value : IfcId.Null, CurveMeasureSelect.From(item.Database, item.StartParam), CurveMeasureSelect.From(item.Database, item.EndParam), item.FixedReference.HasValue ? item.FixedReference.Value : IfcId.Null) { }
		private DirectrixDerivedReferenceSweptAreaSolid(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId sweptArea, IfcId position, IfcId directrix, CurveMeasureSelect startParam, CurveMeasureSelect endParam, IfcId fixedReference) : base(version, ifcId, sweptArea, position, directrix, startParam, endParam, fixedReference)
		{

		}

		public static DirectrixDerivedReferenceSweptAreaSolid Spawn(Database db, IfcId sweptArea, IfcId position, IfcId directrix, CurveMeasureSelect startParam, CurveMeasureSelect endParam, IfcId fixedReference)
		{
			// Only Ifc4x3Add2 databases can hold this entity; the two older schemas throw a plain
			// Exception, and any other version throws NotImplementedException carrying the version
			// name.
			switch (db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: { throw new System.Exception("Ifc2x3Tc1.IfcDirectrixDerivedReferenceSweptAreaSolid does not exist."); }
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: { throw new System.Exception("Ifc4Add2Tc1.IfcDirectrixDerivedReferenceSweptAreaSolid does not exist."); }
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
					{
						var ifcDB = db.Database4x3Add2;
						// An IfcId.Null argument is written as a Null entry and any other as a
						// Value entry, so passing IfcId.Null leaves that attribute unset instead
						// of storing a reference; both curve measures are converted against the
						// same store.
						var ifc23 = IfcDirectrixDerivedReferenceSweptAreaSolid.Spawn(ifcDB, sweptArea.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, sweptArea),
							position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
							directrix.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, directrix),
							startParam.Convert(ifcDB),
							endParam.Convert(ifcDB),
							fixedReference.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, fixedReference));
						return new DirectrixDerivedReferenceSweptAreaSolid(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc23.IfcId, sweptArea, position, directrix, startParam, endParam, fixedReference);
					}
				default: { throw new System.NotImplementedException(db.Version.ToString()); }
			}
		}

	}
}
