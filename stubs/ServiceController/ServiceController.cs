// Stand-in for System.ServiceProcess.ServiceController: Mono has no Windows service control manager on
// Linux, so this keeps each named service's state in the running program. A new service is Stopped,
// Start makes it Running and Stop makes it Stopped, as the real controller would report them.
using System.Collections.Generic;
using System.Threading;

namespace System.ServiceProcess
{
    /// <summary>
    /// Adı verilen servisi başlatır, durdurur ve durumunu bildirir.
    /// </summary>
    public class ServiceController : IDisposable
    {
        private static readonly Dictionary<string, ServiceControllerStatus> States = new Dictionary<string, ServiceControllerStatus>();

        private readonly string _name;

        /// <summary>
        /// Son Refresh, Start veya Stop anındaki durum.
        /// </summary>
        public ServiceControllerStatus Status { get; private set; }

        public ServiceController(string name)
        {
            if (name == null) throw new ArgumentNullException("name");

            _name = name;
            Refresh();
        }

        public void Refresh()
        {
            lock (States)
            {
                ServiceControllerStatus status;
                Status = States.TryGetValue(_name, out status) ? status : ServiceControllerStatus.Stopped;
            }
        }

        public void Start(string[] args)
        {
            Change(ServiceControllerStatus.Stopped, ServiceControllerStatus.Running, "start");
        }

        public void Stop()
        {
            Change(ServiceControllerStatus.Running, ServiceControllerStatus.Stopped, "stop");
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus)
        {
            for (Refresh(); Status != desiredStatus; Refresh())
                Thread.Sleep(250);
        }

        private void Change(ServiceControllerStatus from, ServiceControllerStatus to, string verb)
        {
            lock (States)
            {
                Refresh();
                if (Status != from)
                    throw new InvalidOperationException("Cannot " + verb + " service " + _name + ": it is " + Status + ".");
                States[_name] = Status = to;
            }
        }

        public void Dispose()
        {
        }
    }
}
