using System;
using System.Linq;

namespace Obtevia.Units {
	public readonly partial struct Unit {
		/// <summary>
		/// A unit defined by data (an imported unit): value v in it is prefactor × (v + offset) in
		/// the product of the elements raised to their exponents. Without elements the unit is a
		/// base unit of a dimension of its own, shared by the units created with the same id (or,
		/// for an empty id, the same name); it then converts only to itself.
		/// </summary>
		public static Unit CreateUnit(Source source, Guid id, string name, string symbol, double prefactor,
			(Unit unit, int exponent)[]? elements, double offset) {
			name ??= string.Empty;
			symbol ??= string.Empty;
			if (elements == null || elements.Length == 0) {
				var key = id == Guid.Empty ? name : id.ToString();
				var opaque = Dimensions.Opaque((ushort)(StableHash(key) % ushort.MaxValue + 1));
				if (prefactor == 1 && offset == 0)
					return new Unit(new BaseUnit(name, symbol, opaque), source);
				var basis = new Unit(new BaseUnit(name, symbol, opaque), source);
				return new Unit(new DerivedUnit(name, symbol, prefactor, new[] { (basis, 1) }, offset, UnitTraits.None), source);
			}
			return new Unit(new DerivedUnit(name, symbol, prefactor, elements.ToArray(), offset, UnitTraits.None), source);
		}

		/// <summary>
		/// A currency: a base unit of the currency dimension (Dimensions.Of(Dimensions.Currency)),
		/// told apart from other currencies by its name.
		/// </summary>
		public static Unit CreateCurrency(Source source, Guid id, string name, string symbol)
			=> new Unit(new BaseUnit(name ?? string.Empty, symbol ?? string.Empty, Dimensions.Of(Dimensions.Currency)), source);

		// A string hash that is the same in every process (string.GetHashCode is randomised).
		private static uint StableHash(string text) {
			uint hash = 2166136261;
			foreach (var c in text) {
				hash ^= c;
				hash *= 16777619;
			}
			return hash;
		}
	}
}
