using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Velneto.LorsaTix.OS.Logging;
using System.Xml;
using Velneto.LorsaTix.OS;

namespace Velneto.LorsaTix.SetupWizard
{
    public class WizardXml
    {
        #region WizardXml

        /// <summary>
        /// Each file path is kept once so repeated failures on the same file add only one line to
        /// the error message; static, so it is shared by every caller for the life of the process.
        /// </summary>
        private static List<string> _errorForFile = new List<string>();
        /// <summary>
        /// Accumulated text for GetError; lines are joined with "\n" and it is only emptied by
        /// GetError with clear set.
        /// </summary>
        private static string _errorMessage = "";

        /// <summary>
        /// Root element expected at depth 0 in every wizard XML file; the match is case sensitive,
        /// so "SetupWizard" would not be found.
        /// </summary>
        private const string _outerTag = "setupwizard";

        public WizardXml()
        {

        }
        
        /// <summary>
        /// Selects how ReadSection reads each depth-2 element of a section and how many strings
        /// each record holds: ImageOnly 1, ImageNumAndLabel 2, Model 5, PathAndInstall 3.
        /// </summary>
        public enum WizardXmlType
        {
            ImageOnly,      // <image num="5">
            ImageNumAndLabel,// <image num="0" label="We have the data">
            Model,          // <model num="0" label="ServerScribe 5190">
            PathAndInstall  // <PCControlPath Path="C:\Program Files\Velneto\PCControl\" Install="2">
        }

