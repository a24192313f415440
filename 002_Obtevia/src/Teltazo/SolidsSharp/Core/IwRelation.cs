using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// A relation between objects of two kinds, kept in both directions and in the order the
    /// pairs were made. A pair is stored once however often it is related.
    /// </summary>
    public class IwRelation<TFirst, TSecond> where TFirst : class where TSecond : class
    {
        private readonly IwRelationCardinalityType _cardinality;
        private readonly Dictionary<TFirst, List<TSecond>> _firstToSeconds = new Dictionary<TFirst, List<TSecond>>(ReferenceEqualityComparer.Instance);
        private readonly Dictionary<TSecond, List<TFirst>> _secondToFirsts = new Dictionary<TSecond, List<TFirst>>(ReferenceEqualityComparer.Instance);
        private readonly List<TFirst> _firsts = new List<TFirst>();
        private readonly List<TSecond> _seconds = new List<TSecond>();

        public IwRelation(IwRelationCardinalityType cardinality)
        {
            _cardinality = cardinality;
        }

        public void RelatePair(TFirst first, TSecond second)
        {
            if (!_firstToSeconds.TryGetValue(first, out var seconds))
            {
                seconds = new List<TSecond>();
                _firstToSeconds.Add(first, seconds);
                _firsts.Add(first);
            }
            if (seconds.Contains(second))
                return;
            seconds.Add(second);
            if (!_secondToFirsts.TryGetValue(second, out var firsts))
            {
                firsts = new List<TFirst>();
                _secondToFirsts.Add(second, firsts);
                _seconds.Add(second);
            }
            firsts.Add(first);
        }

        public void RelateToMany(TFirst first, IEnumerable<TSecond> seconds)
        {
            foreach (var second in seconds)
                RelatePair(first, second);
        }

        /// <summary>
        /// Replaces the list's contents with the objects related to <paramref name="first"/>.
        /// </summary>
        public void GetSeconds(TFirst first, List<TSecond> seconds)
        {
            seconds.Clear();
            if (_firstToSeconds.TryGetValue(first, out var related))
                seconds.AddRange(related);
        }

        /// <summary>
        /// The first object related to <paramref name="first"/>, or null.
        /// </summary>
        public TSecond GetSecond(TFirst first)
        {
            return _firstToSeconds.TryGetValue(first, out var related) && related.Count > 0 ? related[0] : null;
        }

        public void GetAllFirsts(List<TFirst> firsts)
        {
            firsts.Clear();
            firsts.AddRange(_firsts);
        }

        public void GetAllSeconds(List<TSecond> seconds)
        {
            seconds.Clear();
            seconds.AddRange(_seconds);
        }

        public void Clear()
        {
            _firstToSeconds.Clear();
            _secondToFirsts.Clear();
            _firsts.Clear();
            _seconds.Clear();
        }
    }
}
