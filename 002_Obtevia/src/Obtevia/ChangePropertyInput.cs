/*
 * Holds the input for property changes in a single "Properties" slot: a list of tuples, each
 * pairing a property path and a new value with the product references it applies to.
 */
using System;
using System.Collections.Generic;
using Obtevia.MicroIfc;
using static Obtevia.Procedures.PropertyHelper;

namespace Obtevia;

public static partial class Procs
{
    public class ChangePropertyInput : ProcedureInput
    {
        public List<(FullPropertyPathId, NewPropVal, List<ProductPredicates.ModelProductReference>)>? Properties
        {
            get => GetObject<List<(FullPropertyPathId, NewPropVal, List<ProductPredicates.ModelProductReference>)>>(nameof(Properties));
            set => Set(nameof(Properties), value);
        }
        public override IReadOnlyList<(string, Type)> ParameterTypes => _inputTypes;
        /// <summary>
        /// The literal "Properties" must stay equal to nameof(Properties), which the accessor uses
        /// as its key.
        /// </summary>
        private static List<(string, Type)> _inputTypes = new()
        {
            ("Properties", typeof(List<(FullPropertyPathId, NewPropVal, List<ProductPredicates.ModelProductReference>)>))
        };

        protected override ProcedureInput GetEmpty() => new ChangePropertyInput();
    }
}