        /// <summary>
        /// This will, return a list of List of strings that has 2 items in it
        /// for a record.  in <image> tag there are 2 fields in the tag for image,
        /// they points to value "num", and "label".  for example: <img num="1" label="Hello">
        /// will be placed in List["1", "Hello"]
        /// 
        /// <image num> is required
        /// </summary>
        /// <param name="file"></param>
        /// <param name="section"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static List<List<string>> ReadSection(string file, string section, WizardXmlType type, string outerTag = _outerTag)
        {
            List<List<string>> list = new List<List<string>>();

            // A null or missing file is recorded with AddError and gives an empty list rather than
            // an exception.
            if (file == null || !File.Exists(file))
            {
                OsLog.WriteMessage("   XML file not found: " + file);
                AddError(file);
                return list;
            }

            XmlTextReader reader = null;
            try
            {
                reader = new XmlTextReader(file);
                // No resolver, so external DTDs and entities named in the file are not fetched
                // while reading.
                reader.XmlResolver = null;
                bool bNeedToFindSection = true;
                bool ok = false;

                // find out tag <SetupWizard>
                while (reader.Read())
                {
                    // Only the root element counts; an element with the same name further down is
                    // skipped.
                    if (reader.Depth == 0 && reader.NodeType == XmlNodeType.Element && reader.Name == outerTag)
                    {
                        bNeedToFindSection = false;
                        OsLog.WriteDebugMessage("   found correct outertag");
                        break;
                    }
                }

                // A missing root is treated as a broken file and is reported to the user, unlike a
                // missing section below.
                if (bNeedToFindSection)
                {
                    OsLog.WriteMessage("   <" + outerTag + "> outertag not found in XML file: " + file);
                    AddError(file);
                    reader.Close();
                    return list;
                }

                // search for XML <section>
                bNeedToFindSection = false;
                // Only a direct child of the root matches; the first one with this name wins and
                // any later duplicates are never read.
                while (reader.Read())
                {
                    if (reader.Depth == 1 && reader.NodeType == XmlNodeType.Element && reader.Name == section)
                    {
                        bNeedToFindSection = true;
                        OsLog.WriteDebugMessage("   found XML section: " + section);
                        break;
                    }
                }

                // A missing section is normal and is not added to the error list; the caller just
                // gets an empty list.
                if (!bNeedToFindSection || reader.IsEmptyElement)
                {
                    OsLog.WriteDebugMessage("   No items found in XML for section: " + section);
                    reader.Close();
                    return list;
                }


                // read the XML section
                string label;
                string num = label = "";

                // Reads forward until this section's end tag; an empty element such as <section/>
                // has no end tag and was taken as an empty section above.
                while (reader.Read())
                {
                    // end of section
                    if (reader.Depth == 1 && reader.NodeType == XmlNodeType.EndElement && reader.Name == section)
                    {
                        OsLog.WriteDebugMessage("   at end of XML section: " + section);
                        break;
                    }
                        
                    // Reset for each node so that only items accepted by the switch below skip the
                    // "invalid item" log.
                    ok = false;
                            
                    switch (type)
                    {
                        case WizardXmlType.ImageOnly:

                            // Attributes, text, whitespace and deeper children are passed over
                            // with continue, which also skips the invalid-item log.
                            if (reader.Depth != 2 || reader.NodeType != XmlNodeType.Element)
                                continue;         // done with this line

                            if (reader.Name != "image")
                            {
                                OsLog.WriteDebugMessage("   not an 'image' tag: " + reader.Name);
                                continue;
                            }

                            // <image num="1">
                            num = reader.GetAttribute("num");

                            // An image without a non-empty num is dropped and logged as invalid;
                            // extra attributes are allowed.
                            if (reader.AttributeCount >= 1 && !String.IsNullOrEmpty(num))
                            {
                                // found the tag, add it
                                List<string> listItems = new List<string>();
                                listItems.Add(num);
                                list.Add(listItems);
                                OsLog.WriteDebugMessage("   found item: num=" + num);
                                ok = true;
                            }
                            break;

                        case WizardXmlType.ImageNumAndLabel:

                            if (reader.Depth != 2 || reader.NodeType != XmlNodeType.Element)
                                continue;         // done with this line

                            if (reader.Name != "image")
                            {
                                OsLog.WriteDebugMessage("   not an 'image' tag: " + reader.Name);
                                continue;
                            }

                            // <image num="1">
                            num = reader.GetAttribute("num");
                            // <image label="Hello"> or <image label={Strings.Blah} >
                            label = reader.GetAttribute("label");

                            // Both num and label must be present and non-empty, otherwise the
                            // record is dropped.
                            if (reader.AttributeCount >= 2 && !String.IsNullOrEmpty(num) && !String.IsNullOrEmpty(label))
                            {
                                // found the tag, add it
                                List<string> listItems = new List<string>();
                                listItems.Add(num);
                                listItems.Add(label);
                                list.Add(listItems);
                                OsLog.WriteDebugMessage("   found item: num=" + num + " label=" + label);
                                ok = true;
                            }
                            break;

                        case WizardXmlType.Model:

                            if (reader.Depth != 2 || reader.NodeType != XmlNodeType.Element)
                                continue;         // done with this line

                            if (reader.Name != "model")
                            {
                                OsLog.WriteDebugMessage("   not an 'model' tag: " + reader.Name);
                                continue;
                            }

                            // <model num="1">   number
                            num = reader.GetAttribute("num");
                            // <model label="">   what is shown on the user
                            label = reader.GetAttribute("label");
                            // <model link="scan.wmv">       linking to other files to help the user
                            string link = reader.GetAttribute("link");
                            // <model swkey="PDManager">     how to determine what software option the user has
                            string swkey = reader.GetAttribute("swkey");
                            // <model numreal="51901"        give the real number for the model... if this is set, then
                            //            label, link, and swkey are ignored and not used.
                            string numreal = reader.GetAttribute("numreal");

                            // num is required, plus at least one more attribute of any kind.
                            if (reader.AttributeCount >= 2 && !String.IsNullOrEmpty(num))
                            {
                                // minimum required attributes
                                if (!String.IsNullOrEmpty(label) || !String.IsNullOrEmpty(numreal))
                                {
                                    // clean up incase items are missing
                                    if (String.IsNullOrEmpty(link))
                                        link = "";

                                    if (String.IsNullOrEmpty(swkey))
                                        swkey = "";

                                    // When numreal is set the record becomes [num, "", "", "",
                                    // numreal]; e.g. num="0" numreal="51901" gives
                                    // ["0","","","","51901"].
                                    if (String.IsNullOrEmpty(numreal))
                                        numreal = "";
                                    else
                                    {
                                        // give preference to the real number
                                        label = "";
                                        link = "";
                                        swkey = "";
                                    }

                                    // found the tag, add it
                                    List<string> listItems = new List<string>();
                                    listItems.Add(num);
                                    listItems.Add(label);
                                    listItems.Add(link);
                                    listItems.Add(swkey);
                                    listItems.Add(numreal);
                                    list.Add(listItems);
                                    OsLog.WriteDebugMessage("   found item: model=" + num + " label=" + label + " link=" + link + " sw=" + swkey + " real=" + numreal);
                                    ok = true;
                                }
                            }
                            break;

                        case WizardXmlType.PathAndInstall:

                            // Any element name is accepted here; the lower-cased element name
                            // becomes the record key, so <PCControlPath ...> is stored as
                            // "pccontrolpath".
                            if (reader.Depth != 2 || reader.NodeType != XmlNodeType.Element)
                                continue;         // done with this line

                            // <xxxx Path="C:\Program Files\Velneto\PCControl\" Install="2">
                            string path = reader.GetAttribute("Path");
                            // A missing Path becomes "" and a missing Install becomes "0", so
                            // every element at this depth produces a record.
                            if (path == null)
                                path = "";

                            // the installation option: 0 = Do not install, 1 = required, 2 = do install it, this is not user selectable
                            label = reader.GetAttribute("Install");
                            if (label == null)
                                label = "0";

                            // found the tag, add it
                            List<string> listItemsIn = new List<string>();
                            listItemsIn.Add(reader.Name.ToLowerInvariant());
                            listItemsIn.Add(path);
                            listItemsIn.Add(label);
                            list.Add(listItemsIn);
                            OsLog.WriteDebugMessage("   found item: Name=" + reader.Name + " Path=" + path + " Install=" + label);
                            ok = true;
                            break;
                    }

                    if (!ok)
                    {
                        OsLog.WriteMessage("   invalid item: section=" + section + " line: " + reader.LineNumber.ToString());
                    }
                }
                reader.Close();
            }
            catch (Exception ex)     // catch everything
            {
                // Any parse error drops every record read so far, so the caller never sees part of
                // a section.
                OsLog.WriteMessage("Exception:\n" + section + "\n\n" + ex.ToString());
                AddError(file);
                list.Clear();
                if (reader != null)
                    reader.Close();
            }

            // return the list regardless, if there is a countable error, add it to the list
            return list;
        }

