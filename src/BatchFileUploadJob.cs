/*
 * Quartz job that prints one fixed status line; a successful run makes DependentJobListener
 * schedule follow-up jobs.
 */
using Quartz;
using System;

namespace QuartzDependentJobScheduling
{
    public class BatchFileUploadJob : IJob
    {
        public Task Execute(IJobExecutionContext context)
        {
            Console.WriteLine("Report of payments processed successfully generated");
            return Task.CompletedTask;
        }
    }
}
