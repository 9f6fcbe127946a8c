// Stand-in for SQL Server: speaks as much TDS as the sites' own calls need, on 127.0.0.1, port 1433
// unless given another as the first argument. It keeps the readings of schema.sql in memory: the view
// answers "select <columns> from GetMeasurementData where MeasurementName ='<name>'" with that name's
// rows in the order they were saved, and the procedure SaveMeasurementData appends a reading stamped
// with the current time. Anything else gets an error.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Main gives each accepted connection its own thread. Serve reads one whole request message at a
/// time and picks a handler by its packet type. The handler writes the reply tokens into a buffer,
/// which Send cuts into packets of at most 4096 bytes. All connections share the Readings list,
/// which is locked on each read and write.
/// </summary>
record Reading(int Id, string Name, DateTime TimeStamp, double Value);

static class Program
{
    static readonly List<Reading> Readings = new List<Reading>();
    static readonly string[] Columns = { "MeasurementDataId", "MeasurementName", "MeasurementTimeStamp", "MeasurementValue" };
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static readonly Regex Select = new Regex(@"^\s*select\s+(.+?)\s+from\s+GetMeasurementData\s+where\s+MeasurementName\s*=\s*'([^']*)'\s*$",
        RegexOptions.IgnoreCase | RegexOptions.Singleline);

