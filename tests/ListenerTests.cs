/*
 * Checks that a job which throws is reported as exploded by the listener registered for its group,
 * and that no follow-up output appears. Each listener is matched to one job group, a throwing job
 * is scheduled to fire at once in each group, console output is captured while the scheduler runs,
 * and the captured text is checked only after shutdown.
 */
using Quartz;
using Quartz.Impl;
using Quartz.Impl.Matchers;
using Xunit;

namespace QuartzDependentJobScheduling.Tests
{
    public class ListenerTests
    {
        public class ThrowingJob : IJob
        {
            public Task Execute(IJobExecutionContext context)
            {
                throw new InvalidOperationException("payment gateway down");
            }
        }

        [Fact]
        public async Task AJobThatThrowsIsReportedAsExplodedByTheListenerOfItsGroupAndStartsNoFollowUp()
        {
            var console = Console.Out;
            var output = new StringWriter();
            // Scheduler worker threads write to the console at the same time, so the writer is
            // wrapped to keep concurrent writes from corrupting the buffer.
            Console.SetOut(TextWriter.Synchronized(output));
            IScheduler scheduler = await new StdSchedulerFactory().GetScheduler();
            try
            {
                scheduler.ListenerManager.AddJobListener(new DependentJobListener(), GroupMatcher<JobKey>.GroupEquals("DependentJob"));
                scheduler.ListenerManager.AddJobListener(new NonDependentJobListener(), GroupMatcher<JobKey>.GroupEquals("NonDependentJob"));
                await scheduler.Start();
                foreach (var key in new[] { JobKey.Create("BatchFileUploadJob", "DependentJob"), JobKey.Create("EmailJob", "NonDependentJob") })
                {
                    await scheduler.ScheduleJob(JobBuilder.Create<ThrowingJob>().WithIdentity(key).Build(), TriggerBuilder.Create().StartNow().Build());
                }
                // Both jobs fire at once; the wait also lets a follow-up that was wrongly scheduled run.
                await Task.Delay(3000);
            }
            finally
            {
                // Passing true waits for running jobs to finish, so all their output is in the
                // buffer before the console is restored and the text is read.
                await scheduler.Shutdown(true);
                Console.SetOut(console);
            }

            var text = output.ToString();
            Assert.Contains("Job BatchFileUploadJob exploded, unable to complete the tasks it required", text);
            Assert.Contains("NonDependent Job EmailJob exploded, unable to complete the tasks it required", text);
            // None of these texts may appear, because a failed job must not lead to follow-up work
            // or a success message.
            Assert.DoesNotContain("Email - ", text);
            Assert.DoesNotContain("Text message - ", text);
            Assert.DoesNotContain("executed successfully", text);
        }
    }
}
