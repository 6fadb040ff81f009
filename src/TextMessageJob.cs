/*
 * Quartz job that prints three text-message confirmation lines, for customers 0 to 2;
 * DependentJobListener runs it under the key name RemindersJob.
 */
using Quartz;
using System;

namespace QuartzDependentJobScheduling
{
    public  class TextMessageJob : IJob
    {
        public Task Execute(IJobExecutionContext context)
        {
            for (int i = 0; i < 3; i++)
            {
                Console.WriteLine("Text message - Customer {0} payment was charged successfully", i);
            }
            return Task.CompletedTask;
        }
    }
}