    static void Main(string[] args)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, args.Length > 0 ? int.Parse(args[0]) : 1433);
        listener.Start();
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)).Start();
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        {
            NetworkStream stream = client.GetStream();
            try
            {
                while (true)
                {
                    (byte type, byte[] payload) = ReadMessage(stream);
                    MemoryStream reply = new MemoryStream();
                    BinaryWriter writer = new BinaryWriter(reply);
                    switch (type)
                    {
                        case 0x12: PreLogin(writer); break;
                        case 0x10: Login(writer); break;
                        case 0x01: Batch(writer, payload); break;
                        case 0x03: Rpc(writer, payload); break;
                        default: Error(writer, "Unsupported request type " + type); break;
                    }
                    Send(stream, reply.ToArray());
                }
            }
            catch (Exception e) when (e is EndOfStreamException || e is IOException)
            {
            }
        }
    }

    static (byte, byte[]) ReadMessage(NetworkStream stream)
    {
        MemoryStream payload = new MemoryStream();
        byte[] header = new byte[8];
        do
        {
            stream.ReadExactly(header);
            byte[] data = new byte[(header[2] << 8 | header[3]) - 8];
            stream.ReadExactly(data);
            payload.Write(data);
        } while ((header[1] & 0x01) == 0);
        return (header[0], payload.ToArray());
    }

    static void Send(NetworkStream stream, byte[] payload)
    {
        int offset = 0;
        byte packet = 1;
        do
        {
            int length = Math.Min(4096 - 8, payload.Length - offset);
            byte status = (byte)(offset + length == payload.Length ? 1 : 0);
            stream.Write(new byte[] { 0x04, status, (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, packet++, 0 });
            stream.Write(payload, offset, length);
            offset += length;
        } while (offset < payload.Length);
    }

    static void PreLogin(BinaryWriter w)
    {
        // VERSION at offset 11 (6 bytes), ENCRYPTION at 17 (1 byte): 0x02, not supported.
        w.Write(new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 0x02 });
    }

    /// <summary>
    /// Every login succeeds because the login message is never read, whereas SQL Server checks the
    /// credentials and can refuse them.
    /// </summary>
    static void Login(BinaryWriter w)
    {
        Token(w, 0xE3, b => { b.Write((byte)7); b.Write((byte)5); b.Write(Collation); b.Write((byte)0); });
        Token(w, 0xAD, b => { b.Write((byte)1); b.Write(new byte[] { 0x74, 0, 0, 4 }); ByteText(b, "SqlServer stand-in"); b.Write(new byte[] { 16, 0, 0, 0 }); });
        Done(w, 0xFD, 0, 0);
    }

    static void Batch(BinaryWriter w, byte[] payload)
    {
        int headers = BitConverter.ToInt32(payload);
        string sql = Encoding.Unicode.GetString(payload, headers, payload.Length - headers);
        Match match = Select.Match(sql);
        if (!match.Success)
        {
            Error(w, "Unsupported statement: " + sql);
            return;
        }
        string[] names = match.Groups[1].Value.Split(',').Select(c => c.Trim()).ToArray();
        int[] columns = names.Select(n => Array.FindIndex(Columns, c => c.Equals(n, StringComparison.OrdinalIgnoreCase))).ToArray();
        if (columns.Contains(-1))
        {
            Error(w, "Invalid column name in: " + match.Groups[1].Value);
            return;
        }
        List<Reading> rows;
        lock (Readings)
        {
            rows = Readings.Where(r => r.Name.Equals(match.Groups[2].Value, StringComparison.OrdinalIgnoreCase)).ToList();
        }
        w.Write((byte)0x81);
        w.Write((ushort)columns.Length);
        foreach (int column in columns)
        {
            w.Write(0);
            w.Write((ushort)(column == 1 ? 1 : 0));
            w.Write(new byte[] { 0x38, 0xE7, 0x3D, 0x3E }[column]);
            if (column == 1)
            {
                w.Write((ushort)100);
                w.Write(Collation);
            }
            ByteText(w, Columns[column]);
        }
        foreach (Reading row in rows)
        {
            w.Write((byte)0xD1);
            foreach (int column in columns)
            {
                switch (column)
                {
                    case 0: w.Write(row.Id); break;
                    case 1: w.Write((ushort)(row.Name.Length * 2)); w.Write(Encoding.Unicode.GetBytes(row.Name)); break;
                    case 2:
                        w.Write((row.TimeStamp.Date - new DateTime(1900, 1, 1)).Days);
                        w.Write((int)(row.TimeStamp.TimeOfDay.TotalMilliseconds * 0.3));
                        break;
                    case 3: w.Write(row.Value); break;
                }
            }
        }
        Done(w, 0xFD, 0x10, rows.Count);
    }

    static void Rpc(BinaryWriter w, byte[] payload)
    {
        int p = BitConverter.ToInt32(payload);
        int length = BitConverter.ToUInt16(payload, p);
        string procedure = Encoding.Unicode.GetString(payload, p + 2, length * 2);
        p += 2 + length * 2 + 2;
        Dictionary<string, object> parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        while (p < payload.Length)
        {
            string name = Encoding.Unicode.GetString(payload, p + 1, payload[p] * 2);
            p += 1 + payload[p] * 2 + 1;
            byte type = payload[p++];
            if (type == 0xE7)
            {
                length = BitConverter.ToUInt16(payload, p + 7);
                p += 9;
                parameters[name] = length == 0xFFFF ? null : Encoding.Unicode.GetString(payload, p, length);
                p += length == 0xFFFF ? 0 : length;
            }
            else if (type == 0x6D)
            {
                length = payload[p + 1];
                p += 2;
                parameters[name] = length == 8 ? BitConverter.ToDouble(payload, p) : null;
                p += length;
            }
            else
            {
                Error(w, "Unsupported type of parameter " + name);
                return;
            }
        }
        if (!procedure.Equals("SaveMeasurementData", StringComparison.OrdinalIgnoreCase))
        {
            Error(w, "Could not find stored procedure '" + procedure + "'.");
            return;
        }
        if (parameters.Count != 2 || !(parameters.GetValueOrDefault("@MeasurementName") is string measurementName)
            || !(parameters.GetValueOrDefault("@MeasurementValue") is double measurementValue))
        {
            Error(w, "SaveMeasurementData expects @MeasurementName and @MeasurementValue, not null.");
            return;
        }
        lock (Readings)
        {
            Readings.Add(new Reading(Readings.Count + 1, measurementName, DateTime.Now, measurementValue));
        }
        Done(w, 0xFE, 0x10, 1);
    }

    static void Error(BinaryWriter w, string message)
    {
        Token(w, 0xAA, b =>
        {
            // Every error carries number 50000, state 1 and severity 16, whereas SQL Server gives
            // each kind of error its own number.
            b.Write(50000);
            b.Write((byte)1);
            b.Write((byte)16);
            b.Write((ushort)message.Length);
            b.Write(Encoding.Unicode.GetBytes(message));
            ByteText(b, "SqlServer stand-in");
            ByteText(b, "");
            b.Write(0);
        });
        Done(w, 0xFD, 0x02, 0);
    }

    static void Token(BinaryWriter w, byte type, Action<BinaryWriter> body)
    {
        MemoryStream data = new MemoryStream();
        body(new BinaryWriter(data));
        w.Write(type);
        w.Write((ushort)data.Length);
        w.Write(data.ToArray());
    }

    static void Done(BinaryWriter w, byte token, ushort status, long count)
    {
        w.Write(token);
        w.Write(status);
        w.Write((ushort)0);
        w.Write(count);
    }

    static void ByteText(BinaryWriter w, string text)
    {
        w.Write((byte)text.Length);
        w.Write(Encoding.Unicode.GetBytes(text));
    }
}
