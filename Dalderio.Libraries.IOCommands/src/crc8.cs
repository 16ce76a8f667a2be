namespace Dalderio.Libraries.IOCommands
{
  /// <summary>
  /// Bitwise 8-bit checksum that processes each byte least significant bit first, starting from
  /// zero.
  /// </summary>
  public class crc8
  {
    enum CRC { CRC8INIT = 0x00, CRC8POLY = 0x18 };

    /// <summary>
    /// Reads exactly the first number_of_bytes_to_read bytes; a count larger than the array throws,
    /// and zero returns the initial value.
    /// </summary>
    public static byte calc_crc(byte[] data_in, int number_of_bytes_to_read)
    {
      byte remainder;
      byte data;
      byte bit;

      // Perform modulo-2 division, a byte at a time.
      remainder = (byte)CRC.CRC8INIT;

      // The loop ends on equality, so a negative count never stops cleanly and runs until indexing
      // fails.
      for (short byte_count = 0; byte_count != number_of_bytes_to_read; byte_count++)
      {
        // Bring the next byte into the remainder.
        data = data_in[byte_count];

        // Perform modulo-2 division, a bit at a time.
        bit = 8;
        do
        {
          // Try to divide the current data bit.
          byte swap = (byte)((remainder ^ data) & 0x01);

          if (swap == 0x01)
          {
            remainder ^= (byte)CRC.CRC8POLY;
          }
          // The mask clears bit 7 after the shift, so the feedback bit is set only by the step
          // below.
          remainder = (byte)((remainder >> 1) & 0x7F);

          if (swap == 0x01)
          {
            remainder |= (byte)0x80;
          }
          data >>= 1;

          bit--;
        }
        while (bit > 0);
      }
      // The final remainder is the CRC result.
      return remainder;
    }

    /// <summary>
    /// Same algorithm as the int overload, but returns the result as a one-byte array for callers
    /// that append it to a frame.
    /// </summary>
    public static byte[] calc_crc(byte[] data_in, short number_of_bytes_to_read)
    {
      byte remainder;
      byte data;
      byte bit;
      byte[] crc = new byte[1];

      // Perform modulo-2 division, a byte at a time.
      remainder = (byte)CRC.CRC8INIT;

      for (short byte_count = 0; byte_count != number_of_bytes_to_read; byte_count++)
      {
        // Bring the next byte into the remainder.
        data = data_in[byte_count];

        // Perform modulo-2 division, a bit at a time.
        bit = 8;
        do
        {
          // Try to divide the current data bit.
          byte swap = (byte)((remainder ^ data) & 0x01);

          if (swap == 0x01)
          {
            remainder ^= (byte)CRC.CRC8POLY;
          }
          remainder = (byte)((remainder >> 1) & 0x7F);

          if (swap == 0x01)
          {
            remainder |= (byte)0x80;
          }
          data >>= 1;

          bit--;
        }
        while (bit > 0);
      }
      // The final remainder is the CRC result.

      crc[0] = remainder;
      return crc;
    }
  }
}
