/*
 * Abstract base for reinforcing element occurrences that adds a SteelGrade reference on top of
 * IfcElementComponent. The constructor takes the content hash already computed by the concrete
 * class and passes it up with the shared attributes.
 */
using NotIfc;
using Obtevia;
using System.Collections.Generic;
using System.Linq;
using static NotIfc.ImportDeepComparison;
using static NotIfc.ImportExtensions;
using static NotIfc.ImportIO;
using static NotIfc.SharedExtensions;
using static System.Linq.Enumerable;

namespace NotIfc.Ifc4x3Add2 {
    /// <summary>
    /// EXPRESS ENTITY: <see href="https://standards.buildingsmart.org/MVD/RELEASE/IFC4_3/ADD2_TC1/HTML/schema/ifcproductextension/lexical/ifcreinforcingelement.htm"/>
    /// </summary>
    public abstract class IfcReinforcingElement : IfcElementComponent {
        public readonly Entry<IfcId> SteelGrade;

        protected IfcReinforcingElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
            SteelGrade = steelGrade_9;
        }

        /// <summary>
        /// Extends the base list with SteelGrade only when its Data is Value and the id is not
        /// null; otherwise it adds nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            foreach (var id in base.ReferencedIfcIds()) {
                yield return id; }
            if (SteelGrade.Data == DataEntry.Value) {
                var id = SteelGrade.Value; 
                if (!id.IsNull) {
                    yield return SteelGrade.Value; } }
        }

    }
}
