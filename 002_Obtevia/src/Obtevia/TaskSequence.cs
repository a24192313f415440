/*
 * CalculateResult awaits the generators strictly one after another and then returns Result, which
 * the tasks or the caller may set along the way. Each call runs every generator again.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace Obtevia;

public class TaskSequence<T> where T : class
{
    public readonly IEnumerable<Func<Task>> TaskGenerators;
    public T Result { get; set; }

    public TaskSequence(IEnumerable<Func<Task>> taskProviders, T result = null)
    {
        TaskGenerators = taskProviders;
        Result = result;
    }

    public async Task<T> CalculateResult()
    {
        foreach (var taskGen in TaskGenerators)
        {
            await taskGen();
        }

        return Result;
    }
}
