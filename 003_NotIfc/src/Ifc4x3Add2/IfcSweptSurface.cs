using Obtevia;
using System;
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Base for surfaces made by sweeping a curve; holds the curve and its placement.
    /// </summary>
    public abstract class IfcSweptSurface : IfcSurface
    {
        /// <summary>
        /// The curve to be swept in defining the surface.
        /// </summary>
        public readonly Entry<IfcId> SweptCurve;
        /// <summary>
        /// Position of the swept curve relative to the local coordinate system, in particular the cross section of the curve is located in the plane parallel to the xy-plane of the local coordinate system.
        /// </summary>
        public readonly Entry<IfcId> Position;

        protected IfcSweptSurface(IfcDatabase database, IfcId id, Entry<IfcId> sweptCurve_1, Entry<IfcId> position_2, UInt32 contentHash) : base(database, id, contentHash)
        {
            this.SweptCurve = sweptCurve_1;
            this.Position = position_2;
        }
        #region Attributes
        /// <summary>
        /// Yields only set, non-null references, in declaration order: curve first, then position.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (SweptCurve.Data == DataEntry.Value && !SweptCurve.Value.IsNull)
                yield return SweptCurve.Value;
            if (Position.Data == DataEntry.Value && !Position.Value.IsNull)
                yield return Position.Value;
        }
        #endregion
        #region Reverse
        #endregion
    }
}
