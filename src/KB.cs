using System.Runtime.InteropServices;

namespace WjDataGrid
{
    /// <summary>
    /// Synthesizes keystrokes through keybd_event. Each Send releases every key it presses.
    /// </summary>
    public class KB
    {

        #region Dll

            // Certain keys must be notated beforehand, as shown in this example with the Print Screen key.
            private const int VK_SNAPSHOT = 44; 
            private const int VK_MENU = 18; 
            /// <summary>
            /// Flag that marks the event as a key release; a flag of 0 means a key press.
            /// </summary>
            private const int KEYEVENTF_KEYUP = 2; 

            // The keybd_event function synthesizes a keystroke. 
            // If you want more information on keybd_event, you can find it in the MSDN library.
            // http://msdn.microsoft.com/library/en-us/winui/winui/windowsuserinterface/userinput/keyboardinput/keyboardinputreference/keyboardinputfunctions/keybd_event.asp

            [DllImport("user32", EntryPoint="keybd_event", 
                CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, 
                CharSet = System.Runtime.InteropServices.CharSet.Ansi, 
                ExactSpelling = true, 
                SetLastError = true)]


        private static extern void keybd_event(
                    byte bVk, byte bScan, int dwFlags, int dwExtraInfo);


            // The GetVersionEx function obtains extended information about the version of the operating system that is currently running.
            // You can use the OSVERSIONINFO structure to choose the version of the interface to be returned.            
            // You must set the dwOSVersionInfoSize member of OSVERSIONINFO before using it as an input or input/output parameter.
            // If you want more information on GetVersionEx, you can find it in the MSDN library.
            //http://msdn.microsoft.com/library/en-us/sysinfo/base/getversionex.asp

            [DllImport("kernel32", EntryPoint = "GetVersionExA",
                CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall,
                CharSet = System.Runtime.InteropServices.CharSet.Ansi,
                ExactSpelling = true,
                SetLastError = true)]
                        private static extern int GetVersionExA(
                            [MarshalAs(UnmanagedType.Struct)] ref OSVERSIONINFO lpVersionInformation);

            // Operating system information.
            // You can call GetVersionEx to fill OSVERSIONINFO structure
            // http://msdn.microsoft.com/library/en-us/sysinfo/base/osversioninfo_str.asp

            private struct OSVERSIONINFO
            {
                public int dwOSVersionInfoSize;
                public int dwMajorVersion;
                public int dwMinorVersion;
                public int dwBuildNumber;
                public int dwPlatformId;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
                public string szCSDVersion;
            }
        #endregion

        #region Private Procedures

            // Determine the operating system version.
            public static int GetOsMajorVersion()
            {
                OSVERSIONINFO struct_OSVERSIONINFO = new OSVERSIONINFO();
				// Size of the ANSI struct: five 4-byte ints (20) plus the 128-byte szCSDVersion
				// gives 148. GetVersionEx reads this field before filling the others.
				struct_OSVERSIONINFO.dwOSVersionInfoSize = 148;
				struct_OSVERSIONINFO.szCSDVersion = new string(' ',128);
                GetVersionExA(ref struct_OSVERSIONINFO);
                return struct_OSVERSIONINFO.dwMajorVersion;
            }
            //OSのメジャーバージョンが4より大きいかどうか
            private static bool blnAboveVer4()
            {
                // A major version above 4 takes the single PrintScreen path in CaptureForm.
                if (GetOsMajorVersion() > 4)
                    return true;
                else
                    return false;
            }
        #endregion

        #region Public Function

        //キーを１つ送信
        public static void Send(byte vkey)
        {
            keybd_event(vkey, 0, 0, 0);
            keybd_event(vkey, 0, KEYEVENTF_KEYUP, 0);
        }

        //キーを２つ同時に送信
        public static void Send(byte vkey1, byte vkey2)
        {
            // Keys are released in the reverse order they were pressed, so vkey1 stays held while
            // vkey2 is pressed and released.
            keybd_event(vkey1, 0, 0, 0);
            keybd_event(vkey2, 0, 0, 0);
            keybd_event(vkey2, 0, KEYEVENTF_KEYUP, 0);
            keybd_event(vkey1, 0, KEYEVENTF_KEYUP, 0);
        }

        //キーを３つ同時に送信
        public static void Send(byte vkey1, byte vkey2, byte vkey3)
        {
            // Keys are released in reverse order, so vkey1 and vkey2 stay held while vkey3 is
            // pressed and released.
            keybd_event(vkey1, 0, 0, 0);
            keybd_event(vkey2, 0, 0, 0);
            keybd_event(vkey3, 0, 0, 0);
            keybd_event(vkey3, 0, KEYEVENTF_KEYUP, 0);
            keybd_event(vkey2, 0, KEYEVENTF_KEYUP, 0);
            keybd_event(vkey1, 0, KEYEVENTF_KEYUP, 0);
        }

        //アクティブウイドウのキャプチャー(keybd_event)
        public static void CaptureForm()
        {
            if (blnAboveVer4())
            {
                // PrintScreen is pressed with scan code 1, then released.
                keybd_event(VK_SNAPSHOT, 1, 0, 0);
                keybd_event(VK_SNAPSHOT, 1, KEYEVENTF_KEYUP, 0);
            }

            else
            {
                // ALT + PrintScreen
                keybd_event(VK_MENU, 0, 0, 0); //ALT KEY
                	// Alt stays held while PrintScreen is pressed and released, then Alt is
                	// released.
                	keybd_event(VK_SNAPSHOT, 0, 0, 0);
                	keybd_event(VK_SNAPSHOT, 0, KEYEVENTF_KEYUP, 0);
                	keybd_event(VK_MENU, 0, KEYEVENTF_KEYUP, 0);
            }
        }

        #endregion
    }
}