        /// <summary>
        /// Read the attributes from a single tag
        /// </summary>
        /// <param name="file"></param>
        /// <param name="tag"></param>
        /// <param name="attribs"></param>
        /// <param name="section"></param>
        /// <returns></returns>
        public static List<string> ReadAttributes(string file, string tag, string[] attribs, string section = "info")
        {
            // Holds one value per name in attribs, in the same order; a missing attribute gives a
            // null entry.
            List<string> list = new List<string>();
            string message = "   found item:";

            if (file == null || !File.Exists(file))
            {
                OsLog.WriteMessage("   XML file not found: " + file);
                AddError(file);
                return list;
            }

            // Same outer-tag and section search as ReadSection; section defaults to "info".
            XmlTextReader reader = null;
            try
            {
                reader = new XmlTextReader(file);
                reader.XmlResolver = null;
                bool bNeedToFindSection = true;

                // find out tag <SetupWizard>
                while (reader.Read())
                {
                    if (reader.Depth == 0 && reader.NodeType == XmlNodeType.Element && reader.Name == _outerTag)
                    {
                        bNeedToFindSection = false;
                        OsLog.WriteDebugMessage("   found correct outertag");
                        break;
                    }
                }

                if (bNeedToFindSection)
                {
                    OsLog.WriteMessage("   <" + _outerTag + "> outertag not found in XML file: " + file);
                    AddError(file);
                    reader.Close();
                    return list;
                }

                // search for XML <section>
                bNeedToFindSection = false;
                while (reader.Read())
                {
                    if (reader.Depth == 1 && reader.NodeType == XmlNodeType.Element && reader.Name == section)
                    {
                        bNeedToFindSection = true;
                        OsLog.WriteDebugMessage("   found XML section: " + section);
                        break;
                    }
                }

                if (!bNeedToFindSection || reader.IsEmptyElement)
                {
                    OsLog.WriteDebugMessage("   No items found in XML for section: " + section);
                    reader.Close();
                    return list;
                }


                // read the XML section
                while (reader.Read())
                {
                    // end of section
                    if (reader.Depth == 1 && reader.NodeType == XmlNodeType.EndElement && reader.Name == section)
                    {
                        OsLog.WriteDebugMessage("   at end of XML section: " + section);
                        break;
                    }

                    // Only the first element named tag in the section is read; later elements with
                    // the same name are ignored.
                    if (reader.Depth == 2 && reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name != tag)
                        {
                            OsLog.WriteDebugMessage("   not the '" + tag + "' tag we want: " + reader.Name);
                            continue;
                        }

                        // The list stays empty if no tag is found, so callers must check Count
                        // before indexing.
                        foreach (string attr in attribs)
                        {
                            string value = reader.GetAttribute(attr);
                            list.Add(value);
                            message += " " + attr + "=" + value;
                        }
                        OsLog.WriteDebugMessage(message);
                        break;
                    }
                }
                reader.Close();
            }
            catch (Exception ex)     // catch everything
            {
                OsLog.WriteMessage("Exception:\n\n" + ex.ToString());
                AddError(file);
                list.Clear();
                if (reader != null)
                    reader.Close();
            }

