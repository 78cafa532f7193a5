using System;
using System.Runtime.InteropServices;

namespace Chilkat {

	/// <summary>
	/// CLASS: CkDtObj

	/// Access and manage Date Time objects.
	/// </summary>
	public class DtObj : CkObject
	{
		private bool m_needDisposal;
		private IntPtr m_pObj;
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_CreateW", CharSet=CharSet.Unicode)]
		private static extern IntPtr CkDtObjU_CreateW();
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_DisposeW", CharSet=CharSet.Unicode)]
		private static extern void CkDtObjU_DisposeW(IntPtr pObj);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_getDayW", CharSet=CharSet.Unicode)]
		private static extern int CkDtObjU_getDayW(IntPtr pObj);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_putDayW", CharSet=CharSet.Unicode)]
		private static extern void CkDtObjU_putDayW(IntPtr pObj, int newVal);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_debugLogFilePathW", CharSet=CharSet.Unicode)]
		private static extern IntPtr CkDtObjU_debugLogFilePathW(IntPtr pObj);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_putDebugLogFilePathW", CharSet=CharSet.Unicode)]
		private static extern void CkDtObjU_putDebugLogFilePathW(IntPtr pObj, [MarshalAs(UnmanagedType.LPWStr)] string newVal);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_getHourW", CharSet=CharSet.Unicode)]
		private static extern int CkDtObjU_getHourW(IntPtr pObj);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_putHourW", CharSet=CharSet.Unicode)]
		private static extern void CkDtObjU_putHourW(IntPtr pObj, int newVal);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_lastErrorHtmlW", CharSet=CharSet.Unicode)]
		private static extern IntPtr CkDtObjU_lastErrorHtmlW(IntPtr pObj);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_lastErrorTextW", CharSet=CharSet.Unicode)]
		private static extern IntPtr CkDtObjU_lastErrorTextW(IntPtr pObj);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_lastErrorXmlW", CharSet=CharSet.Unicode)]
		private static extern IntPtr CkDtObjU_lastErrorXmlW(IntPtr pObj);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_getLastMethodSuccessW", CharSet=CharSet.Unicode)]
		private static extern int CkDtObjU_getLastMethodSuccessW(IntPtr pObj);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_putLastMethodSuccessW", CharSet=CharSet.Unicode)]
		private static extern void CkDtObjU_putLastMethodSuccessW(IntPtr pObj, int newVal);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_getMinuteW", CharSet=CharSet.Unicode)]
		private static extern int CkDtObjU_getMinuteW(IntPtr pObj);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_putMinuteW", CharSet=CharSet.Unicode)]
		private static extern void CkDtObjU_putMinuteW(IntPtr pObj, int newVal);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_getMonthW", CharSet=CharSet.Unicode)]
		private static extern int CkDtObjU_getMonthW(IntPtr pObj);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_putMonthW", CharSet=CharSet.Unicode)]
		private static extern void CkDtObjU_putMonthW(IntPtr pObj, int newVal);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_getSecondW", CharSet=CharSet.Unicode)]
		private static extern int CkDtObjU_getSecondW(IntPtr pObj);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_putSecondW", CharSet=CharSet.Unicode)]
		private static extern void CkDtObjU_putSecondW(IntPtr pObj, int newVal);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_getStructTmMonthW", CharSet=CharSet.Unicode)]
		private static extern int CkDtObjU_getStructTmMonthW(IntPtr pObj);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_putStructTmMonthW", CharSet=CharSet.Unicode)]
		private static extern void CkDtObjU_putStructTmMonthW(IntPtr pObj, int newVal);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_getStructTmYearW", CharSet=CharSet.Unicode)]
		private static extern int CkDtObjU_getStructTmYearW(IntPtr pObj);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_putStructTmYearW", CharSet=CharSet.Unicode)]
		private static extern void CkDtObjU_putStructTmYearW(IntPtr pObj, int newVal);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_getUtcW", CharSet=CharSet.Unicode)]
		private static extern int CkDtObjU_getUtcW(IntPtr pObj);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_putUtcW", CharSet=CharSet.Unicode)]
		private static extern void CkDtObjU_putUtcW(IntPtr pObj, int newVal);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_getVerboseLoggingW", CharSet=CharSet.Unicode)]
		private static extern int CkDtObjU_getVerboseLoggingW(IntPtr pObj);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_putVerboseLoggingW", CharSet=CharSet.Unicode)]
		private static extern void CkDtObjU_putVerboseLoggingW(IntPtr pObj, int newVal);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_versionW", CharSet=CharSet.Unicode)]
		private static extern IntPtr CkDtObjU_versionW(IntPtr pObj);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_getYearW", CharSet=CharSet.Unicode)]
		private static extern int CkDtObjU_getYearW(IntPtr pObj);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_putYearW", CharSet=CharSet.Unicode)]
		private static extern void CkDtObjU_putYearW(IntPtr pObj, int newVal);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_DeSerializeW", CharSet=CharSet.Unicode)]
		private static extern void CkDtObjU_DeSerializeW(IntPtr pObj, [MarshalAs(UnmanagedType.LPWStr)] string serializedDtObj);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_SaveLastErrorW", CharSet=CharSet.Unicode)]
		private static extern int CkDtObjU_SaveLastErrorW(IntPtr pObj, [MarshalAs(UnmanagedType.LPWStr)] string path);
		[DllImport("chilkatXam-9_5_0", EntryPoint="CkDtObjU_serializeW", CharSet=CharSet.Unicode)]
		private static extern IntPtr CkDtObjU_serializeW(IntPtr pObj);

