namespace Chilkat {
using System;
using System.Runtime.InteropServices;

/// <remarks>
/// <para><b>Represents an entry within a .zip archive.</b></para>
/// </remarks>
public class ZipEntry : Chilkat.CkObject
{
    private bool m_needDisposal = false;
    private System.IntPtr m_pObj;

    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern System.IntPtr CkZipEntryU_Create2W(int bCallbackOwned);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern void CkZipEntryU_DisposeW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern System.IntPtr CkZipEntryU_commentW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern void CkZipEntryU_putCommentW(System.IntPtr objHandle, [MarshalAs(UnmanagedType.LPWStr)]string newVal);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern uint CkZipEntryU_getCompressedLengthW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern Int64 CkZipEntryU_getCompressedLength64W(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern int CkZipEntryU_getCompressionLevelW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern void CkZipEntryU_putCompressionLevelW(System.IntPtr objHandle, int newVal);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern int CkZipEntryU_getCompressionMethodW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern void CkZipEntryU_putCompressionMethodW(System.IntPtr objHandle, int newVal);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern int CkZipEntryU_getCrcW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern System.IntPtr CkZipEntryU_debugLogFilePathW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern void CkZipEntryU_putDebugLogFilePathW(System.IntPtr objHandle, [MarshalAs(UnmanagedType.LPWStr)]string newVal);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern int CkZipEntryU_getEntryIDW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern int CkZipEntryU_getEntryTypeW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern System.IntPtr CkZipEntryU_fileDateTimeStrW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern void CkZipEntryU_putFileDateTimeStrW(System.IntPtr objHandle, [MarshalAs(UnmanagedType.LPWStr)]string newVal);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern System.IntPtr CkZipEntryU_fileNameW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern void CkZipEntryU_putFileNameW(System.IntPtr objHandle, [MarshalAs(UnmanagedType.LPWStr)]string newVal);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern System.IntPtr CkZipEntryU_fileNameHexW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern int CkZipEntryU_getHeartbeatMsW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern void CkZipEntryU_putHeartbeatMsW(System.IntPtr objHandle, int newVal);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern int CkZipEntryU_getIsDirectoryW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern System.IntPtr CkZipEntryU_lastErrorHtmlW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern System.IntPtr CkZipEntryU_lastErrorTextW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern System.IntPtr CkZipEntryU_lastErrorXmlW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern int CkZipEntryU_getLastMethodSuccessW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern void CkZipEntryU_putLastMethodSuccessW(System.IntPtr objHandle, int newVal);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern int CkZipEntryU_getTextFlagW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern void CkZipEntryU_putTextFlagW(System.IntPtr objHandle, int newVal);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern uint CkZipEntryU_getUncompressedLengthW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern Int64 CkZipEntryU_getUncompressedLength64W(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern int CkZipEntryU_getVerboseLoggingW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern void CkZipEntryU_putVerboseLoggingW(System.IntPtr objHandle, int newVal);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern System.IntPtr CkZipEntryU_versionW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern int CkZipEntryU_AppendDataW(System.IntPtr objHandle, System.IntPtr inData);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern System.IntPtr CkZipEntryU_AppendDataAsyncW(System.IntPtr objHandle, System.IntPtr inData);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern int CkZipEntryU_AppendStringW(System.IntPtr objHandle, [MarshalAs(UnmanagedType.LPWStr)]string strContent, [MarshalAs(UnmanagedType.LPWStr)]string charset);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern System.IntPtr CkZipEntryU_AppendStringAsyncW(System.IntPtr objHandle, [MarshalAs(UnmanagedType.LPWStr)]string strContent, [MarshalAs(UnmanagedType.LPWStr)]string charset);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern int CkZipEntryU_CopyW(System.IntPtr objHandle, System.IntPtr pRetVal);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern System.IntPtr CkZipEntryU_copyToBase64W(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern System.IntPtr CkZipEntryU_copyToHexW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern int CkZipEntryU_ExtractW(System.IntPtr objHandle, [MarshalAs(UnmanagedType.LPWStr)]string dirPath);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern System.IntPtr CkZipEntryU_ExtractAsyncW(System.IntPtr objHandle, [MarshalAs(UnmanagedType.LPWStr)]string dirPath);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern int CkZipEntryU_ExtractIntoW(System.IntPtr objHandle, [MarshalAs(UnmanagedType.LPWStr)]string dirPath);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern System.IntPtr CkZipEntryU_ExtractIntoAsyncW(System.IntPtr objHandle, [MarshalAs(UnmanagedType.LPWStr)]string dirPath);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern System.IntPtr CkZipEntryU_GetDtW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern int CkZipEntryU_InflateW(System.IntPtr objHandle, System.IntPtr pRetVal);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern System.IntPtr CkZipEntryU_InflateAsyncW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern System.IntPtr CkZipEntryU_NextEntryW(System.IntPtr objHandle);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern System.IntPtr CkZipEntryU_NextMatchingEntryW(System.IntPtr objHandle, [MarshalAs(UnmanagedType.LPWStr)]string matchStr);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern int CkZipEntryU_ReplaceDataW(System.IntPtr objHandle, System.IntPtr inData);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern int CkZipEntryU_ReplaceStringW(System.IntPtr objHandle, [MarshalAs(UnmanagedType.LPWStr)]string strContent, [MarshalAs(UnmanagedType.LPWStr)]string charset);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern int CkZipEntryU_SaveLastErrorW(System.IntPtr objHandle, [MarshalAs(UnmanagedType.LPWStr)]string path);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern void CkZipEntryU_SetDtW(System.IntPtr objHandle, System.IntPtr dt);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern System.IntPtr CkZipEntryU_unzipToStringW(System.IntPtr objHandle, int lineEndingBehavior, [MarshalAs(UnmanagedType.LPWStr)]string srcCharset);
    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern System.IntPtr CkZipEntryU_UnzipToStringAsyncW(System.IntPtr objHandle, int lineEndingBehavior, [MarshalAs(UnmanagedType.LPWStr)]string srcCharset);

    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern  void CkZipEntryU_setFnAbortCheckW(System.IntPtr pObj, Chilkat.ZipEntry.AbortCheck delegateFn);

    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern  void CkZipEntryU_setFnPercentDoneW(System.IntPtr pObj, Chilkat.ZipEntry.PercentDone delegateFn);

    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern  void CkZipEntryU_setFnProgressInfoW(System.IntPtr pObj, Chilkat.ZipEntry.ProgressInfo delegateFn);

    [DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern  void CkZipEntryU_setFnTaskIdCompletedW(System.IntPtr pObj, Chilkat.ZipEntry.TaskIdCompleted delegateFn);

    // The delegates handed to native code, kept so that they live as long as this object.
    private Chilkat.ZipEntry.AbortCheck m_abortCheck;
    private Chilkat.ZipEntry.PercentDone m_percentDone;
    private Chilkat.ZipEntry.ProgressInfo m_progressInfo;
    private Chilkat.ZipEntry.TaskIdCompleted m_taskIdCompleted;
    /// <summary>
    /// Only a delegate is passed to native code; this class keeps a reference to it, so that the
    /// garbage collector cannot collect it while this object lives.
    /// </summary>
    public void setAbortCheckCb(Chilkat.ZipEntry.AbortCheck callbackObj)
    {
        m_abortCheck = callbackObj;
        CkZipEntryU_setFnAbortCheckW(m_pObj, callbackObj);
    }

    public void setPercentDoneCb(Chilkat.ZipEntry.PercentDone callbackObj)
    {
        m_percentDone = callbackObj;
        CkZipEntryU_setFnPercentDoneW(m_pObj, callbackObj);
    }

    public void setProgressInfoCb(Chilkat.ZipEntry.ProgressInfo callbackObj)
    {
        m_progressInfo = callbackObj;
        CkZipEntryU_setFnProgressInfoW(m_pObj, callbackObj);
    }

    public void setTaskIdCompletedCb(Chilkat.ZipEntry.TaskIdCompleted callbackObj)
    {
        m_taskIdCompleted = callbackObj;
        CkZipEntryU_setFnTaskIdCompletedW(m_pObj, callbackObj);
    }

    /// <summary>
    /// The abort flag is marshaled as a 4-byte Win32 BOOL; setting it to true from the callback
    /// asks the running operation to stop.
    /// </summary>
    public delegate void PercentDone(
        [MarshalAs(UnmanagedType.I4)] Int32 pctDone, 
        [MarshalAs(UnmanagedType.Bool)] out bool abort);

    /// <summary>
    /// Same marshaling as PercentDone: abort is an out parameter, so the handler has to assign it
    /// on every call.
    /// </summary>
    public delegate void AbortCheck(
        [MarshalAs(UnmanagedType.Bool)] out bool abort);

    /// <summary>
    /// Both strings are marshaled as UTF-16 and are valid only for the duration of the callback;
    /// copy them if they are needed later.
    /// </summary>
    public delegate void ProgressInfo(
        [MarshalAs(UnmanagedType.LPWStr)]String name, 
        [MarshalAs(UnmanagedType.LPWStr)]String value);

    public delegate void TaskIdCompleted(
        Int32 taskId);

    /// <summary>
    /// Default constructor.
    /// </summary>
    public ZipEntry()
    {
        // The object created here is owned by this wrapper, so it is freed on dispose.
        m_pObj = CkZipEntryU_Create2W(1);
        m_needDisposal = true;
    }

    /// <summary>
    /// Takes ownership of a native handle: m_needDisposal is set, so this wrapper frees the handle
    /// when disposed or finalized. Pass only a handle that nothing else will free.
    /// </summary>
    public ZipEntry(System.IntPtr handle)
    {
        m_pObj = handle;
        m_needDisposal = true;
    }

    protected override void disposeUnmanaged()
    {
        if (m_needDisposal == true)
        {
            // The flag is cleared and the handle zeroed before the native dispose runs, so a
            // second call (an explicit dispose followed later by the finalizer) finds nothing to
            // free and the native object is never released twice.
            m_needDisposal = false;
            System.IntPtr tempVal = m_pObj;
            m_pObj = System.IntPtr.Zero;
            // The local copy is what gets freed, because m_pObj is already zero by this point;
            // after this, getImpl returns IntPtr.Zero.
            CkZipEntryU_DisposeW(tempVal);
        }
    }

    /// <summary>
    /// Should not be called by C# programs.
    /// </summary>
    ~ZipEntry()
    {
        // The finalizer reuses the same guarded dispose path, so it does nothing if the object was
        // already disposed explicitly.
        disposeUnmanaged();
    }

    public System.IntPtr getImpl()
    {
        // This raw handle stays valid only while the wrapper is alive and undisposed; after
        // disposal it is IntPtr.Zero.
        return m_pObj;
    }

    /// <summary>
    /// Comment (if any) for the archive entry.
    /// </summary>
    public string Comment {
        get {
            return ckFromUni(CkZipEntryU_commentW(m_pObj));
        }
        set {
            // The comment text is marshaled as a UTF-16 string.
            CkZipEntryU_putCommentW(m_pObj,value);
        }
    }
    /// <summary>
    /// The length, in bytes, of the compressed entry. 
    /// </summary>
    public uint CompressedLength {
        get {
            // The 32-bit length cannot hold sizes of 4,294,967,296 bytes or more; for example a
            // 5,000,000,000-byte entry does not fit, so use CompressedLength64 for large entries.
            return CkZipEntryU_getCompressedLengthW(m_pObj);
        }
    }

    /// <summary>
    /// The length, in bytes, of the compressed entry, as a 64-bit value.
    /// </summary>
    public Int64 CompressedLength64 {
        get {
            // Prefer this over CompressedLength whenever an entry may reach 4 GB.
            return CkZipEntryU_getCompressedLength64W(m_pObj);
        }
    }
    /// <summary>
    /// The compression level used when the entry's data is compressed.
    /// </summary>
    public int CompressionLevel {
        get {
            return CkZipEntryU_getCompressionLevelW(m_pObj);
        }
        set {
            CkZipEntryU_putCompressionLevelW(m_pObj,value);
        }
    }
    /// <summary>
    /// The compression method used for this entry.
    /// </summary>
    public int CompressionMethod {
        get {
            return CkZipEntryU_getCompressionMethodW(m_pObj);
        }
        set {
            CkZipEntryU_putCompressionMethodW(m_pObj,value);
        }
    }
    /// <summary>
    /// The CRC value of the entry.
    /// </summary>
    public int Crc {
        get {
            return CkZipEntryU_getCrcW(m_pObj);
        }
    }
    /// <summary>
    /// The path of the debug log file.
    /// </summary>
    public string DebugLogFilePath {
        get {
            return ckFromUni(CkZipEntryU_debugLogFilePathW(m_pObj));
        }
        set {
            CkZipEntryU_putDebugLogFilePathW(m_pObj,value);
        }
    }
    /// <summary>
    /// An integer that identifies the entry.
    /// </summary>
    public int EntryID {
        get {
            return CkZipEntryU_getEntryIDW(m_pObj);
        }
    }
    /// <summary>
    /// Indicates the type of entry that this object represents.
    /// </summary>
    public int EntryType {
        get {
            return CkZipEntryU_getEntryTypeW(m_pObj);
        }
    }
    /// <summary>
    /// The file date/time of the entry as a string.
    /// </summary>
    public string FileDateTimeStr {
        get {
            return ckFromUni(CkZipEntryU_fileDateTimeStrW(m_pObj));
        }
        set {
            // The date is set as text here; SetDt sets the same stored date/time from a
            // CkDateTime.
            CkZipEntryU_putFileDateTimeStrW(m_pObj,value);
        }
    }
    /// <summary>
    /// The name of the archive entry.
    /// </summary>
    public string FileName {
        get {
            return ckFromUni(CkZipEntryU_fileNameW(m_pObj));
        }
        set {
            // The name is marshaled as UTF-16; for the name's raw bytes, read FileNameHex.
            CkZipEntryU_putFileNameW(m_pObj,value);
        }
    }
    /// <summary>
    /// The hexadecimal representation of the file name within this entry.
    /// </summary>
    public string FileNameHex {
        get {
            return ckFromUni(CkZipEntryU_fileNameHexW(m_pObj));
        }
    }
    /// <summary>
    /// If greater than 0, periodic callbacks fire during lengthy operations.  The unit of measure is milliseconds.
    /// </summary>
    public int HeartbeatMs {
        get {
            return CkZipEntryU_getHeartbeatMsW(m_pObj);
        }
        set {
            CkZipEntryU_putHeartbeatMsW(m_pObj,value);
        }
    }
    /// <summary>
    /// TRUE if this entry represents a directory.
    /// </summary>
    public bool IsDirectory {
        get {
            // Any nonzero native value is read as true, not only 1.
            int retval = CkZipEntryU_getIsDirectoryW(m_pObj);
            if (retval == 0) {
                return false;
            }
            else {
                return true;
            }
        }
    }
    /// <summary>
    /// Information about the last method call, in HTML form.
    /// </summary>
    public string LastErrorHtml {
        get {
            return ckFromUni(CkZipEntryU_lastErrorHtmlW(m_pObj));
        }
    }
    /// <summary>
    /// Information about the last method call, as plain text.
    /// </summary>
    public string LastErrorText {
        get {
            return ckFromUni(CkZipEntryU_lastErrorTextW(m_pObj));
        }
    }
    /// <summary>
    /// Information about the last method call, in XML form.
    /// </summary>
    public string LastErrorXml {
        get {
            return ckFromUni(CkZipEntryU_lastErrorXmlW(m_pObj));
        }
    }
    /// <summary>
    /// Indicates whether the last method called succeeded or failed.
    /// </summary>
    public bool LastMethodSuccess {
        get {
            // Nonzero means success; zero means the last call failed.
            int retval = CkZipEntryU_getLastMethodSuccessW(m_pObj);
            if (retval == 0) {
                return false;
            }
            else {
                return true;
            }
        }
        set {
            // The bool is sent to native code as 1 or 0.
            CkZipEntryU_putLastMethodSuccessW(m_pObj,value?1:0);
        }
    }
    /// <summary>
    /// If True, the entry's data is treated as text.
    /// </summary>
    public bool TextFlag {
        get {
            int retval = CkZipEntryU_getTextFlagW(m_pObj);
            if (retval == 0) {
                return false;
            }
            else {
                return true;
            }
        }
        set {
            // True is stored as 1 and false as 0.
            CkZipEntryU_putTextFlagW(m_pObj,value?1:0);
        }
    }
    /// <summary>
    /// The length, in bytes, of the uncompressed entry.
    /// </summary>
    public uint UncompressedLength {
        get {
            // Same 32-bit limit as CompressedLength; UncompressedLength64 holds sizes of 4 GB and
            // above.
            return CkZipEntryU_getUncompressedLengthW(m_pObj);
        }
    }

    /// <summary>
    /// The length, in bytes, of the uncompressed entry, as a 64-bit value.
    /// </summary>
    public Int64 UncompressedLength64 {
        get {
            return CkZipEntryU_getUncompressedLength64W(m_pObj);
        }
    }
    /// <summary>
    /// If True, verbose information is logged.
    /// </summary>
    public bool VerboseLogging {
        get {
            int retval = CkZipEntryU_getVerboseLoggingW(m_pObj);
            if (retval == 0) {
                return false;
            }
            else {
                return true;
            }
        }
        set {
            // Stored natively as 1 or 0.
            CkZipEntryU_putVerboseLoggingW(m_pObj,value?1:0);
        }
    }
    /// <summary>
    /// Version information.
    /// </summary>
    public string Version {
        get {
            return ckFromUni(CkZipEntryU_versionW(m_pObj));
        }
    }
    /// <summary>
    /// Appends inData to the end of the entry's data.
    /// </summary>
    /// <param name="inData">Binary data to be appended to the entry's data.</param>
    /// <returns>True if successful, False otherwise.</returns>
    public bool AppendData(byte[] inData)
    {
        // The native byte-data holder is created first because ckFromBytes fills it and may also
        // return a separate unmanaged buffer that has to be freed by hand.
        System.IntPtr inData_ckbd = newCkByteData();
        System.IntPtr inData_aptr = ckFromBytes(inData,inData_ckbd);
        int retval = CkZipEntryU_AppendDataW(m_pObj,inData_ckbd);
        // The unmanaged buffer is freed only after the native call has read it, and only when one
        // was allocated; for an empty or null array ckFromBytes may return IntPtr.Zero, in which
        // case there is nothing to free.
        if (inData_aptr != System.IntPtr.Zero) { Marshal.FreeHGlobal(inData_aptr); }
        // The holder is disposed last, after the buffer it points at has been released.
        disposeCkByteData(inData_ckbd);
        if (retval == 0) {
            return false;
        }
        else {
            return true;
        }
    }

    /// <summary>
    /// Creates and returns an asynchronous task to call AppendData with the following arguments (in order):
    /// 
    /// InData
    /// 
    /// </summary>
    public Task AppendDataAsync(byte[] inData)
    {
        System.IntPtr inData_ckbd = newCkByteData();
        System.IntPtr inData_aptr = ckFromBytes(inData,inData_ckbd);
        System.IntPtr retval = CkZipEntryU_AppendDataAsyncW(m_pObj,inData_ckbd);
        if (inData_aptr != System.IntPtr.Zero) { Marshal.FreeHGlobal(inData_aptr); }
        disposeCkByteData(inData_ckbd);
        // A zero handle means the task could not be created, and the method returns null instead
        // of throwing; callers must check for null before starting or awaiting the task.
        if (retval == System.IntPtr.Zero) {
            return null;
        }
        else {
            // The Task takes over the native task handle returned for this call.
            return new Task(retval);
        }
    }
    /// <summary>
    /// Appends a string, encoded in the given charset, to the end of the entry's data.
    /// </summary>
    /// <param name="strContent">The string to append.</param>
    /// <param name="charset">The character encoding.</param>
    /// <returns>True for success, False for failure</returns>
    public bool AppendString(string strContent, string charset)
    {
        // strContent is encoded with charset before it is appended, so the bytes added depend on
        // that charset.
        int retval = CkZipEntryU_AppendStringW(m_pObj,strContent,charset);
        if (retval == 0) {
            return false;
        }
        else {
            return true;
        }
    }

    /// <summary>
    /// Creates and returns an asynchronous task to call AppendString with the following arguments (in order):
    /// 
    /// StrContent
    /// Charset
    /// 
    /// </summary>
    public Task AppendStringAsync(string strContent, string charset)
    {
        System.IntPtr retval = CkZipEntryU_AppendStringAsyncW(m_pObj,strContent,charset);
        // Null is returned when no task handle comes back, as in the other async methods.
        if (retval == System.IntPtr.Zero) {
            return null;
        }
        else {
            return new Task(retval);
        }
    }
    /// <summary>
    /// Returns a copy of the uncompressed binary data contained within the entry.
    /// </summary>
    public byte[] Copy()
    {
        System.IntPtr pRetVal_ckbd = newCkByteData();
        // The native success flag is not looked at here, so a failed copy still returns whatever
        // ckToBytes produces; check LastMethodSuccess to tell an empty entry from a failure.
        CkZipEntryU_CopyW(m_pObj,pRetVal_ckbd);
        byte[] resultBytes = ckToBytes(pRetVal_ckbd);
        disposeCkByteData(pRetVal_ckbd);
        return resultBytes;
    }
    /// <summary>
    /// Returns the un-compressed data of the entry in base64 string format.
    /// </summary>
    public string CopyToBase64()
    {
        System.IntPtr retval = CkZipEntryU_copyToBase64W(m_pObj);
        // Any native string result is converted through ckFromUni, so the text is copied into a
        // managed string before returning.
        return ckFromUni(retval);
    }
    /// <summary>
    /// Returns the uncompressed data of the entry in hexadecimal string format.
    /// </summary>
    public string CopyToHex()
    {
        System.IntPtr retval = CkZipEntryU_copyToHexW(m_pObj);
        return ckFromUni(retval);
    }
    /// <summary>
    /// Extracts the entry, with its stored directory structure, beneath dirPath.
    /// </summary>
    /// <param name="dirPath">The root path where the file will be extracted.</param>
    /// <returns>True if successful, returns False otherwise.</returns>
    public bool Extract(string dirPath)
    {
        // Extract keeps the entry's stored directory path beneath dirPath, while ExtractInto drops
        // it.
        int retval = CkZipEntryU_ExtractW(m_pObj,dirPath);
        if (retval == 0) {
            return false;
        }
        else {
            return true;
        }
    }

    /// <summary>
    /// Creates and returns an asynchronous task to call Extract with the following arguments (in order):
    /// 
    /// DirPath
    /// 
    /// </summary>
    public Task ExtractAsync(string dirPath)
    {
        System.IntPtr retval = CkZipEntryU_ExtractAsyncW(m_pObj,dirPath);
        if (retval == System.IntPtr.Zero) {
            return null;
        }
        else {
            return new Task(retval);
        }
    }
    /// <summary>
    /// Extracts the entry into dirPath without its directory structure.
    /// </summary>
    /// <param name="dirPath">The root path where the file will be extracted.</param>
    /// <returns>True if successful, returns False otherwise.</returns>
    public bool ExtractInto(string dirPath)
    {
        int retval = CkZipEntryU_ExtractIntoW(m_pObj,dirPath);
        if (retval == 0) {
            return false;
        }
        else {
            return true;
        }
    }

    /// <summary>
    /// Creates and returns an asynchronous task to call ExtractInto with the following arguments (in order):
    /// 
    /// DirPath
    /// 
    /// </summary>
    public Task ExtractIntoAsync(string dirPath)
    {
        System.IntPtr retval = CkZipEntryU_ExtractIntoAsyncW(m_pObj,dirPath);
        if (retval == System.IntPtr.Zero) {
            return null;
        }
        else {
            return new Task(retval);
        }
    }
    /// <summary>
    /// Returns the last-modified date/time stored within the archive entry.
    /// </summary>
    /// <returns>The last-modified date/time of an archive entry.</returns>
    public Chilkat.CkDateTime GetDt()
    {
        // A zero handle gives null; otherwise the returned CkDateTime owns the new native object
        // and should be disposed by the caller.
        System.IntPtr retval = CkZipEntryU_GetDtW(m_pObj);
        if (retval == System.IntPtr.Zero) {
            return null;
        }
        else {
            return new Chilkat.CkDateTime(retval);
        }
    }
    /// <summary>
    /// Returns the inflated data of this entry.
    /// </summary>
    /// <returns>The inflated data.</returns>
    public byte[] Inflate()
    {
        System.IntPtr pRetVal_ckbd = newCkByteData();
        // As in Copy, the return value is ignored; LastMethodSuccess is the only signal of
        // failure.
        CkZipEntryU_InflateW(m_pObj,pRetVal_ckbd);
        byte[] resultBytes = ckToBytes(pRetVal_ckbd);
        disposeCkByteData(pRetVal_ckbd);
        return resultBytes;
    }

    /// <summary>
    /// Creates and returns an asynchronous task to call Inflate.
    /// </summary>
    public Task InflateAsync()
    {
        System.IntPtr retval = CkZipEntryU_InflateAsyncW(m_pObj);
        if (retval == System.IntPtr.Zero) {
            return null;
        }
        else {
            return new Task(retval);
        }
    }
    /// <summary>
    /// Returns the next entry in the archive.
    /// </summary>
    /// <returns>The next entry or NULL (Nothing) if there are no more entries in the archive.</returns>
    public Chilkat.ZipEntry NextEntry()
    {
        System.IntPtr retval = CkZipEntryU_NextEntryW(m_pObj);
        if (retval == System.IntPtr.Zero) {
            return null;
        }
        else {
            // Every call wraps a fresh native handle in a new owning ZipEntry, so each returned
            // entry must be disposed on its own; disposing this entry does not free the ones it
            // returned.
            return new Chilkat.ZipEntry(retval);
        }
    }
    /// <summary>
    /// Returns the next entry in the archive that matches the matchStr.
    /// </summary>
    /// <param name="matchStr">The wildcard match string to match entries.</param>
    /// <returns>The next matching entry or NULL (Nothing) if there are no more matching entries in the archive.</returns>
    public Chilkat.ZipEntry NextMatchingEntry(string matchStr)
    {
        System.IntPtr retval = CkZipEntryU_NextMatchingEntryW(m_pObj,matchStr);
        if (retval == System.IntPtr.Zero) {
            return null;
        }
        else {
            // The returned entry owns its handle just as with NextEntry; a null return means no
            // further entry matched, not an error in the match string.
            return new Chilkat.ZipEntry(retval);
        }
    }
    /// <summary>
    /// Replaces the entry's existing data with new data.
    /// </summary>
    /// <param name="inData">Data to replace the entry's existing data.</param>
    /// <returns>Returns True if the operation succeeded, and False if it failed.</returns>
    public bool ReplaceData(byte[] inData)
    {
        System.IntPtr inData_ckbd = newCkByteData();
        // Same allocation order as AppendData: holder, then buffer, native call, free buffer,
        // dispose holder.
        System.IntPtr inData_aptr = ckFromBytes(inData,inData_ckbd);
        int retval = CkZipEntryU_ReplaceDataW(m_pObj,inData_ckbd);
        if (inData_aptr != System.IntPtr.Zero) { Marshal.FreeHGlobal(inData_aptr); }
        disposeCkByteData(inData_ckbd);
        if (retval == 0) {
            return false;
        }
        else {
            return true;
        }
    }
    /// <summary>
    /// Replaces the entry's existing data with a string in the given character encoding.
    /// </summary>
    /// <param name="strContent">Put your string here.</param>
    /// <param name="charset">The character encoding.</param>
    /// <returns>Returns True if the operation succeeded, and False if it failed.</returns>
    public bool ReplaceString(string strContent, string charset)
    {
        // The whole existing content is replaced, not appended to; the new bytes use the given
        // charset.
        int retval = CkZipEntryU_ReplaceStringW(m_pObj,strContent,charset);
        if (retval == 0) {
            return false;
        }
        else {
            return true;
        }
    }
    /// <summary>
    /// Saves the last-error information to a file for debugging.
    /// </summary>
    /// <param name="path">The pathname of the file to be created.</param>
    /// <returns>True for success, False for failure.</returns>
    public bool SaveLastError(string path)
    {
        int retval = CkZipEntryU_SaveLastErrorW(m_pObj,path);
        if (retval == 0) {
            return false;
        }
        else {
            return true;
        }
    }
    /// <summary>
    /// Sets the last-modified date/time stored within the archive entry.
    /// </summary>
    /// <param name="dt">The date and time.</param>
    public void SetDt(Chilkat.CkDateTime dt)
    {
        // A null CkDateTime is passed on as a zero handle rather than throwing here.
        CkZipEntryU_SetDtW(m_pObj,dt == null ? System.IntPtr.Zero : dt.getImpl());
    }
    /// <summary>
    /// Returns a copy of the uncompressed data as a text string.
    /// </summary>
    /// <param name="lineEndingBehavior">How line endings are handled.</param>
    /// <param name="srcCharset">The character encoding of the original file's data.</param>
    /// <returns>Returns the unzipped data as a text string.</returns>
    public string UnzipToString(int lineEndingBehavior, string srcCharset)
    {
        // lineEndingBehavior is passed through unchanged, and srcCharset names the encoding of the
        // stored bytes, not of the returned string.
        System.IntPtr retval = CkZipEntryU_unzipToStringW(m_pObj,lineEndingBehavior,srcCharset);
        return ckFromUni(retval);
    }

    /// <summary>
    /// Creates and returns an asynchronous task to call UnzipToString with the following arguments (in order):
    /// 
    /// LineEndingBehavior
    /// SrcCharset
    /// 
    /// </summary>
    public Task UnzipToStringAsync(int lineEndingBehavior, string srcCharset)
    {
        System.IntPtr retval = CkZipEntryU_UnzipToStringAsyncW(m_pObj,lineEndingBehavior,srcCharset);
        if (retval == System.IntPtr.Zero) {
            return null;
        }
        else {
            return new Task(retval);
        }
    }
}

}
