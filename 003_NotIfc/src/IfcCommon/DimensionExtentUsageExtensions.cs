namespace NotIfc.IfcCommon
{
    /// <summary>
    /// Extension operations for <see cref="IfcDimensionExtentUsage"/>.
    /// </summary>
    public static class DimensionExtentUsageExtensions
    {

        /// <summary>
        /// Convert from <see cref="NotIfc.Ifc2x3.IfcDimensionExtentUsage"/>.
        /// </summary>
        /// <param name="data">
        /// The Ifc2x3 version of this object.
        /// </param>
        /// <returns>
        /// A new object if parameter <paramref name="data"/> has a value; otherwise <see cref="IfcDimensionExtentUsage.NULL"/>.
        /// </returns>
        public static IfcDimensionExtentUsage Convert(this Entry<NotIfc.Ifc2x3.IfcDimensionExtentUsage> data)
        {
            // An absent entry and an unrecognised Ifc2x3 value both give NULL, and callers cannot
            // tell them apart.
            if (data.HasValue)
            {
                switch (data.Value)
                {
                    case NotIfc.Ifc2x3.IfcDimensionExtentUsage.ORIGIN:
                        return IfcDimensionExtentUsage.ORIGIN;
                    case NotIfc.Ifc2x3.IfcDimensionExtentUsage.TARGET:
                        return IfcDimensionExtentUsage.TARGET;
                    // Only ORIGIN and TARGET are recognised; every other value becomes NULL.
                    default:
                        return IfcDimensionExtentUsage.NULL;
                }
            }

            return IfcDimensionExtentUsage.NULL;
        }

        /// <summary>
        /// Convert to <see cref="NotIfc.Ifc2x3.IfcDimensionExtentUsage"/>.
        /// </summary>
        /// <param name="data">
        /// The value to convert.
        /// </param>
        /// <returns>
        /// A new object.
        /// </returns>
        public static Entry<NotIfc.Ifc2x3.IfcDimensionExtentUsage> ConvertTo2x3(this IfcDimensionExtentUsage data)
        {
            // Only the Ifc2x3 conversion exists for this enum, so there is no path to write it
            // into another schema version here.
            switch (data)
            {
                case IfcDimensionExtentUsage.ORIGIN:
                    return new Entry<NotIfc.Ifc2x3.IfcDimensionExtentUsage>(DataEntry.Value, NotIfc.Ifc2x3.IfcDimensionExtentUsage.ORIGIN);
                case IfcDimensionExtentUsage.TARGET:
                    return new Entry<NotIfc.Ifc2x3.IfcDimensionExtentUsage>(DataEntry.Value, NotIfc.Ifc2x3.IfcDimensionExtentUsage.TARGET);
                // NULL and any unlisted member give an entry that reports no value.
                default:
                    return new Entry<NotIfc.Ifc2x3.IfcDimensionExtentUsage>(DataEntry.Null, NotIfc.Ifc2x3.IfcDimensionExtentUsage.NULL);
            }
        }
    };
}
