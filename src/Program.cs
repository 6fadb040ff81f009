using Quartz;
using Quartz.Impl;
using Quartz.Impl.Matchers;
using Quartz.Listener;

namespace QuartzDependentJobScheduling
{
    class Program
    {
        static async Task Main(string[] args)
        {
            ISchedulerFactory schedulerFactory = new StdSchedulerFactory();
            IScheduler scheduler = await schedulerFactory.GetScheduler();
            await scheduler.Start();

            var chargeJobkey = JobKey.Create("ChargePaymentsJob", "DependentJob");
            var fileUploadJobKey = JobKey.Create("BatchFileUploadJob", "DependentJob");

            IJobDetail firstJob = JobBuilder.Create<ChargePaymentsJob>()//our job
                .WithIdentity(chargeJobkey)
                .Build();

            IJobDetail secondJob = JobBuilder.Create<BatchFileUploadJob>()//our job
                .WithIdentity(fileUploadJobKey)
                .StoreDurably(true)
                .Build();

            // Cron fields: second 0, every minute from minute 0, so a run starts at the top of
            // each minute.
            ITrigger firstTrigger = TriggerBuilder.Create()//set up the trigger
                .WithCronSchedule("0 0/1 * * * ?")
                .Build();
            scheduler.ListenerManager.AddJobListener(new DependentJobListener(), GroupMatcher<JobKey>.GroupEquals("DependentJob"));
            scheduler.ListenerManager.AddJobListener(new NonDependentJobListener(), GroupMatcher<JobKey>.GroupEquals("NonDependentJob"));

            // The chain starts BatchFileUploadJob once ChargePaymentsJob finishes.
            var chain = new JobChainingJobListener("DependentJobChain");
            chain.AddJobChainLink(chargeJobkey, fileUploadJobKey);
            scheduler.ListenerManager.AddJobListener(chain, GroupMatcher<JobKey>.GroupEquals("DependentJob"));

            // Scheduling the charge job also stores it, so the chain link's source key exists.
            await scheduler.ScheduleJob(firstJob, firstTrigger);
            // The second argument is false, so a stored job with the same key is not replaced.
            await scheduler.AddJob(secondJob, false, false);//do not replace an existing job

            // The scheduler's threads do not keep the process alive, so wait until it is stopped.
            await Task.Delay(Timeout.Infinite);
        }
    }
}
