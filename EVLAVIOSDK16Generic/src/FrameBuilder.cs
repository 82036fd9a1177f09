/*
 * Rebuilds reply frames from a byte stream, one byte per call. A frame on the wire is SOF, ERR,
 * LEN MSB, LEN LSB, LEN data bytes, CRC MSB, CRC LSB and EOF, with the CRC taken over ERR, both
 * LEN bytes and DATA. FrameBuilder.Add walks a state machine that keeps the partial frame in
 * repFrame and checks that each byte arrives within the timeout of the previous accepted one. It
 * raises validFrameReceived for a complete frame, or invalidFrameReceived with the partial frame
 * on a bad start byte, CRC, end byte or timeout, after which the state returns to 0 for a new
 * frame.
 */
using System;
using System.Collections.Generic;
using MelvariaAPI;
namespace JalteVik
{
    /// <summary>
    /// Holds one frame as received; the constructor zeroes every byte field and gives DATA an empty
    /// list.
    /// </summary>
    public class ResponseFrame
    {
        // Octet de debut de trame
        public byte SOF;
        // Erreur - 00
        public byte ERR;
        // Champ de longueur
        public byte LEN_MSB;
        public byte LEN_LSB;
        // DATA
        public List<byte> DATA;
        // CRC - calculé sur ERR, LEN et DATA
        public byte CRC_MSB;
        public byte CRC_LSB;
        // EOT (End Of Transmission) - 04
        public byte EOF;

        public ResponseFrame()
        {
            SOF = 0;
            ERR = 0;
            LEN_MSB = 0;
            LEN_LSB = 0;
            DATA = new List<byte>();
            CRC_MSB = 0;
            CRC_LSB = 0;
            EOF = 0;
        }

        /// <summary>
        /// Joins the two length bytes: BitConverter reads {LSB, MSB} with the first byte as low on
        /// a little-endian machine, so MSB 0x01 and LSB 0x02 give 0x0102 = 258. The cast keeps the
        /// bit pattern, so MSB 0x80 with LSB 0x00 gives 32768 rather than a negative value.
        /// </summary>
        public ushort GetLEN()
        {
            return (ushort)(BitConverter.ToInt16(new byte[] { LEN_LSB, LEN_MSB }, 0));
        }
        /// <summary>
        /// Joins the CRC bytes the same way GetLEN joins the length bytes.
        /// </summary>
        public ushort GetCRC()
        {
            return (ushort)(BitConverter.ToInt16(new byte[] { CRC_LSB, CRC_MSB }, 0));
        }

        /// <summary>
        /// Serializes in wire order; for a frame cut short, fields not yet received come out as
        /// zeros.
        /// </summary>
        public byte[] toByteArray()
        {
            List<byte> array = new List<byte>();

            array.Add(this.SOF);
            array.Add(this.ERR);
            array.Add(this.LEN_MSB);
            array.Add(this.LEN_LSB);

            foreach (var item in DATA)
            {
                array.Add(item);
            }

            array.Add(CRC_MSB);
            array.Add(CRC_LSB);
            array.Add(EOF);

            return array.ToArray();
        }

        /// <summary>
        /// The bytes the CRC covers: ERR, both LEN bytes and DATA, without SOF, CRC or EOF.
        /// </summary>
        public byte[] GetCRCRequirement()
        {
            List<byte> array = new List<byte>();

            array.Add(this.ERR);
            array.Add(this.LEN_MSB);
            array.Add(this.LEN_LSB);

            foreach (var item in DATA)
            {
                array.Add(item);
            }

            return array.ToArray();
        }


    }

    internal class FrameBuilder
    {
        public delegate void FrameValided(ResponseFrame responseFrame);
        public event FrameValided validFrameReceived;
        public delegate void FrameInvalided(ResponseFrame responseFrame);
        public event FrameInvalided invalidFrameReceived;

        /// <summary>
        /// Private so a builder cannot be made without a timeout.
        /// </summary>
        private FrameBuilder()
        {
        }

        /// <summary>
        /// timeout is in milliseconds; the first byte of a frame is taken without a time check, so
        /// the startDelta set here only matters from the ERR byte on.
        /// </summary>
        public FrameBuilder(int timeout)
        {
            //Creation des variable interne
            repFrame = new ResponseFrame();
            state = 0;
                timeOut = new TimeSpan(0, 0, 0, 0, timeout);
            startDelta = DateTime.Now;
        }


        private ResponseFrame repFrame;
        /// <summary>
        /// 0 starts a frame, 1 checks SOF, 3 to 11 take and check the remaining fields, 12 and 13
        /// finish a valid frame, and 90, 100, 110 and 1000 are the error states.
        /// </summary>
        private int state;
        private TimeSpan timeOut;
        /// <summary>
        /// Time of the last accepted byte; CheckTime measures from it and CleanTime resets it.
        /// </summary>
        private DateTime startDelta;

