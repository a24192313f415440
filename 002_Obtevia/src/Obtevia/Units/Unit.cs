/*
 * Represents a measurement unit through one of two implementations of the private IUnit interface.
 * A base unit has conversion 1 and offset 0. A derived unit is built from other units raised to
 * integer exponents, scaled by a prefactor and shifted by an offset. It works out its dimensions
 * and conversion on every read by folding over its elements, recursing through nested derived
 * units down to base units. Binary serialization writes a type tag byte ahead of each unit's
 * fields, and a derived unit writes every element's full serialization inside its own.
 */
using Newtonsoft.Json;
using Obtevia.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;

namespace Obtevia.Units {
	public readonly partial struct Unit : IEquatable<Unit>, Unit.IUnit, IBinarySerializable {
		/// <summary>
		/// Tag byte written first by each Serialize so that the reader can tell which
		/// implementation's fields follow.
		/// </summary>
		private enum UnitType : byte {
			BaseUnit = 0,
			DerivedUnit = 1,
		}

		private interface IUnit : IBinarySerializable {
			string Name { get; }
			string Symbol { get; }
			double Prefactor { get; }
			IEnumerable<(Unit unit, int exponent)> Elements { get; }
			double Conversion { get; }
			double Offset { get; }
			Dimensions Dimensions { get; }
			Dimensions NumeratorDimensions { get; }
			Dimensions DenominatorDimensions { get; }
			double NumeratorConversion { get; }
			UnitTraits Traits { get; }
		}
		
		private readonly struct BaseUnit : IUnit {
			public string Name { get; }
			public string Symbol { get; }
			public double Prefactor => 1;
			public IEnumerable<(Unit unit, int exponent)> Elements => Enumerable.Empty<(Unit, int)>();
			public Dimensions Dimensions { get; }
			public double Conversion => 1;
			public double Offset => 0;

			public Dimensions NumeratorDimensions => Dimensions.Numerator;
			public Dimensions DenominatorDimensions => Dimensions.Denominator;
			public double NumeratorConversion => Conversion;
			public UnitTraits Traits { get; }

			public BaseUnit(string name, string symbol, Dimensions dimensions, UnitTraits traits = UnitTraits.None) {
				Name = name;
				Symbol = symbol;
				Dimensions = dimensions;
				Traits = traits;
			}

			/// <summary>
			/// Expects the type tag to have been consumed already, and reads the fields in the same
			/// order that Serialize writes them after the tag.
			/// </summary>
			public static BaseUnit Read(BinaryReader reader) {
				var name = reader.ReadString();
				var symbol = reader.ReadString();
				var dimensions = Units.Dimensions.Read(reader);
				return new BaseUnit(name, symbol, dimensions);
			}

			public void Serialize(BinaryWriter writer) {
				writer.Write((byte)UnitType.BaseUnit);
				writer.Write(Name);
				writer.Write(Symbol);
				Dimensions.Serialize(writer);
			}

			public override int GetHashCode() {
				return HashCode.Combine(Name, Symbol, Dimensions.GetHashCode());
			}
		}

		private readonly struct DerivedUnit : IUnit {
			private readonly string name;
			private readonly string symbol;
			private readonly double offset;
			private readonly double prefactor;
			private readonly UnitTraits traits;
			private readonly ReadOnlyCollection<(Unit unit, int exponent)> _elements;

			public string Name => name;
			public string Symbol => symbol;

			/// <summary>
			/// Starts from an empty Dimensions and multiplies in each element's dimensions raised
			/// to its exponent, so elements (length unit, 1) and (time unit, -1) give length per
			/// time.
			/// </summary>
			public Dimensions Dimensions =>
				_elements.Aggregate(new Dimensions(), (dims, elem) =>
					elem.unit.Dimensions.Pow(elem.exponent).Multiply(dims));

			/// <summary>
			/// Multiplies the prefactor by each element's conversion raised to its exponent:
			/// prefactor 1 with elements (conversion 1000, exponent 1) and (conversion 3600,
			/// exponent -1) gives 1000 / 3600 ≈ 0.278.
			/// </summary>
			public double Conversion => _elements.Aggregate(Prefactor, (conv, elem) => conv * Math.Pow(elem.unit.Conversion, elem.exponent));
			public double Offset => offset;
			public double Prefactor => prefactor;
			public IEnumerable<(Unit unit, int exponent)> Elements => _elements;
			public UnitTraits Traits => traits;


			/// <summary>
			/// A negative exponent moves that element's denominator dimensions into the numerator,
			/// so numerator and denominator are tracked separately instead of cancelling.
			/// </summary>
			public Dimensions NumeratorDimensions => _elements.Aggregate(new Dimensions(), (dims, elem) => {
				return elem.exponent > 0 ?
					elem.unit.NumeratorDimensions.Pow(elem.exponent).Multiply(dims) :
					elem.unit.DenominatorDimensions.Pow(Math.Abs(elem.exponent)).Multiply(dims);
			});
			public Dimensions DenominatorDimensions => _elements.Aggregate(new Dimensions(), (dims, elem) => {
				return elem.exponent > 0 ?
					elem.unit.DenominatorDimensions.Pow(elem.exponent).Multiply(dims) :
					elem.unit.NumeratorDimensions.Pow(Math.Abs(elem.exponent)).Multiply(dims);
			});
			/// <summary>
			/// Only positive-exponent elements count here: with the same elements as in Conversion,
			/// this gives 1000 instead of about 0.278.
			/// </summary>
			public double NumeratorConversion => _elements
													.Where(e => e.exponent > 0)
													.Aggregate(Prefactor, (conv, elem) => conv * Math.Pow(elem.unit.Conversion, elem.exponent));


			public DerivedUnit(
				string name,
				string symbol,
				double prefactor,
				(Unit unit, int exponent)[] elements = null,
				double offset = 0,
				UnitTraits traits = UnitTraits.None) {
				this.name = name;
				this.symbol = symbol;
				this.prefactor = prefactor;
				// A null elements array becomes an empty list. Otherwise the array is copied, so
				// later changes to the caller's array do not reach this unit.
				this._elements = (elements?.ToList())?.AsReadOnly() ?? new List<(Unit, int)>().AsReadOnly();
				this.offset = offset;
				this.traits = traits;
			}

			/// <summary>
			/// Shorthand for a single base unit with exponent 1, scaled by prefactor and shifted by
			/// offset.
			/// </summary>
			public DerivedUnit(
				string name,
				string symbol,
				UnitName baseUnit,
				double prefactor = 1,
				double offset = 0,
				UnitTraits traits = UnitTraits.None)
				: this(name, symbol, prefactor, new[] { (new Unit(baseUnit), 1) }, offset, traits) {

			}

			/// <summary>
			/// The offset in this overload is always 0.
			/// </summary>
			public DerivedUnit(string name,
				string symbol,
				(UnitName unit, int exponent)[] elements = null,
				double prefactor = 1,
				UnitTraits traits = UnitTraits.None)
				: this(name, symbol, prefactor, elements?.Select(u => (new Unit(u.unit), u.exponent)).ToArray(), 0, traits) {

			}

			/// <summary>
			/// Layout: tag, name, symbol, prefactor, element count, then each element's nested
			/// serialization followed by its int exponent, and finally the offset.
			/// </summary>
			public void Serialize(BinaryWriter writer) {
				writer.Write((byte)UnitType.DerivedUnit);
				writer.Write(Name);
				writer.Write(Symbol);
				writer.Write(Prefactor);
				writer.Write(_elements.Count);
				for(int i = 0; i < _elements.Count; ++i) {
					var elem = _elements[i];
					elem.unit.Serialize(writer);
					writer.Write(_elements[i].exponent);
				}
				writer.Write(Offset);
			}

			public static DerivedUnit Read(BinaryReader reader) {
				string name = reader.ReadString();
				string symbol = reader.ReadString();
				double prefactor = reader.ReadDouble();
				int len = reader.ReadInt32();
				var elements = new (Unit unit, int exponent)[len];
				for(int i = 0; i < len; ++i) {
					// Recurses through Unit.Read, which consumes each element's own tag byte.
					var unit = Unit.Read(reader);
					var exponent = reader.ReadInt32();
					elements[i] = (unit, exponent);
				}
				double offset = reader.ReadDouble();

				return new DerivedUnit(name, symbol, prefactor, elements, offset);
			}

			/// <summary>
			/// Hashes the computed Conversion rather than the prefactor, along with each element's
			/// hash and exponent.
			/// </summary>
			public override int GetHashCode() {
				var hash = new HashCode();
				hash.Add(Name);
				hash.Add(Symbol);
				hash.Add(Conversion);
				foreach((var unit, var exponent) in _elements) {
					hash.Add(unit.GetHashCode());
					hash.Add(exponent);
				}
				hash.Add(Offset);
				return hash.ToHashCode();
			}
		}
	}
}
