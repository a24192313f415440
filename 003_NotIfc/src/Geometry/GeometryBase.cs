/*
 * Base class for geometry objects that keep their IFC schema version and IfcId; equality and
 * hashing use only the IfcId, so the version plays no part.
 */
using Obtevia;
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry
{
    public abstract class GeometryBase
    {
        public readonly Obtevia.MicroIfc.IfcVersion Version;
        public readonly IfcId IfcId;
        protected GeometryBase(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId)
        {
            Version = version;
            IfcId = ifcId;
        }
        public override int GetHashCode() => IfcId.Id;
        public override bool Equals(object obj)
        {
            return obj is GeometryBase d && IfcId == d.IfcId;
        }
    }
}
