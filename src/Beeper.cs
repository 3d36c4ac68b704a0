using System.Runtime.InteropServices;
using System.Threading;

namespace ConvenientClock
{
    /// <summary>
    /// Class for letting the computer beep 
    /// </summary>
    public class Beeper
    {
        #region attributes

        /// <summary>
        /// the beeping-thread
        /// </summary>
        private static Thread t=null;

        /// <summary>
        /// true if beeping, false otherwise
        /// </summary>
        private static bool isRunning = false;

        /// <summary>
        /// the beep-frequency in Hz
        /// </summary>
        private static int freq = 4000;

        /// <summary>
        /// the beep-duration in ms
        /// </summary>
        private static int duration = 500;

        #endregion

        #region public methods

        /// <summary>
        /// Let the PC beep
        /// </summary>
        /// <param name="freq">the beep-frequency in Hz</param>
        /// <param name="duration">the beep-duration in ms</param>
        public static void beep(int freq, int duration)
        {
            Beep(freq, duration);
        }

        /// <summary>
        /// Starts a thread that beeps cyclic with a frequency of 4000Hz
        /// </summary>
        public static void startBeeping()
        {
            // The defaults of 4000 Hz and 500 ms match the initial field values.
            startBeeping(4000, 500);
        }

        /// <summary>
        /// Starts a thread that beeps cyclic with a specified frequency
        /// </summary>
        /// <param name="frequency">the frequency in Hz</param>
        /// <param name="durationMs">the duration in ms</param>
        public static void startBeeping(int frequency, int durationMs)
        {
            // The values are stored even when beeping is already running, so a running thread
            // picks up the new tone on its next cycle.
            freq = frequency;
            duration = durationMs;
            // Only one beep thread is started. Further calls only change the tone.
            if (isRunning)
            {
                return;
            }
            isRunning = true;
            t = new Thread(new ThreadStart(ThreadProc));
            t.Start();
        }

        /// <summary>
        /// Running the beep-thread
        /// </summary>
        private static void ThreadProc()
        {
            // A thread replaced by a restart within its cycle ends, so only the latest one beeps.
            while (isRunning && t == Thread.CurrentThread)
            {
                // Beep blocks for the whole duration, and then the thread sleeps for the same
                // time. With a duration of 500 ms this gives one 500 ms tone per second.
                beep(freq, duration);
                Thread.Sleep(duration);
            }
        }

        /// <summary>
        /// Stops/aborts the beep-thread
        /// </summary>
        public static void stopBeeping()
        {
            if (isRunning)
            {
                isRunning = false;
                // Join(0) does not wait, so a tone that has already started plays to its end
                // before the thread exits.
                t.Join(0);
            }
            isRunning = false;
        }

        /// <summary>
        /// Checks if this class is currently beeping or not
        /// </summary>
        /// <returns>true if beeping, false otherwise</returns>
        public static bool isBeeping()
        {
            return isRunning;
        }

        #endregion

        #region private methods

        [DllImport("kernel32.dll")]
        private static extern bool Beep(int freq, int duration);

        #endregion

    }
}
