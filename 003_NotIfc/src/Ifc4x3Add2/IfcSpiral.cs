/*
 * Abstract curve base that holds one placement reference and passes database, id and content hash
 * to its own base.
 */
using NotIfc.Ifc4x3Add2;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public abstract class IfcSpiral : IfcCurve
    {
        public readonly Entry<IfcId> Position;

        protected IfcSpiral(IfcDatabase database, IfcId id,
            Entry<IfcId> position_1,
            uint contentHash) : base(database, id, contentHash)
        {
            Position = position_1;
        }

        /// <summary>
        /// Yields the placement only when the entry holds a value and that id is not null;
        /// otherwise it yields nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Position.Data == DataEntry.Value)
            {
                IfcId s = Position.Value;
                if (!s.IsNull)
                    yield return Position.Value;
            }
        }


    }
} // namespace Ifc4x3Add2
