using System.Collections.Generic;
using System.Linq;

namespace Obtevia
{
    /// <summary>
    /// The keys a modification adds, removes and changes. Each key is in at most one of the three
    /// sets: applying operations one after the other keeps the net effect, so a key added and then
    /// removed is not mentioned at all, and a key removed and then added again counts as changed.
    /// </summary>
    public sealed class AddRemoveChange<T> : IDataModification
    {
        private readonly HashSet<T> _added;
        private readonly HashSet<T> _removed;
        private readonly HashSet<T> _changed;

        public AddRemoveChange() : this(null, null, null) { }

        /// <summary>
        /// Null sets count as empty.
        /// </summary>
        public AddRemoveChange(IEnumerable<T> added, IEnumerable<T> removed, IEnumerable<T> changed)
        {
            _added = added == null ? new HashSet<T>() : new HashSet<T>(added);
            _removed = removed == null ? new HashSet<T>() : new HashSet<T>(removed);
            _changed = changed == null ? new HashSet<T>() : new HashSet<T>(changed);
        }

        public static AddRemoveChange<T> Empty() => new AddRemoveChange<T>();

        public IReadOnlySet<T> Added => _added;
        public IReadOnlySet<T> Removed => _removed;
        public IReadOnlySet<T> Changed => _changed;

        public IEnumerable<T> AddedOrChanged => _added.Concat(_changed);
        public IEnumerable<T> RemovedOrChanged => _removed.Concat(_changed);

        public bool Any => _added.Count > 0 || _removed.Count > 0 || _changed.Count > 0;

        public bool Contains(T key) => _added.Contains(key) || _removed.Contains(key) || _changed.Contains(key);

        /// <summary>
        /// Records one more operation on key after those already recorded.
        /// </summary>
        public void Apply(ModificationType type, T key)
        {
            switch (type)
            {
                case ModificationType.Add:
                    if (_removed.Remove(key))
                        _changed.Add(key);
                    else if (!_changed.Contains(key))
                        _added.Add(key);
                    break;
                case ModificationType.Change:
                    if (!_added.Contains(key))
                    {
                        _removed.Remove(key);
                        _changed.Add(key);
                    }
                    break;
                case ModificationType.Remove:
                    if (!_added.Remove(key))
                    {
                        _changed.Remove(key);
                        _removed.Add(key);
                    }
                    break;
            }
        }

        /// <summary>
        /// The modification that undoes this one: additions become removals and the other way
        /// round; changes stay changes.
        /// </summary>
        public AddRemoveChange<T> Invert() => new AddRemoveChange<T>(_removed, _added, _changed);

        /// <summary>
        /// The net effect of doing first, then second.
        /// </summary>
        public static AddRemoveChange<T> OrderedMerge(AddRemoveChange<T> first, AddRemoveChange<T> second)
        {
            var result = new AddRemoveChange<T>(first._added, first._removed, first._changed);
            foreach (var key in second._removed)
                result.Apply(ModificationType.Remove, key);
            foreach (var key in second._added)
                result.Apply(ModificationType.Add, key);
            foreach (var key in second._changed)
                result.Apply(ModificationType.Change, key);
            return result;
        }

        /// <summary>
        /// What is left of toBeDone when alreadyDone wins every conflict: keys alreadyDone touched
        /// are dropped from toBeDone.
        /// </summary>
        public static AddRemoveChange<T> PrioritiseAlreadyDone(AddRemoveChange<T> alreadyDone, AddRemoveChange<T> toBeDone)
        {
            return new AddRemoveChange<T>(
                toBeDone._added.Where(key => !alreadyDone.Contains(key)),
                toBeDone._removed.Where(key => !alreadyDone.Contains(key)),
                toBeDone._changed.Where(key => !alreadyDone.Contains(key)));
        }

        /// <summary>
        /// What has to be done on top of alreadyDone so that toBeDone wins every conflict: a key
        /// toBeDone adds or changes that alreadyDone removed is added back, a key toBeDone removes
        /// that alreadyDone removed too is left alone, and a key toBeDone adds that alreadyDone
        /// added too is changed.
        /// </summary>
        public static AddRemoveChange<T> PrioritiseToBeDone(AddRemoveChange<T> alreadyDone, AddRemoveChange<T> toBeDone)
        {
            var added = new List<T>();
            var removed = new List<T>();
            var changed = new List<T>();
            foreach (var key in toBeDone._added)
            {
                if (alreadyDone._added.Contains(key) || alreadyDone._changed.Contains(key))
                    changed.Add(key);
                else
                    added.Add(key);
            }
            foreach (var key in toBeDone._changed)
            {
                if (alreadyDone._removed.Contains(key))
                    added.Add(key);
                else
                    changed.Add(key);
            }
            foreach (var key in toBeDone._removed)
            {
                if (!alreadyDone._removed.Contains(key))
                    removed.Add(key);
            }
            return new AddRemoveChange<T>(added, removed, changed);
        }

        public override bool Equals(object obj)
            => obj is AddRemoveChange<T> other && _added.SetEquals(other._added) && _removed.SetEquals(other._removed) && _changed.SetEquals(other._changed);

        public override int GetHashCode()
        {
            int hash = 0;
            foreach (var key in _added) hash ^= key.GetHashCode();
            foreach (var key in _removed) hash ^= key.GetHashCode() * 31;
            foreach (var key in _changed) hash ^= key.GetHashCode() * 17;
            return hash;
        }
    }
}
