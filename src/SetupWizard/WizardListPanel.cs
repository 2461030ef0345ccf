/*
 * A single-column table panel that builds one auto-sized row per WizardListPanelInfo. Fill clears
 * earlier rows, keeps the caller's list by reference and calls Add for each item. Add wraps a
 * step, checkbox, radio, or text control, plus an optional info button, in a row panel named after
 * the item. Click handlers find their item by comparing the sender's Name with each item's Name.
 * They update the item's Checked state and call the handler passed to Fill, with the item name as
 * sender. SetCheckState and SetEnabled use the same name lookup, and the first match wins.
 */
namespace Velneto.LorsaTix.SetupWizard
{
	public class WizardListPanel : System.Windows.Forms.TableLayoutPanel
	{
		/// <summary>
		/// Describes one row. Add sets Control to the built control, or to null when the item is
		/// hidden, and the Checked setter rewrites WizardListItemType.
		/// </summary>
		public class WizardListPanelInfo
		{
			// ***
			#region Constructor
			public WizardListPanelInfo(WizardListItemType wizardListItemType, string name, string text, string info, string command, string description = null)
			{
				WizardListItemType = wizardListItemType;
				Name = name;
				Text = text;
				Info = info;
				Command = command;
				Description = description;
				// Stays null until Add builds a control for this item.
				Control = null;
				Visible = true;
			}
			#endregion
			// ***
			#region Public Methods
			public bool Checked
			{
				get
				{
					// An indeterminate checkbox counts as checked, and so does a disabled checked
					// one.
					switch (WizardListItemType)
					{
						case WizardListItemType.CheckboxChecked:
						case WizardListItemType.CheckboxIndeterminate:
						case WizardListItemType.CheckboxCheckedDisabled:
						case WizardListItemType.RadiobuttonChecked:
							return true;
						default:
							return false;
					}
				}
				set
				{
					// Each case moves to the sibling type, so disabled stays disabled; for
					// example, CheckboxUncheckedDisabled set to true becomes
					// CheckboxCheckedDisabled. Indeterminate turns into plain Checked or
					// Unchecked. TextLink and Text ignore the value.
					switch (WizardListItemType)
					{
						case WizardListItemType.CheckboxUnchecked:
							if (value)
								WizardListItemType = WizardListItemType.CheckboxChecked;
							break;

						case WizardListItemType.CheckboxChecked:
							if (!value)
								WizardListItemType = WizardListItemType.CheckboxUnchecked;
							break;

						case WizardListItemType.CheckboxIndeterminate:
							if (!value)
								WizardListItemType = WizardListItemType.CheckboxUnchecked;
							else
								WizardListItemType = WizardListItemType.CheckboxChecked;
							break;

						case WizardListItemType.CheckboxUncheckedDisabled:
							if (value)
								WizardListItemType = WizardListItemType.CheckboxCheckedDisabled;
							break;

						case WizardListItemType.CheckboxCheckedDisabled:
							if (!value)
								WizardListItemType = WizardListItemType.CheckboxUncheckedDisabled;
							break;

						case WizardListItemType.RadiobuttonUnchecked:
							if (value)
								WizardListItemType = WizardListItemType.RadiobuttonChecked;
							break;

						case WizardListItemType.RadiobuttonChecked:
							if (!value)
								WizardListItemType = WizardListItemType.RadiobuttonUnchecked;
							break;
					}
				}
			}
			#endregion
			// ***
			#region Public Properties
			public WizardListItemType WizardListItemType { get; set;}
			public string Name { get; set;}
			public string Text { get; set;}
			public string Info { get; set;}
			public string Command { get; set;}
			public string Description { get; set;}
			public System.Windows.Forms.Control Control { get; set;}
			public bool Visible { get; set;}
			/// <summary>
			/// Doubled ampersands become one and single ones are removed, so "Save &amp;&amp;
			/// &amp;Exit" gives "Save &amp; Exit".
			/// </summary>
			public string TextForMessage { get { return Text.Replace("&&", "keepamp").Replace("&", "").Replace("keepamp", "&"); } }
			#endregion
		}
		// ***
		//Public Methods
		public void Fill(WizardData.ControlItem controlItem, System.Collections.Generic.List<WizardListPanelInfo> wizardListPanelInfoList, System.EventHandler commandEvent = null)
		{
			Velneto.LorsaTix.OS.Logging.OsLog.WriteDebugMessage("   fill list panel");
			// Runs on the first Fill only: the panel is widened by the scroll bar width plus 2,
			// and right padding reserves room for that bar. For example, a 17-pixel scroll bar
			// adds 19 pixels of width.
			if (!_initialized)
			{
				_initialized = true;
				this.BackColor = WizardData.GetBackColor(controlItem);
				RowCount = 0;
				//Make room for scroll bar
				this.Width += System.Windows.Forms.SystemInformation.VerticalScrollBarWidth + 2;
				this.Padding = new System.Windows.Forms.Padding(0, 0, System.Windows.Forms.SystemInformation.VerticalScrollBarWidth, 0);
			}

			// Disposes the previous rows and their controls before the new list is stored.
			Clear();

			// The list is kept by reference, so the clicks and setters below change the caller's
			// objects directly.
			_wizardListPanelInfoList = wizardListPanelInfoList;
			string addedItems = "";
			// Hidden items make Add return false and are left out of the logged list.
			foreach (var wizardListPanelInfo in _wizardListPanelInfoList)
				if (Add(controlItem, wizardListPanelInfo))
					addedItems = addedItems + " " + wizardListPanelInfo.Name + "(" + wizardListPanelInfo.WizardListItemType.ToString() + ")";
			Velneto.LorsaTix.OS.Logging.OsLog.WriteDebugMessage(">>>Fill: " + addedItems);

			// The handler is replaced on every Fill; without commandEvent, clicks still update
			// state but notify no one.
			_eventHandler = null;
			if (commandEvent != null)
				_eventHandler = new System.EventHandler(commandEvent.Invoke);
		}

