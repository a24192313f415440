/*
 * Abstract surface geometry base with no attributes of its own; it forwards database, id and
 * content hash upward.
 */
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public abstract class IfcSurface : IfcGeometricRepresentationItem, IIfcGeometricSetSelect, IIfcSurfaceOrFaceSurface
    {
        protected IfcSurface(IfcDatabase database, IfcId id, UInt32 contentHash) : base(database, id, contentHash)
        {
        }
        /// <summary>
        /// No attributes, so no references.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    }
}
