/*
 * Checks five camera applications in a fixed order and runs the matching bundled Setup.exe for
 * each, whether or not that application's executable is already present. A missing executable goes
 * through the corresponding Form1 method. A present one goes through an inline copy of that
 * method's code with the same path and arguments, so both branches start the same process. Each
 * launch waits for its installer to exit before the next check. Launch failures are swallowed per
 * installer, and the outer catch shows one message for anything else that escapes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace InstallCam
{
    static class Program
    {
        /// <summary>
        /// Returns the folder for 32-bit programs. A 64-bit process (pointer size 8), or a 32-bit
        /// process on 64-bit Windows where PROCESSOR_ARCHITEW6432 is set, reads ProgramFiles(x86).
        /// A 32-bit process on 32-bit Windows falls through to ProgramFiles, which there is the
        /// single program folder.
        /// </summary>
        private static string ProgramFilesx86()
        {
            if (8 == IntPtr.Size || (!String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"))))
            {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }

            return Environment.GetEnvironmentVariable("ProgramFiles");
        }
        
        static void Main()
        {
            // Only this path goes through ProgramFilesx86; the other four are fixed strings under
            // C:\Program Files.
            var chiconyCamPath = ProgramFilesx86() + @"\ChiconyCam\ChiconyCam.exe";
            var aveoCapPath = @"C:\Program Files\AVEO\AVEO USB2.0 PC Camera(E2WVTM2N90829)\AveoCap.exe";
            var bisonCapPath = @"C:\Program Files\BisonCam\BisonCap.exe";
            var simplo1_3MCapPath = @"C:\Program Files\Simplo Video Camera\SMPVideoCap\SMP VideoCap.exe";
            var simplo300KCapPath = @"C:\Program Files\SMP Video Camera\SMPVideoCap\SMP VideoCap.exe";
            // The form is never shown and no message loop is started; the instance exists only so
            // the install methods can be called.
            var frm = new Form1();

            try
            {
                // A missing camera executable means install; a present one means run the same
                // Setup.exe again.
                if(!File.Exists(chiconyCamPath))
                {
                    frm.InstallChiconySetup();
                }                
                else
                {
                    // Same file, arguments and waiting as Form1.InstallChiconySetup, so changing
                    // one without the other makes the two branches diverge.
                    var startInfo = new ProcessStartInfo();

                    var root = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
                    startInfo.FileName = root + "\\Chicony\\Setup.exe";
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


                // The Supertech installer is chosen by checking for AveoCap.exe, not for a file
                // carrying the installer's folder name.
                if (!File.Exists(aveoCapPath))
                {
                    frm.InstallSupertechSetup();
                }
                else
                {
                    var startInfo = new ProcessStartInfo();

                    var root = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
                    startInfo.FileName = root + "\\Supertech\\Setup.exe";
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

                // The two Simplo checks look in different install folders for the same file name,
                // so each variant is detected separately.
                if (!File.Exists(simplo1_3MCapPath))
                {
                    frm.InstallSimplo1_3MSetup();
                }
                else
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

                if (!File.Exists(simplo300KCapPath))
                {
                    frm.InstallSimplo300KSetup();
                }
                else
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


                // Bison is handled last, after both Simplo variants, even though its path is
                // declared earlier.
                if (!File.Exists(bisonCapPath))
                {
                    frm.InstallBisonSetup();
                }
                else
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
            }
            catch
            {
                // Reached only for exceptions outside the inner try blocks, since each launch
                // swallows its own errors; the program then ends.
                MessageBox.Show("Error!!");
            }
        }
    }
}
