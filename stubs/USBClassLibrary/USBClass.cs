// Stand-in for USBClassLibrary (outside code that no registry serves): only the members EvlaVioEasyConfig calls.
// USB devices are those Windows' Plug and Play registers under the registry's Enum\USB\VID_xxxx&PID_xxxx\<serial> keys
// (Mono's registry here, where the stand-in reader registers itself). Once registered for device changes, a timer on
// the UI thread watches those keys and hands each change to ProcessWindowsMessage as the WM_DEVICECHANGE that
// Windows would send, which raises USBDeviceAttached / USBDeviceRemoved.
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace USBClassLibrary
{
    public class USBClass
    {
        public struct DeviceProperties
        {
        }

        public class USBDeviceEventArgs : EventArgs
        {
        }

        public event EventHandler<USBDeviceEventArgs> USBDeviceAttached;
        public event EventHandler<USBDeviceEventArgs> USBDeviceRemoved;

        const int WM_DEVICECHANGE = 0x0219, DBT_DEVICEARRIVAL = 0x8000, DBT_DEVICEREMOVECOMPLETE = 0x8004;
        Timer watcher;
        HashSet<string> present;

        public bool RegisterForDeviceChange(bool Register, IntPtr WindowsHandle)
        {
            if (watcher != null)
                watcher.Stop();
            if (Register)
            {
                present = Devices();
                watcher = new Timer { Interval = 300 };
                watcher.Tick += (s, e) =>
                {
                    HashSet<string> now = Devices();
                    bool handled = false;
                    if (now.Except(present).Any())
                        ProcessWindowsMessage(WM_DEVICECHANGE, (IntPtr)DBT_DEVICEARRIVAL, IntPtr.Zero, ref handled);
                    if (present.Except(now).Any())
                        ProcessWindowsMessage(WM_DEVICECHANGE, (IntPtr)DBT_DEVICEREMOVECOMPLETE, IntPtr.Zero, ref handled);
                    present = now;
                };
                watcher.Start();
            }
            return true;
        }

        public void ProcessWindowsMessage(int Msg, IntPtr WParam, IntPtr LParam, ref bool handled)
        {
            if (Msg != WM_DEVICECHANGE)
                return;
            if ((int)WParam == DBT_DEVICEARRIVAL && USBDeviceAttached != null)
                USBDeviceAttached(this, new USBDeviceEventArgs());
            else if ((int)WParam == DBT_DEVICEREMOVECOMPLETE && USBDeviceRemoved != null)
                USBDeviceRemoved(this, new USBDeviceEventArgs());
            handled = true;
        }

        // "VID_xxxx&PID_xxxx\<serial>" of each registered USB device
        static HashSet<string> Devices()
        {
            HashSet<string> devices = new HashSet<string>();
            using (RegistryKey usb = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB"))
                if (usb != null)
                    foreach (string vidPid in usb.GetSubKeyNames())
                        using (RegistryKey key = usb.OpenSubKey(vidPid))
                            foreach (string serial in key.GetSubKeyNames())
                                devices.Add((vidPid + @"\" + serial).ToUpperInvariant());
            return devices;
        }

        public static bool GetUSBDevice(UInt32 VID, UInt32 PID, ref List<DeviceProperties> ListOfDP, bool GetCOMPort, UInt32? SerialNumber = null)
        {
            ListOfDP.Clear();
            string prefix = string.Format(@"VID_{0:X4}&PID_{1:X4}\", VID, PID);
            foreach (string device in Devices())
                if (device.StartsWith(prefix) && (SerialNumber == null || device.Substring(prefix.Length) == SerialNumber.ToString()))
                    ListOfDP.Add(new DeviceProperties());
            return ListOfDP.Count > 0;
        }
    }
}
