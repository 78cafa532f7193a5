using System;
using System.Runtime.InteropServices;

#pragma warning disable 1591
namespace Chilkat
{
	public class CkDateTime : CkObject

		{
		#if WINDOWS_PHONE_8 || WINDOWS_PHONE_80
		public new const string dllName = @"ck_9_5_0_Phone.dll";
		#elif WINDOWS_UWP
		public new const string dllName = @"ck_9_5_0_UWP.dll";
		#elif LINUX
		public new const string dllName = "ck-9.5.0.dll";
		#else
		public new const string dllName = "chilkatXam-9_5_0";
		#endif
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static IntPtr CkDateTimeU_CreateW();
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static void CkDateTimeU_DisposeW(IntPtr pObj);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static IntPtr CkDateTimeU_debugLogFilePathW(IntPtr pObj);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static void CkDateTimeU_putDebugLogFilePathW(IntPtr pObj, [MarshalAs(UnmanagedType.LPWStr)]string newVal);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static int CkDateTimeU_getIsDstW(IntPtr pObj);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static IntPtr CkDateTimeU_lastErrorHtmlW(IntPtr pObj);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static IntPtr CkDateTimeU_lastErrorTextW(IntPtr pObj);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static IntPtr CkDateTimeU_lastErrorXmlW(IntPtr pObj);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static int CkDateTimeU_getLastMethodSuccessW(IntPtr pObj);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static void CkDateTimeU_putLastMethodSuccessW(IntPtr pObj, int newVal);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static int CkDateTimeU_getUtcOffsetW(IntPtr pObj);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static int CkDateTimeU_getVerboseLoggingW(IntPtr pObj);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static void CkDateTimeU_putVerboseLoggingW(IntPtr pObj, int newVal);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static IntPtr CkDateTimeU_versionW(IntPtr pObj);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static int CkDateTimeU_AddDaysW(IntPtr pObj, int numDays);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static void CkDateTimeU_DeSerializeW(IntPtr pObj, [MarshalAs(UnmanagedType.LPWStr)]string serializedDateTime);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static long CkDateTimeU_GetAsDateTimeTicksW(IntPtr pObj, int bLocal);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static double CkDateTimeU_GetAsOleDateW(IntPtr pObj, int bLocal);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static IntPtr CkDateTimeU_getAsRfc822W(IntPtr pObj, int bLocal);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static int CkDateTimeU_GetAsUnixTimeW(IntPtr pObj, int bLocal);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static long CkDateTimeU_GetAsUnixTime64W(IntPtr pObj, int bLocal);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static IntPtr CkDateTimeU_GetDtObjW(IntPtr pObj, int bLocal);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static int CkDateTimeU_LoadTaskResultW(IntPtr pObj, IntPtr task);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static int CkDateTimeU_SaveLastErrorW(IntPtr pObj, [MarshalAs(UnmanagedType.LPWStr)]string path);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static IntPtr CkDateTimeU_serializeW(IntPtr pObj);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static void CkDateTimeU_SetFromCurrentSystemTimeW(IntPtr pObj);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static void CkDateTimeU_SetFromDateTimeTicksW(IntPtr pObj, int bLocal, long ticks);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static int CkDateTimeU_SetFromDtObjW(IntPtr pObj, IntPtr dt);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static void CkDateTimeU_SetFromNtpTimeW(IntPtr pObj, int ntpSeconds);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static void CkDateTimeU_SetFromOleDateW(IntPtr pObj, int bLocal, double dt);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static int CkDateTimeU_SetFromRfc822W(IntPtr pObj, [MarshalAs(UnmanagedType.LPWStr)]string rfc822Str);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static void CkDateTimeU_SetFromUnixTimeW(IntPtr pObj, int bLocal, int t);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Unicode)]
		#else
		[DllImport(dllName, CharSet = CharSet.Unicode)]
		#endif
		extern static void CkDateTimeU_SetFromUnixTime64W(IntPtr pObj, int bLocal, long t);

		bool m_needDisposal;
		IntPtr m_pObj;

		public CkDateTime()
			{
			m_pObj = CkDateTimeU_CreateW();
			m_needDisposal = true;
			}

		public CkDateTime(IntPtr p)
			{
			m_pObj = p;
			m_needDisposal = true;
			}

		protected override void disposeUnmanaged()
			{
			if (m_needDisposal)
				{
				m_needDisposal = false;
				IntPtr tmp = m_pObj;
				m_pObj = IntPtr.Zero;
				CkDateTimeU_DisposeW(tmp);
				}
			}

		~CkDateTime()
			{
			disposeUnmanaged();
			}

		public IntPtr getImpl()
			{
			return m_pObj;
			}

		public string DebugLogFilePath {
			get { return ckFromUni(CkDateTimeU_debugLogFilePathW(m_pObj)); }
			set { CkDateTimeU_putDebugLogFilePathW(m_pObj, value); }
			}

		public int IsDst {
			get { return CkDateTimeU_getIsDstW(m_pObj); }
			}

		public string LastErrorHtml {
			get { return ckFromUni(CkDateTimeU_lastErrorHtmlW(m_pObj)); }
			}

		public string LastErrorText {
			get { return ckFromUni(CkDateTimeU_lastErrorTextW(m_pObj)); }
			}

		public string LastErrorXml {
			get { return ckFromUni(CkDateTimeU_lastErrorXmlW(m_pObj)); }
			}

		public bool LastMethodSuccess {
			get { return (CkDateTimeU_getLastMethodSuccessW(m_pObj) != 0); }
			set { CkDateTimeU_putLastMethodSuccessW(m_pObj, value ? 1 : 0); }
			}

		public int UtcOffset {
			get { return CkDateTimeU_getUtcOffsetW(m_pObj); }
			}

		public bool VerboseLogging {
			get { return (CkDateTimeU_getVerboseLoggingW(m_pObj) != 0); }
			set { CkDateTimeU_putVerboseLoggingW(m_pObj, value ? 1 : 0); }
			}

		public string Version {
			get { return ckFromUni(CkDateTimeU_versionW(m_pObj)); }
			}

		public bool AddDays(int numDays)
			{
			int retVal = CkDateTimeU_AddDaysW(m_pObj, numDays);
			if (retVal != 0) { return true; }
			return false;
			}

		public void DeSerialize(string serializedDateTime)
			{
			CkDateTimeU_DeSerializeW(m_pObj, serializedDateTime);
			}

		public long GetAsDateTimeTicks(bool bLocal)
			{
			return CkDateTimeU_GetAsDateTimeTicksW(m_pObj, (bLocal == true) ? 1 : 0);
			}

		public double GetAsOleDate(bool bLocal)
			{
			return CkDateTimeU_GetAsOleDateW(m_pObj, (bLocal == true) ? 1 : 0);
			}

		public string GetAsRfc822(bool bLocal)
			{
			IntPtr retVal = CkDateTimeU_getAsRfc822W(m_pObj, (bLocal == true) ? 1 : 0);
			return ckFromUni(retVal);
			}

		public int GetAsUnixTime(bool bLocal)
			{
			return CkDateTimeU_GetAsUnixTimeW(m_pObj, (bLocal == true) ? 1 : 0);
			}

		public long GetAsUnixTime64(bool bLocal)
			{
			return CkDateTimeU_GetAsUnixTime64W(m_pObj, (bLocal == true) ? 1 : 0);
			}

		public DtObj GetDtObj(bool bLocal)
			{
			IntPtr retVal = CkDateTimeU_GetDtObjW(m_pObj, (bLocal == true) ? 1 : 0);
			if (retVal == IntPtr.Zero) { return null; }
			return new DtObj(retVal);
			}

		public bool LoadTaskResult(Task task)
			{
			int retVal = CkDateTimeU_LoadTaskResultW(m_pObj, task == null ? IntPtr.Zero : task.getImpl());
			if (retVal != 0) { return true; }
			return false;
			}

		public bool SaveLastError(string path)
			{
			int retVal = CkDateTimeU_SaveLastErrorW(m_pObj, path);
			if (retVal != 0) { return true; }
			return false;
			}

		public string Serialize()
			{
			IntPtr retVal = CkDateTimeU_serializeW(m_pObj);
			return ckFromUni(retVal);
			}

		public void SetFromCurrentSystemTime()
			{
			CkDateTimeU_SetFromCurrentSystemTimeW(m_pObj);
			}

		public void SetFromDateTimeTicks(bool bLocal, long ticks)
			{
			CkDateTimeU_SetFromDateTimeTicksW(m_pObj, (bLocal == true) ? 1 : 0, ticks);
			}

		public bool SetFromDtObj(DtObj dt)
			{
			int retVal = CkDateTimeU_SetFromDtObjW(m_pObj, dt == null ? IntPtr.Zero : dt.getImpl());
			if (retVal != 0) { return true; }
			return false;
			}

		public void SetFromNtpTime(int ntpSeconds)
			{
			CkDateTimeU_SetFromNtpTimeW(m_pObj, ntpSeconds);
			}

		public void SetFromOleDate(bool bLocal, double dt)
			{
			CkDateTimeU_SetFromOleDateW(m_pObj, (bLocal == true) ? 1 : 0, dt);
			}

		public bool SetFromRfc822(string rfc822Str)
			{
			int retVal = CkDateTimeU_SetFromRfc822W(m_pObj, rfc822Str);
			if (retVal != 0) { return true; }
			return false;
			}

		public void SetFromUnixTime(bool bLocal, int t)
			{
			CkDateTimeU_SetFromUnixTimeW(m_pObj, (bLocal == true) ? 1 : 0, t);
			}

		public void SetFromUnixTime64(bool bLocal, long t)
			{
			CkDateTimeU_SetFromUnixTime64W(m_pObj, (bLocal == true) ? 1 : 0, t);
			}
		}
}
