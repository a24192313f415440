/*
 * Extensions that quote a QGuid's IfcGuid and hash QGuids into Crc32.
 */
using Obtevia;


public static class ImportIO
{
    public static string ToIfcString(this QGuid data) => $"'{data.IfcGuid}'";
    
    public static void Add(this Crc32  hash, QGuid value) =>   hash.Add(value.GetHashCode());
}
