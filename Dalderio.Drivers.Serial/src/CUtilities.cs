/*
 * Converts ASCII hex text, held as a string or as bytes, into byte arrays and into an unsigned
 * integer, two characters per byte; StringHexToUint builds on the string converter.
 */
using System;
using System.Text;

namespace Dalderio.Drivers.Serial
{
    public class CUtilities
    {
        public static byte[] StringHexToByteArray(byte[] hex, int Offset, int Length)
        {
            int Bytes = Length / 2;
            byte[] res = new byte[Bytes];

        	try
        	{
                // With an odd Length the last pass indexes res past its end, so the catch returns
                // null; "0A1F" gives {0x0A, 0x1F}, and any non-hex pair also gives null.
                for (int i = 0; i < Length; i += 2)
                {
                    res[i / 2] = Convert.ToByte(Encoding.ASCII.GetString(hex, Offset + i, 2), 16);
                }
        	}
        	catch (Exception)
        	{
                return null;
        	}
            return res;
        }

        public static byte[] StringHexToByteArray(string hex)
        {
            int Bytes = hex.Length;
            byte[] res = new byte[Bytes/2];

            try
            {
                // Because of i + 1 < Bytes, a lone final character is skipped, so "ABC" gives
                // {0xAB}; a non-hex pair makes the whole result null, and a null string throws
                // before the try.
                for (int i = 0; i + 1 < Bytes; i += 2)
                {
                    res[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
                }
            }
            catch (Exception)
            {
                return null;
            }
            return res;
        }

        /// <summary>
        /// Big-endian: "0102" gives 0x0102. More than eight hex characters shift the leading bytes
        /// out, and text that is not hex gives 0.
        /// </summary>
        public static uint StringHexToUint(string hex, int offset, int count)
        {
            uint res = 0;

            byte[] bytes = StringHexToByteArray(hex.Substring(offset, count));

            for (int i = 0; bytes != null && i < bytes.Length; i++)
            {
                res = res << 8;
                res = res | bytes[i];
            }

            return res;
        }

    }
}
