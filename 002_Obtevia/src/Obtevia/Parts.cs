/*
 * Holds a set of parts, where each part is a model and a guid, stored as a map from model to a
 * hash set of guids. Every factory goes through CreateImpl, which returns the shared Empty for
 * empty input and returns an existing Parts instance as it is. Set operations such as Intersect,
 * Except and RemovedFrom return lazy sequences, while WithChanges and Merge build new Parts. Two
 * instances are equal when they hold the same guid set for the same models, checked with a cached
 * hash code first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Obtevia
{
    public class Parts : IEnumerable<Part>, IEquatable<Parts>
    {
        /// <summary>
        /// Groups the guids of the parts by their model; the hash set drops duplicate guids within
        /// one model.
        /// </summary>
        private readonly Dictionary<Model, HashSet<QGuid>> _modelPartReferencs;
        /// <summary>
        /// Zero means the hash has not been computed yet; GetHashCode never stores zero as a
        /// result.
        /// </summary>
        private int _cachedHashCode;

        public static readonly Parts Empty = new Parts(new Dictionary<Model, HashSet<QGuid>>());

        public static Parts Create()
        {
            return Empty;
        }


        public static Parts Create(IEnumerable<Part> parts)
        {
            return CreateImpl(parts);
        }

        public static Parts Create(params Part[] parts)
        {
            return CreateImpl(parts);
        }

        public static Parts Create(Model model, IEnumerable<QGuid> guids)
        {
            return CreateImpl(guids.Select(g => new Part(model, g)));
        }

        public static Parts Merge(IEnumerable<Parts> parts)
        {
            if (parts.IsNullOrEmpty())
            {
                return Empty;
            }
            else
            {
                // Null or empty members are dropped before the parts are flattened and regrouped.
                return Create(parts.Where(p => !p.IsNullOrEmpty()).SelectMany(p => (IEnumerable<Part>)p));
            }
        }

        public static Parts Merge(params Parts[] parts)
        {
            if (parts.Length == 0)
            {
                return Empty;
            }
            else if (parts.Length == 1)
            {
                // A single argument is returned as the same instance, not copied.
                return parts[0];
            }
            else
            {
                return Create(parts.SelectMany(p => (IEnumerable<Part>)p));
            }
        }

        public IEnumerable<Part> Intersect(IEnumerable<Part> other)
        {
            // When other is a Parts with more elements, the smaller set is walked and checked
            // against the other's hash sets. Example: with 3 parts here and 100 in other, only 3
            // lookups are made.
            if(other is Parts partsB && Count < partsB.Count)
            {
                return this.Where(p => partsB.Contains(p));
            }
            return other.Where(p => Contains(p));
        }
        public IEnumerable<Part> Except(IEnumerable<Part> other)
        {
            if (other is Parts partsB)
            {
                // Reuses the other's hash sets through RemovedFrom instead of the generic Except,
                // which would first build its own set.
                return partsB.RemovedFrom(this);
            }
            return Enumerable.Except(this, other);
        }

        public IEnumerable<Part> RemovedFrom(IEnumerable<Part> other)
        {
            // Lazy, and keeps the order of other; it is evaluated against this instance's current
            // contents.
            return other.Where(p => !Contains(p));
        }

        public Parts WithChanges(Parts removed, Parts added)
        {
            if(removed.Any() && added.Any())
            {
                // Removal comes before the additions, so a part present in both removed and added
                // ends up in the result.
                return Create(removed.RemovedFrom(this).Concat(added));
            }
            else if (removed.Any())
            {
                return Create(removed.RemovedFrom(this));
            }
            else if (added.Any())
            {
                return Create(this.Concat(added));
            }
            // With no changes the same instance comes back, not a copy.
            return this;
        }

        /// <summary>
        /// Compares only which models are present; guid sets of common models are not compared. The
        /// results are lazy queries over both dictionaries.
        /// </summary>
        public void ModelDiff(Parts newVersion, out IEnumerable<Model> removed, out IEnumerable<Model> added, out IEnumerable<Model> common)
        {
            removed = _modelPartReferencs.Keys.Where(m => !newVersion._modelPartReferencs.ContainsKey(m));
            added = newVersion._modelPartReferencs.Keys.Where(m => !_modelPartReferencs.ContainsKey(m));
            common = newVersion._modelPartReferencs.Keys.Where(m => _modelPartReferencs.ContainsKey(m));
        }

        private static Parts CreateImpl(IEnumerable<Part> parts)
        {
            if (parts.IsNullOrEmpty())
            {
                return Empty;
            }
            // An existing Parts is returned unchanged, which also makes Create and Merge with one
            // Parts cheap.
            if(parts is Parts partsQ)
            {
                return partsQ;
            }
            else
            {
                var modelPartRefs = new Dictionary<Model, HashSet<QGuid>>();
                foreach (var part in parts)
                {
                    if (modelPartRefs.TryGetValue(part.Model, out var partRefs))
                    {
                        partRefs.Add(part.PartId);
                    }
                    else
                    {
                        modelPartRefs[part.Model] = new HashSet<QGuid> { part.PartId };
                    }
                }
                return new Parts(modelPartRefs);
            }
        }

        private Parts(Dictionary<Model, HashSet<QGuid>> modelPartReferencs)
        {
            _modelPartReferencs = modelPartReferencs;
        }

        /// <summary>
        /// Recomputed on every call by summing the size of each model's set.
        /// </summary>
        public int Count => _modelPartReferencs.Select(kvp => kvp.Value.Count).Sum();

        public bool Contains(Part part)
        {
            return _modelPartReferencs.ContainsKey(part.Model) && _modelPartReferencs[part.Model].Contains(part.PartId);
        }

        public bool Any()
        {
            return _modelPartReferencs.Count > 0;
        }

        public Dictionary<Model, HashSet<QGuid>> SplitPerModel()
        {
            // Hands out the internal dictionary itself, not a copy.
            return _modelPartReferencs;
        }

        public IEnumerator<Part> GetEnumerator()
        {
            foreach (var kvp in _modelPartReferencs)
            {
                var model = kvp.Key;
                var guids = kvp.Value;
                foreach (var guid in guids)
                {
                    yield return new Part(model, guid);
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            foreach (var kvp in _modelPartReferencs)
            {
                var model = kvp.Key;
                var guids = kvp.Value;
                foreach (var guid in guids)
                {
                    yield return new Part(model, guid);
                }
            }
        }

        #region Equality & HashCode


        public bool Equals(Parts collection)
        {
            if (ReferenceEquals(this, collection))
            {
                return true;
            }

            // Quick reject on the number of models or on the cached hash before comparing the
            // sets.
            if (_modelPartReferencs.Count != collection._modelPartReferencs.Count || GetHashCode() != collection.GetHashCode())
            {
                return false;
            }

            // Because both sides have the same number of models, finding every model of this side
            // in the other proves the model sets are equal.
            foreach (var (model, modelGuids) in _modelPartReferencs)
            {
                if (collection._modelPartReferencs.TryGetValue(model, out var colModelGuids))
                {
                    if (!modelGuids.SetEquals(colModelGuids))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            return obj is Parts collection && Equals(collection);
        }

        public override int GetHashCode()
        {
            if (_cachedHashCode == 0)
            {
                unchecked
                {
                    int hashCode = 19;
                    // Ordering by PartId makes the hash independent of dictionary and hash set
                    // order. The model is not hashed, so the same guids in different models hash
                    // alike and Equals tells them apart. An empty Parts hashes to 19.
                    foreach (var p in this.OrderBy(p => p.PartId))
                    {
                        hashCode = hashCode * 31 + p.PartId.GetHashCode();
                    }

                    // Zero is kept for the not-computed marker, so a real zero hash is stored as
                    // 1.
                    if (hashCode == 0)
                    {
                        hashCode = 1;
                    }

                    _cachedHashCode = hashCode;
                    return _cachedHashCode;
                }
            }
            return _cachedHashCode;
        }

        #endregion

        public override string ToString()
        {
            string res = "";
            foreach (var (model, guids) in _modelPartReferencs)
            {
                // Produces one line per model: its name, then its guids separated by commas.
                res += $"{model.Name}:({string.Join(",", guids.Select(v => v.ToString()))})\n";
            }
            return res;
        }


    }
}
