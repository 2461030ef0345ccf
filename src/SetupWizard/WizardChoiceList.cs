using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Velneto.LorsaTix.OS.Logging;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;

namespace Velneto.LorsaTix.SetupWizard
{
    /// <summary>
    /// This is a list class which a panel can be created from
    /// the panel will create controls which can control logic
    /// in an external class or can execute a command.
    /// </summary>
    public class WizardChoiceList
    {
        #region WizardChoiceList

        private WizardData.ControlItem _controlItem;
        /// <summary>
        /// _list and _defaultChecked are parallel: index i of one always matches index i of the
        /// other, so every add must add to both.
        /// </summary>
        private List<WizardListPanel.WizardListPanelInfo> _list = new List<WizardListPanel.WizardListPanelInfo>();
        /// <summary>
        /// The checked state each item starts with, used to restore choices with CheckUsingDefault
        /// and CheckAllDefaults.
        /// </summary>
        private List<bool> _defaultChecked = new List<bool>();

        public WizardChoiceList(WizardData.ControlItem controlItem = WizardData.ControlItem.Choice)
        {
            _controlItem = controlItem;
        }

        /// <summary>
        /// Adds a command that can be executed from within
        /// the ShowWizardResultsForm class
        /// </summary>
        /// <param name="resourceName"></param>
        /// <param name="command"></param>
        public void AddExecute(string resourceName, string command)
        {
            OsLog.WriteDebugMessage("   Execute: resourceName - " + resourceName);
            // Text falls back to the resource name, while Info and Description may be null when no
            // resource exists.
            AddExecute(Text(resourceName), Info(resourceName), command, Description(resourceName));
        }

        /// <summary>
        /// Adds a command that can be executed from within
        /// the ShowWizardResultsForm class
        /// The _name for the item if it is executed will be the index value (i.e. "0", "1","2")
        /// </summary>
        /// <param name="text"></param>
        /// <param name="command"></param>
        /// <param name="description"></param>
        public void AddExecute(string text, string info, string command, string description = null)
        {
            int count = _list.Count;
            // The name is the position in the list, e.g. the third item added is "2"; an item
            // added earlier with that name would also be found first by name lookups.
            string name = count.ToString();

            OsLog.WriteDebugMessage("   Execute: name=" + name + ", text=" + text + ", command=" + command);

            WizardListPanel.WizardListItemType wizardItem = WizardListPanel.WizardListItemType.Text;

            // Without a command the item is shown as plain text and Execute on it would have no
            // command to start.
            if (command != null)
                wizardItem = WizardListPanel.WizardListItemType.TextLink;

            _list.Add(new WizardListPanel.WizardListPanelInfo(wizardItem, name, text, info, command, description));
            // Execute items count as checked by default, so CheckAllDefaults sets them to checked.
            _defaultChecked.Add(true);
        }


        /// <summary>
        /// Adds a checkbox item whose result can later be read
        /// with IsChecked.
        /// 
        /// _name is the index position: "0", "1", "2", ...
        /// </summary>
        /// <param name="resourceName"></param>
        /// <param name="defaultCheck"></param>
        /// <param name="enabled"></param>
        public void AddChoice(string resourceName, bool defaultCheck = true, bool enabled = true)
        {
            // The name is the current count, so mixing this with named adds can make two items
            // share one name.
            AddChoice(_list.Count, resourceName, defaultCheck, enabled);
        }

        /// <summary>
        /// Add a choice with a name - the name can be an enum, a string, a number ...
        /// defaultCheck - if set to true will automatically check it
        /// </summary>
        /// <param name="name"></param>
        /// <param name="resourceName"></param>
        /// <param name="defaultCheck"></param>
        public void AddChoice(object name, string resourceName, bool defaultCheck = true, bool enabled = true)
        {
            // name must not be null; its ToString() value is the key used by every lookup.
            OsLog.WriteDebugMessage("   Choice: name=" + name.ToString() + ", resourceName=" + resourceName + ", selected=" + defaultCheck.ToString() + ", enabled=" + enabled.ToString());
            WizardListPanel.WizardListItemType wizardItem;

            if (defaultCheck)
            {
                wizardItem = WizardListPanel.WizardListItemType.CheckboxChecked;
                if (!enabled)
                    wizardItem = WizardListPanel.WizardListItemType.CheckboxCheckedDisabled;
            }
            else
            {
                wizardItem = WizardListPanel.WizardListItemType.CheckboxUnchecked;
                if (!enabled)
                    wizardItem = WizardListPanel.WizardListItemType.CheckboxUncheckedDisabled;
            }

            _list.Add(new WizardListPanel.WizardListPanelInfo(wizardItem, name.ToString(), Text(resourceName), Info(resourceName), null, Description(resourceName)));
            _defaultChecked.Add(defaultCheck);
        }

