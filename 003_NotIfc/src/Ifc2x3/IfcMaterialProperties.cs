#pragma warning disable

using System.Collections.Generic;

using Obtevia;

#nullable enable

namespace NotIfc.Ifc2x3
{
    /// <summary>ENTITY IfcMaterialProperties</summary>
    /// <code>
    /// ENTITY IfcMaterialProperties
    ///  SUPERTYPE OF (IfcMaterialProfileProperties)
    ///  ABSTRACT SUPERTYPE OF (ONEOF (IfcMaterialProfileProperties))
    ///  SUBTYPE OF (IfcExtendedProperties);
    ///  Material : IfcMaterial;
    /// END_ENTITY;
    /// </code>
    public abstract class IfcMaterialProperties : IfcBase
    {
        #region Attributes
        /// <summary>IfcMaterialProperties.Material</summary>
        public readonly Entry<IfcId> Material;

        /// <summary>
        /// Derived entity types pass in their own content hash; this constructor only stores the
        /// material and does not add the entity to the database.
        /// </summary>
        protected IfcMaterialProperties(IfcDatabase database, IfcId id, Entry<IfcId> material_1, uint contentHash) : base(database, id, contentHash)
        {
            Material = material_1;
        }
        #endregion

        #region ReferencedEntities
        /// <summary>Enumerates entities referenced by this Ifc Entity</summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Material.Data == DataEntry.Value)
            {
                // A set but null material id is skipped, so no null reference is ever yielded.
                var v = Material.Value;
                if (!v.IsNull)
                    yield return Material.Value;
            }
        }
        #endregion
    }
}
