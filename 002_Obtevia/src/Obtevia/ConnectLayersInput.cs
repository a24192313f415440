/*
 * Holds the input for connecting layers: source parts, target parts and an optional connection
 * type, each stored under one of the public key constants.
 */
using Obtevia.Procedures;
using System;
using System.Collections.Generic;

namespace Obtevia;

public static partial class Procs
{
    /// <summary>
    /// Input for the ConnectLayersProcedure 
    /// </summary>
    public class ConnectLayersInput : ProcedureInput
    {
        public const string SourcesInputName = "Sources";
        public const string TargetInputName = "Target";
        public const string ConnectionTypeInputName = "ConnectionType";

        public Parts Sources { get => GetObject<Parts>(SourcesInputName); set => Set(SourcesInputName, value); }
        public Parts Target { get => GetObject<Parts>(TargetInputName); set => Set(TargetInputName, value); }

        /// <summary>
        /// Nullable: GetStruct yields null when no connection type has been set.
        /// </summary>
        public EConnectionType? ConnectionType
        {
            get => GetStruct<EConnectionType>(ConnectionTypeInputName);
            set => Set(ConnectionTypeInputName, value);
        }

        public override IReadOnlyList<(string, Type)> ParameterTypes => _inputTypes;

        /// <summary>
        /// The key literals repeat the constant values, so changing a constant requires changing
        /// this list too; the order here differs from the property order.
        /// </summary>
        private static List<(string, Type)> _inputTypes = new()
        {
            ("ConnectionType", typeof(EConnectionType?)),
            ("Sources", typeof(Parts)),
            ("Target", typeof(Parts)),
        };

        protected override ProcedureInput GetEmpty() => new ConnectLayersInput();
    }

}
