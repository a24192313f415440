/*
 * Wraps a swept area solid that carries a FixedReference in a version-neutral object, extending
 * DirectrixCurveSweptAreaSolid, which holds the profile, placement, directrix and start and end
 * parameters. The parameters are kept as CurveMeasureSelect so that one type covers both schemas.
 * Ifc4Add2Tc1 stores them as bare doubles tagged IfcParameterValue. Ifc4x3Add2 stores select
 * values, which CurveMeasureSelect.From and Convert translate. Spawn builds the schema entity for
 * db.Version and wraps it.
 */
using System;
using System.Text;

namespace NotIfc.Geometry
{
	/// <see cref="NotIfc.Ifc4.IfcFixedReferenceSweptAreaSolid"/>
	/// <see cref="NotIfc.Ifc4x3Add2.IfcFixedReferenceSweptAreaSolid"/>
	public class FixedReferenceSweptAreaSolid : DirectrixCurveSweptAreaSolid
	{
		/// <summary>
		/// IfcId.Null when the source had no FixedReference.
		/// </summary>
		public readonly IfcId FixedReference;
		public override RepresentationItemId RepresentationItemId => RepresentationItemId.FixedReferenceSweptAreaSolid;
		/// <summary>
		/// Ifc4 parameters are plain numbers, so each present value is tagged IfcParameterValue and
		/// an absent one becomes CurveMeasureSelect.Null. For example, a StartParam of 0.5 becomes
		/// a select holding IfcParameterValue 0.5.
		/// </summary>
		public FixedReferenceSweptAreaSolid(NotIfc.Ifc4.IfcFixedReferenceSweptAreaSolid item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.SweptArea.HasValue ? item.SweptArea.Value : IfcId.Null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Directrix.HasValue ? item.Directrix.Value : IfcId.Null, item.StartParam.HasValue ? new CurveMeasureSelect(Obtevia.MicroIfc.DefinedTypeEnum.IfcParameterValue, item.StartParam.Value) : CurveMeasureSelect.Null, item.EndParam.HasValue ? new CurveMeasureSelect(Obtevia.MicroIfc.DefinedTypeEnum.IfcParameterValue, item.EndParam.Value) : CurveMeasureSelect.Null, item.FixedReference.HasValue ? item.FixedReference.Value : IfcId.Null) {}

		/// <summary>
		/// Ifc4x3Add2 parameters are select values, resolved by CurveMeasureSelect.From using the
		/// entity's own database.
		/// </summary>
		public FixedReferenceSweptAreaSolid(Ifc4x3Add2.IfcFixedReferenceSweptAreaSolid item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.SweptArea.HasValue ? item.SweptArea.Value : IfcId.Null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Directrix.HasValue ? item.Directrix.Value : IfcId.Null, CurveMeasureSelect.From(item.Database, item.StartParam), CurveMeasureSelect.From(item.Database, item.EndParam), item.FixedReference.HasValue ? item.FixedReference.Value : IfcId.Null) { }
		protected FixedReferenceSweptAreaSolid(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId sweptArea, IfcId position, IfcId directrix, CurveMeasureSelect startParam, CurveMeasureSelect endParam, IfcId fixedReference) : base(version, ifcId, sweptArea, position, directrix, startParam, endParam)
		{
			FixedReference = fixedReference;
		}

		/// <summary>
		/// With an Ifc4Add2Tc1 db, startParam and endParam must be null or of type
		/// IfcParameterValue. With Ifc4x3Add2, the values are whatever CurveMeasureSelect.Convert
		/// turns them into.
		/// </summary>
		public static FixedReferenceSweptAreaSolid Spawn(Database db, IfcId sweptArea, IfcId position, IfcId directrix, CurveMeasureSelect startParam, CurveMeasureSelect endParam, IfcId fixedReference)
		{
			NotIfc.Ifc4.IfcFixedReferenceSweptAreaSolid ifc4;
			NotIfc.Ifc4x3Add2.IfcDatabase ifc4x3Add2Db;
			NotIfc.Ifc4x3Add2.IfcFixedReferenceSweptAreaSolid ifc4x3Add2;
			switch(db.Version)
			{
			case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1.IfcFixedReferenceSweptAreaSolid does not exist.");
			// A null parameter is written as a Null entry carrying 0. A non-null parameter of any
			// other defined type throws NotImplementedException while the arguments are still
			// being evaluated, so the schema Spawn is never called for it.
			case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: ifc4 = NotIfc.Ifc4.IfcFixedReferenceSweptAreaSolid.Spawn(db.Database4, sweptArea.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, sweptArea), position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), directrix.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, directrix), startParam.IsNull ? new Entry<double>(DataEntry.Null, 0d) : startParam.DefinedType == Obtevia.MicroIfc.DefinedTypeEnum.IfcParameterValue ? new Entry<double>(DataEntry.Value, startParam.Value) : throw new NotImplementedException(), endParam.IsNull ? new Entry<double>(DataEntry.Null, 0d) : endParam.DefinedType == Obtevia.MicroIfc.DefinedTypeEnum.IfcParameterValue ? new Entry<double>(DataEntry.Value, endParam.Value) : throw new NotImplementedException(), fixedReference.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, fixedReference)); return new FixedReferenceSweptAreaSolid(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, sweptArea, position, directrix, startParam, endParam, fixedReference);
			// The target database is read once into a local, because both parameter conversions
			// and the Spawn call need it.
			case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: ifc4x3Add2Db = db.Database4x3Add2; ifc4x3Add2 = NotIfc.Ifc4x3Add2.IfcFixedReferenceSweptAreaSolid.Spawn(ifc4x3Add2Db, sweptArea.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, sweptArea), position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), directrix.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, directrix), startParam.Convert(ifc4x3Add2Db), endParam.Convert(ifc4x3Add2Db), fixedReference.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, fixedReference)); return new FixedReferenceSweptAreaSolid(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2.IfcId, sweptArea, position, directrix, startParam, endParam, fixedReference);
			// Any other version value throws NotImplementedException carrying the version name.
			default: throw new NotImplementedException(db.Version.ToString());
			}
		}
	}
}
