/*
 * Symmetric string encryption used by TraceUtil's Android file reads and writes. Encrypt turns
 * UTF-8 text into Base64 AES ciphertext and Decrypt reverses it. Both use the same static key, ECB
 * mode and PKCS7 padding, so only text produced by Encrypt decrypts correctly.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;

public class XmlSaver
{
    private static string SKEY = "REPLACE_WITH_32_CHARACTER_KEY_00";

    /// <summary>  
    /// AES 加密  
    /// </summary>  
    /// <param name="toE">待加密字符串</param>  
    /// <returns></returns>  
    public static string Encrypt(string toE)
    {
        // The key's UTF-8 bytes must be 16, 24 or 32 bytes long, or assigning Key throws.
        byte[] keyArray = Encoding.UTF8.GetBytes(SKEY);
        RijndaelManaged rDel = new RijndaelManaged();//声明一个Rijndael算法对象
        rDel.Key = keyArray;
        // ECB uses no IV, so Decrypt needs only the same key, mode and padding to reverse the
        // output.
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = rDel.CreateEncryptor();//加密秘钥
        byte[] toEncryptArray = Encoding.UTF8.GetBytes(toE);
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        // Base64 keeps the ciphertext as text so it can pass through the string-based file
        // writers.
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    /// <summary>  
    /// AES 解密  
    /// </summary>  
    /// <param name="toD">待解密字符串</param>  
    /// <returns></returns>  
    public static string Decrypt(string toD)
    {
        byte[] keyArray = Encoding.UTF8.GetBytes(SKEY);
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = rDel.CreateDecryptor();
        // Input that is not valid Base64 throws FormatException. Ciphertext made with another key
        // usually fails the padding check and throws CryptographicException.
        byte[] toEncryptArray = Convert.FromBase64String(toD);
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return Encoding.UTF8.GetString(resultArray);
    }
}
