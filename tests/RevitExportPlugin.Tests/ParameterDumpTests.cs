/*
 * Writes the Building document's parameters as CSV lines of built-in id, name, storage, group and
 * data type id. Only the first wall carries parameters, so there are two lines.
 */
using Autodesk.Revit.DB;

namespace RevitExportPlugin.Tests;

/// <summary>The parameter dump.</summary>
public class ParameterDumpTests
{
    [Fact]
    public void DumpListsEachParameterOnceAsCsv()
    {
        var lines = PropertyUtil.WriteAllParametersToCsv(TestDocuments.Building());

        Assert.Contains("ALL_MODEL_MARK,Mark,String,PG_IDENTITY_DATA,", lines);
        Assert.Contains("WALL_USER_HEIGHT_PARAM,Unconnected Height,Double,PG_CONSTRAINTS," + SpecTypeId.Length.TypeId, lines);
        Assert.Equal(2, lines.Count);
    }
}