        /// <summary>
        /// Adds a radio button item whose result can later be read
        /// with IsChecked.
        /// 
        /// _name is the index position: "0", "1", "2", ...
        /// </summary>
        /// <param name="resourceName"></param>
        /// <param name="isDefault"></param>
        public void AddOption(string resourceName, bool isDefault)
        {
            AddOption(_list.Count, resourceName, isDefault, "");
        }

        /// <summary>
        /// Add an option with a name - the name can be an enum, a string, a number ...
        /// isDefault - if set to true will automatically check it and uncheck the others
        /// </summary>
        /// <param name="name"></param>
        /// <param name="resourceName"></param>
        /// <param name="isDefault"></param>
        public void AddOption(object name, string resourceName, bool isDefault, string descriptionPostFix = "")
        {
            OsLog.WriteDebugMessage("   Option: name=" + name.ToString() + ", resourceName=" + resourceName + ", descriptionPostFix=" + descriptionPostFix);
            WizardListPanel.WizardListItemType wizardItem;

            if (isDefault)
            {
                wizardItem = WizardListPanel.WizardListItemType.RadiobuttonChecked;
                // there is a default, so all the other should be not
                for (int i = 0; i < _defaultChecked.Count; i++)
                {
                    _defaultChecked[i] = false;
                    _list[i].Checked = false;
                }
            }
            else
            {
                wizardItem = WizardListPanel.WizardListItemType.RadiobuttonUnchecked;
            }

            _list.Add(new WizardListPanel.WizardListPanelInfo(wizardItem, name.ToString(), Text(resourceName), Info(resourceName), null, Description(resourceName, descriptionPostFix)));
            _defaultChecked.Add(isDefault);
        }

        /// <summary>
        /// This will create all the controls within the total_panel
        /// and will also provide callback for all the events on that
        /// control.  When the wizard goes to the next panel, we will
        /// just store the results of controls.
        /// 
        /// if commandEvent is not NULL, we are using it as a callback
        /// function for the tooltips and textlinks.  When one of these
        /// are used during the evet of is working with a control and the
        /// param is NOT NULL, we are executing it and passing the control,
        /// to the function.  IT IS OUR RESPONSIBILITY to block messages
        /// or return an error code back or whatever.
        /// 
        /// </summary>
        /// <param name="wizardListPanel"></param>
        public void FillPanel(WizardListPanel wizardListPanel, EventHandler commandEvent = null)
        {
            // The panel is filled from the live _list, so later changes to Checked or Visible act
            // on the same item objects.
            wizardListPanel.Fill(_controlItem, _list, commandEvent);
        }

        /// <summary>
        /// This will change the settings of a checkbox or choice by checking to
        /// see if it is one of the defaults and setting it back, otherwise
        /// set it to false.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="check"></param>
        public void CheckUsingDefault(object name, bool check)
        {

            // Only the first item with a matching name is changed.
            for (int i = 0; i < _list.Count; i++)
            {
                if (_list[i].Name == name.ToString())
                {
                    // Checking sets the item back to its default rather than to true, so an item
                    // whose default is unchecked stays unchecked.
                    if (check)
                        _list[i].Checked = _defaultChecked[i];
                    else
                        _list[i].Checked = false;

                    OsLog.WriteDebugMessage("   check " + _list[i].Name + "=" + check.ToString());

                    return;
                }
            }
            OsLog.WriteDebugMessage(name.ToString() + " not found");
        }

        /// <summary>
        /// Sets every item back to its default checked state.
        /// </summary>
        public void CheckAllDefaults()
        {
            OsLog.WriteDebugMessage("   CheckAllDefaults");
            for (int i = 0; i < _list.Count; i++)
            {
                _list[i].Checked = _defaultChecked[i];
            }
        }