            return list;
        }

        /// <summary>
        /// Return just the value from each node 
        ///                   <languages>
        ///                      <id>en</id>
        ///                      <id>fr</id>
        /// </summary>
        /// <param name="file"></param>
        /// <param name="tag"></param>
        /// <param name="section"></param>
        /// <param name="valueTag"></param>
        /// <returns></returns>
        public static List<string> ReadValues(string file, string tag, string section, string valueTag = "id")
        {
            // Collects the text of each <valueTag> child of the first <tag> found in the section.
            List<string> list = new List<string>();

            if (file == null || !File.Exists(file))
            {
                OsLog.WriteMessage("   XML file not found: " + file);
                AddError(file);
                return list;
            }

            XmlTextReader reader = null;
            try
            {
                reader = new XmlTextReader(file);
                reader.XmlResolver = null;
                bool bNeedToFindSection = true;

                // find out tag <SetupWizard>
                while (reader.Read())
                {
                    if (reader.Depth == 0 && reader.NodeType == XmlNodeType.Element && reader.Name == _outerTag)
                    {
                        bNeedToFindSection = false;
                        OsLog.WriteDebugMessage("   found correct outertag");
                        break;
                    }
                }

                if (bNeedToFindSection)
                {
                    OsLog.WriteMessage("   <" + _outerTag + "> outertag not found in XML file: " + file);
                    AddError(file);
                    reader.Close();
                    return list;
                }

                // search for XML <section>
                bNeedToFindSection = false;
                while (reader.Read())
                {
                    if (reader.Depth == 1 && reader.NodeType == XmlNodeType.Element && reader.Name == section)
                    {
                        bNeedToFindSection = true;
                        OsLog.WriteDebugMessage("   found XML section: " + section);
                        break;
                    }
                }

                if (!bNeedToFindSection || reader.IsEmptyElement)
                {
                    OsLog.WriteDebugMessage("   No items found in XML for section: " + section);
                    reader.Close();
                    return list;
                }

                // search for <tag>
                bNeedToFindSection = false;
                // The section is searched for its first tag element; reaching the end of the
                // section first means no values.
                while (reader.Read())
                {
                    if (reader.Depth == 1 && reader.NodeType == XmlNodeType.EndElement && reader.Name == section)
                    {
                        OsLog.WriteDebugMessage("   at end of XML section: " + section);
                        break;
                    }

                    if (reader.Depth == 2 && reader.NodeType == XmlNodeType.Element && reader.Name == tag)
                    {
                        bNeedToFindSection = true;
                        break;
                    }
                }

                if (!bNeedToFindSection || reader.IsEmptyElement)
                {
                    OsLog.WriteDebugMessage("   tag '" + tag + "' not found in XML for section: " + section);
                    reader.Close();
                    return list;
                }


                // loop through all items in the tag
                bNeedToFindSection = false;
                //                   <languages>
                //                      <id>en</id>
                //                      <id>fr</id>
                while (reader.Read())
                {
                    // Stops at the end of tag at depth 2; an empty <tag/> has no end tag and was
                    // taken as holding no values above.
                    if (reader.Depth == 2 && reader.NodeType == XmlNodeType.EndElement && reader.Name == tag)
                    {
                        OsLog.WriteDebugMessage("   at end of tag: " + tag);
                        break;
                    }

                    // Only plain text directly inside a value element is taken; an empty <id/> or
                    // <id></id> adds nothing.
                    if (reader.Depth == 3 && reader.NodeType == XmlNodeType.Element && reader.Name == valueTag)
                    {
                        // advance to the text for this tag
                        if (reader.Read() && reader.Depth == 4 && reader.NodeType == XmlNodeType.Text)
                        {
                            // Text is added as read, with no trimming; the reader is already past
                            // whitespace-only nodes.
                            list.Add(reader.Value);
                            OsLog.WriteDebugMessage("   found '" + valueTag + "': " + reader.Value);
                            bNeedToFindSection = true;
                        }

                    }
                }
                reader.Close();
            }
            catch (Exception ex)     // catch everything
            {
                OsLog.WriteMessage("Exception:\n" + section + "\n\n" + ex.ToString());
                AddError(file);
                list.Clear();
                if (reader != null)
                    reader.Close();
            }

            return list;
        }