		public void SetCheckState(string name, System.Windows.Forms.CheckState checkState)
		{
			// Only the first item with a matching name is changed. A hidden item has a null
			// Control, so it is logged as unsupported.
			for (var row = 0; row < _wizardListPanelInfoList.Count; row++)
				if (_wizardListPanelInfoList[row].Name == name)
				{
					if (!(_wizardListPanelInfoList[row].Control is WizardListPanelBaseControl))
					{
						Velneto.LorsaTix.OS.Logging.OsLog.WriteDebugMessage(name + "not a supported control");
						return;
					}
					(_wizardListPanelInfoList[row].Control as WizardListPanelBaseControl).CheckState = checkState;
					Velneto.LorsaTix.OS.Logging.OsLog.WriteDebugMessage(name + ", checkstate=" + checkState.ToString());
					return;
				}
			Velneto.LorsaTix.OS.Logging.OsLog.WriteDebugMessage(name.ToString() + " not found");
		}

		public void SetEnabled(string name, bool enabled)
		{
			// Same name lookup as SetCheckState, but toggles Enabled.
			for (var row = 0; row < _wizardListPanelInfoList.Count; row++)
				if (_wizardListPanelInfoList[row].Name == name)
				{
					if (!(_wizardListPanelInfoList[row].Control is WizardListPanelBaseControl))
					{
						Velneto.LorsaTix.OS.Logging.OsLog.WriteDebugMessage(name + "not a supported control");
						return;
					}
					(_wizardListPanelInfoList[row].Control as WizardListPanelBaseControl).Enabled = enabled;
					Velneto.LorsaTix.OS.Logging.OsLog.WriteDebugMessage(name + ", enabled=" + enabled.ToString());
					return;
				}
			Velneto.LorsaTix.OS.Logging.OsLog.WriteDebugMessage(name.ToString() + " not found");
		}

