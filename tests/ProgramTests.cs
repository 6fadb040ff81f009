/*
 * Starts the built program as a separate dotnet process and checks the console output of one whole
 * cycle. Output is read line by line until both completion lines are seen, the output stream ends
 * or 90 seconds pass, and then the process is killed. The checks then expect five charge lines,
 * the report line and eight follow-up lines.
 */
using System.Diagnostics;
using Xunit;

namespace QuartzDependentJobScheduling.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Starts the built program and reads one whole cycle, which begins at the next top of the minute.
        /// </summary>
        [Fact]
        public async Task EachMinuteChargesThenReportsThenRunsBothFollowUpJobs()
        {
            const string emailDone = "NonDependent Job - EmailJob executed successfully";
            const string remindersDone = "NonDependent Job - RemindersJob executed successfully";
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            // The program assembly is found through a type it defines, so the test runs the same
            // build it references.
            start.ArgumentList.Add(typeof(ChargePaymentsJob).Assembly.Location);
            var lines = new List<string>();
            using (var process = Process.Start(start))
            using (var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(90)))
            {
                try
                {
                    while (!lines.Contains(emailDone) || !lines.Contains(remindersDone))
                    {
                        var line = await process.StandardOutput.ReadLineAsync(timeout.Token);
                        if (line == null)
                        {
                            // Null means the process closed its output, so the loop stops instead
                            // of waiting for the timeout.
                            break;
                        }
                        lines.Add(line);
                    }
                }
                catch (OperationCanceledException)
                {
                }
                finally
                {
                    // Killing the whole process tree stops the program, which would otherwise keep
                    // running further cycles.
                    process.Kill(true);
                }
            }

            var output = string.Join("\n", lines);
            // Expects 14 lines: 5 charge lines + 1 report line + 3 emails + 3 text messages + 2
            // completion lines. The collected output is the failure message.
            Assert.True(lines.Count == 14, output);
            Assert.Equal(Enumerable.Range(0, 5).Select(i => $"Charging Customer {i}s payment"), lines.Take(5));
            Assert.Equal("Report of payments processed successfully generated", lines[5]);
            var followUps = Enumerable.Range(0, 3).Select(i => $"Email - Customer {i} payment was charged successfully")
                .Concat(Enumerable.Range(0, 3).Select(i => $"Text message - Customer {i} payment was charged successfully"))
                .Append(emailDone).Append(remindersDone);
            // Both sides are sorted because the follow-up jobs run concurrently and their lines
            // may come in any order.
            Assert.Equal(followUps.Order(), lines.Skip(6).Order());
        }
    }
}
