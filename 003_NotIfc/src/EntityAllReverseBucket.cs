using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc
{
    /// <summary>
    /// Bucket for IfcBase which maintains a one-to-one map of id to item
    /// as well as a "reverse" one-to-one-or-many map of content hash to set of ids.
    /// So, if two input items have the same content hash, both ids will be returned
    /// by a call to HasContent and a future call to Duplicates will include both.
    /// </summary>
    internal sealed class EntityAllReverseBucket : ICompressableBucket
    {
        private Dictionary<IfcId, IIfcBase> _forward;
        private Dictionary<ContentWrap, HashSet<IfcId>> _reverse;

        public int Size()
        {
            return _forward.Count;
        }

        public IEnumerable<IIfcBase> Items()
        {
            return _forward.Select(kvp => kvp.Value);
        }

        public EntityAllReverseBucket(IIfcBase item)
        {
            IfcId ifcId = item.GetIfcId();
            ContentWrap cw = new ContentWrap(item);

            _forward = new Dictionary<IfcId, IIfcBase>() { { ifcId, item } };
            _reverse = new Dictionary<ContentWrap, HashSet<IfcId>>() { { cw, new HashSet<IfcId>() { ifcId } } };
        }

        public void Add(IIfcBase item)
        {
            IfcId ifcId = item.GetIfcId();
            ContentWrap cw = new ContentWrap(item);

            // Dictionary.Add throws on a repeated id before the reverse map is updated, so a
            // failed add changes nothing.
            _forward.Add(ifcId, item);

            if (_reverse.TryGetValue(cw, out var set))
            {
                set.Add(ifcId);
            }
            else
            {
                _reverse.Add(cw, new HashSet<IfcId>() { ifcId });
            }
        }

        public bool Remove(IfcId ifcId)
        {
            if (_forward.TryGetValue(ifcId, out var item))
            {
                ContentWrap cw = new ContentWrap(item);

                // The indexer throws if the content wrap of a stored item no longer matches its
                // key, so item content must not change while the item is held.
                var set = _reverse[cw];
                // A set of one is taken to hold only this id, so the whole content key is dropped
                // and no empty set is ever left behind.
                if (set.Count == 1)
                {
                    _reverse.Remove(cw);
                }
                else
                {
                    set.Remove(ifcId);
                }

                _forward.Remove(ifcId);

                return true;
            }

            return false;
        }

        public IIfcBase Get(IfcId ifcId)
        {
            if (_forward.TryGetValue(ifcId, out var item))
            {
                return item;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the bucket's own live set, which later adds and removes change; null when no
        /// equal content is held.
        /// </summary>
        public IEnumerable<IfcId> HasContent(IIfcBase item)
        {
            ContentWrap cw = new ContentWrap(item);

            if (_reverse.TryGetValue(cw, out var set))
            {
                return set;
            }

            return null;
        }

        /// <summary>
        /// Evaluated lazily over the live map; each group holds two or more ids with equal content.
        /// </summary>
        public IEnumerable<IEnumerable<IfcId>> Duplicates()
        {
            return _reverse.Where(kvp => kvp.Value.Count > 1).Select(kvp => kvp.Value);
        }
    }
}