        /// <summary>
        /// Search for a section in the XML file.
        /// put this if you want it really fast, it will check for only the section
        /// and not process any of the values
        /// 
        /// Ex.    <DocumentConverter_VirtualPrinters>  search for section: "DocumentConverter_VirtualPrinters"
        /// 
        /// </summary>
        /// <param name="file"></param>
        /// <param name="section"></param>
        /// <returns></returns>
        public static bool SectionExist(string file, string section)
        {
            // Checks only the root and the section name and does not read the section's items.

            if (file == null || !File.Exists(file))
            {
                OsLog.WriteMessage("   XML file not found: " + file);
                AddError(file);
                return false;
            }

            XmlTextReader reader = null;
            try
            {
                reader = new XmlTextReader(file);
                reader.XmlResolver = null;
                bool bNeedToFindSection = true;

                // find out tag <SetupWizard>
                while (reader.Read())
                {
                    if (reader.Depth == 0 && reader.NodeType == XmlNodeType.Element && reader.Name == _outerTag)
                    {
                        bNeedToFindSection = false;
                        OsLog.WriteDebugMessage("   found correct outertag");
                        break;
                    }
                }

                // A missing root is reported through AddError; a missing section just returns
                // false.
                if (bNeedToFindSection)
                {
                    OsLog.WriteMessage("   <" + _outerTag + "> outertag not found in XML file: " + file);
                    AddError(file);
                    reader.Close();
                    return false;
                }

                // search for section
                bNeedToFindSection = false;
                while (reader.Read())
                {
                    if (reader.Depth == 1 && reader.NodeType == XmlNodeType.Element && reader.Name == section)
                    {
                        bNeedToFindSection = true;
                        OsLog.WriteDebugMessage("   found XML section: " + section);
                        break;
                    }
                }

                if (!bNeedToFindSection)
                {
                    OsLog.WriteDebugMessage("   No items found in XML for section: " + section);
                }

                reader.Close();

                return bNeedToFindSection;
            }
            catch (Exception ex)     // catch everything
            {
                // A read error is reported through AddError and reported as false, the same as a
                // missing section.
                OsLog.WriteMessage("Exception:\n" + section + "\n\n" + ex.ToString());
                AddError(file);
                if (reader != null)
                    reader.Close();
            }

            return false;
        }



