/*
 * Password-based encryption and decryption with RijndaelManaged at its default settings, for byte
 * arrays, memory streams and files. Every overload derives the same key and IV from the password
 * through CreateKeys, and the stream and file overloads call the byte-array ones. The byte-array
 * and file overloads do not throw on failure; they store the exception in LastError and return
 * null or false.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace ZalreDor.Common
{
    public class Rijndael
    {
        /// <summary>
        /// Shared by all callers and set only on failure, so it keeps the last error until another
        /// failure replaces it.
        /// </summary>
        public static Exception LastError = null;

        public static byte[] Encrypt(byte[] Data, string Password)
        {
            try
            {
                byte[] bytKey = null;
                byte[] bytIV = null;
                CreateKeys(Password, ref bytKey, ref bytIV);
                RijndaelManaged oRij = new RijndaelManaged();
                MemoryStream oMemoryStream = new MemoryStream();
                CryptoStream oCryptoStream = new CryptoStream(oMemoryStream, oRij.CreateEncryptor(bytKey, bytIV), CryptoStreamMode.Write);

                oCryptoStream.Write(Data, 0, Data.Length);
                // FlushFinalBlock pads and writes the last block; ToArray is read only after it,
                // or the output would be missing that block.
                oCryptoStream.FlushFinalBlock();
                oCryptoStream.Close();
                byte[] bmap = oMemoryStream.ToArray();
                return bmap;
            }
            catch (Exception ex)
            {
                LastError = ex;
                return null;
            }
        }
        /// <summary>
        /// If the byte-array Encrypt fails and returns null, the MemoryStream constructor throws
        /// ArgumentNullException here.
        /// </summary>
        public static MemoryStream Encrypt(MemoryStream Data, string Password)
        {
            return new MemoryStream(Encrypt(Data.ToArray(), Password));
        }

        public static byte[] Encrypt(string Input, string Password)
        {
            if (!File.Exists(Input)) { return null; }
            try
            {
                byte[] bData = File.ReadAllBytes(Input);
                bData = Encrypt(bData, Password);
                return bData;
            }
            catch (Exception ex)
            {
                LastError = ex;
                return null;
            }
        }
        public static bool Encrypt(string Input, string Output, string Password, Boolean Overwrite = false)
        {
            if (!File.Exists(Input)) { return false; }
            // An existing Output file is kept unless Overwrite is true.
            if (File.Exists(Output) && !Overwrite) { return false; }


            try
            {
                // A failed Encrypt returns null, WriteAllBytes then throws, and LastError holds
                // that exception instead of the encryption one.
                File.WriteAllBytes(Output, Encrypt(File.ReadAllBytes(Input), Password));
                return true;
            }
            catch (Exception ex)
            {
                LastError = ex;
                return false;
            }
        }




        public static byte[] Decrypt(byte[] Data, string Password)
        {
            try
            {
                byte[] bytKey = null;
                byte[] bytIV = null;
                CreateKeys(Password, ref bytKey, ref bytIV);
                RijndaelManaged oRij = new RijndaelManaged();
                MemoryStream oMemoryStream = new MemoryStream();
                CryptoStream oCryptoStream = new CryptoStream(oMemoryStream, oRij.CreateDecryptor(bytKey, bytIV), CryptoStreamMode.Write);

                oCryptoStream.Write(Data, 0, Data.Length);
                // Errors found while finishing, such as invalid padding after a wrong password,
                // are caught below.
                oCryptoStream.FlushFinalBlock();
                oCryptoStream.Close();

                byte[] bmap = oMemoryStream.ToArray();
                return bmap;
            }
            catch (Exception ex)
            {
                LastError = ex;
                return null;
            }
        }
        public static MemoryStream Decrypt(MemoryStream Data, string Password)
        {
            return new MemoryStream(Decrypt(Data.ToArray(), Password));
        }

        public static byte[] Decrypt(string Input, string Password)
        {
            if (!File.Exists(Input)) { return null; }
            try
            {
                byte[] bData = File.ReadAllBytes(Input);
                bData = Decrypt(bData, Password);
                return bData;
            }
            catch (Exception ex)
            {
                LastError = ex;
                return null;
            }
        }
        public static bool Decrypt(string Input, string Output, string Password, Boolean Overwrite = false)
        {
            if (!File.Exists(Input)) { return false; }
            if (File.Exists(Output) && !Overwrite) { return false; }

            try
            {
                File.WriteAllBytes(Output, Decrypt(File.ReadAllBytes(Input), Password));
                return true;
            }
            catch (Exception ex)
            {
                LastError = ex;
                return false;
            }
        }



        /// <summary>
        /// Key and IV both come from one SHA-512 hash of the password: bytes 0 to 31 form the
        /// 256-bit key and bytes 32 to 47 the 128-bit IV, so one password always gives the same
        /// pair.
        /// </summary>
        private static void CreateKeys(string Password, ref byte[] bytKey, ref byte[] bytIV)
        {
            bytKey = CreateKey(Password);
            bytIV = CreateIV(Password);
        }
        private static byte[] CreateKey(string Password)
        {
            // Each char is cast to one byte, keeping only its low 8 bits: U+00E9 gives 0xE9, but
            // U+0100 gives 0x00. A null Password throws here, and the calling overload catches it.
            char[] c = Password.ToCharArray();
            int i = c.Length;
            byte[] b = new byte[i];
            for (int j = 0; j < i; j++) { b[j] = (byte)c[j]; }
            SHA512Managed sh = new SHA512Managed();
            byte[] h = sh.ComputeHash(b);
            byte[] k = new byte[32];
            for (int e = 0; e < 32; e++) { k[e] = h[e]; }
            return k;
        }
        private static byte[] CreateIV(string Password)
        {
            char[] c = Password.ToCharArray();
            int i = c.Length;
            byte[] b = new byte[i];
            for (int j = 0; j < i; j++) { b[j] = (byte)c[j]; }
            SHA512Managed sh = new SHA512Managed();
            byte[] h = sh.ComputeHash(b);
            byte[] k = new byte[16];
            for (int e = 32; e < 48; e++) { k[e - 32] = h[e]; }
            return k;
        }
    }
}
