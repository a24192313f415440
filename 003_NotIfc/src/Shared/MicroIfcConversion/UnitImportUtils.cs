/*
 * Converts imported unit objects into Obtevia units and reuses units a UnitContext already knows.
 * ToUnit dispatches on the unit's interface and caches each result in ctx.ImportConversion by
 * IfcId. The per-kind converters build a name, symbol, prefactor and element list and pass them to
 * GetOrCreateUnit. That method returns the measure type's default unit, or a registered unit with
 * the same dimensions and a conversion and offset within tolerance; failing both, it registers the
 * new unit in ctx.DimensionMap. Currencies take a separate path and are matched by name. Inputs
 * that cannot be resolved map to UnitContext.UnknownUnit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Obtevia;
using Obtevia.Units;

namespace Shared.MicroIfcConversion
{
    public static class UnitImportUtils
    {
        public static Obtevia.Units.Unit ToUnit(this NotIfc.IUnit ifcUnit, Obtevia.Units.UnitContext ctx)
        {
            // On a cache hit, an imported unit seen before returns its stored result, which
            // includes an earlier UnknownUnit.
            if (ctx.ImportConversion.TryGetValue(ifcUnit.GetIfcId(), out var unit))
            {
                return unit;
            }

            // The first matching interface wins. Any other IUnit throws ArgumentException, and
            // nothing is cached for it.
            unit = ifcUnit switch
                   {
                       NotIfc.ISIUnit       u => u.ToUnit(ctx),
                       NotIfc.IConversionBasedUnit u => u.ToUnit(ctx),
                       NotIfc.IContextDependentUnit u => u.ToUnit(ctx),
                       NotIfc.IDerivedUnit  u => u.ToUnit(ctx),
                       NotIfc.IMonetaryUnit u => u.ToUnit(ctx),
                       _                    => throw new ArgumentException(),
                   };

            ctx.ImportConversion[ifcUnit.GetIfcId()] = unit;

            return unit;
        }

        /// <summary>
        /// Conversion-based units take the measure type of their base unit, recursively. The result
        /// is null for a conversion-based unit without a base unit and for any kind not listed.
        /// </summary>
        public static Obtevia.Units.MeasureType? MeasureType(this NotIfc.IUnit ifcUnit) =>
            ifcUnit switch
            {
                NotIfc.ISIUnit       u => u.Type.ToMeasureType(),
                NotIfc.IConversionBasedUnit u => u.BaseUnit?.MeasureType(),
                NotIfc.IContextDependentUnit u => u.Type.ToMeasureType(),
                NotIfc.IDerivedUnit  u => u.DerivedUnitType.ToMeasureType(),
                NotIfc.IMonetaryUnit => Obtevia.Units.MeasureType.Currency,
                _                    => null
            };  

        /// <summary>
        /// Creates a new unit unless a unit with the same dimensions and conversion exists already.
        /// If such a unit exists then it is returned instead.
        /// </summary>
        /// <returns>A unit that may be differently named and symbolled but share the same dimensions and conversion.</returns>
        public static Obtevia.Units.Unit GetOrCreateUnit(  
            Obtevia.Units.UnitContext ctx,
            Obtevia.Units.MeasureType? measureType,
            string name, string symbol = "",
            double prefactor = 1, 
            (Obtevia.Units.Unit unit, int exponent)[]? elements = null,
            double offset = 0, 
            //For checking whether a unit has a reciprocal we need a minimum threshold for decimal arithmetic, otherwise some float 
            //computations are erroneous: eg. 3.28084002624672 "FOOT" / 0.304800009753601 "METRE" = 10.763910276232133
            //eg. 1/0.304800009753601 "METRE" = 3.280840026246720 or = 3.280840026246718 so the threshold needs to be >5.2E-15
            double conversionTol = 0.001, 
            double offsetTol = 0)
        {      
            // The candidate is built first so its Dimensions, Conversion and Offset can be
            // compared. It is returned only if nothing existing matches.
            var newUnit = Obtevia.Units.Unit.CreateUnit(Obtevia.Source.Import, Guid.Empty, name, symbol, prefactor, elements, offset);

            // With a known measure type, the table's default unit wins over every other match,
            // provided its dimensions are equal and its conversion is within conversionTol.
            // Offsets are not compared on this path.
            if (measureType != null)
            {
                //The default units for some common types
                var defaultUnit = ctx.UnitTable.DefaultUnit(measureType.Value);

                if (!defaultUnit.IsNull)
                {
                    //The small differences in conversion are required to account for floating point errors in conversion between SI and Imperial / US units.
                    if (defaultUnit.Dimensions.Equals(newUnit.Dimensions) && OblaVio.MathUtilities
                                                                                               .DoubleCompare
                                                                                              .Equal(defaultUnit.Conversion, newUnit.Conversion, conversionTol))
                    {
                        return defaultUnit;
                    }
                }
            }

            // Only registered units with equal dimensions are candidates. When there are none this
            // is null, and the ?. below turns it into Unit.Null.
            var withSameDimensions = ctx.DimensionMap.GetValueOrDefault(newUnit.Dimensions);

            //Like unit with matching conversion and offset.
            var likeUnit = withSameDimensions?.Where(u => OblaVio.MathUtilities.DoubleCompare.Equal(u.Conversion, newUnit.Conversion, conversionTol) &&
                                                          OblaVio.MathUtilities.DoubleCompare.Equal(u.Offset, newUnit.Offset, offsetTol))
                                              .OrderBy(u => Math.Abs(u.Conversion - newUnit.Conversion)).ThenBy(u => Math.Abs(u.NumeratorConversion - newUnit.NumeratorConversion)).ThenBy(u => !u.NumeratorDimensions.Equals(newUnit.NumeratorDimensions)).ThenBy(u => !u.Name.Equals(newUnit.Name, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault() ?? Obtevia.Units.Unit.Null;

            // Among candidates within both tolerances, the one with the nearest conversion wins.
            // Ties go to the nearest NumeratorConversion, then to equal NumeratorDimensions, then
            // to a case-insensitive name match, since false sorts before true.
            if (!likeUnit.IsNull)
            {
                return likeUnit;
            }
            
            // Only a unit with no match is registered, so later imports with the same dimensions
            // and conversion reuse it. It is added to DimensionMap only, not to UnitTable.
            ctx.AddToDimensionsMap(newUnit);

            return newUnit;
        }

        /// <summary>
        /// Matches currencies by exact, case-sensitive name and ignores conversion. It checks the
        /// table's default currency first, then any registered unit with currency dimensions, and
        /// only then creates and registers a new currency.
        /// </summary>
        public static Obtevia.Units.Unit GetOrCreateCurrency(
            Obtevia.Units.UnitContext ctx,
            string name,
            string symbol)
        {
            var defaultUnit = ctx.UnitTable.DefaultUnit(Obtevia.Units.MeasureType.Currency);

            if (defaultUnit.Name.Equals(name))
                return defaultUnit;

            var withSameDimensions = ctx.DimensionMap.GetValueOrDefault(Obtevia.Units.Dimensions.Of(Obtevia.Units.Dimensions.Currency));

            var existingCurrency = withSameDimensions?.FirstOrDefault(u => u.Name == name) ?? Obtevia.Units.Unit.Null;

            if (!existingCurrency.IsNull)
            {
                return existingCurrency;
            }

            var newCurrency      = Obtevia.Units.Unit.CreateCurrency(Obtevia.Source.Import, Guid.Empty, name, symbol);
            ctx.AddToDimensionsMap(newCurrency);
            return newCurrency;
        }

        /// <summary>
        /// Positive exponents form the numerator and negative ones the denominator. Each side is
        /// joined with the dot operator, an absolute exponent above 1 is written as superscript
        /// digits, and a denominator with more than one factor is parenthesised. E.g.
        /// [(kg,1),(m,-1),(s,-2)] gives kg/(m⋅s²), and [(s,-1)] gives /s. Zero exponents drop out.
        /// </summary>
        public static string CreateSymbol((Obtevia.Units.Unit unit, int exponent)[] expression)
        {
            string numeratorSymbol = String.Join("⋅", expression.Where(e => e.exponent > 0).Select(e => e.unit.Symbol + (e.exponent > 1 ? String.Join("", e.exponent.ToString().Select(Superscript)) : "")));
            string denominatorSymbol = String.Join("⋅", expression.Where(e => e.exponent < 0).Select(e => e.unit.Symbol + (e.exponent < -1 ? String.Join("", Math.Abs(e.exponent).ToString().Select(Superscript)) : "")));
            if (denominatorSymbol.Contains('⋅'))
                denominatorSymbol = $"({denominatorSymbol})";

            return denominatorSymbol.IsNullOrEmpty() ? numeratorSymbol : $"{numeratorSymbol}/{denominatorSymbol}";
        }

        /// <summary>
        /// Maps one decimal digit to its superscript form; any other character becomes '?'.
        /// </summary>
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        private static char Superscript(char exponent) =>
            exponent switch
            {
                '0' => '⁰',
                '1' => '¹',
                '2' => '²',
                '3' => '³',
                '4' => '⁴',
                '5' => '⁵',
                '6' => '⁶',
                '7' => '⁷',
                '8' => '⁸',
                '9' => '⁹',
                _   => '?'
            };

        /// <summary>
        /// Words for each side are joined with spaces and combined as "X per Y" or "Reciprocal Y",
        /// then title-cased; an empty or all-zero expression gives "". E.g. [(metre,1),(second,-2)]
        /// gives "metre" and "squared second", which become "Metre per squared second".
        /// </summary>
        public static string CreateName((Obtevia.Units.Unit unit, int exponent)[] expression)
        {
            string numeratorName = String.Join(" ", expression.Where(elem => elem.exponent > 0).Select(elem => CreateName(elem)));
            var denominatorName = String.Join(" ", expression.Where(e => e.exponent < 0).Select(elem => CreateName(elem)));

            if (numeratorName.IsNullOrEmpty() && denominatorName.IsNullOrEmpty())
                return "";
            
            if (denominatorName.IsNullOrEmpty())
                return ToTitle(numeratorName);
            
            if (numeratorName.IsNullOrEmpty())
                return ToTitle($"Reciprocal {denominatorName}");
            
            return ToTitle($"{numeratorName} per {denominatorName}");
        }

        /// <summary>
        /// Needs a non-empty string, and CreateName only passes one. It upper-cases the first
        /// character, lower-cases the rest, then restores the capitals of kelvin, celsius and
        /// fahrenheit.
        /// </summary>
        private static string ToTitle(this string name) => 
            (name.Substring(0, 1).ToUpper() + name.Substring(1, name.Length-1).ToLower()).Replace("kelvin", "Kelvin").Replace("celsius", "Celsius").Replace("fahrenheit", "Fahrenheit");

        /// <summary>
        /// Uses the absolute exponent, so (second,2) and (second,-2) both read "squared second".
        /// </summary>
        private static string CreateName(this (Obtevia.Units.Unit unit, int exponent) expression) => 
            Math.Abs(expression.exponent) != 1
            ? Math.Abs(expression.exponent).ExponentName() + " " + expression.unit.Name
            : expression.unit.Name;

        /// <summary>
        /// Words cover 2 to 10 only; any other value gives "?".
        /// </summary>
        private static string ExponentName(this int exponent) => 
            exponent switch 
            { 
                2  => "squared",
                3  => "cubic", 
                4  => "quartic",
                5  => "quintic",
                6  => "sextic",
                7  => "septic",
                8  => "octic",
                9  => "nonic",
                10 => "decic",
                _  => "?"
            };


        /// <summary>
        /// If any element is null or converts to Unit.Null, the whole unit becomes UnknownUnit.
        /// Otherwise the generated name and symbol go to GetOrCreateUnit with prefactor 1, so an
        /// existing unit with matching dimensions and conversion may come back under a different
        /// name.
        /// </summary>
        private static Obtevia.Units.Unit ToUnit(
            this NotIfc.IDerivedUnit derivedUnit, 
            Obtevia.Units.UnitContext ctx)
        {
            var unitElements = derivedUnit.UnitElements.Select(e => (e.Item1?.ToUnit(ctx) ?? Obtevia.Units.Unit.Null, e.Item2)).ToArray();
            if (unitElements.Any(x => x.Item1.IsNull))
            {
                return Obtevia.Units.UnitContext.UnknownUnit;
            }

            string name = CreateName(unitElements);

            string symbol = CreateSymbol(unitElements);

            return GetOrCreateUnit(ctx, derivedUnit.MeasureType(), name, symbol, 1, unitElements);
        }

        private static Obtevia.Units.Unit ToUnit(this NotIfc.ISIUnit siUnit, Obtevia.Units.UnitContext ctx)
        { 
            // The SI name alone gives the base unit; a Null result means an unsupported name.
            Obtevia.Units.Unit defaultUnit = siUnit.SIName.ToUnit();
            if (defaultUnit.IsNull)
            {
                return Obtevia.Units.UnitContext.UnknownUnit;
            }

            // An unprefixed SI unit is returned as is, without GetOrCreateUnit or registration.
            if (siUnit.SIPrefix == Obtevia.Units.IfcSIPrefix.NULL)
            {
                return defaultUnit;
            }  

            // With a base unit named Metre and symbol m, KILO gives "Kilometre" and "km".
            string name   = siUnit.SIPrefix.Name() + defaultUnit.Name.ToLower();
            string symbol = siUnit.SIPrefix.Abbreviation() + defaultUnit.Symbol;
            
            // KILO METRE gets prefactor 1E3, and MILLI SQUARE_METRE gets 0.001² = 1E-6. The tight
            // conversionTol of 1E-10 lets prefixed units reuse only near-exact matches.
            return GetOrCreateUnit( ctx:    ctx, 
                                    measureType: siUnit.MeasureType(), 
                                    name: name, 
                                    symbol: symbol, 
                                    // The prefix scales the metre, so MILLI SQUARE_METRE is a square millimetre.
                                    prefactor: Math.Pow(siUnit.SIPrefix.Value(), siUnit.SIName == Obtevia.Units.IfcSIUnitName.SQUARE_METRE ? 2 : siUnit.SIName == Obtevia.Units.IfcSIUnitName.CUBIC_METRE ? 3 : 1),
                                    elements: new[] { (defaultUnit, 1) },
                                    conversionTol: 1E-10
                                    );
        }
        /// <summary>
        /// Scales the converted base unit by the imported prefactor and carries over the offset.
        /// The unit name doubles as its symbol. A missing base unit, or one that converts to
        /// Unit.Null, yields UnknownUnit.
        /// </summary>
        private static Obtevia.Units.Unit ToUnit(this NotIfc.IConversionBasedUnit conversionUnit, Obtevia.Units.UnitContext ctx)
        {
            if (conversionUnit.BaseUnit == null)
            {
                return Obtevia.Units.UnitContext.UnknownUnit;
            }

            var        name     = conversionUnit.UnitName;
            var        baseUnit = conversionUnit.BaseUnit.ToUnit(ctx);
            if (baseUnit.IsNull)
            {
                return Obtevia.Units.UnitContext.UnknownUnit;
            }

            // A missing prefactor becomes 0 and is passed on as 0.
            var prefactor = conversionUnit.Prefactor?.GetData ?? 0;
            var offset    = conversionUnit.Offset;


            // When both offset and prefactor are non-zero, the offset is negated and the prefactor
            // inverted. E.g. prefactor 0.5 with offset 10 becomes prefactor 2 with offset -10. If
            // either is zero, both pass through unchanged.
            if (offset != 0 && prefactor != 0)
            {
                offset = -offset;
                prefactor = 1/prefactor;
            }

            // The measure type comes from the imported base unit, which decides which default unit
            // may be returned.
            return GetOrCreateUnit(ctx, 
                                   conversionUnit.BaseUnit.MeasureType(),
                                   name, 
                                   name, 
                                   prefactor: prefactor,
                                   elements: new[] { (baseUnit, 1) }, 
                                   offset: offset);
        }

        private static Obtevia.Units.Unit ToUnit(this NotIfc.IMonetaryUnit monetaryUnit, Obtevia.Units.UnitContext ctx)
        {
            // The currency code serves as both name and symbol, so currencies are told apart by
            // code alone.
            return GetOrCreateCurrency(ctx, monetaryUnit.CurrencyCode, monetaryUnit.CurrencyCode);
        }

        private static Obtevia.Units.Unit ToUnit(this NotIfc.IContextDependentUnit contextDependentUnit, Obtevia.Units.UnitContext ctx)
        {
            // Passes only the measure type and name, so the unit gets prefactor 1, no elements and
            // an empty symbol. It can resolve to any existing unit whose dimensions and conversion
            // match.
            return GetOrCreateUnit(ctx, contextDependentUnit.MeasureType(), contextDependentUnit.UnitName);
        }

        /// <summary>
        /// Power-of-ten factor for each prefix, with NULL as 1; any unlisted value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static double Value(this Obtevia.Units.IfcSIPrefix prefix) =>
            prefix switch
            {
                Obtevia.Units.IfcSIPrefix.EXA   => 1E+18,
                Obtevia.Units.IfcSIPrefix.PETA  => 1E+15,
                Obtevia.Units.IfcSIPrefix.TERA  => 1E+12,
                Obtevia.Units.IfcSIPrefix.GIGA  => 1E+09,
                Obtevia.Units.IfcSIPrefix.MEGA  => 1E+06,
                Obtevia.Units.IfcSIPrefix.KILO  => 1E+03,
                Obtevia.Units.IfcSIPrefix.HECTO => 1E+02,
                Obtevia.Units.IfcSIPrefix.DECA  => 1E+01,
                Obtevia.Units.IfcSIPrefix.DECI  => 1E-01,
                Obtevia.Units.IfcSIPrefix.CENTI => 1E-02,
                Obtevia.Units.IfcSIPrefix.MILLI => 1E-03,
                Obtevia.Units.IfcSIPrefix.MICRO => 1E-06,
                Obtevia.Units.IfcSIPrefix.NANO  => 1E-09,
                Obtevia.Units.IfcSIPrefix.PICO  => 1E-12,
                Obtevia.Units.IfcSIPrefix.FEMTO => 1E-15,
                Obtevia.Units.IfcSIPrefix.ATTO  => 1E-18,
                Obtevia.Units.IfcSIPrefix.NULL  => 1,
                _                             => throw new ArgumentOutOfRangeException(nameof(prefix), prefix, null)
            };

        /// <summary>
        /// Title-cases the enum member name, e.g. MILLI gives "Milli"; NULL gives "".
        /// </summary>
        private static string Name(this Obtevia.Units.IfcSIPrefix prefix)
        {
            if (prefix == Obtevia.Units.IfcSIPrefix.NULL)
                return "";
            
            var lower = prefix.ToString().ToLower();
            var name = lower.Substring(0, 1).ToUpper()
                + lower.Substring(1, lower.Length-1);
            return name;
        }

        /// <summary>
        /// Standard prefix symbols: DECA is the two-letter "da", and MICRO uses μ. Any unlisted
        /// value throws ArgumentOutOfRangeException.
        /// </summary>
        private static string Abbreviation(this Obtevia.Units.IfcSIPrefix prefix) =>
            prefix switch
            {
                Obtevia.Units.IfcSIPrefix.EXA   => "E",
                Obtevia.Units.IfcSIPrefix.PETA  => "P",
                Obtevia.Units.IfcSIPrefix.TERA  => "T",
                Obtevia.Units.IfcSIPrefix.GIGA  => "G",
                Obtevia.Units.IfcSIPrefix.MEGA  => "M",
                Obtevia.Units.IfcSIPrefix.KILO  => "k",
                Obtevia.Units.IfcSIPrefix.HECTO => "h",
                Obtevia.Units.IfcSIPrefix.DECA  => "da",
                Obtevia.Units.IfcSIPrefix.DECI  => "d",
                Obtevia.Units.IfcSIPrefix.CENTI => "c",
                Obtevia.Units.IfcSIPrefix.MILLI => "m",
                Obtevia.Units.IfcSIPrefix.MICRO => "μ",
                Obtevia.Units.IfcSIPrefix.NANO  => "n",
                Obtevia.Units.IfcSIPrefix.PICO  => "p",
                Obtevia.Units.IfcSIPrefix.FEMTO => "f",
                Obtevia.Units.IfcSIPrefix.ATTO  => "a",
                Obtevia.Units.IfcSIPrefix.NULL  => "",
                _                             => throw new ArgumentOutOfRangeException(nameof(prefix), prefix, null)
            };
    }
}
