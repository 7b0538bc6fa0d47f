// Stand-in for SQL Server: reads the typed parameter values of an RPC request and writes result columns
// (MS-TDS 2.2.5.4 TYPE_INFO, 2.2.5.5 data type definitions).
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    public enum ColumnType { Int, BigInt, Bit, Float, DateTime, Numeric, NVarChar, VarBinary }

    public static class Values
    {
        private static readonly DateTime Epoch = new DateTime(1900, 1, 1);
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

        /// <summary>Reads TYPE_INFO and the value after it; null for NULL.</summary>
        public static object Read(byte[] d, ref int pos)
        {
            byte type = d[pos++];
            switch (type)
            {
                case 0x26: // INTN
                case 0x68: // BITN
                case 0x6D: // FLTN
                case 0x6F: // DATETIMN
                    {
                        pos++;
                        int length = d[pos++];
                        int at = pos;
                        pos += length;
                        if (length == 0) return null;
                        if (type == 0x68) return d[at] != 0;
                        if (type == 0x6D) return length == 4 ? BitConverter.ToSingle(d, at) : BitConverter.ToDouble(d, at);
                        if (type == 0x6F)
                            return length == 4
                                ? Epoch.AddDays(BitConverter.ToUInt16(d, at)).AddMinutes(BitConverter.ToUInt16(d, at + 2))
                                : Epoch.AddDays(BitConverter.ToInt32(d, at)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(d, at + 4) * 10 / 3.0));
                        return length == 1 ? d[at] : length == 2 ? BitConverter.ToInt16(d, at) : length == 4 ? BitConverter.ToInt32(d, at) : BitConverter.ToInt64(d, at);
                    }
                case 0x6A: // DECIMALN
                case 0x6C: // NUMERICN
                    {
                        pos++;
                        byte scale = d[pos + 1];
                        pos += 2;
                        int length = d[pos++];
                        int at = pos;
                        pos += length;
                        if (length == 0) return null;
                        var magnitude = new int[4];
                        for (int i = 0; i < (length - 1) / 4; i++) magnitude[i] = BitConverter.ToInt32(d, at + 1 + 4 * i);
                        return new decimal(magnitude[0], magnitude[1], magnitude[2], d[at] == 0, scale);
                    }
                case 0xE7: // NVARCHAR
                case 0xEF: // NCHAR
                case 0xA7: // BIGVARCHAR
                case 0xAF: // BIGCHAR
                case 0xA5: // BIGVARBINARY
                case 0xAD: // BIGBINARY
                    {
                        ushort max = BitConverter.ToUInt16(d, pos);
                        pos += 2;
                        if (type != 0xA5 && type != 0xAD) pos += 5;
                        byte[] bytes;
                        if (max == 0xFFFF)
                        {
                            bytes = ReadPlp(d, ref pos);
                        }
                        else
                        {
                            ushort length = BitConverter.ToUInt16(d, pos);
                            pos += 2;
                            if (length == 0xFFFF) return null;
                            bytes = new byte[length];
                            Buffer.BlockCopy(d, pos, bytes, 0, length);
                            pos += length;
                        }
                        return bytes == null ? null : Decode(type, bytes);
                    }
                case 0x63: // NTEXT
                case 0x23: // TEXT
                case 0x22: // IMAGE
                    {
                        pos += 4;
                        if (type != 0x22) pos += 5;
                        int length = BitConverter.ToInt32(d, pos);
                        pos += 4;
                        if (length < 0) return null;
                        var bytes = new byte[length];
                        Buffer.BlockCopy(d, pos, bytes, 0, length);
                        pos += length;
                        return Decode(type, bytes);
                    }
                default:
                    throw new NotSupportedException("Parameter type 0x" + type.ToString("X2") + " is not supported.");
            }
        }

        private static object Decode(byte type, byte[] bytes)
        {
            if (type == 0xE7 || type == 0xEF || type == 0x63) return Encoding.Unicode.GetString(bytes);
            if (type == 0xA7 || type == 0xAF || type == 0x23) return Encoding.Latin1.GetString(bytes);
            return bytes;
        }

        private static byte[] ReadPlp(byte[] d, ref int pos)
        {
            ulong total = BitConverter.ToUInt64(d, pos);
            pos += 8;
            if (total == ulong.MaxValue) return null;
            var bytes = new MemoryStream();
            for (int chunk; (chunk = BitConverter.ToInt32(d, pos)) != 0; pos += chunk)
            {
                pos += 4;
                bytes.Write(d, pos, chunk);
            }
            pos += 4;
            return bytes.ToArray();
        }

        /// <summary>The value as SQLite stores it.</summary>
        public static object ToSqlite(object value)
        {
            if (value == null) return DBNull.Value;
            if (value is bool) return (bool)value ? 1L : 0L;
            if (value is DateTime) return ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
            if (value is decimal) return (double)(decimal)value;
            return value;
        }

        public static void WriteType(TokenWriter w, ColumnType type)
        {
            switch (type)
            {
                case ColumnType.Int: w.Byte(0x26); w.Byte(4); break;
                case ColumnType.BigInt: w.Byte(0x26); w.Byte(8); break;
                case ColumnType.Bit: w.Byte(0x68); w.Byte(1); break;
                case ColumnType.Float: w.Byte(0x6D); w.Byte(8); break;
                case ColumnType.DateTime: w.Byte(0x6F); w.Byte(8); break;
                case ColumnType.Numeric: w.Byte(0x6C); w.Byte(17); w.Byte(38); w.Byte(0); break;
                case ColumnType.NVarChar: w.Byte(0xE7); w.UShort(0xFFFF); w.Bytes(Collation); break;
                case ColumnType.VarBinary: w.Byte(0xA5); w.UShort(0xFFFF); break;
            }
        }

        public static void WriteValue(TokenWriter w, ColumnType type, object value)
        {
            if (value == null || value is DBNull)
            {
                if (type == ColumnType.NVarChar || type == ColumnType.VarBinary) w.Long(-1);
                else w.Byte(0);
                return;
            }
            switch (type)
            {
                case ColumnType.Int: w.Byte(4); w.Int(Convert.ToInt32(value)); break;
                case ColumnType.BigInt: w.Byte(8); w.Long(Convert.ToInt64(value)); break;
                case ColumnType.Bit: w.Byte(1); w.Byte((byte)(Convert.ToInt64(value) != 0 ? 1 : 0)); break;
                case ColumnType.Float: w.Byte(8); w.Bytes(BitConverter.GetBytes(Convert.ToDouble(value))); break;
                case ColumnType.DateTime:
                    {
                        DateTime date = value as DateTime? ?? DateTime.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                        w.Byte(8);
                        w.Int((date.Date - Epoch).Days);
                        w.Int((int)Math.Round(date.TimeOfDay.TotalMilliseconds * 0.3));
                        break;
                    }
                case ColumnType.Numeric:
                    {
                        long number = Convert.ToInt64(value);
                        w.Byte(17);
                        w.Byte((byte)(number < 0 ? 0 : 1));
                        w.Long(Math.Abs(number));
                        w.Long(0);
                        break;
                    }
                default:
                    {
                        byte[] bytes = value as byte[] ?? Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                        w.Long(bytes.Length);
                        if (bytes.Length > 0)
                        {
                            w.Int(bytes.Length);
                            w.Bytes(bytes);
                        }
                        w.Int(0);
                        break;
                    }
            }
        }
    }
}
