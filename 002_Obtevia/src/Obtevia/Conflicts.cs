/*
 * Defines two leaf conflict values: a list of conflicting keys, written as a count followed by
 * each key through a supplied serializer, and a single flag conflict. Read mirrors Serialize, so
 * the same ISerializer must be used on both sides.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Obtevia
{
    public readonly struct Conflicts<Key> : IConflicts
    {
        private readonly IReadOnlyList<Key> _conflicts;
        /// <summary>
        /// Each call wraps the runtime's cached empty array, so an empty result allocates no array.
        /// </summary>
        public static Conflicts<Key> Empty() => new Conflicts<Key>(Array.Empty<Key>());

        public Conflicts(IReadOnlyList<Key> conflicts)
        {
            _conflicts = conflicts;
        }

        public IReadOnlyList<Key> Get() => _conflicts;

        /// <summary>
        /// A default-constructed struct holds a null list, so Any, Get and Serialize rely on the
        /// value being built through the constructor or Empty.
        /// </summary>
        public bool Any => _conflicts.Count > 0;

        public void Serialize(BinaryWriter writer, ISerializer<Key> keySerialization)
        {
            writer.Write(_conflicts.Count);
            foreach(var key in _conflicts)
            {
                keySerialization.ToBinary(key, writer);
            }
        }

        public static Conflicts<Key> Read(BinaryReader reader, ISerializer<Key> keySerialization)
        {
            int count = reader.ReadInt32();
            // A zero count returns Empty instead of allocating a zero-length array.
            if(count == 0)
            {
                return Empty();
            }
            var conflicts = new Key[count];
            for (int i = 0; i < count; i++)
            {
                conflicts[i] = keySerialization.FromBinary(reader);
            }
            return new Conflicts<Key>(conflicts);
        }
    }

    public readonly struct BooleanConflict : IConflicts
    {
        public readonly bool Conflicting;

        public BooleanConflict(bool conflicting)
        {
            Conflicting = conflicting;
        }

        public bool Any => Conflicting;

        public void Serialize(BinaryWriter writer) => writer.Write(Conflicting);
        

        public static BooleanConflict Read(BinaryReader reader) => new BooleanConflict(reader.ReadBoolean());
    }
}
