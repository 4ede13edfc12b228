using System.Diagnostics;
using System.IO;
using System.Threading;
using JalreTia;

namespace DalvaDex
{
    /// <summary>
    /// Server activation class Mercury digital scale for offline working
    /// </summary>
    public class SetupDeviceServer : DeviceServer
    {
        /// <summary>
        /// Initializes the <see cref="SetupDeviceServer" />.
        /// </summary>
        public SetupDeviceServer()
        {
        }

        /// <summary>
        /// Setups the Mercury.
        /// </summary>
        public bool SetupMercury()
        {
            string path = GlobalData.AppWorkingFolder + "Third Party Drivers\\Syretec\\MercuryCOM.exe";

            // A missing executable returns false and leaves the active state as it was.
            if (!File.Exists(path))
                return false;

            Process comServerProcess = Process.Start(path);
            // Process.Start returns null when no new process is started.
            if (comServerProcess == null)
                return false;
            comServerProcess.Dispose();
            ServerActiveState = ServerActiveState.FullFunctionality;

            // Gives the started COM server a second to come up.
            Thread.Sleep(1000);

            return true;
        }
    }
}
