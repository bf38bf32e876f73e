/*
 * Finds a known USB camera through WMI and runs the matching capture application from the Program
 * Files folder, waiting until it closes. Main first stops a user in the Guests role with a message
 * and exits. Otherwise it walks every USB controller-to-device relationship, tests each dependent
 * device string for fixed vendor and product ID substrings, and records a label for the last
 * match. That label picks one executable path, and the program blocks while that application runs.
 * A failed start shows a per-label message, no match reports that no camera is present, and WMI,
 * access or I/O exceptions are shown in message boxes rather than thrown.
 */
using System;
using System.Windows.Forms;
using System.Management;
using System.Security.Principal;
using System.Diagnostics;
using System.IO;

namespace WebCam
{
    /// <summary>
    /// Holds only static members; Main carries the whole flow and IsGuest is its only helper.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Builds a principal from the current Windows identity and asks whether it belongs to the
        /// built-in Guests group; a true result makes Main quit before any WMI query.
        /// </summary>
        private static bool IsGuest()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);

            return principal.IsInRole(WindowsBuiltInRole.Guest);
        }
        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        [STAThread]
        static void Main()
        {            
            // Stays null when no device matches, which sends Main to the final else branch and the
            // "No Camera Device" message.
            string _Camera = null;
            // These flags are recomputed for every relationship row, so after the loop they
            // describe only the last row; the program to launch depends on _Camera, not on them.
            bool CPCameraMicron = false, CPCameraAveo = false, CPCameraBisonCam = false, CameraSimploSmp1_3M = false, CameraSimploSmp300K = false, CameraSimploSmp2M = false;

            if (IsGuest()==true)   //check current user is guest or not
            {   
                    try
                    {
                        MessageBox.Show("Can not access event log, it may be caused by guest user account login with limited access right. In order to work around this problem, please login in using standard user account.", "WebCam talk");

                        // Exit code 0 ends the process at once, so nothing below runs for a guest
                        // user; the empty catch only absorbs exceptions from the message box or
                        // the exit call.
                        Environment.Exit(0);
                    }
                    catch
                    { }
     
            }
            try
            {
                // Each Win32_USBControllerDevice instance links a USB controller (Antecedent) to a
                // device attached to it (Dependent), so enumerating them visits every device seen
                // on the USB controllers.
                ManagementObjectSearcher _usb_controller_device_searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_USBControllerDevice");
                int _devCount = 0;

                // Get runs the query; a WMI failure here or during enumeration surfaces as
                // ManagementException and reaches the outer catch.
                ManagementObjectCollection _relationships = _usb_controller_device_searcher.Get();
                foreach (ManagementObject _relationship in _relationships)
                {
                    // Dependent is a WMI object path whose text includes the device instance ID,
                    // such as USB\VID_xxxx&PID_yyyy, so plain substring tests can find vendor and
                    // product IDs.
                    string strDependent = Convert.ToString(_relationship["Dependent"]);
                     
                    // The first three patterns check a vendor ID only, so any product with that
                    // vendor ID matches; the last three require an exact vendor and product pair.
                    string mChicony = "VID_04F2";   //Chicony
                    string mAveo = "VID_1871";      //Aveo
                    string mBison = "VID_5986";     //Bison
                    string mSimploSmp1_3M = "VID_1FEA&PID_0009";     //Simplo1.3M
                    string mSimploSmp300K = "VID_1FEA&PID_0034";     //Simplo300K
                    string mSimploSmp2M = "VID_1FEA&PID_004A";     //Simplo2M                    
                   
                    // Contains compares ordinally and case-sensitively, so the upper-case VID_ and
                    // PID_ forms must appear exactly like that in the path text.
                    CPCameraMicron = strDependent.Contains(mChicony);
                    CPCameraAveo = strDependent.Contains(mAveo);
                    CPCameraBisonCam = strDependent.Contains(mBison);
                    CameraSimploSmp1_3M = strDependent.Contains(mSimploSmp1_3M);
                    CameraSimploSmp300K = strDependent.Contains(mSimploSmp300K);
                    CameraSimploSmp2M = strDependent.Contains(mSimploSmp2M);

                    // Branch order sets priority within one row: a row matching several patterns
                    // gets the first label in this chain. Across rows a later match overwrites an
                    // earlier one; for example, a row with a vendor-only match followed by a row
                    // containing PID_0034 leaves _Camera holding the 300K label.
                    if (CPCameraMicron == true)
                    {
                        _Camera = "Chicony";
                        _devCount++;                       
                    }
                    else if (CPCameraAveo == true)
                    {
                        _Camera = "AVEO";
                        _devCount++;                        
                    }
                    else if (CPCameraBisonCam == true)
                    {
                        _Camera = "Bison";
                        _devCount++;                        
                    }
                    else if (CameraSimploSmp1_3M == true)
                    {
                        _Camera = "Simplo_1-3M";
                        _devCount++;                        
                    }
                    else if (CameraSimploSmp300K == true)
                    {
                        _Camera = "Simplo_300K";
                        _devCount++;                        
                    }
                    else if (CameraSimploSmp2M == true)
                    {
                        _Camera = "Simplo_2M";
                        _devCount++;                        
                    }
                    else if (CPCameraMicron == false && CPCameraAveo == false && CPCameraBisonCam == false && CameraSimploSmp1_3M == false && CameraSimploSmp300K == false && CameraSimploSmp2M == false)
                    {
                        _devCount++;
                    }
                }
                // Released here, before a capture application is started and waited for.
                _relationships.Dispose();
                _usb_controller_device_searcher.Dispose();



                // At most one branch runs, chosen by the final label; each builds a path under the
                // Program Files folder, whose location on 64-bit Windows depends on the process
                // bitness, and starts that executable.
                if (_Camera == "Chicony")
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    
                    string path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);                    

                    startInfo.FileName = path + "\\ChiconyCam\\ChiconyCam.exe";
                    startInfo.CreateNoWindow = false;
                    // With UseShellExecute false the file is started directly rather than through
                    // the shell, so FileName must name the executable itself.
                    startInfo.UseShellExecute = false;
                    try
                    {
                        // Process.Start throws when it cannot start the file, for example when the
                        // executable is absent, and the catch below shows this branch's message;
                        // WaitForExit blocks this thread until the capture application exits, so
                        // this program stays alive as long as it does.
                        using (Process createProcess = Process.Start(startInfo))
                        {
                            createProcess.WaitForExit();
                            if (createProcess != null)
                            {
                                createProcess.Close();
                                createProcess.Dispose();
                            }
                        }
                    }
                    catch

                    {
                        // After this message the if chain ends and Main returns normally, so a
                        // missing executable does not try any other camera's program.
                        MessageBox.Show("no Chicony setup file");
                    }                                       
                }
                else if (_Camera == "AVEO")
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo();

                    string path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

                    // The path contains a device-specific folder name, so only an installation
                    // under that exact folder is started.
                    startInfo.FileName = path + "\\AVEO\\AVEO USB2.0 PC Camera(E2WVTM2N90829)\\AveoCap.exe";
                    startInfo.CreateNoWindow = false;
                    startInfo.UseShellExecute = false;
                    try
                    {
                        using (Process createProcess = Process.Start(startInfo))
                        {
                            createProcess.WaitForExit();
                            if (createProcess != null)
                            {
                                createProcess.Close();
                                createProcess.Dispose();
                            }
                        }
                    }
                    catch
                    {
                        MessageBox.Show("no AVEO setup file");
                    }                   
                }
                else if (_Camera == "Bison")
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    
                    string path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

                    startInfo.FileName = path + "\\BisonCam\\BisonCap.exe";
                    startInfo.CreateNoWindow = false;
                    startInfo.UseShellExecute = false;

                    try
                    {
                        using (Process createProcess = Process.Start(startInfo))
                        {
                            createProcess.WaitForExit();
                            if (createProcess != null)
                            {
                                createProcess.Close();
                                createProcess.Dispose();
                            }
                        }
                    }
                    catch
                    {
                        MessageBox.Show("no Bison setup file");
                    }
                    
                    
                }
                else if (_Camera == "Simplo_1-3M")
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo();

                    string path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

                    // The 1.3M and 2M labels start the same executable path, while the 300K branch
                    // uses a different parent folder.
                    startInfo.FileName = path + "\\Simplo Video Camera\\SMPVideoCap\\SMP VideoCap.exe";
                    startInfo.CreateNoWindow = false;
                    startInfo.UseShellExecute = false;
                    try
                    {
                        using (Process createProcess = Process.Start(startInfo))
                        {
                            createProcess.WaitForExit();
                            if (createProcess != null)
                            {
                                createProcess.Close();
                                createProcess.Dispose();
                            }
                        }
                    }
                    catch
                    {
                        MessageBox.Show("no Simplo 1.3M setup file");
                    }  
                }
                else if (_Camera == "Simplo_300K")
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo();

                    string path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

                    // Same executable name as the other two product-ID branches, but under a
                    // different parent folder, so the two installations are told apart only by
                    // this folder.
                    startInfo.FileName = path + "\\SMP Video Camera\\SMPVideoCap\\SMP VideoCap.exe";
                    startInfo.CreateNoWindow = false;
                    startInfo.UseShellExecute = false;
                    try
                    {
                        using (Process createProcess = Process.Start(startInfo))
                        {
                            createProcess.WaitForExit();
                            if (createProcess != null)
                            {
                                createProcess.Close();
                                createProcess.Dispose();
                            }
                        }
                    }
                    catch
                    {
                        MessageBox.Show("no Simplo 300K setup file");
                    }                    
                }
                else if (_Camera == "Simplo_2M")
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo();

                    string path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

                    startInfo.FileName = path + "\\Simplo Video Camera\\SMPVideoCap\\SMP VideoCap.exe";
                    startInfo.CreateNoWindow = false;
                    startInfo.UseShellExecute = false;
                    try
                    {
                        using (Process createProcess = Process.Start(startInfo))
                        {
                            createProcess.WaitForExit();
                            if (createProcess != null)
                            {
                                createProcess.Close();
                                createProcess.Dispose();
                            }
                        }
                    }
                    catch
                    {
                        MessageBox.Show("no Simplo 2M setup file");
                    }                    
                }
                else
                {
                    // Reached when _Camera is still null, meaning no row matched any pattern,
                    // which includes a query that returned no rows at all.
                    MessageBox.Show("No Camera Device");
                }
            }
            catch (ManagementException e)
            {
                // Only these three exception types are caught around the query and launch; any
                // other exception escapes Main.
                MessageBox.Show("An error occurred while querying for WMI data: " + e.Message);
            }
            catch (MethodAccessException e)
            {                
                MessageBox.Show("MethodAccessException " + e.Message);
            }
            catch (IOException e)
            {
                MessageBox.Show("IOException " + e.Message);
            }
            
        }
        
    }
}
