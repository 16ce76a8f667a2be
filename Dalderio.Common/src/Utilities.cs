/*
 * Converts hex text, given as a string or as ASCII bytes in a buffer, into byte arrays, and
 * formats a byte range back into uppercase hex with no separators.
 */
using System;
using System.Text;

namespace Dalderio.Common
{
    public class Utilities
    {

        public static byte[] StringHexToByteArray(string hex)
        {
            int byteLength = hex.Length;
            byte[] result = new byte[byteLength / 2];
            // A parse failure ends the loop quietly and later bytes stay zero: "12ZZ34" yields
            // {0x12, 0, 0}. An odd trailing character is dropped, so "ABC" yields {0xAB}.
            try
            {
                for (int i = 0; i < byteLength; i += 2)
                {
                    result[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
                }
            }
            catch { }
            return result;
        }

        public static byte[] StringHexToByteArray(byte[] hex, int Offset, int Length)
        {
            int byteLength = Length / 2;
            byte[] result = new byte[byteLength];
            ASCIIEncoding AE = new ASCIIEncoding();
            try
            {
                for (int i = 0; i < Length; i += 2)
                {
                    // Each byte comes from two ASCII characters read at Offset + i.
                    result[i / 2] = Convert.ToByte(AE.GetString(hex, Offset + i, 2), 16);
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        public static string ByteArrayToStringHex(byte[] buff, int offset, int length)
        {
            // BitConverter gives "0A-FF"; removing the dashes gives "0AFF".
            return BitConverter.ToString(buff, offset, length).Replace("-", "");
        }


    }
}
