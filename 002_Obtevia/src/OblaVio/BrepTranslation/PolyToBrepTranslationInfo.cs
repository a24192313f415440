/*
 * Holds per-vertex data for building poly geometry: a point, an optional source object and a poly
 * vertex that can be assigned once. Two generic caches key vertex infos and vertex-info lists by a
 * reference-type key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;

namespace OblaVio.BrepTranslation
{
    public class PolyVertexInfo
    {
        public IwVector3d Point { get; private set; }
        public IwAObject? OriginalObj;
        private IwPolyVertex _polyVertex;
        public IwPolyVertex PolyVertex
        {
            get => _polyVertex;
            // Throws once a vertex is held; ResetVertexCache clears it so it can be assigned
            // again.
            set
            {
                if (!(_polyVertex is null))
                    throw new InvalidOperationException("Vertex must be created once per vertex info.");
                _polyVertex = value;
            }
        }

        public PolyVertexInfo(IwVector3d point)
        {
            Point = point;
            OriginalObj = null;
        }

        public PolyVertexInfo(IwVector3d point, IwAObject originalObj)
        {
            Point = point;
            OriginalObj = originalObj;
        }

        public void ResetVertexCache()
        {
            _polyVertex = null!;
        }
    }

    public class PolyVertexInfoCache<P> where P : class
    {
        private Dictionary<P, PolyVertexInfo> _toPolyVertexMap = new Dictionary<P, PolyVertexInfo>();

        /// <summary>
        /// Returns null when the key has no entry.
        /// </summary>
        public PolyVertexInfo GetVertex(P point)
        {
            if (!_toPolyVertexMap.TryGetValue(point, out var res))
                return null;
            return res;
        }

        /// <summary>
        /// Delegates to Std.GetValueCreateIfNotExist with the given creator.
        /// </summary>
        public PolyVertexInfo GetVertexCreateIfNotExist(P point, Func<P, PolyVertexInfo> creator)
            => Std.GetValueCreateIfNotExist(_toPolyVertexMap, point, creator);
    }

    public class PolyVertexInfoListCache<TList> where TList : class
    {
        private Dictionary<TList, List<PolyVertexInfo>> _listMap = new Dictionary<TList, List<PolyVertexInfo>>();

        /// <summary>
        /// Returns null when absent; otherwise a read-only view over the stored list, not a copy.
        /// </summary>
        public ReadOnlyCollection<PolyVertexInfo> GetVertexList(TList list)
        {
            if (!_listMap.TryGetValue(list, out var res))
                return null;
            return res.AsReadOnly();
        }

        public ReadOnlyCollection<PolyVertexInfo> GetVertexListCreateIfNotExist(TList list, Func<TList, List<PolyVertexInfo>> creator)
            => Std.GetValueCreateIfNotExist(_listMap, list, creator).AsReadOnly();
    }

}