		/// <summary>
		/// Creates an instance of the Chilkat.DtObj class.
		/// </summary>
		public DtObj()
		{
			// The wrapper owns the native object created here, hence m_needDisposal is true.
			m_pObj = CkDtObjU_CreateW();
			m_needDisposal = true;
		}

		/// <summary>
		/// Takes ownership of an existing native handle: m_needDisposal is set, so this wrapper
		/// frees it on dispose or finalization, and no other wrapper may also free the same
		/// pointer.
		/// </summary>
		public DtObj(IntPtr p)
		{
			m_pObj = p;
			m_needDisposal = true;
		}

		/// <summary>
		/// Frees the native object at most once; after this every property and method passes
		/// IntPtr.Zero to the native library.
		/// </summary>
		protected override void disposeUnmanaged()
		{
			if (m_needDisposal) {
				m_needDisposal = false;
				// The flag is cleared and the field zeroed before the native call, so a second
				// call (explicit dispose followed by the finalizer) does nothing and never frees
				// the same native object twice.
				IntPtr tmp = m_pObj;
				m_pObj = IntPtr.Zero;
				CkDtObjU_DisposeW(tmp);
			}
		}

		/// <summary>
		/// Safety net when the object is not disposed explicitly; it runs on the finalizer thread
		/// and relies on the same once-only guard.
		/// </summary>
		~DtObj()
		{
			disposeUnmanaged();
		}

		/// <summary>
		/// Used internally by Chilkat
		/// </summary>
		public IntPtr getImpl()
		{
			return m_pObj;
		}

		/// <summary>
		/// [Get/Set] The day (1-31)
		/// </summary>
		public int Day {
			get { 
				return CkDtObjU_getDayW(m_pObj);
			}
			set { 
				CkDtObjU_putDayW(m_pObj,value);
			}
		}

		/// <summary>
		/// [Get/Set] Pathname of the debug log file.
		/// </summary>
		public string DebugLogFilePath {
			get { 
				return ckFromUni(CkDtObjU_debugLogFilePathW(m_pObj));
			}
			set { 
				CkDtObjU_putDebugLogFilePathW(m_pObj,value);
			}
		}

		/// <summary>
		/// [Get/Set] The hour (0-23)
		/// </summary>
		public int Hour {
			get { 
				return CkDtObjU_getHourW(m_pObj);
			}
			set { 
				CkDtObjU_putHourW(m_pObj,value);
			}
		}

		/// <summary>
		/// [Read Only] Information about the last method call, in HTML format.
		/// </summary>
		public string LastErrorHtml {
			get { 
				return ckFromUni(CkDtObjU_lastErrorHtmlW(m_pObj));
			}
		}

		/// <summary>
		/// [Read Only] Information about the last method call, in text format.
		/// </summary>
		public string LastErrorText {
			get { 
				return ckFromUni(CkDtObjU_lastErrorTextW(m_pObj));
			}
		}

		/// <summary>
		/// [Read Only] Information about the last method call, in XML format.
		/// </summary>
		public string LastErrorXml {
			get { 
				return ckFromUni(CkDtObjU_lastErrorXmlW(m_pObj));
			}
		}

