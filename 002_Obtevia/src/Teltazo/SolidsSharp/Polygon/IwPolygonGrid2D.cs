using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;

namespace Teltazo.SolidsSharp.Polygon
{
    // This is an analogue to IwLineOrPoint that just ignores W
    // It's easier to do it this way, duplicating a bit of code, then to put all this crud
    // in IwLineOrPoint
    public partial class IwSimple2DLineOrPoint : IwObject
    {

        public IwVector3d m_startPoint;
        public IwVector3d m_endPoint;
        public object m_relatedObject;
        public bool m_singlePoint;
        public double m_tolerance;

        public IwSimple2DLineOrPoint(IwVector3d start, IwVector3d end, object relatedObject, double tolerance)
        {
            m_tolerance = tolerance;
            m_startPoint = start;
            m_endPoint = end;
            double len = start.DistanceBetween(end);
            m_singlePoint = false;

            // Edges shorter than 1e-10 are treated as points, which gives them priority in ray
            // tie-breaks.
            if (len < 1e-10)
                m_singlePoint = true;

            m_relatedObject = relatedObject;
        }

        public IwSimple2DLineOrPoint(IwVector3d start, object relatedObject, double tolerance)
        {
            m_tolerance = tolerance;
            m_startPoint = start;
            m_endPoint = start;
            m_singlePoint = true;
            m_relatedObject = relatedObject;
        }

        public void Draw()
        {

            if (m_singlePoint)
            {
                Gfx.Cyan();
                m_startPoint.Draw();
            }
            else
            {
                Gfx.Red();
                m_startPoint.Draw();
                Gfx.DrawLine(m_startPoint, m_endPoint);
            }
        }
    }

    public class IwPolygonGrid2D : Grid2D<int>
    {
        internal List<IwObjectInGridLink> m_objectListLinks = new List<IwObjectInGridLink>();
        internal List<IwSimple2DLineOrPoint> m_objectList = new List<IwSimple2DLineOrPoint>();
        /// <summary>
        /// Voxel encoding: -1 means empty, a value of 0 or more is a single object index, and a
        /// value below -1 is -(linkIndex) - 2, pointing into m_objectListLinks.
        /// </summary>
        public IwPolygonGrid2D(IwExtent2d crGridBBox, int numberXElements, int numberYElements) : base(crGridBBox, numberXElements, numberYElements)
        {
            // Initialize voxel values to -1 instead of 0, used in the ray 'DDA' to indicate whether the voxel contains no objects, hopefully faster this way.
            for (int x = 0; x < numberXElements; x++)
            {
                for (int y = 0; y < numberYElements; y++)
                {

                    m_voxels[x, y] = -1;

                }
            }
        }
        public void AddEdgeAsStartVertex(IwPolyEdge polyEdge, IwExtent2d startVertexBBox)
        {
            // Registers the edge as a point at its start, so a ray hit on it is resolved as a
            // vertex that still refers back to the edge.
            IwSimple2DLineOrPoint edgeSLine = new IwSimple2DLineOrPoint(polyEdge.StartPoint, polyEdge, polyEdge.StartVertex.Tolerance);
            AddObject(edgeSLine, startVertexBBox);
        }
        public void AddEdgesAndVerticesToGrid(List<IwPolyEdge> edges)
        {
            // First deal with the edges
            foreach (IwPolyEdge pe in edges)
            {
                IwSimple2DLineOrPoint edgeLine = new IwSimple2DLineOrPoint(pe.StartPoint, pe.EndPoint, pe, pe.Tolerance);
                IwVector2d v1 = new IwVector2d(pe.StartPoint);
                IwVector2d v2 = new IwVector2d(pe.EndPoint);
                IwExtent2d edgeDomain = new IwExtent2d(in v1, in v2, true);
                // Expanding the box by the tolerance puts the edge into neighbouring voxels that a
                // ray could hit within tolerance.
                edgeDomain = edgeDomain.GetAbsoluteExpanded(pe.Tolerance, pe.Tolerance);
                AddObject(edgeLine, edgeDomain);
                // Clears the flags on both ends before the vertex pass. A vertex shared by several
                // edges is then added only once.
                pe.StartVertex.UserIndex1 = 0;
                pe.EndVertex.UserIndex1 = 0;
            }
            // Deal with the vertices, some vertices will be counted twice if they are on two edges so we'll add some flags
            foreach (IwPolyEdge pe in edges)
            {
                // Only start vertices are added, so an end vertex gets a grid entry only when it
                // is also the start of some edge in the list.
                IwPolyVertex pv = pe.StartVertex;
                {
                    if (pv.UserIndex1 == 0)
                    {
                        pv.UserIndex1 = 1; // Flagged as counted already, don't add again!
                        IwSimple2DLineOrPoint vertexLine = new IwSimple2DLineOrPoint(pv.Point, pv.Point, pv, pv.Tolerance);
                        IwVector2d v2 = new IwVector2d(pv.Point);
                        IwExtent2d vertexDomain = new IwExtent2d(in v2);
                        vertexDomain = vertexDomain.GetAbsoluteExpanded(pv.Tolerance, pv.Tolerance);
                        AddObject(vertexLine, vertexDomain);
                    }
                }
            }
        }

