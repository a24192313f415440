namespace NotIfc.Ifc4
{
    public static partial class MicroIfcConversion
    {
    }
}
