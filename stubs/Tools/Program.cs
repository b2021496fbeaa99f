// Stand-ins for SWFTools' pdf2swf, gif2swf, jpeg2swf and png2swf and for MPlayer's mencoder, which
// no registry serves here. One program, copied under each tool's name (Tools.targets); it reads
// the arguments as ConvertSourceFile passes them and hands the work to pdftoppm and ffmpeg.
// It exits non-zero and leaves no output when it cannot read its input.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Tools
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string input = null;
            List<KeyValuePair<string, string>> options = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "-t" || args[i] == "-S")
                    continue;   //pdf2swf's switches without a value
                if (args[i].StartsWith("-") && i + 1 < args.Length)
                    options.Add(new KeyValuePair<string, string>(args[i], args[++i]));
                else
                    input = Native(args[i]);
            }
            string output = Native(Option(options, "-o"));
            if (input == null || output == null || !File.Exists(input))
                return 1;
            switch (Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName))
            {
                case "pdf2swf":
                    return PdfToSwf(input, output);
                case "mencoder":
                    return ToFlv(input, output, options);
                default:
                    return Run("ffmpeg", "-v error -y -i \"" + input + "\" \"" + output + "\"", output);
            }
        }

        /// <summary>
        /// Each page of the PDF as a picture, then as a .swf; a % in output stands for the page number.
        /// </summary>
        private static int PdfToSwf(string input, string output)
        {
            string pages = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pages);
            try
            {
                int exit = Run("pdftoppm", "-png -r 96 \"" + input + "\" \"" + Path.Combine(pages, "page") + "\"", null);
                if (exit != 0)
                    return exit;
                string[] pictures = Directory.GetFiles(pages, "page-*.png");
                Array.Sort(pictures, (a, b) => PageNumber(a).CompareTo(PageNumber(b)));
                foreach (string picture in pictures)
                {
                    exit = Run("ffmpeg", "-v error -y -i \"" + picture + "\" \"" + output.Replace("%", PageNumber(picture).ToString()) + "\"", null);
                    if (exit != 0)
                        return exit;
                }
                return 0;
            }
            finally
            {
                Directory.Delete(pages, true);
            }
        }

        private static int PageNumber(string picture)
        {
            string name = Path.GetFileNameWithoutExtension(picture);
            return int.Parse(name.Substring(name.LastIndexOf('-') + 1));
        }

        /// <summary>
        /// mencoder's -vf scale, -lavcopts vbitrate and abitrate, -srate and -ofps, as ffmpeg's options for flv1 and mp3.
        /// </summary>
        private static int ToFlv(string input, string output, List<KeyValuePair<string, string>> options)
        {
            Dictionary<string, string> codec = options.Where(o => o.Key == "-lavcopts")
                .SelectMany(o => o.Value.Split(':')).Select(v => v.Split('=')).Where(v => v.Length == 2)
                .GroupBy(v => v[0]).ToDictionary(g => g.Key, g => g.First()[1]);
            string args = "-v error -y -i \"" + input + "\" -c:v flv1 -c:a libmp3lame";
            if (Option(options, "-vf") != null)
                args += " -vf " + Option(options, "-vf");
            if (codec.ContainsKey("vbitrate"))
                args += " -b:v " + codec["vbitrate"] + "k";
            if (codec.ContainsKey("abitrate"))
                args += " -b:a " + codec["abitrate"] + "k";
            if (Option(options, "-srate") != null)
                args += " -ar " + Option(options, "-srate");
            if (Option(options, "-ofps") != null)
                args += " -r " + Option(options, "-ofps");
            return Run("ffmpeg", args + " -f flv \"" + output + "\"", output);
        }

        private static string Option(List<KeyValuePair<string, string>> options, string name)
        {
            return options.Where(o => o.Key == name).Select(o => o.Value).FirstOrDefault();
        }

        /// <summary>
        /// Runs the program; when it fails, output (if given) is removed.
        /// </summary>
        private static int Run(string program, string args, string output)
        {
            ProcessStartInfo info = new ProcessStartInfo(program, args);
            info.UseShellExecute = false;
            using (Process process = Process.Start(info))
            {
                process.WaitForExit();
                if (process.ExitCode != 0 && output != null && File.Exists(output))
                    File.Delete(output);
                return process.ExitCode;
            }
        }

        /// <summary>
        /// The path as programs of this system take it.
        /// </summary>
        private static string Native(string path)
        {
            return path == null || Path.DirectorySeparatorChar != '/' ? path : path.Replace('\\', '/');
        }
    }
}
