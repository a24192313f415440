/*
 * Carries model updates; IsPublic is nullable and may hold no value, and ToString shows the file
 * name.
 */
namespace Obtevia
{
    public class UpdateModelProperties
    {
        public string FileName { get; set; }
        public bool? IsPublic { get; set; }
        public string PublicUntil { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return "UpdateModelProperties " + FileName;
        }
    }
}