		// ***
		//Private fields
		private bool _initialized = false;
		// ***
		//Private Methods
		bool Add(WizardData.ControlItem controlItem, WizardListPanelInfo wizardListPanelInfo)
		{
			// Builds the row for one visible item and returns true, or returns false for a hidden
			// item.
			bool isCheckbox = false;
			bool isRadioButton = false;
			System.Windows.Forms.CheckState checkState = System.Windows.Forms.CheckState.Unchecked;
			Velneto.LorsaTix.OS.Logging.OsLog.WriteDebugMessage("   add item: name=" + wizardListPanelInfo.Name + " type: " + wizardListPanelInfo.WizardListItemType.ToString());
			// Clearing Control keeps a hidden item from pointing at a control that Clear has
			// already disposed.
			if (!wizardListPanelInfo.Visible)
			{
				Velneto.LorsaTix.OS.Logging.OsLog.WriteDebugMessage("   not visible, so do not add");
				wizardListPanelInfo.Control = null;
				return false;
			}
			// Paired with the ResumeLayout at the end. The only early return comes before this
			// line.
			SuspendLayout();

			switch (wizardListPanelInfo.WizardListItemType)
			{
				// Any type without its own case also falls into this one and becomes an unchecked
				// checkbox.
				case WizardListItemType.CheckboxUnchecked:
				default:
					isCheckbox = true;
					checkState = System.Windows.Forms.CheckState.Unchecked;
					break;
				case WizardListItemType.CheckboxChecked:
					isCheckbox = true;
					checkState = System.Windows.Forms.CheckState.Checked;
					break;
				case WizardListItemType.CheckboxIndeterminate:
					isCheckbox = true;
					checkState = System.Windows.Forms.CheckState.Indeterminate;
					break;
				case WizardListItemType.CheckboxUncheckedDisabled:
					isCheckbox = true;
					checkState = System.Windows.Forms.CheckState.Unchecked;
					break;
				case WizardListItemType.CheckboxCheckedDisabled:
					isCheckbox = true;
					checkState = System.Windows.Forms.CheckState.Checked;
					break;
				case WizardListItemType.TextLink:
					checkState = System.Windows.Forms.CheckState.Unchecked;
					// A link without a Command is changed to Text in the caller's item, so it is
					// built as plain text without a click handler.
					if (wizardListPanelInfo.Command == null)
					{
						wizardListPanelInfo.WizardListItemType = WizardListItemType.Text;
						Velneto.LorsaTix.OS.Logging.OsLog.WriteDebugMessage("command was null");
					}
					break;
				case WizardListItemType.Text:
					checkState = System.Windows.Forms.CheckState.Unchecked;
					break;
				case WizardListItemType.RadiobuttonUnchecked:
					isRadioButton = true;
					checkState = System.Windows.Forms.CheckState.Unchecked;
					break;
				case WizardListItemType.RadiobuttonChecked:
					isRadioButton = true;
					checkState = System.Windows.Forms.CheckState.Checked;
					break;
			}

			// Excludes the scroll bar room that the first Fill added to the panel width.
			int width = this.Width - (System.Windows.Forms.SystemInformation.VerticalScrollBarWidth + 2);
			int infoHeight = 0;
			int infoImageOffset = 0;
			int itemWidth = width;
			// With Info text, the item is narrowed to make room for the info icon at the right.
			// For example, width 400 and a 16-wide icon give an offset of 384 and an item width of
			// 376.
			if (!string.IsNullOrEmpty(wizardListPanelInfo.Info))
			{
				//Info button
				infoHeight = Velneto.LorsaTix.SetupWizard.Properties.Resources.info.Height;
				infoImageOffset = width - Velneto.LorsaTix.SetupWizard.Properties.Resources.info.Width;
				itemWidth = infoImageOffset - 8;
			}
			var rowPanel = new System.Windows.Forms.Panel();
			rowPanel.SuspendLayout();
			rowPanel.AutoSize = true;
			rowPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			rowPanel.BackColor = WizardData.GetBackColor(controlItem);
			// The first row gets no top gap and later rows get GetChoiceGap; every row has an
			// 8-pixel bottom margin.
			rowPanel.Margin = new System.Windows.Forms.Padding(0, RowStyles.Count == 0 ? 0 : WizardData.GetChoiceGap(controlItem), 0, 8);
			rowPanel.Location = new System.Drawing.Point(0, 0);
			// Setting equal minimum and maximum width with zero height fixes the width while
			// AutoSize lets the height follow the contents.
			rowPanel.MinimumSize = rowPanel.MaximumSize = new System.Drawing.Size(width, 0);
			rowPanel.Name = wizardListPanelInfo.Name;

			// A Sections list builds a step for every item type; it is disabled only for the two
			// disabled checkbox types.
			if (controlItem == WizardData.ControlItem.Sections)
			{
				var wizardListPanelStep = new WizardListPanelStep(itemWidth, infoHeight, wizardListPanelInfo.Name, wizardListPanelInfo.Text);
				wizardListPanelStep.CheckState = checkState;
				wizardListPanelStep.Enabled = !(wizardListPanelInfo.WizardListItemType == WizardListItemType.CheckboxUncheckedDisabled
					 || wizardListPanelInfo.WizardListItemType == WizardListItemType.CheckboxCheckedDisabled);
				rowPanel.Controls.Add(wizardListPanelStep);
				wizardListPanelInfo.Control = wizardListPanelStep;
			}
			else
				if (isCheckbox)
			{
				var wizardListPanelCheckbox = new WizardListPanelCheckBox(itemWidth, infoHeight, wizardListPanelInfo.Name, wizardListPanelInfo.Text, wizardListPanelInfo.Description);
				// Indeterminate items show as checked in the checkbox.
				wizardListPanelCheckbox.Checked = (wizardListPanelInfo.WizardListItemType == WizardListItemType.CheckboxChecked
					 || wizardListPanelInfo.WizardListItemType == WizardListItemType.CheckboxIndeterminate
					 || wizardListPanelInfo.WizardListItemType == WizardListItemType.CheckboxCheckedDisabled);
				wizardListPanelCheckbox.Click += new System.EventHandler(checkBox_Click);
				wizardListPanelCheckbox.Enabled = !(wizardListPanelInfo.WizardListItemType == WizardListItemType.CheckboxUncheckedDisabled
					 || wizardListPanelInfo.WizardListItemType == WizardListItemType.CheckboxCheckedDisabled);
				rowPanel.Controls.Add(wizardListPanelCheckbox);
				wizardListPanelInfo.Control = wizardListPanelCheckbox;
			}
			else if (isRadioButton)
			{
				var wizardListPanelRadioButton = new WizardListPanelRadioButton(itemWidth, infoHeight, wizardListPanelInfo.Name, wizardListPanelInfo.Text, wizardListPanelInfo.Description);
				wizardListPanelRadioButton.Checked = (wizardListPanelInfo.WizardListItemType == WizardListItemType.RadiobuttonChecked);
				wizardListPanelRadioButton.Click += new System.EventHandler(radioButton_Click);
				wizardListPanelRadioButton.Enabled = !(wizardListPanelInfo.WizardListItemType == WizardListItemType.CheckboxUncheckedDisabled
					 || wizardListPanelInfo.WizardListItemType == WizardListItemType.CheckboxCheckedDisabled);
				wizardListPanelInfo.Control = wizardListPanelRadioButton;
				rowPanel.Controls.Add(wizardListPanelRadioButton);
			}
			else if (wizardListPanelInfo.WizardListItemType == WizardListItemType.TextLink)
			{
				var wizardListPanelText = new WizardListPanelText(itemWidth, infoHeight, wizardListPanelInfo.Name, wizardListPanelInfo.Text, wizardListPanelInfo.Description, true);
				// Only link rows get a click handler, which raises the handler from Fill without
				// changing any state.
				wizardListPanelText.Click += new System.EventHandler(control_Click);
				wizardListPanelText.Enabled = !(wizardListPanelInfo.WizardListItemType == WizardListItemType.CheckboxUncheckedDisabled
					 || wizardListPanelInfo.WizardListItemType == WizardListItemType.CheckboxCheckedDisabled);
				rowPanel.Controls.Add(wizardListPanelText);
				wizardListPanelInfo.Control = wizardListPanelText;
			}
			else
			{
				// Plain text rows get no click handler.
				var wizardListPanelText = new WizardListPanelText(itemWidth, infoHeight, wizardListPanelInfo.Name, wizardListPanelInfo.Text, wizardListPanelInfo.Description, false);
				wizardListPanelText.Enabled = !(wizardListPanelInfo.WizardListItemType == WizardListItemType.CheckboxUncheckedDisabled
					 || wizardListPanelInfo.WizardListItemType == WizardListItemType.CheckboxCheckedDisabled);
				rowPanel.Controls.Add(wizardListPanelText);
				wizardListPanelInfo.Control = wizardListPanelText;
			}
			if (!string.IsNullOrEmpty(wizardListPanelInfo.Info))
			{
				// The info button has the same Name as its item, because infoButton_Click finds
				// the row by name.
				var infoButton = new System.Windows.Forms.Button();
				infoButton.BackgroundImage = Velneto.LorsaTix.SetupWizard.Properties.Resources.info;
				// Placed at the offset computed above, so its right edge lines up with the usable
				// row width.
				infoButton.Location = new System.Drawing.Point(infoImageOffset, 0);
				infoButton.Margin = new System.Windows.Forms.Padding(0);
				infoButton.Name = wizardListPanelInfo.Name;
				infoButton.Padding = new System.Windows.Forms.Padding(0);
				infoButton.Size = new System.Drawing.Size(infoButton.BackgroundImage.Width, infoButton.BackgroundImage.Height);
				infoButton.BackColor = System.Drawing.Color.Transparent;
				infoButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
				infoButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
				infoButton.FlatAppearance.BorderSize = 0;
				infoButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
				infoButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
				infoButton.TabIndex = 2;
				infoButton.TabStop = true;
				infoButton.Cursor = System.Windows.Forms.Cursors.Hand;
				infoButton.Click += new System.EventHandler(infoButton_Click);
				rowPanel.Controls.Add(infoButton);
			}
			else
			{
				Velneto.LorsaTix.OS.Logging.OsLog.WriteDebugMessage("no info");
			}
			// The next line of code runs only after this layout pass, so the existing note below
			// holds.
			rowPanel.ResumeLayout(true);
			// Mirroring happens once the row is laid out, so its controls have their real width, and
			// before the row is added to this panel; its controls are mirrored within the row's width.
			if (RtlHelper.IsRtl())
			{
				RtlHelper.FlipControl(rowPanel, true);
			}
			// RowCount grows first, so the new row goes into the last index, RowCount - 1, with an
			// auto-size style.
			RowCount++;
			RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			Controls.Add(rowPanel, 0, RowCount - 1);
			// Forces an immediate repaint before layout resumes.
			this.Update();
			this.ResumeLayout(true);
			return true;
		}

