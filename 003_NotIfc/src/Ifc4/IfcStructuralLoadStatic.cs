/*
 * Abstract base for static structural loads that passes only the name reference and content hash
 * to its supertype and adds no attributes; its ReferencedIfcIds returns just the base's ids.
 */
using System.Collections.Generic;
using System.Collections;
using NotIfc;
using Expr = System.Linq.Expressions.Expression;


using GlobalId = Obtevia.QGuid;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Entity: IfcStructuralLoadStatic    <br/> 
    /// Supertypes: IfcStructuralLoadOrResult    <br/> 
    /// Subtypes: IfcStructuralLoadLinearForce, IfcStructuralLoadPlanarForce, IfcStructuralLoadSingleDisplacement, IfcStructuralLoadSingleForce, IfcStructuralLoadTemperature    <br/> 
    /// </summary>
    public abstract class IfcStructuralLoadStatic : IfcStructuralLoadOrResult {
        
        /// <summary>
        /// The content hash comes from the concrete subtype, which hashes its own full attribute
        /// list.
        /// </summary>
        protected IfcStructuralLoadStatic(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash) : base(database, id, name_1, contentHash) {
        }
        /// <inheritdoc />
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            return base.ReferencedIfcIds();
        }
    }
}
