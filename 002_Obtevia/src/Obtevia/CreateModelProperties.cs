/*
 * Carries the name, discipline, file name and default role for creating a model; ToString shows
 * only the name.
 */
namespace Obtevia
{
    public class CreateModelProperties
    {
        public string Name { get; set; }
        public string Discipline { get; set; }
        public string FileName { get; set; }
        public string DefaultRole { get; set; }

        public override string ToString()
        {
            return "CreateModelProperties " + Name;
        }
    }
}