        /// <summary>
        /// Consumes one byte per call: continue or break hands the same byte on to the next state,
        /// and return ends the call. Returns false when this byte completes a bad SOF, CRC or EOF
        /// frame and true for an accepted byte, including the final EOF; after a timeout the result
        /// is that of the same byte taken as a new SOF.
        /// </summary>
        public bool Add(byte b)
        {
            while (true)
            {
                switch (state)
                {
                    // The byte is stored as SOF, and break re-enters the loop so case 1 checks
                    // that same byte.
                    case 0://initialisation du builder
                    repFrame = new ResponseFrame();
                    repFrame.SOF = b;
                    state = 1;
                    break;
                    case 1://attente de reception du SOF

                    if (b == (byte)FrameType.SYN||b == (byte)FrameType.ASY)//premiere frame
                    {
                        state = 3;
                            CleanTime();
                        return true;
                    }
                    else
                    {
                        // A byte that is neither SYN nor ASY is reported as a bad frame and
                        // discarded.
                        state = 100;
                            System.Console.WriteLine("no SOF : " + b.ToString());
                            continue;
                    }

                        case 3://reception de ERR
                    if (CheckTime())
                    {
                        repFrame.ERR = b;
                        state = 4;
                        CleanTime();
                        return true;
                    }
                    else
                    {
                        state = 1000;//timeout
                        continue;
                    }

                        case 4://reception LEN_MSB
                    if (CheckTime())
                    {
                        repFrame.LEN_MSB = b;
                        state = 5;
                            CleanTime();
                        return true;
                    }
                    else
                    {
                        state = 1000;//timeout
                        continue;
                    }
                    case 5://Reception LEN_LSB
                    if (CheckTime())
                    {
                        repFrame.LEN_LSB = b;
                        state = 6;
                            CleanTime();
                            return true;
                    }
                    else
                    {
                        state = 1000;//timeout
                        continue;
                    }

                        case 6://reception DATA
                    // Once DATA holds LEN bytes, the current byte is not data and falls through to
                    // state 7 as CRC_MSB: with LEN 0 the byte right after LEN_LSB is CRC_MSB, with
                    // LEN 3 the fourth byte after it is.
                    if (repFrame.DATA.Count < repFrame.GetLEN())
                    {
                        if (CheckTime())
                        {
                            repFrame.DATA.Add(b);
                            state = 6;
                            CleanTime();
                            return true;
                        }
                        else
                        {
                            state = 1000;//timeout
                            continue;
                        }
                    }
                    state = 7;
                    continue;

                    case 7://Reception CRC_MSB
                    if (CheckTime())
                    {
                        repFrame.CRC_MSB = b;
                        state = 8;
                            CleanTime();
                            return true;
                    }
                    else
                    {
                        state = 1000;//timeout
                        continue;
                    }
                        case 8://reception CRC_LSB
                    if (CheckTime())
                    {
                        repFrame.CRC_LSB = b;
                        // The same call goes on to the CRC check, so a bad CRC is reported on the
                        // CRC_LSB byte and the byte that follows starts a new frame.
                        state = 9;
                            CleanTime();
                            continue;
                    }
                    else
                    {
                        state = 1000;//timeout
                        continue;
                    }
                    case 9://test du CRC
                    ushort newcrc = Tools.CalculCRC(repFrame.GetCRCRequirement());
                    ushort oldcrc = repFrame.GetCRC();
                    if (newcrc == oldcrc)
                    {
                        state = 10;
                            CleanTime();
                            return true;
                    }
                    else
                    {
                        state = 90;
                        continue;
                    }
                        case 10://Reception EOF
                    if (CheckTime())
                    {
                        // The EOF byte is stored and checked against 0x04 in the same call; a
                        // match raises validFrameReceived and returns to state 0 before returning
                        // true.
                        repFrame.EOF = b;
                        state = 11;
                            CleanTime();
                            continue;
                    }
                    else
                    {
                        state = 1000;//timeout
                        continue;
                    }
                        
                        case 11://test du EOF
                    if (repFrame.EOF == 0x04)
                    {
                        state = 12;
                        continue;
                    }
                    else
                    {
                        state = 110;
                        continue;
                    }
                        case 12://valid
                    ValidFrameBuilt(repFrame);
                    state = 13;
                    continue;

                        case 13:
                    state = 0;
                    return true;

                        case 90://bad CRC
                    Console.WriteLine("BaseFrame : Erreur dans le CRC");
                    SentBadFrameReceived(repFrame);
                    state = 0;
                    return false;

                        case 100://bad SOF
                    Console.WriteLine("BaseFrame : Erreur dans le SOF");
                    SentBadFrameReceived(repFrame);
                    state = 0;
                    return false;

                        case 110://bad EOF
                    Console.WriteLine("BaseFrame : Erreur dans le EOF");
                    SentBadFrameReceived(repFrame);
                    state = 0;
                    return false;

                        // Reached when a byte came later than timeOut after the previous accepted
                        // one; the partial frame is reported before restarting.
                        case 1000://timeout
                    Console.WriteLine("BaseFrame : Timeout");
                    SentBadFrameReceived(repFrame);
                    state = 0;//l'octet reçu après le timeout commence une nouvelle trame
                    continue;
                }
            }
        }

        private bool CheckTime()
        {
            if (DateTime.Now - startDelta < timeOut)
                return true;
            else
                return false;
        }

        private void CleanTime()
        {
            startDelta = DateTime.Now;
        }

        /// <summary>
        /// Both raise helpers check for subscribers first; handlers run synchronously inside Add,
        /// on the thread feeding the bytes.
        /// </summary>
        private void ValidFrameBuilt(ResponseFrame responseFrame)
        {
            if (validFrameReceived != null)
                validFrameReceived(responseFrame);
        }
        private void SentBadFrameReceived(ResponseFrame responseFrame)
        {
            if (invalidFrameReceived != null)
                invalidFrameReceived(responseFrame);
        }
    }
}