        /// <summary>
        /// Write a block of data to an XML file.  It will be inserted prior
        /// to the </setupwizard> tag.  If a <tag> section already exists,
        /// it is removed first and replaced by the data.
        /// 
        /// </summary>
        /// <param name="file"></param>
        /// <param name="tag"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool WriteSection(string file, string tag, string data)
        {
            // A missing file is not added to the error list here, unlike the readers.
            if (file == null || !File.Exists(file))
            {
                OsLog.WriteMessage("   XML file not found: " + file);
                return false;
            }

            try
            {
                // Works on raw text rather than XML: tags are found by exact text, so "<tag
                // attr=...>" or another case is not matched.
                string fileData = File.ReadAllText(file);

                // find the end tag
                // if there is stuff before the end tag, cut it to the very beginnine of the line
                int i = fileData.IndexOf("</setupwizard>");
                if (i < 0)
                {
                    OsLog.WriteMessage("end tag missing");
                    return false;
                }

                // backup until we are at the beginning of the line that the tag is on
                while (i > 0 && (fileData[i - 1] == ' ' || fileData[i - 1] == '\x9'))
                    i--;

                // cut and save the end part (we will replace it later)
                string fileEndPart = fileData.Substring(i);
                // cut the fileData, we want the top part
                fileData = fileData.Substring(0, i);

                // does the tag already exist?
                int j = fileData.IndexOf("<" + tag + ">");
                if (j >= 0)
                {
                    // yes, remove it before we add it back

                    // backup to the beginning of the line the data is on
                    while (j > 0 && (fileData[j - 1] == ' ' || fileData[j - 1] == '\x9'))
                        j--;

                    // find the END tag
                    string end = "</" + tag + ">";
                    int k = fileData.IndexOf(end);
                    // The end tag must come after the start tag; otherwise nothing is written.
                    if (k < 0 || k < j)
                    {
                        OsLog.WriteMessage("end tag missing");
                        return false;
                    }
                    // Moves past the end tag; e.g. with tag "x", end is "</x>" and k moves forward
                    // by 4.
                    k += end.Length;

                    // go past the carrage return
                    while (k < fileData.Length && (fileData[k] == '\x0d' || fileData[k] == '\x0a'))
                        k++;

                    // add the balance of the file after the tag we cut out
                    fileEndPart = fileData.Substring(k) + fileEndPart;

                    // reset the file data to what we want to save
                    fileData = fileData.Substring(0, j);
                }


                // add the data before the end tag
                File.WriteAllText(file, fileData + data + fileEndPart);
            }
            catch (Exception ex)
            {
                OsLog.WriteMessage("Unable to update wizard data: " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tracking missing files and possibly xml errors, we will not communicate
        /// every one.
        /// </summary>
        /// <param name="file"></param>
        public static void AddError(string file)
        {
            // Null paths are ignored; each file name is reported only once per process, even after
            // GetError clears the message.
            if (file != null && !_errorForFile.Contains(file))
            {
                _errorForFile.Add(file);
                if (_errorMessage != "")
                    _errorMessage += "\n";
                // Only the file name part of the path is put into the localized message.
                _errorMessage += String.Format(Velneto.LorsaTix.SetupWizard.Resources.Strings.Error_InstallFile, OsFile.PathSplit(file));
            }
        }

        /// <summary>
        /// Gives null when nothing is pending; with clear left true the message is reset, but the
        /// list of files already reported is kept.
        /// </summary>
        public static WizardData.WizardError GetError(bool clear = true)
        {
            WizardData.WizardError error = null;
            if (!String.IsNullOrEmpty(_errorMessage))
            {
                error = new WizardData.WizardError(WizardData.WizardError.Codes.MissingFile, _errorMessage, "", "", "");
            }
            if (clear)
                _errorMessage = "";
            return error;
        }
        #endregion
    }
}
