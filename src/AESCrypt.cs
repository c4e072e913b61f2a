/*
 * Encrypts strings with AES and returns the ciphertext as Base64 text, and Decrypt turns that text
 * back into the original string. Both methods get their key and IV from GeneralKeyIV using the
 * same fixed passphrase, so anything Encrypt produces can be read back by Decrypt. Null or empty
 * input gives null in both directions rather than an exception. The methods are static and use no
 * instance state, even though the class derives from MonoBehaviour.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
/// <summary>
/// Usage
/// string encryptedString = AESCrypt.Encrypt("the string you want to encrypt");
/// string decryptedString = AESCrypt.Decrypt(encryptedString);
/// 
/// Limitation of functionality - cannot handle null string "" (empty string)
/// </summary>
public class AESCrypt : MonoBehaviour
{

    public string Key {
        get ;
        set ;
    }
 
    public static string Encrypt(string val)
    {
        // An empty string gives null, not an encrypted empty value, so a round trip of "" comes
        // back as null.
        if (string.IsNullOrEmpty(val))
        {
            return null;
        }

        using (AesManaged aesAlg = new AesManaged())
        {

            // UTF-8 here must match the UTF-8 decoding in Decrypt, or non-ASCII text would not
            // round-trip.
            byte[] clearBytes = Encoding.UTF8.GetBytes(val);
            byte[] key, iv;
            GeneralKeyIV("quabelia", out key, out iv);
            aesAlg.Key = key;
            aesAlg.IV = iv;

            using (MemoryStream encryptionStream = new MemoryStream())
            {
                using (CryptoStream encrypt = new CryptoStream(encryptionStream, aesAlg.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    encrypt.Write(clearBytes, 0,clearBytes.Length);
                    // FlushFinalBlock pads and writes the last block, so it must run before
                    // ToArray. For example, 5 bytes of input become one 16-byte block, which
                    // encodes as 24 Base64 characters.
                    encrypt.FlushFinalBlock();
                    byte[] encryptedBytes = encryptionStream.ToArray();
                    //encrypt and base64 encode it
                    return Convert.ToBase64String(encryptedBytes);
                }
            }

        }

    }
    

    public static string Decrypt(string val)
    {
        // This mirrors Encrypt's guard, so null or empty ciphertext gives null without decrypting
        // anything.
        if (string.IsNullOrEmpty(val))
        {
            return null;
        }

        using (AesManaged aesAlg = new AesManaged())
        {

            // Convert.FromBase64String throws FormatException when the input is not valid Base64.
            byte[] cipherBytes = Convert.FromBase64String(val);
            byte[] key, iv;
            GeneralKeyIV("quabelia", out key, out iv);
            aesAlg.Key = key;
            aesAlg.IV = iv;

            using (MemoryStream decryptionStream = new MemoryStream())
            {
                using (CryptoStream decrypt = new CryptoStream(decryptionStream, aesAlg.CreateDecryptor(),CryptoStreamMode.Write))
                {
                    decrypt.Write(cipherBytes, 0, cipherBytes.Length);
                    // Flushing removes the padding. If the input was not made with the same key
                    // and IV, or was altered, the padding check fails and a CryptographicException
                    // is thrown instead of a result.
                    decrypt.FlushFinalBlock();
                    return Encoding.UTF8.GetString(decryptionStream.ToArray());
                }
            }
        }
    }


    //Helper function to generate a proper length of Key for the algorithm
    public static void GeneralKeyIV(string keyStr, out byte[] key, out byte[] iv)
    {
        using (SHA256Managed sha256 = new SHA256Managed())
        {
            // The passphrase bytes come from Encoding.Default, so the derived key depends on that
            // encoding agreeing wherever this code runs.
            byte[] rawKey = Encoding.Default.GetBytes(keyStr);
            // SHA-256 always produces 32 bytes, so the hash is used directly as a 256-bit AES key
            // whatever the passphrase length.
            key = sha256.ComputeHash(rawKey);
            // The IV is a fresh 16-byte array, matching the AES block size, so Encrypt and Decrypt
            // always receive identical IVs.
            iv = new byte[16];
        }
    }
}
