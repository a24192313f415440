/*
 * Abstract base for control objects. It adds no attributes to IfcObject; it only passes the
 * constructor arguments through and offers a query for the IfcRelAssignsToControl relationships
 * that point at this object.
 */
using NotIfc.Ifc2x3;
using Obtevia;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc
{
    namespace Ifc2x3
    {
        public abstract class IfcControl : IfcObject
        {
            #region constructors
            protected IfcControl(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
            {
            }
            #endregion
            #region IIfcBase_functions
            public override IEnumerable<IfcId> ReferencedIfcIds()
            {
                return base.ReferencedIfcIds();
            }
            #endregion
            #region other
            /// <summary>
            /// Scans every IfcRelAssignsToControl in the database on each enumeration and keeps
            /// those whose RelatingControl is set and equals this id. The cost grows with the
            /// number of such relationships, and the result is not cached.
            /// </summary>
            public IEnumerable<IfcRelAssignsToControl> Controls
            {
                get
                {
                    return Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToControl).Select(x => (IfcRelAssignsToControl)x).Where(x => (x.RelatingControl.Data == DataEntry.Value) && (x.RelatingControl.Value == this.IfcId));
                }
            }
            #endregion
        }
    }
}
