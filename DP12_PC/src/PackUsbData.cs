/*
 * Builds an outgoing frame: 0x55 0xAA, a 16-bit length with low byte first, the payload
 * zero-padded to a multiple of four bytes, then a 32-bit CRC from CRC_Get, low byte first.
 */
namespace DP12_PC
{
    static class PackUsbData
    {
        public static byte[] PackRawInUsb(byte[] dataIn, int len, out int lenOut)
        {
            byte[] rspBuf;
            // Rounds len up to a multiple of four: len 5 gives ((5-1)/4+1)*4 = 8 and lenOut 16;
            // len 0 gives 4, since -1/4 truncates to 0.
            int m_RspLength = ((len - 1) / 4 + 1) * 4;
            uint crcVal;

            lenOut = m_RspLength + 8;
            rspBuf = new byte[m_RspLength + 8];

            for (int i = 0; i < m_RspLength; i++)
                rspBuf[i] = 0x00;

            //Head
            rspBuf[0] = 0x55;
            rspBuf[1] = 0xaa;
            rspBuf[2] = (byte)(m_RspLength & 0xff);
            rspBuf[3] = (byte)((m_RspLength >> 8) & 0xff);

            //Content
            for (int i = 0; i < len; i++)
            {
                rspBuf[i + 4] = dataIn[i];
            }

            //CRC 32
            crcVal = CRC_Get.CRC32_RevertTable(m_RspLength, rspBuf, 4);
            rspBuf[m_RspLength + 4] = (byte)(crcVal & 0xff);
            rspBuf[m_RspLength + 5] = (byte)((crcVal >> 8) & 0xff);
            rspBuf[m_RspLength + 6] = (byte)((crcVal >> 16) & 0xff);
            rspBuf[m_RspLength + 7] = (byte)((crcVal >> 24) & 0xff);

            return rspBuf;
        }
    }
}
