/*
 * Encrypts and decrypts byte arrays with XXTEA. The public methods pack bytes into little-endian
 * 32-bit words, run the private word rounds in place, and unpack the words back to bytes. Encrypt
 * also appends the plaintext byte count as an extra last word. Keys are packed without a length
 * word and padded with zero words to four words. Every method catches any exception and returns
 * null, so a null argument yields null, while an empty array comes back unchanged.
 */
using System;
using System.Security.Cryptography;

/*
 * XXTEA 加密算法的 C# 实现
 * 来源：http://en.wikipedia.org/wiki/XXTEA
*/
internal class XXTEA
{
    /// <summary>
    /// 加密
    /// </summary>
    /// <param name="Data">待加密数据</param>
    /// <param name="Key">密钥</param>
    /// <returns>加密后的数据</returns>
    public static Byte[] Encrypt(Byte[] Data, Byte[] Key)
    {
    	try
    	{
	        // For example, 5 bytes pack into 2 words plus the length word, so the output is 12
	        // bytes.
	        if (Data.Length == 0) { return Data; }
	        return ToByteArray(Encrypt(ToUInt32Array(Data, true), ToUInt32Array(Key, false)), false);
	        
    	}
    	catch (Exception e)
    	{
    			return null;
    	}

    }

    /// <summary>
    /// 解密
    /// </summary>
    /// <param name="Data">待解密数据</param>
    /// <param name="Key">密钥</param>
    /// <returns>解密后的数据</returns>
    public static Byte[] Decrypt(Byte[] Data, Byte[] Key)
    {
    	try
    	{
	        if (Data.Length == 0) { return Data; }
	        // The ciphertext is unpacked without a length word; a byte count that is not a
	        // multiple of four is zero-padded up to whole words first.
	        return ToByteArray(Decrypt(ToUInt32Array(Data, false), ToUInt32Array(Key, false)), false);
    		
    	}
    	catch (Exception e)
    	{
    			return null;
    		
    	}
    }

