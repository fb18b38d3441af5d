// Stand-in for the chip vendor's FPPA IDE ("FPPA IDE.exe"), the host program that opens and builds
// the project BLDC_CTRL1 generates, and for the programmer behind it. Neither is rebuilt: this
// program only answers the three calls BLDC_CTRL1 makes, so its generate commands can run.
//   -a <prj>      "build": checks that every file named under [LINKS] and [HEAD] of the .PRJ is
//                 beside it (names compared ignoring case), then writes <name>.ERR ending in
//                 "Success.." and a <name>.PDK that lists the files it took (no firmware image),
//                 or an .ERR that names each missing file.
//   -c <prj>      "open": prints the project's files.
//   WRT "SERIAL"  "send to the programmer": no programmer is attached, so Pgm_Cnt.LOG beside this
//                 exe gets the line 0xFFFFFFFF 0x0000 0x100.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FppaIde
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "-a")
            {
                return Build(args[1]);
            }
            if (args.Length == 2 && args[0] == "-c")
            {
                ProjectFiles(args[1]).ForEach(Console.WriteLine);
                return 0;
            }
            if (args.Length >= 1 && args[0].Equals("WRT", StringComparison.OrdinalIgnoreCase))
            {
                File.WriteAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Pgm_Cnt.LOG"), new[] { "0xFFFFFFFF 0x0000 0x100" });
                Console.WriteLine("No programmer attached.");
                return 1;
            }
            Console.WriteLine("usage: \"FPPA IDE\" -a <prj> | -c <prj> | WRT \"SERIAL\"");
            return 2;
        }

        /// <summary>
        /// The files named under [LINKS] and [HEAD], one "~name" line each.
        /// </summary>
        private static List<string> ProjectFiles(string prj)
        {
            var files = new List<string>();
            string section = "";
            foreach (string raw in File.ReadAllLines(prj))
            {
                string line = raw.Trim();
                if (line.StartsWith("["))
                {
                    section = line;
                }
                else if ((section == "[LINKS]" || section == "[HEAD]") && line.StartsWith("~"))
                {
                    files.Add(line.Substring(1));
                }
            }
            return files;
        }

        private static int Build(string prj)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(prj));
            var present = new HashSet<string>(Directory.GetFiles(folder).Select(Path.GetFileName), StringComparer.OrdinalIgnoreCase);
            List<string> files = ProjectFiles(prj);
            List<string> missing = files.Where(f => !present.Contains(f)).ToList();

            var err = new List<string> { "Build " + Path.GetFileName(prj) };
            if (missing.Count == 0)
            {
                err.AddRange(files);
                err.Add("Success..");
                var pdk = new List<string> { "PDK stand-in for " + Path.GetFileName(prj) + ": no firmware image, only the files taken" };
                pdk.AddRange(files);
                File.WriteAllLines(Path.ChangeExtension(prj, ".PDK"), pdk);
            }
            else
            {
                err.AddRange(missing.Select(f => "Error: " + f + " not found"));
                err.Add(missing.Count + " error(s)");
            }
            File.WriteAllLines(Path.ChangeExtension(prj, ".ERR"), err);
            Console.WriteLine(err.Last());
            return missing.Count == 0 ? 0 : 1;
        }
    }
}
