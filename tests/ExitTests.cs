using System.Diagnostics;
using System.IO;
using Xunit;

namespace PriveZa
{
    public class ExitTests
    {
        [Fact]
        public void PageExitEndsTheProgram()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string page = Path.Combine(dir, "exit.html");
            File.WriteAllText(page, "<html><body><p>退出</p><script>bound.jsInvokeExit('');</script></body></html>");
            int port;
            Process server = MainWndFixture.StartServer(page, out port);
            // config.xml goes into dir, which is the working directory the program is started in
            // below.
            MainWndFixture.WriteConfig(Path.Combine(dir, "config.xml"), port, 3);
            string exe = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "PriveZa.exe");
            Process program = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { WorkingDirectory = dir, UseShellExecute = false });
            bool exited = program.WaitForExit(60000);
            // A hung program is killed before the assertions so that it does not outlive the test.
            if (!exited)
                program.Kill();
            server.Kill();
            Assert.True(exited, "the program is still running");
            Assert.Equal(0, program.ExitCode);
        }
    }
}