		void Clear()
		{
			// Walks backwards so each RemoveAt leaves the indices still to be visited unchanged;
			// each child is disposed before its row panel.
			for (var i = Controls.Count - 1; i >= 0; i--)
			{
				for (int ii = Controls[i].Controls.Count - 1; ii >= 0; ii--)
				{
					var ctrl = Controls[i].Controls[ii];
					Controls[i].Controls.RemoveAt(ii);
					ctrl.Dispose();
				}
				var row = Controls[i];
				Controls.RemoveAt(i);
				row.Dispose();
			}
			// Fill assigns the new list right after this call.
			_wizardListPanelInfoList = null;
			RowCount = 0;
			RowStyles.Clear();
			this.Update();
		}

		/// <summary>
		/// Finds the item by the sender's name. The new state is the checkbox's own Checked value
		/// when the sender is a WizardListPanelCheckBox, and otherwise the stored state toggled.
		/// </summary>
		void checkBox_Click(object sender, System.EventArgs e)
		{
			for (var row = 0; row < _wizardListPanelInfoList.Count; row++)
				if (_wizardListPanelInfoList[row].Name == (sender as System.Windows.Forms.Control).Name)
				{
					var newChecked = !_wizardListPanelInfoList[row].Checked;
					if (sender is WizardListPanelCheckBox)
						newChecked = (sender as WizardListPanelCheckBox).Checked;
					_wizardListPanelInfoList[row].Checked = newChecked;
					Velneto.LorsaTix.OS.Logging.OsLog.WriteDebugMessage(">>>Choice selected: " + _wizardListPanelInfoList[row].Name + ", checked=" + newChecked.ToString());
					if (_eventHandler != null)
					{
						Velneto.LorsaTix.OS.Logging.OsLog.WriteDebugMessage("call event handle");
						_eventHandler(_wizardListPanelInfoList[row].Name, System.EventArgs.Empty);
					}
					return;
				}
			Velneto.LorsaTix.OS.Logging.OsLog.WriteDebugMessage("Choice clicked but not found");
		}

