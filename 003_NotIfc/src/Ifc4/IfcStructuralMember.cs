/*
 * Abstract base for structural members that forwards the identity, placement and representation
 * attributes to its supertype and adds no attributes of its own. It offers ConnectedBy, which
 * finds the connection relations pointing at this member.
 */
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using NotIfc;
using Expr = System.Linq.Expressions.Expression;


using GlobalId = Obtevia.QGuid;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Entity: IfcStructuralMember    <br/> 
    /// Supertypes: IfcStructuralItem    <br/> 
    /// Subtypes: IfcStructuralCurveMember, IfcStructuralSurfaceMember    <br/> 
    /// </summary>
    public abstract class IfcStructuralMember : IfcStructuralItem {
        
        protected IfcStructuralMember(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash) {
        }
        /// <inheritdoc />
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            return base.ReferencedIfcIds();
        }
        public IEnumerable<IfcRelConnectsStructuralMember> ConnectedBy {
            get {
                // Scans every IfcRelConnectsStructuralMember in Database each time the result is
                // enumerated, keeping those whose RelatingStructuralMember holds a value equal to
                // this id; a null entry never matches.
                return Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsStructuralMember).Select(x => (IfcRelConnectsStructuralMember)x).Where(x => x.RelatingStructuralMember.Data == DataEntry.Value && x.RelatingStructuralMember.Value == IfcId);
            }
        }
    }
}
