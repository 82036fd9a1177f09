/*
 * Represents one reader reached over a USB serial link and exposes its system information. init
 * opens a Com_VCP, checks that the reader answers a DoNothing command, then attaches the 2D
 * scanner, UHF reader and LED/beep objects, all sharing that link; any failed step closes the link
 * and returns false. Each system property sends one command through the link, waits up to 1000 ms
 * and decodes the reply DATA as text, returning a fixed placeholder on timeout or device error.
 * The IP init and UHF methods return false without contacting the device.
 */
using MelvariaAPI;
using System;
using System.Net;


namespace JalteVik
{
    public class EVLAVIO_Device :AC_Device
    {
        public DeviceType deviceType = DeviceType.EVLAVIO;

        /// <summary>
        /// Closes the link only if init assigned one.
        /// </summary>
        public override void dispose()
        {
            if(Com != null)
                Com.close();
        }
        /// <summary>
        /// Only ComType.USB_SERIAL is handled, with OpenComDescription used as the serial port
        /// name; any other type returns false before anything is opened.
        /// </summary>
        public override bool init(ComType OpenComType, string OpenComDescription)
        {
            switch (OpenComType)
            {
                case ComType.USB_SERIAL:
                    Com_VCP com = new Com_VCP();
                    if (com.init(OpenComType, OpenComDescription) == true)
                    {
                        // Com is set before DoNothing because DoNothing sends through Com; from
                        // here on each failed step closes the port and returns false.
                        Com = com;

                        //debut des bousilleries COM secondaires

                        if (DoNothing() == false)//si on arrive pas a parler au reader
                        {
                            com.close();
                            return false;
                        }

                        //reader 2D
                        Scanner2D scanner = new Scanner2D();
                        // Scanner2D.Init only subscribes the scanner to the link's asynchronous
                        // frames and returns true, so this branch does not fail.
                        if (scanner.Init(com) == true)
                            Scanner = scanner;
                        else
                        {
                            com.close();
                            return false;
                        }

                        //reader UHF
                        AC_UHFReader uhfReader = new UHFReader();
                        if (uhfReader.Init(com) == true)
                            this.UHFReader = uhfReader;
                        else
                        {
                            com.close();
                            return false;
                        }

                        //reader to get LED and BEEP
                        var ihm = new ReaderIHM();
                        if (ihm.Init(com) == true)
                            this.ReaderIHM = ihm;
                        else
                        {
                            com.close();
                            return false;
                        }
                    }
                    else
                        return false;

                    break;
                default:
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Network links are not handled: returns false and leaves Com untouched.
        /// </summary>
        public override bool init(IPAddress ipAddress = null, int nPort = 0)
        {
            return false;
        }


        #region system methods

        /// <summary>
        /// Sends SYSTEM/Get with no payload and blocks up to 1000 ms; the reply DATA is decoded
        /// with Encoding.Default, so reply bytes 0x41 0x42 give "AB". Returns "Default_Name" on
        /// timeout or on any ERR other than NOERROR.
        /// </summary>
        public override string Name
        {
            get
            {
                
                //prepaire le message d'envoie
                SynchronousCommandFrame sendCommand = Tools.GetCommand(ClassCode.SYSTEM, CommandCode.Get, null);

                //envoie du message
                SynchronousResponseFrame repFrame = new SynchronousResponseFrame();
                if (Com.SendSynchronousCommandAnWaitReply(sendCommand, ref repFrame, 1000) == true)
                {
                    if (repFrame.ERR != ErrorCode.NOERROR)
                        return "Default_Name";

                    return System.Text.Encoding.Default.GetString(repFrame.DATA, 0, repFrame.DATA.Length);
                }
                else
                {
                    return "Default_Name";
                }
            }
        }
        /// <summary>
        /// Same exchange as Name with CommandCode.PARTNO; falls back to "Default_PN".
        /// </summary>
        public override string PN
        {
            get
            {
                SynchronousCommandFrame sendCommand = Tools.GetCommand(ClassCode.SYSTEM, CommandCode.PARTNO, null);

                SynchronousResponseFrame repFrame = new SynchronousResponseFrame();
                if (Com.SendSynchronousCommandAnWaitReply(sendCommand, ref repFrame, 1000) == true)
                {
                    if (repFrame.ERR != ErrorCode.NOERROR)
                        return "Default_PN";

                    return System.Text.Encoding.Default.GetString(repFrame.DATA, 0, repFrame.DATA.Length);
                }
                else
                {
                    return "Default_PN";
                }
            }
        }
        /// <summary>
        /// Same exchange as Name with CommandCode.SerialNB; falls back to "Default_SN".
        /// </summary>
        public override string SN
        {
            get
            {
                SynchronousCommandFrame sendCommand = Tools.GetCommand(ClassCode.SYSTEM, CommandCode.SerialNB, null);

                SynchronousResponseFrame repFrame = new SynchronousResponseFrame();
                if (Com.SendSynchronousCommandAnWaitReply(sendCommand, ref repFrame, 1000) == true)
                {
                    if (repFrame.ERR != ErrorCode.NOERROR)
                        return "Default_SN";

                    return System.Text.Encoding.Default.GetString(repFrame.DATA, 0, repFrame.DATA.Length);
                }
                else
                {
                    return "Default_SN";
                }
            }
        }
        /// <summary>
        /// Same exchange as Name with CommandCode.Version; falls back to "Default_Version".
        /// </summary>
        public override string Version
        {
            get
            {
                SynchronousCommandFrame sendCommand = Tools.GetCommand(ClassCode.SYSTEM, CommandCode.Version, null);

                SynchronousResponseFrame repFrame = new SynchronousResponseFrame();
                if (Com.SendSynchronousCommandAnWaitReply(sendCommand, ref repFrame, 1000) == true)
                {
                    if (repFrame.ERR != ErrorCode.NOERROR)
                        return "Default_Version";

                    return System.Text.Encoding.Default.GetString(repFrame.DATA, 0, repFrame.DATA.Length);
                }
                else
                {
                    return "Default_Version";
                }
            }
        }
        /// <summary>
        /// Uses the BlueTooth command class rather than SYSTEM and is not one of the AC_Device
        /// overrides; returns "None" on timeout or error.
        /// </summary>
        public  string BluetoothFirmVersion
        {
            get
            {
                SynchronousCommandFrame sendCommand = Tools.GetCommand(ClassCode.BlueTooth, CommandCode.Version, null);

                SynchronousResponseFrame repFrame = new SynchronousResponseFrame();
                if (Com.SendSynchronousCommandAnWaitReply(sendCommand, ref repFrame, 1000) == true)
                {
                    if (repFrame.ERR != ErrorCode.NOERROR)
                        return "None";

                    return System.Text.Encoding.Default.GetString(repFrame.DATA, 0, repFrame.DATA.Length);
                }
                else
                {
                    return "None";
                }
            }
        }
        /// <summary>
        /// Reachability probe used by init: true only when a reply arrives within 1000 ms with ERR
        /// equal to NOERROR, false on timeout or any other error code.
        /// </summary>
        public override bool DoNothing()
        {
            SynchronousCommandFrame sendCommand = Tools.GetCommand(ClassCode.SYSTEM, CommandCode.DoNothing, null);

            SynchronousResponseFrame repFrame = new SynchronousResponseFrame();
            if (Com.SendSynchronousCommandAnWaitReply(sendCommand, ref repFrame, 1000) == true)
            {
                if (repFrame.ERR != ErrorCode.NOERROR)
                    return false;

                if (repFrame.ERR == ErrorCode.NOERROR)
                    return true;
            }
            return false;
        }

        #endregion


        #region UHF

        /// <summary>
        /// These UHF methods return false without sending anything to the device.
        /// </summary>
        public override bool GetFirmwareVersion(byte btReadId)
        {
            return false;
        }
        public override bool GetReaderIdentifier(byte btReadId)
        {
            return false;
        }
        public override bool SetOutputPower(byte btReadId, byte[] btOutputPower)
        {
            return false;
        }
        public override bool GetOutputPower(byte btReadId)
        {
            return false;
        }
        public override bool SetReaderAntGroup(byte btReadId, byte groupId)
        {
            return false;
        }
        public override bool GetWorkAntenna(byte btReadId)
        {
            return false;
        }
        public override bool SetWorkAntenna(byte btReadId, byte btWorkAntenna)
        {
            return false;
        }


        #endregion
    }
}
