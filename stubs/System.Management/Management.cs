// Stand-in for WMI (System.Management) off Windows, with only what WebCam uses: the query
// SELECT * FROM Win32_USBControllerDevice, answered from the USB devices of Linux's sysfs.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message)
        {
        }
    }

    public class ManagementObject
    {
        private readonly string dependent;

        internal ManagementObject(string dependent)
        {
            this.dependent = dependent;
        }

        public object this[string propertyName]
        {
            get
            {
                // Only the Dependent property is answered, and any other name throws, whereas real
                // Win32_USBControllerDevice rows also carry Antecedent.
                if (propertyName != "Dependent")
                    throw new ManagementException("Not found: " + propertyName);
                return dependent;
            }
        }
    }

    public class ManagementObjectCollection : IEnumerable<ManagementObject>, IDisposable
    {
        private readonly List<ManagementObject> rows;

        internal ManagementObjectCollection(List<ManagementObject> rows)
        {
            this.rows = rows;
        }

        public IEnumerator<ManagementObject> GetEnumerator()
        {
            return rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            rows.Clear();
        }
    }

    public class ManagementObjectSearcher : Component
    {
        // WEBCAM_USB_DEVICES names another folder laid out like /sys/bus/usb/devices.
        private const string DevicesVariable = "WEBCAM_USB_DEVICES";
        private readonly string scope;
        private readonly string queryString;

        public ManagementObjectSearcher(string scope, string queryString)
        {
            this.scope = scope;
            this.queryString = queryString;
        }

        /// <summary>
        /// One Win32_USBControllerDevice row for each USB device folder (one holding idVendor
        /// and idProduct), in the order of the folder names.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            // Real WMI runs any namespace and WQL query, but this stub accepts only root\CIMV2
            // with this one query, compared case-insensitively, and throws for anything else.
            if (!string.Equals(scope, "root\\CIMV2", StringComparison.OrdinalIgnoreCase))
                throw new ManagementException("Invalid namespace: " + scope);
            if (!string.Equals(queryString, "SELECT * FROM Win32_USBControllerDevice", StringComparison.OrdinalIgnoreCase))
                throw new ManagementException("Invalid query: " + queryString);

            var devices = Environment.GetEnvironmentVariable(DevicesVariable);
            if (string.IsNullOrEmpty(devices))
                devices = "/sys/bus/usb/devices";
            if (!Directory.Exists(devices))
                throw new ManagementException("No USB subsystem: " + devices + " is missing");

            var rows = new List<ManagementObject>();
            foreach (var folder in Directory.GetDirectories(devices).OrderBy(f => f, StringComparer.Ordinal))
            {
                var vendor = Path.Combine(folder, "idVendor");
                var product = Path.Combine(folder, "idProduct");
                if (!File.Exists(vendor) || !File.Exists(product))
                    continue;
                var deviceId = string.Format("USB\\\\VID_{0}&PID_{1}\\\\{2}",
                    File.ReadAllText(vendor).Trim().ToUpperInvariant(),
                    File.ReadAllText(product).Trim().ToUpperInvariant(),
                    Path.GetFileName(folder));
                rows.Add(new ManagementObject("\\\\" + Environment.MachineName
                    + "\\root\\cimv2:Win32_PnPEntity.DeviceID=\"" + deviceId + "\""));
            }
            return new ManagementObjectCollection(rows);
        }
    }
}
