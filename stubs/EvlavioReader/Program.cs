// Stand-in for the EVLAVIO reader (a device, stub): a pty linked at the port name, registered in the
// registry as Windows' Plug and Play registers the USB reader, answering the SDK's frames (Reader.cs).
// Start: mono EvlavioReader.exe [--port /dev/ttyACM0] [--serial EV000001] [--boot] [--firmware V1.32] [--settings file]
// Standard input: "barcode <type> <text>", "trigger", "button <id> press|release"; "quit" or end of input unplugs it.
using MelvariaAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace EvlavioReader
{
    class Program
    {
        [DllImport("libc")] static extern int posix_openpt(int flags);
        [DllImport("libc")] static extern int grantpt(int fd);
        [DllImport("libc")] static extern int unlockpt(int fd);
        [DllImport("libc")] static extern IntPtr ptsname(int fd);
        [DllImport("libc")] static extern int open(string path, int flags);
        [DllImport("libc")] static extern int fcntl(int fd, int cmd, int arg);
        [DllImport("libc")] static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")] static extern int tcsetattr(int fd, int action, byte[] termios);
        [DllImport("libc")] static extern int symlink(string target, string link);
        [DllImport("libc")] static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern IntPtr write(int fd, byte[] buf, IntPtr count);

        const int O_RDWR = 2, O_NOCTTY = 0x100, O_NONBLOCK = 0x800, F_SETFL = 4;

        static string port = "/dev/ttyACM0", serial = "EV000001", firmware = "V1.32", settings;
        static bool boot;
        static RegistryKey usb;

        static void Main(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port") port = args[++i];
                else if (args[i] == "--serial") serial = args[++i];
                else if (args[i] == "--firmware") firmware = args[++i];
                else if (args[i] == "--settings") settings = args[++i];
                else if (args[i] == "--boot") boot = true;
            }
            if (settings == null)
                settings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, serial + ".settings");

            // la ligne série : un pty en mode brut, non bloquant côté lecteur
            int master = posix_openpt(O_RDWR | O_NOCTTY);
            grantpt(master);
            unlockpt(master);
            string slave = Marshal.PtrToStringAnsi(ptsname(master));
            byte[] termios = new byte[256];
            tcgetattr(master, termios);
            cfmakeraw(termios);
            tcsetattr(master, 0, termios);
            fcntl(master, F_SETFL, O_NONBLOCK);
            open(slave, O_RDWR | O_NOCTTY); // garde la ligne ouverte entre deux ouvertures par l'hôte
            File.Delete(port);
            if (symlink(slave, port) != 0)
            {
                Console.Error.WriteLine("Cannot create " + port);
                Environment.Exit(1);
            }

            object writing = new object();
            Reader reader = new Reader(serial, firmware, settings, frame =>
            {
                lock (writing)
                    for (int done = 0, tries = 0; done < frame.Length && tries < 200; tries++)
                    {
                        int n = (int)write(master, frame.Skip(done).ToArray(), (IntPtr)(frame.Length - done));
                        if (n > 0) done += n; else Thread.Sleep(5); // personne ne lit : la trame finit par être perdue
                    }
            });

            // branchement : la clé que Plug and Play crée pour le port COM virtuel
            usb = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Enum\USB\VID_1FC9&PID_" + (boot ? "0095" : "0094"));
            usb.DeleteSubKeyTree(serial, false);
            RegistryKey parameters = usb.CreateSubKey(serial + @"\Device Parameters");
            // PortName holds the pty link path, such as /dev/ttyACM0, where Windows stores a COM
            // port name such as COM3.
            parameters.SetValue("PortName", port);
            parameters.Flush();
            Console.CancelKeyPress += (s, e) => Unplug();
            Console.WriteLine("EVLAVIO reader " + serial + " plugged on " + port);

            new Thread(() => ReadFrames(master, reader)) { IsBackground = true }.Start();

            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                string[] words = line.Trim().Split(new[] { ' ' }, 3);
                BareCodeType type;
                byte id;
                if (words[0] == "barcode" && words.Length == 3 && Enum.TryParse(words[1], out type))
                    reader.Barcode(type, words[2]);
                else if (words[0] == "trigger")
                    reader.TriggerInventory();
                else if (words[0] == "button" && words.Length == 3 && byte.TryParse(words[1], out id) && reader.Inputs.ContainsKey(id))
                    reader.Button(id, words[2] == "press");
                else if (words[0] != "")
                    Console.Error.WriteLine("? barcode <type> <text> | trigger | button <id> press|release | quit");
            }
            Unplug();
        }

        static void Unplug()
        {
            // The device key is deleted on unplug, whereas Windows keeps a removed device's key
            // under Enum\USB, so a registry lookup here finds no entry for an unplugged reader.
            usb.DeleteSubKeyTree(serial, false);
            usb.Flush();
            File.Delete(port);
            Console.WriteLine("EVLAVIO reader " + serial + " unplugged");
            Environment.Exit(0);
        }

        // SOF 0x01, CCL, CCO, LEN (2), DATA, CRC (2, sur CCL..DATA), EOF 0x04
        static void ReadFrames(int master, Reader reader)
        {
            List<byte> buffer = new List<byte>();
            byte[] chunk = new byte[1024];
            while (true)
            {
                int n = (int)read(master, chunk, (IntPtr)chunk.Length);
                if (n <= 0)
                {
                    Thread.Sleep(2);
                    continue;
                }
                buffer.AddRange(chunk.Take(n));
                while (buffer.Count > 0)
                {
                    if (buffer[0] != (byte)FrameType.SYN)
                    {
                        buffer.RemoveAt(0);
                        continue;
                    }
                    if (buffer.Count < 5 || buffer.Count < 8 + (buffer[3] << 8 | buffer[4]))
                        break;
                    int len = buffer[3] << 8 | buffer[4];
                    byte[] frame = buffer.Take(8 + len).ToArray();
                    buffer.RemoveRange(0, 8 + len);
                    try
                    {
                        if (JalteVik.Tools.CalculCRC(frame.Skip(1).Take(4 + len).ToArray()) != (frame[5 + len] << 8 | frame[6 + len]))
                            reader.Respond(ErrorCode.CRC_ERROR);
                        else if (frame[7 + len] != 0x04)
                            reader.Respond(ErrorCode.EOF_ERROR);
                        else
                            reader.Handle((ClassCode)frame[1], (CommandCode)frame[2], frame.Skip(5).Take(len).ToArray());
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine(e);
                        reader.Respond(ErrorCode.INVALID_PARAMETER);
                    }
                }
            }
        }
    }
}
