/*
 * Holds a fixed set of IfcClassId values, written as integer casts, that callers can test for
 * membership with IsAddOn.Contains. Lookup goes through the HashSet hash, so the order of the
 * entries has no effect.
 */
using System.Collections.Generic;

namespace NotIfc.Ifc2x3 {
   /// <summary>
   /// A static class, so the set is shared process-wide and built once, when the type is first
   /// used.
   /// </summary>
   public static class AddOnInfo {
      /// <summary>
      /// Readonly only fixes the reference: callers can still Add or Remove entries at runtime. A
      /// repeated value in the initializer is ignored, because HashSet.Add returns false instead of
      /// throwing, so adding an id twice leaves the set unchanged.
      /// </summary>
      public static readonly HashSet<IfcClassId> IsAddOn = new HashSet<IfcClassId>()
      {
        (IfcClassId)566,
        (IfcClassId)569,
        (IfcClassId)565,
        (IfcClassId)570,
        (IfcClassId)571,
        (IfcClassId)574,
        (IfcClassId)292,
        (IfcClassId)294,
        (IfcClassId)295,
        (IfcClassId)296,
        (IfcClassId)305,
        (IfcClassId)319,
        (IfcClassId)320,
        (IfcClassId)335,
        (IfcClassId)567,
        (IfcClassId)573,
        (IfcClassId)336,
        (IfcClassId)332,
        (IfcClassId)333,
        (IfcClassId)334,
        (IfcClassId)358,
        (IfcClassId)359,
        (IfcClassId)360,
        (IfcClassId)441,
        (IfcClassId)361,
        (IfcClassId)347,
        (IfcClassId)352,
        (IfcClassId)414,
        (IfcClassId)357,
        (IfcClassId)363,
        (IfcClassId)362,
        (IfcClassId)364,
        (IfcClassId)365,
        (IfcClassId)379,
        (IfcClassId)404,
        (IfcClassId)405,
        (IfcClassId)366,
        (IfcClassId)440,
        (IfcClassId)568,
        (IfcClassId)454,
        (IfcClassId)455,
        (IfcClassId)457,
        (IfcClassId)890,
        (IfcClassId)854,
        (IfcClassId)858,
        (IfcClassId)859,
        (IfcClassId)860,
        (IfcClassId)861,
        (IfcClassId)862,
        (IfcClassId)863,
        (IfcClassId)864,
        (IfcClassId)865,
        (IfcClassId)866,
        (IfcClassId)889,
        (IfcClassId)892,
        (IfcClassId)893,
        (IfcClassId)895,
        (IfcClassId)891,
        (IfcClassId)894,
        (IfcClassId)883,
        (IfcClassId)888,
        (IfcClassId)444,
        (IfcClassId)898,
        (IfcClassId)442,
        (IfcClassId)443,
        (IfcClassId)564,
        (IfcClassId)572,
        (IfcClassId)367,
        (IfcClassId)932,
        (IfcClassId)368
      };
   }
}
