using System;
using System.Text;
using System.Runtime;
using System.Security.Cryptography;
using System.IO;

namespace DormeTix
{
    /// <summary>
    /// Diese Klasse regelt das En-/Decrypten
    /// </summary>
    public class CEnDe
    {
        RC2CryptoServiceProvider rc2CSP;

        //the private core of the class :p
        byte[] key;
        byte[] IV;

        ICryptoTransform EnEngin;
        ICryptoTransform DeEngin;

        /// <summary>
        /// Code page 0 selects the default encoding; En and De both use it for the plain text, so
        /// both sides convert it the same way.
        /// </summary>
        private Encoding en = Encoding.GetEncoding(0); //0 = Windows

        /// <summary>
        /// Konstruktor, legt Schlüssel fest / erstellt Transformationen
        /// </summary>
        public CEnDe()
        {
            rc2CSP = new RC2CryptoServiceProvider();

            //placeholder key and IV
            key = new byte[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F };
            // The IV must be 8 bytes, the RC2 block size; the key above is 16 bytes, a 128-bit
            // key.
            IV = new byte[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07 };

            // Both transforms are built once and reused by every En and De call on this instance.
            EnEngin = rc2CSP.CreateEncryptor(key, IV);
            DeEngin = rc2CSP.CreateDecryptor(key, IV);
        }


        /// <summary>
        /// verschlüsselt String
        /// </summary>
        /// <param name="str">string to encrypt</param>
        /// <returns>encrypted string</returns>
        public string En(string str)
        {
            MemoryStream output = new MemoryStream();
            CryptoStream csEnc = new CryptoStream(output, EnEngin, CryptoStreamMode.Write);

            byte[] inbyte = en.GetBytes(str);

            csEnc.Write(inbyte, 0, inbyte.Length);
            // FlushFinalBlock pads and writes the last block; without it the output would lack its
            // tail. With the default PKCS7 padding the length rounds up to the next multiple of 8:
            // 5 bytes give 8, 8 give 16, empty input gives 8.
            csEnc.FlushFinalBlock();

            inbyte = output.ToArray();

            // The cipher text is kept in code page 1252, which maps every byte to a char and back.
            return Encoding.GetEncoding(1252).GetString(inbyte);
        }

        /// <summary>
        /// Entschlüsselt String
        /// </summary>
        /// <param name="str">string to decrypt</param>
        /// <returns>decrypted string</returns>
        public string De(string str)
        {
            MemoryStream output = new MemoryStream();
            CryptoStream csEnc = new CryptoStream(output, DeEngin, CryptoStreamMode.Write);

            byte[] inbyte = Encoding.GetEncoding(1252).GetBytes(str);
            
            csEnc.Write(inbyte, 0, inbyte.Length);
            // The input must give a multiple of 8 bytes with valid padding, or this throws a
            // CryptographicException.
            csEnc.FlushFinalBlock();

            byte[] bytetest = output.ToArray();
            return en.GetString(bytetest);
        }
        
    }

    /// <summary>
    /// Diese Klasse regelt das En-/Decrypten
    /// </summary>
    public class CEnDe2
    {
        /// <summary>
        /// Same as CEnDe but with another key and IV, so text from one class does not decrypt with
        /// the other.
        /// </summary>
        private RC2CryptoServiceProvider rc2CSP;

        //the private core of the class :p
        private byte[] key;
        private byte[] IV;

        private ICryptoTransform EnEngin;
        private ICryptoTransform DeEngin;

        private Encoding en = Encoding.GetEncoding(0); //0 = Windows

        /// <summary>
        /// Konstruktor, legt Schlüssel fest / erstellt Transformationen
        /// </summary>
        public CEnDe2()
        {
            this.rc2CSP = new RC2CryptoServiceProvider();

            //placeholder key and IV
            this.key = new byte[] { 0x10, 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18, 0x19, 0x1A, 0x1B, 0x1C, 0x1D, 0x1E, 0x1F };
            this.IV = new byte[] { 0x10, 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17 };

            this.EnEngin = rc2CSP.CreateEncryptor(key, IV);
            this.DeEngin = rc2CSP.CreateDecryptor(key, IV);
        }

        /// <summary>
        /// verschlüsselt String
        /// </summary>
        /// <param name="str">string to encrypt</param>
        /// <returns>encrypted string</returns>
        public string En(string str)
        {
            MemoryStream output = new MemoryStream();
            CryptoStream csEnc = new CryptoStream(output, this.EnEngin, CryptoStreamMode.Write);

            byte[] inbyte = this.en.GetBytes(str);

            csEnc.Write(inbyte, 0, inbyte.Length);
            csEnc.FlushFinalBlock();

            inbyte = output.ToArray();

            // The cipher text is kept in code page 1252, which maps every byte to a char and back.
            return Encoding.GetEncoding(1252).GetString(inbyte);
        }

        /// <summary>
        /// Entschlüsselt String
        /// </summary>
        /// <param name="str">string to decrypt</param>
        /// <returns>decrypted string</returns>
        public string De(string str)
        {
            MemoryStream output = new MemoryStream();
            CryptoStream csEnc = new CryptoStream(output, this.DeEngin, CryptoStreamMode.Write);

            byte[] inbyte = Encoding.GetEncoding(1252).GetBytes(str);

            csEnc.Write(inbyte, 0, inbyte.Length);
            csEnc.FlushFinalBlock();

            byte[] bytetest = output.ToArray();

            return this.en.GetString(bytetest);
        }

    }
}
