/*
 * Wraps one native stream object in a managed class. Each property and method forwards to a
 * P/Invoke entry point and passes the handle held in m_pObj. A constructor creates or adopts that
 * handle, and disposeUnmanaged, which the finalizer also calls, releases it once. Every call made
 * in between depends on the handle still being live. Byte arrays cross the boundary in temporary
 * native byte containers, and returned strings arrive as native pointers that ckFromUni converts.
 * Integer results become bool by testing for nonzero, and async variants return a Task wrapping a
 * native task handle, or null when that handle is IntPtr.Zero.
 */
namespace Chilkat {

/// <summary>
/// Owns a single native stream handle. Every member after the constructors passes that handle
/// straight to the matching native function, so none of them should be used after disposal, when
/// the handle has become IntPtr.Zero.
/// </summary>
public class Stream : CkObject
  {
    /// <summary>
    /// True while this wrapper still owns m_pObj and must release it. disposeUnmanaged clears it
    /// before releasing, so the native release runs at most once even when disposal is reached a
    /// second time through the finalizer.
    /// </summary>
    private bool m_needDisposal;
    /// <summary>
    /// Native handle that every extern call below receives as its first argument. A constructor
    /// sets it, and disposal resets it to IntPtr.Zero.
    /// </summary>
    private System.IntPtr m_pObj;
/// <summary>
/// Every import targets the same native library with CharSet.Unicode, so string arguments travel as
/// UTF-16 pointers. Returned strings come back as raw IntPtr values that the wrapper converts with
/// ckFromUni.
/// </summary>
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_Create2W(int bCallbackOwned);

[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static void CkStreamU_DisposeW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_getCanReadW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_getCanWriteW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_getDataAvailableW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_debugLogFilePathW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static void CkStreamU_putDebugLogFilePathW(System.IntPtr objHandle,[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]string newVal);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_getDefaultChunkSizeW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static void CkStreamU_putDefaultChunkSizeW(System.IntPtr objHandle,int newVal);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_getEndOfStreamW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_getIsWriteClosedW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_lastErrorHtmlW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_lastErrorTextW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_lastErrorXmlW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_getLastMethodSuccessW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static void CkStreamU_putLastMethodSuccessW(System.IntPtr objHandle,int newVal);
/// <summary>
/// Length, NumReceived and NumSent are read as 64-bit long values, so counts above the int range
/// come through without truncation.
/// </summary>
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static long CkStreamU_getLengthW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static long CkStreamU_getNumReceivedW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static long CkStreamU_getNumSentW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_getReadFailReasonW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_getReadTimeoutMsW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static void CkStreamU_putReadTimeoutMsW(System.IntPtr objHandle,int newVal);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_sinkFileW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static void CkStreamU_putSinkFileW(System.IntPtr objHandle,[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]string newVal);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_sourceFileW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static void CkStreamU_putSourceFileW(System.IntPtr objHandle,[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]string newVal);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_getStringBomW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static void CkStreamU_putStringBomW(System.IntPtr objHandle,int newVal);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_stringCharsetW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static void CkStreamU_putStringCharsetW(System.IntPtr objHandle,[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]string newVal);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_getVerboseLoggingW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static void CkStreamU_putVerboseLoggingW(System.IntPtr objHandle,int newVal);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_versionW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_getWriteFailReasonW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_getWriteTimeoutMsW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static void CkStreamU_putWriteTimeoutMsW(System.IntPtr objHandle,int newVal);
/// <summary>
/// The ReadBytes-style imports take a byte container handle made by newCkByteData as an output
/// argument. The wrapper reads that container afterwards and then disposes it.
/// </summary>
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_ReadBytesW(System.IntPtr objHandle, System.IntPtr outBytes);
/// <summary>
/// Async imports return a native task handle or IntPtr.Zero, and each wrapper maps Zero to null
/// instead of building a Task.
/// </summary>
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_ReadBytesAsyncW(System.IntPtr pObj);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_readBytesENCW(System.IntPtr objHandle,[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]string encoding);
/// <summary>
/// The async imports that take strings have no explicit MarshalAs, but the import's CharSet.Unicode
/// still sends those strings as UTF-16, the same layout the synchronous forms get from LPWStr.
/// </summary>
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_ReadBytesENCAsyncW(System.IntPtr pObj, string encoding);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_ReadNBytesW(System.IntPtr objHandle, int numBytes, System.IntPtr outBytes);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_ReadNBytesAsyncW(System.IntPtr pObj, int numBytes);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_readNBytesENCW(System.IntPtr objHandle, int numBytes,[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]string encoding);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_ReadNBytesENCAsyncW(System.IntPtr pObj, int numBytes,string encoding);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_readStringW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_ReadStringAsyncW(System.IntPtr pObj);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_readToCRLFW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_ReadToCRLFAsyncW(System.IntPtr pObj);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_readUntilMatchW(System.IntPtr objHandle,[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]string matchStr);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_ReadUntilMatchAsyncW(System.IntPtr pObj, string matchStr);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static void CkStreamU_ResetW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_RunStreamW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_RunStreamAsyncW(System.IntPtr pObj);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_SaveLastErrorW(System.IntPtr objHandle,[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]string path);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_SetSinkStreamW(System.IntPtr objHandle,System.IntPtr strm);
/// <summary>
/// SetSourceBytes and WriteBytes pass a container handle that ckFromBytes has been given the
/// managed array for, not the managed array itself.
/// </summary>
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_SetSourceBytesW(System.IntPtr objHandle, System.IntPtr sourceData);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_SetSourceStreamW(System.IntPtr objHandle,System.IntPtr strm);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_SetSourceStringW(System.IntPtr objHandle,[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]string srcStr,[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]string charset);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_WriteByteW(System.IntPtr objHandle,int byteVal);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_WriteByteAsyncW(System.IntPtr pObj, int byteVal);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_WriteBytesW(System.IntPtr objHandle, System.IntPtr byteData);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_WriteBytesAsyncW(System.IntPtr pObj, System.IntPtr byteData);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_WriteBytesENCW(System.IntPtr objHandle,[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]string byteData,[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]string encoding);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_WriteBytesENCAsyncW(System.IntPtr pObj, string byteData, string encoding);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_WriteCloseW(System.IntPtr objHandle);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static int CkStreamU_WriteStringW(System.IntPtr objHandle,[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]string str);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static System.IntPtr CkStreamU_WriteStringAsyncW(System.IntPtr pObj, string str);
/// <summary>
/// These three imports hand managed delegates to native code as function pointers. Such a pointer
/// stays callable only while its delegate object is reachable, so the setters below also keep each
/// delegate in a field.
/// </summary>
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static void CkStreamU_setFnAbortCheckW(System.IntPtr pObj, AbortCheck delegateFn);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static void CkStreamU_setFnPercentDoneW(System.IntPtr pObj, PercentDone delegateFn);
[System.Runtime.InteropServices.DllImport("chilkatXam-9_5_0", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  private extern static void CkStreamU_setFnProgressInfoW(System.IntPtr pObj, ProgressInfo delegateFn);

    /// <summary>
    /// Creates a fresh native stream that this wrapper owns, passing 1 for the bCallbackOwned
    /// argument.
    /// </summary>
    public Stream()
      {
      m_pObj = CkStreamU_Create2W(1);
      m_needDisposal = true;
      }

    /// <summary>
    /// Adopts an existing native handle and takes ownership of it. m_needDisposal is set to true,
    /// so this wrapper releases p when it is disposed or finalized, and whoever supplied p must not
    /// release it as well.
    /// </summary>
    public Stream(System.IntPtr p)
      {
      m_pObj = p;
      m_needDisposal = true;	
      }

    /// <summary>
    /// Releases the native stream at most once. The flag is cleared and the handle zeroed before
    /// the native call, so a repeated call, such as the finalizer running after an explicit
    /// dispose, finds nothing to release. The handle is copied to tmp first because m_pObj is
    /// already Zero by the time the release runs.
    /// </summary>
    protected override void disposeUnmanaged()
      {
      if (m_needDisposal) {
        m_needDisposal = false;
        System.IntPtr tmp = m_pObj;
        m_pObj = System.IntPtr.Zero;
        CkStreamU_DisposeW(tmp);
        }
      }

    // Destructor
    ~Stream()
      {
      // Finalizer path for objects that were never disposed explicitly. The m_needDisposal check
      // inside disposeUnmanaged makes this a no-op when disposal has already happened.
      disposeUnmanaged();
      }
    
    // Return the native DLL's Chilkat Stream* object handle
    public System.IntPtr getImpl()
      {
      // SetSinkStream and SetSourceStream hand this raw handle to native code. It is IntPtr.Zero
      // after disposal and is meaningful only while this wrapper has not been disposed or
      // finalized.
      return m_pObj;
      }


    // Set callback functions. Each delegate is kept here, so that it lives as long as this object.
    private AbortCheck m_abortCheck;
    private PercentDone m_percentDone;
    private ProgressInfo m_progressInfo;
    /// <summary>
    /// Stores the delegate before registering it, so the reference that keeps it alive already
    /// exists when native code receives it. Calling again replaces the stored reference, after
    /// which this object no longer keeps the earlier delegate alive.
    /// </summary>
    public void setAbortCheckCb(AbortCheck callbackObj)
      {
      m_abortCheck = callbackObj;
      CkStreamU_setFnAbortCheckW(m_pObj, callbackObj);     
      }
    /// <summary>
    /// Uses the same store-then-register order as setAbortCheckCb, and the field keeps the
    /// PercentDone delegate alive for as long as this object lives.
    /// </summary>
    public void setPercentDoneCb(PercentDone callbackObj)
      {
      m_percentDone = callbackObj;
      CkStreamU_setFnPercentDoneW(m_pObj, callbackObj);     
      }
    /// <summary>
    /// Uses the same store-then-register order as the two setters above. The stored ProgressInfo
    /// delegate receives two strings per call and has no abort flag.
    /// </summary>
    public void setProgressInfoCb(ProgressInfo callbackObj)
      {
      m_progressInfo = callbackObj;
      CkStreamU_setFnProgressInfoW(m_pObj, callbackObj);     
      }

    // Callback function delegates.
    public delegate void AbortCheck([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Bool)] out bool abort);
    /// <summary>
    /// As with AbortCheck, abort is an out bool marshaled as a 4-byte Win32 BOOL, so C# requires
    /// every handler to assign it on every path. pctDone arrives as a 32-bit integer.
    /// </summary>
    public delegate void PercentDone([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)] int pctDone,[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Bool)] out bool abort);
    /// <summary>
    /// Both arguments arrive as UTF-16 pointers, and the marshaler turns them into managed strings
    /// for the duration of the call.
    /// </summary>
    public delegate void ProgressInfo([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string name,[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string value);

    // impl properties
    public bool CanRead {
      // Native boolean properties come back as int, and any nonzero value reads as true. This
      // getter and the other bool getters therefore never depend on the value being exactly 1.
      get {
        return (0 != CkStreamU_getCanReadW(m_pObj));
      }
      }
    public bool CanWrite {
      get {
        return (0 != CkStreamU_getCanWriteW(m_pObj));
      }
      }
    public bool DataAvailable {
      get {
        return (0 != CkStreamU_getDataAvailableW(m_pObj));
      }
      }
    public string DebugLogFilePath {
      get {
        // String getters convert the returned native pointer with ckFromUni, and every string
        // property below follows the same pattern.
        return ckFromUni(CkStreamU_debugLogFilePathW(m_pObj));
      }
      set {
        // The setter passes value straight through as a UTF-16 string, and no null or empty check
        // happens in managed code.
        CkStreamU_putDebugLogFilePathW(m_pObj,value);
      }
      }
    public int DefaultChunkSize {
      get {
        // Passed through unchanged in both directions. The managed side does no range check, so
        // zero or negative sizes reach native code as given.
        return CkStreamU_getDefaultChunkSizeW(m_pObj);
      }
      set {
        CkStreamU_putDefaultChunkSizeW(m_pObj,value);
      }
      }
    public bool EndOfStream {
      get {
        return (0 != CkStreamU_getEndOfStreamW(m_pObj));
      }
      }
    public bool IsWriteClosed {
      get {
        return (0 != CkStreamU_getIsWriteClosedW(m_pObj));
      }
      }
    public string LastErrorHtml {
      get {
        return ckFromUni(CkStreamU_lastErrorHtmlW(m_pObj));
      }
      }
    public string LastErrorText {
      get {
        return ckFromUni(CkStreamU_lastErrorTextW(m_pObj));
      }
      }
    public string LastErrorXml {
      get {
        return ckFromUni(CkStreamU_lastErrorXmlW(m_pObj));
      }
      }
    public bool LastMethodSuccess {
      get {
        return (0 != CkStreamU_getLastMethodSuccessW(m_pObj));
      }
      set {
        // Bool setters send 1 for true and 0 for false, which matches the nonzero test in the
        // getters.
        CkStreamU_putLastMethodSuccessW(m_pObj,value ? 1 : 0);
      }
      }
    public long Length {
      get {
        return CkStreamU_getLengthW(m_pObj);
      }
      
      }
    public long NumReceived {
      get {
        return CkStreamU_getNumReceivedW(m_pObj);
      }
      
      }
    public long NumSent {
      get {
        return CkStreamU_getNumSentW(m_pObj);
      }
      
      }
    public int ReadFailReason {
      get {
        // Returned as a raw int code that this wrapper does not map to anything. WriteFailReason
        // works the same way.
        return CkStreamU_getReadFailReasonW(m_pObj);
      }
      }
    public int ReadTimeoutMs {
      get {
        // Passed through unchanged in both directions. No range check happens in managed code, so
        // zero or negative timeouts reach the native side exactly as given, and WriteTimeoutMs
        // behaves the same.
        return CkStreamU_getReadTimeoutMsW(m_pObj);
      }
      set {
        CkStreamU_putReadTimeoutMsW(m_pObj,value);
      }
      }
    public string SinkFile {
      get {
        return ckFromUni(CkStreamU_sinkFileW(m_pObj));
      }
      set {
        CkStreamU_putSinkFileW(m_pObj,value);
      }
      }
    public string SourceFile {
      get {
        return ckFromUni(CkStreamU_sourceFileW(m_pObj));
      }
      set {
        CkStreamU_putSourceFileW(m_pObj,value);
      }
      }
    public bool StringBom {
      get {
        return (0 != CkStreamU_getStringBomW(m_pObj));
      }
      set {
        CkStreamU_putStringBomW(m_pObj,value ? 1 : 0);
      }
      }
    public string StringCharset {
      get {
        return ckFromUni(CkStreamU_stringCharsetW(m_pObj));
      }
      set {
        CkStreamU_putStringCharsetW(m_pObj,value);
      }
      }
    public bool VerboseLogging {
      get {
        return (0 != CkStreamU_getVerboseLoggingW(m_pObj));
      }
      set {
        CkStreamU_putVerboseLoggingW(m_pObj,value ? 1 : 0);
      }
      }
    public string Version {
      get {
        return ckFromUni(CkStreamU_versionW(m_pObj));
      }
      }
    public int WriteFailReason {
      get {
        return CkStreamU_getWriteFailReasonW(m_pObj);
      }
      }
    public int WriteTimeoutMs {
      get {
        return CkStreamU_getWriteTimeoutMsW(m_pObj);
      }
      set {
        CkStreamU_putWriteTimeoutMsW(m_pObj,value);
      }
      }

    // impl method wrappers
    public byte[] ReadBytes()
      {
      // Allocates a native byte container for the output. It must be disposed on every path, which
      // here happens right after its contents have been turned into a managed array.
      System.IntPtr outBytes = newCkByteData();
      CkStreamU_ReadBytesW(m_pObj, outBytes);

      // The managed array is produced before the container is released. Swapping these two steps
      // would hand ckToBytes a disposed container.
      byte[] outPropVal = ckToBytes(outBytes);
      disposeCkByteData(outBytes);

      return outPropVal;
      }

      public Task ReadBytesAsync()
      {
      // A Zero handle from native code becomes null, so callers must null-check before using the
      // Task. Any nonzero handle is wrapped in a new Task.
      System.IntPtr retval = CkStreamU_ReadBytesAsyncW(m_pObj);
      if (retval == System.IntPtr.Zero) {
        return null;
      }
      return new Task(retval);
      }

    public string ReadBytesENC(string encoding)
      {
      // The native result pointer is converted to a managed string by ckFromUni, and encoding is
      // sent across as a UTF-16 string.
      System.IntPtr retval = CkStreamU_readBytesENCW(m_pObj,encoding);
      return ckFromUni(retval);
      }

      public Task ReadBytesENCAsync(string encoding)
      {
      // Applies the same Zero-to-null rule as ReadBytesAsync, so a null return means no task was
      // started.
      System.IntPtr retval = CkStreamU_ReadBytesENCAsyncW(m_pObj,encoding);
      if (retval == System.IntPtr.Zero) {
        return null;
      }
      return new Task(retval);
      }

    public byte[] ReadNBytes(int numBytes)
      {
      // Uses the same container lifecycle as ReadBytes. numBytes is passed through unchecked, so a
      // zero or negative count reaches native code as given.
      System.IntPtr outBytes = newCkByteData();
      CkStreamU_ReadNBytesW(m_pObj,numBytes, outBytes);

      byte[] outPropVal = ckToBytes(outBytes);
      disposeCkByteData(outBytes);

      return outPropVal;
      }

      public Task ReadNBytesAsync(int numBytes)
      {
      // A Zero task handle becomes null, and otherwise the handle is wrapped in a new Task.
      System.IntPtr retval = CkStreamU_ReadNBytesAsyncW(m_pObj,numBytes);
      if (retval == System.IntPtr.Zero) {
        return null;
      }
      return new Task(retval);
      }

    public string ReadNBytesENC(int numBytes, string encoding)
      {
      // numBytes and encoding go across unchanged, and the resulting pointer is converted by
      // ckFromUni, as in ReadBytesENC.
      System.IntPtr retval = CkStreamU_readNBytesENCW(m_pObj,numBytes,encoding);
      return ckFromUni(retval);
      }

      public Task ReadNBytesENCAsync(int numBytes, string encoding)
      {
      // Uses the same Zero-to-null mapping as the other async wrappers.
      System.IntPtr retval = CkStreamU_ReadNBytesENCAsyncW(m_pObj,numBytes,encoding);
      if (retval == System.IntPtr.Zero) {
        return null;
      }
      return new Task(retval);
      }

    public string ReadString()
      {
      // Converts the native result pointer with ckFromUni, the same path that ReadToCRLF and
      // ReadUntilMatch use.
      System.IntPtr retval = CkStreamU_readStringW(m_pObj);
      return ckFromUni(retval);
      }

      public Task ReadStringAsync()
      {
      // A Zero task handle becomes null, so callers check for null before waiting on the task.
      System.IntPtr retval = CkStreamU_ReadStringAsyncW(m_pObj);
      if (retval == System.IntPtr.Zero) {
        return null;
      }
      return new Task(retval);
      }

    public string ReadToCRLF()
      {
      // Takes a text result back from native code as a pointer and converts it to a managed
      // string.
      System.IntPtr retval = CkStreamU_readToCRLFW(m_pObj);
      return ckFromUni(retval);
      }

      public Task ReadToCRLFAsync()
      {
      // Applies the Zero-to-null rule shared by every async wrapper in this class.
      System.IntPtr retval = CkStreamU_ReadToCRLFAsyncW(m_pObj);
      if (retval == System.IntPtr.Zero) {
        return null;
      }
      return new Task(retval);
      }

    public string ReadUntilMatch(string matchStr)
      {
      // matchStr goes across as UTF-16, and the wrapper does not check it for null or empty before
      // the call.
      System.IntPtr retval = CkStreamU_readUntilMatchW(m_pObj,matchStr);
      return ckFromUni(retval);
      }

      public Task ReadUntilMatchAsync(string matchStr)
      {
      // The async form passes matchStr under CharSet.Unicode marshaling and maps a Zero task
      // handle to null.
      System.IntPtr retval = CkStreamU_ReadUntilMatchAsyncW(m_pObj,matchStr);
      if (retval == System.IntPtr.Zero) {
        return null;
      }
      return new Task(retval);
      }

    public void Reset()
      {
      // Forwards to the native Reset, which returns nothing, so this wrapper reports nothing about
      // success.
      CkStreamU_ResetW(m_pObj);
      }

    public bool RunStream()
      {
      // A nonzero native status means true and zero means false. Every bool-returning method below
      // uses this same mapping.
      int retval = CkStreamU_RunStreamW(m_pObj);
      if (retval != 0) {
        return true;
        }
      else {
        return false;
        }
      }

      public Task RunStreamAsync()
      {
      // A Zero task handle becomes null, and otherwise the native handle is wrapped in a new Task.
      System.IntPtr retval = CkStreamU_RunStreamAsyncW(m_pObj);
      if (retval == System.IntPtr.Zero) {
        return null;
      }
      return new Task(retval);
      }

    public bool SaveLastError(string path)
      {
      // path crosses as UTF-16, and the result follows the nonzero-is-true rule.
      int retval = CkStreamU_SaveLastErrorW(m_pObj,path);
      if (retval != 0) {
        return true;
        }
      else {
        return false;
        }
      }

    public bool SetSinkStream(Stream strm)
      {
      // A null strm becomes IntPtr.Zero instead of throwing, and otherwise the other wrapper's raw
      // handle is passed. No managed reference to strm is stored, so nothing in this object keeps
      // strm from being finalized, and finalizing it releases that handle.
      int retval = CkStreamU_SetSinkStreamW(m_pObj, (strm == null) ? System.IntPtr.Zero : strm.getImpl());
      if (retval != 0) {
        return true;
        }
      else {
        return false;
        }
      }

    public bool SetSourceBytes(byte[] sourceData)
      {
      // Container that carries the managed bytes across the boundary. It is disposed further down
      // whatever the native result is.
      System.IntPtr byteDataAr0 = newCkByteData();

      // ckFromBytes receives sourceData and the container and returns a pointer. When that pointer
      // is nonzero, it is an HGlobal allocation that this method frees with Marshal.FreeHGlobal
      // once the native call has returned.
      System.IntPtr byteDataAr0ptr = ckFromBytes(sourceData,byteDataAr0);
      int retval = CkStreamU_SetSourceBytesW(m_pObj, byteDataAr0);
      if (byteDataAr0ptr != System.IntPtr.Zero) {
        System.Runtime.InteropServices.Marshal.FreeHGlobal(byteDataAr0ptr);
      }

      disposeCkByteData(byteDataAr0);

      // retval is mapped only after both the buffer and the container have been released, so
      // neither outcome leaves native memory held by this call.
      if (retval != 0) {
        return true;
        }
      else {
        return false;
        }
      }

    public bool SetSourceStream(Stream strm)
      {
      // Follows the same rules as SetSinkStream: null is sent as IntPtr.Zero, and strm's handle is
      // passed raw without keeping a managed reference to strm.
      int retval = CkStreamU_SetSourceStreamW(m_pObj, (strm == null) ? System.IntPtr.Zero : strm.getImpl());
      if (retval != 0) {
        return true;
        }
      else {
        return false;
        }
      }

    public bool SetSourceString(string srcStr, string charset)
      {
      // srcStr and charset are both passed as UTF-16 strings, and the result follows the
      // nonzero-is-true rule.
      int retval = CkStreamU_SetSourceStringW(m_pObj,srcStr,charset);
      if (retval != 0) {
        return true;
        }
      else {
        return false;
        }
      }

    public bool WriteByte(int byteVal)
      {
      // byteVal is an int and goes across unchanged. No check limits it to the range 0 to 255
      // here.
      int retval = CkStreamU_WriteByteW(m_pObj,byteVal);
      if (retval != 0) {
        return true;
        }
      else {
        return false;
        }
      }

      public Task WriteByteAsync(int byteVal)
      {
      // A Zero task handle becomes null, so a null return means no task was created.
      System.IntPtr retval = CkStreamU_WriteByteAsyncW(m_pObj,byteVal);
      if (retval == System.IntPtr.Zero) {
        return null;
      }
      return new Task(retval);
      }

    public bool WriteBytes(byte[] byteData)
      {
      // Follows the same container and HGlobal lifecycle as SetSourceBytes: allocate, pass
      // byteData to ckFromBytes, call native code, free the buffer if it is nonzero, dispose the
      // container, and then map retval.
      System.IntPtr byteDataAr0 = newCkByteData();

      System.IntPtr byteDataAr0ptr = ckFromBytes(byteData,byteDataAr0);
      int retval = CkStreamU_WriteBytesW(m_pObj, byteDataAr0);
      if (byteDataAr0ptr != System.IntPtr.Zero) {
        System.Runtime.InteropServices.Marshal.FreeHGlobal(byteDataAr0ptr);
      }

      disposeCkByteData(byteDataAr0);

      if (retval != 0) {
        return true;
        }
      else {
        return false;
        }
      }

      public Task WriteBytesAsync(byte[] byteData)
      {
      System.IntPtr byteDataAr0 = newCkByteData();

      // Marshals byteData the same way WriteBytes does. The task handle it gets back follows the
      // Zero-to-null rule of the other async wrappers.
      System.IntPtr byteDataAr0ptr = ckFromBytes(byteData,byteDataAr0);
      System.IntPtr retval = CkStreamU_WriteBytesAsyncW(m_pObj, byteDataAr0);
      if (byteDataAr0ptr != System.IntPtr.Zero) {
        System.Runtime.InteropServices.Marshal.FreeHGlobal(byteDataAr0ptr);
      }

      disposeCkByteData(byteDataAr0);

      if (retval == System.IntPtr.Zero) {
        return null;
      }
      return new Task(retval);
      }

    public bool WriteBytesENC(string byteData, string encoding)
      {
      // Both strings cross as UTF-16, and a nonzero native result maps to true.
      int retval = CkStreamU_WriteBytesENCW(m_pObj,byteData,encoding);
      if (retval != 0) {
        return true;
        }
      else {
        return false;
        }
      }

      public Task WriteBytesENCAsync(string byteData, string encoding)
      {
      // A Zero task handle becomes null, and otherwise the handle is wrapped in a new Task.
      System.IntPtr retval = CkStreamU_WriteBytesENCAsyncW(m_pObj,byteData,encoding);
      if (retval == System.IntPtr.Zero) {
        return null;
      }
      return new Task(retval);
      }

    public bool WriteClose()
      {
      // A nonzero native result maps to true. IsWriteClosed is read through a separate native
      // getter, so its value can be checked independently afterwards.
      int retval = CkStreamU_WriteCloseW(m_pObj);
      if (retval != 0) {
        return true;
        }
      else {
        return false;
        }
      }

    public bool WriteString(string str)
      {
      // str crosses as UTF-16 without a null check in managed code, and the result uses the
      // nonzero-is-true rule.
      int retval = CkStreamU_WriteStringW(m_pObj,str);
      if (retval != 0) {
        return true;
        }
      else {
        return false;
        }
      }

      public Task WriteStringAsync(string str)
      {
      // Ends the async wrappers with the same Zero-to-null rule, so callers must null-check the
      // returned Task.
      System.IntPtr retval = CkStreamU_WriteStringAsyncW(m_pObj,str);
      if (retval == System.IntPtr.Zero) {
        return null;
      }
      return new Task(retval);
      }

  }
}
