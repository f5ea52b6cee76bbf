using System.Threading;

namespace ObsaTra
{
    /// <summary>
    /// Lets one instance of the app run at a time, through a named mutex that the first instance
    /// holds until it exits.
    /// </summary>
    public static class SingleAppInstanceChecker
    {
        private static Mutex instanceMutex;

        /// <summary>
        /// True for the first instance, which then holds the mutex; false while another holds it.
        /// </summary>
        public static bool IsNotRunning()
        {
            var mutex = new Mutex(true, "ObsaTra-" + AppsVariables.App_Code, out bool createdNew);
            if (createdNew)
            {
                instanceMutex = mutex;
            }
            else
            {
                mutex.Dispose();
            }
            return createdNew;
        }
    }
}
