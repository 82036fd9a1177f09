/*
 * Carries command and event frames between the host and the reader over a serial port opened at
 * 115200 baud, 8 data bits, no parity and one stop bit. Incoming bytes go from the port's
 * DataReceived handler, or from a polling thread under Mono, into a FrameBuilder. The builder's
 * valid and invalid frame events become this class's synchronous-response, asynchronous-event and
 * invalid-frame events. A synchronous exchange clears one shared reply slot, writes the command,
 * then polls the slot until the response handler fills it or the timeout ends. init must succeed
 * before any send, and close releases the port and the USB removal watcher.
 */
using MelvariaAPI;
using System;
using System.IO.Ports;
using System.Threading;

namespace JalteVik
{
    public class Com_VCP : AC_Com
    {
        #region Variables globales
        private SerialPort serialPort;
        private FrameBuilder frameConstructor;
        /// <summary>
        /// Longest gap in milliseconds allowed between two bytes of one frame; FrameBuilder reports
        /// the partial frame and restarts when it is exceeded.
        /// </summary>
        private readonly int timeOutBetweenByte = 1000;

        /// <summary>
        /// Single reply slot: isValid is cleared before each command is written and set when a
        /// synchronous frame arrives, so the sender only takes a reply that came after its own
        /// command.
        /// </summary>
        struct LastSyncReponse
        {
            public SynchronousResponseFrame repFrame;
            public bool isValid;
        }

        /// <summary>
        /// Being a struct field, its members are written in place on this instance; the receive
        /// path writes it and the sending thread reads it.
        /// </summary>
        private LastSyncReponse lastSyncReponse;
        /// <summary>
        /// Serializes the wait-for-reply method, so only one command at a time uses the single
        /// reply slot.
        /// </summary>
        private readonly object sendLock = new object();
        /// <summary>
        /// Stays null when the watcher cannot be created; close checks for that.
        /// </summary>
        private USBListenner usbListenner;

        #endregion
        #region Events
        public override event DisconnectedDevice DisconnectedDeviceEvent;
        public override event SynchronousCommandSent SynchronousCommandEventSent;
        public override event SynchronousResponseReceived SynchronousResponseFrameReceived;
        public override event AsynchronousFrameReceived AsynchronousEventInformationFrameReceived;
        public override event InvalidFrameReceived InvalidFrameInformationReceived;
        #endregion

        ~Com_VCP()
        {
            if (serialPort != null)
                if (serialPort.IsOpen == true)
                {
                    serialPort.Close();
                    serialPort.Dispose();
                }
        }

        #region AC_Com override
        /// <summary>
        /// Returns false, with no handler wired, if the port cannot be opened; otherwise wires the
        /// receive chain and returns true.
        /// </summary>
        public bool init(ComType comType, string portName)
        {
            try
            {
                serialPort = new SerialPort(portName, 115200, Parity.None, 8, StopBits.One);
                serialPort.Open();
            }
            catch (Exception)
            {
                return false;
            }

            // The builder must exist before DataReceived is hooked, because the handler feeds
            // every received byte into it.
            frameConstructor = new FrameBuilder(timeOutBetweenByte);
            frameConstructor.validFrameReceived += FrameValidedMethod;
            frameConstructor.invalidFrameReceived += FrameInvalidedMethod;
            // Subscribing to its own event is what fills the reply slot, whether or not outside
            // code subscribes.
            SynchronousResponseFrameReceived += SynchronousResponseReceivedMethod;
            AsynchronousEventInformationFrameReceived += AsynchronousResponseReceivedMethod;
            serialPort.DataReceived += DataReceivedHandler;

            //Mono ne déclenche jamais DataReceived : un thread lui passe les octets en attente
            if (Type.GetType("Mono.Runtime") != null)
            {
                // The thread polls this local copy every 2 ms and stops once close shuts the port;
                // exceptions inside the loop are swallowed so polling goes on until IsOpen is
                // false.
                SerialPort port = serialPort;
                new Thread(() =>
                {
                    while (port.IsOpen)
                    {
                        try
                        {
                            if (port.BytesToRead > 0)
                                DataReceivedHandler(port, null);
                        }
                        catch { }
                        Thread.Sleep(2);
                    }
                }) { IsBackground = true }.Start();
            }

            //System.Management n'est pas implémenté sous Mono : pas de détection du retrait
            try
            {
                // If the listener throws NotImplementedException, usbListenner stays null and
                // device removal is not reported.
                usbListenner = new USBListenner();
                usbListenner.AddRemoveUSBHandler(USBDisconnected);
            }
            catch (NotImplementedException) { }

            return true;
        }

        /// <summary>
        /// Leaves the port alone when it was never opened or is already closed, then detaches and
        /// stops the USB watcher if one was created.
        /// </summary>
        public override void close()
        {
            if (serialPort != null)
                if (serialPort.IsOpen == true)
                {
                    serialPort.Close();
                    serialPort.Dispose();
                }
            if (usbListenner != null && usbListenner.watchingObject != null)
            {
                usbListenner.watchingObject.EventArrived -= USBDisconnected;
                usbListenner.watchingObject.Stop();
            }
        }

        /// <summary>
        /// Runs on USB removal; writing an empty string probes this port, and only if the write
        /// throws is DisconnectedDeviceEvent raised, so removing another USB device raises nothing.
        /// </summary>
        public void USBDisconnected(object sender, EventArgs e)
        {
            try
            {
                serialPort.Write("");
            }
            catch
            {
                if (DisconnectedDeviceEvent != null)
                    DisconnectedDeviceEvent(this);
            }
        }

        #endregion

