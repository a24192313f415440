/*
 * Tells technical from user messages; Technical is 0 and so the default value.
 */
namespace Obtevia.CalculationBasis
{
    public enum MessageType
    {
        Technical,
        User
    }
}
