using System;
using System.Collections.Generic;
using Obtevia.Library;

namespace Obtevia.Tests.Model;

public class LibraryTablesTests
{
    /// <summary>
    /// A planning library batch that carries a changed task updates the task already in the table.
    /// </summary>
    [Fact]
    public void PlanningBatchUpdatesAnExistingTask()
    {
        var id = new LibraryDataId(Source.User, Guid.NewGuid(), default);
        var none = new List<LibraryDataId>().AsReadOnly();
        var table = new PlanningLibraryTable();
        table.CreateTask(id, "Walls", new DateTime(2024, 1, 1), new DateTime(2024, 2, 1), false, false, default, none);
        var batch = new PlanningLibraryTable();
        batch.CreateTask(id, "Walls and roof", new DateTime(2024, 1, 1), new DateTime(2024, 3, 1), false, false, default, none);

        table.ApplyModification(new PlanningLibraryModifications(batch, new List<LibraryDataId>()));

        Assert.Equal("Walls and roof", table.GetTask(id).Name);
    }
}