        #region réception des trames
        /// <summary>
        /// Snapshots BytesToRead and loops because Read may return fewer bytes than asked, e.g. 12
        /// pending bytes read as 8 then 4. Bytes are then fed one at a time, and feeding stops at
        /// the first byte for which Add reports a bad frame, so the rest of that batch is dropped.
        /// </summary>
        private void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            if (serialPort.IsOpen == false)
                return;

            byte[] indata = new byte[serialPort.BytesToRead];
            int i = 0;
            while (i < indata.Length)
            {
                int number = serialPort.Read(indata, i, indata.Length - i);
                i += number;
            }
            for (int val = 0; val < indata.Length; val++)
                if (!frameConstructor.Add(indata[val]))
                    break;
        }


        public delegate void FrameValided(ResponseFrame responseFrame);
        /// <summary>
        /// Dispatches on the start byte: SYN frames become SynchronousResponseFrame with ERR read
        /// as an ErrorCode, ASY frames become AsynchronousFrame with the same byte read as the
        /// event code. LEN and CRC are joined from their two bytes and DATA is copied to an array;
        /// any other start byte raises nothing.
        /// </summary>
        private void FrameValidedMethod(ResponseFrame responseFrame)
        {

            if (responseFrame.SOF == (byte)FrameType.SYN)
            {
                SynchronousResponseFrame sendFrame = new SynchronousResponseFrame
                {
                    SOF = responseFrame.SOF,
                    ERR = (ErrorCode)responseFrame.ERR,
                    LEN = responseFrame.GetLEN(),
                    DATA = responseFrame.DATA.ToArray(),
                    CRC = responseFrame.GetCRC(),
                    EOF = responseFrame.EOF
                };
                if (SynchronousResponseFrameReceived != null)
                    SynchronousResponseFrameReceived(sendFrame);
            }
            else if (responseFrame.SOF == (byte)FrameType.ASY)
            {
                AsynchronousFrame sendFrame = new AsynchronousFrame
                {
                    STX = responseFrame.SOF,
                    AEI = (AsynchronousEventInformation)responseFrame.ERR,
                    LEN = responseFrame.GetLEN(),
                    DATA = responseFrame.DATA.ToArray(),
                    CRC = responseFrame.GetCRC(),
                    EOF = responseFrame.EOF
                };
                if (AsynchronousEventInformationFrameReceived != null)
                    AsynchronousEventInformationFrameReceived(sendFrame);
            }
        }
        /// <summary>
        /// Forwards the frame as collected so far, so a frame cut short is reported with zeros in
        /// the fields not yet received.
        /// </summary>
        private void FrameInvalidedMethod(ResponseFrame frame)
        {
            if (InvalidFrameInformationReceived != null)
                InvalidFrameInformationReceived(frame.toByteArray());
        }
        #endregion

        /// <summary>
        /// Stores the frame and then sets isValid; setting the flag is what ends the polling loop
        /// in the wait-for-reply method.
        /// </summary>
        public void SynchronousResponseReceivedMethod(SynchronousResponseFrame frame)
        {
            lastSyncReponse.repFrame = frame;
            lastSyncReponse.isValid = true;

            if (Tools.DEBUG_MODE == true)
                Console.WriteLine("SynchronousResponse got Received : " + BitConverter.ToString(Tools.ToByteArray(frame)));
        }
        public void AsynchronousResponseReceivedMethod(AsynchronousFrame frame)
        {
            if (Tools.DEBUG_MODE == true)
                Console.WriteLine("AsynchronousFrame got received : " + BitConverter.ToString(Tools.ToByteArray(frame)));
        }

        /// <summary>
        /// Clears the reply flag first so a late reply to an earlier command is not taken for this
        /// one, and discards both port buffers so pending bytes are dropped before writing. Returns
        /// false without writing or raising SynchronousCommandEventSent when the port is closed.
        /// </summary>
        private bool SendSynchronousCommand(SynchronousCommandFrame CommandFrame)
        {
            byte[] bytes = Tools.ToByteArray(CommandFrame);

            lastSyncReponse.isValid = false;

            if (Tools.DEBUG_MODE == true)
                Console.WriteLine("Message Sent : " + BitConverter.ToString(bytes));

            if (serialPort.IsOpen)
            {
                serialPort.DiscardOutBuffer();
                serialPort.DiscardInBuffer();
                serialPort.Write(bytes, 0, bytes.Length);
            }
            else
                return false;

            //synchronous call
            if (SynchronousCommandEventSent != null)
                SynchronousCommandEventSent(CommandFrame);

            return true;
        }


        //Do not call this command in a asynchronous context
        /// <param name="CommandFram">this is the command to send</param>
        /// <param name="ResponseFrame">this is the response received</param>
        /// <param name="Timeout">this is the time for waiting</param>
        /// <returns>true if an answer come, false otherwise</returns>
        public override bool SendSynchronousCommandAnWaitReply(SynchronousCommandFrame CommandFram, ref SynchronousResponseFrame ResponseFrame, int Timeout)
        {
            // Holds sendLock for the whole exchange, writes the command, then spins on the reply
            // flag until Timeout milliseconds pass; with Timeout 1000 it returns false if no
            // synchronous frame arrives within one second. When the port is closed nothing is
            // written and the loop runs until the timeout.
            lock (sendLock)
            {
                SendSynchronousCommand(CommandFram);

                DateTime start = DateTime.Now;
                TimeSpan timeOut = new TimeSpan(0, 0, 0, 0, Timeout);

                while (DateTime.Now - start < timeOut)
                {
                    if (lastSyncReponse.isValid)
                    {
                        ResponseFrame = lastSyncReponse.repFrame;
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
