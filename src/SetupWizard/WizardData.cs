/*
 * Holds the setup wizard's process-wide state in one static class: the last error code, user
 * settings, and the configuration taken from the wizard XML file. ReadXml is the entry point and
 * does its work only once. It reads the info, supported, hardware and website attributes through
 * WizardXml and works out which connection kinds are offered and which one is preselected. It then
 * fills in colours, fonts, the model table and the removed install sections. UI code later asks
 * for colours, gaps and fonts by ControlItem and builds website URLs from the chosen model and
 * serial number. InstallWriteData writes the removed-section list back to the file.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Xml;

using System.Reflection;
using System.Drawing.Text;

using Velneto.LorsaTix.OS;
using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.SetupWizard.Resources;

namespace Velneto.LorsaTix.SetupWizard
{
    public static class WizardData
    {
        /// <summary>
        /// Runs before any member is used. The setting strings start empty rather than null so
        /// string comparisons and IsNullOrEmpty checks behave. The error state is cleared, and
        /// RemovedSections is created here so that ReadInstall and InstallWriteData can add to it
        /// and count it straight away.
        /// </summary>
        static WizardData()
        {
            SettingPairingId = "";
            SettingSerialNumber = "";
            SettingModelNumber = "";
            IsCd = true;
            Silent = false;
            HideScreen = false;
            WizardDataError();
            RemovedSections = new List<MainForm.InstallSection>();
        }

        #region Save Errors

        /// <summary>
        /// Only the code is kept; the error's Text and arguments are not stored, and Error1 and
        /// Error2 are left alone. A Canceled error never hides an earlier real error. For example,
        /// ScanFailed followed by Canceled leaves ScanFailed, while Canceled after NoError records
        /// Canceled. Every other code, NoError included, overwrites the current value.
        /// </summary>
        public static void SetError(WizardError error)
        {
            if ((error.Code == WizardError.Codes.Canceled) && (ErrorCode != WizardError.Codes.NoError))
            {
                return;
            }

            ErrorCode = error.Code;
        }

        public static WizardError.Codes ErrorCode { get; set; }
        public static String Error1 { get; set; }
        public static String Error2 { get; set; }

        /// <summary>
        /// Puts the error state back to NoError with empty texts. The static constructor uses it
        /// for the initial state.
        /// </summary>
        private static void WizardDataError()
        {
            ErrorCode = WizardError.Codes.NoError;
            Error1 = "";
            Error2 = "";
        }

        /// <summary>
        /// An error code paired with a message built from a format string. The button captions can
        /// be placed in the message by index.
        /// </summary>
        public class WizardError
        {
            /// <summary>
            /// NoError is zero and Canceled is the only negative value. The region comments record
            /// which codes are read from called programs and which are returned.
            /// </summary>
            public enum Codes
            {
                NoError = 0,

                #region These we read if we get them from a called program - we never return them
                Canceled = -1,
                Reboot = 78,
                #endregion

                #region These we read if we get them from a called program - we usually return them too
                SoftwareGeneral = 79,
                MissingFile = 100,
                #endregion

                #region These only occur in called programs (so we don't read them) but they are all used by the caller
                ScannerBusy = 200,
                ScannerNotFound = 201,
                ScanFailed = 300,
                ScanFeed = 301,
                ScanNoMedia = 302,
                #endregion
            };

            /// <summary>
            /// Null arguments become empty strings, so String.Format always gets strings and the
            /// IniError properties are never null. Every ampersand is removed from the button
            /// captions so the message does not show the mnemonic marker. For example, a format of
            /// "Click {4}" gives the Retry caption without its '&amp;'. A format that uses an index
            /// above 6, or has unbalanced braces, makes String.Format throw.
            /// </summary>
            public WizardError(Codes code, string format, string arg0 = "", string arg1 = "", string arg2 = "")
            {
                IniError1 = arg0;
                if (IniError1 == null)
                {
                    IniError1 = "";
                }
                IniError2 = arg1;
                if (IniError2 == null)
                {
                    IniError2 = "";
                }
                IniError3 = arg2;
                if (IniError3 == null)
                {
                    IniError3 = "";
                }
                // {0}, {1} and {2} are in the message
                // {3} is the 'Abort' text
                // {4} is the 'Retry' text
                // {5} is the 'Ignore' text
                // {6} is the 'cancel' text
                Text = String.Format(format, IniError1, IniError2, IniError3, Strings.ButtonAbort.Replace("&", ""), Strings.ButtonRetry.Replace("&", ""), Strings.ButtonIgnore.Replace("&", ""), Strings.ButtonCancel.Replace("&", ""));
                Code = code;
            }

            /// <summary>
            /// Only ScannerBusy asks for the abort/retry/ignore button set.
            /// </summary>
            public bool IsAbortRetryIgnore
            {
                get
                {
                    switch (Code)
                    {
                        case Codes.ScannerBusy:
                            return true;
                    }
                    return false;
                }
            }
            /// <summary>
            /// Codes outside this list, such as ScanFailed, SoftwareGeneral, NoError or Canceled,
            /// give false here and also false from IsAbortRetryIgnore.
            /// </summary>
            public bool IsRetryCancel
            {
                get
                {
                    switch (Code)
                    {
                        case Codes.Reboot:
                        case Codes.ScannerNotFound:
                        case Codes.ScanNoMedia:
                        case Codes.MissingFile:
                        case Codes.ScanFeed:
                            return true;
                    }
                    return false;
                }
            }

            public Codes Code { get; set; }
            public String Text { get; set; }
            public String IniError1 { get; set; }
            public String IniError2 { get; set; }
            public String IniError3 { get; set; }

            /// <summary>
            /// Puts the message on one line. "\r\n" and "\n\r" are replaced first, so each pair
            /// becomes a single space and not two. For example, "A\r\nB" becomes "A B".
            /// </summary>
            public String IniMsg
            {
                get
                {
                    return Text.Replace("\r\n", " ").Replace("\n\r", " ").Replace("\n", " ").Replace("\r", " ");
                }
            }
        }

        #endregion

        #region Read Install

        /// <summary>
        /// Guards ReadInstall so the section is parsed only once per process.
        /// </summary>
        private static bool _initializedInstall = false;
        private static readonly string _installSection = "install";
        private static readonly string _removeSection = "removesection";

        /// <summary>
        /// Builds the install section as tab-indented text, one id element per removed section, and
        /// hands it to WizardXml.WriteSection, which decides the result. An empty path or a missing
        /// file is logged and returns false without writing. The ids are enum names, so they
        /// contain no XML special characters and ReadInstall can parse them back.
        /// </summary>
        public static bool InstallWriteData(String setupWizardXml)
        {
            if (String.IsNullOrEmpty(setupWizardXml) || !File.Exists(setupWizardXml))
            {
                OsLog.WriteMessage("wizard file is missing: " + setupWizardXml);
                return false;
            }
            // With one removed section X the text is
            // "\t<install>\r\n\t\t<removesection>\r\n\t\t\t<id>X</id>\r\n\t\t</removesection>\r\n\t</install>\r\n".
            // With an empty list only the install open and close lines are written.
            String install = "\t<" + _installSection + ">\r\n";
            if (WizardData.RemovedSections.Count > 0)
            {
                install += "\t\t<" + _removeSection + ">\r\n";

                foreach (MainForm.InstallSection section in WizardData.RemovedSections)
                {
                    install += "\t\t\t<id>" + section.ToString() + "</id>\r\n";
                }

                install += "\t\t</" + _removeSection + ">\r\n";
            }
            install += "\t</" + _installSection + ">\r\n";
            return WizardXml.WriteSection(setupWizardXml, _installSection, install);
        }

        /// <summary>
        /// Reads the id values under removesection inside install. Each one is parsed
        /// case-insensitively into an InstallSection. Duplicates are skipped, and names that do not
        /// parse make Enum.Parse throw; they are logged and skipped without stopping the loop.
        /// </summary>
        private static void ReadInstall(String setupWizardXml)
        {
            if (_initializedInstall)
            {
                return;
            }
            _initializedInstall = true;
            List<String> values = WizardXml.ReadValues(setupWizardXml, _removeSection, _installSection, "id");
            foreach (String value in values)
            {
                try
                {
                    MainForm.InstallSection section = (MainForm.InstallSection)Enum.Parse(typeof(MainForm.InstallSection), value, true);
                    if (!WizardData.RemovedSections.Contains(section))
                    {
                        WizardData.RemovedSections.Add(section);
                    }
                }
                catch (Exception x)
                {
                    OsLog.WriteMessage("Bad section name '" + value + "': " + x.Message);
                }
            }

            // Set when the install section exists at all, even if it is empty. InstallWriteData
            // always writes that section, so any later read of the same file counts as an
            // installed copy, and IsServer then refuses a server install.
            _installedCopy = WizardXml.SectionExist(setupWizardXml, _installSection);

        }
        #endregion

        #region Read Models

        /// <summary>
        /// Guards ReadModels so the model table is filled only once.
        /// </summary>
        private static bool _initializedModels = false;
        /// <summary>
        /// The number, name, link and software-key lists always have the same length and are
        /// index-aligned, because ReadModels appends to all four together. Index i across them
        /// describes one listed model.
        /// </summary>
        private static List<String> _modelNumbers = new List<string>();
        private static List<String> _modelNames = new List<string>();
        private static List<String> _modelLinks = new List<string>();
        private static List<String> _modelSwKeys = new List<string>();
        /// <summary>
        /// These two lists hold pairs at the same index, mapping a model number to the actual
        /// number used for lookups. Such entries are never counted as listed models.
        /// </summary>
        private static List<String> _modelMapNumbers = new List<string>();
        private static List<String> _modelMapNumbersReal = new List<string>();

        /// <summary>
        /// Counts only listed models; mapping-only entries are excluded.
        /// </summary>
        public static int ModelCount()
        {
            return _modelNumbers.Count;
        }

        /// <summary>
        /// Returns the first mapping whose number matches exactly (case-sensitive), or the input
        /// unchanged. Only one step of mapping is done: a mapped result is not looked up again.
        /// </summary>
        public static string ModelGetActualNumber(string modelNumber)
        {
            for (int i = 0; i < _modelMapNumbers.Count; i++)
            {
                if (_modelMapNumbers[i] == modelNumber)
                {
                    return _modelMapNumbersReal[i];
                }
            }
            return modelNumber;
        }
        /// <summary>
        /// Returns the link of the first listed model whose number matches exactly, or "" for an
        /// unknown or empty number.
        /// </summary>
        public static string ModelLinkFromNumber(String modelNumber)
        {
            for (int i = 0; i < _modelNumbers.Count; i++)
            {
                if (_modelNumbers[i] == modelNumber)
                {
                    return _modelLinks[i];
                }
            }
            return "";
        }
        /// <summary>
        /// Works like ModelLinkFromNumber but returns the software key, which ReadModels has
        /// already defaulted to the model number.
        /// </summary>
        public static string ModelSwKeyFromNumber(String modelNumber)
        {
            for (int i = 0; i < _modelNumbers.Count; i++)
            {
                if (_modelNumbers[i] == modelNumber)
                {
                    return _modelSwKeys[i];
                }
            }
            return "";
        }
        /// <summary>
        /// Returns "" for any index outside the list instead of throwing.
        /// </summary>
        public static string ModelNameByIndex(int index)
        {
            if (index < 0 || index >= _modelNames.Count)
            {
                return "";
            }
            return _modelNames[index];
        }
        public static string ModelNumberByIndex(int index)
        {
            if (index < 0 || index >= _modelNumbers.Count)
            {
                return "";
            }
            return _modelNumbers[index];
        }

        /// <summary>
        /// Each model entry arrives as a list whose fields 0 to 4 are the number, name, link,
        /// software key and actual number. Entries with fewer than five fields, a blank number, or
        /// both name and actual number blank are ignored. An entry with an actual number only adds
        /// a mapping. For example, ["A2","","","","A1"] maps A2 to A1. Otherwise the model is
        /// listed, with the link defaulting to the name and the key to the number. For example,
        /// ["A1","N","","",""] lists A1 named N, with link N and key A1.
        /// </summary>
        private static void ReadModels(String setupWizardXml)
        {
            List<List<String>> sections;

            if (_initializedModels)
            {
                return;
            }
            _initializedModels = true;

            sections = WizardXml.ReadSection(setupWizardXml, "models", WizardXml.WizardXmlType.Model, "setupwizard");
            foreach (List<String> section in sections)
            {
                if (section.Count >= 5)
                {
                    if (!String.IsNullOrEmpty(section[0]))
                    {
                        if (!String.IsNullOrEmpty(section[1]) || !String.IsNullOrEmpty(section[4]))
                        {
                            if (!String.IsNullOrEmpty(section[4]))
                            {
                                _modelMapNumbers.Add(section[0]);
                                _modelMapNumbersReal.Add(section[4]);
                            }
                            else
                            {
                                _modelNumbers.Add(section[0]);
                                _modelNames.Add(section[1]);
                                if (!String.IsNullOrEmpty(section[2]))
                                {
                                    _modelLinks.Add(section[2]);
                                }
                                else
                                {
                                    _modelLinks.Add(section[1]);
                                }
                                if (!String.IsNullOrEmpty(section[3]))
                                {
                                    _modelSwKeys.Add(section[3]);
                                }
                                else
                                {
                                    _modelSwKeys.Add(section[0]);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Read Colors

        /// <summary>
        /// Guards ReadColors so the defaults are applied only once.
        /// </summary>
        private static bool _initializedColors = false;

        /// <summary>
        /// Divider and Progress have their own backgrounds. Every other item, including Default,
        /// Body and Button, uses ColorBackground.
        /// </summary>
        public static Color GetBackColor(ControlItem item)
        {
            switch (item)
            {
                case ControlItem.Sections:
                    return ColorSectionsBackground;
                case ControlItem.Divider:
                    return ColorDividerBackground;
                case ControlItem.Progress:
                    return ColorProgressBackground;
                default:
                    return ColorBackground;
            }
        }

        /// <summary>
        /// Only Sections differs; every other item gets ColorText.
        /// </summary>
        public static Color GetForeColor(ControlItem item)
        {
            switch (item)
            {
                case ControlItem.Sections:
                    return ColorSectionsText;
                default:
                    return ColorText;
            }
        }

        /// <summary>
        /// As with GetForeColor, only Sections has its own disabled colour.
        /// </summary>
        public static Color GetForeColorDisabled(ControlItem item)
        {
            switch (item)
            {
                case ControlItem.Sections:
                    return ColorSectionsTextDisabled;
                default:
                    return ColorTextDisabled;
            }
        }

        /// <summary>
        /// The item is ignored; every control gets the same link colour.
        /// </summary>
        public static Color GetLinkColor(ControlItem item)
        {
            return ColorTextLink;
        }

        /// <summary>
        /// Sections gets the wider choice gap (24 after ReadColors); everything else gets 18.
        /// </summary>
        public static int GetChoiceGap(ControlItem item)
        {
            switch (item)
            {
                case ControlItem.Sections:
                    return SizeSectionsChoiceGap;
                default:
                    return SizeChoiceGap;
            }
        }

        /// <summary>
        /// Both graphic gaps are set to 4 by ReadColors, so the result is the same today, but the
        /// two values can be set separately.
        /// </summary>
        public static int GetGraphicGap(ControlItem item)
        {
            switch (item)
            {
                case ControlItem.Sections:
                    return SizeSectionsGraphicGap;
                default:
                    return SizeGraphicGap;
            }
        }

        /// <summary>
        /// Paints a control's text in the given colour from a Paint handler. Mnemonic use and
        /// alignment are read only from Label and Button. Any other control is drawn top-left and
        /// its ampersands are kept.
        /// </summary>
        public static void DrawDisabledText(Control control, PaintEventArgs e, Color color)
        {
            bool useMnemonic = false;
            ContentAlignment alignment = ContentAlignment.TopLeft;
            if (control is Label)
            {
                useMnemonic = (control as Label).UseMnemonic;
                alignment = (control as Label).TextAlign;
            }
            else if (control is Button)
            {
                useMnemonic = (control as Button).UseMnemonic;
                alignment = (control as Button).TextAlign;
            }

            String text = control.Text;
            // Only the first ampersand is removed. "&File" is drawn as "File", and "A && B" is
            // drawn as "A & B", which matches how WinForms shows an escaped ampersand.
            if (useMnemonic)
            {
                int index = text.IndexOf('&');
                if (index >= 0)
                {
                    text = text.Remove(index, 1);
                }
            }

            // The control's ContentAlignment is turned into the matching TextRenderer flags.
            // NoClipping lets glyphs run past the bounds instead of being cut off.
            TextFormatFlags flags = TextFormatFlags.NoClipping | ContentAlignmentToTextFormat(alignment);
            Rectangle bounds = control.ClientRectangle;
            // The drawing area is one pixel shorter than the client area, which moves
            // bottom-aligned text up one pixel and centred text up half a pixel.
            bounds.Height--;
            TextRenderer.DrawText(e.Graphics, text, control.Font, bounds, color, flags);
        }

        /// <summary>
        /// These properties are Color.Empty or 0 until ReadColors runs; they stay settable
        /// afterwards.
        /// </summary>
        public static Color ColorBackground { get; set; }

        public static Color ColorText { get; set; }
        public static Color ColorTextDisabled { get; set; }
        public static Color ColorTextLink { get; set; }

        public static int SizeChoiceGap { get; set; }
        public static int SizeGraphicGap { get; set; }

        public static Color ColorSectionsBackground { get; set; }

        public static Color ColorSectionsText { get; set; }
        public static Color ColorSectionsTextDisabled { get; set; }

        public static int SizeSectionsChoiceGap { get; set; }
        public static int SizeSectionsGraphicGap { get; set; }

        public static Color ColorDividerBackground { get; set; }

        public static Color ColorProgressBackground { get; set; }

        public static Color ColorButtonText { get; set; } //<text>
        public static Color ColorButtonBack { get; set; } //<background>
        public static Color ColorButtonBorder { get; set; } //<outline>
        public static int SizeButtonBorder { get; set; } //<borderwidth>
        /// <summary>
        /// Every button state carries a focus border width, and ReadColors sets each one to the
        /// same value as the normal border width of that state.
        /// </summary>
        public static int SizeButtonBorderFocus { get; set; } // This is the focus border width

        public static Color ColorButtonTextOver { get; set; } //<textover>
        public static Color ColorButtonBackOver { get; set; } //<backgroundover>
        public static Color ColorButtonBorderOver { get; set; } //<outlineover>
        public static int SizeButtonBorderOver { get; set; } //<borderwidthover>
        public static int SizeButtonBorderOverFocus { get; set; } // This is the focus border width

        public static Color ColorButtonTextDown { get; set; } //<textdown>
        public static Color ColorButtonBackDown { get; set; } //<backgrounddown>
        public static Color ColorButtonBorderDown { get; set; } //<outlinedown>
        public static int SizeButtonBorderDown { get; set; } //<borderwidthdown>
        public static int SizeButtonBorderDownFocus { get; set; } // This is the focus border width

        public static Color ColorButtonTextDisabled { get; set; } //<textdisabled>
        public static Color ColorButtonBackDisabled { get; set; } //<backgrounddisabled>
        public static Color ColorButtonBorderDisabled { get; set; } //<outlinedisabled>
        public static int SizeButtonBorderDisabled { get; set; } //<borderwidthdisabled>
        public static int SizeButtonBorderDisabledFocus { get; set; } // This is the focus border width

        /// <summary>
        /// Assigns fixed values and reads nothing from the XML file. Because it runs once, values
        /// changed through the setters later are not overwritten by another ReadXml call. The
        /// disabled button state is the only one with a zero-width border.
        /// </summary>
        private static void ReadColors()
        {
            if (_initializedColors)
            {
                return;
            }
            _initializedColors = true;

            ColorBackground = Color.White;
            ColorText = Color.FromArgb(85, 85, 85);
            ColorTextDisabled = Color.FromArgb(200, 200, 200);
            ColorTextLink = Color.FromArgb(63, 176, 178);
            SizeChoiceGap = 18;
            SizeGraphicGap = 4;
            ColorSectionsBackground = Color.FromArgb(63, 176, 178);
            ColorSectionsText = Color.FromArgb(255, 255, 255);
            ColorSectionsTextDisabled = Color.FromArgb(97, 214, 200);
            SizeSectionsChoiceGap = 24;
            SizeSectionsGraphicGap = 4;
            ColorDividerBackground = Color.FromArgb(215, 215, 215);
            ColorProgressBackground = Color.FromArgb(63, 176, 178);

            ColorButtonText = Color.FromArgb(63, 176, 178);
            ColorButtonBack = Color.FromArgb(255, 255, 255);
            ColorButtonBorder = Color.FromArgb(63, 176, 178);
            SizeButtonBorder = 1;
            SizeButtonBorderFocus = 1;

            ColorButtonTextOver = Color.FromArgb(255, 255, 255);
            ColorButtonBackOver = Color.FromArgb(63, 176, 178);
            ColorButtonBorderOver = Color.FromArgb(63, 176, 178);
            SizeButtonBorderOver = 1;
            SizeButtonBorderOverFocus = 1;

            ColorButtonTextDown = Color.FromArgb(255, 255, 255); 
            ColorButtonBackDown = Color.FromArgb(50, 138, 132);
            ColorButtonBorderDown = Color.FromArgb(50, 138, 132);
            SizeButtonBorderDown = 1;
            SizeButtonBorderDownFocus = 1;

            ColorButtonTextDisabled = Color.FromArgb(220, 220, 220);
            ColorButtonBackDisabled = Color.FromArgb(200, 200, 200);
            ColorButtonBorderDisabled = Color.FromArgb(200, 200, 200);
            SizeButtonBorderDisabled = 0;
            SizeButtonBorderDisabledFocus = 0;
        }

        #endregion

        #region Read Fonts

        /// <summary>
        /// Guards LoadFonts so fonts are created only once.
        /// </summary>
        private static bool _initializedFonts = false;

        /// <summary>
        /// Turns a ContentAlignment into TextRenderer flags. TextFormatFlags.Default is already
        /// top-left, so TopLeft and any unknown value need no flags.
        /// </summary>
        private static TextFormatFlags ContentAlignmentToTextFormat(ContentAlignment alignment)
        {
            switch (alignment)
            {
                case ContentAlignment.TopLeft: return TextFormatFlags.Default;
                case ContentAlignment.TopCenter: return TextFormatFlags.HorizontalCenter;
                case ContentAlignment.TopRight: return TextFormatFlags.Right;
                case ContentAlignment.MiddleLeft: return TextFormatFlags.VerticalCenter;
                case ContentAlignment.MiddleCenter: return TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
                case ContentAlignment.MiddleRight: return TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
                case ContentAlignment.BottomLeft: return TextFormatFlags.Bottom;
                case ContentAlignment.BottomCenter: return TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                case ContentAlignment.BottomRight: return TextFormatFlags.Bottom | TextFormatFlags.Right;
                default: return TextFormatFlags.Default;
            }
        }

        /// <summary>
        /// Picks the point size for the item, then returns the font stored at the same index in
        /// _fonts as that size in _fontSizes. This relies on fonts having been created in
        /// _fontSizes order. Divider, Progress and Body use the default size. It returns null
        /// before fonts are loaded. Since every size is 9, _fontSizes holds the single entry 9 and
        /// every item gets _fonts[0].
        /// </summary>
        public static Font GetFont(ControlItem type)
        {
            float size = _sizeDefault;
            switch (type)
            {
                default:
                case ControlItem.Default:
                    size = _sizeDefault;
                    break;
                case ControlItem.Choice:
                    size = _sizeChoice;
                    break;
                case ControlItem.Description:
                    size = _sizeDescription;
                    break;
                case ControlItem.Instructions:
                    size = _sizeInstructions;
                    break;
                case ControlItem.Prompt:
                    size = _sizePrompt;
                    break;
                case ControlItem.Sections:
                    size = _sizeSections;
                    break;
                case ControlItem.Button:
                    size = _sizeButton;
                    break;
                case ControlItem.TestScan:
                    size = _sizeTestScan;
                    break;
            }
            for (int x = 0; x < _fontSizes.Count; x++)
            {
                if (_fontSizes[x] == size)
                {
                    return _fonts[x];
                }
            }
            return null;
        }
        /// <summary>
        /// A null font leaves the control's current font untouched, so controls keep their designer
        /// font until fonts are loaded.
        /// </summary>
        public static void SetFont(Control control, ControlItem type)
        {
            Font font = GetFont(type);
            if (font != null)
            {
                control.Font = font;
            }
        }
        /// <summary>
        /// Kept in a static field so the collection, and the families the fonts were built from,
        /// live as long as the wizard.
        /// </summary>
        private static PrivateFontCollection _pfc = null;
        /// <summary>
        /// _fonts and _fontSizes are parallel lists: _fonts[i] is the font at point size
        /// _fontSizes[i].
        /// </summary>
        private static List<Font> _fonts = new List<Font>();
        private static List<float> _fontSizes = new List<float>();

        private static float _sizeDefault = 9f;
        private static float _sizeChoice = 9f;
        private static float _sizeDescription = 9f;
        private static float _sizeInstructions = 9f;
        private static float _sizePrompt = 9f;
        private static float _sizeSections = 9f;
        private static float _sizeButton = 9f;
        private static float _sizeTestScan = 9f;

        /// <summary>
        /// All sizes must be registered before LoadFonts, because it creates fonts only once and
        /// makes one font per size already in the list. The names string picks the embedded font
        /// resource.
        /// </summary>
        private static void ReadFonts()
        {
            String name = "OpenSans-Regular";

            // If there is an error loading the font, we will still be able to use the fallback default app fond
            AddFontSize(_sizeDefault);
            AddFontSize(_sizeChoice);
            AddFontSize(_sizeDescription);
            AddFontSize(_sizeInstructions);
            AddFontSize(_sizePrompt);
            AddFontSize(_sizeSections);
            AddFontSize(_sizeButton);
            AddFontSize(_sizeTestScan);
            LoadFonts(name);
        }

        /// <summary>
        /// Compares floats exactly; each distinct size is kept once, in the order it was first
        /// seen.
        /// </summary>
        private static void AddFontSize(float size)
        {
            for (int x = 0; x < _fontSizes.Count; x++)
            {
                if (_fontSizes[x] == size)
                {
                    return;
                }
            }
            _fontSizes.Add(size);
        }

        /// <summary>
        /// Tries the embedded font first. If that fails, or no name is given, it builds the system
        /// default font at each registered size, so GetFont still has one font per size.
        /// </summary>
        private static void LoadFonts(String name)
        {
            if (_initializedFonts)
            {
                return;
            }
            _initializedFonts = true;

            if (!String.IsNullOrEmpty(name) && LoadCustomFont(name))
            {
                return;
            }

            name = SystemFonts.DefaultFont.Name;

            for (int x = 0; x < _fontSizes.Count; x++)
            {
                _fonts.Add(new Font(name, _fontSizes[x], FontStyle.Regular));
            }
        }

        /// <summary>
        /// Reads the embedded .ttf resource, copies it into unmanaged memory and registers it with
        /// the PrivateFontCollection. On Windows it is also registered with GDI. It then builds one
        /// regular font per registered size from the first family. It returns false when the
        /// resource is missing or when anything throws. The catch frees the unmanaged block only
        /// while the pointer is still set, and it drops the collection.
        /// </summary>
        private static bool LoadCustomFont(String name)
        {
            IntPtr fontPointer = System.IntPtr.Zero;
            byte[] fontData = null;
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                // The manifest name is the resources namespace, then the font name, then ".ttf".
                // GetManifestResourceStream needs an exact, case-sensitive match, otherwise it
                // returns null and the fallback font is used.
                string res = "Velneto.LorsaTix.SetupWizard.Resources." + name + ".ttf";
                using (Stream stream = assembly.GetManifestResourceStream(res))
                {
                    if (stream == null)
                    {
                        return false;
                    }
                    fontData = new byte[stream.Length];
                    if (fontData == null)
                    {
                        return false;
                    }
                    _pfc = new PrivateFontCollection();
                    if (_pfc == null)
                    {
                        fontData = null;
                        return false;
                    }
                    int fontDataLength = fontData.Length;
                    fontPointer = Marshal.AllocHGlobal(fontDataLength);
                    if (fontPointer == System.IntPtr.Zero)
                    {
                        fontData = null;
                        _pfc = null;
                        return false;
                    }
                    // The bytes go into the managed buffer first, then into the unmanaged block
                    // that both font registrations read.
                    stream.Read(fontData, 0, fontDataLength);
                    Marshal.Copy(fontData, 0, fontPointer, fontDataLength);
                    // Registering the same memory with GDI lets GDI-based drawing, such as
                    // TextRenderer in DrawDisabledText, find the private font. The returned handle
                    // and font count are not used.
                    if (OsCfg.IsWindows())
                    {
                        uint pcFonts = 0;
                        AddFontMemResourceEx(fontPointer, (uint)fontDataLength, System.IntPtr.Zero, ref pcFonts);
                    }
                    _pfc.AddMemoryFont(fontPointer, fontDataLength);
                    fontData = null;
                    // The memory stays allocated: the fonts made from _pfc read it for the
                    // lifetime of the wizard.
                    fontPointer = System.IntPtr.Zero;

                    for (int x = 0; x < _fontSizes.Count; x++)
                    {
                        // Families[0] throws if the collection holds no family; the catch then
                        // reports failure.
                        _fonts.Add(new Font(_pfc.Families[0], _fontSizes[x], FontStyle.Regular));
                    }
                }
            }
            catch
            {
                if (fontPointer != System.IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(fontPointer);
                    fontPointer = System.IntPtr.Zero;
                }
                fontData = null;
                _pfc = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Windows GDI call that adds a font held in memory to the process's private font table.
        /// </summary>
        [DllImport("gdi32.dll")]
        static extern IntPtr AddFontMemResourceEx(IntPtr pbFont, uint cbFont, IntPtr pdv, [System.Runtime.InteropServices.In] ref uint pcFonts);

        #endregion

        #region Xml

        /// <summary>
        /// Name of the wizard configuration file; callers pass its full path to ReadXml and
        /// InstallWriteData.
        /// </summary>
        public static readonly String XmlFile = "setupwizard.xml";
        /// <summary>
        /// Guards ReadXml so the file is read once per process.
        /// </summary>
        private static bool _initializedXml = false;

        /// <summary>
        /// These templates are null until ReadXml runs and "" or the read values afterwards. The
        /// website properties pass them to WebsiteGetUrl, which returns null or "" unchanged.
        /// </summary>
        private static string _websiteSoftware = null;
        private static string _websiteApplication = null;
        private static string _websiteTroubleshooting = null;

        /// <summary>
        /// Every group first gets defaults. The defaults are replaced only when ReadAttributes
        /// returns a list with exactly as many values as tags were asked for. The order matters:
        /// connection flags must be final before HaveMultipleConnections runs, and the colour,
        /// font, model and install loaders come last.
        /// </summary>
        public static void ReadXml(string setupWizardXml)
        {
            if (!_initializedXml)
            {
                _initializedXml = true;

                String usbStr = "";
                String pairingIdStr = "";
                String wifiStr = "";
                String etherStr = "";
                String defStr = "";
                string[] tags;
                List<String> vals;

                Title = "";
                TitleVrs = "";
                MfgDir = "";
                ModelDir = "";
                // Stays 30 when the attribute is empty, is not an integer, or overflows Int32,
                // because Convert.ToInt32 throws and the catch ignores it.
                HardwareTimeout = 30;
                SimModel = "";
                DefaultModel = "";
                tags = new string[] { "title", "titlevrs", "mfgdir", "modeldir", "hardwarewait", "simmodel", "defaultmodel" };
                vals = WizardXml.ReadAttributes(setupWizardXml, "info", tags, "info");
                if (vals != null)
                {
                    if (vals.Count == tags.Length)
                    {
                        Title = vals[0];
                        TitleVrs = vals[1];
                        MfgDir = vals[2];
                        ModelDir = vals[3];
                        try
                        {
                            if (!String.IsNullOrEmpty(vals[4]))
                            {
                                HardwareTimeout = Convert.ToInt32(vals[4]);
                            }
                        }
                        catch
                        {
                        }
                        if (!String.IsNullOrEmpty(vals[5]))
                        {
                            SimModel = vals[5];
                        }
                        if (!String.IsNullOrEmpty(vals[6]))
                        {
                            DefaultModel = vals[6];
                        }
                    }
                }

                // Only a skipserver value of exactly "1" turns server installs off; any other
                // value keeps them supported.
                _serverSupported = true;
                tags = new string[] { "skipserver" };
                vals = WizardXml.ReadAttributes(setupWizardXml, "supported", tags, "info");
                if (vals != null)
                {
                    if (vals.Count == tags.Length && !String.IsNullOrEmpty(vals[0]))
                    {
                        if (vals[0] == "1")
                        {
                            _serverSupported = false;
                        }
                    }
                }

                // Without a complete hardware element only the old USB mode is offered and
                // preselected.
                UsbOld = true;
                Usb = false;
                PairingId = false;
                PairingIdOld = false;
                Wifi = false;
                Ether = false;

                SettingConnection = ConnectionType.UsbOld;
                tags = new string[] { "usb", "pairingid", "wifi", "ether", "default" };
                vals = WizardXml.ReadAttributes(setupWizardXml, "hardware", tags, "info");
                if (vals != null)
                {
                    if (vals.Count == tags.Length)
                    {
                        UsbOld = false;

                        usbStr = vals[0];
                        pairingIdStr = vals[1];
                        wifiStr = vals[2];
                        etherStr = vals[3];
                        defStr = vals[4];

                        // On Windows XP Wi-Fi is always turned off. Ethernet is turned off too
                        // unless its value is "2".
                        if (OsCfg.IsWindowsXp())
                        {
                            OsLog.WriteDebugMessage("Is XP, so turn off Wifi");
                            wifiStr = "0";
                            if (etherStr != "2")
                            {
                                OsLog.WriteDebugMessage("Is XP, so turn off Ether");
                                etherStr = "0";
                            }
                        }
                        // Any non-empty Ethernet value other than "0" or "1" becomes "1". So "2",
                        // which survives the XP rule, ends up enabling Ethernet, while an empty
                        // value leaves it off.
                        if (!String.IsNullOrEmpty(etherStr) && etherStr != "0" && etherStr != "1")
                        {
                            etherStr = "1";
                        }
                    }
                }

                _websiteSoftware = "";
                _websiteApplication = "";
                _websiteTroubleshooting = "";
                tags = new string[] { "software", "application", "troubleshooting" };
                vals = WizardXml.ReadAttributes(setupWizardXml, "website", tags, "info");
                if (vals != null)
                {
                    if (vals.Count == tags.Length)
                    {
                        _websiteSoftware = vals[0];
                        _websiteApplication = vals[1];
                        _websiteTroubleshooting = vals[2];
                    }
                }

                // A pairing option is offered only when Wi-Fi or Ethernet is enabled: "1" enables
                // PairingId and "2" enables PairingIdOld. For example, pairingid="2", wifi="0",
                // ether="2" gives Ether true and PairingIdOld true.
                if (!UsbOld)
                {
                    Usb = (usbStr == "1");
                    Wifi = (wifiStr == "1");
                    Ether = (etherStr == "1");
                    PairingId = pairingIdStr == "1" && (Wifi || Ether);
                    PairingIdOld = pairingIdStr == "2" && (Wifi || Ether);

                    // The default attribute is compared without regard to case. "usb" is kept only
                    // if Usb is enabled, "pairingid" only if a pairing option exists, and any
                    // other value is discarded.
                    if (!String.IsNullOrEmpty(defStr))
                    {
                        defStr = defStr.ToLowerInvariant();
                        if (defStr == "usb")
                        {
                            if (!Usb)
                            {
                                defStr = null;
                            }
                            else
                            {
                                SettingConnection = ConnectionType.Usb;
                            }
                        }
                        else if (defStr == "pairingid")
                        {
                            if (!PairingId && !PairingIdOld)
                            {
                                defStr = null;
                            }
                            else
                            {
                                SettingConnection = ConnectionType.PairingId;
                            }
                        }
                        else
                        {
                            defStr = null;
                        }
                    }

                    // With no usable default, a pairing connection is preferred when one exists;
                    // otherwise Usb is chosen.
                    if (String.IsNullOrEmpty(defStr))
                    {
                        if (PairingId || PairingIdOld)
                        {
                            SettingConnection = ConnectionType.PairingId;
                        }
                        else
                        {
                            SettingConnection = ConnectionType.Usb;
                        }
                    }
                }

                // Wifi and Ether do not count on their own; they matter here only through the
                // pairing flags.
                Any = UsbOld || Usb || PairingId || PairingIdOld;
                Multiple = HaveMultipleConnections();

                ReadColors();
                ReadFonts();

                ReadModels(setupWizardXml);
                ReadInstall(setupWizardXml);
            }
        }

        /// <summary>
        /// The model is the user's setting, else the only listed model, else DefaultModel, else "".
        /// That value is mapped through ModelGetActualNumber before %model% and %swkey% are
        /// replaced; an unknown model gives an empty key. For example, template "dl/%model%" with
        /// model B, link L and serial S gives "dl/B?m=L&amp;sn=S" when both flags are set.
        /// </summary>
        public static string WebsiteGetUrl(string address, bool appendModel = false, bool appendSerialNumber = false)
        {
            string url = address;
            string curModel = "";

            if (String.IsNullOrEmpty(url))
            {
                return url;
            }

            if (!String.IsNullOrEmpty(SettingModelNumber))
            {
                curModel = SettingModelNumber;
            }
            else if (ModelCount() == 1)
            {
                curModel = _modelNumbers[0];
            }
            else if (!String.IsNullOrEmpty(DefaultModel))
            {
                curModel = DefaultModel;
            }
            curModel = ModelGetActualNumber(curModel);
            url = url.Replace("%model%", curModel);
            url = url.Replace("%swkey%", WizardData.ModelSwKeyFromNumber(curModel));
            if (appendModel)
            {
                string link = ModelLinkFromNumber(curModel);
                if (!String.IsNullOrEmpty(link))
                {
                    url = UrlAddParameter(url, "m", link);
                }
            }
            if (appendSerialNumber)
            {
                url = UrlAddParameter(url, "sn", SettingSerialNumber);
            }

            return url;
        }

        public static String Title { get; set; }
        public static String TitleVrs { get; set; }
        public static String MfgDir { get; set; }
        public static String ModelDir { get; set; }
        public static int HardwareTimeout { get; set; }
        public static String SimModel { get; set; }
        public static String DefaultModel { get; set; }

        public static bool Any { get; set; }
        public static bool Multiple { get; set; }
        public static bool UsbOld { get; set; }
        public static bool Usb { get; set; }
        public static bool PairingId { get; set; }
        public static bool PairingIdOld { get; set; }
        public static bool Wifi { get; set; }
        public static bool Ether { get; set; }
        /// <summary>
        /// Only ApplicationWebsite appends the model link and the serial number; the other two only
        /// substitute placeholders.
        /// </summary>
        public static String SoftwareWebsite { get { return WebsiteGetUrl(_websiteSoftware, false, false); } }
        public static String ApplicationWebsite { get { return WebsiteGetUrl(_websiteApplication, true, true); } }
        public static String TroubleshootingWebsite { get { return WebsiteGetUrl(_websiteTroubleshooting, false, false); } }

        #endregion

        #region Setting

        /// <summary>
        /// Set by the static constructor to a CD run that is neither silent nor hidden.
        /// </summary>
        public static bool IsCd { get; set; }
        public static bool Silent { get; set; }
        public static bool HideScreen { get; set; }

        /// <summary>
        /// ReadXml preselects SettingConnection from the hardware attributes; the other settings
        /// start empty.
        /// </summary>
        public static ConnectionType SettingConnection { get; set; }
        public static String SettingPairingId { get; set; }
        public static String SettingSerialNumber { get; set; }
        public static String SettingModelNumber { get; set; }

        public static List<MainForm.InstallSection> RemovedSections { get; set; }

        #endregion

        #region Server

        /// <summary>
        /// _serverSupported is set by ReadXml from skipserver, and _installedCopy by ReadInstall.
        /// Before ReadXml runs they keep these initial values.
        /// </summary>
        private static bool _serverSupported = true;
        private static bool _installedCopy = false;

        /// <summary>
        /// The checks run in a fixed order. An unsupported server install beats even a command-line
        /// force. The force flags beat the installed-copy check, which in turn beats the check of
        /// whether the PC is a server system. Each outcome is logged.
        /// </summary>
        public static bool IsServer()
        {
            if (!_serverSupported)
            {
                OsLog.WriteDebugMessage("server install is not even supported");
                return false;
            }
            if (Program._forceServerInstall)
            {
                OsLog.WriteDebugMessage("server install because of commandline");
                return true;
            }
            if (Program._forceNoServerInstall)
            {
                OsLog.WriteDebugMessage("not server install because of commandline");
                return false;
            }

            if (_installedCopy)
            {
                OsLog.WriteDebugMessage("not server install because it is an installed copy");
                return false;
            }
            if (OsCfg.PcIsServerSystem())
            {
                OsLog.WriteDebugMessage("server install because computer is a server");
                return true;
            }
            OsLog.WriteDebugMessage("not server install");
            return false;
        }

        #endregion

        #region Support

        /// <summary>
        /// Returns the first argument whose name matches exactly, or null when the list is null or
        /// has no match.
        /// </summary>
        private static Velneto.LorsaTix.OS.Xml.OsXmlTask.Argument FindTag(string tag, List<Velneto.LorsaTix.OS.Xml.OsXmlTask.Argument> arguments)
        {
            if (arguments != null)
            {
                foreach (Velneto.LorsaTix.OS.Xml.OsXmlTask.Argument argument in arguments)
                {
                    if (argument.Name == tag)
                    {
                        return argument;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Any pairing option means a connection choice is needed. Otherwise both USB kinds
        /// together count as one main type, which alone is not enough.
        /// </summary>
        private static bool HaveMultipleConnections()
        {
            OsLog.WriteDebugMessage("HardwareConnectionTypeNeeded");

            if (PairingId || PairingIdOld)
            {
                OsLog.WriteDebugMessage("   have at least one network connection, so is needed");
                return true;
            }
            int mainTypes = 0;
            if (Usb || UsbOld)
            {
                mainTypes++;
            }
            if (mainTypes > 1)
            {
                OsLog.WriteDebugMessage("   have more than one 'main' type, so is needed");
                return true;
            }
            OsLog.WriteDebugMessage("   no network and only one other type, so NOT needed");
            return false;
        }

        /// <summary>
        /// The value must be a defined ConnectionType name, matched case-sensitively, or a defined
        /// number. It is accepted only when the matching connection is enabled; otherwise the
        /// current value is kept. Unknown is defined but falls to the default branch and is logged.
        /// </summary>
        private static ConnectionType ValidateConnectionType(Velneto.LorsaTix.OS.Xml.OsXmlTask.Argument argument, ConnectionType current)
        {
            if (argument == null || String.IsNullOrEmpty(argument.Value) || !Enum.IsDefined(typeof(ConnectionType), argument.Value))
            {
                OsLog.WriteDebugMessage("value is not valid");
                return current;
            }
            switch ((ConnectionType)Enum.Parse(typeof(ConnectionType), argument.Value))
            {
                case ConnectionType.UsbOld:
                    if (UsbOld)
                    {
                        return ConnectionType.UsbOld;
                    }
                    break;
                case ConnectionType.Usb:
                    if (Usb)
                    {
                        return ConnectionType.Usb;
                    }
                    break;
                case ConnectionType.PairingId:
                    if (PairingId || PairingIdOld)
                    {
                        return ConnectionType.PairingId;
                    }
                    break;
                default:
                    OsLog.WriteMessage("enum not supported");
                    break;
            }
            return current;
        }

        /// <summary>
        /// A missing or empty value keeps the current one. Otherwise only the trimmed text "true"
        /// gives true; "True", "1" or "yes" give false.
        /// </summary>
        private static bool ValidateBool(Velneto.LorsaTix.OS.Xml.OsXmlTask.Argument argument, bool current)
        {
            if (argument == null || String.IsNullOrEmpty(argument.Value))
            {
                OsLog.WriteDebugMessage("value is not valid");
                return current;
            }

            String value = argument.Value.Trim();

            if (value == "true") return true;
            return false;
        }

        /// <summary>
        /// A missing, non-numeric or overflowing value keeps the current one instead of throwing.
        /// </summary>
        private static int ValidateInt(Velneto.LorsaTix.OS.Xml.OsXmlTask.Argument argument, int current)
        {
            if (argument == null || String.IsNullOrEmpty(argument.Value))
            {
                OsLog.WriteDebugMessage("value is not valid");
                return current;
            }
            try
            {
                return Convert.ToInt32(argument.Value);
            }
            catch
            {
                OsLog.WriteDebugMessage("value is not valid");
            }
            return current;
        }

        /// <summary>
        /// Uses "?" for the first parameter and "&amp;" when the address already has one. An empty
        /// name or value leaves the address unchanged; for example, an empty serial number adds no
        /// sn parameter.
        /// </summary>
        private static string UrlAddParameter(string address, string variable, string value)
        {
            string url = address;
            if (String.IsNullOrEmpty(variable) || String.IsNullOrEmpty(value))
            {
                OsLog.WriteDebugMessage("url variable or value are missing");
                return url;
            }

            if (url.Contains("?"))
            {
                url += "&";
            }
            else
            {
                url += "?";
            }
            url += variable;
            url += "=";
            url += value;
            return url;
        }

        /// <summary>
        /// Returns the trimmed value, so a whitespace-only value becomes "" rather than keeping the
        /// current value.
        /// </summary>
        private static String ValidateString(Velneto.LorsaTix.OS.Xml.OsXmlTask.Argument argument, String current)
        {
            if (argument == null || String.IsNullOrEmpty(argument.Value))
            {
                OsLog.WriteDebugMessage("value is not valid");
                return current;
            }

            return argument.Value.Trim();
        }

        #endregion

        /// <summary>
        /// Only UsbOld, Usb and PairingId are chosen by ReadXml; Unknown is never assigned here.
        /// </summary>
        public enum ConnectionType
        {
            Unknown = -1,
            UsbOld = 0,
            Usb = 1,
            PairingId = 6
        }

        /// <summary>
        /// Divider, Progress and Body have no size of their own and use the default font size.
        /// </summary>
        public enum ControlItem
        {
            Default = 0,
            Prompt = 1,
            Choice = 2,
            Description = 3,
            Instructions = 4,
            Sections = 5,
            Divider = 6,
            Progress = 7,
            Button = 8,
            TestScan = 9,
            Body = 10
        }
    }
}
