// Stand-in for USBClassLibrary's USBClass, used on every OS because no build of the real library is
// available. WM_DEVICECHANGE messages reaching the registered form raise the attach and remove
// events; GetUSBDevice looks the ids up in /sys/bus/usb/devices (Linux), so it finds nothing on
// Windows.
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace USBClassLibrary
{
    public class USBClass
    {
        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

        private Form watchedForm;

        public delegate void USBDeviceEventHandler(object sender, USBDeviceEventArgs e);

        public event USBDeviceEventHandler USBDeviceAttached;
        public event USBDeviceEventHandler USBDeviceRemoved;

        public class USBDeviceEventArgs : EventArgs
        {
        }

        public struct DeviceProperties
        {
        }

        // Registers (or with false unregisters) the form whose device-change messages are handled.
        public bool RegisterForDeviceChange(bool Register, Form form)
        {
            watchedForm = Register ? form : null;
            return true;
        }

        public void ProcessWindowsMessage(ref Message m)
        {
            if (m.Msg != WM_DEVICECHANGE || watchedForm == null || !watchedForm.IsHandleCreated || m.HWnd != watchedForm.Handle)
            {
                return;
            }

            switch (m.WParam.ToInt32())
            {
                case DBT_DEVICEARRIVAL:
                    if (USBDeviceAttached != null)
                    {
                        USBDeviceAttached(this, new USBDeviceEventArgs());
                    }
                    break;
                case DBT_DEVICEREMOVECOMPLETE:
                    if (USBDeviceRemoved != null)
                    {
                        USBDeviceRemoved(this, new USBDeviceEventArgs());
                    }
                    break;
            }
        }

        // True when a USB device with these vendor and product ids is connected.
        public static bool GetUSBDevice(uint VID, uint PID, ref DeviceProperties DP, bool GetCOMPort)
        {
            const string devices = "/sys/bus/usb/devices";
            if (!Directory.Exists(devices))
            {
                return false;
            }

            foreach (string dir in Directory.GetDirectories(devices))
            {
                string vendorFile = Path.Combine(dir, "idVendor");
                string productFile = Path.Combine(dir, "idProduct");
                if (File.Exists(vendorFile) && File.Exists(productFile)
                    && uint.Parse(File.ReadAllText(vendorFile).Trim(), NumberStyles.HexNumber) == VID
                    && uint.Parse(File.ReadAllText(productFile).Trim(), NumberStyles.HexNumber) == PID)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
