/*
 * Pairs a boolean toggle with text explaining it, held as an immutable value type set once in the
 * constructor.
 */
namespace Obtevia
{
    public static partial class Procs
    {
        public struct ToggleInput
        {
            public readonly bool Value;
            public readonly string Explanation;

            public ToggleInput(bool value, string explanation)
            {
                Value = value;
                Explanation = explanation;
            }
        }
    }
}
