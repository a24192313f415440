/*
 * Defines the value enums used by property data, and StringProperty, a string value tagged with a
 * DefinedTypeEnum. Each enum reserves 0 as Null, so a default instance reads as no value.
 * StringProperty accepts only defined types whose atomic type is String, and its constructor
 * rejects null; absence is represented by NoValue instead, and Create maps a null string to
 * NoValue.
 */
using Obtevia.Units;
using System;
using System.Collections.Generic;

namespace Obtevia.MicroIfc
{
    public static partial class PropertyTable
    {
        public enum PropertyType : byte
        {
            Null = 0,

            Single = 1,
            Bounded = 2,
            Enum = 3,
            List = 4,
            Table = 5
        }

        /// <summary>
        /// Value 1 is unused; only 0, 2 and 3 are named.
        /// </summary>
        public enum SupportEnum : byte
        {
            Null = 0,

            Supported = 2,
            Redirect = 3
        }

        /// <summary>
        /// Three states: the default Null is distinct from False, so an unset flag is not read as
        /// false.
        /// </summary>
        public enum BooleanEnum : byte
        {
            Null = 0,

            True = 1,
            False = 2
        }

        public enum LogicalEnum : byte
        {
            Null = 0,

            True = 1,
            False = 2,
            Unknown = 3
        }

        /// <summary>
        /// Value 1 and values 12 to 31 are unused; the values from 32 up form a separate group.
        /// </summary>
        public enum AtomicType : byte
        {
            Null = 0,

            Boolean = 2,
            Enum = 3,
            Integer = 4,
            Logical = 5,
            Number = 6,
            QGuid = 7,
            Real = 8,
            Select = 9,
            String = 10,
            Entity = 11,

            CompactString = 32,
            ComplexNumber = 33,
            CompoundPlaneAngleMeasure = 34,
            ArcIndex = 35,
            LineIndex = 36,
            PropertySetDefinitionSet = 37
        }

        public interface ISelectProperty
        {
            bool HasValue { get; }
        }

        public readonly struct StringProperty : ISelectProperty, IEquatable<StringProperty>
        {
            public readonly DefinedTypeEnum DefinedType;
            public readonly string Value;
            /// <summary>
            /// The default struct: Value is null, so HasValue is false, and DefinedType is the zero
            /// member of DefinedTypeEnum.
            /// </summary>
            public static readonly StringProperty NoValue;
            public bool HasValue { get => Value != null; }

            public StringProperty(DefinedTypeEnum definedType, string value)
            {
                // Throws for any defined type that DefinedToAtomicType does not map to
                // AtomicType.String, so every StringProperty other than NoValue carries a
                // string-typed tag.
                var atomicType = DefinedToAtomicType.GetAtomicType(definedType);

                if
                (
                    atomicType != AtomicType.String
                )
                {
                    throw new ArgumentException($"Cannot create StringProperty with DefinedTypeEnum.{definedType}");
                }

                if (value == null)
                {
                    throw new ArgumentException("Cannot create StringProperty with value null: use StringProperty.NoValue");
                }

                this.DefinedType = definedType;
                this.Value = value;
            }

            /// <summary>
            /// Example: Create(t, null) returns NoValue without checking t at all, while Create(t,
            /// "x") runs both constructor checks.
            /// </summary>
            public static StringProperty Create(DefinedTypeEnum definedType, string value) => value != null
                ? new StringProperty(definedType, value)
                : NoValue;

            public override int GetHashCode() => HashCode.Combine(this.DefinedType, this.Value);

            public override bool Equals(object obj) 
            {
                if (obj is StringProperty that) 
                {
                    return this.Equals(that);
                }

                return false;
            }

            /// <summary>
            /// Both the tag and the text must match, so two NoValue instances are equal because
            /// both of their fields are default. GetHashCode combines the same two fields, which
            /// keeps hashing consistent with equality.
            /// </summary>
            public bool Equals(StringProperty that) => this.DefinedType == that.DefinedType && this.Value == that.Value;

            public static bool operator ==(StringProperty left, StringProperty right) => left.Equals(right);

            public static bool operator !=(StringProperty left, StringProperty right) => !left.Equals(right);

            /// <summary>
            /// Shows the tag even when there is no value; for example, NoValue prints its default
            /// tag followed by "(null)".
            /// </summary>
            public string ToFullString() => $"{this.DefinedType}({this.Value ?? "null"})";

            /// <summary>
            /// Empty text and NoValue both print as an empty string; ToFullString tells them apart.
            /// </summary>
            public override string ToString()
            {
                if (this.HasValue)
                {
                    return this.Value ?? "";
                }
                else
                {
                    return string.Empty;
                }
            }
        }
    }
}
