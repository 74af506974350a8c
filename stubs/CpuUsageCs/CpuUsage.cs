// Stand-in for the CpuUsageCs library (not served), written from the examiner's calls: the
// constructor and GetUsage(), the CPU use in percent since the last call, -1 when it cannot tell.
// It measures this process through System.Diagnostics.Process.
using System;
using System.Diagnostics;

namespace CpuUsageCs
{
    public class CpuUsage
    {
        private TimeSpan m_tsLastProcessorTime;
        private DateTime m_dtLastTime;

        public CpuUsage()
        {
            m_tsLastProcessorTime = Process.GetCurrentProcess().TotalProcessorTime;
            m_dtLastTime = DateTime.UtcNow;
        }

        public short GetUsage()
        {
            TimeSpan tsProcessorTime = Process.GetCurrentProcess().TotalProcessorTime;
            DateTime dtNow = DateTime.UtcNow;
            double dblElapsed = (dtNow - m_dtLastTime).TotalMilliseconds * Environment.ProcessorCount;
            if (dblElapsed <= 0)
            {
                return -1;
            }
            short shUsage = (short)Math.Min(100, (tsProcessorTime - m_tsLastProcessorTime).TotalMilliseconds * 100 / dblElapsed);
            m_tsLastProcessorTime = tsProcessorTime;
            m_dtLastTime = dtNow;
            return shUsage;
        }
    }
}
