/*
 * Builds a JBUS request frame in two calls: AddCRC appends the CRC-16 to the ArrayList of byte
 * values, then ArrayToByte copies the list into SendData, which GetSendData returns until the next
 * ArrayToByte call.
 */
using System;
using System.Collections;

namespace CommunicationProtocal
{
    /// <summary>
    /// JBUS (Modbus RTU) 封包: 加上 CRC-16 後轉成要送出的 byte[]
    /// </summary>
    public class JBus
    {
        private byte[] SendData = new byte[0];

        public byte[] GetSendData { get { return SendData; } }

        //CRC-16/Modbus (多項式 0xA001, 初值 0xFFFF), 低位元組在前
        public void AddCRC(ref ArrayList Data)
        {
            ushort crc = 0xFFFF;
            foreach (object value in Data)
            {
                crc ^= Convert.ToByte(value);
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
                }
            }
            // The CRC goes in low byte first, so a crc of 0x1234 adds 0x34 then 0x12; both fit in
            // 0..255, so Convert.ToByte accepts them later.
            Data.Add(crc & 0xFF);
            Data.Add(crc >> 8);
        }

        public void ArrayToByte(ArrayList Data)
        {
            SendData = new byte[Data.Count];
            for (int i = 0; i < Data.Count; i++)
            {
                SendData[i] = Convert.ToByte(Data[i]);
            }
        }
    }
}
