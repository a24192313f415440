namespace Obtevia
{
    /// <summary>
    /// The 32-bit Mersenne Twister (MT19937). The same seed always gives the same sequence, so a
    /// twister passed to a procedure makes the ids it spawns reproducible.
    /// </summary>
    public class MT19937
    {
        private const int N = 624;
        private const int M = 397;
        private const uint MatrixA = 0x9908B0DFu;
        private const uint UpperMask = 0x80000000u;
        private const uint LowerMask = 0x7FFFFFFFu;

        private readonly uint[] _mt = new uint[N];
        private int _index;

        public const uint DefaultSeed = 5489u;

        public MT19937() : this(DefaultSeed) { }

        public MT19937(uint seed)
        {
            _mt[0] = seed;
            for (int i = 1; i < N; i++)
                _mt[i] = unchecked(1812433253u * (_mt[i - 1] ^ (_mt[i - 1] >> 30)) + (uint)i);
            _index = N;
        }

        /// <summary>
        /// The next 32 random bits.
        /// </summary>
        public uint Next()
        {
            if (_index >= N)
                Twist();

            uint y = _mt[_index++];
            y ^= y >> 11;
            y ^= (y << 7) & 0x9D2C5680u;
            y ^= (y << 15) & 0xEFC60000u;
            y ^= y >> 18;
            return y;
        }

        /// <summary>
        /// A double in [0, 1) built from 53 random bits.
        /// </summary>
        public double NextDouble()
        {
            ulong a = Next() >> 5, b = Next() >> 6;
            return (a * 67108864.0 + b) * (1.0 / 9007199254740992.0);
        }

        private void Twist()
        {
            for (int i = 0; i < N; i++)
            {
                uint y = (_mt[i] & UpperMask) | (_mt[(i + 1) % N] & LowerMask);
                uint next = _mt[(i + M) % N] ^ (y >> 1);
                if ((y & 1) != 0)
                    next ^= MatrixA;
                _mt[i] = next;
            }
            _index = 0;
        }
    }
}
