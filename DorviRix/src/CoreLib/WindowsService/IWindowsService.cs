/*
 * Declares the callbacks a Windows service implementation handles: start, stop, power-state
 * broadcasts and session changes.
 */
using System.ServiceProcess;
using System.Configuration.Install;
namespace CoreLib.WindowsService
{
    public interface IWindowsService
    {
        void OnStart();
        void OnStop();
        bool OnPowerStateChange(PowerBroadcastStatus powerStatus);
        void OnSessionChange(SessionChangeDescription changeDescription);
    }
}
