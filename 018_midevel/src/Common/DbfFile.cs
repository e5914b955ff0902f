using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

namespace midevel
{
    /// <summary>A dBASE III field: name (at most 10 characters), type, width and decimals.</summary>
    public class DbfColumn
    {
        public enum DbfColumnType { Character, Number, Integer, Date }
        public string Name; public DbfColumnType ColumnType; public int Length; public int DecimalCount;

        public DbfColumn(string name, DbfColumnType type) : this(name, type, 8, 0) { }

        public DbfColumn(string name, DbfColumnType type, int length, int decimals)
        {
            Name = name.Length > 10 ? name.Substring(0, 10) : name;
            ColumnType = type;
            Length = type == DbfColumnType.Date ? 8 : Math.Max(1, Math.Min(length <= 0 ? 254 : length, 254));
            DecimalCount = decimals;
        }
    }

    public class DbfHeader
    {
        public readonly List<DbfColumn> Columns = new List<DbfColumn>();
        public void AddColumn(DbfColumn column) { Columns.Add(column); }
    }

    /// <summary>One record's field texts, formatted to the field widths when written.</summary>
    public class DbfRecord
    {
        internal readonly DbfHeader Header;
        internal readonly string[] Values;
        public bool AllowDecimalTruncate { get; set; }

        public DbfRecord(DbfHeader header) { Header = header; Values = new string[header.Columns.Count]; }

        public string this[int index] { get => Values[index]; set => Values[index] = value; }
    }

    /// <summary>Writes a dBASE III table (.dbf): header, field descriptors, fixed-width records.</summary>
    public class DbfFile
    {
        private readonly Encoding encoding;
        private readonly List<byte[]> records = new List<byte[]>();
        private string path;
        public DbfHeader Header { get; } = new DbfHeader();

        public DbfFile(Encoding encoding) { this.encoding = encoding; }

        public void Open(string path, FileMode mode) { this.path = path; }

        public void Write(DbfRecord rec, bool clearAfterWrite)
        {
            List<byte> bytes = new List<byte> { 0x20 };
            for (int i = 0; i < Header.Columns.Count; i++)
            {
                DbfColumn c = Header.Columns[i];
                string v = (rec.Values[i] ?? "").Trim();
                if (c.ColumnType == DbfColumn.DbfColumnType.Date)
                {
                    DateTime d;
                    v = DateTime.TryParse(v, out d) ? d.ToString("yyyyMMdd") : "";
                }
                else if (c.ColumnType != DbfColumn.DbfColumnType.Character)
                {
                    decimal n;
                    v = decimal.TryParse(v, NumberStyles.Any, CultureInfo.InvariantCulture, out n)
                        ? n.ToString("F" + c.DecimalCount, CultureInfo.InvariantCulture) : "";
                    v = v.PadLeft(c.Length);
                }
                byte[] b = encoding.GetBytes(v);
                byte[] field = new byte[c.Length];
                for (int k = 0; k < field.Length; k++) { field[k] = k < b.Length ? b[k] : (byte)0x20; }
                bytes.AddRange(field);
                if (clearAfterWrite) { rec.Values[i] = null; }
            }
            records.Add(bytes.ToArray());
        }

        public void Close()
        {
            int recordLength = 1;
            foreach (DbfColumn c in Header.Columns) { recordLength += c.Length; }
            using (BinaryWriter w = new BinaryWriter(new FileStream(path, FileMode.Create)))
            {
                DateTime now = DateTime.Now;
                w.Write((byte)0x03); w.Write((byte)(now.Year - 1900)); w.Write((byte)now.Month); w.Write((byte)now.Day);
                w.Write(records.Count);
                w.Write((short)(32 + 32 * Header.Columns.Count + 1));
                w.Write((short)recordLength);
                w.Write(new byte[20]);
                foreach (DbfColumn c in Header.Columns)
                {
                    byte[] name = new byte[11];
                    Encoding.ASCII.GetBytes(c.Name.ToUpper()).CopyTo(name, 0);
                    w.Write(name);
                    w.Write((byte)(c.ColumnType == DbfColumn.DbfColumnType.Date ? 'D' : c.ColumnType == DbfColumn.DbfColumnType.Character ? 'C' : 'N'));
                    w.Write(new byte[4]);
                    w.Write((byte)c.Length); w.Write((byte)c.DecimalCount);
                    w.Write(new byte[14]);
                }
                w.Write((byte)0x0D);
                foreach (byte[] r in records) { w.Write(r); }
                w.Write((byte)0x1A);
            }
        }
    }

    /// <summary>Exports a typed DataTable to &lt;folder&gt;&lt;TableName&gt;.dbf.</summary>
    public class DbfExportHelper
    {
        private readonly string folder;
        private DbfFile file;

        public DbfExportHelper(string folder) { this.folder = folder; }

        public void CreateNewTable(DataTable dt)
        {
            file = new DbfFile(Encoding.Default);
            file.Open(folder + dt.TableName + ".dbf", FileMode.Create);
            foreach (DataColumn dc in dt.Columns)
            {
                switch (dc.DataType.Name)
                {
                    case "Decimal": case "Double": file.Header.AddColumn(new DbfColumn(dc.ColumnName, DbfColumn.DbfColumnType.Number, 15, 2)); break;
                    case "Int32": case "Int64": file.Header.AddColumn(new DbfColumn(dc.ColumnName, DbfColumn.DbfColumnType.Number, 15, 0)); break;
                    case "DateTime": file.Header.AddColumn(new DbfColumn(dc.ColumnName, DbfColumn.DbfColumnType.Date)); break;
                    default: file.Header.AddColumn(new DbfColumn(dc.ColumnName, DbfColumn.DbfColumnType.Character, dc.MaxLength, 0)); break;
                }
            }
        }

        /// <summary>Writes every row and closes the file; returns the number of rows written.</summary>
        public long fillData(DataTable dt)
        {
            DbfRecord rec = new DbfRecord(file.Header);
            foreach (DataRow row in dt.Rows)
            {
                for (int j = 0; j < dt.Columns.Count; j++) { rec[j] = Convert.ToString(row[j], CultureInfo.InvariantCulture); }
                file.Write(rec, true);
            }
            file.Close();
            return dt.Rows.Count;
        }
    }
}
