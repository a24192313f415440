/*
 * Declares the typed parameter sets for the add-layer, add-property and align-faces procedures,
 * plus the parameter names of the boolean procedure. Each property reads a value stored under a
 * name through the ProcedureInput base, using GetStruct or GetObject, and writes it back with Set,
 * marking the change as made by a procedure. ParameterTypes pairs every stored name with its
 * expected type, and GetEmpty returns a fresh instance of the same input class.
 */
using Newtonsoft.Json;
using Obtevia.MicroIfc;
using Obtevia.Procedures;
using Obtevia.ProductPredicates;
using System;
using System.Collections.Generic;

namespace Obtevia
{
    public static partial class Procs
    {
        public partial class AddLayerInput : ProcedureInput
        {
            /// <summary>
            /// Null when no thickness is stored; the add-layer validation rejects null and any
            /// value that is not positive, such as 0 or a negative number.
            /// </summary>
            public double? Thickness
            {
                get => GetStruct<double>(ThicknessName);
                set => Set(ThicknessName, value, ModifiedBy.Procedure);
            }

            public double? MinimalOpeningSize
            {
                get => GetStruct<double>(MinimalOpeningName);
                set => Set(MinimalOpeningName, value, ModifiedBy.Procedure);
            }

            public Library.MaterialTable.Material Material
            {
                get => GetObject<Library.MaterialTable.Material>(MaterialName);
                set => Set(MaterialName, value, ModifiedBy.Procedure);
            }


            /// <summary>
            /// Shared by all AddLayerInput instances and returned as is by ParameterTypes. The keys
            /// are the same constants the properties use, so a renamed key must change in both
            /// places.
            /// </summary>
            static List<(string id, Type type)> _inputTypes = new List<(string id, Type type)>
            {
                (MaterialName, typeof(Library.MaterialTable.Material)),
                (ThicknessName, typeof(double?)),
                (MinimalOpeningName, typeof(double?)),
                (PointOnProductName, typeof(GeometryTableQuery.HitWithPath?))
            };

            public override IReadOnlyList<(string, Type)> ParameterTypes => _inputTypes;

            protected override ProcedureInput GetEmpty()
            {
                return new AddLayerInput();
            }
        }

        public class AddPropertyInput : ProcedureInput
        {
            /// <summary>
            /// Each entry holds a property path, the value to set and the products, possibly from
            /// several models, that get it; AddPropertyProcedure groups those products by model
            /// when it executes.
            /// </summary>
            public List<(MicroIfc.FullPropertyPathId path, PropertyHelper.NewPropVal newVal, List<ModelProductReference> productPerModel)> Properties
            {
                // The literal key "Properties" appears in the getter, the setter and _inputTypes,
                // so all three must stay equal.
                get => GetObject<List<(MicroIfc.FullPropertyPathId path, PropertyHelper.NewPropVal newVal, List<ModelProductReference> pRef)>>("Properties");
                set => Set("Properties", value, ModifiedBy.Procedure);
            }

            static List<(string id, Type type)> _inputTypes = new List<(string id, Type type)>
            {
                ("Properties", typeof(List<(MicroIfc.FullPropertyPathId path, PropertyHelper.NewPropVal newVal, List<ModelProductReference>)>))
            };

            public override IReadOnlyList<(string, Type)> ParameterTypes => _inputTypes;

            protected override ProcedureInput GetEmpty()
            {
                return new AddPropertyInput();
            }
        }

        // Arguments should be in alphabetical order
        public class AlignFacesInput : ProcedureInput
        {
            public const string SourceFacesName = "SourceFaces";
            public const string TargetFaceName = "TargetFace";
            public List<GeometryTable.FullSubentPath> SourceFaces
            {
                get => GetObject<List<GeometryTable.FullSubentPath>>(SourceFacesName);
                set => Set(SourceFacesName, value, ModifiedBy.Procedure);
            }

            /// <summary>
            /// Nullable so an unset target can be told apart; validation also requires its
            /// subentity to be a face.
            /// </summary>
            public GeometryTable.FullSubentPath? TargetFace
            {
                get => GetStruct<GeometryTable.FullSubentPath>(TargetFaceName);
                set => Set(TargetFaceName, value, ModifiedBy.Procedure);
            }

            /// <summary>
            /// Builds a new list on every read, unlike the cached lists of the other inputs; the
            /// names come from the constants above.
            /// </summary>
            public override IReadOnlyList<(string, Type)> ParameterTypes => new List<(string id, Type type)>
            {
                (SourceFacesName, typeof(List<GeometryTable.FullSubentPath>)),
                (TargetFaceName, typeof(GeometryTable.FullSubentPath?))
            };

            protected override ProcedureInput GetEmpty()
            {
                return new AlignFacesInput();
            }
        }

        public partial class BooleanInput : ProcedureInput
        {
            /// <summary>
            /// Keys under which the boolean procedure stores its blank and tool parameters.
            /// </summary>
            public const string BlanksName = "Blanks";
            public const string ToolsName = "Tools";
        }
    }
}