        public IwSolution RayFire2D(IwVector3d rayStart, IwVector3d rayVector, out bool hitSomething)
        {
            HashSet<int> objectsAlreadyTestedForIntersection = new HashSet<int>();
            List<int> objectIndicesInCurrentVoxelDDA = new List<int>();

            IwSolution rTrimmedInterval = new IwSolution();
            // Acts as "no hit yet"; any real intersection parameter is smaller.
            double rMinimumIntersectionParameter = 1.7976931348623158e+307;

            IwSimple2DLineOrPoint currentIntersectedObject = null;

            Setup2DDDA(new IwVector2d(rayStart), new IwVector2d(rayVector), out bool keepTrying);

            IwIntVector2d voxelForIntersection;
            bool outsideWindow;
            do
            {
                // Stops walking once the ray has passed the best hit so far, scaled by
                // m_voxelTolerance. Farther voxels cannot hold a closer hit.
                if (m_rayParameterDDA > rMinimumIntersectionParameter * m_voxelTolerance)
                    break;
                voxelForIntersection = m_currentVoxelAddressDDA;
                GetObjectIndicesInVoxel(voxelForIntersection, objectIndicesInCurrentVoxelDDA);
                for (int objectIndex = 0; objectIndex < objectIndicesInCurrentVoxelDDA.Count; objectIndex++)
                {
                    int gridObjectIndex = objectIndicesInCurrentVoxelDDA[objectIndex];

                    // An object spanning several voxels is tested only once per ray.
                    if (objectsAlreadyTestedForIntersection.Contains(gridObjectIndex) == false)
                    {
                        objectsAlreadyTestedForIntersection.Add(gridObjectIndex);
                        IwSimple2DLineOrPoint gridObject = m_objectList[gridObjectIndex];

                        if (gridObject.DoesIntersectRay(rayStart, rayVector, out double intersectionParameter))
                        {
                            // Strictly closer than the best hit by more than this object's
                            // tolerance, so it replaces the best hit.
                            if (intersectionParameter < rMinimumIntersectionParameter - gridObject.m_tolerance)
                            {

                                rMinimumIntersectionParameter = intersectionParameter;
                                currentIntersectedObject = gridObject;

                            }
                            else if (intersectionParameter > (rMinimumIntersectionParameter + gridObject.m_tolerance))
                            {
                                // we failed miserably, just move on.
                            }
                            else
                            {
                                // Within tolerance of the best hit: points win over lines, and
                                // among hits of the same kind the smaller parameter wins. A line
                                // never replaces a point here.
                                if (currentIntersectedObject.m_singlePoint) // keep the new point
                                {
                                    if (gridObject.m_singlePoint) // so keep the closest point
                                        if (intersectionParameter < rMinimumIntersectionParameter)
                                        {
                                            rMinimumIntersectionParameter = intersectionParameter;
                                            currentIntersectedObject = gridObject;
                                        }
                                }
                                else
                                {
                                    if (gridObject.m_singlePoint)   // We need to switch it to the single point
                                    {
                                        rMinimumIntersectionParameter = intersectionParameter;
                                        currentIntersectedObject = gridObject;
                                    }
                                    else if (intersectionParameter < rMinimumIntersectionParameter)
                                    {
                                        rMinimumIntersectionParameter = intersectionParameter;
                                        currentIntersectedObject = gridObject;
                                    }
                                }
                            }
                        }
                    }
                }
                Step2DDDA(out outsideWindow);
            } while (!outsideWindow);

            // No hit leaves the solution default and unset.
            if (currentIntersectedObject == null)
            {
                hitSomething = false;
                return rTrimmedInterval;
            }
            rTrimmedInterval.m_vStart[0] = rMinimumIntersectionParameter;
            rTrimmedInterval.m_apObjects[0] = currentIntersectedObject;
            hitSomething = true;
            return rTrimmedInterval;
        }

        public void AddObject(IwSimple2DLineOrPoint objectToAdd, IwExtent2d domainOfObject)
        {
            // The object's index is its position in m_objectList, which is the value stored in
            // voxels and links. Objects must therefore never be removed or reordered.
            int objectIndex = m_objectList.Count;
            m_objectList.Add(objectToAdd);
            InsertNode(objectIndex, domainOfObject);
        }

