/*
 * Abstract base for transformation operators that stores two axis references, a local origin
 * reference and a scale, and reports which of the three references are actually set.
 */
using System.Collections.Generic;

namespace NotIfc.Ifc4
{
    public abstract class IfcCartesianTransformationOperator : IfcGeometricRepresentationItem
    {
        public readonly Entry<IfcId> Axis1;
        public readonly Entry<IfcId> Axis2;
        public readonly Entry<IfcId> LocalOrigin;
        public readonly Entry<double> Scale;
        
        protected IfcCartesianTransformationOperator(IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, uint contentHash)
            : base(database, id, contentHash)
        {
            this.Axis1 = axis1_1;
            this.Axis2 = axis2_2;
            this.LocalOrigin = localOrigin_3;
            this.Scale = scale_4;
        }

        /// <summary>
        /// Yields Axis1, Axis2 and LocalOrigin in that order, each only when its entry holds a
        /// value and the id is not null; Scale is a number and is never yielded.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Axis1.Data == DataEntry.Value) {
                var ib = Axis1.Value;
                if (!ib.IsNull)
                    yield return Axis1.Value;
            }
            if (Axis2.Data == DataEntry.Value) {
                var ib = Axis2.Value;
                if (!ib.IsNull)
                    yield return Axis2.Value;
            }
            if (LocalOrigin.Data == DataEntry.Value) {
                var ib = LocalOrigin.Value;
                if (!ib.IsNull)
                    yield return LocalOrigin.Value;
            }
        }
    }
}
