/*
 * Runs a list of parameterless, void ExecutorTask delegates through one Execute call.
 */
using System.Collections.Generic;

namespace Obtevia
{
    public interface ITaskExecutor
    {
        delegate void ExecutorTask();
        void Execute(List<ExecutorTask> tasks);
    }
}
