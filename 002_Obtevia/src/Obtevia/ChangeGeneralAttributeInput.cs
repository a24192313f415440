/*
 * Holds the input for changing a general attribute: the product references, the new string value,
 * and which attribute to change. Each property reads and writes a named slot, and ParameterTypes
 * lists the same three keys with their types.
 */
using Obtevia.MicroIfc;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Obtevia;

public static partial class Procs
{
    /// <summary>
    /// Input for the ChangeGeneralAttributeProcedure 
    /// </summary>
    public class ChangeGeneralAttributeInput : ProcedureInput
    {

        /// <summary>
        /// Stored under the key "ProductReferences", as listed in ParameterTypes.
        /// </summary>
        public List<ProductPredicates.ModelProductReference>? ProductReferences
        {
            get => GetObject<List<ProductPredicates.ModelProductReference>>("ProductReferences");
            set => Set("ProductReferences", value);
        }

        public string? NewVal
        {
            get => GetObject<string>("NewVal");
            set => Set("NewVal", value);
        }

        public EAttributeToChange? EAttributeToChange
        {
            // Read through GetStruct so an unset slot comes back as null.
            get => GetStruct<EAttributeToChange>("EAttributeToChange");
            set => Set("EAttributeToChange", value);
        }

        public override IReadOnlyList<(string, Type)> ParameterTypes => _inputTypes;

        /// <summary>
        /// Shared by all instances; each key string must match the literal used by its accessor
        /// above.
        /// </summary>
        private static List<(string, Type)> _inputTypes = new()
        {
            ("ProductReferences", typeof(List<ProductPredicates.ModelProductReference>)),
            ("NewVal", typeof(string)),
            ("EAttributeToChange", typeof(EAttributeToChange?))
        };

        protected override ProcedureInput GetEmpty() => new ChangeGeneralAttributeInput();
    }

}
