/*
 * Abstract curve base holding one Position reference; ReferencedIfcIds yields it only when the
 * entry holds a value and that id is not null.
 */
using Obtevia;
using System.Collections;
using System.Collections.Generic; // for Dictionary


namespace NotIfc.Ifc4x3Add2
{	
	public abstract class IfcConic : IfcCurve 
	{
		public readonly Entry<IfcId> Position; 
		protected IfcConic(IfcDatabase database, IfcId id, Entry<IfcId> position_1, uint contentHash) : base(database, id, contentHash) {
			Position = position_1; 
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (Position.Data == DataEntry.Value) { IfcId ifcid = Position.Value; if (!ifcid.IsNull) yield return Position.Value; };
		}
    
	}
}
