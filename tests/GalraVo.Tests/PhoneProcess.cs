using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace GalraVo.Tests
{
    /// <summary>
    /// The phone program (stubs/Device) in a process of its own, as a user runs it: each start is a
    /// fresh app, as on a phone. Commands go to its input; each answer ends with an empty line.
    /// </summary>
    public sealed class PhoneProcess : IDisposable
    {
        private readonly Process _process;

        public PhoneProcess(string server, string folder)
        {
            var dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "GalraVo.sln")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            var build = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            var start = new ProcessStartInfo("dotnet", Path.Combine(dir, "stubs", "Device", "bin", build.Parent.Name, build.Name, "Device.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
                UseShellExecute = false
            };
            start.Environment["GALRAVO_SERVER"] = server;
            start.Environment["GALRAVO_PHONE_DIR"] = folder;
            _process = Process.Start(start);
            _process.StandardInput.AutoFlush = true;
            LastScreen = Read();
        }

        /// <summary>What the app opened outside itself (browser, store, dialer, settings).</summary>
        public List<string> Opened { get; } = new List<string>();

        public string LastScreen { get; private set; }

        public string Screen() => Send("show");

        public string Type(string name, string text) => Send($"type {name} {text}");

        public string Tap(string nameOrText) => Send("tap " + nameOrText);

        public string Swipe(string nameOrText) => Send("swipe " + nameOrText);

        public string Drag(string nameOrText, int index) => Send($"drag {nameOrText} {index}");

        public string Back() => Send("back");

        /// <summary>Switches the phone's network "off" or "on".</summary>
        public string Network(string state) => Send("network " + state);

        public string Wait(double seconds) => Send(FormattableString.Invariant($"wait {seconds}"));

        private string Send(string command)
        {
            _process.StandardInput.WriteLine(command);
            return LastScreen = Read();
        }

        private string Read()
        {
            var text = new StringBuilder();
            string line;
            while ((line = _process.StandardOutput.ReadLine()) != null && line.Length > 0)
            {
                if (line.StartsWith("[phone]"))
                    Opened.Add(line);
                else
                    text.AppendLine(line);
            }
            if (line == null)
                throw new InvalidOperationException("the phone stopped:\n" + text);
            return text.ToString();
        }

        public void Dispose()
        {
            try
            {
                _process.StandardInput.WriteLine("quit");
                if (!_process.WaitForExit(5000))
                    _process.Kill(true);
            }
            catch (InvalidOperationException)
            {
            }
            _process.Dispose();
        }
    }
}