		/// <summary>
		/// [Get/Set] Indicates the success or failure of the most recent method call. If true, the
		/// method succeeded. If false, the method failed.
		/// </summary>
		public bool LastMethodSuccess {
			get { 
				// The native side reports booleans as int; any nonzero value counts as true, and
				// the setter always writes exactly 1 or 0.
				int retInt = CkDtObjU_getLastMethodSuccessW(m_pObj);
				if (retInt == 0) { return false; }
				return true;
			}
			set { 
				CkDtObjU_putLastMethodSuccessW(m_pObj,value ? 1 : 0);
			}
		}

		/// <summary>
		/// [Get/Set] The minute (0-59)
		/// </summary>
		public int Minute {
			get { 
				return CkDtObjU_getMinuteW(m_pObj);
			}
			set { 
				CkDtObjU_putMinuteW(m_pObj,value);
			}
		}

		/// <summary>
		/// [Get/Set] The month (1-12 as displayed to the user). January is 1, February is 2, etc.
		/// </summary>
		public int Month {
			get { 
				return CkDtObjU_getMonthW(m_pObj);
			}
			set { 
				CkDtObjU_putMonthW(m_pObj,value);
			}
		}

		/// <summary>
		/// [Get/Set] The second (0-59)
		/// </summary>
		public int Second {
			get { 
				return CkDtObjU_getSecondW(m_pObj);
			}
			set { 
				CkDtObjU_putSecondW(m_pObj,value);
			}
		}

		/// <summary>
		/// [Get/Set] The month in struct tm format (0-11, January is 0, February is 1, etc.)
		/// </summary>
		public int StructTmMonth {
			get { 
				return CkDtObjU_getStructTmMonthW(m_pObj);
			}
			set { 
				CkDtObjU_putStructTmMonthW(m_pObj,value);
			}
		}

		/// <summary>
		/// [Get/Set] The year in struct tm format (years since 1900)
		/// </summary>
		public int StructTmYear {
			get { 
				return CkDtObjU_getStructTmYearW(m_pObj);
			}
			set { 
				CkDtObjU_putStructTmYearW(m_pObj,value);
			}
		}

		/// <summary>
		/// [Get/Set] Indicates whether the date/time represents a UTC time, or local time.
		/// </summary>
		public bool Utc {
			get { 
				// Nonzero from the native side means UTC; zero means local time.
				int retInt = CkDtObjU_getUtcW(m_pObj);
				if (retInt == 0) { return false; }
				return true;
			}
			set { 
				CkDtObjU_putUtcW(m_pObj,value ? 1 : 0);
			}
		}

		/// <summary>
		/// [Get/Set] Enables or disables verbose logging.
		/// </summary>
		public bool VerboseLogging {
			get { 
				int retInt = CkDtObjU_getVerboseLoggingW(m_pObj);
				if (retInt == 0) { return false; }
				return true;
			}
			set { 
				CkDtObjU_putVerboseLoggingW(m_pObj,value ? 1 : 0);
			}
		}

		/// <summary>
		/// [Read Only] Version of the component/library.
		/// </summary>
		public string Version {
			get { 
				return ckFromUni(CkDtObjU_versionW(m_pObj));
			}
		}

		/// <summary>
		/// [Get/Set] The year
		/// </summary>
		public int Year {
			get { 
				return CkDtObjU_getYearW(m_pObj);
			}
			set { 
				CkDtObjU_putYearW(m_pObj,value);
			}
		}

		/// <summary>
		/// Sets the date and time based on the serialized DtObj.
		/// </summary>
		public void DeSerialize(string serializedDtObj)
		{
			CkDtObjU_DeSerializeW(m_pObj,serializedDtObj);
		}

		/// <summary>
		/// Saves the XML, HTML, and text representations of the most recent method call to a file.
		/// </summary>
		public bool SaveLastError(string path)
		{
			int retval = CkDtObjU_SaveLastErrorW(m_pObj,path);
			if (retval != 0) { 
				return true;
			}
			else {
				return false;
			}
		}

		/// <summary>
		/// Serializes the date/time to a string.
		/// </summary>
		public string Serialize()
		{
			IntPtr ptr = CkDtObjU_serializeW(m_pObj);
			return ckFromUni(ptr);
		}

	}
}
