using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using System;

namespace Obtevia
{
    public static class SpawnQGuidExtensions
    {
        /// <summary>
        /// Spans a new guid based on optional external constraints
        /// </summary>
        /// <param name="state">Loaded declarations table to be checked against for existing guids</param>
        /// <param name="diff">A modification of the loaded declaration table dictating changes. </param>
        /// <param name="twister">Optionally a deterministic twister(RNG) dictating the spawned guid.
        /// Defaults to a non deterministic RNG in the form of Guid.NewGuid()</param>
        public static QGuid SpawnQGuid(this DeclarationTableState state, DeclarationTableModifications diff, MT19937 twister = null)
        {
            QGuid res;
            // Loops until it finds a valid id that is in neither the loaded table nor the pending
            // modifications.
            while (true)
            {
                if(twister == null)
                {
                    res = new QGuid(Guid.NewGuid());
                }
                else
                {
                    ulong part0 = twister.Next();
                    ulong part1 = twister.Next();
                    ulong part2 = twister.Next();
                    ulong part3 = twister.Next();
                    // Each Next result is treated as 32 bits, so two draws fill one 64-bit half,
                    // the first in the low word; a given twister seed therefore always yields the
                    // same id sequence.
                    var uint128Hi = part1 << 32 | part0;
                    var uint128Low = part3 << 32 | part2;
                    res = QGuid.CreateFromUInt128(uint128Hi, uint128Low);
                }
                if(res.IsValid)
                {
                    if (state != null)
                    {
                        if (state.TryGet(res, out _))
                            continue;
                    }
                    if (diff != null)
                    {
                        if (diff.TryGetValue(res, out var mod, out _))
                            continue;
                    }
                    return res;
                }
            }
        }
    }
}