        /// <summary>
        /// This will return a boolean result to know if the
        /// user checked the checkbox item, depending on the 
        /// name/position that was checked.
        /// </summary>
        /// <param name="name"></param>
        public bool IsChecked(object name)
        {
            foreach (WizardListPanel.WizardListPanelInfo item in _list)
            {
                if (item.Name == name.ToString())
                {
                    bool check = item.Checked;
                    OsLog.WriteDebugMessage("   IsChecked: " + item.Name + "=" + check.ToString());
                    return check;
                }
            }
            OsLog.WriteDebugMessage("   IsChecked: " + name.ToString() + " not found");
            return false;
        }

        /// <summary>
        /// This will return true if an item with the
        /// given name/position is in the list.
        /// </summary>
        /// <param name="name"></param>
        public bool InList(object name)
        {
            foreach (WizardListPanel.WizardListPanelInfo item in _list)
            {
                if (item.Name == name.ToString())
                {
                    OsLog.WriteDebugMessage("   InList: " + item.Name + "=true");
                    return true;
                }
            }
            OsLog.WriteDebugMessage("   InList: " + name.ToString() + "=false");
            return false;
        }


        /// <summary>
        /// This is using the _name or position set via AddExecute 
        /// to start a process.  IF the name item was not found in
        /// the list, the error will be returned.  If the process
        /// was launched and the user canceled it, we will return
        /// the empty string as if it was ok (the user canceled it).
        /// 
        /// An error message should have the location of the string.Format()
        /// to indicate what is executing.
        /// Ex:
        /// "Failed to start {0}: code={1}"
        /// </summary>
        /// <param name="name"></param>
        /// <param name="wait"> wait to exit if ! false </param>
        public string Execute(object name, string error, bool wait = true)
        {
            int i;
            for (i = 0; i < _list.Count; i++)
            {
                if (_list[i].Name == name.ToString())
                    break;
            }

            // An unknown name gives a formatted error with "???" and code -2 in place of the item
            // text.
            if (i >= _list.Count)
            {
                OsLog.WriteMessage("   could not start process: NULL data");
                return String.Format(error, "???", -2);
            }

            OsLog.WriteDebugMessage("Execute item: " + _list[i].Name + "=" + _list[i].Command);

            Process process = new Process();
            // The command is started with no arguments; any arguments must be part of the command
            // string.
            process.StartInfo = new ProcessStartInfo(_list[i].Command, "");

            try
            {
                // Start returns false when an existing process was reused, and then there is
                // nothing to wait for.
                if (process.Start() == false)
                {
                    OsLog.WriteMessage("   process was re-used: " + _list[i].Command);
                }
                else if (wait)
                {
                    OsLog.WriteDebugMessage("   waiting for process to finish");
                    // Blocks the calling thread, such as the UI thread, until the started program
                    // exits.
                    process.WaitForExit();
                    OsLog.WriteDebugMessage("   process is finish");
                }
            }
            catch (Win32Exception ex)
            {
                // Native code 1223 is treated as the user declining the start, which counts as
                // success and gives "".
                if (ex.NativeErrorCode == 1223)   // operation cancel by user
                {
                    OsLog.WriteMessage("    user canceled starting the process: " + _list[i].Command + " " + ex.Message);
                    return "";
                }

                OsLog.WriteMessage("    exception starting process: " + _list[i].Command + " (" + ex.ErrorCode + ") (" + ex.NativeErrorCode + ") " + ex.Message);

                // Codes passed to the error format: -1 any other exception, -2 unknown name, -3
                // Win32 start failure.
                return String.Format(error, _list[i].TextForMessage, -3);
            }
            catch (Exception ex)     // catch everything
            {
                OsLog.WriteMessage("    exception starting process: " + _list[i].Command + " " + ex.Message + "\n\n" + ex.StackTrace);

                return String.Format(error, _list[i].TextForMessage, -1);
            }
            finally
            {
                process.Dispose();
            }

            // An empty string means success; the exit code of the started program is not checked.
            return "";
        }

        /// <summary>
        /// This is a helper function to get the name of an item row.
        /// The names are human readable.  Can be used with the Text()
        /// function to write a helpful message.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string Name(int index)
        {
            if (index >= 0 && index < _list.Count)
                return _list[index].Name;

            return "";
        }

