using Obtevia.MicroIfc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc
{
    /// <summary>
    /// Bucket for IfcBase which maintains a one-to-one map of id to item
    /// as well as an "reverse" one-to-exactly-one map of content hash to id.
    /// </summary>
    internal sealed class EntitySingleReverseBucket : IReverseBucket
    {
        private Dictionary<IfcId, IIfcBase> _forward;
        private Dictionary<ContentWrap, IfcId> _reverse;

        public int Size()
        {
            return _forward.Count;
        }

        public IEnumerable<IIfcBase> Items()
        {
            return _forward.Select(kvp => kvp.Value);
        }

        public EntitySingleReverseBucket(IIfcBase item)
        {
            IfcId ifcId = item.GetIfcId();
            ContentWrap cw = new ContentWrap(item);

            _forward = new Dictionary<IfcId, IIfcBase>() { { ifcId, item } };
            _reverse = new Dictionary<ContentWrap, IfcId>() { { cw, ifcId } };
        }

        public void Add(IIfcBase item)
        {
            IfcId ifcId = item.GetIfcId();
            ContentWrap cw = new ContentWrap(item);

            // Dictionary.Add throws on a repeated id, so the id must be new; this runs before the
            // reverse map is touched, so a failed add leaves both maps unchanged.
            _forward.Add(ifcId, item);

            if (_reverse.TryGetValue(cw, out var existingIfcId))
            {
                // Two items with equal content keep only the smaller id, so the reverse map always
                // names the lowest id added for that content, whatever the order of adds.
                _reverse[cw] = new IfcId(Math.Min(ifcId.Id, existingIfcId.Id));
            }
            else
            {
                _reverse.Add(cw, ifcId);
            }
        }

        public bool Remove(IfcId ifcId)
        {
            if (_forward.TryGetValue(ifcId, out var item))
            {
                ContentWrap cw = new ContentWrap(item);
                if (_reverse.TryGetValue(cw, out var otherIfcId))
                {
                    // Drop the content entry only when it names this id; if it names a lower id
                    // that is still present, it stays. When dropped, it passes to the lowest
                    // remaining id with equal content, if any.
                    if (otherIfcId == ifcId)
                    {
                        _reverse.Remove(cw);
                        var rest = _forward
                            .Where(kvp => !kvp.Key.Equals(ifcId) && new ContentWrap(kvp.Value).Equals(cw))
                            .Select(kvp => kvp.Key)
                            .OrderBy(id => id.Id)
                            .ToList();
                        if (rest.Count > 0)
                        {
                            _reverse.Add(cw, rest[0]);
                        }
                    }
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
        /// Returns null, not an empty sequence, when no item with equal content is held; otherwise
        /// exactly one id.
        /// </summary>
        public IEnumerable<IfcId> HasContent(IIfcBase item)
        {
            ContentWrap cw = new ContentWrap(item);

            if (_reverse.TryGetValue(cw, out var ifcId))
            {
                return new IfcId[] { ifcId };
            }

            return null;
        }
    }
}
