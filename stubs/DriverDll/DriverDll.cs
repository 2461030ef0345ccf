// Stand-in for the scanner's interface library (a device driver that is not part of this
// project). It answers each XML task that WizardScanner sends, and "scans" one sheet from the page
// images in the folder that the environment variable SETUPWIZARD_SCANNER names: the first image
// file by name is the front, the second the rear. No such folder means no scanner; a folder with no
// image files means no paper; a file named "busy" in it makes the scanner busy. The model is the
// task's simmodel when given, otherwise the folder's name; the serial number is made from the
// folder's path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Velneto.LorsaTix.SetupWizard
{
    public class DriverDll
    {
        public bool Open()
        {
            _folder = Environment.GetEnvironmentVariable("SETUPWIZARD_SCANNER");
            return !String.IsNullOrEmpty(_folder) && Directory.Exists(_folder);
        }

        public void Close()
        {
            _pages.Clear();
        }

        /// <summary>
        /// Carries out a task and returns the reply, whose &lt;status&gt; tells how it went.
        /// </summary>
        public String SendTask(String task)
        {
            if (!Directory.Exists(_folder ?? ""))
            {
                return Reply("fail");
            }
            switch (TaskName(task))
            {
                case "interfaceopen":
                    if (File.Exists(Path.Combine(_folder, "busy")))
                    {
                        return Reply("busy");
                    }
                    _model = Value(task, "simmodel");
                    if (String.IsNullOrEmpty(_model))
                    {
                        _model = new DirectoryInfo(_folder).Name;
                    }
                    return Reply("success");
                case "sessionbegin":
                    return Reply("success", "<reportinquiry><string><id>vendor</id><value>Velneto</value></string>" +
                        "<string><id>model</id><value>" + _model + "</value></string></reportinquiry>");
                case "get":
                    if (Value(task, "id") != "serialnumber")
                    {
                        return Reply("badvalue");
                    }
                    uint hash = 2166136261;
                    foreach (char c in Path.GetFullPath(_folder))
                    {
                        hash = (hash ^ c) * 16777619;
                    }
                    return Reply("success", "<reportstring><id>serialnumber</id><valuecurrent>SN" + hash.ToString("X8") + "</valuecurrent></reportstring>");
                case "scanbegin":
                    _pages = Directory.GetFiles(_folder)
                        .Where(f => new[] { ".jpg", ".jpeg", ".png", ".bmp", ".tif", ".tiff" }.Contains(Path.GetExtension(f).ToLowerInvariant()))
                        .OrderBy(f => f, StringComparer.Ordinal).Take(2).ToList();
                    return Reply(_pages.Count == 0 ? "nomedia" : "success");
                case "getoutput":
                    if (_pages.Count == 0)
                    {
                        return Reply("fail");
                    }
                    String page = _pages[0];
                    _pages.RemoveAt(0);
                    return Reply("success", "<imagefilename>" + page + "</imagefilename><imagesize>" + new FileInfo(page).Length + "</imagesize>");
                case "interfaceclose":
                case "sessionend":
                case "reset":
                case "set":
                case "scanend":
                    return Reply("success");
                default:
                    return Reply("fail");
            }
        }

        /// <summary>
        /// Copies a page image that getoutput named to the file; false when it is not there whole.
        /// </summary>
        public bool SaveImage(String file, String temp, uint size)
        {
            try
            {
                if (new FileInfo(temp).Length != size)
                {
                    return false;
                }
                File.Copy(temp, file, true);
                return true;
            }
            catch
            {
                return false;
            }
        }

        static String Reply(String status, String body = "")
        {
            return "<reply><status>" + status + "</status>" + body + "</reply>";
        }

        /// <summary>
        /// The name of the first element inside the task element.
        /// </summary>
        static String TaskName(String task)
        {
            int start = task.IndexOf('<', task.IndexOf('>') + 1) + 1;
            int end = task.IndexOfAny(new[] { '>', ' ', '/' }, start);
            return start > 0 && end > start ? task.Substring(start, end - start) : "";
        }

        static String Value(String task, String tag)
        {
            int start = task.IndexOf("<" + tag + ">");
            int end = task.IndexOf("</" + tag + ">");
            return start >= 0 && end > start ? task.Substring(start + tag.Length + 2, end - start - tag.Length - 2) : "";
        }

        private String _folder;
        private String _model = "";
        private List<String> _pages = new List<String>();
    }
}
