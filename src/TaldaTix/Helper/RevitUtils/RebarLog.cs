using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;

namespace TaldaTix.Helper.RevitUtils
{
    /// <summary>
    /// The trace a rebar command keeps of one run (what it selected, read and placed, and why it skipped),
    /// written line by line to a file the user can send; <see cref="Phase"/> prefixes the lines of a step.
    /// </summary>
    public class RebarLog : IDisposable
    {
        private StreamWriter writer;

        private RebarLog(string filePath)
        {
            FilePath = filePath;
            try { writer = new StreamWriter(filePath, false, Encoding.UTF8) { AutoFlush = true }; }
            catch (IOException) { writer = null; }
            catch (UnauthorizedAccessException) { writer = null; }
        }

        public string FilePath { get; }

        /// <summary>The step under way; its lines are written with it in front.</summary>
        public string Phase { get; set; }

        public static RebarLog Start(string command, Document doc)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TaldaTix", "BSTools", "Logs");
            Directory.CreateDirectory(folder);
            RebarLog log = new RebarLog(Path.Combine(folder, $"{command}_{DateTime.Now:yyyyMMdd_HHmmss_fff}.log"));
            log.Write($"{command} — {doc?.Title} {doc?.PathName}");
            return log;
        }

        public void Write(string message)
        {
            writer?.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {(string.IsNullOrEmpty(Phase) ? string.Empty : "[" + Phase + "] ")}{message}");
        }

        public void Error(string message, Exception exception)
        {
            Write($"{message} {exception?.GetType().Name}: {exception?.Message}{Environment.NewLine}{exception?.StackTrace}");
        }

        /// <summary>The element about to be read: its id, category and name.</summary>
        public void Element(Element element)
        {
            Write($"ID={element.Id} {element.Category?.Name} {element.Name}");
        }

        public void Loops(string title, IEnumerable<CurveLoop> loops)
        {
            List<CurveLoop> list = loops?.ToList() ?? new List<CurveLoop>();
            Write($"{title} {list.Count}");
            for (int i = 0; i < list.Count; i++)
                Write($"  #{i}: " + string.Join(" → ", list[i].Select(c => $"{c.GetType().Name}({Point(c.GetEndPoint(0))}–{Point(c.GetEndPoint(1))})")));
        }

        /// <summary>A length in feet written in millimetres.</summary>
        public static string Mm(double feet)
        {
            return UnitBaseUtils.FtToMm(feet).ToString("0.#", CultureInfo.InvariantCulture) + "mm";
        }

        /// <summary>A point written in millimetres.</summary>
        public static string Point(XYZ point)
        {
            return point == null ? "null" : string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#}, {2:0.#})",
                UnitBaseUtils.FtToMm(point.X), UnitBaseUtils.FtToMm(point.Y), UnitBaseUtils.FtToMm(point.Z));
        }

        /// <summary>A direction written as it is.</summary>
        public static string Vector(XYZ vector)
        {
            return vector == null ? "null" : string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", vector.X, vector.Y, vector.Z);
        }

        public void Dispose()
        {
            writer?.Dispose();
            writer = null;
        }
    }
}
