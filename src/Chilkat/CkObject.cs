using System;
using System.Runtime.InteropServices;

#pragma warning disable 1591
namespace Chilkat
{
public class CkObject : IDisposable
    {
		#if WINDOWS_PHONE_8 || WINDOWS_PHONE_80
		public const string dllName = @"ck_9_5_0_Phone.dll";
		#elif WINDOWS_UWP
		public const string dllName = @"ck_9_5_0_UWP.dll";
		#elif LINUX
		public const string dllName = "ck-9.5.0.dll";
		#else
		public const string dllName = "chilkatXam-9_5_0";
		#endif
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Ansi)]
		#else
		[DllImport(dllName, CharSet = CharSet.Ansi)]
		#endif
		extern static IntPtr CkByteData_CreateA();
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Ansi)]
		#else
		[DllImport(dllName, CharSet = CharSet.Ansi)]
		#endif
		extern static void CkByteData_DisposeA(IntPtr pObj);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Ansi)]
		#else
		[DllImport(dllName, CharSet = CharSet.Ansi)]
		#endif
		extern static uint CkByteData_getSize(IntPtr pObj);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Ansi)]
		#else
		[DllImport(dllName, CharSet = CharSet.Ansi)]
		#endif
		extern static IntPtr CkByteData_getData(IntPtr pObj);
		#if __IOS__
		[DllImport("__Internal", CharSet = CharSet.Ansi)]
		#else
		[DllImport(dllName, CharSet = CharSet.Ansi)]
		#endif
		extern static void CkByteData_borrowData(IntPtr pObj, IntPtr pBytes, uint numBytes);

		public CkObject()
			{
			}

		// Overridden by derived classes that own a native object.
		protected virtual void disposeUnmanaged()
			{
			}

		public void Dispose()
		    {
			disposeUnmanaged();
			GC.SuppressFinalize(this);
		    }

		public IntPtr newCkByteData()
			{
			return CkByteData_CreateA();
			}

		public void disposeCkByteData(IntPtr hByteData)
			{
			CkByteData_DisposeA(hByteData);
			}


		// Returns null if an error.
		public byte[] ckToBytes(IntPtr hByteData)
			{
			if (hByteData == IntPtr.Zero)
				return new byte[0];

			// Get the data pointer and byte count from the CkByteData instance:
			byte[] resultBytes = null;
			uint szByteData = CkByteData_getSize(hByteData);
			if (szByteData > 0)
				{
				IntPtr pByteData = CkByteData_getData(hByteData);
				try
					{
					// Allocate a .NET array to receive the byte data:
					resultBytes = new byte[szByteData];
					Marshal.Copy(pByteData,resultBytes,0,(int)szByteData);
					}
				catch (Exception)
					{
					}
				}
			else
				{
				resultBytes = new byte[0];
				}

			return resultBytes;
			}

		// hByteData can be IntPtr.Zero if a CkByteData instance is not wanted.
		public IntPtr ckFromBytes(byte[] data, IntPtr hByteData)
			{
			if (data == null) return IntPtr.Zero;

			IntPtr pByteDataNative = IntPtr.Zero;
			int numBytes = data.Length;
			if (numBytes == 0)
				return pByteDataNative;

			// Copy from managed byte[] to local unmanaged memory.
			try
				{
				// Allocate some unmanaged buffer and copy the data to it..
				pByteDataNative = Marshal.AllocHGlobal(numBytes);
				Marshal.Copy(data, 0, pByteDataNative, numBytes);

				// Give the unmanaged data to the CkByteData instance, if desired:
				if (hByteData != IntPtr.Zero)
					CkByteData_borrowData(hByteData, pByteDataNative, (uint)numBytes);
				}
			catch (Exception)
				{
				}
			return pByteDataNative;
			}

		// Returns null if an error.
		public string ckFromUni(IntPtr pUni)
			{
			if (pUni == IntPtr.Zero) return null;
			return Marshal.PtrToStringUni(pUni);
			}

	}
}
