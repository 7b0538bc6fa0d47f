// Stand-in for SQL Server: TDS packets and the tokens this server sends (MS-TDS 2.2.3 and 2.2.7).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    public static class Tds
    {
        public const byte SqlBatch = 0x01, Rpc = 0x03, Reply = 0x04, Attention = 0x06, Login7 = 0x10, TransactionManager = 0x0E, PreLogin = 0x12;
        public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
        public const int PacketSize = 4096;

        /// <summary>Reads one message (all packets up to end-of-message); null when the client has gone.</summary>
        public static byte[] Read(Stream stream, out byte type, out bool reset)
        {
            type = 0;
            reset = false;
            var payload = new MemoryStream();
            var header = new byte[8];
            while (true)
            {
                if (!ReadExactly(stream, header, 8)) return null;
                type = header[0];
                reset |= (header[1] & 0x08) != 0;
                var body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadExactly(stream, body, body.Length)) return null;
                payload.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) return payload.ToArray();
            }
        }

        private static bool ReadExactly(Stream stream, byte[] buffer, int count)
        {
            for (int read = 0, n; read < count; read += n)
                if ((n = stream.Read(buffer, read, count - read)) == 0) return false;
            return true;
        }

        /// <summary>Sends a message split into packets.</summary>
        public static void Write(Stream stream, byte type, byte[] data)
        {
            int offset = 0;
            byte id = 1;
            do
            {
                // Packets are always cut at 4096 bytes here, whereas SQL Server uses the packet
                // size agreed with the client at login.
                int size = Math.Min(PacketSize - 8, data.Length - offset);
                bool last = offset + size == data.Length;
                var packet = new byte[size + 8];
                packet[0] = type;
                packet[1] = (byte)(last ? 1 : 0);
                packet[2] = (byte)((size + 8) >> 8);
                packet[3] = (byte)(size + 8);
                packet[6] = id++;
                Buffer.BlockCopy(data, offset, packet, 8, size);
                stream.Write(packet, 0, packet.Length);
                offset += size;
            } while (offset < data.Length);
            stream.Flush();
        }
    }

    /// <summary>Builds a reply out of TDS tokens.</summary>
    public class TokenWriter
    {
        private readonly MemoryStream _stream = new MemoryStream();
        private readonly BinaryWriter _out;

        public TokenWriter()
        {
            _out = new BinaryWriter(_stream, Encoding.Unicode);
        }

        public byte[] ToArray()
        {
            _out.Flush();
            return _stream.ToArray();
        }

        public void Byte(byte value) { _out.Write(value); }
        public void UShort(ushort value) { _out.Write(value); }
        public void Int(int value) { _out.Write(value); }
        public void Long(long value) { _out.Write(value); }
        public void Bytes(byte[] value) { _out.Write(value); }

        public void BVarChar(string value)
        {
            _out.Write((byte)value.Length);
            _out.Write(Encoding.Unicode.GetBytes(value));
        }

        public void UsVarChar(string value)
        {
            _out.Write((ushort)value.Length);
            _out.Write(Encoding.Unicode.GetBytes(value));
        }

        public void Done(byte token, ushort status, ushort command, long count)
        {
            Byte(token);
            UShort(status);
            UShort(command);
            Long(count);
        }

        /// <summary>ERROR (0xAA) or INFO (0xAB) token.</summary>
        public void Message(bool error, int number, byte state, byte severity, string text)
        {
            var body = new TokenWriter();
            body.Int(number);
            body.Byte(state);
            body.Byte(severity);
            body.UsVarChar(text);
            // The server name is fixed, the procedure name is empty and the line number is always
            // 1, whereas SQL Server fills these in from where the message arose.
            body.BVarChar("SOLRETOR-SQL");
            body.BVarChar("");
            body.Int(1);
            WithLength(error ? (byte)0xAA : (byte)0xAB, body);
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            var body = new TokenWriter();
            body.Byte(type);
            body.BVarChar(newValue);
            body.BVarChar(oldValue);
            WithLength(0xE3, body);
        }

        public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            var body = new TokenWriter();
            body.Byte(type);
            body.Byte((byte)newValue.Length);
            body.Bytes(newValue);
            body.Byte((byte)oldValue.Length);
            body.Bytes(oldValue);
            WithLength(0xE3, body);
        }

        public void LoginAck()
        {
            var body = new TokenWriter();
            // The same fixed TDS and server version bytes are sent whatever the client's LOGIN7
            // asked for, while SQL Server answers with the TDS version it agrees with the client.
            body.Byte(1);
            body.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            body.BVarChar("Microsoft SQL Server");
            body.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
            WithLength(0xAD, body);
        }

        private void WithLength(byte token, TokenWriter body)
        {
            byte[] bytes = body.ToArray();
            Byte(token);
            UShort((ushort)bytes.Length);
            Bytes(bytes);
        }
    }
}
