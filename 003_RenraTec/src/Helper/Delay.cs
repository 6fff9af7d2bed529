using System.Threading;

namespace RenraTec.Helper
{
    public static class Delay
    {
        /// <summary>
        /// Blocks the calling thread for the given number of seconds.
        /// </summary>
        public static void ThreadedDelay(int seconds)
        {
            Thread.Sleep(seconds * 1000);
        }
    }
}
