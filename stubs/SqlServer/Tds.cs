// TDS 7.4 encoding helpers for the SQL Server stand-in: reading RPC parameter values and
// writing the response tokens (only the types the BeldeRix code sends and reads).
using System;
using System.Data;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>Reads a request message (little-endian, as TDS sends it).</summary>
    sealed class TdsReader
    {
        readonly byte[] _b;
        public int Pos;
        public TdsReader(byte[] b, int pos = 0) { _b = b; Pos = pos; }
        public bool AtEnd => Pos >= _b.Length;
        public byte Peek() => _b[Pos];
        public byte U8() => _b[Pos++];
        public ushort U16() { var v = BitConverter.ToUInt16(_b, Pos); Pos += 2; return v; }
        public int I32() { var v = BitConverter.ToInt32(_b, Pos); Pos += 4; return v; }
        public uint U32() { var v = BitConverter.ToUInt32(_b, Pos); Pos += 4; return v; }
        public ulong U64() { var v = BitConverter.ToUInt64(_b, Pos); Pos += 8; return v; }
        public byte[] Bytes(int n) { var v = new byte[n]; Buffer.BlockCopy(_b, Pos, v, 0, n); Pos += n; return v; }
        public string Ucs2(int chars) { var s = Encoding.Unicode.GetString(_b, Pos, chars * 2); Pos += chars * 2; return s; }
        public string BVarChar() => Ucs2(U8());

        /// <summary>Reads a PLP value (varchar(max), nvarchar(max), xml); null when PLP_NULL.</summary>
        public byte[] Plp()
        {
            ulong total = U64();
            if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            for (uint chunk; (chunk = U32()) != 0;) ms.Write(Bytes((int)chunk));
            return ms.ToArray();
        }

        /// <summary>Reads TYPE_INFO followed by the value of one RPC parameter; DBNull for NULL.</summary>
        public object TypedValue()
        {
            byte type = U8();
            switch (type)
            {
                case 0x26: // INTN
                {
                    U8(); int len = U8();
                    switch (len)
                    {
                        case 0: return DBNull.Value;
                        case 1: return U8();
                        case 2: return (short)U16();
                        case 4: return I32();
                        default: return (long)U64();
                    }
                }
                case 0x68: // BITN
                {
                    U8(); int len = U8();
                    return len == 0 ? DBNull.Value : (object)(U8() != 0);
                }
                case 0x6D: // FLTN
                {
                    U8(); int len = U8();
                    if (len == 0) return DBNull.Value;
                    return len == 4 ? (object)BitConverter.ToSingle(Bytes(4)) : BitConverter.ToDouble(Bytes(8));
                }
                case 0x6A: case 0x6C: // DECIMALN, NUMERICN
                {
                    U8(); U8(); byte scale = U8(); int len = U8();
                    if (len == 0) return DBNull.Value;
                    bool positive = U8() == 1;
                    var mag = new BigInteger(Bytes(len - 1), isUnsigned: true);
                    decimal d = (decimal)mag / (decimal)BigInteger.Pow(10, scale);
                    return positive ? d : -d;
                }
                case 0x6F: // DATETIMN
                {
                    U8(); int len = U8();
                    if (len == 0) return DBNull.Value;
                    if (len == 4) return Epoch1900.AddDays(U16()).AddMinutes(U16());
                    int days = I32(); uint ticks = U32();
                    return Epoch1900.AddDays(days).AddMilliseconds(Math.Round(ticks * 10 / 3.0));
                }
                case 0x28: // DATEN
                {
                    int len = U8();
                    if (len == 0) return DBNull.Value;
                    int days = _b[Pos] | _b[Pos + 1] << 8 | _b[Pos + 2] << 16; Pos += 3;
                    return DateTime.MinValue.AddDays(days);
                }
                case 0x24: // GUIDN
                {
                    U8(); int len = U8();
                    // A GUID parameter comes back here as its string form, not as a
                    // uniqueidentifier value as SQL Server keeps it.
                    return len == 0 ? DBNull.Value : (object)new Guid(Bytes(16)).ToString();
                }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: // NVARCHAR, NCHAR, BIGVARCHAR, BIGCHAR
                case 0xA5: case 0xAD: // BIGVARBINARY, BIGBINARY
                {
                    bool unicode = type == 0xE7 || type == 0xEF, binary = type == 0xA5 || type == 0xAD;
                    ushort max = U16();
                    if (!binary) Pos += 5; // collation
                    byte[] data;
                    if (max == 0xFFFF) data = Plp();
                    else { ushort len = U16(); data = len == 0xFFFF ? null : Bytes(len); }
                    if (data == null) return DBNull.Value;
                    if (binary) return data;
                    return unicode ? Encoding.Unicode.GetString(data) : Ansi.GetString(data);
                }
                case 0x23: case 0x63: case 0x22: // TEXT, NTEXT, IMAGE
                {
                    I32(); // max length
                    if (type != 0x22) Pos += 5; // collation
                    int len = I32();
                    if (len == -1) return DBNull.Value;
                    var data = Bytes(len);
                    if (type == 0x22) return data;
                    return type == 0x63 ? Encoding.Unicode.GetString(data) : Ansi.GetString(data);
                }
                case 0xF1: // XML
                {
                    if (U8() == 1) { BVarChar(); BVarChar(); Ucs2(U16()); } // schema info
                    var data = Plp();
                    return data == null ? DBNull.Value : (object)Encoding.Unicode.GetString(data).TrimStart('\uFEFF');
                }
                default:
                    // Any parameter type not listed above ends the request with this exception,
                    // where SQL Server would accept it.
                    throw new NotSupportedException($"parameter type 0x{type:X2} is not supported by the stand-in");
            }
        }

        public static readonly DateTime Epoch1900 = new DateTime(1900, 1, 1);
        public static Encoding Ansi; // code page 1252, the collation's (set in Program)
    }

    /// <summary>Builds a response message: a token stream.</summary>
    sealed class TdsWriter
    {
        public readonly MemoryStream Ms = new MemoryStream();
        public void U8(byte v) => Ms.WriteByte(v);
        public void U16(int v) { U8((byte)v); U8((byte)(v >> 8)); }
        public void I32(int v) => Ms.Write(BitConverter.GetBytes(v));
        public void U32(uint v) => Ms.Write(BitConverter.GetBytes(v));
        public void I64(long v) => Ms.Write(BitConverter.GetBytes(v));
        public void Bytes(byte[] b) => Ms.Write(b);
        public void BVarChar(string s) { s ??= ""; if (s.Length > 255) s = s.Substring(0, 255); U8((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public void UsVarChar(string s) { s ??= ""; U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            var body = new TdsWriter();
            body.U8(type); body.BVarChar(newValue); body.BVarChar(oldValue);
            Token(0xE3, body);
        }

        public void EnvChangeBinary(byte type, byte[] newValue)
        {
            var body = new TdsWriter();
            body.U8(type); body.U8((byte)newValue.Length); body.Bytes(newValue); body.U8(0);
            Token(0xE3, body);
        }

        /// <summary>A token with a 2-byte length before its body.</summary>
        public void Token(byte token, TdsWriter body)
        {
            U8(token); U16((int)body.Ms.Length); body.Ms.Position = 0; body.Ms.CopyTo(Ms);
        }

        public const int DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;

        // curCmd 0xC1 (SELECT) for a result set's row count, 0xC5 (UPDATE) for rows affected
        public void Done(byte token, int status, long rows, int curCmd = 0xC1)
        {
            U8(token); U16(status); U16(curCmd); I64(rows);
        }

        public void Error(int number, string message, string proc = "")
        {
            var body = new TdsWriter();
            body.I32(number); body.U8(1); body.U8(16);
            body.UsVarChar(message); body.BVarChar("belderix-sqlstub"); body.BVarChar(proc); body.I32(1);
            Token(0xAA, body);
        }

        public void ReturnStatus(int value) { U8(0x79); I32(value); }

        // PLP value in one chunk (empty data: length 0, then the terminator)
        public void Plp(byte[] data)
        {
            I64(data.Length);
            if (data.Length > 0) { I32(data.Length); Bytes(data); }
            I32(0);
        }
    }

    /// <summary>How one result column is sent: its TDS type and how each value is written.</summary>
    enum Kind { Int1, Int2, Int4, Int8, Bit, Decimal, Float4, Float8, DateTime, Time, NVarChar, NVarCharMax, VarBinaryMax }

    sealed class Column
    {
        public string Name;
        public Kind Kind;
        public byte Precision, Scale;

        /// <summary>
        /// Result columns are described from a MySqlConnector schema column and mapped to a few SQL
        /// Server types. Unlike SQL Server, a date or timestamp column reaches the client as
        /// datetime, a geometry column as varbinary(max), and any unlisted type as nvarchar.
        /// </summary>
        public static Column From(System.Data.Common.DbColumn c)
        {
            var col = new Column { Name = c.ColumnName };
            var t = ((MySqlConnector.MySqlDbColumn)c).ProviderType;
            int size = c.ColumnSize ?? int.MaxValue;
            switch (t)
            {
                case MySqlConnector.MySqlDbType.UByte: col.Kind = Kind.Int1; break;
                case MySqlConnector.MySqlDbType.Byte: case MySqlConnector.MySqlDbType.Int16:
                case MySqlConnector.MySqlDbType.Year: col.Kind = Kind.Int2; break;
                case MySqlConnector.MySqlDbType.UInt16: case MySqlConnector.MySqlDbType.Int24:
                case MySqlConnector.MySqlDbType.UInt24: case MySqlConnector.MySqlDbType.Int32:
                case MySqlConnector.MySqlDbType.Null: col.Kind = Kind.Int4; break;
                case MySqlConnector.MySqlDbType.UInt32: case MySqlConnector.MySqlDbType.Int64:
                case MySqlConnector.MySqlDbType.UInt64: col.Kind = Kind.Int8; break;
                case MySqlConnector.MySqlDbType.Bool: col.Kind = Kind.Bit; break;
                case MySqlConnector.MySqlDbType.Bit: col.Kind = size <= 1 ? Kind.Bit : Kind.Int8; break;
                case MySqlConnector.MySqlDbType.Decimal: case MySqlConnector.MySqlDbType.NewDecimal:
                    col.Kind = Kind.Decimal;
                    col.Scale = (byte)Math.Min(c.NumericScale ?? 0, 38);
                    col.Precision = (byte)Math.Clamp(c.NumericPrecision ?? 38, Math.Max(1, (int)col.Scale), 38);
                    break;
                case MySqlConnector.MySqlDbType.Float: col.Kind = Kind.Float4; break;
                case MySqlConnector.MySqlDbType.Double: col.Kind = Kind.Float8; break;
                case MySqlConnector.MySqlDbType.DateTime: case MySqlConnector.MySqlDbType.Date:
                case MySqlConnector.MySqlDbType.Timestamp: case MySqlConnector.MySqlDbType.Newdate:
                    col.Kind = Kind.DateTime; break;
                case MySqlConnector.MySqlDbType.Time: col.Kind = Kind.Time; break;
                case MySqlConnector.MySqlDbType.Binary: case MySqlConnector.MySqlDbType.VarBinary:
                case MySqlConnector.MySqlDbType.TinyBlob: case MySqlConnector.MySqlDbType.Blob:
                case MySqlConnector.MySqlDbType.MediumBlob: case MySqlConnector.MySqlDbType.LongBlob:
                case MySqlConnector.MySqlDbType.Geometry:
                    col.Kind = Kind.VarBinaryMax; break;
                default: col.Kind = size <= 4000 ? Kind.NVarChar : Kind.NVarCharMax; break;
            }
            return col;
        }

        int DecimalLength => Precision <= 9 ? 5 : Precision <= 19 ? 9 : Precision <= 28 ? 13 : 17;

        public void WriteMetadata(TdsWriter w)
        {
            w.U32(0);      // user type
            w.U16(0x0001); // nullable (always: SqlClient then reads the nullable types below)
            switch (Kind)
            {
                case Kind.Int1: w.U8(0x26); w.U8(1); break;
                case Kind.Int2: w.U8(0x26); w.U8(2); break;
                case Kind.Int4: w.U8(0x26); w.U8(4); break;
                case Kind.Int8: w.U8(0x26); w.U8(8); break;
                case Kind.Bit: w.U8(0x68); w.U8(1); break;
                case Kind.Decimal: w.U8(0x6A); w.U8((byte)DecimalLength); w.U8(Precision); w.U8(Scale); break;
                case Kind.Float4: w.U8(0x6D); w.U8(4); break;
                case Kind.Float8: w.U8(0x6D); w.U8(8); break;
                case Kind.DateTime: w.U8(0x6F); w.U8(8); break;
                // Time columns are always declared with scale 7 and sent as 5 bytes, whatever
                // scale the source column has.
                case Kind.Time: w.U8(0x29); w.U8(7); break;
                case Kind.NVarChar: w.U8(0xE7); w.U16(8000); w.Bytes(TdsWriter.Collation); break;
                case Kind.NVarCharMax: w.U8(0xE7); w.U16(0xFFFF); w.Bytes(TdsWriter.Collation); break;
                case Kind.VarBinaryMax: w.U8(0xA5); w.U16(0xFFFF); break;
            }
            w.BVarChar(Name);
        }

        public void WriteValue(TdsWriter w, object v)
        {
            bool isNull = v == null || v is DBNull;
            switch (Kind)
            {
                case Kind.NVarChar:
                    if (isNull) { w.U16(0xFFFF); return; }
                    var s = ToText(v);
                    if (s.Length > 4000) s = s.Substring(0, 4000);
                    w.U16(s.Length * 2); w.Bytes(Encoding.Unicode.GetBytes(s));
                    return;
                case Kind.NVarCharMax:
                    if (isNull) w.I64(-1); else w.Plp(Encoding.Unicode.GetBytes(ToText(v)));
                    return;
                case Kind.VarBinaryMax:
                    if (isNull) w.I64(-1); else w.Plp(v as byte[] ?? Encoding.UTF8.GetBytes(ToText(v)));
                    return;
            }
            if (isNull) { w.U8(0); return; }
            switch (Kind)
            {
                case Kind.Int1: w.U8(1); w.U8(Convert.ToByte(v)); break;
                case Kind.Int2: w.U8(2); w.U16(Convert.ToInt16(v)); break;
                case Kind.Int4: w.U8(4); w.I32(Convert.ToInt32(v)); break;
                case Kind.Int8: w.U8(8); w.I64(v is ulong u ? unchecked((long)u) : Convert.ToInt64(v)); break;
                case Kind.Bit: w.U8(1); w.U8(Convert.ToBoolean(v) ? (byte)1 : (byte)0); break;
                case Kind.Float4: w.U8(4); w.Bytes(BitConverter.GetBytes(Convert.ToSingle(v))); break;
                case Kind.Float8: w.U8(8); w.Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); break;
                case Kind.Decimal:
                {
                    decimal d = Convert.ToDecimal(v);
                    var bits = decimal.GetBits(d);
                    int scale = (bits[3] >> 16) & 0xFF;
                    var mag = new BigInteger((uint)bits[0]) | new BigInteger((uint)bits[1]) << 32 | new BigInteger((uint)bits[2]) << 64;
                    if (scale < Scale) mag *= BigInteger.Pow(10, Scale - scale);
                    else if (scale > Scale) mag = BigInteger.Divide(mag + BigInteger.Pow(10, scale - Scale) / 2, BigInteger.Pow(10, scale - Scale));
                    int len = DecimalLength;
                    var bytes = new byte[len - 1];
                    var mb = mag.ToByteArray(isUnsigned: true);
                    Buffer.BlockCopy(mb, 0, bytes, 0, Math.Min(mb.Length, bytes.Length));
                    w.U8((byte)len); w.U8(d < 0 ? (byte)0 : (byte)1); w.Bytes(bytes);
                    break;
                }
                case Kind.DateTime:
                {
                    var dt = Convert.ToDateTime(v);
                    int days = (dt.Date - TdsReader.Epoch1900).Days;
                    long ticks = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                    if (ticks >= 300L * 86400) { days++; ticks = 0; }
                    w.U8(8); w.I32(days); w.U32((uint)ticks);
                    break;
                }
                case Kind.Time:
                {
                    long ticks = v is TimeSpan ts ? ts.Ticks : Convert.ToDateTime(v).TimeOfDay.Ticks;
                    w.U8(5); w.Bytes(BitConverter.GetBytes(ticks).AsSpan(0, 5).ToArray());
                    break;
                }
            }
        }

        static string ToText(object v) => v switch
        {
            string s => s,
            byte[] b => Encoding.UTF8.GetString(b),
            DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture),
            _ => Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture),
        };
    }
}
