/*
 * Turns each UnitName into a Unit by splitting the enum name into words and matching them against
 * the unit-word, prefix and power tables. Each matched word becomes one element with an exponent,
 * and its factor goes into a running prefactor. Results are cached per name in a concurrent
 * dictionary, so every name is parsed at most once per stored value. A word that is itself a
 * UnitName is built recursively through Describe, so that element carries the catalog unit's own
 * conversion. A name that does not parse becomes a base unit whose opaque dimension is keyed by
 * the enum's numeric value.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using D = Obtevia.Units.Dimensions;

namespace Obtevia.Units
{
    /// <summary>
    /// Builds the units of UnitName from their names. A name is read as words: SI prefixes fused to
    /// a unit word (Kilo-meter), powers (Square, Cubic, Quartic, Sextic), Reciprocal, and Per, which
    /// puts the rest of the name in the denominator; the unit words come from the table below. A
    /// name that does not read this way becomes a unit of its own, convertible only to itself.
    /// </summary>
    public static class UnitCatalog
    {
        /// <summary>
        /// One unit word: its symbol and dimension, with SI = Factor × (v + Offset), so Celsius is
        /// factor 1 with offset 273.15. Metric feeds UnitTraits.Metric of every unit built from it.
        /// </summary>
        private readonly record struct Atom(string Symbol, D Dimensions, double Factor, double Offset, bool Metric);

        /// <summary>
        /// GetOrAdd may run Build more than once for the same name under contention, but only one
        /// result is stored and returned.
        /// </summary>
        private static readonly ConcurrentDictionary<UnitName, Unit> _units = new();

        /// <summary>
        /// Multiplies single-quantity dimensions starting from dimensionless: Force is
        /// Mass¹·Length¹·Time⁻², that is, kg·m/s².
        /// </summary>
        private static D Dim(params (int q, int e)[] parts)
        {
            var d = new D();
            foreach (var (q, e) in parts)
                d = d.Multiply(D.Of(q, e));
            return d;
        }

        private static readonly D L = D.Of(D.Length), M = D.Of(D.Mass), T = D.Of(D.Time), I = D.Of(D.Current), K = D.Of(D.Temperature),
            N = D.Of(D.Amount), J = D.Of(D.Luminous), A = D.Of(D.Angle), SA = D.Of(D.SolidAngle), B = D.Of(D.Information), None = default;
        private static readonly D Force = Dim((D.Mass, 1), (D.Length, 1), (D.Time, -2));
        private static readonly D Energy = Dim((D.Mass, 1), (D.Length, 2), (D.Time, -2));
        private static readonly D Power = Dim((D.Mass, 1), (D.Length, 2), (D.Time, -3));
        private static readonly D Pressure = Dim((D.Mass, 1), (D.Length, -1), (D.Time, -2));
        private static readonly D Charge = Dim((D.Current, 1), (D.Time, 1));
        private static readonly D Voltage = Dim((D.Mass, 1), (D.Length, 2), (D.Time, -3), (D.Current, -1));
        private static readonly D Resistance = Dim((D.Mass, 1), (D.Length, 2), (D.Time, -3), (D.Current, -2));
        private static readonly D MagneticFlux = Dim((D.Mass, 1), (D.Length, 2), (D.Time, -2), (D.Current, -1));

        private const double Pi = Math.PI;

        // Unit words with their symbol, dimension, factor to SI and offset (SI = factor * (v + offset)).
        private static readonly Dictionary<string, Atom> _atoms = new(StringComparer.OrdinalIgnoreCase)
        {
            ["Meter"] = new("m", L, 1, 0, true), ["Metre"] = new("m", L, 1, 0, true),
            ["Gram"] = new("g", M, 1e-3, 0, true), ["Second"] = new("s", T, 1, 0, true),
            ["Ampere"] = new("A", I, 1, 0, true), ["Kelvin"] = new("K", K, 1, 0, true),
            ["Mole"] = new("mol", N, 1, 0, true), ["Mol"] = new("mol", N, 1, 0, true), ["PoundMole"] = new("lbmol", N, 453.59237, 0, false), ["Candela"] = new("cd", J, 1, 0, true),
            ["Radian"] = new("rad", A, 1, 0, true), ["Steradian"] = new("sr", SA, 1, 0, true),
            ["Newton"] = new("N", Force, 1, 0, true), ["Joule"] = new("J", Energy, 1, 0, true), ["Watt"] = new("W", Power, 1, 0, true),
            ["Pascal"] = new("Pa", Pressure, 1, 0, true), ["Hertz"] = new("Hz", Dim((D.Time, -1)), 1, 0, true),
            ["Coulomb"] = new("C", Charge, 1, 0, true), ["Volt"] = new("V", Voltage, 1, 0, true),
            ["Farad"] = new("F", Dim((D.Mass, -1), (D.Length, -2), (D.Time, 4), (D.Current, 2)), 1, 0, true),
            ["Ohm"] = new("Ω", Resistance, 1, 0, true), ["Siemens"] = new("S", Resistance.Pow(-1), 1, 0, true), ["Mho"] = new("℧", Resistance.Pow(-1), 1, 0, true),
            ["Weber"] = new("Wb", MagneticFlux, 1, 0, true), ["Tesla"] = new("T", Dim((D.Mass, 1), (D.Time, -2), (D.Current, -1)), 1, 0, true),
            ["Henry"] = new("H", Dim((D.Mass, 1), (D.Length, 2), (D.Time, -2), (D.Current, -2)), 1, 0, true),
            ["Lumen"] = new("lm", J.Multiply(SA), 1, 0, true), ["Lux"] = new("lx", J.Multiply(SA).Multiply(L.Pow(-2)), 1, 0, true),
            ["Becquerel"] = new("Bq", Dim((D.Time, -1)), 1, 0, true), ["Gray"] = new("Gy", Dim((D.Length, 2), (D.Time, -2)), 1, 0, true),
            ["Sievert"] = new("Sv", Dim((D.Length, 2), (D.Time, -2)), 1, 0, true), ["Katal"] = new("kat", Dim((D.Amount, 1), (D.Time, -1)), 1, 0, true),
            ["Liter"] = new("l", L.Pow(3), 1e-3, 0, true), ["Litre"] = new("l", L.Pow(3), 1e-3, 0, true),
            ["Tonne"] = new("t", M, 1e3, 0, true), ["Ton"] = new("ton", M, 907.18474, 0, false), ["Are"] = new("a", L.Pow(2), 100, 0, true),
            ["Hectare"] = new("ha", L.Pow(2), 1e4, 0, true), ["Bar"] = new("bar", Pressure, 1e5, 0, true),
            ["Minute"] = new("min", T, 60, 0, true), ["Hour"] = new("h", T, 3600, 0, true), ["Day"] = new("d", T, 86400, 0, true),
            ["Week"] = new("wk", T, 604800, 0, false), ["Month"] = new("mo", T, 2629800, 0, false), ["Year"] = new("a", T, 31557600, 0, false),
            ["Degree"] = new("°", A, Pi / 180, 0, true), ["Arcminute"] = new("′", A, Pi / 10800, 0, true), ["Arcsecond"] = new("″", A, Pi / 648000, 0, true),
            ["Gon"] = new("gon", A, Pi / 200, 0, true), ["Gradian"] = new("grad", A, Pi / 200, 0, true), ["Revolution"] = new("rev", A, 2 * Pi, 0, false),
            ["DegreeCelsius"] = new("°C", K, 1, 273.15, true), ["DegreeFahrenheit"] = new("°F", K, 5.0 / 9.0, 459.67, false),
            ["DegreeRankine"] = new("°R", K, 5.0 / 9.0, 0, false), ["Rankine"] = new("°R", K, 5.0 / 9.0, 0, false),
            ["Angstrom"] = new("Å", L, 1e-10, 0, true), ["Micron"] = new("µm", L, 1e-6, 0, true),
            ["Inch"] = new("in", L, 0.0254, 0, false), ["Foot"] = new("ft", L, 0.3048, 0, false), ["Feet"] = new("ft", L, 0.3048, 0, false),
            ["Yard"] = new("yd", L, 0.9144, 0, false), ["Mile"] = new("mi", L, 1609.344, 0, false), ["NauticalMile"] = new("NM", L, 1852, 0, false),
            ["Mil"] = new("mil", L, 2.54e-5, 0, false), ["Fathom"] = new("ftm", L, 1.8288, 0, false), ["Chain"] = new("ch", L, 20.1168, 0, false),
            ["Furlong"] = new("fur", L, 201.168, 0, false), ["Acre"] = new("ac", L.Pow(2), 4046.8564224, 0, false),
            ["Pound"] = new("lb", M, 0.45359237, 0, false), ["PoundMass"] = new("lb", M, 0.45359237, 0, false), ["Ounce"] = new("oz", M, 0.028349523125, 0, false), ["Grain"] = new("gr", M, 6.479891e-5, 0, false),
            ["Slug"] = new("slug", M, 14.593902937, 0, false), ["Carat"] = new("ct", M, 2e-4, 0, false), ["Dalton"] = new("Da", M, 1.66053906660e-27, 0, true),
            ["PoundForce"] = new("lbf", Force, 4.4482216152605, 0, false), ["KilogramForce"] = new("kgf", Force, 9.80665, 0, true),
            ["Kip"] = new("kip", Force, 4448.2216152605, 0, false), ["Poundal"] = new("pdl", Force, 0.138254954376, 0, false),
            ["Dyne"] = new("dyn", Force, 1e-5, 0, true), ["Erg"] = new("erg", Energy, 1e-7, 0, true),
            ["Calorie"] = new("cal", Energy, 4.184, 0, true), ["BritishThermalUnit"] = new("BTU", Energy, 1055.05585262, 0, false),
            ["Electronvolt"] = new("eV", Energy, 1.602176634e-19, 0, true), ["Therm"] = new("thm", Energy, 105505585.262, 0, false),
            ["Horsepower"] = new("hp", Power, 745.69987158227, 0, false), ["Psi"] = new("psi", Pressure, 6894.757293168, 0, false),
            ["Atmosphere"] = new("atm", Pressure, 101325, 0, true), ["Torr"] = new("Torr", Pressure, 101325.0 / 760, 0, true),
            ["Barye"] = new("Ba", Pressure, 0.1, 0, true), ["Poise"] = new("P", Pressure.Multiply(T), 0.1, 0, true),
            ["Stokes"] = new("St", L.Pow(2).Multiply(T.Pow(-1)), 1e-4, 0, true), ["Knot"] = new("kn", L.Multiply(T.Pow(-1)), 1852.0 / 3600, 0, false),
            ["Gallon"] = new("gal", L.Pow(3), 3.785411784e-3, 0, false), ["GallonUs"] = new("gal", L.Pow(3), 3.785411784e-3, 0, false),
            ["GallonUk"] = new("gal (UK)", L.Pow(3), 4.54609e-3, 0, false), ["Quart"] = new("qt", L.Pow(3), 9.46352946e-4, 0, false),
            ["Pint"] = new("pt", L.Pow(3), 4.73176473e-4, 0, false), ["Barrel"] = new("bbl", L.Pow(3), 0.158987294928, 0, false),
            ["Curie"] = new("Ci", Dim((D.Time, -1)), 3.7e10, 0, true), ["Gauss"] = new("G", Dim((D.Mass, 1), (D.Time, -2), (D.Current, -1)), 1e-4, 0, true),
            ["Maxwell"] = new("Mx", MagneticFlux, 1e-8, 0, true), ["Bit"] = new("bit", B, 1, 0, true), ["Byte"] = new("B", B, 8, 0, true),
            ["Percent"] = new("%", None, 0.01, 0, true), ["Unit"] = new("", None, 1, 0, true), ["Each"] = new("ea", None, 1, 0, true),
            ["Decibel"] = new("dB", None, 1, 0, true), ["Bel"] = new("B", None, 1, 0, true), ["Ph"] = new("pH", None, 1, 0, true),
        };

        /// <summary>
        /// Tried in this order after the whole phrase has failed as a word, and the first prefix
        /// whose remainder names a word wins. Essence marks the prefixes that leave a unit commonly
        /// offered (kilo, mega, centi, milli, deci).
        /// </summary>
        private static readonly (string Word, string Symbol, double Factor, bool Essence)[] _prefixes =
        {
            ("Yotta", "Y", 1e24, false), ("Zetta", "Z", 1e21, false), ("Exa", "E", 1e18, false), ("Peta", "P", 1e15, false),
            ("Tera", "T", 1e12, false), ("Giga", "G", 1e9, false), ("Mega", "M", 1e6, true), ("Kilo", "k", 1e3, true),
            ("Hecto", "h", 1e2, false), ("Deca", "da", 1e1, false), ("Deka", "da", 1e1, false), ("Deci", "d", 1e-1, true),
            ("Centi", "c", 1e-2, true), ("Milli", "m", 1e-3, true), ("Micro", "µ", 1e-6, false), ("Nano", "n", 1e-9, false),
            ("Pico", "p", 1e-12, false), ("Femto", "f", 1e-15, false), ("Atto", "a", 1e-18, false), ("Zepto", "z", 1e-21, false),
            ("Yocto", "y", 1e-24, false),
        };

        /// <summary>
        /// A power applies only to the next unit word and is reset to 1 after it, so in
        /// SquareMeterPerSecond only the meter is squared.
        /// </summary>
        private static readonly Dictionary<string, int> _powers = new(StringComparer.OrdinalIgnoreCase)
        {
            ["Square"] = 2, ["Cubic"] = 3, ["Quartic"] = 4, ["Sextic"] = 6,
        };

        /// <summary>
        /// Splits PascalCase into words: each capital followed by lowercase letters, a run of
        /// capitals not followed by a lowercase letter (as in BTU), or a run of digits.
        /// KilogramPerSquareMeter gives Kilogram, Per, Square, Meter.
        /// </summary>
        private static readonly Regex _word = new(@"[A-Z][a-z]+|[A-Z]+(?![a-z])|\d+", RegexOptions.Compiled);

        /// <summary>
        /// The unit of the given name.
        /// </summary>
        public static Unit Describe(UnitName name) => _units.GetOrAdd(name, Build);

        /// <summary>
        /// On a successful parse the unit keeps the enum name, gets a symbol composed from its
        /// elements and gets the parsed prefactor, offset and traits. Otherwise the name doubles as
        /// its symbol and the dimension is opaque, so the unit converts only to itself.
        /// </summary>
        private static Unit Build(UnitName unitName)
        {
            var name = unitName.ToString();
            if (TryParse(name, out var elements, out var prefactor, out var offset, out var traits))
            {
                var symbol = MakeSymbol(elements);
                var units = elements.Select(e => (e.unit, e.exponent)).ToArray();
                return Unit.CreateDerived(name, symbol, prefactor, units, offset, traits);
            }
            return Unit.CreateBase(name, name, D.Opaque((ushort)unitName), UnitTraits.None);
        }

        /// <summary>
        /// Reads the words left to right and keeps state across them: denominator flips the sign of
        /// later exponents, power waits for the next unit word, and prefactor accumulates word and
        /// prefix factors raised to their exponents.
        /// </summary>
        private static bool TryParse(string name, out List<(Unit unit, int exponent, string symbol)> elements, out double prefactor, out double offset, out UnitTraits traits)
        {
            elements = new List<(Unit, int, string)>();
            prefactor = 1;
            offset = 0;
            traits = UnitTraits.None;
            var words = _word.Matches(name).Select(m => m.Value).ToList();
            bool denominator = false, metric = true, essence = true;
            int power = 1;
            int i = 0;
            while (i < words.Count)
            {
                var w = words[i];
                // Per moves every later word into the denominator and does not toggle back;
                // Reciprocal and Inverse toggle instead, so ReciprocalSecond gives s⁻¹.
                if (w.Equals("Per", StringComparison.OrdinalIgnoreCase)) { denominator = true; i++; continue; }
                if (w.Equals("Reciprocal", StringComparison.OrdinalIgnoreCase) || w.Equals("Inverse", StringComparison.OrdinalIgnoreCase)) { denominator = !denominator; i++; continue; }
                if (_powers.TryGetValue(w, out var p)) { power = p; i++; continue; }
                // The longest run of words that names a unit, with an optional fused prefix.
                bool found = false;
                // Tries the longest phrase first, up to four words. DegreeCelsius therefore
                // matches the temperature word before Degree alone can match as an angle.
                for (int len = Math.Min(4, words.Count - i); len >= 1 && !found; len--)
                {
                    var phrase = string.Concat(words.Skip(i).Take(len));
                    if (TryAtom(phrase, out var atom, out var word, out var prefixFactor, out var prefixSymbol, out var prefixEssence))
                    {
                        var exponent = denominator ? -power : power;
                        // A unit word that UnitName names is that catalog unit (Millimeter is 1e-3
                        // Meter), so it carries its own factor; the unit of the word itself, and words
                        // UnitName lacks, are base units of their dimension with the factor in the
                        // prefactor.
                        var wordName = UnitName.Null;
                        // Comparing word with the whole name keeps a catalog unit from being built
                        // from itself. When Meter is built, its word equals its name, so it
                        // becomes a base unit carrying the atom factor. Meters or Kilometer
                        // instead refer to UnitName.Meter, if that name exists.
                        var named = word != name && Enum.TryParse(word, true, out wordName);
                        var atomUnit = named ? new Unit(wordName) : Unit.CreateBase(phrase, prefixSymbol + atom.Symbol, atom.Dimensions,
                            (atom.Metric ? UnitTraits.Metric : UnitTraits.None) | (prefixEssence ? UnitTraits.Essence : UnitTraits.None));
                        // A named element already carries its word factor, so only the prefix is
                        // multiplied in. Kilometer with Meter named adds 1000; Hour with Hour not
                        // named would add 3600⁻¹ in a denominator.
                        prefactor *= Math.Pow((named ? 1 : atom.Factor) * prefixFactor, exponent);
                        // Only a temperature standing alone keeps its offset; within a compound or
                        // reciprocal unit (K/m, 1/°C, BTU/(h·ft²·°F)) it is a temperature difference.
                        if (atom.Offset != 0 && elements.Count == 0 && words.Count == i + len && exponent == 1)
                            offset = atom.Offset / prefixFactor;
                        elements.Add((atomUnit, exponent, prefixSymbol + atom.Symbol));
                        // Metric holds only if every word is metric; essence holds only if no word
                        // uses a non-essence prefix such as micro or giga.
                        metric &= atom.Metric;
                        essence &= prefixEssence;
                        power = 1;
                        i += len;
                        found = true;
                    }
                }
                // A single word that is neither a keyword nor the start of a unit phrase fails the
                // whole name, and Build then falls back to an opaque unit.
                if (!found)
                    return false;
            }
            traits = (metric ? UnitTraits.Metric : UnitTraits.None) | (essence ? UnitTraits.Essence : UnitTraits.None);
            // A name with no unit word at all, such as an empty name or only Per or Square, also
            // counts as a failure.
            return elements.Count > 0;
        }

        /// <summary>
        /// Tries the phrase as a word, then without a trailing s (Meters to Meter), then with each
        /// prefix removed, again with or without a trailing s. All lookups ignore case. The length
        /// check leaves at least one character after the prefix, and word returns the bare unit
        /// word for the UnitName lookup.
        /// </summary>
        private static bool TryAtom(string phrase, out Atom atom, out string word, out double prefixFactor, out string prefixSymbol, out bool prefixEssence)
        {
            prefixFactor = 1;
            prefixSymbol = "";
            prefixEssence = true;
            word = phrase;
            if (_atoms.TryGetValue(phrase, out atom) || (phrase.EndsWith("s") && _atoms.TryGetValue(word = phrase[..^1], out atom)))
                return true;
            foreach (var (prefix, symbol, factor, essence) in _prefixes)
            {
                if (phrase.Length > prefix.Length && phrase.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    var rest = phrase.Substring(prefix.Length);
                    if (_atoms.TryGetValue(word = rest, out atom) || (rest.EndsWith("s") && _atoms.TryGetValue(word = rest[..^1], out atom)))
                    {
                        prefixFactor = factor;
                        prefixSymbol = symbol;
                        prefixEssence = essence;
                        return true;
                    }
                }
            }
            atom = default;
            return false;
        }

        /// <summary>
        /// Builds the symbol from the prefixed symbols recorded while parsing: positive exponents
        /// joined by ·, then the negative ones made positive after a slash, in parentheses when
        /// there are several. Kilometer with second⁻² gives km/s², and a denominator alone gives
        /// 1/s.
        /// </summary>
        private static string MakeSymbol(List<(Unit unit, int exponent, string symbol)> elements)
        {
            string Part(string symbol, int exponent) => exponent == 1 ? symbol : symbol + Superscript(exponent);
            var numerator = elements.Where(e => e.exponent > 0).Select(e => Part(e.symbol, e.exponent)).ToList();
            var denominator = elements.Where(e => e.exponent < 0).Select(e => Part(e.symbol, -e.exponent)).ToList();
            var top = numerator.Count == 0 ? "1" : string.Join("·", numerator);
            if (denominator.Count == 0)
                return top;
            var bottom = denominator.Count == 1 ? denominator[0] : "(" + string.Join("·", denominator) + ")";
            return top + "/" + bottom;
        }

        /// <summary>
        /// Maps each decimal digit to its superscript and a minus sign to ⁻, so -12 gives ⁻¹²;
        /// MakeSymbol passes only exponents of 2 or more.
        /// </summary>
        private static string Superscript(int n)
        {
            const string digits = "⁰¹²³⁴⁵⁶⁷⁸⁹";
            return string.Concat(n.ToString().Select(c => c == '-' ? '⁻' : digits[c - '0']));
        }
    }
}
