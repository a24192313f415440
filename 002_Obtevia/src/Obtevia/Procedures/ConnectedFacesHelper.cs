/*
 * Models connections between products and faces, grouped per instance. A Connection pairs a base
 * product with a face path and carries either a distance to a reference or a pair of 2D lead
 * coordinates. ConnectedFacesGroup collects connections keyed by the face's instance path and
 * drops repeated face paths within an instance. Callers can iterate the lists for each instance or
 * list the products involved.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obtevia.Procedures
{
    public struct LeadCoordinates
    {
        public LeadCoordinates(Teltazo.SolidsSharp.Core.IwVector2d firstPoint, Teltazo.SolidsSharp.Core.IwVector2d secondPoint)
        {
            FirstPoint = firstPoint;
            SecondPoint = secondPoint;
        }
        public readonly Teltazo.SolidsSharp.Core.IwVector2d FirstPoint;
        public readonly Teltazo.SolidsSharp.Core.IwVector2d SecondPoint;
    }

    public struct Connection
    {
        /// <summary>
        /// Each constructor sets exactly one of DistToRef and LeadCoordinates and leaves the other
        /// null, so a reader can tell which kind of connection it holds.
        /// </summary>
        public Connection(QGuid baseProduct, GeometryTable.FullSubentPath facePath, double distToRef)
        {
            BaseProduct = baseProduct;
            FacePath = facePath;
            DistToRef = distToRef;
            LeadCoordinates = null;
        }

        public Connection(QGuid baseProduct, GeometryTable.FullSubentPath facePath, LeadCoordinates leadCoordinates)
        {
            BaseProduct = baseProduct;
            FacePath = facePath;
            LeadCoordinates = leadCoordinates;
            DistToRef = null;
        }

        public static Connection CreateConnectionToReference(QGuid baseProduct, GeometryTable.FullSubentPath facePath)
        {
            // The literal 0 converts to double, so this call picks the distance constructor and
            // gives DistToRef 0. CreateConnectionToOpposing works the same way with 1.
            return new Connection(baseProduct, facePath, 0);
        }

        public static Connection CreateConnectionToOpposing(QGuid baseProduct, GeometryTable.FullSubentPath facePath)
        {
            return new Connection(baseProduct, facePath, 1);
        }

        public readonly QGuid BaseProduct;
        public readonly GeometryTable.FullSubentPath FacePath;
        public readonly double? DistToRef;
        public readonly LeadCoordinates? LeadCoordinates;
    }

    public class ConnectedFacesGroup
    {
        /// <summary>
        /// A connection whose face path is already in its instance's list is dropped. This removes
        /// duplicates within one input list as well as across calls.
        /// </summary>
        public void AddConnections(List<Connection> connectedFaces)
        {
            foreach (Connection connectedFace in connectedFaces)
            {
                GeometryTable.InstancePath instancePath = connectedFace.FacePath.InstancePath;
                if (_connections.TryGetValue(instancePath, out var connectionList))
                {
                    if (connectionList.Exists(c => c.FacePath.Equals(connectedFace.FacePath)) == false)
                    {
                        connectionList.Add(connectedFace);
                    }
                }
                else
                {
                    var newList = new List<Connection>();
                    newList.Add(connectedFace);
                    _connections.Add(instancePath, newList);
                }
            }
        }

        /// <summary>
        /// Lets the group be used in foreach, yielding one list of connections per instance path.
        /// </summary>
        public System.Collections.Generic.IEnumerator<System.Collections.Generic.List<Connection>> GetEnumerator()
        {
            return _connections.Values.GetEnumerator();
        }

        public void Clear()
        {
            _connections.Clear();
        }

        public bool IsEmpty() 
        { 
            // True only when no instance path has been added since creation or the last Clear.
            return _connections.Any() == false; 
        }

        /// <summary>
        /// Yields two guids per connection, the base product and then the product owning the face,
        /// without removing repeats. For example, two connections give four guids even if they
        /// share products.
        /// </summary>
        public IEnumerable<QGuid> GetAllInvolvedProductGuids()
        {
            foreach(List<Connection> connections in _connections.Values)
            {
                foreach(Connection connection in connections)
                { 
                    yield return connection.BaseProduct;
                    yield return connection.FacePath.InstancePath.ProductGuid;
                }
            }
        }

        Dictionary<GeometryTable.InstancePath, System.Collections.Generic.List<Connection>> _connections = new Dictionary<GeometryTable.InstancePath, List<Connection>>();
    }
}
