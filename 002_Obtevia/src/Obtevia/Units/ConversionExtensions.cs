using System.Linq;

namespace Obtevia.Units {
	public static class ConversionExtensions {
		/// <summary>
		/// Converts a value of type 'from' into a value of type 'to'
		/// </summary>
		/// <returns>True if the conversion is supported, and value has been set to the result</returns>
		public static bool TryConvert(this double input, Unit from, Unit to, out double output) {
			// Equal units return the input as it is, so no rounding from the offset arithmetic is
			// added.
			if(from == to) {
				output = input;
				return true;
			}
			if(from.Dimensions == to.Dimensions) {
				// The offset is added before scaling and the target's offset taken off afterwards,
				// e.g. input 10 with from conversion 1, offset 273.15 into to conversion 1, offset
				// 0 gives 283.15.
				output = ((from.Conversion / to.Conversion) * (input + from.Offset)) - to.Offset;

				return true;
			}
			// Units of differing dimensions cannot convert, so output is 0 and the result is
			// false.
			output = 0;
			return false;
		}

		/// <summary>
		/// Converts a value from 'from' units to (canonical) SI units
		/// </summary>
		public static double ConvertToSI(this double value, Unit from) {
			return from.Conversion * (value + from.Offset);
		}

		/// <summary>
		/// Converts a value from (canonical) SI units to 'to' units
		/// </summary>
		public static double ConvertFromSI(this double value, Unit to) {
			return (value / to.Conversion) - to.Offset;
		}
	}
}
