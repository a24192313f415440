/*
 * Maps surface-side values in both directions between the three schema-specific enums and one
 * common enum. Entries without a value and unmatched members become the NULL member on either
 * side.
 */
namespace NotIfc.IfcCommon
{
	public static class SurfaceSideExtensions
	{
		/// <summary>
		/// Maps an entry with no value, or any member other than POSITIVE, NEGATIVE or BOTH, to the
		/// common NULL.
		/// </summary>
		public static IfcSurfaceSide Convert(this Entry<Ifc2x3.IfcSurfaceSide> data)
		{
			return data.HasValue ? data.Value switch
			{
				Ifc2x3.IfcSurfaceSide.POSITIVE => IfcSurfaceSide.POSITIVE,
				Ifc2x3.IfcSurfaceSide.NEGATIVE => IfcSurfaceSide.NEGATIVE,
				Ifc2x3.IfcSurfaceSide.BOTH => IfcSurfaceSide.BOTH,
				_ => IfcSurfaceSide.NULL
			}
			: IfcSurfaceSide.NULL;
		}

		public static IfcSurfaceSide Convert(this Entry<Ifc4.IfcSurfaceSide> data)
		{
			return data.HasValue ? data.Value switch
			{
				Ifc4.IfcSurfaceSide.POSITIVE => IfcSurfaceSide.POSITIVE,
				Ifc4.IfcSurfaceSide.NEGATIVE => IfcSurfaceSide.NEGATIVE,
				Ifc4.IfcSurfaceSide.BOTH => IfcSurfaceSide.BOTH,
				_ => IfcSurfaceSide.NULL
			}
			: IfcSurfaceSide.NULL;
		}

		public static IfcSurfaceSide Convert(this Entry<Ifc4x3Add2.IfcSurfaceSide> data)
		{
			return data.HasValue ? data.Value switch
			{
				Ifc4x3Add2.IfcSurfaceSide.POSITIVE => IfcSurfaceSide.POSITIVE,
				Ifc4x3Add2.IfcSurfaceSide.NEGATIVE => IfcSurfaceSide.NEGATIVE,
				Ifc4x3Add2.IfcSurfaceSide.BOTH => IfcSurfaceSide.BOTH,
				_ => IfcSurfaceSide.NULL
			}
			: IfcSurfaceSide.NULL;
		}

		/// <summary>
		/// POSITIVE, NEGATIVE and BOTH become Value entries, and anything else, including NULL,
		/// becomes a Null entry. For example, Ifc2x3 BOTH converts to the common BOTH, and then to
		/// an Ifc4 Value entry holding BOTH.
		/// </summary>
		public static Entry<Ifc2x3.IfcSurfaceSide> ConvertTo2x3(this IfcSurfaceSide data)
		{
			switch (data)
			{
				case IfcSurfaceSide.POSITIVE:
					return new Entry<Ifc2x3.IfcSurfaceSide>(DataEntry.Value, Ifc2x3.IfcSurfaceSide.POSITIVE);

				case IfcSurfaceSide.NEGATIVE:
					return new Entry<Ifc2x3.IfcSurfaceSide>(DataEntry.Value, Ifc2x3.IfcSurfaceSide.NEGATIVE);

				case IfcSurfaceSide.BOTH:
					return new Entry<Ifc2x3.IfcSurfaceSide>(DataEntry.Value, Ifc2x3.IfcSurfaceSide.BOTH);

				default:
					return new Entry<Ifc2x3.IfcSurfaceSide>(DataEntry.Null, Ifc2x3.IfcSurfaceSide.NULL);
			}
		}

		public static Entry<Ifc4.IfcSurfaceSide> ConvertTo4(this IfcSurfaceSide data)
		{
			switch (data)
			{
				case IfcSurfaceSide.POSITIVE:
					return new Entry<Ifc4.IfcSurfaceSide>(DataEntry.Value, Ifc4.IfcSurfaceSide.POSITIVE);

				case IfcSurfaceSide.NEGATIVE:
					return new Entry<Ifc4.IfcSurfaceSide>(DataEntry.Value, Ifc4.IfcSurfaceSide.NEGATIVE);

				case IfcSurfaceSide.BOTH:
					return new Entry<Ifc4.IfcSurfaceSide>(DataEntry.Value, Ifc4.IfcSurfaceSide.BOTH);

				default:
					return new Entry<Ifc4.IfcSurfaceSide>(DataEntry.Null, Ifc4.IfcSurfaceSide.NULL);
			}
		}

		public static Entry<Ifc4x3Add2.IfcSurfaceSide> ConvertTo4x3Add2(this IfcSurfaceSide data)
		{
			switch (data)
			{
				case IfcSurfaceSide.POSITIVE:
					return new Entry<Ifc4x3Add2.IfcSurfaceSide>(DataEntry.Value, Ifc4x3Add2.IfcSurfaceSide.POSITIVE);

				case IfcSurfaceSide.NEGATIVE:
					return new Entry<Ifc4x3Add2.IfcSurfaceSide>(DataEntry.Value, Ifc4x3Add2.IfcSurfaceSide.NEGATIVE);

				case IfcSurfaceSide.BOTH:
					return new Entry<Ifc4x3Add2.IfcSurfaceSide>(DataEntry.Value, Ifc4x3Add2.IfcSurfaceSide.BOTH);

				default:
					return new Entry<Ifc4x3Add2.IfcSurfaceSide>(DataEntry.Null, Ifc4x3Add2.IfcSurfaceSide.NULL);
			}
		}
	}
}
