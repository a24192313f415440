namespace Obtevia
{
    public static class SourceExtensions
    {
        /// <summary>
        /// Data defined by users or brought in from files and libraries, as opposed to the fixed
        /// IFC and Obtevia schema data.
        /// </summary>
        public static bool IsCustom(this Source source)
        {
            switch (source)
            {
                case Source.Import:
                case Source.ObteviaDatabase:
                case Source.ObteviaLibrary:
                case Source.User:
                    return true;
                default:
                    return false;
            }
        }
    }
}
