namespace Obtevia;

public static partial class Procs
{
    public abstract partial class ProcedureInput
    {
        public T? GetStruct<T>(string name) where T : struct
            => ParameterValues.TryGetValue(name, out var pv) && pv.value is T value ? value : null;

        /// <summary>
        /// Sets a parameter as the user does, through the input's typed properties.
        /// </summary>
        public void Set(string name, object? value) => Set(name, value, ModifiedBy.User);
    }
}
