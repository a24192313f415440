using Obtevia;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc2x3
{
	///<summary>
	///<para><b>Definition from IFC2x3 documentation: </b>An IfcElementarySurface is a planar surface as complex as a plane, cylindrical surface, conical surface or toroidal surface.</para>
	///<para><b>HISTORY</b> New entity in IFC Release 2x.</para>
	///</summary>
	public abstract class IfcElementarySurface : IfcSurface
    {
        public readonly Entry<IfcId> Position;

        protected IfcElementarySurface(IfcDatabase database, IfcId id, Entry<IfcId> position_1, uint contentHash) : base(database, id, contentHash)
        {
            Position = position_1;
        }
        /// <summary>
        /// Position is the only reference of this type, added when it holds a non-null id. Base
        /// references are not chained here.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if(Position.Data == DataEntry.Value)
            {
                IfcId value = Position.Value;
                if(!value.IsNull)
                    yield return Position.Value;
            }
        }
	}
}
