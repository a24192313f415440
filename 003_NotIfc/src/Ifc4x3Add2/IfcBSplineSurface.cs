/*
 * Abstract base for B-spline surfaces, holding the degrees in both directions, a nested grid of
 * control point ids, the surface form and the closure and self-intersection flags. Derived types
 * supply the content hash, which is passed straight to IfcBoundedSurface.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public abstract class IfcBSplineSurface : IfcBoundedSurface
    {
        public readonly Entry<int> UDegree;
        public readonly Entry<int> VDegree;
        /// <summary>
        /// Stored as a collection of rows, each row a collection of control point ids.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> ControlPointsList;
        public readonly Entry<IfcBSplineSurfaceForm> SurfaceForm;
        public readonly Entry<LOGICAL> UClosed;
        public readonly Entry<LOGICAL> VClosed;
        public readonly Entry<LOGICAL> SelfIntersect;

        protected IfcBSplineSurface(IfcDatabase database,
                IfcId id,
                Entry<int> uDegree_1,
                Entry<int> vDegree_2,
                Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3,
                Entry<IfcBSplineSurfaceForm> surfaceForm_4,
                Entry<LOGICAL> uClosed_5,
                Entry<LOGICAL> vClosed_6,
                Entry<LOGICAL> selfIntersect_7,
                uint contentHash)
                : base(database, id, contentHash)
        {
            UDegree = uDegree_1;
            VDegree = vDegree_2;
            ControlPointsList = controlPointsList_3;
            SurfaceForm = surfaceForm_4;
            UClosed = uClosed_5;
            VClosed = vClosed_6;
            SelfIntersect = selfIntersect_7;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Yields ids lazily in row order and only when the grid holds a value; null rows and
            // null ids are skipped, so an unset grid yields nothing.
            if (ControlPointsList.Data == DataEntry.Value && ControlPointsList.Value != null)
                foreach (var collection in ControlPointsList.Value.Where(collection => collection != null))
                    foreach (var id in collection.Where(id => !id.IsNull))
                        yield return id;
        }

    }
}
