/*
 * Maps each calculator type to a set of named parameters. A parameter set can be written to and
 * read back from JSON or a binary stream, compared and hashed by value, and turned into a
 * calculator. When writing, the type tag goes first: a "CalculatorType" name in JSON, or an Int32
 * in binary. The static Create methods read that tag, build the type's default set through
 * CreateDefaultParameters, and then let the base list read the rest. Each concrete class declares
 * its own double? parameters and builds its calculator from them, returning null when a needed
 * value is null.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static Obtevia.Quantities.Calculators;

namespace Obtevia.Quantities
{
    public class Calculators
    {
        /// <summary>
        /// Holds one factory per supported type; a type with no entry here makes
        /// CreateDefaultParameters return null. Area and Volume start with both minima at 0, Mass
        /// with a density of 1000 and Length with a minimal length of 0, while Count and
        /// OpeningArea carry no values.
        /// </summary>
        private static Dictionary<QuantityCalculator.CalculatorType,Func<CalculatorParameters>> _creators= new Dictionary<QuantityCalculator.CalculatorType, Func<CalculatorParameters>>()
        {
            {QuantityCalculator.CalculatorType.Count,()=>new CountCalculatorParameters()},
            {QuantityCalculator.CalculatorType.Area,()=>new AreaCalculatorParameters(0,0)},
            {QuantityCalculator.CalculatorType.Volume,()=>new VolumeCalculatorParameters(0,0)},
            {QuantityCalculator.CalculatorType.Mass,()=>new MassCalculatorParameters(1000)},
            {QuantityCalculator.CalculatorType.Length,()=>new LengthCalculatorParameters(0)},
            {QuantityCalculator.CalculatorType.OpeningArea,()=> new OpeningAreaCalculatorParameters()},
        };
        /// <summary>
        /// The factory is invoked on every call, so each caller gets a new instance and no defaults
        /// are shared between callers.
        /// </summary>
        public static CalculatorParameters CreateDefaultParameters(QuantityCalculator.CalculatorType type)
        {
            if (_creators.TryGetValue(type, out var value))
            {
                return value.Invoke();
            }

            return null;
        }
      /// <summary>
      /// Has no parameters, so two instances compare equal whenever their Type matches, and
      /// InstantiateCalculator always returns a new CountCalculator.
      /// </summary>
      public  class CountCalculatorParameters : CalculatorParameters
        {
            public override List<(string Name, Type Type)> ParameterTypes => [];
            public override QuantityCalculator.CalculatorType Type => QuantityCalculator.CalculatorType.Count;

            public override QuantityCalculator InstantiateCalculator()
            {
                return new CountCalculator();
            }

            protected override CalculatorParameters GetEmpty()
            {
                return new CountCalculatorParameters();
            }
        }
        /// <summary>
        /// Like the count set, it has no parameters; equality and hashing depend on Type alone.
        /// </summary>
        public class OpeningAreaCalculatorParameters : CalculatorParameters
        {
            public override List<(string Name, Type Type)> ParameterTypes => [];
            public override QuantityCalculator.CalculatorType Type => QuantityCalculator.CalculatorType.OpeningArea;

            public override QuantityCalculator InstantiateCalculator()
            {
                return new OpeningAreaCalculator();
            }
            protected override CalculatorParameters GetEmpty()
            {
                return new OpeningAreaCalculatorParameters();
            }
        }
        /// <summary>
        /// Base for every parameter set here, with Type as the tag that is written ahead of the
        /// base list's data. Equality and hashing walk ParameterTypes and read each entry as a
        /// double, which matches the subclasses in this class, whose entries are all double?.
        /// </summary>
        public abstract class CalculatorParameters : SharedCode.Independant.Parameters.ParameterList<CalculatorParameters>, IEquatable<CalculatorParameters>
        {
            public abstract QuantityCalculator.CalculatorType Type { get; }
            public abstract QuantityCalculator InstantiateCalculator();
            protected override void WriteJson(JToken jToken)
            {
                // The enum name is stored before the base writes the values, and Create(JToken)
                // parses it back by that same name.
                jToken["CalculatorType"] = Type.ToString();
                base.WriteJson(jToken);
            }

            public override void WriteBinary(BinaryWriter writer)
            {
                // The type is written as an Int32 ahead of the base data. Create(BinaryReader)
                // reads this Int32 first, so the two orders must stay matched, or parameter bytes
                // would be taken as the type.
                writer.Write((int)Type);
                base.WriteBinary(writer);
            }

            public static CalculatorParameters Create(JToken jToken)
            {
                // Matching is case-sensitive because ignoreCase is false, so the text "area" does
                // not parse as Area and ends in the exception below.
                if (!Enum.TryParse<QuantityCalculator.CalculatorType>(jToken["CalculatorType"].ToString(), false, out var type))
                {
                    throw new Exception("Unknown calculator type:" + jToken["CalculatorType"]?.ToString());
                }
                // The default instance decides which concrete class is built; ReadJson then fills
                // that instance from the same token.
                var parameters = CreateDefaultParameters(type);
                parameters.ReadJson(jToken);
                return parameters;
            }
            public static CalculatorParameters Create(BinaryReader reader)
            {
                // The first four bytes are cast to the type tag, matching what WriteBinary wrote
                // before the base data.
                var parameters = CreateDefaultParameters((QuantityCalculator.CalculatorType)reader.ReadInt32());
                parameters.ReadBinary(reader);
                return parameters;
            }
            public bool Equals(CalculatorParameters other)
            {
                if (other == null)
                {
                    return false;
                }
                if (ReferenceEquals(this,other))
                {
                    return true;
                }

                // Different types are never equal, even when both have no parameters, for example
                // Count against OpeningArea.
                if (Type != other.Type)
                {
                    return false;
                }

                // The types already match, so both sides list the same parameters. A parameter
                // unset on both sides counts as equal; one set on only one side makes the sets
                // unequal. When both are set, the values are compared with double equality, so 0.0
                // equals -0.0 while NaN never equals NaN.
                foreach (var param in ParameterTypes)
                {
                    if (IsSet(param.Name) != other.IsSet(param.Name))
                    {
                        return false;
                    }
                    if (IsSet(param.Name) && GetStruct<double>(param.Name) != other.GetStruct<double>(param.Name))
                    {
                        return false;
                    }
                }

                return true;
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }
                if (ReferenceEquals(this, obj))
                {
                    return true;   
                }

                // Requires exactly the same runtime class before the typed comparison, not merely
                // a class derived from CalculatorParameters.
                if (obj.GetType()!=this.GetType())
                {
                    return false;
                }
                return Equals((CalculatorParameters)obj);
            }

            public override int GetHashCode()
            {
                // Starts from the type number and folds in each set value in ParameterTypes order,
                // skipping unset ones. For example, an Area set with only Minimal Area set to 5
                // hashes as HashCode.Combine((int)Area, 5.0).
                int code=(int)Type;
                foreach (var param in ParameterTypes)
                {
                    if (IsSet(param.Name))
                    {
                        code= HashCode.Combine(code, GetStruct<double>(param.Name).Value);
                    }
                }
                return code;
            }
        }
        public class AreaCalculatorParameters : CalculatorParameters
        {
            /// <summary>
            /// These strings serve both as keys in ParameterValues and as names in _parameterTypes,
            /// so both must use these constants or a value would not be found.
            /// </summary>
            private const string _minimalOpeningAreaString = "Minimal Opening Area";
            private const string _minimalAreaString = "Minimal Area";
            /// <summary>
            /// This one static list is returned by ParameterTypes for every instance, and its order
            /// fixes the order in which GetHashCode combines values.
            /// </summary>
            private static List<(string Name, Type Type)> _parameterTypes = new List<(string Name, Type Type)>()
            {
                (_minimalOpeningAreaString,typeof(double?)),
                (_minimalAreaString,typeof(double?))
            };
            /// <summary>
            /// Sets no values; GetEmpty builds instances this way.
            /// </summary>
            public AreaCalculatorParameters(){   }
            public AreaCalculatorParameters(double minimalOpeningArea,double minimalArea)
            {
                ParameterValues[_minimalOpeningAreaString] = minimalOpeningArea;
                ParameterValues[_minimalAreaString] = minimalArea;
            }
            public double? MinimalOpeningArea => GetStruct<double>(_minimalOpeningAreaString);
            public double? MinimalArea => GetStruct<double>(_minimalAreaString);
            public override List<(string Name, Type Type)> ParameterTypes => _parameterTypes;
            public override QuantityCalculator.CalculatorType Type => QuantityCalculator.CalculatorType.Area;
            public override QuantityCalculator InstantiateCalculator()
            {
                // Both minima must have values; if either is null, the caller gets null instead of
                // a calculator.
                if ((MinimalOpeningArea == null)||(MinimalArea==null))
                {
                    return null;
                }
                return new AreaCalculator(MinimalOpeningArea.Value,MinimalArea.Value);
            }

            /// <summary>
            /// Uses the parameterless constructor, so unlike the table defaults the new instance
            /// has no values set by this class.
            /// </summary>
            protected override CalculatorParameters GetEmpty()
            {
                return new AreaCalculatorParameters();
            }
        }
        public class VolumeCalculatorParameters : CalculatorParameters
        {
            private const string _minimalOpeningAreaString = "Minimal Opening Area";
            private const string _minimalVolumeString = "Minimal Volume";
            /// <summary>
            /// The opening-area key reuses the same text as in the area set, so both classes store
            /// that value under one name.
            /// </summary>
            private static List<(string Name, Type Type)> _parameterTypes = new List<(string Name, Type Type)>()
            {
                (_minimalOpeningAreaString,typeof(double?)),
                (_minimalVolumeString,typeof(double?))
            };
            public VolumeCalculatorParameters(){   }
            public VolumeCalculatorParameters(double minimalOpeningArea,double minimalVolume)
            {
                ParameterValues[_minimalOpeningAreaString] = minimalOpeningArea;
                ParameterValues[_minimalVolumeString] = minimalVolume;
            }
            public double? MinimalOpeningArea => GetStruct<double>(_minimalOpeningAreaString);
            public double? MinimalVolume => GetStruct<double>(_minimalVolumeString);
            public override List<(string Name, Type Type)> ParameterTypes => _parameterTypes;
            public override QuantityCalculator.CalculatorType Type => QuantityCalculator.CalculatorType.Volume;
            public override QuantityCalculator InstantiateCalculator()
            {
                // Returns null rather than a calculator when either the opening area or the volume
                // minimum is null.
                if ((MinimalOpeningArea == null)||(MinimalVolume==null))
                {
                    return null;
                }
                return new VolumeCalculator(MinimalOpeningArea.Value,MinimalVolume.Value);
            }

            /// <summary>
            /// Returns a new, valueless volume set of the same concrete class.
            /// </summary>
            protected override CalculatorParameters GetEmpty()
            {
                return new VolumeCalculatorParameters();
            }
        }
        public class MassCalculatorParameters : CalculatorParameters
        {
            private const string _densityString = "Density";
            /// <summary>
            /// Declares a single density entry; the type table creates this set with density 1000.
            /// </summary>
            private static List<(string Name, Type Type)> _parameterTypes = new List<(string Name, Type Type)>()
            {
                (_densityString,typeof(double?)),            };
            public MassCalculatorParameters(){   }
            public MassCalculatorParameters(double density)
            {
                ParameterValues[_densityString] = density;
            }
            public double? Density => GetStruct<double>(_densityString);
            public override List<(string Name, Type Type)> ParameterTypes => _parameterTypes;
            public override QuantityCalculator.CalculatorType Type => QuantityCalculator.CalculatorType.Mass;
            public override QuantityCalculator InstantiateCalculator()
            {
                // A null density yields a null calculator rather than one built from a default
                // value.
                if ((Density == null))
                {
                    return null;
                }
                return new MassCalculator(Density.Value);
            }

            /// <summary>
            /// Returns a new mass set with no density set by this class.
            /// </summary>
            protected override CalculatorParameters GetEmpty()
            {
                return new MassCalculatorParameters();
            }
        }
        public class LengthCalculatorParameters : CalculatorParameters
        {
            private const string _minimalLengthString = "Minimal Length";
            /// <summary>
            /// Declares a single minimal-length entry; the type table creates this set with 0.
            /// </summary>
            private static List<(string Name, Type Type)> _parameterTypes = new List<(string Name, Type Type)>()
            {
                (_minimalLengthString,typeof(double?))
            };
            public LengthCalculatorParameters(){   }
            public LengthCalculatorParameters(double minimalLength)
            {
                ParameterValues[_minimalLengthString] = minimalLength;
            }
            public double? MinimalLength => GetStruct<double>(_minimalLengthString);
            public override List<(string Name, Type Type)> ParameterTypes => _parameterTypes;
            public override QuantityCalculator.CalculatorType Type => QuantityCalculator.CalculatorType.Length;
            public override QuantityCalculator InstantiateCalculator()
            {
                // With no minimal length, no LengthCalculator is built and null is returned.
                if ((MinimalLength == null))
                {
                    return null;
                }
                return new LengthCalculator(MinimalLength.Value);
            }

            /// <summary>
            /// Returns a new length set with no values set by this class.
            /// </summary>
            protected override CalculatorParameters GetEmpty()
            {
                return new LengthCalculatorParameters();
            }
        }
    }
}
