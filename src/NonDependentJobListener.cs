using System;
using Quartz;
using Quartz.Impl.Matchers;

namespace QuartzDependentJobScheduling
{
    public class NonDependentJobListener : IJobListener
    {
        public void JobToBeExecuted(IJobExecutionContext context)
        {
        }

        public void JobExecutionVetoed(IJobExecutionContext context)
        {
        }

        /// <summary>
        /// Writes the outcome of each follow-up job to the console.
        /// </summary>
        public void JobWasExecuted(IJobExecutionContext context, JobExecutionException jobException)
        {
            var jobName = context.JobDetail.Key.Name;

            // A non-null exception means the job threw.
            if (jobException != null)//if it errored
            {
                Console.WriteLine("NonDependent Job {0} exploded, unable to complete the tasks it required", jobName);

            }
            else
            {
                Console.WriteLine("NonDependent Job - {0} executed successfully", jobName);
            }
        }

        public string Name
        {
            get { return "NonDependentJobListener"; }
        }
    }
}
