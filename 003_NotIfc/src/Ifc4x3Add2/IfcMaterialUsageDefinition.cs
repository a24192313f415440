using System.Collections.Generic;
using Obtevia;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Abstract super type for definitions that describe how materials are applied to an element.
    /// </summary>
    public abstract class IfcMaterialUsageDefinition : IfcBase, IIfcMaterialSelect, IMaterialSelect
    {
        #region Attributes
        #endregion
        /// <summary>
        /// Takes no attributes of its own; the content hash comes from the concrete subtype.
        /// </summary>
        protected IfcMaterialUsageDefinition(IfcDatabase database, IfcId id, uint contentHash):
            base(database, id, contentHash)
        {
        }
        /// <summary>
        /// Returns all IfcId that are referenced by this entity.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // No attributes here, so no references; subtypes override this with their own.
            return Enumerable.Empty<IfcId>();
        }
        #region Inverse Attributes
        /// <summary>
        /// Relationships through which this material usage definition has been associated.
        /// </summary>
        public IEnumerable<IfcRelAssociatesMaterial> AssociatedTo => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssociatesMaterial).Select(x => (IfcRelAssociatesMaterial)x).Where(x => x.RelatingMaterial.Data == DataEntry.Value && x.RelatingMaterial.Value == this.IfcId);
        #endregion
    }
}