		void radioButton_Click(object sender, System.EventArgs e)
		{
			// The whole list is treated as one option group. The clicked row becomes checked and
			// every other row unchecked, both in its info and in its option button. Hidden rows have
			// a null Control and text rows no option button, so only their info is updated.
			// newChecked is used only in the log line.
			for (var row = 0; row < _wizardListPanelInfoList.Count; row++)
				if (_wizardListPanelInfoList[row].Name == (sender as System.Windows.Forms.Control).Name)
				{
					bool newChecked = true;
					if (sender is System.Windows.Forms.RadioButton)
						newChecked = (sender as System.Windows.Forms.RadioButton).Checked;
					for (var i = 0; i < _wizardListPanelInfoList.Count; i++)
					{
						_wizardListPanelInfoList[i].Checked = (i == row);
						if (_wizardListPanelInfoList[i].Control is WizardListPanelRadioButton)
							(_wizardListPanelInfoList[i].Control as WizardListPanelRadioButton).Checked = (i == row);
					}
					Velneto.LorsaTix.OS.Logging.OsLog.WriteDebugMessage(">>>Option selected: " + _wizardListPanelInfoList[row].Name + ", checked=" + newChecked);
					if (_eventHandler != null)
					{
						Velneto.LorsaTix.OS.Logging.OsLog.WriteDebugMessage("call event handle");
						_eventHandler(_wizardListPanelInfoList[row].Name, System.EventArgs.Empty);
					}

					return;
				}
			Velneto.LorsaTix.OS.Logging.OsLog.WriteDebugMessage("Option clicked but not found");
		}

