namespace Obtevia.MicroIfc
{
    /// <summary>
    /// Null, value 0, is what an unset field holds. Real versions start at 1.
    /// </summary>
    public enum IfcVersion : byte
    {
        Null = 0,
        Ifc2x3Tc1 = 1,
        Ifc4Add2Tc1 = 2,
        Ifc4x3Add2 = 3
    }
}
