/*
 * Turns the four frame types into byte arrays and builds synchronous command frames with a
 * checksum. Each array is laid out as start byte, code bytes, 16-bit length, payload, 16-bit CRC
 * and end byte. GetCommand fills a frame with a zero CRC and passes it to GetCRCRequirement, which
 * returns the class, command, length and payload bytes. CalculCRC computes the CRC over those
 * bytes, so the start and end bytes are not covered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using MelvariaAPI;

namespace JalteVik
{
    public class Tools
    {
        public static bool DEBUG_MODE = false;

        public static byte[] ToByteArray(SynchronousCommandFrame frame)
        {
            // On a little-endian host, index 1 of BitConverter.GetBytes is the high byte, so the
            // length is written most significant byte first; for example, LEN 0x0102 gives 0x01
            // and then 0x02.
            List<byte> tab = new List<byte>()
            {
                frame.SOF,
                (byte)frame.CCL,
                (byte)frame.CCO,
                BitConverter.GetBytes(frame.LEN)[1],
                BitConverter.GetBytes(frame.LEN)[0],
            };

            // A null payload gives a frame with only the header, the CRC and the end byte.
            if (frame.DATA != null)
            {
                foreach (byte data in frame.DATA)
                {
                    tab.Add(data);
                }
            }

            // The CRC uses the same high-then-low byte order as the length.
            tab.Add(BitConverter.GetBytes(frame.CRC)[1]);
            tab.Add(BitConverter.GetBytes(frame.CRC)[0]);
            tab.Add(frame.EOF);

            return tab.ToArray();
        }
        public static byte[] ToByteArray(AsynchronousFrame frame)
        {
            List<byte> tab = new List<byte>()
            {
                frame.STX,
                (byte)frame.AEI,
                BitConverter.GetBytes(frame.LEN)[1],
                BitConverter.GetBytes(frame.LEN)[0],
            };

            foreach (byte data in frame.DATA)
            {
                tab.Add(data);
            }

            tab.Add(BitConverter.GetBytes(frame.CRC)[1]);
            tab.Add(BitConverter.GetBytes(frame.CRC)[0]);
            tab.Add(frame.EOF);

            return tab.ToArray();
        }
        public static byte[] ToByteArray(SynchronousResponseFrame frame)
        {
            List<byte> tab = new List<byte>()
            {
                frame.SOF,
                (byte)frame.ERR,
                BitConverter.GetBytes(frame.LEN)[1],
                BitConverter.GetBytes(frame.LEN)[0]
            };

            foreach (byte data in frame.DATA)
            {
                tab.Add(data);
            }
            tab.Add(BitConverter.GetBytes(frame.CRC)[1]);
            tab.Add(BitConverter.GetBytes(frame.CRC)[0]);

            tab.Add(frame.EOF);

            return tab.ToArray();
        }
        public static byte[] ToByteArray(ResponseFrame frame)
        {
            // ResponseFrame already holds its length and CRC as separate bytes, so they are copied
            // as they are.
            List<byte> tab = new List<byte>()
            {
                frame.SOF,
                frame.ERR,
                frame.LEN_MSB,
                frame.LEN_LSB
            };

            foreach (byte data in frame.DATA)
            {
                tab.Add(data);
            }

            tab.Add(frame.CRC_MSB);
            tab.Add(frame.CRC_LSB);

            tab.Add(frame.EOF);

            return tab.ToArray();
        }

        /// <summary>
        /// The CRC is a reflected 16-bit CRC: the register starts at 0xFFFF, uses polynomial 0x8408
        /// and has no final XOR. An empty array returns 0xFFFF.
        /// </summary>
        public static ushort CalculCRC(byte[] arrays)
        {
            int _Preset = 0xffff;
            ushort _Polynomial = 0x8408;
            uint _CRC = (UInt32)_Preset;

            for (int i = 0; i < arrays.Length; i++)
            {
                // Each byte is XORed into the low end of the register and then shifted out one bit
                // at a time, least significant bit first.
                _CRC ^= arrays[i];

                for (int j = 0; j < 8; j++)
                {
                    if ((_CRC & 1) != 0)
                    {
                        _CRC = (_CRC >> 1) ^ _Polynomial;
                    }
                    else
                    {
                        _CRC >>= 1;
                    }
                }
            }

            return (ushort)_CRC;
        }
        public static byte[] GetCRCRequirement(SynchronousCommandFrame scf)
        {
            // LEN must equal the length of DATA. A longer DATA runs past the array, and a shorter
            // one leaves trailing zero bytes in the CRC input.
            byte[] result = new byte[4 + scf.LEN];
            byte[] len = BitConverter.GetBytes(scf.LEN);

            result[0] = (byte)scf.CCL;
            result[1] = (byte)scf.CCO;
            result[2] = len[1];
            result[3] = len[0];

            int i = 0;
            foreach (byte data in scf.DATA)
            {
                result[4 + i] = data;
                i++;
            }

            return result;
        }
        public static SynchronousCommandFrame GetCommand(ClassCode classgroup, CommandCode command, byte[] data = null)
        {
            // A null payload becomes empty, so LEN is 0 and the CRC covers only the four header
            // bytes.
            if (data == null)
                data = new byte[0];

            SynchronousCommandFrame scf = new SynchronousCommandFrame
            {
                SOF = (byte)FrameType.SYN,
                CCL = classgroup,
                CCO = command,
                LEN = (ushort)data.Length,
                DATA = data,
                CRC = 0x0000,
                EOF = 0x04
            };

            // The CRC is filled in only after the frame is built, because GetCRCRequirement reads
            // the frame's own fields.
            byte[] forCrcTab = GetCRCRequirement(scf);

            scf.CRC = CalculCRC(forCrcTab);

            return scf;
        }
        public static byte[] FuseByteArray(byte[] arrayA, byte[] arrayB)
        {
            byte[] a = new byte[arrayA.Length + arrayB.Length];

            Array.Copy(arrayA, a, arrayA.Length);
            // The second array is copied right after the first; for example, {1,2} and {3} give
            // {1,2,3}.
            Array.Copy(arrayB, 0, a, arrayA.Length, arrayB.Length);

            return a;
        }
    }
}
