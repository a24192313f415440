/*
 * Wraps a surface-curve swept-area solid from an IFC 2x3, IFC4 or IFC4x3 model in one
 * version-neutral object that holds the schema version, the entity id and the attribute values.
 * The public constructors read an existing schema entity and turn each absent attribute into
 * IfcId.Null or CurveMeasureSelect.Null. They all pass through the private constructor, which
 * gives the shared swept-solid attributes to the base class and keeps the reference surface
 * itself. Spawn goes the other way: it writes a new entity into the database chosen by db.Version
 * and wraps it with the values it was given.
 */
using Obtevia.MicroIfc;
using System;
using System.Text;

namespace NotIfc.Geometry
{
    public sealed class SurfaceCurveSweptAreaSolid : DirectrixCurveSweptAreaSolid
    {
        /// <summary>
        /// Id of the reference surface entity, or IfcId.Null when the source attribute was absent.
        /// </summary>
        public readonly IfcId ReferenceSurface;

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.SurfaceCurveSweptAreaSolid;

        /// <summary>
        /// IFC 2x3 and IFC4 sources store the start and end parameters as plain numbers, so each
        /// one present is tagged as IfcParameterValue and each one absent becomes
        /// CurveMeasureSelect.Null.
        /// </summary>
        public SurfaceCurveSweptAreaSolid(NotIfc.Ifc2x3.IfcSurfaceCurveSweptAreaSolid item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.SweptArea.HasValue ? item.SweptArea.Value : IfcId.Null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Directrix.HasValue ? item.Directrix.Value : IfcId.Null, item.StartParam.HasValue ? new CurveMeasureSelect(DefinedTypeEnum.IfcParameterValue, item.StartParam.Value) : CurveMeasureSelect.Null, item.EndParam.HasValue ? new CurveMeasureSelect(DefinedTypeEnum.IfcParameterValue, item.EndParam.Value) : CurveMeasureSelect.Null, item.ReferenceSurface.HasValue ? item.ReferenceSurface.Value : IfcId.Null)
        {
        }

        public SurfaceCurveSweptAreaSolid(NotIfc.Ifc4.IfcSurfaceCurveSweptAreaSolid item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.SweptArea.HasValue ? item.SweptArea.Value : IfcId.Null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Directrix.HasValue ? item.Directrix.Value : IfcId.Null, item.StartParam.HasValue ? new CurveMeasureSelect(DefinedTypeEnum.IfcParameterValue, item.StartParam.Value) : CurveMeasureSelect.Null, item.EndParam.HasValue ? new CurveMeasureSelect(DefinedTypeEnum.IfcParameterValue, item.EndParam.Value) : CurveMeasureSelect.Null, item.ReferenceSurface.HasValue ? item.ReferenceSurface.Value : IfcId.Null)
        {
        }

        /// <summary>
        /// IFC4x3 stores each parameter as a select value, so CurveMeasureSelect.From resolves it
        /// against the entity's own database rather than assuming IfcParameterValue.
        /// </summary>
        public SurfaceCurveSweptAreaSolid(Ifc4x3Add2.IfcSurfaceCurveSweptAreaSolid item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.SweptArea.HasValue ? item.SweptArea.Value : IfcId.Null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Directrix.HasValue ? item.Directrix.Value : IfcId.Null, CurveMeasureSelect.From(item.Database, item.StartParam), CurveMeasureSelect.From(item.Database, item.EndParam), item.ReferenceSurface.HasValue ? item.ReferenceSurface.Value : IfcId.Null) { }
        /// <summary>
        /// Only the reference surface is stored here; the version, id, swept area, position,
        /// directrix and parameters are stored by the base class.
        /// </summary>
        private SurfaceCurveSweptAreaSolid(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId sweptArea, IfcId position, IfcId directrix, CurveMeasureSelect startParam, CurveMeasureSelect endParam, IfcId referenceSurface)
            : base(version, ifcId, sweptArea, position, directrix, startParam, endParam)
        {
            this.ReferenceSurface = referenceSurface;
        }

        /// <summary>
        /// Creates the entity in the schema database chosen by db.Version and returns a wrapper
        /// whose id is the new entity's id. Every IfcId argument that IsNull is written as a null
        /// entry instead of a value.
        /// </summary>
        public static SurfaceCurveSweptAreaSolid Spawn(Database db, IfcId sweptArea, IfcId position, IfcId directrix, CurveMeasureSelect startParam, CurveMeasureSelect endParam, IfcId referenceSurface)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    // The 2x3 branch writes both parameters only as IfcParameterValue numbers. A
                    // parameter of any other defined type throws NotImplementedException while the
                    // arguments are evaluated, so no entity is spawned.
                    NotIfc.Ifc2x3.IfcSurfaceCurveSweptAreaSolid c = NotIfc.Ifc2x3.IfcSurfaceCurveSweptAreaSolid.Spawn(db.Database2x3, sweptArea.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, sweptArea), position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), directrix.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, directrix), startParam.DefinedType == DefinedTypeEnum.IfcParameterValue ? new Entry<double>(DataEntry.Value, startParam.Value) : throw new NotImplementedException(), endParam.DefinedType == DefinedTypeEnum.IfcParameterValue ? new Entry<double>(DataEntry.Value, endParam.Value) : throw new NotImplementedException(), referenceSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, referenceSurface));
                    // The wrapper is built from the arguments passed in, not read back from the
                    // spawned entity, so its values are exactly what the caller supplied.
                    return new SurfaceCurveSweptAreaSolid(db.Version, c.IfcId, sweptArea, position, directrix, startParam, endParam, referenceSurface);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    // Unlike the 2x3 branch, IFC4 accepts a null parameter and writes it as a null
                    // entry with value 0. A non-null parameter must still be IfcParameterValue, or
                    // NotImplementedException is thrown before the spawn.
                    NotIfc.Ifc4.IfcSurfaceCurveSweptAreaSolid d = NotIfc.Ifc4.IfcSurfaceCurveSweptAreaSolid.Spawn(db.Database4, sweptArea.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, sweptArea), position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), directrix.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, directrix), startParam.IsNull ? new Entry<double>(DataEntry.Null, 0) : (startParam.DefinedType == DefinedTypeEnum.IfcParameterValue ? new Entry<double>(DataEntry.Value, startParam.Value) : throw new NotImplementedException()), endParam.IsNull ? new Entry<double>(DataEntry.Null, 0) : (endParam.DefinedType == DefinedTypeEnum.IfcParameterValue ? new Entry<double>(DataEntry.Value, endParam.Value) : throw new NotImplementedException()), referenceSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, referenceSurface));
                    return new SurfaceCurveSweptAreaSolid(db.Version, d.IfcId, sweptArea, position, directrix, startParam, endParam, referenceSurface);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    NotIfc.Ifc4x3Add2.IfcDatabase db2 = db.Database4x3Add2;
                    // IFC4x3 hands parameter conversion to CurveMeasureSelect.Convert against the
                    // 4x3 database, so this branch rejects no defined type itself.
                    NotIfc.Ifc4x3Add2.IfcSurfaceCurveSweptAreaSolid e = NotIfc.Ifc4x3Add2.IfcSurfaceCurveSweptAreaSolid.Spawn(db2, sweptArea.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, sweptArea), position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), directrix.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, directrix), startParam.Convert(db2), endParam.Convert(db2), referenceSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, referenceSurface));
                    return new SurfaceCurveSweptAreaSolid(db.Version, e.IfcId, sweptArea, position, directrix, startParam, endParam, referenceSurface);
                default:
                    // Any version other than the three handled above ends here, and the exception
                    // message is the version name.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }


    }
}
