/*
 * Holds a fixed set of IfcClassId values, built by casting integer codes, that callers can test a
 * class id against. It also declares the static partial class MicroIfcConversion with no members
 * here.
 */
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2;

public static partial class MicroIfcConversion
{
}

public static class AddOnInfo
{
    /// <summary>
    /// Filled once, when AddOnInfo is first used. Because it is a HashSet, a Contains check takes
    /// about the same time however many ids it holds, and the order of the ids below has no effect.
    /// Each id appears only once.
    /// </summary>
    public static readonly HashSet<IfcClassId> IsAddOn = new()
    {
        (IfcClassId)725,
        (IfcClassId)727,
        (IfcClassId)728,
        (IfcClassId)477,
        (IfcClassId)498,
        (IfcClassId)497,
        (IfcClassId)499,
        (IfcClassId)429,
        (IfcClassId)512,
        (IfcClassId)540,
        (IfcClassId)729,
        (IfcClassId)730,
        (IfcClassId)504,
        (IfcClassId)505,
        (IfcClassId)541,
        (IfcClassId)731,
        (IfcClassId)1208,
        (IfcClassId)1209,
        (IfcClassId)1171,
        (IfcClassId)1172,
        (IfcClassId)1176,
        (IfcClassId)1177,
        (IfcClassId)1178,
        (IfcClassId)1179,
        (IfcClassId)1180,
        (IfcClassId)1181,
        (IfcClassId)1182,
        (IfcClassId)1183,
        (IfcClassId)1206,
        (IfcClassId)1214,
        (IfcClassId)1215,
        (IfcClassId)1216,
        (IfcClassId)1217,
        (IfcClassId)1210,
        (IfcClassId)1211,
        (IfcClassId)1212,
        (IfcClassId)732,
        (IfcClassId)733,
        (IfcClassId)1225,
        (IfcClassId)702,
        (IfcClassId)1244,
        (IfcClassId)1245,
        (IfcClassId)501,
    };
}
