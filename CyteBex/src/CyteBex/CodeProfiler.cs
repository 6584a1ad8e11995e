/*
 * Times a block of code and is meant to be wrapped in a using statement. The constructor starts a
 * stopwatch and prints "Started", Print reports intermediate points, and Dispose stops the timer
 * and prints "Finished". Output goes through Debug.Print, so it appears only in builds with DEBUG
 * defined.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace CyteBex
{
    public class CodeProfiler: IDisposable
    {
        private readonly string header;
        public Stopwatch StopWatch { get; private set; }
        bool printUsedMemory = true;

        public CodeProfiler(string profilerName = "", bool printUsedMemory = true)
        {
            header = string.Format("Thread [{0}]{1}; {2}: ", Thread.CurrentThread.ManagedThreadId,
                Thread.CurrentThread.Name, profilerName);
            this.printUsedMemory = printUsedMemory;
            StopWatch = Stopwatch.StartNew();
            Print("Started");
        }

        private string GetUsedMemory()
        {
            // GetTotalMemory(true) forces a collection before measuring, which adds its time to
            // the interval being timed.
            return printUsedMemory ? $"RAM = {GC.GetTotalMemory(true).ToString("0,0")};" : "";
        }

        public void Print(string title = "")
        {
            Debug.Print("ProfileCode {0}; {1}; Time {2}; {3}", this.header, title, this.StopWatch.Elapsed, GetUsedMemory());
        }

        public void Dispose()
        {
            StopWatch.Stop();
            Print("Finished");
        }
    }
}
