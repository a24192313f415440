/*
 * Holds the value structs for IFC property data and the typed accessors and factories of
 * PropertyInfo. Each value struct has a static NoValue and a HasValue test, compares field by
 * field, and prints as an empty string when it has no value. The Boolean, Logical, ComplexNumber
 * and CompoundPlaneAngle structs write themselves with BinaryWriter, and ReadFrom reads the fields
 * back in the same order. SelectProperty holds one non-empty value of these kinds behind
 * ISelectProperty, and its Bucket tag chooses the concrete cast for equality and text.
 * PropertyInfo stores two pairs of types, and its PropertyType decides which accessor may read
 * them.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using Obtevia.Units;

namespace Obtevia.MicroIfc
{
	public static partial class PropertyTable
	{
		public sealed partial class PropertyInfo : IEquatable<PropertyInfo>
		{
			/// <summary>
			/// The four non-table kinds use only the first type pair. Table and any other kind
			/// throw, so callers must check PropertyType before reading this.
			/// </summary>
			public (DefinedTypeEnum, AtomicType) DataType => PropertyType switch {
				PropertyType.Single => (_definedType1, _atomicType1),
				PropertyType.Bounded => (_definedType1, _atomicType1),
				PropertyType.Enum => (_definedType1, _atomicType1),
				PropertyType.List => (_definedType1, _atomicType1),
				_ => throw new Exception(),
			};
			/// <summary>
			/// For a Table the first pair is the defining (key) type. Reading it on any other kind
			/// throws.
			/// </summary>
			public (DefinedTypeEnum, AtomicType) DefiningType => (PropertyType == PropertyType.Table) ? (_definedType1, _atomicType1) : throw new Exception();
			/// <summary>
			/// For a Table the second pair is the defined (value) type. CreateRegular fills this
			/// pair with Null, so it is guarded to throw on every non-table kind.
			/// </summary>
			public (DefinedTypeEnum, AtomicType) DefinedType => (PropertyType == PropertyType.Table) ? (_definedType2, _atomicType2) : throw new Exception();
			/// <summary>
			/// The redirect id is stored whatever Support is, but it can only be read when Support
			/// is Redirect.
			/// </summary>
			public FullPropertyPathId Redirect => (Support == SupportEnum.Redirect) ? _redirect : throw new Exception();

			/// <summary>
			/// Private, so instances come only from CreateRegular or CreateTable, which check the
			/// arguments first.
			/// </summary>
			private PropertyInfo(
				ReadOnlyCollection<string> path,
				PropertyType propertyType,
				IfcVersionTag presence,
				DefinedTypeEnum definedType1,
				DefinedTypeEnum definedType2,
				AtomicType atomicType1,
				AtomicType atomicType2,
				SupportEnum support,
				FullPropertyPathId redirect)
			{
				Path = path;
				PropertyType = propertyType;
				Presence = presence;
				_definedType1 = definedType1;
				_definedType2 = definedType2;
				_atomicType1 = atomicType1;
				_atomicType2 = atomicType2;
				Support = support;
				_redirect = redirect;
				// The hash is computed once over every argument and kept in _hash, so the type's
				// equality checks need not recompute it.
				_hash = ComputeContentHash(
					path,
					propertyType,
					presence,
					definedType1,
					definedType2,
					atomicType1,
					atomicType2,
					support,
					redirect);
			}

			public static PropertyInfo CreateRegular(
				ReadOnlyCollection<string> path,
				PropertyType propertyType,
				IfcVersionTag presence,
				DefinedTypeEnum dataType,
				AtomicType atomicType,
				SupportEnum support,
				FullPropertyPathId redirect)
			{
				// Only Single, Bounded, List and Enum pass. Table has its own factory, and any
				// other value throws with the kind's name as the message.
				switch (propertyType)
				{
					case PropertyType.Single: break;
					case PropertyType.Bounded: break;
					case PropertyType.List: break;
					case PropertyType.Enum: break;
					default: throw new ArgumentException(propertyType.ToString());
				}
				// A Null defined or atomic type marks a missing type, so it is rejected here with
				// path. The exception carries no parameter name.
				if ((path is null) || (dataType == DefinedTypeEnum.Null) || (atomicType == AtomicType.Null))
				{
					throw new ArgumentNullException();
				}
				// The second type pair is set to Null because regular properties have a single
				// data type.
				return new PropertyInfo(path, propertyType, presence, dataType, DefinedTypeEnum.Null, atomicType, AtomicType.Null, support, redirect);
			}

			public static PropertyInfo CreateTable(
				ReadOnlyCollection<string> path,
				IfcVersionTag presence,
				DefinedTypeEnum definingType,
				DefinedTypeEnum definedType,
				AtomicType atomicDefiningType,
				AtomicType atomicDefinedType,
				SupportEnum support,
				FullPropertyPathId redirect)
			{
				// A table needs all four types. If any one is Null, or the path is null, the call
				// throws.
				if ((path is null) || (definingType == DefinedTypeEnum.Null) || (definedType == DefinedTypeEnum.Null) || (atomicDefiningType == AtomicType.Null) || (atomicDefinedType == AtomicType.Null))
				{
					throw new ArgumentNullException();
				}
				// PropertyType is always Table here, so DefiningType and DefinedType can be read
				// on the result.
				return new PropertyInfo(path, PropertyType.Table, presence, definingType, definedType, atomicDefiningType, atomicDefinedType, support, redirect);
			}
		}

		/// <summary>
		/// Boolean values are expressed in the following way:
		/// .T. for true
		/// .F. for false
		/// This is the source type value for those IFC2X3 attributes of type IfcBoolean.
		/// </summary>
		public readonly struct BooleanProperty : ISelectProperty, IEquatable<BooleanProperty>, IFixedSerializable<BooleanProperty>
		{
			/// <summary>
			/// NoValue is the default struct, and HasValue is false only for its Null value, so True and
			/// False always count as values.
			/// </summary>
			public readonly BooleanEnum Value;
			/// <summary>
			/// Left at the default, so NoValue equals any BooleanProperty built from the default
			/// enum value.
			/// </summary>
			public static readonly BooleanProperty NoValue;
			public bool HasValue => Value != BooleanEnum.Null;
			public const DefinedTypeEnum DefinedType = DefinedTypeEnum.IfcBoolean;

			/// <summary>
			/// The public constructor can only produce True or False. Null is reached only through
			/// the default struct or ReadFrom.
			/// </summary>
			public BooleanProperty(bool value) { this.Value = value ? BooleanEnum.True : BooleanEnum.False; }
			private BooleanProperty(BooleanEnum value) { this.Value = value; }
			public override int GetHashCode() => (byte)Value;
			public override bool Equals(object obj)
			{
				if (obj is BooleanProperty that)
				{
					return Equals(that);
				}
				return false;
			}
			public bool Equals(BooleanProperty that) => Value == that.Value;
			public static bool operator ==(BooleanProperty left, BooleanProperty right) => left.Equals(right);
			public static bool operator !=(BooleanProperty left, BooleanProperty right) => !left.Equals(right);
			/// <summary>
			/// One byte per value; ReadFrom reads that byte back and casts it to BooleanEnum
			/// without checking it.
			/// </summary>
			public void Serialize(BinaryWriter writer) => writer.Write((byte)Value);
			public static BooleanProperty ReadFrom(BinaryReader reader) => new BooleanProperty((BooleanEnum)reader.ReadByte());
			public BooleanProperty Deserialize(BinaryReader reader) => ReadFrom(reader);
			public override string ToString() => HasValue ? Value.ToString() : string.Empty;
		}

		/// <summary>
		/// The IfcCompoundPlaneAngleMeasure is a compound description of a plane angle measure
		/// "complexType" and "complexType.mixed" have the same meaning as the XSD schema with the same name
		/// "element ref" and "element substitutionGroup" have the same meaning as the XSD schema with the same name
		/// element maxOccurs="4" minOccurs="0" cannot be interpreted grammatically, but shows a sequence of zero to four items
		/// </summary>
		public readonly struct CompoundPlaneAngleProperty : ISelectProperty, IEquatable<CompoundPlaneAngleProperty>, IFixedSerializable<CompoundPlaneAngleProperty>
		{
			/// <summary>
			/// The plane angle measure expressed in whole degrees.
			/// </summary>
			public readonly int Degrees;
			/// <summary>
			/// The plane angle measure expressed in minutes, where 60 minutes equals one degree
			/// </summary>
			public readonly int Minutes;
			/// <summary>
			/// The plane angle measure expressed in seconds, where 60 seconds equals one minute
			/// </summary>
			public readonly int Seconds;
			/// <summary>
			/// The plane angle measure expressed in millionth of seconds where 1 000 000 millionth seconds equals one second.
			/// </summary>
			public readonly int MillionthSeconds;
			/// <summary>
			/// Tracks presence separately because all-zero angles are a real value. new(0,0,0,0)
			/// has a value, but NoValue does not.
			/// </summary>
			private readonly bool _hasValue;
			public static readonly CompoundPlaneAngleProperty NoValue = new CompoundPlaneAngleProperty();
			public bool HasValue => _hasValue;
			/// <summary>
			/// Each part must stay below one unit of the next part up, and all parts must share a
			/// sign. For example, (-12, -30, 0, 0) is valid, and (-12, 30, 0, 0) is not.
			/// </summary>
			public bool Valid => (
				(Math.Abs(Minutes) < 60) &&
				(Math.Abs(Seconds) < 60) &&
				(Math.Abs(MillionthSeconds) < 1000000) &&
				(
				(Degrees >= 0 && Minutes >= 0 && Seconds >= 0 && MillionthSeconds >= 0) ||
				(Degrees <= 0 && Minutes <= 0 && Seconds <= 0 && MillionthSeconds <= 0)));
			public const DefinedTypeEnum DefinedType = DefinedTypeEnum.IfcCompoundPlaneAngleMeasure;

			public CompoundPlaneAngleProperty(
				int degrees,
				int minutes,
				int seconds,
				int millionthSeconds)
			{
				Degrees = degrees;
				Minutes = minutes;
				Seconds = seconds;
				MillionthSeconds = millionthSeconds;
				_hasValue = true;
			}

			/// <summary>
			/// A null list gives NoValue. Missing trailing items become 0, so an empty list gives a
			/// zero angle that has a value, and [12, 30] gives 12° 30' 0" 0.
			/// </summary>
			public static CompoundPlaneAngleProperty Create(ReadOnlyCollection<int> data)
			{
				if (data == null) return NoValue;
				return new CompoundPlaneAngleProperty(
					data.Count > 0 ? data[0] : 0,
					data.Count > 1 ? data[1] : 0,
					data.Count > 2 ? data[2] : 0,
					data.Count > 3 ? data[3] : 0);
			}

			public ReadOnlyCollection<int> AsReadOnlyCollection()
			{
				if (!_hasValue) return null;
				// Drops the fourth item when it is zero. Create fills it back with 0, so the round
				// trip keeps the value.
				if (MillionthSeconds == 0) return new ReadOnlyCollection<int>(new[] { Degrees, Minutes, Seconds });
				return new ReadOnlyCollection<int>(new[] { Degrees, Minutes, Seconds, MillionthSeconds });
			}

			/// <summary>
			/// Casting to int truncates toward zero, and each remainder is scaled to the next unit.
			/// For example, 12.5 gives Degrees 12, then 60 × 0.5 = 30 Minutes, then 0 and 0. -12.5
			/// gives -12 and -30, which keeps the signs matched for Valid.
			/// </summary>
			public CompoundPlaneAngleProperty(double degrees)
			{
				Degrees = (int)degrees;
				degrees = 60 * (degrees - Degrees);
				Minutes = (int)degrees;
				degrees = 60 * (degrees - Minutes);
				Seconds = (int)degrees;
				degrees = 1000000 * (degrees - Seconds);
				MillionthSeconds = (int)degrees;
				_hasValue = true;
			}
			/// <summary>
			/// 3.6e9 is 3600 seconds × 1 000 000 millionths per degree. Each part carries its own
			/// sign, so negative angles sum correctly.
			/// </summary>
			public double ToDoubleDegrees => Degrees + (Minutes / 60.0) + (Seconds / 3600.0) + (MillionthSeconds / 3.6e9);
			/// <summary>
			/// The sign is printed only through Degrees, and the other parts are printed as
			/// absolute values. When Degrees is 0, a "-" is added from the smaller parts: (0, -30,
			/// 0, 0) prints as -0° 30' 0" 0.
			/// </summary>
			public override string ToString() => (((Degrees == 0) && ((Minutes < 0) || (Seconds < 0) || (MillionthSeconds < 0)) ? "-" : "") + Degrees + "° " + Math.Abs(Minutes) + "' " + Math.Abs(Seconds) + "\" " + Math.Abs(MillionthSeconds));

			public override int GetHashCode() => HashCode.Combine(_hasValue, Degrees, Minutes, Seconds, MillionthSeconds);
			public override bool Equals(object obj)
			{
				if (obj is CompoundPlaneAngleProperty that)
				{
					return Equals(that);
				}
				return false;
			}
			public bool Equals(CompoundPlaneAngleProperty that)
			{
				return
					(_hasValue == that._hasValue) &&
					(Degrees == that.Degrees) &&
					(Minutes == that.Minutes) &&
					(Seconds == that.Seconds) &&
					(MillionthSeconds == that.MillionthSeconds);
			}
			public static bool operator ==(CompoundPlaneAngleProperty left, CompoundPlaneAngleProperty right) => left.Equals(right);
			public static bool operator !=(CompoundPlaneAngleProperty left, CompoundPlaneAngleProperty right) => !left.Equals(right);
			/// <summary>
			/// Writes a presence flag, then the four ints only when there is a value. NoValue
			/// therefore takes one byte, and ReadFrom must read in this same order.
			/// </summary>
			public void Serialize(BinaryWriter writer)
			{
				writer.Write(_hasValue);
				if (_hasValue)
				{
					writer.Write(Degrees);
					writer.Write(Minutes);
					writer.Write(Seconds);
					writer.Write(MillionthSeconds);
				}
			}
			public static CompoundPlaneAngleProperty ReadFrom(BinaryReader reader)
			{
				if (reader.ReadBoolean())
				{
					int d = reader.ReadInt32();
					int m = reader.ReadInt32();
					int s = reader.ReadInt32();
					int ui = reader.ReadInt32();
					return new CompoundPlaneAngleProperty(d, m, s, ui);
				}
				return NoValue;
			}
			public CompoundPlaneAngleProperty Deserialize(BinaryReader reader) => ReadFrom(reader);
		}


		/// <summary>
		/// Holds an integer-based IFC measure with its unit.
		/// </summary>
		public readonly struct IntegerProperty : ISelectProperty, IEquatable<IntegerProperty>
		{
			public readonly DefinedTypeEnum DefinedType;
			public readonly int Value;
			public readonly Unit Unit;
			/// <summary>
			/// HasValue depends on DefinedType only. The constructor never stores a type whose
			/// atomic type is not Integer.
			/// </summary>
			public static readonly IntegerProperty NoValue;
			public bool HasValue => DefinedType != DefinedTypeEnum.Null;
			public IntegerProperty(DefinedTypeEnum definedType, int value, Unit unit)
			{
				// GetAtomicType decides which structs may carry a given DefinedTypeEnum. Real or
				// Number types belong in DoubleProperty instead.
				if (definedType.GetAtomicType() != AtomicType.Integer) throw new ArgumentException($"Cannot create {nameof(IntegerProperty)} with {nameof(DefinedTypeEnum)}.{definedType}");
				DefinedType = definedType;
				Value = value;
				Unit = unit;
			}
			/// <summary>
			/// Unit is left out of the hash but is used in Equals. Equal values still get equal
			/// hashes, and values that differ only in unit share a hash.
			/// </summary>
			public override int GetHashCode() => HashCode.Combine(DefinedType, Value);
			public override bool Equals(object obj)
			{
				if (obj is IntegerProperty that)
				{
					return Equals(that);
				}
				return false;
			}
			public bool Equals(IntegerProperty that) => DefinedType == that.DefinedType && Value == that.Value && Unit == that.Unit;
			public static bool operator ==(IntegerProperty left, IntegerProperty right) => left.Equals(right);
			public static bool operator !=(IntegerProperty left, IntegerProperty right) => !left.Equals(right);
			public override string ToString() => HasValue ? Value.ToString() : string.Empty;
		}

		/// <summary>
		/// The floating-point counterpart of IntegerProperty. Its hash includes Unit.
		/// </summary>
		public readonly struct DoubleProperty : ISelectProperty, IEquatable<DoubleProperty>
		{
			public readonly DefinedTypeEnum DefinedType;
			public readonly double Value;
			public readonly Unit Unit;
			public static readonly DoubleProperty NoValue;
			public bool HasValue => DefinedType != DefinedTypeEnum.Null;
			public DoubleProperty(DefinedTypeEnum definedType, double value, Unit unit)
			{
				var atomicType = definedType.GetAtomicType();
				// Both Real and Number atomic types are stored as double. Any other type, Integer
				// included, throws.
				if ((atomicType != AtomicType.Real) && (atomicType != AtomicType.Number))
				{
					throw new ArgumentException($"Cannot create {nameof(DoubleProperty)} with {nameof(DefinedTypeEnum)}.{definedType}");
				}
				DefinedType = definedType;
				Value = value;
				Unit = unit;
			}
			public override int GetHashCode() => HashCode.Combine(DefinedType, Value, Unit);
			public override bool Equals(object obj)
			{
				if (obj is DoubleProperty that)
				{
					return Equals(that);
				}
				return false;
			}
			/// <summary>
			/// Uses plain == on doubles, so the equality follows IEEE rules for the Value
			/// comparison.
			/// </summary>
			public bool Equals(DoubleProperty that) => (DefinedType == that.DefinedType) && (Value == that.Value) && (Unit == that.Unit);
			public static bool operator ==(DoubleProperty left, DoubleProperty right) => left.Equals(right);
			public static bool operator !=(DoubleProperty left, DoubleProperty right) => !left.Equals(right);
			public override string ToString() => HasValue ? Value.ToString() : string.Empty;
		}

		public readonly struct LogicalProperty : ISelectProperty, IEquatable<LogicalProperty>, IFixedSerializable<LogicalProperty>
		{
			public readonly LogicalEnum Value;
			public readonly static LogicalProperty NoValue;
			/// <summary>
			/// Unknown is the state with no value, so a LogicalProperty built with Unknown counts
			/// as having none.
			/// </summary>
			public bool HasValue => Value != LogicalEnum.Unknown;
			public const DefinedTypeEnum DefinedType = DefinedTypeEnum.IfcLogical;
			public LogicalProperty(LogicalEnum value) { this.Value = value; }
			public override int GetHashCode() => (byte)Value;
			public override bool Equals(object obj)
			{
				if (obj is LogicalProperty that)
				{
					return Equals(that);
				}
				return false;
			}
			public bool Equals(LogicalProperty that) => Value == that.Value;
			public static bool operator ==(LogicalProperty left, LogicalProperty right) => left.Equals(right);
			public static bool operator !=(LogicalProperty left, LogicalProperty right) => !left.Equals(right);
			/// <summary>
			/// Like BooleanProperty, it writes a single byte, and ReadFrom casts it straight back
			/// to LogicalEnum.
			/// </summary>
			public void Serialize(BinaryWriter writer) => writer.Write((byte)Value);
			public static LogicalProperty ReadFrom(BinaryReader reader) => new LogicalProperty((LogicalEnum)reader.ReadByte());
			public LogicalProperty Deserialize(BinaryReader reader) => ReadFrom(reader);
			public override string ToString() => HasValue ? Value.ToString() : string.Empty;
		}

		/// <summary>
		/// Wraps an immutable list of property values whose hash is fixed at construction. NoValue
		/// is the only instance with null Values.
		/// </summary>
		public readonly struct PropertyList<T> : IEquatable<PropertyList<T>> where T : struct, IEquatable<T>
		{
			public readonly ReadOnlyCollection<T> Values;
			private readonly int _hash;
			public static readonly PropertyList<T> NoValue;
			public bool HasValue => Values != null;
			public PropertyList(ReadOnlyCollection<T> values)
			{
				// A null list is rejected so that null Values always means NoValue.
				if (values == null) throw new ArgumentException("Cannot create PropertyList<T> with values == null : use PropertyList<T>.NoValue");
				Values = values;
				_hash = ComputeHash(values);
			}

			/// <summary>
			/// Computes a hash of the values
			/// </summary>
			/// <param name="values">Property list of which to compute a hash</param>
			/// <returns>Hash value</returns>
			private static int ComputeHash(ReadOnlyCollection<T> values)
			{
				// Starts from uint.MaxValue and folds in the count first, then each element's hash
				// in order. Lists with the same elements in a different order or length should
				// therefore hash differently.
				uint crc = uint.MaxValue;
				crc = Crc32Computer.UpdateInverse(crc, values.Count);
				foreach (var value in values)
				{
					crc = Crc32Computer.UpdateInverse(crc, value.GetHashCode());
				}
				return (int)crc;
			}

			public override int GetHashCode() => _hash;
			public override bool Equals(object obj)
			{
				if (obj is PropertyList<T> that)
				{
					return Equals(that);
				}
				return false;
			}
			public bool Equals(PropertyList<T> that)
			{
				// The cached hashes reject most unequal pairs before any element is compared.
				// NoValue has hash 0, so a non-empty list whose hash happens to be 0 still reaches
				// the null checks below.
				if (_hash != that._hash) return false;
				if (Values == null) return that.Values == null;
				if (that.Values == null) return false;
				// The same collection instance needs no element walk.
				if (ReferenceEquals(Values, that.Values)) return true;
				return Values.SequenceEqual(that.Values);
			}
			public static bool operator ==(PropertyList<T> left, PropertyList<T> right) => left.Equals(right);
			public static bool operator !=(PropertyList<T> left, PropertyList<T> right) => !left.Equals(right);

			/// <summary>
			/// Each item is cast to ISelectProperty, so ToString works only when T implements that
			/// interface; otherwise the cast throws.
			/// </summary>
			public override string ToString() => (HasValue) ? string.Join(",", Values.Select(x => ((ISelectProperty)x).ToString())) : string.Empty;
		}

		/// <summary>
		/// Stores a label as optional text plus a numeric suffix, so labels such as "Name:12" keep
		/// their number apart. A Suffix of 0 means there is no suffix.
		/// </summary>
		public readonly struct CompactStringProperty : ISelectProperty, IEquatable<CompactStringProperty>
		{
			public readonly string Prefix;
			public readonly uint Suffix;
			public static readonly CompactStringProperty NoValue;
			/// <summary>
			/// NoValue has a null Prefix and a Suffix of 0. An empty-string prefix still counts as
			/// a value.
			/// </summary>
			public bool HasValue => (Prefix != null) || (Suffix != 0);
			public const DefinedTypeEnum DefinedType = DefinedTypeEnum.IfcLabel;
			public CompactStringProperty(string prefix, uint suffix) { Prefix = prefix; Suffix = suffix; }
			/// <summary>
			/// Splits at the last colon when the text after it is a non-zero number in canonical
			/// form. "Wall:12" gives ("Wall", 12), "12" gives (null, 12), and ":5" gives ("", 5).
			/// </summary>
			public static CompactStringProperty Decompose(string value)
			{
				if (value is null)
				{
					return NoValue;
				}
				var suffixIdx = value.LastIndexOf(":");
				if (suffixIdx == -1)
				{
					// Comparing the text again rejects any form that would not print back the same
					// way. "012", "+5" and "0" are therefore kept whole in Prefix, so Value
					// returns the original text.
					if (uint.TryParse(value, out var number) && (number != 0) && (number.ToString() == value))
					{
						// Store as suffix;
						return new CompactStringProperty(null, number);
					}
				}
				else if (suffixIdx + 1 < value.Length)
				{
					var suffixStr = value.Substring(suffixIdx + 1);
					if (uint.TryParse(suffixStr, out var suffix) && (suffix != 0) && (suffix.ToString() == suffixStr))
					{
						return new CompactStringProperty(suffixIdx == 0 ? string.Empty : value.Substring(0, suffixIdx), suffix);
					}
				}
				// This is the fallback for text with no usable suffix, such as "Wall:", "Wall:0",
				// "Wall:x" or "". The whole string is kept in Prefix with Suffix 0.
				return new CompactStringProperty(value, 0);
			}
			/// <summary>
			/// Rebuilds the string Decompose was given. It returns null only for NoValue, which
			/// matches a null input to Decompose.
			/// </summary>
			public string Value
			{
				get
				{
					if (Prefix is null)
					{
						return Suffix == 0 ? null : Suffix.ToString();
					}
					else if (Suffix != 0)
					{
						return Prefix + ":" + Suffix.ToString();
					}
					return Prefix;
				}
			}

			public override int GetHashCode() => HashCode.Combine(Prefix, Suffix);
			public override bool Equals(object obj)
			{
				if (obj is CompactStringProperty that)
				{
					return Equals(that);
				}
				return false;
			}
			public bool Equals(CompactStringProperty that) => Prefix == that.Prefix && Suffix == that.Suffix;
			public static bool operator ==(CompactStringProperty left, CompactStringProperty right) => left.Equals(right);
			public static bool operator !=(CompactStringProperty left, CompactStringProperty right) => !left.Equals(right);
			/// <summary>
			/// Prints the same text as Value, except that it gives an empty string instead of null
			/// when there is no value.
			/// </summary>
			public override string ToString() => (Prefix != null) ? (Suffix != 0) ? $"{Prefix}:{Suffix}" : (Prefix ?? "") : (Suffix != 0) ? $"{Suffix}" : string.Empty;
		}

		/// <summary>
		/// The IfcComplexNumber is a compound description of a complex number with complex data and real data parts
		/// "complexType" and "complexType.mixed" have the same meaning as the XSD schema with the same name
		/// "element ref" and "element substitutionGroup" have the same meaning as the XSD schema with the same name
		/// </summary>
		public readonly struct ComplexNumberProperty : ISelectProperty, IEquatable<ComplexNumberProperty>, IFixedSerializable<ComplexNumberProperty>
		{
			public readonly double Real;
			public readonly double Imag;
			/// <summary>
			/// Kept so that 0+0i counts as a value and can be told apart from NoValue.
			/// </summary>
			private readonly bool _hasValue;
			public static readonly ComplexNumberProperty NoValue = new ComplexNumberProperty();
			public bool HasValue => _hasValue;
			public const DefinedTypeEnum DefinedType = DefinedTypeEnum.IfcComplexNumber;
			public ComplexNumberProperty(
				double real,
				double imag)
			{
				Real = real;
				Imag = imag;
				_hasValue = true;
			}
			/// <summary>
			/// A null list gives NoValue. Missing items default to 0.0, so [3.0] gives 3+0i, and an
			/// empty list gives 0+0i with a value.
			/// </summary>
			public static ComplexNumberProperty Create(ReadOnlyCollection<double> data)
			{
				if (data == null) return NoValue;
				return new ComplexNumberProperty(
					data.Count > 0 ? data[0] : 0.0,
					data.Count > 1 ? data[1] : 0.0);
			}

			public override int GetHashCode() => HashCode.Combine(_hasValue, Real, Imag);
			public override bool Equals(object obj)
			{
				if (obj is ComplexNumberProperty that)
				{
					return Equals(that);
				}
				return false;
			}
			public bool Equals(ComplexNumberProperty that) => _hasValue == that._hasValue && Real == that.Real && Imag == that.Imag;
			public static bool operator ==(ComplexNumberProperty left, ComplexNumberProperty right) => left.Equals(right);
			public static bool operator !=(ComplexNumberProperty left, ComplexNumberProperty right) => !left.Equals(right);
			/// <summary>
			/// Writes a presence flag and then the real and imaginary doubles. ReadFrom reads them
			/// back in that order.
			/// </summary>
			public void Serialize(BinaryWriter writer)
			{
				writer.Write(_hasValue);
				if (_hasValue)
				{
					writer.Write(Real);
					writer.Write(Imag);
				}
			}
			public static ComplexNumberProperty ReadFrom(BinaryReader reader)
			{
				if (reader.ReadBoolean())
				{
					double r = reader.ReadDouble();
					double i = reader.ReadDouble();
					return new ComplexNumberProperty(r, i);
				}
				return NoValue;
			}
			public ComplexNumberProperty Deserialize(BinaryReader reader) => ReadFrom(reader);
			/// <summary>
			/// For example, 3 and -2 print as "3+ I*-2".
			/// </summary>
			public override string ToString() => HasValue ? $"{Real}+ I*{Imag}" : string.Empty;
		}

		/// <summary>
		/// The IfcSelect data type is a SELECT of all instantiable concept properties. 
		/// It's an aggregation of instantiable concept property structs.
		/// </summary>
		public readonly struct SelectProperty : IEquatable<SelectProperty>
		{
			public readonly BucketEnum Bucket;
			/// <summary>
			/// The value is boxed behind the interface. Bucket records its concrete type so the
			/// casts below can unbox it.
			/// </summary>
			public readonly ISelectProperty Data;
			public static readonly SelectProperty NoValue;
			public bool HasValue => Bucket != BucketEnum.Null;
			/// <summary>
			/// Each constructor rejects an input with no value, so Bucket is Null only for the
			/// default struct. Data then holds a real value, or null for NoValue.
			/// </summary>
			public SelectProperty(BooleanProperty data) { if (!data.HasValue) throw new ArgumentNullException(); Bucket = BucketEnum.Boolean; Data = data; }
			public SelectProperty(DoubleProperty data) { if (!data.HasValue) throw new ArgumentNullException(); Bucket = BucketEnum.Double; Data = data; }
			public SelectProperty(IntegerProperty data) { if (!data.HasValue) throw new ArgumentNullException(); Bucket = BucketEnum.Integer; Data = data; }
			public SelectProperty(LogicalProperty data) { if (!data.HasValue) throw new ArgumentNullException(); Bucket = BucketEnum.Logical; Data = data; }
			public SelectProperty(ComplexNumberProperty data) { if (!data.HasValue) throw new ArgumentNullException(); Bucket = BucketEnum.ComplexNumber; Data = data; }
			public SelectProperty(CompoundPlaneAngleProperty data) { if (!data.HasValue) throw new ArgumentNullException(); Bucket = BucketEnum.CompoundPlaneAngle; Data = data; }
			public SelectProperty(StringProperty data) { if (!data.HasValue) throw new ArgumentNullException(); Bucket = BucketEnum.String; Data = data; }

			/// <summary>
			/// The bucket's byte is XORed with the value's hash. The null check covers the default
			/// struct.
			/// </summary>
			public override int GetHashCode() => (byte)Bucket ^ ((Data == null) ? 0 : Data.GetHashCode());
			public override bool Equals(object obj)
			{
				if (obj is SelectProperty that)
				{
					return Equals(that);
				}
				return false;
			}
			/// <summary>
			/// Buckets must match before any cast. Each cast then unboxes to the type that
			/// constructor stored, and that type's own == decides the result.
			/// </summary>
			public bool Equals(SelectProperty that)
			{
				if (Bucket != that.Bucket)
				{
					return false;
				}
				return Bucket switch
				{
					BucketEnum.Null => true,
					BucketEnum.Boolean => (BooleanProperty)Data == (BooleanProperty)that.Data,
					BucketEnum.Double => (DoubleProperty)Data == (DoubleProperty)that.Data,
					BucketEnum.Integer => (IntegerProperty)Data == (IntegerProperty)that.Data,
					BucketEnum.Logical => (LogicalProperty)Data == (LogicalProperty)that.Data,
					BucketEnum.ComplexNumber => (ComplexNumberProperty)Data == (ComplexNumberProperty)that.Data,
					BucketEnum.CompoundPlaneAngle => (CompoundPlaneAngleProperty)Data == (CompoundPlaneAngleProperty)that.Data,
					BucketEnum.String => (StringProperty)Data == (StringProperty)that.Data,
					_ => throw new NotImplementedException(Bucket.ToString()),
				};
			}
			public static bool operator ==(SelectProperty left, SelectProperty right) => left.Equals(right);
			public static bool operator !=(SelectProperty left, SelectProperty right) => !left.Equals(right);
			/// <summary>
			/// Dispatches on Bucket to the concrete ToString. A bucket value with no matching
			/// constructor throws.
			/// </summary>
			public override string ToString() => Bucket switch
			{
				BucketEnum.Null => "",
				BucketEnum.Boolean => ((BooleanProperty)Data).ToString(),
				BucketEnum.Double => ((DoubleProperty)Data).ToString(),
				BucketEnum.Integer => ((IntegerProperty)Data).ToString(),
				BucketEnum.Logical => ((LogicalProperty)Data).ToString(),
				BucketEnum.ComplexNumber => ((ComplexNumberProperty)Data).ToString(),
				BucketEnum.CompoundPlaneAngle => ((CompoundPlaneAngleProperty)Data).ToString(),
				BucketEnum.String => ((StringProperty)Data).ToString(),
				_ => throw new NotImplementedException(Bucket.ToString()),
			};
		}
	}
}
