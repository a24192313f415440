using Obtevia;
using System;
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Base for solids made by sweeping a planar area; holds the area and its optional placement.
    /// </summary>
    public abstract class IfcSweptAreaSolid : IfcSolidModel
    {
        /// <summary>
        /// The planar definition of the area to be swept.
        /// </summary>
        public readonly Entry<IfcId> SweptArea;
        /// <summary>
        /// Optional position of the swept area within the local coordinate system, defines if omitted an identity transformation.
        /// </summary>
        public readonly Entry<IfcId> Position;

        protected IfcSweptAreaSolid(IfcDatabase database, IfcId id, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, UInt32 contentHash) : base(database, id, contentHash)
        {
            this.SweptArea = sweptArea_1;
            this.Position = position_2;
        }
        #region Attributes
        /// <summary>
        /// Yields only set, non-null references; an unset Position adds nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (SweptArea.Data == DataEntry.Value && !SweptArea.Value.IsNull)
                yield return SweptArea.Value;
            if (Position.Data == DataEntry.Value && !Position.Value.IsNull)
                yield return Position.Value;
        }
        #endregion
        #region Reverse
        #endregion
    }
}