        // This approach is a bit memory intensive, however it shouldn't be that slow for our use.
        public void GetObjectsInBox(IwExtent2d domainToTest, List<IwSimple2DLineOrPoint> foundObjects)
        {
            // Deduplicates objects that cover several voxels in the box, so each appears once in
            // foundObjects.
            HashSet<IwSimple2DLineOrPoint> addedObjects = new HashSet<IwSimple2DLineOrPoint>();

            foundObjects.Clear();
            var mainExtent = domainToTest;
            IwIntVector2d minimumVoxelAddress = GetVoxelAddress(mainExtent.Min);
            IwIntVector2d maximumVoxelAddress = GetVoxelAddress(mainExtent.Max);
            for (int x = minimumVoxelAddress.x; x <= maximumVoxelAddress.x; x++)
            {
                for (int y = minimumVoxelAddress.y; y <= maximumVoxelAddress.y; y++)
                {
                    int voxelAddress = m_voxels[x, y];
                    if (voxelAddress != -1)
                    {
                        if (voxelAddress < -1)
                        {
                            // There is more than one object in this voxel (ie a chain of nodes).
                            int objectIndex = -voxelAddress - 2;
                            do
                            {
                                var link = m_objectListLinks[objectIndex];

                                int value = link.value;
                                IwSimple2DLineOrPoint gridObject = m_objectList[value];
                                if (addedObjects.Add(gridObject))
                                    foundObjects.Add(gridObject);
                                objectIndex = link.next;

                            } while (objectIndex != -1);
                        }
                        else
                        {
                            // There is just a single object in this voxel.
                            int objectIndex = voxelAddress;
                            IwSimple2DLineOrPoint gridObject = m_objectList[objectIndex];
                            if (addedObjects.Add(gridObject))
                                foundObjects.Add(gridObject);
                        }
                    }
                }
            }
        }

        public void GetObjectIndicesInVoxel(IwIntVector2d voxelAddress, List<int> indicesInVoxel)
        {
            indicesInVoxel.Clear();

            int reference = m_voxels[voxelAddress.x, voxelAddress.y];

            if (reference == -1)
            {
                // Nothing in this voxel
                return;
            }
            else if (reference < -1)
            {
                // There are multiple objects in this voxel.
                // Walk through the linked list and record the indicies
                int objectIndex = -reference - 2;
                // The chain ends at a link whose next is -1; each value is an index into
                // m_objectList.
                do
                {
                    IwObjectInGridLink link = m_objectListLinks[objectIndex];
                    int value = link.value;
                    indicesInVoxel.Add(value);
                    objectIndex = link.next;
                } while (objectIndex != -1);
            }
            else
            {
                // There is just a single object in this voxel.
                indicesInVoxel.Add(reference);
            }
        }

        public void InsertNode(int nodeIndex, IwExtent2d domainOfNode)
        {

            // We index into the grid cell, and if it is not marked as empty
            // we add the index of the object to the object linked list.

            IwIntVector2d minimumVoxelAddress = GetVoxelAddress(domainOfNode.Min);
            IwIntVector2d maximumVoxelAddress = GetVoxelAddress(domainOfNode.Max);

            for (int x = minimumVoxelAddress.x; x <= maximumVoxelAddress.x; x++)
            {
                for (int y = minimumVoxelAddress.y; y <= maximumVoxelAddress.y; y++)
                {
                    int voxelAddress = m_voxels[x, y];
                    if (voxelAddress == -1)
                    {
                        // this voxel is empty, so insert reference
                        // to object directly
                        m_voxels[x, y] = nodeIndex;
                    }
                    else if (voxelAddress < -1)
                    {
                        // If the voxel already contains a linked list
                        // embellish the existing linked list with a new node
                        // for this object.

                        int objectIndex = -voxelAddress - 2;
                        IwObjectInGridLink objectInGridLink = default(IwObjectInGridLink);
                        objectInGridLink.next = objectIndex;
                        objectInGridLink.value = nodeIndex;
                        // Update Voxel
                        m_voxels[x, y] = -m_objectListLinks.Count - 2;
                        m_objectListLinks.Add(objectInGridLink);
                    }
                    else
                    {
                        // We have a single node, so we need to create 2 new links
                        // And link them together
                        IwObjectInGridLink linkForOldNode = default(IwObjectInGridLink);
                        linkForOldNode.next = -1;    // -1 is used to indicate the end of the list
                        linkForOldNode.value = voxelAddress;
                        IwObjectInGridLink linkForNewNode = default(IwObjectInGridLink);
                        // The count is read before either Add. The old node's link takes this
                        // index, and the new node's link takes count + 1, which is the index the
                        // voxel is encoded to.
                        linkForNewNode.next = m_objectListLinks.Count; // pointing to the last link in the list
                        linkForNewNode.value = nodeIndex;
                        m_objectListLinks.Add(linkForOldNode);
                        m_voxels[x, y] = -m_objectListLinks.Count - 2;   // We add our object to the end of our linked list and point our voxel there
                        m_objectListLinks.Add(linkForNewNode);
                    }
                }
            }
        }

    }
}
