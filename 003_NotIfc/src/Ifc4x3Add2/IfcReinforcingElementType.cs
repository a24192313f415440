/*
 * Abstract base for reinforcing element types such as IfcReinforcingBarType, adding no attributes
 * of its own between them and IfcElementComponentType.
 */
using NotIfc;
using Obtevia;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static NotIfc.ImportDeepComparison;
using static NotIfc.ImportExtensions;
using static NotIfc.ImportIO;
using static NotIfc.SharedDeepComparison;
using static NotIfc.SharedExtensions;
using static System.Linq.Enumerable;

namespace NotIfc.Ifc4x3Add2 {
    /// <summary>
    /// EXPRESS ENTITY: <see href="https://standards.buildingsmart.org/MVD/RELEASE/IFC4_3/ADD2_TC1/HTML/schema/ifcproductextension/lexical/ifcreinforcingelementtype.htm"/>
    /// </summary>
    public abstract class IfcReinforcingElementType : IfcElementComponentType {

        /// <summary>
        /// Forwards every attribute and the subclass's precomputed content hash unchanged; it
        /// stores and registers nothing itself.
        /// </summary>
        protected IfcReinforcingElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
        }

        /// <summary>
        /// Adds no ids because this level has no attributes; subclasses append theirs after this
        /// call, as IfcReinforcingBarType does.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            return base.ReferencedIfcIds(); }
    }
}
