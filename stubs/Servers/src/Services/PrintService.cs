// Stand-in for the app's print server (contract Elranex.Printing.ServiceCalls.Interface.IWcfPrintService): printers
// and reports from data/printing.json. The report renderer is not rebuilt: a rendered label is a plain stand-in PNG,
// a white label of the report's size with a black frame that carries the report name ("Title") and the parameter
// values (and copies, when printed) as PNG tEXt chunks. A job sent to a printer is written to
// <state>/printers/<printer>/ as that PNG plus one line in jobs.log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Model.Types;
using StandIn.Servers.Soap;

namespace StandIn.Servers.Services
{
    public sealed class PrintService
    {
        public sealed class PrintingData
        {
            public List<string> Printers { get; set; } = new List<string>();
            public List<Report> Reports { get; set; } = new List<Report>();
        }

        public sealed class Report
        {
            public string Name { get; set; }
            public int Width { get; set; }
            public int Height { get; set; }
            public List<string> Parameters { get; set; } = new List<string>();
        }

        readonly PrintingData _data;
        readonly string _stateDir;

        public PrintService(ServerData data, string stateDir)
        {
            _data = data.Read<PrintingData>("printing.json");
            _stateDir = stateDir;
        }

        public List<string> GetPrinters() => _data.Printers.ToList();

        public List<ReportInfo> GetReports() => _data.Reports.Select(r => new ReportInfo
        {
            Name = r.Name, Parameters = r.Parameters.Select(p => new ParmInfo { Name = p }).ToList()
        }).ToList();

        public void ExecuteReportToPrinter(string printer, ReportInfo report, int copy)
        {
            var name = _data.Printers.FirstOrDefault(p => string.Equals(p, printer, StringComparison.OrdinalIgnoreCase))
                       ?? throw new SoapFault($"Unknown printer '{printer}'.");
            if (copy < 1) throw new SoapFault("At least one copy must be printed.");
            var (rep, values) = Check(report);
            var dir = Directory.CreateDirectory(Path.Combine(_stateDir, "printers", name)).FullName;
            var file = $"{DateTime.Now:yyyyMMdd-HHmmss-fff}-{rep.Name}.png";
            lock (_data)
            {
                File.WriteAllBytes(Path.Combine(dir, file), Png(rep, values.Append(("Copies", copy.ToString()))));
                File.AppendAllText(Path.Combine(dir, "jobs.log"),
                    $"{DateTime.Now:O} {file} copies={copy} {string.Join(" ", values.Select(v => v.Key + "=" + v.Value))}{Environment.NewLine}");
            }
        }

        public byte[] ExecuteReportToByteArray(ReportInfo report, ReportExportFormat format)
        {
            var (rep, values) = Check(report);
            return Png(rep, values);
        }

        /// <summary>The named report, and the value of each of its parameters (all must be given).</summary>
        (Report, List<(string Key, string Value)>) Check(ReportInfo report)
        {
            var rep = _data.Reports.FirstOrDefault(r => r.Name == report?.Name) ?? throw new SoapFault($"Unknown report '{report?.Name}'.");
            var values = rep.Parameters.Select(p => (Key: p, Value: Convert.ToString(report.Parameters?.FirstOrDefault(x =>
                string.Equals(x.Name, p, StringComparison.OrdinalIgnoreCase))?.Value, CultureInfo.InvariantCulture))).ToList();
            var missing = values.FirstOrDefault(v => string.IsNullOrWhiteSpace(v.Value)).Key;
            if (missing != null) throw new SoapFault($"The report '{rep.Name}' needs a value for the parameter '{missing}'.");
            return (rep, values);
        }

        /// <summary>A 1-bit grayscale PNG: white with a 4-pixel black frame, and the texts as tEXt chunks.</summary>
        static byte[] Png(Report r, IEnumerable<(string Key, string Value)> texts)
        {
            int w = Math.Max(r.Width, 16), h = Math.Max(r.Height, 16), stride = (w + 7) / 8 + 1;
            var raw = new byte[h * stride]; // each row: filter byte 0, then the pixels (bit 1 = white)
            for (var y = 4; y < h - 4; y++)
                for (var x = 4; x < w - 4; x++)
                    raw[y * stride + 1 + x / 8] |= (byte)(0x80 >> (x % 8));
            using (var png = new MemoryStream())
            {
                png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
                Chunk(png, "IHDR", Be(w).Concat(Be(h)).Concat(new byte[] { 1, 0, 0, 0, 0 }).ToArray());
                Chunk(png, "tEXt", Encoding.Latin1.GetBytes("Title\0" + r.Name));
                foreach (var (key, value) in texts) Chunk(png, "tEXt", Encoding.Latin1.GetBytes(key + "\0" + value));
                using (var z = new MemoryStream())
                {
                    using (var deflate = new ZLibStream(z, CompressionLevel.Optimal, true)) deflate.Write(raw);
                    Chunk(png, "IDAT", z.ToArray());
                }
                Chunk(png, "IEND", Array.Empty<byte>());
                return png.ToArray();
            }
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var typeAndData = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(Be(data.Length));
            s.Write(typeAndData);
            var crc = 0xFFFFFFFFu;
            foreach (var b in typeAndData)
            {
                crc ^= b;
                for (var k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            s.Write(Be((int)~crc));
        }

        static byte[] Be(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
    }
}