		/// <summary>
		/// Changes no state; it only raises the handler from Fill, and only when one is set.
		/// </summary>
		void control_Click(object sender, System.EventArgs e)
		{
			for (var row = 0; row < _wizardListPanelInfoList.Count; row++)
				if (_wizardListPanelInfoList[row].Name == (sender as System.Windows.Forms.Control).Name)
				{
					if (_eventHandler != null)
					{
						Velneto.LorsaTix.OS.Logging.OsLog.WriteDebugMessage(">>>Execute item: " + _wizardListPanelInfoList[row].Name);
						_eventHandler(_wizardListPanelInfoList[row].Name, System.EventArgs.Empty);
					}
					return;
				}
			Velneto.LorsaTix.OS.Logging.OsLog.WriteDebugMessage("Execute item clicked but not found");
		}

		/// <summary>
		/// The info button has its item's name, so this lookup finds the row. The item's Info and
		/// its cleaned text go to MessageBox.ShowItemInfo with this panel.
		/// </summary>
		void infoButton_Click(object sender, System.EventArgs e)
		{
			for (var row = 0; row < _wizardListPanelInfoList.Count; row++)
				if (_wizardListPanelInfoList[row].Name == (sender as System.Windows.Forms.Control).Name)
				{
					Velneto.LorsaTix.OS.Logging.OsLog.WriteDebugMessage(">>>Show info: " + _wizardListPanelInfoList[row].Name);
					MessageBox.ShowItemInfo(this, _wizardListPanelInfoList[row].Info, _wizardListPanelInfoList[row].TextForMessage);
					return;
				}
			Velneto.LorsaTix.OS.Logging.OsLog.WriteDebugMessage("Show info clicked but not found");
		}

		/// <summary>
		/// ToString of these values appears in the debug log. The Checked setter and Add map each
		/// value to a control kind and state.
		/// </summary>
		public enum WizardListItemType
		{
			CheckboxUnchecked,
			CheckboxChecked,
			CheckboxIndeterminate,
			CheckboxUncheckedDisabled,
			CheckboxCheckedDisabled,
			TextLink,
			Text,
			RadiobuttonUnchecked,
			RadiobuttonChecked
		}

		// ***
		//Private fields
		System.Collections.Generic.List<WizardListPanelInfo> _wizardListPanelInfoList = new System.Collections.Generic.List<WizardListPanelInfo>();
		/// <summary>
		/// Invoked directly with the item name as sender and EventArgs.Empty.
		/// </summary>
		event System.EventHandler _eventHandler;
	}
}
