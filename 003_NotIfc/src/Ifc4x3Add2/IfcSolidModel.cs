/*
 * Abstract base for solid geometry items. It passes the database, id and content hash to its base
 * and lists no referenced ids of its own.
 */
#pragma warning disable CS0108

using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4x3Add2
{
    #region Entity IfcSolidModel

    public abstract class IfcSolidModel : IfcGeometricRepresentationItem, IIfcBooleanOperand, IIfcBase, IEquatable<IIfcBase>, IIfcSolidOrShell
    {
        protected IfcSolidModel(IfcDatabase database, IfcId id, uint contentHash) : base(database, id, contentHash)
        { 
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }
    }
    #endregion

}
#pragma warning restore
