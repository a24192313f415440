using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Obtevia.Units {
	/// <summary>
	/// A unit of measure. Units named in UnitName come from the catalog (UnitCatalog), which builds
	/// them from their names; units read from data that the catalog does not name keep their own
	/// definition and count as custom. The default value is the null unit.
	/// </summary>
	public readonly partial struct Unit {
		private const byte NullTag = 2;
		private const byte NamedTag = 3;

		private readonly IUnit _unit;
		private readonly UnitName _name;
		private readonly Source _source;

		public static readonly Unit Null = default;

		public Unit(UnitName name) {
			_name = name;
			_unit = name == UnitName.Null ? null : UnitCatalog.Describe(name)._unit;
			_source = name == UnitName.Null ? Source.Null : Source.ObteviaStatic;
		}

		private Unit(IUnit unit, Source source) {
			_unit = unit;
			_name = UnitName.Null;
			_source = source;
		}

		internal static Unit CreateBase(string name, string symbol, Dimensions dimensions, UnitTraits traits)
			=> new Unit(new BaseUnit(name, symbol, dimensions, traits), Source.ObteviaStatic);

		internal static Unit CreateDerived(string name, string symbol, double prefactor, (Unit unit, int exponent)[] elements, double offset, UnitTraits traits)
			=> new Unit(new DerivedUnit(name, symbol, prefactor, elements, offset, traits), Source.ObteviaStatic);

		public bool IsNull => _unit == null;

		/// <summary>
		/// The catalog name of the unit; UnitName.Null for custom and null units.
		/// </summary>
		public UnitName AsUnitName => _name;

		/// <summary>
		/// ObteviaStatic for catalog units, Import for units read from data that the catalog does not
		/// name, Null for the null unit.
		/// </summary>
		public Source Source => _source;

		public string Name => _unit?.Name ?? string.Empty;
		public string Symbol => _unit?.Symbol ?? string.Empty;
		public double Prefactor => _unit?.Prefactor ?? 1;
		public IEnumerable<(Unit unit, int exponent)> Elements => _unit?.Elements ?? Enumerable.Empty<(Unit, int)>();

		/// <summary>
		/// A value v in this unit is Conversion * (v + Offset) in SI units.
		/// </summary>
		public double Conversion => _unit?.Conversion ?? 1;
		public double Offset => _unit?.Offset ?? 0;
		public Dimensions Dimensions => _unit?.Dimensions ?? default;
		public Dimensions NumeratorDimensions => _unit?.NumeratorDimensions ?? default;
		public Dimensions DenominatorDimensions => _unit?.DenominatorDimensions ?? default;
		public double NumeratorConversion => _unit?.NumeratorConversion ?? 1;
		public UnitTraits Traits => _unit?.Traits ?? UnitTraits.None;

		/// <summary>
		/// Catalog units are written by name; others with their whole definition.
		/// </summary>
		public void Serialize(BinaryWriter writer) {
			if (IsNull) {
				writer.Write(NullTag);
			} else if (_name != UnitName.Null) {
				writer.Write(NamedTag);
				writer.Write((ushort)_name);
			} else {
				_unit.Serialize(writer);
			}
		}

		public static Unit Read(BinaryReader reader) {
			var tag = reader.ReadByte();
			switch (tag) {
				case NullTag: return Null;
				case NamedTag: return new Unit((UnitName)reader.ReadUInt16());
				case (byte)UnitType.BaseUnit: return new Unit(BaseUnit.Read(reader), Source.Import);
				case (byte)UnitType.DerivedUnit: return new Unit(DerivedUnit.Read(reader), Source.Import);
				default: throw new InvalidDataException($"Unknown unit tag {tag}.");
			}
		}

		/// <summary>
		/// Catalog units are equal when their names are; other units when name, symbol, conversion,
		/// offset and dimensions agree.
		/// </summary>
		public bool Equals(Unit other) {
			if (_name != UnitName.Null || other._name != UnitName.Null)
				return _name == other._name;
			if (IsNull || other.IsNull)
				return IsNull == other.IsNull;
			return Name == other.Name && Symbol == other.Symbol && Conversion == other.Conversion && Offset == other.Offset && Dimensions == other.Dimensions;
		}

		public override bool Equals(object obj) => obj is Unit other && Equals(other);

		public override int GetHashCode() {
			if (_name != UnitName.Null)
				return (int)_name;
			return IsNull ? 0 : HashCode.Combine(Name, Symbol, Conversion, Offset, Dimensions);
		}

		public static bool operator ==(Unit left, Unit right) => left.Equals(right);
		public static bool operator !=(Unit left, Unit right) => !left.Equals(right);

		public override string ToString() => IsNull ? "(no unit)" : Symbol;
	}
}
