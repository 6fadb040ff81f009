/*
 * Job listener that prints to the console whether each job it sees finished or threw. Program.cs
 * attaches it to the NonDependentJob group, where DependentJobListener places its follow-up jobs,
 * and the other callbacks do nothing.
 */
using System;
using Quartz;
using Quartz.Impl.Matchers;

namespace QuartzDependentJobScheduling
{
    public class NonDependentJobListener : IJobListener
    {
        public Task JobToBeExecuted(IJobExecutionContext context, CancellationToken cancellationToken = default)
        {
            return Task.CompletedTask;
        }

        public Task JobExecutionVetoed(IJobExecutionContext context, CancellationToken cancellationToken = default)
        {
            return Task.CompletedTask;
        }

        public Task JobWasExecuted(IJobExecutionContext context, JobExecutionException jobException, CancellationToken cancellationToken = default)
        {
            var jobName = context.JobDetail.Key.Name;

            // A non-null exception means Execute failed; the listener only prints it and rethrows
            // nothing.
            if (jobException != null)//if it errored
            {
                Console.WriteLine("NonDependent Job {0} exploded, unable to complete the tasks it required", jobName);

            }
            else
            {
                Console.WriteLine("NonDependent Job - {0} executed successfully", jobName);
            }
            return Task.CompletedTask;
        }

        public string Name
        {
            get { return "NonDependentJobListener"; }
        }
    }
}
