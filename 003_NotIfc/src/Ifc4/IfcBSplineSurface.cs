using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// 8.6.3.3 IfcBSplineSurface
    /// 
    /// IFC Documentation: https://standards.buildingsmart.org/IFC/DEV/IFC4_2/FINAL/HTML/schema/ifcgeometricmodelresource/lexical/ifcbsplinesurface.htm
    /// </summary>
    public abstract class IfcBSplineSurface : IfcBoundedSurface
    {
        /// <summary>
        /// Degree of the U parameter
        /// </summary>
        public readonly Entry<int> UDegree;

        /// <summary>
        /// Degree of the V parameter
        /// </summary>
        public readonly Entry<int> VDegree;

        /// <summary>
        /// Collection of collections of points
        /// </summary>
        public readonly Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> ControlPointsList;

        /// <summary>
        /// Constant describing the overall surface form
        /// </summary>
        public readonly Entry<IfcBSplineSurfaceForm> SurfaceForm;

        /// <summary>
        /// Whether the surface is closed in the U direction
        /// </summary>
        public readonly Entry<LOGICAL> UClosed;

        /// <summary>
        /// Whether the surface is closed in the V direction
        /// </summary>
        public readonly Entry<LOGICAL> VClosed;

        /// <summary>
        /// Whether the surface self intersects
        /// </summary>
        public readonly Entry<LOGICAL> SelfIntersect;

        /// <summary>
        /// Only derived types construct this; the content hash is computed by them and passed up
        /// unchanged.
        /// </summary>
        protected IfcBSplineSurface(IfcDatabase database, IfcId id, Entry<int> uDegree_1, Entry<int> vDegree_2, Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3, Entry<IfcBSplineSurfaceForm> surfaceForm_4, Entry<LOGICAL> uClosed_5, Entry<LOGICAL> vClosed_6, Entry<LOGICAL> selfIntersect_7, uint contentHash) : base(database, id, contentHash) { UDegree = uDegree_1; VDegree = vDegree_2; ControlPointsList = controlPointsList_3; SurfaceForm = surfaceForm_4; UClosed = uClosed_5; VClosed = vClosed_6; SelfIntersect = selfIntersect_7; }

        /// <summary>
        /// Yields every non-null control-point id row by row; a null or absent list, or null rows,
        /// yield nothing rather than throwing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (ControlPointsList.Data == DataEntry.Value)
            {
                if (ControlPointsList.Value != null)
                {
                    foreach (var collection in ControlPointsList.Value.Where(collection => collection != null))
                    {
                        foreach (var id in collection.Where(id => !id.IsNull))
                        {
                            yield return id;
                        }
                    }
                }
            }
        }
    }
}
