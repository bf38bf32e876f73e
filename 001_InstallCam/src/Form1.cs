/*
 * Runs installers bundled in subfolders beside the running executable, one public method per
 * installer, each passing that installer's own quiet-mode switches. All five methods build a
 * ProcessStartInfo with UseShellExecute off, start Setup.exe, and block until it exits. Because
 * each call waits, a caller that invokes them one after another, as Main does, never starts the
 * next installer before the previous Setup.exe has exited. The form carries nothing beyond what
 * the designer sets up and serves as the object these methods hang on.
 */
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

namespace InstallCam
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The path is built from the folder of Application.ExecutablePath rather than the working
        /// directory, so with the program at C:\Kit\InstallCam.exe it resolves to
        /// C:\Kit\Chicony\Setup.exe wherever the program was started from.
        /// </summary>
        public void InstallChiconySetup()
        {
            var startInfo = new ProcessStartInfo();

            var root = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            startInfo.FileName = root + "\\Chicony\\Setup.exe";
            startInfo.Arguments = "/s";
            startInfo.CreateNoWindow = false;
            // With shell execute off, FileName is launched directly as an executable, so it must
            // name the .exe itself.
            startInfo.UseShellExecute = false;
            // Any exception from starting or waiting, such as a missing Setup.exe, is swallowed,
            // so the method returns normally and the caller cannot tell whether anything ran.
            try
            {
                using (Process process = Process.Start(startInfo))
                {
                    process.WaitForExit();
                }
            }
            catch
            {
            }
        }

    public void InstallSupertechSetup()
        {
            var startInfo = new ProcessStartInfo();

            var root = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            startInfo.FileName = root + "\\Supertech\\Setup.exe";
            // This installer gets three switches where the others get one; the arguments string is
            // passed to Setup.exe unchanged.
            startInfo.Arguments = "/r /s /silent";
            startInfo.CreateNoWindow = false;
            startInfo.UseShellExecute = false;
            try
            {
                using (Process process = Process.Start(startInfo))
                {
                    process.WaitForExit();
                }
            }
            catch
            {
            }
        }

    public void InstallBisonSetup()
        {
            var startInfo = new ProcessStartInfo();

            var root = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            startInfo.FileName = root + "\\Bison\\Setup.exe";
            startInfo.Arguments = "-s";
            startInfo.CreateNoWindow = false;
            startInfo.UseShellExecute = false;
            try
            {
                using (Process process = Process.Start(startInfo))
                {
                    process.WaitForExit();
                }
            }
            catch
            {
            }
        }

    public void InstallSimplo1_3MSetup()
        {
            var startInfo = new ProcessStartInfo();

            var root = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            startInfo.FileName = root + "\\Simplo\\1-3M\\Setup.exe";
            startInfo.Arguments = "/s";
            startInfo.CreateNoWindow = false;
            startInfo.UseShellExecute = false;
            try
            {
                using (Process process = Process.Start(startInfo))
                {
                    process.WaitForExit();
                }
            }
            catch
            {
            }
        }

    public void InstallSimplo300KSetup()
        {
            var startInfo = new ProcessStartInfo();

            var root = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            startInfo.FileName = root + "\\Simplo\\300K\\Setup.exe";
            startInfo.Arguments = "/s";
            startInfo.CreateNoWindow = false;
            startInfo.UseShellExecute = false;
            try
            {
                using (Process process = Process.Start(startInfo))
                {
                    process.WaitForExit();
                }
            }
            catch
            {
            }
        }
    }
}
