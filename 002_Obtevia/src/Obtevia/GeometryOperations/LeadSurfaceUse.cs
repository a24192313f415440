/*
 * Both is 3, equal to Reference | Opposing, though the enum has no Flags attribute; the default 0
 * matches no named member.
 */
namespace Obtevia.GeometryOperations
{
    public enum LeadSurfaceUse
    {
        Reference = 1,
        Opposing = 2,
        Both = 3,
    }
}
