/*
 * Encrypts and decrypts strings and files with DES in the provider's default mode. The string
 * methods take the first eight characters of a key string, use the static byte array as the IV,
 * and Base64-encode the ciphertext. The file methods take raw key and IV bytes from the caller and
 * stream the data in 100-byte chunks.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 加密算法类
/// </summary>
public class EncryptUtil
{
    public EncryptUtil()
    {
    }
    /// <summary>
    /// Used as the IV by both string methods, so a string must be decrypted with the same key it
    /// was encrypted with.
    /// </summary>
    private static byte[] DESKeys = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
    public static string EncryptDES(string encryptString, string encryptKey)
    {
        try
        {
            // DES needs an 8-byte key. A key shorter than eight characters throws in Substring,
            // and non-ASCII characters encode to more than eight bytes; either case lands in the
            // catch.
            byte[] rgbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
            byte[] rgbIV = DESKeys;
            byte[] inputByteArray = System.Text.Encoding.UTF8.GetBytes(encryptString);
            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            return System.Convert.ToBase64String(mStream.ToArray());
        }
        catch
        {
            // On any failure the plaintext itself is returned, so callers cannot tell from the
            // result alone whether encryption happened.
            return encryptString;
        }
    }

    public static string DecryptDES(string decryptString, string decryptKey)
    {
        try
        {
            byte[] rgbKey = System.Text.Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
            byte[] rgbIV = DESKeys;
            byte[] inputByteArray = System.Convert.FromBase64String(decryptString);
            DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();

            CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            return System.Text.Encoding.UTF8.GetString(mStream.ToArray());
        }
        catch
        {
            // Invalid Base64, a wrong key or bad padding all return the input unchanged instead of
            // throwing.
            return decryptString;
        }
    }


    public static void EncryptFile(string inName, string outName, byte[] desKey, byte[] desIV)
    {
        FileStream fin = new FileStream(inName, FileMode.Open, FileAccess.Read);

        FileStream fout = new FileStream(outName, FileMode.OpenOrCreate, FileAccess.Write);
        // OpenOrCreate keeps an existing file's bytes, so truncating here stops old data from
        // trailing after the new output.
        fout.SetLength(0);

        byte[] bin = new byte[100];
        long rdlen = 0;
        long totlen = fin.Length;
        int len;
        DES des = new DESCryptoServiceProvider();
        CryptoStream encStream = new CryptoStream(fout, des.CreateEncryptor(desKey, desIV), CryptoStreamMode.Write);
        while (rdlen < totlen)
        {
            len = fin.Read(bin, 0, 100);
            encStream.Write(bin, 0, len);
            rdlen += len;
        }

        // Closing the CryptoStream writes the final padded block before the output file is closed;
        // reversing these two closes would lose that block.
        encStream.Close();
        fout.Close();
        fin.Close();
    }


    public static void DecryptFile(string inName, string outName, byte[] desKey, byte[] desIV)
    {
        FileStream fin = new FileStream(inName, FileMode.Open, FileAccess.Read);
        FileStream fout = new FileStream(outName, FileMode.OpenOrCreate, FileAccess.Write);

        fout.SetLength(0);

        byte[] bin = new byte[100];
        long rdlen = 0;
        long totlen = fin.Length;
        int len;
        DES des = new DESCryptoServiceProvider();
        CryptoStream encStream = new CryptoStream(fout, des.CreateDecryptor(desKey, desIV), CryptoStreamMode.Write);
        while (rdlen < totlen)
        {
            len = fin.Read(bin, 0, 100);
            encStream.Write(bin, 0, len);
            rdlen = rdlen + len;
        }

        encStream.Close();
        fout.Close();
        fin.Close();
    }
}
