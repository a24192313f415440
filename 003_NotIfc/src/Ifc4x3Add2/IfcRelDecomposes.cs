/*
 * Abstract base for decomposition relationships; it forwards constructor arguments to
 * IfcRelationship and adds no fields.
 */
using Obtevia;
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
    public abstract class IfcRelDecomposes : IfcRelationship
    {
        #region IfcRelDecomposes Constructor
        protected IfcRelDecomposes(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash) { }
        #endregion IfcRelDecomposes Constructor

        #region IfcRelDecomposes Implementation
        /// <summary>
        /// Yields only the base ids; subclasses add their own.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) yield return id;
        }
        #endregion IfcRelDecomposes Implementation
    }
}
