/*
 * Lets the user read and change the settings of one USB-attached reader through the device API.
 * The constructor fills the combo boxes with defaults, subscribes to USB attach and remove
 * notifications that reach USBClass through WndProc, and probes for a device already plugged in
 * with either the application or the boot-loader product id. Connect requires exactly one match,
 * finds its serial port by crossing registry entries with the live port names, and in application
 * mode retries initialisation for up to 20 seconds before initData copies the device's current
 * settings into the controls. From then on each control handler writes its change straight to the
 * device, guarded by the shared device field being non-null. The two connection flags and device
 * are the shared state. A label and flag image switch the UI text between fr-FR and en-US.
 */
using MelvariaAPI;
using Button = System.Windows.Forms.Button;
using JalteVik;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using USBClassLibrary;

namespace EvlaVioEasyConfig
{
    public partial class Form1 : Form
    {


        /// <summary>
        /// Raises USBDeviceAttached and USBDeviceRemoved only because WndProc passes every window
        /// message to it and RegisterForDeviceChange was called with this form's handle.
        /// </summary>
        private USBClass USBPort;
        /// <summary>
        /// Filled by each GetUSBDevice call; Connect goes on only when it holds exactly one entry.
        /// </summary>
        private List<USBClass.DeviceProperties> ListOfUSBDeviceProperties;
        /// <summary>
        /// At most one of the two flags is true at a time, and both are false while no device is
        /// tracked; the attach handler ignores events while either is set.
        /// </summary>
        private bool MyUSBDeviceConnected_APP;
        private bool MyUSBDeviceConnected_BOOT;
        // MyUSBDeviceConnected == true means that the USB device is connected to the computer

        //Must match the values in the Device Descriptor of the device firmware
        const UInt32 MyDeviceVID = 8137;        //Decimal = 8137 | Hex = 0x1FC9
        /// <summary>
        /// The numeric PIDs are passed to USBClass, while the string forms below are matched
        /// against registry key names; each pair has to name the same device.
        /// </summary>
        const UInt32 MyDevicePID_EVLAVIO_APP = 148;       //Decimal = 148 | Hex = 0x0094 for the device in app firmware
        const UInt32 MyDevicePID_EVLAVIO_BOOT = 149;  //Decimal = 149 | Hex = 0x0095 for the device in boot loader firmware

        /// <summary>
        /// The registry regex is built with IgnoreCase, so the letter case of these hex strings
        /// does not affect matching.
        /// </summary>
        private string MyDeviceVID_string = "1FC9";
        private string MyDevicePID_EVLAVIO_APP_string = "0094";
        private string MyDevicePID_EVLAVIO_BOOT_string = "0095";

        /// <summary>
        /// Created on the first updateToolTips call and reused afterwards, so switching language
        /// only replaces the tooltip texts.
        /// </summary>
        private ToolTip toolTip;

        public Message message;

        /// <summary>
        /// Non-null only between a successful init in Connect and Disconnect; every handler that
        /// writes to the device checks it first, so edits made with no device stay in the UI only.
        /// </summary>
        EVLAVIO_Device device;


        /// <summary>
        /// The order matters: controls must exist before SelectedIndex is set, and the placeholder
        /// texts must be in place before Connect can overwrite them with real values.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            // wire up Shown event
            this.Shown += new System.EventHandler(this.Form1_Shown);

            //init combo box start state
            selModeRFID.SelectedIndex = 0;
            // Setting SelectedIndex in code does not raise SelectionChangeCommitted, so these
            // defaults never reach a device.
            txtEndLine.SelectedIndex = 0;
            selMode2D.SelectedIndex = 0;
            selTypeKeyboard.SelectedIndex = 0;
            selReadMode.SelectedIndex = 0;
            selSysNum.SelectedIndex = 0;

            // Draws the border of the information panel on every repaint.
            panelInfo.Paint += panelInfo_Paint;

            // Shows placeholder values in the info labels until a device is initialised.
            DesableAllDeviceFunction();
            USBPort = new USBClass();
            ListOfUSBDeviceProperties = new List<USBClass.DeviceProperties>();
            USBPort.USBDeviceAttached += USBPort_USBDeviceAttached;
            USBPort.USBDeviceRemoved += USBPort_USBDeviceRemoved;
            // Reading this.Handle creates the window handle if it does not exist yet;
            // device-change messages are then delivered to WndProc.
            USBPort.RegisterForDeviceChange(true, this.Handle);
            MyUSBDeviceConnected_APP = false;
            MyUSBDeviceConnected_BOOT = false;

            // check whether a device is already connected at startup
            {
                UInt32? MyDeviceSerialNumber = null;
                // (optional) Leave the optional value MyDeviceSerialNumber as it is ( MyDeviceSerialNumber = null ) if you don't want to check the serial number of the attached device
                if (USBClass.GetUSBDevice(MyDeviceVID, MyDevicePID_EVLAVIO_APP, ref ListOfUSBDeviceProperties, false, MyDeviceSerialNumber))
                {
                    // The application id is tried before the boot-loader id, so if both are
                    // present the application mode is chosen.
                    MyUSBDeviceConnected_APP = true;
                    MyUSBDeviceConnected_BOOT = false;
                    Connect();
                    // the device of interest is connected => Open it
                }
                else if (USBClass.GetUSBDevice(MyDeviceVID, MyDevicePID_EVLAVIO_BOOT, ref ListOfUSBDeviceProperties, false, MyDeviceSerialNumber))
                {
                    MyUSBDeviceConnected_APP = false;
                    MyUSBDeviceConnected_BOOT = true;
                    // In boot mode Connect still checks the device count and port, but it does not
                    // create a device object, so the info labels keep their placeholders.
                    Connect();
                    // the device of interest is connected => Open it
                }
            }
        }

