// Stand-in for System.Management (WMI), used where WMI isn't available, e.g. under Mono on Linux
// (Mono's classes throw NotImplementedException).
//
// Only what AutoBackup asks: "SELECT * FROM Win32_NetworkAdapter" lists this machine's adapters
// from /sys/class/net, and Win32_OperatingSystem's Win32Shutdown appends a line with its Flags and
// Reserved values to the file named by STUB_SHUTDOWN_LOG (default $HOME/.stub-win32shutdown.log)
// instead of powering the machine off.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message)
        {
        }
    }

    public class ManagementBaseObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal ManagementBaseObject(params string[] propertyNames)
        {
            foreach (string name in propertyNames)
            {
                properties[name] = null;
            }
        }

        public object this[string propertyName]
        {
            get
            {
                CheckProperty(propertyName);
                return properties[propertyName];
            }
            set
            {
                CheckProperty(propertyName);
                properties[propertyName] = value;
            }
        }

        private void CheckProperty(string propertyName)
        {
            if (!properties.ContainsKey(propertyName))
            {
                throw new ManagementException("Not found");
            }
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal readonly string className;

        internal ManagementObject(string className, params string[] propertyNames) : base(propertyNames)
        {
            this.className = className;
        }

        // The only method asked for is Win32_OperatingSystem's Win32Shutdown.
        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, object options)
        {
            if (className != "Win32_OperatingSystem" || methodName != "Win32Shutdown")
            {
                throw new ManagementException("Method not found");
            }

            string log = Environment.GetEnvironmentVariable("STUB_SHUTDOWN_LOG");
            if (string.IsNullOrEmpty(log))
            {
                log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".stub-win32shutdown.log");
            }
            File.AppendAllText(log, "Win32Shutdown Flags=" + inParameters["Flags"] + " Reserved=" + inParameters["Reserved"] + "\n");

            ManagementBaseObject outParameters = new ManagementBaseObject("ReturnValue");
            // This always reports success with 0, whatever the flags; on Windows, ReturnValue is
            // the actual result of the shutdown request.
            outParameters["ReturnValue"] = 0u;
            return outParameters;
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string queryString;

        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        public ManagementObjectCollection Get()
        {
            if (!string.Equals(queryString.Trim(), "SELECT * FROM Win32_NetworkAdapter", StringComparison.OrdinalIgnoreCase))
            {
                throw new ManagementException("Invalid query");
            }

            List<ManagementObject> adapters = new List<ManagementObject>();
            string[] dirs = Directory.Exists("/sys/class/net") ? Directory.GetDirectories("/sys/class/net") : new string[0];
            Array.Sort(dirs, StringComparer.Ordinal);
            foreach (string dir in dirs)
            {
                string type = ReadValue(dir, "type");
                // 772 is the loopback device.
                if (type == "772")
                {
                    continue;
                }

                // Only these four properties exist here, so reading any other Win32_NetworkAdapter
                // property, such as Description, throws, although WMI defines it.
                ManagementObject adapter = new ManagementObject("Win32_NetworkAdapter", "Name", "NetConnectionStatus", "AdapterTypeID", "MacAddress");
                adapter["Name"] = Path.GetFileName(dir);

                // 2 connected; 7 media disconnected (up, but no link); 0 disconnected (down).
                string flags = ReadValue(dir, "flags");
                bool adminUp = flags != null && (Convert.ToInt32(flags, 16) & 1) != 0;
                if (ReadValue(dir, "operstate") == "up")
                {
                    adapter["NetConnectionStatus"] = (ushort)2;
                }
                else
                {
                    adapter["NetConnectionStatus"] = adminUp ? (ushort)7 : (ushort)0;
                }

                // 9 wireless, 0 Ethernet 802.3; other kinds of link have no AdapterTypeID.
                if (Directory.Exists(Path.Combine(dir, "wireless")) || Directory.Exists(Path.Combine(dir, "phy80211")))
                {
                    adapter["AdapterTypeID"] = (ushort)9;
                }
                else if (type == "1")
                {
                    adapter["AdapterTypeID"] = (ushort)0;
                }

                string address = ReadValue(dir, "address");
                if (!string.IsNullOrEmpty(address))
                {
                    adapter["MacAddress"] = address.ToUpperInvariant();
                }
                adapters.Add(adapter);
            }
            return new ManagementObjectCollection(adapters);
        }

        public void Dispose()
        {
        }

        private static string ReadValue(string dir, string name)
        {
            try
            {
                return File.ReadAllText(Path.Combine(dir, name)).Trim();
            }
            catch (IOException)
            {
                return null;
            }
        }
    }

    public class ConnectionOptions
    {
        /// <summary>
        /// This is stored but never read, so it changes nothing here; with WMI it enables the
        /// caller's privileges, which Win32Shutdown needs.
        /// </summary>
        public bool EnablePrivileges { get; set; }
    }

    public class ManagementScope
    {
        private readonly ConnectionOptions options = new ConnectionOptions();

        public ConnectionOptions Options
        {
            get { return options; }
        }
    }

    public class ManagementClass : ManagementObject
    {
        private readonly ManagementScope scope = new ManagementScope();

        /// <summary>
        /// The whole path is taken as the class name, so only the bare name Win32_OperatingSystem
        /// works; WMI also accepts a namespace-qualified path.
        /// </summary>
        public ManagementClass(string path) : base(path)
        {
        }

        public ManagementScope Scope
        {
            get { return scope; }
        }

        public void Get()
        {
            if (className != "Win32_OperatingSystem")
            {
                throw new ManagementException("Not found");
            }
        }

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            Get();
            if (methodName != "Win32Shutdown")
            {
                throw new ManagementException("Method not found");
            }
            return new ManagementBaseObject("Flags", "Reserved");
        }

        public ManagementObjectCollection GetInstances()
        {
            Get();
            // The one instance has no properties, so reading any of them throws, unlike WMI's
            // operating-system instance.
            return new ManagementObjectCollection(new List<ManagementObject> { new ManagementObject(className) });
        }
    }
}
