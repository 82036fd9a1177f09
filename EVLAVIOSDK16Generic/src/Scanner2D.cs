/*
 * Drives the 2D barcode scanner through a shared AC_Com. A barcode arrives either as the reply to
 * an INVENTORY Start command in ReadBarcode or as an unsolicited SCAN_BARECODE event frame, which
 * is re-raised as AsynchronousBarcodeReceived. Both paths decode DATA the same way, first byte as
 * barcode type and the rest as payload. ReadTimeout reads and writes a 16-bit value sent most
 * significant byte first, and Init must run before any other member since they all use the stored
 * link.
 */
using MelvariaAPI;
using System;


namespace JalteVik
{
    public class Scanner2D : AC_2DScanner
    {
        private AC_Com com = null;

        public override event AsynchronousBarcodeRead AsynchronousBarcodeReceived;

        /// <summary>
        /// Stores the link and subscribes to its asynchronous frames; returns true in every case.
        /// </summary>
        public override bool Init(AC_Com com)
        {
            this.com = com;
            com.AsynchronousEventInformationFrameReceived += AsynchronousFrameReceivedMethode;
            return true;
        }

        public override UInt16 ReadTimeout
        {
            get
            {
                SynchronousCommandFrame sendCommand = Tools.GetCommand(ClassCode.INVENTORY, CommandCode.Get, null);

                SynchronousResponseFrame repFrame = new SynchronousResponseFrame();
                if (com.SendSynchronousCommandAnWaitReply(sendCommand, ref repFrame, 2000) == true)
                {
                    // A device error gives 0, while no reply within 2000 ms throws
                    // TimeoutException.
                    if (repFrame.ERR != ErrorCode.NOERROR)
                        return 0;

                    // DATA arrives most significant byte first; reversing it suits BitConverter on
                    // a little-endian machine, so {0x07, 0xD0} becomes {0xD0, 0x07} and reads as
                    // 2000.
                    Array.Reverse(repFrame.DATA);
                    return BitConverter.ToUInt16(repFrame.DATA, 0);
                }
                else
                {
                    throw new TimeoutException("Time Out on ReadTimeOut.Get");
                }
            }

            set
            {
                // Mirror of the getter: 2000 gives {0xD0, 0x07} from GetBytes on a little-endian
                // machine and is sent as {0x07, 0xD0}. Throws on no reply within 1000 ms or on any
                // error code.
                byte[] val = BitConverter.GetBytes(value);
                Array.Reverse(val);

                SynchronousCommandFrame sendCommand = Tools.GetCommand(ClassCode.INVENTORY, CommandCode.Set, val);

                SynchronousResponseFrame repFrame = new SynchronousResponseFrame();
                if (com.SendSynchronousCommandAnWaitReply(sendCommand, ref repFrame, 1000) == false)
                    throw new TimeoutException("Time Out on ReadTimeOut.Set");
                if (repFrame.ERR != ErrorCode.NOERROR)
                    throw new InvalidOperationException("Error " + repFrame.ERR + " on ReadTimeOut.Set");
            }
        }

        public override FullBareCode ReadBarcode()
        {
            // Reads ReadTimeout from the device first, so this costs an extra exchange and can
            // throw TimeoutException from that getter.
            return ReadBarcode(ReadTimeout);
        }
        /// <summary>
        /// Waits Timeout + 1 ms for the reply, e.g. 2001 ms for a timeout of 2000; no reply or an
        /// error code gives NO_FOUND with null Data.
        /// </summary>
        public override FullBareCode ReadBarcode(int Timeout)
        {
            FullBareCode codeReceived;

            SynchronousCommandFrame sendCommand = Tools.GetCommand(ClassCode.INVENTORY, CommandCode.Start);

            SynchronousResponseFrame repFrame = new SynchronousResponseFrame();
            if (com.SendSynchronousCommandAnWaitReply(sendCommand, ref repFrame, Timeout + 1) == true)
            {
                if (repFrame.ERR != ErrorCode.NOERROR)
                {
                    codeReceived.Type = BareCodeType.NO_FOUND;
                    codeReceived.Data = null;
                    return codeReceived;
                }

                // A type byte and at least one payload byte are needed; an unknown type byte gives
                // INVALID_DATA but the payload is still copied, so DATA {type, 0x41, 0x42} yields
                // Data {0x41, 0x42}.
                if (repFrame.DATA.Length >= 2)
                {
                    if (Enum.IsDefined(typeof(BareCodeType), (int)(repFrame.DATA[0])) == true)
                        codeReceived.Type = (BareCodeType)repFrame.DATA[0];
                    else
                        codeReceived.Type = BareCodeType.INVALID_DATA;

                    codeReceived.Data = new byte[repFrame.DATA.Length - 1];
                    for (int i = 1; i < repFrame.DATA.Length; i++)
                        codeReceived.Data[i - 1] = repFrame.DATA[i];
                }
                else
                {
                    codeReceived.Type = BareCodeType.NO_FOUND;
                    codeReceived.Data = null;
                }
                return codeReceived;
            }
            else
            {
                codeReceived.Type = BareCodeType.NO_FOUND;
                codeReceived.Data = null;
                return codeReceived;
            }
        }

        /// <summary>
        /// Runs on the thread that raises the link's asynchronous event; frames with any other
        /// event code are ignored, and decoding matches ReadBarcode.
        /// </summary>
        public void AsynchronousFrameReceivedMethode(AsynchronousFrame frame)
        {
            if (frame.AEI == AsynchronousEventInformation.SCAN_BARECODE)
            {
                FullBareCode codeReceived;

                if (frame.DATA.Length >= 2)
                {
                    if (Enum.IsDefined(typeof(BareCodeType), (int)(frame.DATA[0])) == true)
                        codeReceived.Type = (BareCodeType)frame.DATA[0];
                    else
                        codeReceived.Type = BareCodeType.INVALID_DATA;

                    codeReceived.Data = new byte[frame.DATA.Length - 1];
                    for (int i = 1; i < frame.DATA.Length; i++)
                        codeReceived.Data[i - 1] = frame.DATA[i];
                }
                else
                {
                    codeReceived.Type = BareCodeType.NO_FOUND;
                    codeReceived.Data = null;
                }

                if (AsynchronousBarcodeReceived != null)
                    AsynchronousBarcodeReceived(codeReceived);
            }
        }
    }
}
