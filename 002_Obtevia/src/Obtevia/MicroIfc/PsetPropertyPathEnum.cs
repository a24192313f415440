namespace Obtevia.MicroIfc
{
    /// <summary>
    /// Properties of the standard property sets. The number of each member is its index in
    /// PsetPropertyPathEnumInfo's table, so members keep their numbers.
    /// </summary>
    public enum PsetPropertyPathEnum : ushort
    {
        Null = 0,
        Duration = 1,
        FinishTime = 2,
        StartTime = 3,
        LegalReference = 4,
        LegalName = 5,
        OwnerName = 6,
        Pset_StairFlightCommon_NumberOfRiser = 7,
        Pset_StairFlightCommon_NumberOfTreads = 8,
        Pset_StairFlightCommon_RiserHeight = 9,
        Pset_StairFlightCommon_TreadLength = 10,
    }
}
