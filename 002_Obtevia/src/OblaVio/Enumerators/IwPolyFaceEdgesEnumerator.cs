/*
 * Walks the edges of a polygonal face, or of each sub-face when the face is an IwCPolyFace
 * composite, as a struct enumerator. The constructor picks the mode: a composite keeps _cface and
 * fetches sub-faces by index, while a plain face is stored directly in _face. MoveNext nests three
 * levels (face, loop, edge) and keeps its place in _faceIdx, _loop and an inner intrusive-list
 * enumerator that is rebuilt whenever the loop changes. IwPolyFaceEdgesEnumerable hands out the
 * struct so foreach can use it without boxing.
 */
using System.Collections;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Polygon;

namespace OblaVio.Enumerators
{
    public struct IwPolyFaceEdgesEnumerator : IEnumerator<IwPolyEdge>
    {
        /// <summary>
        /// Non-null only for a composite; _face then starts null and is fetched from it by index.
        /// </summary>
        private readonly IwCPolyFace _cface;
        /// <summary>
        /// -1 means iteration has not started; after that it is the index of the current sub-face,
        /// and it stays 0 while a plain face is walked.
        /// </summary>
        private int _faceIdx;
        private IwPolyFace _face;
        private IwPolyLoop _loop;
        private Teltazo.SolidsSharp.Core.IntrusiveLinkedListEnumerator<IwPolyEdge, Teltazo.SolidsSharp.Core.IwAObject> _enumerator;

        public IwPolyFaceEdgesEnumerator(IwPolyFace face)
        {
            _cface = face as IwCPolyFace;
            _faceIdx = -1;
            _face = _cface == null ? face : null;
            _loop = null;
            _enumerator = default;
        }

        public IwPolyEdge Current => _enumerator.Current;
        object IEnumerator.Current => _enumerator.Current;

        public void Dispose()
        {
            _enumerator.Dispose();
        }

        public bool MoveNext()
        {
            // On the first call, a composite with no sub-faces yields nothing; otherwise sub-face
            // 0 becomes current.
            if (_faceIdx < 0)
            {
                if (_cface == null)
                {
                    _faceIdx = 0;
                }
                else if (_face == null)
                {
                    if (_cface == null || _cface.FacesCountOfComposite() == 0)
                    {
                        return false;
                    }
                    
                    _faceIdx = 0;
                    _face = _cface.GetFaceOfComposite(_faceIdx);
                }
            }

            do
            {
                if (_loop == null)
                {
                    _loop = _face.LoopList.ListHead;
                    
                    // The previous loop's enumerator is released before it is replaced; on the
                    // very first call it still holds its default value.
                    _enumerator.Dispose();
                    
                    if (_loop != null)
                    {
                        _enumerator = new Teltazo.SolidsSharp.Core.IntrusiveLinkedListEnumerator<IwPolyEdge, Teltazo.SolidsSharp.Core.IwAObject>(_loop.EdgeList, false);
                    }
                }

                if (_loop != null)
                {
                    // The loop list is walked as a ring: NextListNode advances, and the walk stops
                    // when it comes back to the head, so each loop is visited once.
                    do
                    {
                        if (_enumerator.MoveNext())
                        {
                            return true;
                        }

                        _loop = _loop.NextListNode;
                        
                        _enumerator.Dispose();
                        _enumerator = new Teltazo.SolidsSharp.Core.IntrusiveLinkedListEnumerator<IwPolyEdge, Teltazo.SolidsSharp.Core.IwAObject>(_loop.EdgeList, false);

                    } while (_loop != _face.LoopList.ListHead);

                    _loop = null;

                }

                // Every loop of this face is exhausted. Stepping to the next sub-face ends the
                // outer loop for a plain face, because _cface is null.
                _faceIdx++;

                if (_cface != null && _faceIdx < _cface.FacesCountOfComposite())
                {
                    _face = _cface.GetFaceOfComposite(_faceIdx);
                }
            } while (_cface != null && _faceIdx < _cface.FacesCountOfComposite());
            
            return false;
        }

        public void Reset()
        {
            // Only a composite clears _face, so the next MoveNext fetches sub-face 0 again; a
            // plain face keeps its stored face.
            if (_cface != null)
            {
                _face = null;
            }
            _faceIdx = -1;
            _loop = null;
        }
    }

    public struct IwPolyFaceEdgesEnumerable : IEnumerable<IwPolyEdge>
    {
        private IwPolyFace _face;

        public IwPolyFaceEdgesEnumerable(IwPolyFace face)
        {
            _face = face;
        }

        /// <summary>
        /// Returns the concrete struct so foreach binds to it directly; the interface versions
        /// below box it.
        /// </summary>
        public IwPolyFaceEdgesEnumerator GetEnumerator() =>  new IwPolyFaceEdgesEnumerator(_face);

        IEnumerator<IwPolyEdge> IEnumerable<IwPolyEdge>.GetEnumerator() => GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
