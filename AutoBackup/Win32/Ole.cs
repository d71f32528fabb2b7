/*
 * Exposes ole32's OleInitialize, OleUninitialize and CoTaskMemFree to managed code; warning 1591
 * is silenced because these public externs carry no XML documentation.
 */
#pragma warning disable 1591

namespace Win32 {
    
    public abstract class Ole {
        
        [global::System.Runtime.InteropServices.DllImportAttribute("ole32", EntryPoint="OleInitialize")]
        public static extern int OleInitialize(global::System.IntPtr pvReserved);
        
        [global::System.Runtime.InteropServices.DllImportAttribute("ole32", EntryPoint="CoTaskMemFree")]
        public static extern void CoTaskMemFree(global::System.IntPtr hMem);

        /// <summary>
        /// Each successful OleInitialize on a thread needs one matching call to this.
        /// </summary>
        [global::System.Runtime.InteropServices.DllImport("ole32", EntryPoint = "OleUninitialize")]
        public static extern void OleUninitialize();
    }
}
#pragma warning restore 1591
