/*
 * Drives a scanner through a driver library by sending hand-built XML task strings and picking
 * values out of the replies with plain substring search. Open starts an interface and then a
 * session, reading the model and serial number into WizardData. Close undoes whichever of those
 * two steps its flags say succeeded, then closes the driver. ScanImage sends its tasks over the
 * same driver: it configures and starts a scan, polls for a front and then a rear image, saves
 * each to a temp JPEG and joins them side by side into one preview file. Every task goes through
 * SendTask, which turns the reply's status element into an OsXmlTask.Status.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Velneto.LorsaTix.OS;
using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.Xml;

namespace Velneto.LorsaTix.SetupWizard
{
    /// <summary>
    /// Provides minimal access to the scanner interface library.
    /// </summary>
    public class WizardScanner
    {
        /// <summary>
        /// Creates the scanner wrapper.
        /// </summary>
        public WizardScanner()
        {
            // Only builds the driver wrapper; nothing is opened until Open runs, so a Close before
            // Open only calls the driver's Close.
            _driverdll = new DriverDll();
        }

        #region scanner interface
        /// <summary>
        /// Opens the scanner and retrieves the serial number.
        /// </summary>
        public OsXmlTask.Status Open()
        {
            // Closing first ends any session and interface left from an earlier Open, so a second
            // Open starts from a closed driver instead of stacking sessions.
            Close();
            _interfaceOpen = false;
            _sessionBegin = false;

            // If the driver library cannot be opened no task is sent; Close still runs so the
            // driver is closed on this failure path as on the others.
            if (!_driverdll.Open())
            {
                Close();
                return OsXmlTask.Status.Fail;
            }

            String task;
            // With a simulated model the bytes attribute is 579 plus the model text length,
            // appended after 17 zeros; a five-character model gives 584, and the attribute stays
            // 20 digits wide while the sum has three digits.
            if (!string.IsNullOrEmpty(WizardData.SimModel))
            {
                task = "<task id='00000000000000000001' reply='00000000000000000000' bytes='00000000000000000" +
                    (579 + WizardData.SimModel.Length).ToString() + "'>\n";
            }
            else
            {
                task = "<task id='00000000000000000001' reply='00000000000000000000' bytes='00000000000000000580'>\n";
            }
            task += "    <interfaceopen>\n" +
                "        <callername>setupwizard</callername>\n" +
                "        <versioncallername>0.0</versioncallername>\n" +
                "        <debug>\n" +
                "            <logging>off</logging>\n" +
                "            <logginglevel>0</logginglevel>\n" +
                "            <imagesfromscanner>off</imagesfromscanner>\n" +
                "            <imagestoapp>on</imagestoapp>\n" +
                "        </debug>\n" +
                "        <simulate>\n";
            // Simulation is switched on only when WizardData.SimModel is non-empty, and the model
            // text is then placed verbatim inside simmodel.
            if (!string.IsNullOrEmpty(WizardData.SimModel))
            {
                task +=
                    "            <simulation>true</simulation>\n" +
                    "            <simmodel>" + WizardData.SimModel + "</simmodel>\n";
            }
            else
            {
                task +=
                    "            <simulation>false</simulation>\n" +
                    "            <simmodel></simmodel>\n";
            }
            task +=
                "            <simflag>\n" +
                "            </simflag>\n" +
                "        </simulate>\n" +
                "        <usenomedia>true</usenomedia>\n" +
                "    </interfaceopen>\n" +
                "</task>";
            OsXmlTask.Status status;
            // The interfaceopen reply is discarded; only its status decides whether to go on.
            status = SendTask(task);
            if (status != OsXmlTask.Status.Success)
            {
                Close();
                return status;
            }
            // Set only after success, so Close sends interfaceclose only for an interface that
            // opened; the failure branch above ran Close while the flag was still false.
            _interfaceOpen = true;

            task =
                "<task id='00000000000000000002' reply='00000000000000000000' bytes='00000000000000000377'>\n" +
                "    <sessionbegin>\n" +
                "        <monitorbuttonevents>false</monitorbuttonevents>\n" +
                "        <language>auto</language>\n" +
                "        <ui>twaingui</ui>\n" +
                "        <skipresourceunlock>true</skipresourceunlock>\n" +
                "        <setsupport>\n" +
                "        </setsupport>\n" +
                "    </sessionbegin>\n" +
                "</task>";
            // Starting from an empty string rather than null makes SendTask copy the reply back
            // into this variable.
            String reply = "";
            status = SendTask(task, ref reply);
            if (status != OsXmlTask.Status.Success)
            {
                Close();
                return status;
            }
            // From here Close must also send sessionend, which it does before interfaceclose.
            _sessionBegin = true;

            // get model number
            reply = XmlGetValue(reply, "reportinquiry", "???");
            // The reply is now narrowed to its reportinquiry element; if that element is missing
            // the text is ??? and this loop never runs.
            int index = reply.IndexOf("<string>");
            while (index >= 0)
            {
                // XmlGetValue returns the first string element still left in reply, so the loop
                // advances by cutting that element off rather than by tracking a position.
                String item = XmlGetValue(reply, "string", "???");
                if (XmlGetValue(item, "id", "???") == "model")
                {
                    // If the element has no value tag the current setting is the default and stays
                    // unchanged.
                    WizardData.SettingModelNumber = XmlGetValue(item, "value", WizardData.SettingModelNumber);
                    break;
                }
                // The 17 skipped characters are the 8 of <string> plus the 9 of </string>, so
                // starting from index the cut lands just after the element's closing tag.
                reply = reply.Substring(index + item.Length + 17);
                index = reply.IndexOf("<string>");
            }

            // get serial number
            task =
                "<task id='00000000000000000003' reply='00000000000000000000' bytes='00000000000000000149'>\n" +
                "    <get>\n" +
                "        <id>serialnumber</id>\n" +
                "    </get>\n" +
                "</task>";
            // The serial number query is optional: a failing status leaves SettingSerialNumber as
            // it was and Open still returns Success.
            reply = "";
            status = SendTask(task, ref reply);
            if (status == OsXmlTask.Status.Success)
            {
                // The serial number is the valuecurrent inside reportstring; a missing
                // reportstring gives ???, which then yields the existing setting as default.
                reply = XmlGetValue(reply, "reportstring", "???");
                WizardData.SettingSerialNumber = XmlGetValue(reply, "valuecurrent", WizardData.SettingSerialNumber);
            }

            // The logged values may still be the earlier WizardData settings if neither reply
            // supplied them.
            OsLog.WriteDebugMessage(
                "Scanner.Open: m=" + WizardData.SettingModelNumber +
                ",sn=" + WizardData.SettingSerialNumber,
                OsLogEventLevel.SysDebugInfo);

            return OsXmlTask.Status.Success;
        }

        /// <summary>
        /// Closes the scanner.
        /// </summary>
        public void Close()
        {
            // end and/or terminate
            if (_sessionBegin)
            {
                // The session is ended before the interface is closed, the reverse of Open; both
                // statuses are ignored, so the flags are cleared even when a task reports failure.
                SendTask(
                    "<task id='00000000000000000011' reply='00000000000000000000' bytes='00000000000000000128'>\n" +
                    "    <sessionend>\n" +
                    "    </sessionend>\n" +
                    "</task>");
                _sessionBegin = false;
            }
            if (_interfaceOpen)
            {
                SendTask(
                    "<task id='00000000000000000011' reply='00000000000000000000' bytes='00000000000000000136'>\n" +
                    "    <interfaceclose>\n" +
                    "    </interfaceclose>\n" +
                    "</task>");
                _interfaceOpen = false;
            }
            // The driver is closed unconditionally, including when Open failed before any task was
            // sent.
            _driverdll.Close();
        }

        /// <summary>
        /// Scans a new image.
        /// </summary>
        public OsXmlTask.Status ScanImage(ref String file)
        {
            String temp;
            uint size = 0;
            // CreateTempFile returns null when it fails, so all three paths are checked before the
            // scanner is touched.
            String frontImage = CreateTempFile("front");
            String rearImage = CreateTempFile("rear");
            String combinedImage = CreateTempFile("both");
            if (frontImage == null || rearImage == null || combinedImage == null)
            {
                // DeleteTempFile skips null paths, so all three can be passed here whichever one
                // failed.
                DeleteTempFile(frontImage);
                DeleteTempFile(rearImage);
                DeleteTempFile(combinedImage);
                return OsXmlTask.Status.Fail;
            }

            // start the scan
            OsXmlTask.Status status = ScanBegin();
            // If setup or scanbegin fails ScanEnd is not sent here; only the temp files are
            // removed.
            if (status != OsXmlTask.Status.Success)
            {
                DeleteTempFile(frontImage);
                DeleteTempFile(rearImage);
                DeleteTempFile(combinedImage);
                return status;
            }

            // get the front image
            while (true)
            {
                // Busy and NoImageReady retry immediately with no delay or limit, so this loop
                // keeps polling for as long as the driver answers that way.
                status = GetOutput(out temp, out size);
                if (status == OsXmlTask.Status.Busy || status == OsXmlTask.Status.NoImageReady)
                {
                    continue;
                }
                // Any other non-success status ends the scan and is passed back to the caller
                // unchanged.
                if (status != OsXmlTask.Status.Success)
                {
                    OsLog.WriteDebugMessage("   unexpected status (front): " + status.ToString(), OsLogEventLevel.SysDebugInfo);
                    DeleteTempFile(frontImage);
                    DeleteTempFile(rearImage);
                    DeleteTempFile(combinedImage);
                    ScanEnd();
                    return status;
                }
                // The reply's driver file name and size go to SaveImage together with the front
                // temp path.
                if (!_driverdll.SaveImage(frontImage, temp, size))
                {
                    OsLog.WriteDebugMessage("   unable to save front image: " + frontImage + " (" + temp + ")", OsLogEventLevel.SysDebugInfo);
                    DeleteTempFile(frontImage);
                    DeleteTempFile(rearImage);
                    DeleteTempFile(combinedImage);
                    ScanEnd();
                    return OsXmlTask.Status.Fail;
                }
                // Only one image is taken here; the next GetOutput result is treated as the rear
                // side.
                break;
            }

            // get the rear image
            while (true)
            {
                // The second image reported is written to the rear temp file, with the same retry
                // and failure handling as the front.
                status = GetOutput(out temp, out size);
                if (status == OsXmlTask.Status.Busy || status == OsXmlTask.Status.NoImageReady)
                {
                    continue;
                }
                if (status != OsXmlTask.Status.Success)
                {
                    OsLog.WriteDebugMessage("   unexpected status (rear): " + status.ToString(), OsLogEventLevel.SysDebugInfo);
                    DeleteTempFile(frontImage);
                    DeleteTempFile(rearImage);
                    DeleteTempFile(combinedImage);
                    ScanEnd();
                    return status;
                }
                if (!_driverdll.SaveImage(rearImage, temp, size))
                {
                    OsLog.WriteDebugMessage("   unable to save rear image: " + rearImage + " (" + temp + ")", OsLogEventLevel.SysDebugInfo);
                    DeleteTempFile(frontImage);
                    DeleteTempFile(rearImage);
                    DeleteTempFile(combinedImage);
                    ScanEnd();
                    return OsXmlTask.Status.Fail;
                }
                break;
            }

            // ScanEnd is sent once both sides are saved, before the combining step and whatever
            // its result.
            ScanEnd();

            // combine images
            if (!CombineImages(frontImage, rearImage, combinedImage))
            {
                // When Fail is returned here, file keeps its incoming value.
                OsLog.WriteDebugMessage("   unable to create combined image", OsLogEventLevel.SysDebugInfo);
                return OsXmlTask.Status.Fail;
            }
            // Only the combined image is kept; the caller receives its path and the file stays on
            // disk.
            DeleteTempFile(frontImage);
            DeleteTempFile(rearImage);
            file = combinedImage;
            return OsXmlTask.Status.Success;
        }

        /// <summary>
        /// Combines two images for the preview.
        /// </summary>
        private bool CombineImages(String imageFront, String imageRear, String imageCombined)
        {
            Bitmap bitmapFront = null;
            Bitmap bitmapRear = null;
            Bitmap bitmap = null;
            Point pointFront = new Point(0, 0);
            Point pointRear = new Point(0, 0);
            // The margin is a quarter of the resolution in each direction, a quarter inch at the
            // image's dots per inch; at 200 dpi it is 50 pixels.
            const float marginFraction = 0.25f;

            float dpiX = 0.0f;
            float dpiY = 0.0f;
            int height = 0;
            int width = 0;

            try
            {
                // A missing or empty front path is skipped, which leaves a rear-only layout
                // possible.
                if (!String.IsNullOrEmpty(imageFront) &&
                    File.Exists(imageFront))
                {
                    bitmapFront = new Bitmap(imageFront);
                    // Example: a 1700 x 2200 front at 200 dpi gives margin 50, rear X of 50 + 1700
                    // + 50 = 1800 and a canvas of 1800 x 2300 so far, a margin on each side of the
                    // image.
                    pointFront.X = (int)(marginFraction * bitmapFront.HorizontalResolution);
                    pointFront.Y = (int)(marginFraction * bitmapFront.VerticalResolution);
                    pointRear.X = 2 * pointFront.X + bitmapFront.Width;
                    pointRear.Y = pointFront.Y;
                    height = bitmapFront.Height + 2 * pointFront.Y;
                    width = bitmapFront.Width + 2 * pointFront.X;
                    dpiX = bitmapFront.HorizontalResolution;
                    dpiY = bitmapFront.VerticalResolution;
                }

                if (!String.IsNullOrEmpty(imageRear) &&
                    File.Exists(imageRear))
                {
                    bitmapRear = new Bitmap(imageRear);
                    // With both sides the rear sits right of the front after one more margin, the
                    // height grows only if the rear is taller, and the margins stay those computed
                    // from the front's resolution.
                    if (bitmapFront != null)
                    {
                        // The output resolution takes the rear's values, overwriting the front's.
                        dpiX = bitmapRear.HorizontalResolution;
                        dpiY = bitmapRear.VerticalResolution;
                        if (bitmapRear.Height > bitmapFront.Height)
                        {
                            height = bitmapRear.Height + 2 * pointFront.Y;
                        }
                        // Continuing the example, a 1700-wide rear adds 1700 + 50, giving a
                        // 3550-wide canvas.
                        width += bitmapRear.Width + pointFront.X;
                    }
                    else
                    {
                        // Rear only: its own resolution gives the margin and the canvas is sized
                        // around it alone.
                        pointRear.X = (int)(marginFraction * bitmapRear.HorizontalResolution);
                        pointRear.Y = (int)(marginFraction * bitmapRear.VerticalResolution);
                        height = bitmapRear.Height + 2 * pointRear.Y;
                        width = bitmapRear.Width + 2 * pointRear.X;
                        dpiX = bitmapRear.HorizontalResolution;
                        dpiY = bitmapRear.VerticalResolution;
                    }
                }

                // If neither file existed, width and height are still 0, so the Bitmap constructor
                // throws and the catch returns false.
                bitmap = new Bitmap(width, height);
                bitmap.SetResolution(dpiX, dpiY);

                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    // The canvas is filled white first, so the margins and the space below a
                    // shorter image are white in the JPEG.
                    graphics.Clear(Color.White);
                    if (bitmapFront != null)
                    {
                        graphics.DrawImage(bitmapFront, pointFront);
                        // A Bitmap loaded from a file keeps that file locked, so disposing right
                        // after drawing lets ScanImage delete the source afterwards; nulling keeps
                        // the catch from disposing it again.
                        bitmapFront.Dispose();
                        bitmapFront = null;
                    }
                    if (bitmapRear != null)
                    {
                        graphics.DrawImage(bitmapRear, pointRear);
                        bitmapRear.Dispose();
                        bitmapRear = null;
                    }
                }
                bitmap.Save(imageCombined, System.Drawing.Imaging.ImageFormat.Jpeg);
                bitmap.Dispose();
                bitmap = null;
            }
            catch (Exception e)
            {
                // Whichever step threw, each bitmap still set is disposed; those already disposed
                // in the try were nulled and are skipped.
                if (bitmapFront != null) { bitmapFront.Dispose(); bitmapFront = null; }
                if (bitmapRear != null) { bitmapRear.Dispose(); bitmapRear = null; }
                if (bitmap != null) { bitmap.Dispose(); }
                OsLog.WriteDebugMessage("   exception creating combined image: " + e.Message, OsLogEventLevel.SysDebugInfo);
                return false;
            }

            return true;
        }
        #endregion

        #region private helpers
        /// <summary>
        /// Gets a temporary image file in the log folder.
        /// </summary>
        private String CreateTempFile(String imageName)
        {
            try
            {
                // The name passed to OsCfg.GetLogFile is imageName plus .jpg; any exception is
                // logged and turned into the null that ScanImage checks.
                String temp = OsCfg.GetLogFile(imageName + ".jpg", true);
                OsLog.WriteDebugMessage("   temp image file: " + temp, OsLogEventLevel.SysDebugInfo);
                return temp;
            }
            catch (Exception e)
            {
                OsLog.WriteMessage("    exception creating temp file: " + e.Message, OsLogEventLevel.SysDebugInfo);
            }
            return null;
        }

        /// <summary>
        /// Deletes a temporary file if it is not null.
        /// </summary>
        private void DeleteTempFile(String file)
        {
            // Null or empty paths are ignored and a failed delete is only logged, so one failed
            // delete does not stop the remaining cleanup calls.
            if (!String.IsNullOrEmpty(file))
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception e)
                {
                    OsLog.WriteMessage("    exception deleting temp file: " + e.Message, OsLogEventLevel.SysDebugInfo);
                }
            }
        }

        /// <summary>
        /// Gets output from the scanner. The image file is put into a temp file.
        /// </summary>
        private OsXmlTask.Status GetOutput(out String imageFile, out uint imageSize)
        {
            String reply = "";
            // Out parameters must be assigned on every return, so the early failure return hands
            // back an empty name and size 0.
            imageFile = "";
            imageSize = 0;
            String task =
                "<task id='00000000000000000011' reply='00000000000000000000' bytes='00000000000000000126'>\n" +
                "    <getoutput>\n" +
                "    </getoutput>\n" +
                "</task>";
            OsXmlTask.Status status;
            status = SendTask(task, ref reply);
            if (status != OsXmlTask.Status.Success)
            {
                return status;
            }

            // A missing imagefilename yields ??? as the name; a missing or non-numeric imagesize
            // becomes 0 through the catch, since uint.Parse throws on ???.
            imageFile = XmlGetValue(reply, "imagefilename", "???");
            try
            {
                imageSize = uint.Parse(XmlGetValue(reply, "imagesize", "???"));
            }
            catch
            {
                imageSize = 0;
            }
            // Success is returned whenever the task status was Success, even if the name or size
            // could not be read.
            return OsXmlTask.Status.Success;
        }

        /// <summary>
        /// Sets up the scanner and starts the scan.
        /// </summary>
        private OsXmlTask.Status ScanBegin()
        {
            // Setup is a fixed chain of tasks sent in order; the first failing status is returned
            // at once and the later settings and scanbegin are not sent.
            String task =
                "<task id='00000000000000000011' reply='00000000000000000000' bytes='00000000000000000114'>\n" +
                "    <reset>\n" +
                "    </reset>\n" +
                "</task>";
            OsXmlTask.Status status;
            status = SendTask(task);
            if (status != OsXmlTask.Status.Success)
            {
                return status;
            }

            task =
                "<task id='00000000000000000011' reply='00000000000000000000' bytes='00000000000000000169'>\n" +
                "    <set>\n" +
                "        <id>papersource</id>\n" +
                "        <valuecurrent>adf</valuecurrent>\n" +
                "    </set>\n" +
                "</task>";
            status = SendTask(task);
            // BadValue is tolerated for the paper source only, so a scanner that rejects adf still
            // goes on to the remaining settings.
            if (status != OsXmlTask.Status.Success && status != OsXmlTask.Status.BadValue)
            {
                return status;
            }

            task =
                "<task id='00000000000000000011' reply='00000000000000000000' bytes='00000000000000000169'>\n" +
                "    <set>\n" +
                "        <id>sheetcount</id>\n" +
                "        <valuecurrent>1</valuecurrent>\n" +
                "    </set>\n" +
                "</task>";
            status = SendTask(task);
            if (status != OsXmlTask.Status.Success)
            {
                return status;
            }

            // Both a front and a rear colour window are enabled, matching the two images ScanImage
            // waits for.
            task =
                "<task id='00000000000000000013' reply='00000000000000000000' bytes='00000000000000000225'>\n" +
                "    <set>\n" +
                "        <id>windowenabledlist</id>\n" +
                "        <list>\n" +
                "            <value>frontcolor_00</value>\n" +
                "            <value>rearcolor_00</value>\n" +
                "        </list>\n" +
                "    </set>\n" +
                "</task>";
            status = SendTask(task);
            if (status != OsXmlTask.Status.Success)
            {
                return status;
            }

            task =
                "<task id='00000000000000000021' reply='00000000000000000000' bytes='00000000000000000180'>\n" +
                "    <set>\n" +
                "        <id>windowtag</id>\n" +
                "        <valuecurrent>frontcolor_00</valuecurrent>\n" +
                "    </set>\n" +
                "</task>";
            status = SendTask(task);
            if (status != OsXmlTask.Status.Success)
            {
                return status;
            }

            task =
                "<task id='00000000000000000011' reply='00000000000000000000' bytes='00000000000000000175'>\n" +
                "    <set>\n" +
                "        <id>imageformat</id>\n" +
                "        <valuecurrent>rgb_24</valuecurrent>\n" +
                "    </set>\n" +
                "</task>";
            status = SendTask(task);
            if (status != OsXmlTask.Status.Success)
            {
                return status;
            }

            task =
                "<task id='00000000000000000011' reply='00000000000000000000' bytes='00000000000000000175'>\n" +
                "    <set>\n" +
                "        <id>compressionmode</id>\n" +
                "        <valuecurrent>jpeg</valuecurrent>\n" +
                "    </set>\n" +
                "</task>";
            status = SendTask(task);
            if (status != OsXmlTask.Status.Success)
            {
                return status;
            }

            // The scan starts only after every setting above succeeded.
            task =
                "<task id='00000000000000000011' reply='00000000000000000000' bytes='00000000000000000126'>\n" +
                "    <scanbegin>\n" +
                "        <useendofsheet>true</useendofsheet>\n" +
                "    </scanbegin>\n" +
                "</task>";
            status = SendTask(task);
            if (status != OsXmlTask.Status.Success)
            {
                return status;
            }

            return OsXmlTask.Status.Success;
        }

        /// <summary>
        /// Ends the scan session.
        /// </summary>
        private void ScanEnd()
        {
            String task =
                "<task id='00000000000000000011' reply='00000000000000000000' bytes='00000000000000000122'>\n" +
                "    <scanend>\n" +
                "    </scanend>\n" +
                "</task>";
            // The status is ignored, since ScanEnd also runs on failure paths where the scan has
            // already gone wrong.
            SendTask(task);
        }

        /// <summary>
        /// Sends a task synchronously.
        /// </summary>
        private OsXmlTask.Status SendTask(String task)
        {
            // A null reply tells the two-argument overload not to copy the reply back.
            String reply = null;
            return SendTask(task, ref reply);
        }

        /// <summary>
        /// Sends a task synchronously.
        /// The reply is only stored when the supplied reply is not null.
        /// </summary>
        private OsXmlTask.Status SendTask(String task, ref String reply)
        {
            // A null task returns Fail without calling the driver.
            if (task == null) { return OsXmlTask.Status.Fail; }
            String result = _driverdll.SendTask(task);
            // Callers opt in to receiving the reply by passing a non-null string, as Open and
            // GetOutput do with an empty one.
            if (reply != null)
            {
                reply = result;
            }
            // The status comes from the first status element of the reply; if none is found, ???
            // is handed to OsXmlTask.ToStatus.
            return OsXmlTask.ToStatus(XmlGetValue(result, "status", "???"));
        }

        /// <summary>
        /// Gets the text between '<tag>' and '</tag>' in an XML document.
        /// If not found then the default is returned.
        /// </summary>
        private static String XmlGetValue(String xml, String tag, String defaultVal = "???")
        {
            // if supplied as CDATA strip the wrapper
            String cdataBegin = "<![CDATA[";
            String cdataEnd = "]]>";

            // sanity check
            if (xml == null || tag == null ||
                !xml.Contains("<" + tag + ">") ||
                !xml.Contains("</" + tag + ">") ||
                xml.IndexOf("<" + tag + ">") >= xml.IndexOf("</" + tag + ">"))
            {
                // The default comes back for null input, a missing opening or closing tag, or a
                // first closing tag that comes before the first opening tag.
                return defaultVal;
            }

            // get the value between tags
            String value = xml.Remove(xml.IndexOf("</" + tag + ">"));
            // Cutting at the first closing tag, then past the first opening tag (the tag plus 2
            // for the brackets), leaves the text between; for tag id in <a><id>7</id></a> the
            // result is 7. Only tags written exactly as <tag>, without attributes, are found.
            value = value.Remove(0, value.IndexOf("<" + tag + ">") + tag.Length + 2);

            // remove CDATA wrapper
            if (value.StartsWith(cdataBegin))
            {
                // A value starting with <![CDATA[ loses those 9 characters and its last 3, the
                // length of ]]>, which are removed without being compared.
                value = value.Remove(0, cdataBegin.Length);
                value = value.Remove(value.Length - cdataEnd.Length, cdataEnd.Length);
            }

            return value;
        }
        #endregion

        /// <summary>
        /// Created once in the constructor and reused by every Open, Close and scan.
        /// </summary>
        private DriverDll _driverdll;
        /// <summary>
        /// This flag and _sessionBegin record which of Open's two steps succeeded, so Close sends
        /// only the matching end tasks.
        /// </summary>
        private bool _interfaceOpen;
        private bool _sessionBegin;
    }

}
