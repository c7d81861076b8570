/*
 * Computes 32-bit CRCs over byte ranges using the polynomial 0x04C11DB7, most significant bit
 * first, with a 256-entry lookup table that is built on the first call to any of the three public
 * methods. Each method first loads four bytes XORed with an initial value, which is all ones or a
 * value the caller passes. It then shifts the remaining bytes through the table and pushes four
 * zero bytes to flush the register, with no final XOR. The two reversed variants read each 4-byte
 * group from its last byte to its first, so memory bytes 11 22 33 44 are fed as 44 33 22 11.
 */
using System;

namespace DP12_PC
{
    class CRC_Get
    {
        /// <summary>
        /// 用来存储算好的CRC的表
        /// </summary>
        protected static UInt32[] CRC_TABLE = new UInt32[256]; //GENMPEG2查表法计算CRC

        /// <summary>
        /// 标志系统是否已经算过一次表
        /// </summary>
        protected static Boolean bInited = false; //GENMPEG2查表法计算CRC

        /// <summary>
        /// Build CRC32 Table 
        /// </summary>
        private static void Table_Init()
        {
            UInt32 i;
            UInt32 j;
            UInt32 _temp, temp2;
            UInt32 gx = 0x4c11db7;
            for (i = 0; i < 0x100; i++)
            {
                _temp = i << 24;
                temp2 = 0;
                for (j = 0; j < 8; j++)
                {
                    // The top bit of the pending data XORed with the running remainder decides
                    // whether the polynomial is XORed in after the shift; for i = 0x80 the first
                    // step sets temp2 to 0x04C11DB7 and the other seven steps continue from that
                    // value.
                    if (((_temp ^ temp2) & 0x80000000) != 0)
                    {
                        temp2 = temp2 << 1 ^ gx;
                    }
                    else
                    {
                        temp2 <<= 1;
                    }
                    _temp <<= 1;
                }
                CRC_TABLE[i] = temp2;
            }
            bInited = true;
        }

        /// <summary>
        /// algorithm 
        /// </summary>
        /// <param name="len">Length</param>
        /// <param name="ptr">array pointer</param>
        /// <returns>CRC checksum</returns>
        public static UInt32 CRC32_DirectTable(int len, byte[] ptr, int startPos)
        {
            UInt32 crc = 0;
            Byte temp;
            UInt32 InterRem = 0xffffffff;
            if (!bInited)
                Table_Init();

            // Each of the first four bytes is XORed with 0xFF from InterRem, which matches
            // starting the register at 0xFFFFFFFF; index stays 0 here because no byte reaches the
            // top of crc before the fourth shift, and these four bytes are read even when len is
            // below 4.
            for (int x = startPos; x < startPos + 4; x++)
            {
                temp = (Byte)((InterRem >> 24) & 0xFF);
                int index = (int)((crc >> 24) & 0xFF);
                crc = ((crc << 8 | ptr[x]) ^ temp) ^ CRC_TABLE[index];
                InterRem <<= 8;
            }

            // Each later byte enters the low end while the byte leaving the top selects the table
            // entry; ptr must hold at least startPos + len bytes.
            for (int x = startPos + 4; x < startPos + len; x++)
            {
                int index = (int)((crc >> 24) & 0xFF);
                crc = (crc << 8 | ptr[x]) ^ CRC_TABLE[index];
            }
            // Four zero bytes push the last data bytes through the top of the register, leaving
            // the final remainder with no XOR applied.
            for (int x = 0; x < 4; x++)
            {
                int index = (int)((crc >> 24) & 0xFF);

                crc = (crc << 8 ^ CRC_TABLE[index]);
            }
            return crc; /* The complete remainder */
        }
        /// <summary>
        /// 这个里面计算的crc是倒置的，每4个字节内从末尾开始计算
        /// </summary>
        /// <param name="len"></param>
        /// <param name="ptr"></param>
        /// <param name="startPos"></param>
        /// <returns></returns>
        public static UInt32 CRC32_RevertTable(int len, byte[] ptr, int startPos)
        {
            UInt32 crc = 0;
            Byte temp;
            UInt32 InterRem = 0xffffffff;
            if (!bInited)
                Table_Init();
            // Same loading as CRC32_DirectTable, but the first group is read from its fourth byte
            // back to its first.
            for (int x = startPos + 3; x >= startPos; x--)
            {
                temp = (Byte)((InterRem >> 24) & 0xFF);
                int index = (int)((crc >> 24) & 0xFF);
                crc = ((crc << 8 | ptr[x]) ^ temp) ^ CRC_TABLE[index];
                InterRem <<= 8;
            }
            // Only whole 4-byte groups are read: len = 10 gives count 2, so the last two bytes are
            // skipped, and i starts at 1 because group 0 was loaded above.
            int count = len / 4;
            for (int i = 1; i < count; i++)
                for (int x = 3; x >= 0; x--)
                {
                    int index = (int)((crc >> 24) & 0xFF);
                    crc = (crc << 8 | ptr[startPos + 4 * i + x]) ^ CRC_TABLE[index];
                }
            for (int x = 0; x < 4; x++)
            {
                int index = (int)((crc >> 24) & 0xFF);

                crc = (crc << 8 ^ CRC_TABLE[index]);
            }
            return crc; /* The complete remainder */
        }/// <summary>
         /// 这个里面计算的crc是倒置的，每4个字节内从末尾开始计算
         /// </summary>
         /// <param name="len"></param>
         /// <param name="ptr"></param>
         /// <param name="startPos"></param>
         /// <param name="CRC_Init">计算用的初始CRC</param>
         /// <returns></returns>
        public static UInt32 CRC32_RevertTableWithInit(int len, byte[] ptr, int startPos, UInt32 CRC_Init)
        {
            UInt32 crc = 0;
            Byte temp;

            if (!bInited)
                Table_Init();

            // CRC_Init supplies the byte XORed into each of the first four data bytes, top byte
            // first; with 0xFFFFFFFF the result equals CRC32_RevertTable, and the shifts change
            // only the local copy.
            for (int x = startPos + 3; x >= startPos; x--)
            {
                temp = (Byte)((CRC_Init >> 24) & 0xFF);
                int index = (int)((crc >> 24) & 0xFF);
                crc = ((crc << 8 | ptr[x]) ^ temp) ^ CRC_TABLE[index];
                CRC_Init <<= 8;
            }
            int count = len / 4;
            for (int i = 1; i < count; i++)
                for (int x = 3; x >= 0; x--)
                {
                    int index = (int)((crc >> 24) & 0xFF);
                    crc = (crc << 8 | ptr[startPos + 4 * i + x]) ^ CRC_TABLE[index];
                }
            for (int x = 0; x < 4; x++)
            {
                int index = (int)((crc >> 24) & 0xFF);

                crc = (crc << 8 ^ CRC_TABLE[index]);
            }
            return crc; /* The complete remainder */
        }
    }
}