        /// <summary>
        /// This is a helper function that returns the text of the
        /// item at the given index.  If not found, return ""
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string Text(int index)
        {
            if (index >= 0 && index < _list.Count)
                return _list[index].Text;
            return "";
        }

        /// <summary>
        /// This is a helper function and can be used for when a page
        /// wants to hide buttons/items based on some criteria.  There
        /// will be times when we overwrite data on some screens and
        /// the user portion is used to help maintain dynamic pages,
        /// i.e. when the latter pages depend on the first pages, sort
        /// of on a command pattern type layout.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="visible"></param>
        public void Visible(object name, bool visible)
        {
            foreach (WizardListPanel.WizardListPanelInfo item in _list)
            {
                if (item.Name == name.ToString())
                {
                    OsLog.WriteDebugMessage("   set Visible for " + item.Name + "=" + visible.ToString());
                    item.Visible = visible;

                    // we just made unvisible, and we are checked
                    if (visible == false && item.WizardListItemType == WizardListPanel.WizardListItemType.RadiobuttonChecked)
                    {
                        bool found = false;
                        item.WizardListItemType = WizardListPanel.WizardListItemType.RadiobuttonUnchecked;

                        // first try and find pre-checked
                        int j;
                        // First pick the first visible item whose default is checked, which may be
                        // a checkbox as well as a radio button.
                        for (j = 0; j < _list.Count; j++)
                        {
                            if (_list[j].Visible == true && _defaultChecked[j] == true)
                            {
                                found = true;
                                break;
                            }
                        }

                        // no pre-checked found, look for any visible
                        if (!found)
                        {
                            for (j = 0; j < _list.Count; j++)
                            {
                                if (_list[j].Visible == true)
                                {
                                    found = true;
                                    break;
                                }
                            }
                        }

                        // The hidden item was unchecked above, so only the newly chosen item is
                        // checked here.
                        if (found)
                        {
                            _list[j].Checked = true;
                            _list[j].WizardListItemType = WizardListPanel.WizardListItemType.RadiobuttonChecked;
                            OsLog.WriteDebugMessage("   was checked, so found checked: " + _list[j].Name);
                        }
                        else
                        {
                            OsLog.WriteDebugMessage("   was checked, but found nothing else to pick");
                        }
                    }
                    return;
                }
            }
            OsLog.WriteDebugMessage("   Visible could not find " + name.ToString());
        }

        /// <summary>
        /// This is a helper function to get the list count.
        /// </summary>
        /// <returns></returns>
        public int Count { get { return _list.Count; } set { } }


        /// <summary>
        /// Returns the localized text for the resource name from Resources.Strings.
        /// If the resource was not found, return the resource name
        /// </summary>
        /// <param name="resourceName"></param>
        /// <returns></returns>
        string Text(string resourceName)
        {
            // A missing resource shows the resource name itself, so a typo shows up on screen
            // instead of as a blank.
            string text = Velneto.LorsaTix.SetupWizard.Resources.Strings.ResourceManager.GetString(resourceName);
            if (text == null)
                text = resourceName;
            return text;
        }

        /// <summary>
        /// For mouse-over info, may not always have one,
        /// as such this is an optional text that can be added
        /// 
        /// </summary>
        /// <param name="resourceName"></param>
        /// <returns></returns>
        string Info(string resourceName)
        {
            // Looks up resourceName + "Info"; it gives null, not the name, when that resource is
            // missing.
            return Velneto.LorsaTix.SetupWizard.Resources.Strings.ResourceManager.GetString(resourceName + "Info");
        }

        /// <summary>
        /// For mouse-over descriptions, may not always have one,
        /// as such this is an optional text that can be added
        /// 
        /// </summary>
        /// <param name="resourceName"></param>
        /// <returns></returns>
        string Description(string resourceName, string postfix = "")
        {
            // Looks up resourceName + "Desc" + postfix, so e.g. "Scan" with postfix "2" reads
            // "ScanDesc2".
            return Velneto.LorsaTix.SetupWizard.Resources.Strings.ResourceManager.GetString(resourceName + "Desc" + postfix);
        }
        #endregion
    }

}
