/*
 * Job listener that acts only when a job with the key name BatchFileUploadJob finishes without an
 * exception. It then builds two jobs from full type-name strings and schedules each to run once,
 * at once, in the NonDependentJob group, where NonDependentJobListener reports on them. A failed
 * job only gets a console message, and the pre-execution and veto callbacks do nothing.
 */
using System;
using System.Collections.Generic;
using Quartz;
using Quartz.Impl.Matchers;

namespace QuartzDependentJobScheduling
{
    public class DependentJobListener : IJobListener
    {
        public Task JobToBeExecuted(IJobExecutionContext context, CancellationToken cancellationToken = default)
        {
          
            return Task.CompletedTask;
        }

        public Task JobExecutionVetoed(IJobExecutionContext context, CancellationToken cancellationToken = default)
        {
           
            return Task.CompletedTask;
        }

        public async Task JobWasExecuted(IJobExecutionContext context, JobExecutionException jobException, CancellationToken cancellationToken = default)
        {
            var jobName = context.JobDetail.Key.Name;
            // Maps each new job's key name to the namespace-qualified type name that Type.GetType
            // resolves.
            var jobsToExecute = new Dictionary<string, string>();

            if (jobException != null)//if it errored
            {
                Console.WriteLine("Job {0} exploded, unable to complete the tasks it required", jobName);

            }
            else
            {
                // Only the key name is compared, so a job with this name in any group the listener
                // watches qualifies.
                if (jobName == "BatchFileUploadJob")
                {
                    // The key name and the class differ here, so this job runs TextMessageJob
                    // under the name RemindersJob.
                    jobsToExecute.Add("RemindersJob", "QuartzDependentJobScheduling.TextMessageJob");//namespace + name
                    jobsToExecute.Add("EmailJob", "QuartzDependentJobScheduling.EmailJob");

                    var jobKeys = new List<Tuple<JobKey, string>>();
                    foreach(var job in jobsToExecute)
                    {
                        // Both keys go in group NonDependentJob, so this listener does not see
                        // them complete and cannot chain from them again.
                        jobKeys.Add(new Tuple<JobKey, string>(new JobKey(job.Key, "NonDependentJob"), job.Value));
                    }
                    //create a collection of jobs to be executed
                    var jobDetails = new List<IJobDetail>();
                    foreach (var job in jobKeys)
                    {
                        // Type.GetType finds a name with no assembly part only in the calling
                        // assembly or the core library.
                        IJobDetail jobDetail = JobBuilder.Create(Type.GetType(job.Item2))
                                  .WithIdentity(job.Item1)
                                  .Build();
                        jobDetails.Add(jobDetail);
                    }
                    foreach (var jobDetail in jobDetails)
                    {
                
                        // A trigger with no schedule fires once and then completes.
                        ITrigger trigger = TriggerBuilder.Create().StartNow().Build(); //set up the trigger to be started now
                        // Quartz throws if a job with this key is already stored, for example if
                        // these jobs have not yet run when the next upload finishes.
                        await context.Scheduler.ScheduleJob(jobDetail, trigger); //start the job

                    }
                }
            }
        }

        public string Name
        {
            get { return "DependentJobListener"; }
        }
    }
}
