/*
 * Quartz job that prints five charge lines, for customers 0 through 4, then returns an already
 * completed task.
 */
using System;
using Quartz;

namespace QuartzDependentJobScheduling
{
    public class ChargePaymentsJob : IJob
    {
        public Task Execute(IJobExecutionContext context)
        {
            for (int i = 0; i < 5; i++)
            {
                Console.WriteLine("Charging Customer {0}s payment", i);
            }
            return Task.CompletedTask;
        }
    }
}