    /// <summary>
    /// 加密数据块
    /// </summary>
    /// <param name="v">数据</param>
    /// <param name="k">密钥</param>
    /// <returns>加密结果</returns>
    private static UInt32[] Encrypt(UInt32[] v, UInt32[] k)
    {

    	try
    	{
	        UInt32 n = (UInt32)v.Length - 1;
	        // Fewer than two words are returned untouched, because each round mixes a word with
	        // its neighbours. Encrypt always adds a length word, so on that path this only happens
	        // to a 4-byte ciphertext given to Decrypt.
	        if (n < 1) { return v; }
	        // A shorter key is copied into a four-word array with trailing zeros. The index p & 3
	        // ^ e never exceeds 3, so words past the fourth are never used.
	        if (k.Length < 4)
	        {
	            UInt32[] Key = new UInt32[4];
	            k.CopyTo(Key, 0);
	            k = Key;
	        }
	        UInt32 z = v[n], y = v[0], delta = 0x9E3779B9, sum = 0, e;
	        // The round count shrinks as the data grows: 3 words gives n = 2 and q = 6 + 52/3 = 23
	        // rounds, and 2 words gives 32.
	        Int32 p, q = 6 + 52 / (Int32)(n + 1);
	        while (q-- > 0)
	        {
	            sum = sum + delta;
	            // e changes with sum each round and, XORed with p, picks which of the four key
	            // words mixes into each position.
	            e = sum >> 2 & 3;
	            for (p = 0; p < n; p++)
	            {
	                y = v[p + 1];
	                // Each word is updated from z, the word just updated before it, and y, the
	                // next word's value before this pass.
	                z = v[p] += (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
	            }
	            y = v[0];
	            // After the loop p equals n, so the last word wraps around and mixes with v[0],
	            // which has already been updated.
	            z = v[n] += (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
	        }
	        return v;
    	}
    	catch (Exception e)
    	{
    			return null;
    	}

    }

    /// <summary>
    /// 解密数据块
    /// </summary>
    /// <param name="v">数据</param>
    /// <param name="k">密钥</param>
    /// <returns>解密结果</returns>
    private static UInt32[] Decrypt(UInt32[] v, UInt32[] k)
    {
    	try
    	{
	        UInt32 n = (UInt32)v.Length - 1;
	        if (n < 1) { return v; }
	        if (k.Length < 4)
	        {
	            UInt32[] Key = new UInt32[4];
	            k.CopyTo(Key, 0);
	            k = Key;
	        }
	        UInt32 z = v[n], y = v[0], delta = 0x9E3779B9, sum, e;
	        Int32 p, q = 6 + 52 / (Int32)(n + 1);
	        unchecked
	        {
	            // sum starts at the value Encrypt reached after q rounds, wrapping like Encrypt's
	            // additions. The loop stops when sum returns to 0, so it runs exactly q rounds.
	            sum = (UInt32)(q * delta);
	        }
	        while (sum != 0)
	        {
	            e = sum >> 2 & 3;
	            // Words are undone in reverse order, from n down to 1, so each subtraction sees
	            // the same neighbours its addition saw. p ends at 0 for the v[0] step.
	            for (p = (Int32)n; p > 0; p--)
	            {
	                z = v[p - 1];
	                y = v[p] -= (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
	            }
	            z = v[n];
	            y = v[0] -= (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
	            sum = sum - delta;
	        }
	        return v;
    	}
    	catch (Exception e)
    	{
    			return null;
    		
    	}

    }

    /// <summary>
    /// Byte 数据转换为 UInt32 数据
    /// </summary>
    /// <param name="Data">待转换数据</param>
    /// <param name="IncludeLength">结果是否包含数据长度</param>
    /// <returns>转换结果</returns>
    private static UInt32[] ToUInt32Array(Byte[] Data, Boolean IncludeLength)
    {
    	try
    	{
	        // This is the byte count divided by four, rounded up: 5 bytes need 2 words.
	        Int32 n = (((Data.Length & 3) == 0) ? (Data.Length >> 2) : ((Data.Length >> 2) + 1));
	        UInt32[] Result;
	        if (IncludeLength)
	        {
	            Result = new UInt32[n + 1];
	            Result[n] = (UInt32)Data.Length;
	        }
	        else
	        {
	            Result = new UInt32[n];
	        }
	        n = Data.Length;
	        for (Int32 i = 0; i < n; i++)
	        {
	            // Byte i goes into word i >> 2 at bit offset 8 × (i & 3), little-endian. For
	            // example, byte 5 lands in bits 8–15 of word 1.
	            Result[i >> 2] |= (UInt32)Data[i] << ((i & 3) << 3);
	        }
	        return Result;
    	}
    	catch (Exception e)
    	{
    			return null;
    		
    	}

    }

    /// <summary>
    /// UInt32 数组转换为 Byte 数组
    /// </summary>
    /// <param name="Data">待转换数据</param>
    /// <param name="IncludeLength">数据是否包含数据长度</param>
    /// <returns>转换结果</returns>
    private static Byte[] ToByteArray(UInt32[] Data, Boolean IncludeLength)
    {
    	try
    	{
	        Int32 n = Data.Length << 2;
	        if (IncludeLength)
	        {
	            Int32 m = (Int32)Data[Data.Length - 1];
	            // The stored length is used only when it fits in the available bytes. With 3 words
	            // and a stored 5, 5 bytes come back; an oversized value returns all 12.
	            if (m <= n) { n = m; }
	        }
	        Byte[] Result = new Byte[n];
	        for (Int32 i = 0; i < n; i++)
	        {
	            Result[i] = (Byte)(Data[i >> 2] >> ((i & 3) << 3));
	        }
	        return Result;
    	}
    	catch (Exception e)
    	{

    		return null;
    		
    	}

    }
    

    /// <summary>
    /// 构造函数
    /// </summary>
    public XXTEA()
    {
    }
}
