using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace EVLAVIO.Tests
{
    // Démarre le lecteur de remplacement (stubs/EvlavioReader) sur un port, comme un lecteur branché
    public class ReaderStub : IDisposable
    {
        public readonly string Port, Serial, SettingsFile;
        Process process;

        public ReaderStub() : this("/dev/ttyACM5", "TEST0001") { }

        internal ReaderStub(string port, string serial, string options = "", string settingsFile = null)
        {
            Port = port;
            Serial = serial;
            // Each stub gets its own settings file unless one is passed. Passing an existing file
            // boots the stub with what was saved there.
            SettingsFile = settingsFile ?? Path.Combine(Path.GetTempPath(), serial + "-" + Guid.NewGuid() + ".settings");
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EvlavioReader.exe");
            process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" --port " + port + " --serial " + serial + " --settings " + SettingsFile + " " + options)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            // Waits for the stub's first line, so the port exists before the caller opens it.
            process.StandardOutput.ReadLine(); // "... plugged on <port>"
        }

        public void Send(string line)
        {
            // Each line is an event the stub plays: a barcode, a trigger, a button press or
            // release.
            process.StandardInput.WriteLine(line);
            process.StandardInput.Flush();
        }

        [DllImport("libc")] static extern int kill(int pid, int sig);

        // le lecteur ne répond plus (SIGSTOP), sans être débranché, puis reprend (SIGCONT)
        public void Freeze(bool frozen)
        {
            kill(process.Id, frozen ? 19 : 18);
        }

        // débranche le lecteur : fin de l'entrée standard
        public void Dispose()
        {
            process.StandardInput.Close();
            process.WaitForExit(10000);
        }
    }
}
