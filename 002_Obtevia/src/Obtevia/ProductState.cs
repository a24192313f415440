/*
 * Tracks a per-product counter that wraps at a fixed number of states, where Cycle advances all
 * products of a shared group together. Cycle never changes the instance it is called on. It copies
 * the state dictionary, advances the product or its first matching group, and returns a new
 * ProductState that shares the same group lists. Equals and GetHashCode both compare the state
 * count, the states and the groups, so two instances with equal content compare and hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.Utils;

namespace Obtevia
{
    public static partial class Procs
    {
        public class ProductState
        {
            private uint _numberStates;
            private Dictionary<QGuid, uint> _states;
            private readonly List<List<QGuid>> _groups;

            public ProductState(uint numberStates, List<List<QGuid>> groups)
            {
                this._numberStates = numberStates;
                this._states = new Dictionary<QGuid, uint>();
                this._groups = groups;
            }

            /// <summary>
            /// Products never cycled read as state 0, the same value a product reaches after
            /// wrapping around.
            /// </summary>
            public uint GetState(QGuid productGuid)
            {
                return this._states.TryGetValue(productGuid, out var state) ? state : 0;
            }

            public ProductState Cycle(QGuid productGuid)
            {
                // Works on a copy so this instance stays unchanged; the returned instance owns the
                // copy.
                var statesClone = this._states.ToDictionary(kv => kv.Key, kv => kv.Value);
                var found = false;
                foreach (var group in this._groups)
                {
                    // Only the first group that contains the product is cycled; any later group
                    // that also lists it is ignored.
                    if (group.Contains(productGuid))
                    {
                        found = true;
                        group.ForEach(guid => CycleProductInState(guid));
                        break;
                    }
                }
                if (!found)
                {
                    CycleProductInState(productGuid);
                }

                return new ProductState(_numberStates, statesClone, _groups);


                // GetState reads this instance's original states, not the clone, so each guid
                // moves one step from its old value. With _numberStates 2 and state 1, the new
                // value is (1+1)%2 = 0. A guid listed twice in a group is written twice with the
                // same value.
                void CycleProductInState(QGuid productGuid)
                {
                    var state = GetState(productGuid);
                    statesClone[productGuid] = (state + 1) % _numberStates;
                }

            }

            /// <summary>
            /// Returns the stored group list itself, not a copy, or a one-element array for a
            /// product in no group.
            /// </summary>
            public IList<QGuid> GetSameGroup(QGuid productGuid)
            {
                foreach (var group in _groups)
                {
                    if (group.Contains(productGuid))
                    {
                        return group;
                    }
                }
                return new[] { productGuid };
            }

            private ProductState(uint numberStates, Dictionary<QGuid, uint> states, List<List<QGuid>> groups)
            {
                this._numberStates = numberStates;
                this._states = states;
                this._groups = groups;
            }

            public override bool Equals(object obj)
            {
                if (!(obj is ProductState other))
                {

                    return false;
                }
                // The state dictionaries must match in size and content regardless of key order,
                // and the groups must match list by list in the same order.
                if (this._numberStates != other._numberStates)
                    return false;
                if (this._states.Count != other._states.Count)
                    return false;
                if (this._groups.Count != other._groups.Count)
                    return false;

                if (!this._states.ScrambledEquals(other._states))
                {
                    return false;
                }
                

                // When both instances share the same outer group list, as instances produced by
                // Cycle do, the reference check skips the element-wise comparison.
                if (this._groups != other._groups)
                {
                    for (int i = 0; i < this._groups.Count; i++)
                    {
                        if (!this._groups[i].SequenceEqual(other._groups[i]))
                        {
                            return false;
                        }
                    }
                }

                return true;
            }

            public override int GetHashCode()
            {
                // Group hashes depend on order and the states hash does not, matching how Equals
                // compares each part.
                return HashCode.Combine(this._numberStates, _groups.Select(g => g.GetOrderDependentHashCode()).GetOrderDependentHashCode(), this._states.GetOrderIndependentHashCode());
            }
        }
    }
}
