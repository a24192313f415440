/*
 * Two flags for handling a version conflict, with Deconstruct so callers can unpack both in one
 * tuple-style assignment.
 */
namespace Obtevia
{
    public class ConflictProperties
    {
        public bool PrioritizePublicVersion { get; set; }
        public bool PublishSolution { get; set; }
        public void Deconstruct(out bool prioritizePublicVersion, out bool publishSolution)
        {
            prioritizePublicVersion = PrioritizePublicVersion;
            publishSolution = PublishSolution;
        }
    }
}