        /// <summary>
        /// Each time the form is shown, the UI culture is reset to fr-FR before the texts are
        /// loaded, which matches the flag image the designer puts in imgLang.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            // Only the UI thread's culture changes; it is the thread that reads the lang resources
            // in UpdateTexts.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("fr-FR");
            UpdateTexts();
        }

        /// <summary>
        /// The event arguments are not inspected: any attach triggers a fresh search by VID and
        /// PID. While a device is tracked the event is ignored, so plugging a second reader does
        /// not reach Connect from here.
        /// </summary>
        void USBPort_USBDeviceAttached(object sender, USBClass.USBDeviceEventArgs e)
        {
            if (MyUSBDeviceConnected_APP)
                return;
            if (MyUSBDeviceConnected_BOOT)
                return;

            UInt32? MyDeviceSerialNumber = null;
            // (optional) Leave the optional value MyDeviceSerialNumber as it is ( MyDeviceSerialNumber = null ) if you don't want to check the serial number of the attached device

            if (USBClass.GetUSBDevice(MyDeviceVID, MyDevicePID_EVLAVIO_APP, ref ListOfUSBDeviceProperties, false, MyDeviceSerialNumber))
            {
                MyUSBDeviceConnected_APP = true;
                MyUSBDeviceConnected_BOOT = false;
                Connect();
                // the device of interest is connected => Open it
                return;
            }
            else if (USBClass.GetUSBDevice(MyDeviceVID, MyDevicePID_EVLAVIO_BOOT, ref ListOfUSBDeviceProperties, false, MyDeviceSerialNumber))
            {
                MyUSBDeviceConnected_APP = false;
                MyUSBDeviceConnected_BOOT = true;
                Connect();
                // the device of interest is connected => Open it
                return;
            }

        }

        /// <summary>
        /// Instead of trusting the event, it asks USBClass whether the tracked device is still
        /// present and disconnects only when it is gone; removing some other USB device leaves the
        /// state unchanged because the search still finds the reader.
        /// </summary>
        void USBPort_USBDeviceRemoved(object sender, USBClass.USBDeviceEventArgs e)
        {

            if (!MyUSBDeviceConnected_APP && !MyUSBDeviceConnected_BOOT)
                return;

            if (MyUSBDeviceConnected_APP)
            {
                UInt32? MyDeviceSerialNumber = null;
                // (optional) Leave the optional value MyDeviceSerialNumber as it is ( MyDeviceSerialNumber = null ) if you don't want to check the serial number of the attached device
                if (!USBClass.GetUSBDevice(MyDeviceVID, MyDevicePID_EVLAVIO_APP, ref ListOfUSBDeviceProperties, false, MyDeviceSerialNumber))
                {
                    MyUSBDeviceConnected_APP = false;
                    MyUSBDeviceConnected_BOOT = false;
                    Disconnect();
                }
            }
            // When the application branch above has just cleared both flags, this test is false,
            // so Disconnect runs at most once per removal.
            if (MyUSBDeviceConnected_BOOT)
            {
                // will be called when a device is removed.
                {
                    UInt32? MyDeviceSerialNumber = null;
                    // (optional) Leave the optional value MyDeviceSerialNumber as it is ( MyDeviceSerialNumber = null ) if you don't want to check the serial number of the attached device

                    if (!USBClass.GetUSBDevice(MyDeviceVID, MyDevicePID_EVLAVIO_BOOT, ref ListOfUSBDeviceProperties, false, MyDeviceSerialNumber))
                    {
                        MyUSBDeviceConnected_APP = false;
                        MyUSBDeviceConnected_BOOT = false;
                        Disconnect();
                    }
                }
            }
        }

        /// <summary>
        /// The base handler runs first so normal window processing is kept; the message is then
        /// forwarded so USBClass can raise its attach and remove events. RetVal is not read
        /// afterwards.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            bool RetVal = true;
            USBPort.ProcessWindowsMessage(m.Msg, m.WParam, m.LParam, ref RetVal);
        }

        /// <summary>
        /// Walks HKLM\SYSTEM\CurrentControlSet\Enum two levels deep: each enumerator key, then each
        /// device key whose name matches the VID and PID, then each instance under it, collecting
        /// the PortName stored in that instance's Device Parameters. The result can list ports of
        /// instances recorded earlier but not plugged in now, which is why Connect keeps only names
        /// also present in SerialPort.GetPortNames.
        /// </summary>
        static List<string> ComPortNames(string VID, string PID)
        {
            RegistryKey rk1 = Registry.LocalMachine;
            RegistryKey rk2 = rk1.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum");

            // With VID "1FC9" and PID "0094" the pattern is "^VID_1FC9.PID_0094"; the dot matches
            // any one character such as '&', and with no end anchor, longer key names that begin
            // this way also match.
            Regex regex = new Regex(string.Format("^VID_{0}.PID_{1}", VID, PID), RegexOptions.IgnoreCase);
            List<string> comports = new List<string>();
            foreach (string s3 in rk2.GetSubKeyNames())
            {
                RegistryKey rk3 = rk2.OpenSubKey(s3);
                foreach (string s in rk3.GetSubKeyNames())
                {
                    if (regex.Match(s).Success)
                    {
                        RegistryKey rk4 = rk3.OpenSubKey(s);
                        foreach (string s2 in rk4.GetSubKeyNames())
                        {
                            RegistryKey rk5 = rk4.OpenSubKey(s2);
                            RegistryKey rk6 = rk5.OpenSubKey("Device Parameters");
                            // Every instance key under a matching device adds one entry, so the
                            // same port name can appear more than once.
                            comports.Add((string)rk6.GetValue("PortName"));
                            rk6.Close();
                            rk5.Close();
                        }
                        rk4.Close();
                    }
                }
                rk3.Close();
            }
            rk2.Close();
            return comports;
        }

        /// <summary>
        /// Called with one connection flag already set; with neither set it returns at once. The
        /// flag decides which PID is searched, which registry key is matched, and whether the
        /// device object is created.
        /// </summary>
        private void Connect()
        {
            //Clear the list of any previously connected devices.
            if (MyUSBDeviceConnected_APP)
            {
                UInt32? MyDeviceSerialNumber = null;
                // (optional) Leave the optional value MyDeviceSerialNumber as it is ( MyDeviceSerialNumber = null ) if you don't want to check the serial number of the attached device
                // Get a list of all the USB devices with VID = MyDeviceVID and  PID = MyDevicePID
                USBClass.GetUSBDevice(MyDeviceVID, MyDevicePID_EVLAVIO_APP, ref ListOfUSBDeviceProperties, true, MyDeviceSerialNumber);
            }
            else if (MyUSBDeviceConnected_BOOT)
            {
                UInt32? MyDeviceSerialNumber = null;
                // (optional) Leave the optional value MyDeviceSerialNumber as it is ( MyDeviceSerialNumber = null ) if you don't want to check the serial number of the attached device
                // Get a list of all the USB devices with VID = MyDeviceVID and  PID = MyDevicePID
                USBClass.GetUSBDevice(MyDeviceVID, MyDevicePID_EVLAVIO_BOOT, ref ListOfUSBDeviceProperties, true, MyDeviceSerialNumber);
            }

            else
                return;

            //Verify that exactly one device was found.
            if (ListOfUSBDeviceProperties.Count != 1)
            {
                // Both zero and several matching devices end here: the form is closed rather than
                // guessing which reader to talk to.
                MessageBox.Show("Plug only one device in same time");
                this.Close();
                return;
            }

            // comport_list_vid_pid holds registry port names; final_comports_list keeps only those
            // that also show up as live serial ports.
            List<string> comport_list_vid_pid;
            List<string> final_comports_list = new List<string>();

            //ComPortNames(VID_string, PID_string) returns the serial port names registered for the device.
            if (MyUSBDeviceConnected_APP)
            {
                comport_list_vid_pid = ComPortNames(MyDeviceVID_string, MyDevicePID_EVLAVIO_APP_string);
            }
            else
            {
                comport_list_vid_pid = ComPortNames(MyDeviceVID_string, MyDevicePID_EVLAVIO_BOOT_string);
            }
            string comport;

            //If our device was found, search the list of com ports for the one we belong to.
            if (comport_list_vid_pid.Count > 0)
            {
                //Continually check that the device is not empty, for 20 seconds at most.
                DateTime portStartTime = DateTime.Now;
                // Polls every 100 ms for at most 20 seconds until a registry port is also live.
                // Example: registry gives COM3 and COM7, live ports are COM1 and COM7, so the list
                // becomes COM7. If the registry gave nothing, the loop is skipped and the list
                // stays empty.
                while (final_comports_list.Count == 0 && (DateTime.Now - portStartTime).TotalSeconds < 20)
                {
                    //Search the array of available com ports for the target com port.
                    foreach (string availablecomport in SerialPort.GetPortNames())
                    {
                        if (comport_list_vid_pid.Contains(availablecomport))
                        {
                            final_comports_list.Add(availablecomport);
                        }
                    }
                    if (final_comports_list.Count == 0)
                        Thread.Sleep(100);
                }
            }
            // Collapses repeated names, so one port that was listed twice still counts as one.
            List<string> final_comport_list = final_comports_list.Distinct().ToList();

            // An empty list, after the timeout or with no registry entry, and a list of two
            // different ports are both treated as the wrong number of devices.
            if (final_comport_list.Count != 1)
            {
                MessageBox.Show("Plug only one device in same time");
                this.Close();
                return;
            }
            comport = final_comport_list.First();

            //Initialise use of the USB comport using the ASCII string API found in the AC_Device class.
            try { 
                // Only the application mode opens the port; in boot mode device stays null, so the
                // controls stay disconnected from any hardware.
                if (MyUSBDeviceConnected_APP) {


                    // Each attempt creates a new device object. A false return from init disposes
                    // it and tries again at once, while an exception also waits 100 ms and pumps
                    // UI messages with DoEvents, so the form keeps responding during the
                    // up-to-20-second wait.
                    DateTime startTime = DateTime.Now;
                    bool device_is_initialize = false;
                    while ((DateTime.Now - startTime).TotalSeconds < 20)
                    {
                        try
                        {
                            GC.Collect();
                            device = new JalteVik.EVLAVIO_Device();

                            if (device.init(MelvariaAPI.ComType.USB_SERIAL, comport))
                            {
                                device_is_initialize = true;
                                txtName.Text = device.Name;
                                txtPn.Text = device.PN;
                                txtSn.Text = device.SN;

                                // The version label has to be filled before initData, because
                                // getFirmwareNumber reads its text to decide which settings to
                                // load.
                                txtFimwVersion.Text = device.Version;
                                initData();
                                EnableAllDeviceFunction();
                                break;
                            }
                            else
                            {
                                // The failed object is dropped so the next attempt starts from a
                                // new instance, and so that device is null if the loop ends here.
                                device.dispose();
                                device = null;
                                GC.Collect();
                            }

                        }
                        catch 
                        {
                            if (device != null)
                                device.dispose();
                            device = null;
                            GC.Collect();
                            DesableAllDeviceFunction();
                            Thread.Sleep(100);
                            Application.DoEvents();
                        }
                       
                    }

                    // Reached when the 20 seconds ran out without a successful init, or after a
                    // later exception left device null.
                    if (device == null || device_is_initialize == false)
                    {
                        DesableAllDeviceFunction();
                    }
                }
            }
            catch(Exception p)
            {
                DesableAllDeviceFunction();
            }
        }

        /// <summary>
        /// Only restores the placeholder texts; the Save and Restore buttons keep their current
        /// Enabled state.
        /// </summary>
        private void DesableAllDeviceFunction()
        {
            txtName.Text = "Name_";
            txtPn.Text = "PN_";
            txtSn.Text = "SN_";
            txtFimwVersion.Text = "VXX.XX";
        }

        /// <summary>
        /// Only enables the two buttons; the setting controls themselves are never disabled in this
        /// form.
        /// </summary>
        private void EnableAllDeviceFunction()
        {
            btnSave.Enabled = true;
            btnRestore.Enabled = true;
        }

        /// <summary>
        /// Does nothing when no device object exists, as in boot mode or after a failed init.
        /// </summary>
        private void Disconnect()
        {
            if (device != null)
            {

                device.dispose();
                device = null;
                DesableAllDeviceFunction();
                GC.Collect();
                Application.DoEvents();
 
            }
        }


        /// <summary>
        /// Reads the device's settings into the controls, gated by the firmware number. Example:
        /// "V1.32" gives 32, so every read runs and the caps checkbox is loaded; "V1.25" gives 25,
        /// so the main reads run and the checkbox is disabled; below 20 nothing is read. The label
        /// must hold a real version: the placeholder "VXX.XX" has the non-numeric part "XX", which
        /// int.Parse cannot read.
        /// </summary>
        private void initData()
        {
            int firmware_number = getFirmwareNumber();
            if (firmware_number >= 20)
            {

                getAvailableRFIDButtonMode();
                getCurrentRFIDButtonMode();
                // Setting Value raises ValueChanged, so the power just read is also written back
                // through setPower_ValueChanged.
                setPower.Value = device.UHFReader.RFPower;
                getCurrentKeyboardEmulatorPrefixUHF();
                getCurrentKeyboardEmulatorSuffixUHF();
                getCurrentKeyboardEmulatorPrefix2D();
                getCurrentKeyboardEmulatorSuffix2D();
                getAvailableKeyboardEmulatorEndingStrings();
                getCurrentKeyboardEmulatorEndingStrings();
                getAvailableBarcodeButtonMode();
                getCurrentBarcodeButtonMode();
                // The designer caps this control at 10000; assigning Value also runs
                // setTimeout2D_ValueChanged, which writes the value back and reads it again.
                setTimeout2D.Value = device.Scanner.ReadTimeout;
                getAvailableKeyboardEmulatorFormats();
                getCurrentKeyboardEmulatorFormat();
                getAvailableKeyboardEmulatorReadModes();
                getCurrentKeyboardEmulatorReadModes();
                getCurrentKeyboardEmulatorStartPartialEPC();
                getCurrentKeyboardEmulatorLengthPartialEPC();
                getAvailableKeyboardEmulatorEncoding();
                getCurrentKeyboardEmulatorEncodings();
            }

            // The checkbox is disabled only in the else branch, so a lower firmware leaves it
            // greyed out for as long as the form is open.
            if(firmware_number >= 32)
            {
                getCurrentKeyboardEmulatorReverseCapsMode();
            }
            else
            {
                checkReverseCaps.Enabled = false;
            }

            // Called with null arguments to reuse the handler: it writes the selected read mode to
            // the device and sets which EPC boxes are enabled for that mode.
            selReadMode_SelectionChangeCommitted(null,null);
        }

        /// <summary>
        /// Draws four lines forming an open-top-offset border: the top edge sits 5 pixels down, and
        /// the right and bottom edges sit at Width-2 and Height-2 so they stay inside the visible
        /// area.
        /// </summary>
        private void panelInfo_Paint(object sender, PaintEventArgs e)
        {
            Graphics gp = e.Graphics;
            Pen pen = new Pen(Color.FromArgb(27, 130, 197));
            gp.DrawLine(pen, 0, 5, 0, panelInfo.Height - 2);
            gp.DrawLine(pen, 0, 5, panelInfo.Width - 2, 5);
            gp.DrawLine(pen, panelInfo.Width - 2, 5, panelInfo.Width - 2, panelInfo.Height - 2);
            gp.DrawLine(pen, panelInfo.Width - 2, panelInfo.Height - 2, 0, panelInfo.Height - 2);
            pen.Dispose();
        }

        /// <summary>
        /// Sets the button's Region to a rounded shape, so clicks and painting are clipped to it;
        /// the path is disposed once the Region has been built from it.
        /// </summary>
        private void btn_Paint(object sender, PaintEventArgs e)
        {
            Button button = (Button)sender;
            using (System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath())
            {
                int radius = 5;
                AddRoundedRectangle(gp, new Rectangle(Point.Empty, button.Size), radius);
                button.Region = new Region(gp);
            }
        }

        /// <summary>
        /// Because diameter is set to cornerRadius, each arc is drawn in a cornerRadius-sized
        /// square. Example with 5: the arcs sit in 5×5 squares at the four corners, so the visible
        /// corner radius is 2.5 pixels. The arcs run top-left 180–270°, top-right 270–360°,
        /// bottom-right 0–90°, bottom-left 90–180°, and CloseFigure joins the last arc to the
        /// first.
        /// </summary>
        private void AddRoundedRectangle(System.Drawing.Drawing2D.GraphicsPath path, Rectangle rectangle, int cornerRadius)
        {
            int diameter = cornerRadius;
            Size size = new Size(diameter, diameter);
            Rectangle arc = new Rectangle(rectangle.Location, size);
            path.AddArc(arc, 180, 90);
            arc.X = rectangle.Right - diameter;
            path.AddArc(arc, 270, 90);
            arc.Y = rectangle.Bottom - diameter;
            path.AddArc(arc, 0, 90);
            arc.X = rectangle.Left;
            path.AddArc(arc, 90, 90);
            path.CloseFigure();
        }

        //RFID Button Mode
        public void getAvailableRFIDButtonMode()
        {
            // Replaces the designer's item strings with the enum values the device reports.
            // Exceptions are swallowed, so after a failure the list can be left empty. The change
            // handler writes the selected index cast to the enum, which holds only while each
            // item's position equals its enum number.
            try
            {
                selModeRFID.Items.Clear();
                RFIDButtonModes[] tmp = device.ReaderIHM.GetAvailableRFIDButtonModes();
                if(tmp != null)
                {
                    foreach(RFIDButtonModes rfidM in tmp)
                    {
                        selModeRFID.Items.Add(rfidM);
                    }
                }
            }
            catch (Exception)
            { }
        }

        public void getCurrentRFIDButtonMode()
        {
            try
            {
                // SelectedItem is matched against the enum values added by the method above, so
                // this only works after that method has run.
                selModeRFID.SelectedItem = device.ReaderIHM.RFIDButtonMode;
            }
            catch (Exception)
            { }
        }

        public void getAvailableBarcodeButtonMode()
        {
            try
            {
                selMode2D.Items.Clear();
                BarcodeButtonModes[] tmp = device.ReaderIHM.GetAvailableBarcodeButtonModes();
                if (tmp != null)
                {
                    foreach (BarcodeButtonModes btnM in tmp)
                    {
                        selMode2D.Items.Add(btnM);
                    }
                }
            }
            catch (Exception)
            { }
        }

        public void getCurrentBarcodeButtonMode()
        {
            try
            {
                selMode2D.SelectedItem = device.ReaderIHM.BarcodeButtonMode;
            }
            catch (Exception)
            { }
        }


        public void getCurrentKeyboardEmulatorPrefixUHF()
        {
            try
            {
                // Setting Text raises TextChanged, which sends the same value back to the device.
                txtPreRFID.Text = device.ReaderIHM.KeyboardEmulatorPrefixRFID.ToString();
            }
            catch (Exception)
            { }
        }

        public void getCurrentKeyboardEmulatorSuffixUHF()
        {
            try
            {
                txtSufRFID.Text = device.ReaderIHM.KeyboardEmulatorSuffixRFID.ToString();
            }
            catch (Exception)
            { }
        }

        public void getCurrentKeyboardEmulatorPrefix2D()
        {
            try
            {
                txtPre2D.Text = device.ReaderIHM.KeyboardEmulatorPrefix2D.ToString();
            }
            catch (Exception)
            { }
        }

        public void getCurrentKeyboardEmulatorSuffix2D()
        {
            try
            {
                txtSuf2D.Text = device.ReaderIHM.KeyboardEmulatorSuffix2D.ToString();
            }
            catch (Exception)
            { }
        }

        public void getAvailableKeyboardEmulatorReadModes()
        {
            try
            {
                selReadMode.Items.Clear();
                KeyboardEmulatorReadModes[] tmp = device.ReaderIHM.GetAvailableKeyboardEmulatorReadModes();
                if (tmp != null)
                {
                    foreach (KeyboardEmulatorReadModes kbetmp in tmp)
                    {
                        selReadMode.Items.Add(kbetmp);
                    }
                }
            }
            catch (Exception)
            { }
        }

        public void getCurrentKeyboardEmulatorReadModes()
        {
            try
            {
                // The selected item is also what initData later pushes back through
                // selReadMode_SelectionChangeCommitted.
                selReadMode.SelectedItem = device.ReaderIHM.KeyboardEmulatorReadMode;
            }
            catch (Exception)
            { }
        }

        public void getCurrentKeyboardEmulatorStartPartialEPC()
        {
            try
            {
                // Setting Text runs txtBegEPC_TextChanged, which checks start plus length against
                // 64 before writing back.
                txtBegEPC.Text = device.ReaderIHM.KeyboardEmulatorPartialEPCStart.ToString();
            }
            catch (Exception)
            { }
        }

        public void getCurrentKeyboardEmulatorLengthPartialEPC()
        {
            try
            {
                txtSizeEPC.Text = device.ReaderIHM.KeyboardEmulatorPartialEPCLenght.ToString();
            }
            catch (Exception)
            { }
        }

        public void getAvailableKeyboardEmulatorFormats()
        {
            try
            {
                selTypeKeyboard.Items.Clear();
                KeyboardEmulatorFormats[] tmpKB = device.ReaderIHM.GetAvailableKeyboardEmulatorFormats();
                if (tmpKB != null)
                {
                    foreach (KeyboardEmulatorFormats formats in tmpKB)
                    {
                        selTypeKeyboard.Items.Add(formats);
                    }
                }
            }
            catch (Exception)
            { }
        }

        public void getCurrentKeyboardEmulatorFormat()
        {
            try
            {
                selTypeKeyboard.SelectedItem = device.ReaderIHM.KeyboardEmulatorFormat;
            }
            catch (Exception)
            { }
        }

        public void getAvailableKeyboardEmulatorEndingStrings()
        {
            try
            {
                txtEndLine.Items.Clear();
                KeyboardEmulatorEndingStrings[] endingString = device.ReaderIHM.GetAvailableKeyboardEmulatorEndingStrings();
                if (endingString != null)
                {
                    foreach (KeyboardEmulatorEndingStrings str in endingString)
                    {
                        txtEndLine.Items.Add(str);
                    }
                }
            }
            catch (Exception)
            { }
        }

        public void getCurrentKeyboardEmulatorEndingStrings()
        {
            try
            {
                txtEndLine.SelectedItem = device.ReaderIHM.KeyboardEmulatorEndingString;
            }
            catch (Exception)
            { }
        }

        public void getAvailableKeyboardEmulatorEncoding()
        {
            try
            {
                selSysNum.Items.Clear();
                KeyboardEmulatorEncodings[] encodings = device.ReaderIHM.GetAvailableKeyboardEmulatorEncodings();
                if (encodings != null)
                {
                    foreach (KeyboardEmulatorEncodings str in encodings)
                    {
                        selSysNum.Items.Add(str);
                    }
                }
            }
            catch (Exception)
            { }
        }

        public void getCurrentKeyboardEmulatorEncodings()
        {
            try
            {
                selSysNum.SelectedItem = device.ReaderIHM.KeyboardEmulatorEncoding;
            }
            catch (Exception)
            { }
        }

        public void getCurrentKeyboardEmulatorReverseCapsMode()
        {
            try
            {
                // Zero means unchecked and any other value checked; the Checked assignment runs
                // checkReverseCaps_CheckedChanged, which writes the value back and swaps the
                // switch image.
                checkReverseCaps.Checked = (device.ReaderIHM.KeyboardReverseCapsLock == 0) ? false : true;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Runs only on user selection, not on selections made in code.
        /// </summary>
        private void selModeRFID_SelectionChangeCommited(object sender, EventArgs e)
        {
            try
            {
                if (device != null)
                {
                    device.ReaderIHM.RFIDButtonMode = (RFIDButtonModes)selModeRFID.SelectedIndex;
                }
            }
            catch (Exception )
            { }
        }

        /// <summary>
        /// Writes the power, reads it back, and falls back to 27 when the device holds a different
        /// value. Example: picking 35 when the device keeps 30 reads 30, so both the device and the
        /// control are set to 27. The Value assignment runs this handler again with 27. On an
        /// exception a message is shown and the same fallback is applied.
        /// </summary>
        private void setPower_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (device != null)
                {
                    device.UHFReader.RFPower = Convert.ToUInt32(setPower.Value);
                    if (device.UHFReader.RFPower != Convert.ToUInt32(setPower.Value))
                    {
                        device.UHFReader.RFPower = 27;
                        setPower.Value = 27;
                    }
                }
            }
            catch
            {
                MessageBox.Show(setPower.Value + " is not valide Power\n");
                setPower.Value = 27;
                device.UHFReader.RFPower = 27;
            }
        }

        /// <summary>
        /// TextChanged fires on every keystroke, so typing "AB" sends "A" and then "AB" to the
        /// device; a rejected text shows a message and stays in the box.
        /// </summary>
        private void txtPreRFID_TextChanged(object sender, EventArgs e)
        {
            if (device != null)
            {
                try
                {
                    device.ReaderIHM.KeyboardEmulatorPrefixRFID = txtPreRFID.Text;
                }
                catch
                {
                        MessageBox.Show(txtPreRFID.Text + "is not valid");
                }
            }
        }

        private void txtSufRFID_TextChanged(object sender, EventArgs e)
        {
            if (device != null)
            {
                try
                {
                    device.ReaderIHM.KeyboardEmulatorSuffixRFID = txtSufRFID.Text;
                }
                catch
                {
                    MessageBox.Show(txtSufRFID.Text + "is not valid");
                }
            }
        }

        private void txtPre2D_TextChanged(object sender, EventArgs e)
        {
            if (device != null)
            {
                try
                {
                    device.ReaderIHM.KeyboardEmulatorPrefix2D = txtPre2D.Text;
                }
                catch
                {
                    MessageBox.Show(txtPre2D.Text + "is not valid");
                }
            }
        }

        private void txtSuf2D_TextChanged(object sender, EventArgs e)
        {
            if (device != null)
            {
                try
                {
                    device.ReaderIHM.KeyboardEmulatorSuffix2D = txtSuf2D.Text;
                }
                catch
                {
                    MessageBox.Show(txtSuf2D.Text + "is not valid");
                }
            }
        }

        private void txtEndLine_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                if (device != null)
                {
                    // Relies on the item order matching the enum numbering, as set by
                    // getAvailableKeyboardEmulatorEndingStrings.
                    device.ReaderIHM.KeyboardEmulatorEndingString = (KeyboardEmulatorEndingStrings)txtEndLine.SelectedIndex;
                }
            }
            catch (Exception )
            { }
        }

        private void selMode2D_SelectionChangeCommited(object sender, EventArgs e)
        {
            try
            {
                if (device != null)
                {
                    device.ReaderIHM.BarcodeButtonMode = (BarcodeButtonModes)selMode2D.SelectedIndex;
                }
            }
            catch (Exception )
            { }
        }

        /// <summary>
        /// The control's maximum of 10000 fits in a ushort. After writing, the value is read back;
        /// if the device holds something else, both are set to 3000 and the user is told. That
        /// assignment runs this handler again with 3000.
        /// </summary>
        private void setTimeout2D_ValueChanged(object sender, EventArgs e)
        {
            if (device == null)
                return;
            try
            {
                ushort val = Convert.ToUInt16(setTimeout2D.Value);
                device.Scanner.ReadTimeout = val;
                if (device.Scanner.ReadTimeout != val)
                {
                    setTimeout2D.Value = 3000;
                    device.Scanner.ReadTimeout = 3000;
                    MessageBox.Show("ReadTimeout time value: " + val + " not valide", "ReadTimeout value erro");
                }
            }
            catch
            {
                MessageBox.Show(setTimeout2D.Text + " is not valide value ReadTimeout\n");
                setTimeout2D.Value = 3000;
                device.Scanner.ReadTimeout = 3000;
            }
        }

        private void selTypeKeyboard_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                if (device != null)
                {
                    device.ReaderIHM.KeyboardEmulatorFormat = (KeyboardEmulatorFormats)selTypeKeyboard.SelectedIndex;
                }
            }
            catch (Exception )
            { }
        }

        /// <summary>
        /// Writes the chosen mode, then switches on the mode read back from the device:
        /// AdvancedWithEPC disables both EPC boxes, PartialEPC enables both, EPCAccess enables only
        /// the length, and any other mode disables both. Exceptions are swallowed, leaving the
        /// boxes as they were.
        /// </summary>
        private void selReadMode_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                if (device != null)
                {
                    device.ReaderIHM.KeyboardEmulatorReadMode = (KeyboardEmulatorReadModes)selReadMode.SelectedIndex;

                    switch (device.ReaderIHM.KeyboardEmulatorReadMode)
                    {
                        case MelvariaAPI.KeyboardEmulatorReadModes.csAdvancedWithEPC:
                            {
                                txtBegEPC.Enabled = false;
                                txtSizeEPC.Enabled = false;
                                break;
                            }

                        case MelvariaAPI.KeyboardEmulatorReadModes.csPartialEPC:
                            {
                                txtBegEPC.Enabled = true;
                                txtSizeEPC.Enabled = true;
                                break;
                            }

                        case MelvariaAPI.KeyboardEmulatorReadModes.csEPCAccess:
                            {
                                txtBegEPC.Enabled = false;
                                txtSizeEPC.Enabled = true;
                                break;
                            }

                        default:
                        {
                                txtBegEPC.Enabled = false;
                                txtSizeEPC.Enabled = false;
                                break;
                        }             
                    }             
                }
            }
            catch (Exception )
            {}
        }

        /// <summary>
        /// Both boxes are parsed as bytes, and an empty box counts as 0. If start plus length
        /// exceeds 64, both are reset. Example: start 60 with length 8 gives 68; setting the length
        /// to "1" reruns the length handler with 60+1=61, which writes 1, then setting the start to
        /// "0" reruns this handler and writes 0. A total of exactly 64 is accepted. Text that is
        /// not a byte, such as "300", is replaced with "2", which runs this handler again.
        /// </summary>
        private void txtBegEPC_TextChanged(object sender, EventArgs e)
        {
            try
            {
                int start = 0,
                    lenght = 0;
                if(txtSizeEPC.Text != "")
                   lenght = byte.Parse(txtSizeEPC.Text);
                if (txtBegEPC.Text != "")
                    start = byte.Parse(txtBegEPC.Text);
                if (start + lenght  > 64)
                {
                    MessageBox.Show("invalid parameter: start + lenght must be less than 64Bytes", "Error");
                    txtSizeEPC.Text = "1";
                    txtBegEPC.Text = "0";
                    device.ReaderIHM.KeyboardEmulatorPartialEPCLenght = 1;
                }
                else
                {
                    device.ReaderIHM.KeyboardEmulatorPartialEPCStart = (byte)start;
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message,"Error : textBoxKBEPCStart not valide");
                txtBegEPC.Text = "2";
            }
        }

        /// <summary>
        /// Mirrors txtBegEPC_TextChanged but writes the length instead of the start; the same 64
        /// limit, resets and re-entry apply.
        /// </summary>
        private void txtSizeEPC_TextChanged(object sender, EventArgs e)
        {
            try
            {
                int start = 0,
                    lenght = 0;
                if (txtSizeEPC.Text != "")
                    lenght = byte.Parse(txtSizeEPC.Text);
                if (txtBegEPC.Text != "")
                    start = byte.Parse(txtBegEPC.Text);
                if (start + lenght > 64)
                {
                    MessageBox.Show("invalid parameter: start + lenght must be less than 64Bytes", "Error");
                    txtSizeEPC.Text = "1";
                    txtBegEPC.Text = "0";
                    device.ReaderIHM.KeyboardEmulatorPartialEPCLenght = 1;
                }
               else
               {
                    device.ReaderIHM.KeyboardEmulatorPartialEPCLenght = (byte)lenght;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : textBoxKBEPCLenth not valide");
                txtSizeEPC.Text = "2";
            }
        }

        private void selSysNum_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                if (device != null)
                {
                    device.ReaderIHM.KeyboardEmulatorEncoding = (KeyboardEmulatorEncodings)selSysNum.SelectedIndex;
                }
            }
            catch (Exception )
            { }
        }

        /// <summary>
        /// With no device nothing is written and the image is not swapped, so the picture can
        /// differ from the Checked state until a device is connected.
        /// </summary>
        private void checkReverseCaps_CheckedChanged(object sender, EventArgs e)
        {
            if (device != null)
            {
                try
                {
                    if (checkReverseCaps.Checked)
                    {
                        device.ReaderIHM.KeyboardReverseCapsLock = 1;
                        checkReverseCaps.Image = Properties.Resources.SwitchOnV4;
                    }
                    else
                    {
                        device.ReaderIHM.KeyboardReverseCapsLock = 0;
                        checkReverseCaps.Image = Properties.Resources.SwitchOffV4;
                    }
                }
                catch
                {
                    MessageBox.Show("Reverse caps lock is not available");
                }
            }
        }

        /// <summary>
        /// Calls the device's save routine and reports a failure either as a non-NOERROR result or
        /// as an exception.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (device != null)
                {
                    if (device.ReaderIHM.SaveFactorySetting() != ErrorCode.NOERROR)
                        MessageBox.Show("The setting is not saved.");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("The setting is not saved.\n" + ex.Message);
            }
        }

        /// <summary>
        /// After the device reloads its stored settings, the labels and every control are refreshed
        /// from it through initData; a failed load returns before anything in the UI changes.
        /// </summary>
        private void btnRestore_Click(object sender, EventArgs e)
        {
            try
            {
                if (device != null)
                {
                    if (device.ReaderIHM.LoadFactorySetting() != ErrorCode.NOERROR)
                    {
                        MessageBox.Show("The Factory setting is not load.");
                        return;
                    }
                    txtName.Text = device.Name;
                    txtPn.Text = device.PN;
                    txtSn.Text = device.SN;
                    txtFimwVersion.Text = device.Version;
                    initData();
                    EnableAllDeviceFunction();
                    MessageBox.Show("The Factory setting is load.");

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("The Factory setting is not load.\n" + ex.Message);
            }
        }

        /// <summary>
        /// Reads the number after the first dot of the version label. Examples: "V1.32" gives 32,
        /// "V2.05" gives 5, "1.2.3" gives 2, and text with no dot gives 0. A non-numeric second
        /// part throws FormatException to the caller.
        /// </summary>
        public int getFirmwareNumber()
        {
            int firmware_number = 0;

            string[] firm_split = txtFimwVersion.Text.Split('.');

            if(firm_split.Length < 2)
            {
                return firmware_number;
            }

            firmware_number = int.Parse(firm_split[1]);

            return firmware_number;
        }


        // langue

        private void UpdateTexts()
        {
        
            // Each text is looked up in the current UI culture, so the culture must be set before
            // this call; the combo box items are left to UpdateComboBoxOptions.
            this.Title.Text = Resources.lang.Title;
            this.labSubTitle.Text = Resources.lang.SubTitle;

            this.labRfidMode.Text = Resources.lang.labModeRfid;
            this.labPower.Text = Resources.lang.labPower;

            this.subTitleKeyboard.Text = Resources.lang.SubTitleKeyboard;
            this.labPreRFID.Text = Resources.lang.labPreRFID;
            this.labSufRFID.Text = Resources.lang.labSufRFID;
            this.labPre2D.Text = Resources.lang.labPre2D;
            this.labSuf2D.Text = Resources.lang.labSuf2D;
            this.labEndLine.Text = Resources.lang.labEndLine;

            this.lab2DMode.Text = Resources.lang.labMode2D;
            this.labTimeout.Text = Resources.lang.labTimeout;        
            
            this.labKeyboardType.Text = Resources.lang.labTypeKeyboard;
            this.labReadMode.Text = Resources.lang.labReadMode;
            this.labStartEPC.Text = Resources.lang.labBegEPC;
            this.labLongEPC.Text = Resources.lang.labLongEPC;
            this.labSysNum.Text = Resources.lang.labNumSys;
            this.labReverse.Text = Resources.lang.labReverseCap;
            
            this.labInfoName.Text = Resources.lang.InfoName;
            this.labInfoPN.Text = Resources.lang.InfoPN;
            this.labInfoSN.Text = Resources.lang.InfoSN;
            this.labInfoFirm.Text = Resources.lang.InfoFirm;
            this.labInfoProperty.Text = Resources.lang.InfoProp;

            this.btnSave.Text = Resources.lang.btnSave;
            this.btnRestore.Text = Resources.lang.btnLoad;
            this.txtLang.Text = Resources.lang.labLanguage;

            updateToolTips();
        }

        private void updateToolTips()
        {
            
            // Creating the ToolTip only once keeps repeated language switches from adding more
            // instances; SetToolTip below replaces the texts.
            if (this.toolTip == null)
            {
                this.toolTip = new ToolTip();

                // Set up the delays for the ToolTip.
                toolTip.AutoPopDelay = 5000;
                toolTip.InitialDelay = 100;
                toolTip.ReshowDelay = 500;
                // Force the ToolTip text to be displayed whether or not the form is active.
                toolTip.ShowAlways = true;
            }
            
            // Set up the ToolTip text for the info icons.
            toolTip.SetToolTip(this.infoRf, Resources.lang.infoRwPower);
            toolTip.SetToolTip(this.infoTimeout, Resources.lang.infoTimeout);

            toolTip.SetToolTip(this.infoReadMode, Resources.lang.infoReadMode);
            toolTip.SetToolTip(this.infoStartEPC, Resources.lang.infoEpcStart);
            toolTip.SetToolTip(this.infoEpcSize, Resources.lang.infoEpcLength);

            
        }

        /// <summary>
        /// Rebuilds each list with localised strings and restores the previous index; -1 is
        /// restored as no selection. The items become plain strings instead of device enum values,
        /// so a later getCurrent call cannot match them until the matching getAvailable call
        /// refills the list. An index beyond the new item count would throw.
        /// </summary>
        private void UpdateComboBoxOptions()
        {
            int choix = 0;
            // rfid mod
            choix = this.selModeRFID.SelectedIndex;                    
            this.selModeRFID.Items.Clear();
            this.selModeRFID.Items.Add(Resources.lang.optModeRFID0);
            this.selModeRFID.Items.Add(Resources.lang.optModeRFID1);
            this.selModeRFID.Items.Add(Resources.lang.optModeRFID2);
            this.selModeRFID.SelectedIndex = choix;
            
            // end line
            choix = this.txtEndLine.SelectedIndex;
            this.txtEndLine.Items.Clear();
            this.txtEndLine.Items.Add(Resources.lang.optEndLine0);
            this.txtEndLine.Items.Add(Resources.lang.optEndLine1);
            this.txtEndLine.Items.Add(Resources.lang.optEndLine2);
            this.txtEndLine.Items.Add(Resources.lang.optEndLine3);
            this.txtEndLine.SelectedIndex = choix;
 
            // 2D mod
            choix = this.selMode2D.SelectedIndex;
            this.selMode2D.Items.Clear();
            this.selMode2D.Items.Add(Resources.lang.optMode2D0);
            this.selMode2D.Items.Add(Resources.lang.optMode2D1);
            this.selMode2D.Items.Add(Resources.lang.optMode2D2);
            this.selMode2D.Items.Add(Resources.lang.optMode2D3);
            this.selMode2D.Items.Add(Resources.lang.optMode2D4);
            this.selMode2D.SelectedIndex = choix;

            // keyboard type
            choix = this.selTypeKeyboard.SelectedIndex;
            this.selTypeKeyboard.Items.Clear();
            this.selTypeKeyboard.Items.Add(Resources.lang.optKeyboardType0);
            this.selTypeKeyboard.Items.Add(Resources.lang.optKeyboardType1);
            this.selTypeKeyboard.SelectedIndex = choix;
            
            // read mod
            choix = this.selReadMode.SelectedIndex;
            this.selReadMode.Items.Clear();
            this.selReadMode.Items.Add(Resources.lang.optReadMode0);
            this.selReadMode.Items.Add(Resources.lang.optReadMode1);
            this.selReadMode.Items.Add(Resources.lang.optReadMode2);
            this.selReadMode.SelectedIndex = choix;

            // num sys
            choix = this.selSysNum.SelectedIndex;
            this.selSysNum.Items.Clear();
            this.selSysNum.Items.Add(Resources.lang.optSysNum0);
            this.selSysNum.Items.Add(Resources.lang.optSysNum1);
            this.selSysNum.SelectedIndex = choix;
        }

        private void imgLang_Click(object sender, EventArgs e)
        {
            performChangeLang();
        }

        private void txtLang_Click(object sender, EventArgs e)
        {
            performChangeLang();
        }

        /// <summary>
        /// fr-FR switches to en-US and any other culture to fr-FR; the flag shown is the one of the
        /// new language. The culture is set before UpdateTexts and UpdateComboBoxOptions so that
        /// both read the new language's resources.
        /// </summary>
        private void performChangeLang()
        {
            string new_langue = Thread.CurrentThread.CurrentUICulture.Name == "fr-FR" ? "en-US" : "fr-FR";
            if (new_langue == "fr-FR")
                this.imgLang.Image = Properties.Resources.imgFr;
            else
                this.imgLang.Image = Properties.Resources.imgEn;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(new_langue);
            UpdateTexts();
            UpdateComboBoxOptions();
        }
    }

    
}
