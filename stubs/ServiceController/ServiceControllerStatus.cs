// Stand-in for System.ServiceProcess.ServiceControllerStatus: the states of a Windows service.
namespace System.ServiceProcess
{
    /// <summary>
    /// Bir servisin durumu.
    /// </summary>
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }
}
