// Stand-in for System.ServiceProcess.ServiceController: Mono has no Windows service control manager on
// Linux, so this keeps each named service's state in the running program. A new service is Stopped,
// Start makes it Running and Stop makes it Stopped, as the real controller would report them. A service
// marked as not installed (SetInstalled, called by tests) has no status: Status throws as the real one does.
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

        private static readonly HashSet<string> NotInstalled = new HashSet<string>();

        private readonly string _name;

        private ServiceControllerStatus _status;

        /// <summary>
        /// Son Refresh, Start veya Stop anındaki durum; servis yüklü değilse InvalidOperationException.
        /// </summary>
        public ServiceControllerStatus Status
        {
            get
            {
                if (_status == 0) throw new InvalidOperationException("Service " + _name + " is not installed.");
                return _status;
            }
        }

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
                _status = NotInstalled.Contains(_name) ? 0 : States.TryGetValue(_name, out status) ? status : ServiceControllerStatus.Stopped;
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

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            DateTime end = DateTime.UtcNow + timeout;
            for (Refresh(); Status != desiredStatus; Refresh())
            {
                if (DateTime.UtcNow >= end)
                    throw new TimeoutException("Service " + _name + " did not reach " + desiredStatus + ".");
                Thread.Sleep(250);
            }
        }

        /// <summary>
        /// Servisi yüklü ya da yüklü değil olarak işaretler (yalnızca testler çağırır).
        /// </summary>
        public static void SetInstalled(string name, bool installed)
        {
            lock (States)
            {
                if (installed) NotInstalled.Remove(name);
                else NotInstalled.Add(name);
            }
        }

        private void Change(ServiceControllerStatus from, ServiceControllerStatus to, string verb)
        {
            lock (States)
            {
                Refresh();
                if (Status != from)
                    throw new InvalidOperationException("Cannot " + verb + " service " + _name + ": it is " + Status + ".");
                States[_name] = _status = to;
            }
        }

        public void Dispose()
        {
        }
    }
}
