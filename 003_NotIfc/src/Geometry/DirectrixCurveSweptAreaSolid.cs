/*
 * Base for swept solids that follow a directrix curve between a start measure and an end measure.
 * It adds these three values to the swept area and position kept by SweptAreaSolid. Only a derived
 * class can build it, through the protected constructor, and its Spawn throws for every version.
 */
using NotIfc.Ifc4x3Add2;
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry
{
    public abstract class DirectrixCurveSweptAreaSolid : SweptAreaSolid
    {
        public readonly IfcId Directrix;
        public readonly CurveMeasureSelect StartParam;
        public readonly CurveMeasureSelect EndParam;

        protected DirectrixCurveSweptAreaSolid(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId sweptArea, IfcId position, IfcId directrix, CurveMeasureSelect startParam, CurveMeasureSelect endParam) : base(version, ifcId, sweptArea, position)
        {
            Directrix = directrix;
            StartParam = startParam;
            EndParam = endParam;
        }

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.DirectrixCurveSweptAreaSolid;

        /// <summary>
        /// Hides the inherited static Spawn, and every case throws. Ifc4x3Add2 declares this entity
        /// abstract and the earlier versions lack it, so callers must spawn a concrete derived
        /// type.
        /// </summary>
        public new static DirectrixCurveSweptAreaSolid Spawn(Database db, IfcId sweptArea, IfcId position, IfcId directrix, CurveMeasureSelect startParam, CurveMeasureSelect endParam)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1." + nameof(IfcDirectrixCurveSweptAreaSolid) + " does not exist.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: throw new Exception("Ifc4Add2Tc1." + nameof(IfcDirectrixCurveSweptAreaSolid) + " does not exist.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: throw new Exception("Ifc4x3Add2." + nameof(IfcDirectrixCurveSweptAreaSolid) + " is abstract.");
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
