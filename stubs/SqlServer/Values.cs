// Stand-in for SQL Server: reads the typed parameter values of an RPC request and writes result columns
// (MS-TDS 2.2.5.4 TYPE_INFO, 2.2.5.5 data type definitions).
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    public enum ColumnType { Int, Bit, DateTime, Numeric, NVarChar }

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
                case 0x6F: // DATETIMN
                    {
                        pos++;
                        int length = d[pos++];
                        int at = pos;
                        pos += length;
                        if (length == 0) return null;
                        if (type == 0x68) return d[at] != 0;
                        if (type == 0x6F)
                            return length == 4
                                ? Epoch.AddDays(BitConverter.ToUInt16(d, at)).AddMinutes(BitConverter.ToUInt16(d, at + 2))
                                : Epoch.AddDays(BitConverter.ToInt32(d, at)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(d, at + 4) * 10 / 3.0));
                        return length == 1 ? d[at] : length == 2 ? BitConverter.ToInt16(d, at) : length == 4 ? BitConverter.ToInt32(d, at) : BitConverter.ToInt64(d, at);
                    }
                case 0xE7: // NVARCHAR
                case 0xEF: // NCHAR
                    {
                        ushort max = BitConverter.ToUInt16(d, pos);
                        pos += 2 + 5;
                        if (max == 0xFFFF) return ReadPlp(d, ref pos);
                        ushort length = BitConverter.ToUInt16(d, pos);
                        pos += 2;
                        if (length == 0xFFFF) return null;
                        pos += length;
                        return Encoding.Unicode.GetString(d, pos - length, length);
                    }
                default:
                    // Only INTN, BITN, DATETIMN, NVARCHAR and NCHAR parameters are read here, and
                    // any other type throws NotSupportedException. SQL Server accepts parameters
                    // of many more types.
                    throw new NotSupportedException("Parameter type 0x" + type.ToString("X2") + " is not supported.");
            }
        }

        private static string ReadPlp(byte[] d, ref int pos)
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
            return Encoding.Unicode.GetString(bytes.ToArray());
        }

        /// <summary>The value as SQLite stores it.</summary>
        public static object ToSqlite(object value)
        {
            if (value == null) return DBNull.Value;
            if (value is bool) return (bool)value ? 1L : 0L;
            if (value is DateTime) return ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
            return value;
        }

        public static void WriteType(TokenWriter w, ColumnType type)
        {
            switch (type)
            {
                case ColumnType.Int: w.Byte(0x26); w.Byte(4); break;
                case ColumnType.Bit: w.Byte(0x68); w.Byte(1); break;
                case ColumnType.DateTime: w.Byte(0x6F); w.Byte(8); break;
                // Every Numeric column is declared with precision 38 and scale 0, and its values
                // fill only the low 8 of the 16 magnitude bytes. SQL Server sends each column's
                // declared precision and scale.
                case ColumnType.Numeric: w.Byte(0x6C); w.Byte(17); w.Byte(38); w.Byte(0); break;
                // Every NVarChar column is declared as nvarchar(max) with one fixed collation, so
                // its values always go out as PLP chunks. SQL Server sends each column's declared
                // length and collation.
                case ColumnType.NVarChar: w.Byte(0xE7); w.UShort(0xFFFF); w.Bytes(Collation); break;
            }
        }

        public static void WriteValue(TokenWriter w, ColumnType type, object value)
        {
            if (value == null || value is DBNull)
            {
                if (type == ColumnType.NVarChar) w.Long(-1);
                else w.Byte(0);
                return;
            }
            switch (type)
            {
                case ColumnType.Int: w.Byte(4); w.Int(Convert.ToInt32(value)); break;
                case ColumnType.Bit: w.Byte(1); w.Byte((byte)(Convert.ToInt64(value) != 0 ? 1 : 0)); break;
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
                        byte[] bytes = Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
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
