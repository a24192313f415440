/*
 * Checks conversions through the double extensions TryConvert, ConvertToSI and ConvertFromSI.
 * These cover scales, temperature offsets, compound and prefixed units, and failure across
 * dimensions. It also checks that a Unit survives Serialize followed by Unit.Read.
 */
using System.IO;
using Obtevia.Units;

namespace Obtevia.Tests.Units;

public class UnitConversionTests
{
    [Fact]
    public void FeetConvertToMetersAndBack()
    {
        Assert.True(10.0.TryConvert(new Unit(UnitName.Foot), new Unit(UnitName.Meter), out var meters));
        // One foot is 0.3048 m, so 10 ft gives 3.048 m. Going to SI from metres and back out in
        // feet must return 10.
        Assert.Equal(3.048, meters, 9);
        Assert.Equal(10.0, meters.ConvertToSI(new Unit(UnitName.Meter)).ConvertFromSI(new Unit(UnitName.Foot)), 9);
    }

    [Fact]
    public void CompoundAndPrefixedUnitsConvert()
    {
        Assert.True(1.0.TryConvert(new Unit(UnitName.KilometerPerHour), new Unit(UnitName.MeterPerSecond), out var speed));
        // 1 km/h is 1000 m over 3600 s. The prefix of a squared unit is squared too, 1 m² = 100²
        // cm², so 2 m² gives 20000.
        Assert.Equal(1000.0 / 3600.0, speed, 12);
        Assert.True(2.0.TryConvert(new Unit(UnitName.SquareMeter), new Unit(UnitName.SquareCentimeter), out var area));
        Assert.Equal(20000.0, area, 6);
    }

    [Fact]
    public void KilogramsConvertToPoundMass()
    {
        Assert.True(1.0.TryConvert(new Unit(UnitName.Kilogram), new Unit(UnitName.PoundMass), out var pounds));
        // 1 / 0.45359237 ≈ 2.20462 lb, checked to 5 places.
        Assert.Equal(2.20462, pounds, 5);
    }

    [Fact]
    public void PoundMolesConvertToMoles()
    {
        Assert.True(1.0.TryConvert(new Unit(UnitName.PoundMole), new Unit(UnitName.Mole), out var moles));
        // A pound-mole holds as many moles as a pound has grams: 453.59237.
        Assert.Equal(453.59237, moles, 9);
    }

    [Fact]
    public void TemperaturesConvertWithTheirOffsets()
    {
        Assert.True(100.0.TryConvert(new Unit(UnitName.DegreeCelsius), new Unit(UnitName.DegreeFahrenheit), out var fahrenheit));
        // 100 x 9/5 + 32 = 212, and 0 °C is 273.15 K, so the offsets are applied as well as the
        // scales.
        Assert.Equal(212.0, fahrenheit, 9);
        Assert.True(0.0.TryConvert(new Unit(UnitName.DegreeCelsius), new Unit(UnitName.Kelvin), out var kelvin));
        Assert.Equal(273.15, kelvin, 9);
    }

    /// <summary>
    /// A prefixed temperature keeps its zero: its offset is in its own, prefixed, unit.
    /// </summary>
    [Fact]
    public void MillidegreesCelsiusConvertToDegreesCelsius()
    {
        Assert.True(1000.0.TryConvert(new Unit(UnitName.MillidegreeCelsius), new Unit(UnitName.DegreeCelsius), out var celsius));
        // The result 1.0 is the 1/1000 scale alone, so any offset cancels between the prefixed and
        // the plain unit.
        Assert.Equal(1.0, celsius, 9);
    }

    /// <summary>
    /// A temperature within a compound or reciprocal unit is a difference: no offset.
    /// </summary>
    [Fact]
    public void CompoundTemperatureUnitsConvertWithoutOffset()
    {
        Assert.True(1.0.TryConvert(new Unit(UnitName.ReciprocalDegreeCelsius), new Unit(UnitName.ReciprocalKelvin), out var perKelvin));
        // A degree Celsius and a kelvin have the same size, so per °C equals per K. 1 Btu/(h ft²
        // °F) is about 5.678263 W/(m² K).
        Assert.Equal(1.0, perKelvin, 9);
        Assert.True(1.0.TryConvert(new Unit(UnitName.BritishThermalUnitPerHourSquareFootDegreeFahrenheit), new Unit(UnitName.WattPerSquareMeterKelvin), out var u));
        Assert.Equal(5.678263, u, 6);
    }

    /// <summary>
    /// A prefix before a three-word unit (Kilo + BritishThermalUnit) is read (once a unit of its own).
    /// </summary>
    [Fact]
    public void PrefixedBritishThermalUnitsConvert()
    {
        Assert.True(1.0.TryConvert(new Unit(UnitName.KiloBritishThermalUnitPerHour), new Unit(UnitName.Watt), out var watts));
        // 1 Btu/h is about 0.29307107 W, so the kilo prefix gives about 293.07107 W.
        Assert.Equal(293.0710701722, watts, 9);
    }

    [Fact]
    public void UnitsOfDifferentDimensionsDoNotConvert()
    {
        Assert.False(1.0.TryConvert(new Unit(UnitName.Meter), new Unit(UnitName.Second), out var output));
        // On failure, TryConvert returns false and sets the output to 0.
        Assert.Equal(0, output);
        // Currencies have no exchange rate: each only converts to itself.
        Assert.False(1.0.TryConvert(new Unit(UnitName.EUR), new Unit(UnitName.GBP), out _));
    }

    [Fact]
    public void UnitsRoundTripThroughTheirBinaryForm()
    {
        // Unit.Null goes through the same round trip as an ordinary unit.
        foreach (var unit in new[] { new Unit(UnitName.NewtonPerSquareMeter), Unit.Null })
        {
            using var stream = new MemoryStream();
            unit.Serialize(new BinaryWriter(stream));
            stream.Position = 0;
            Assert.Equal(unit, Unit.Read(new BinaryReader(stream)));
        }
    }
}
