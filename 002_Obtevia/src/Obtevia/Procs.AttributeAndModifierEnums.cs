/*
 * Declares two small enums: which attribute to change, and who modified a value.
 */
namespace Obtevia
{
    public static partial class Procs
    {
        public enum EAttributeToChange
        {
            eName,
            eDescription
        }

        public enum ModifiedBy
        {
            Procedure,
            User,
            None
        }
    }
}
