/*
 * Fills a borderless window on one screen and keeps it in step with text commands that arrive
 * through AppCore.ComServer. The constructor picks the screen from settings, may clip the pointer,
 * and docks the item list, the summary list, the text label and an optional logo. OnLoad attaches
 * the handler and then starts the server, while OnFormClosed detaches it and then stops the
 * server. OnDataReceived passes each string through BeginInvoke, so ProcessData runs on the
 * window's thread. ProcessData reads fields through DataParser to add, edit or remove item rows,
 * restyle the label, or add and update summary rows, and it logs any command it does not apply.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace CustomerScreen {
    /// <summary>
    /// Borderless window on the customer's screen that shows what the till sends over UDP.
    /// </summary>
    public class MainForm : Form {
        internal readonly PictureBox _logo = new PictureBox();
        internal readonly Label _text = new Label();
        /// <summary>
        /// Each row's Name holds the item ID that edits and deletes look up, and its Tag holds the
        /// REFID of the row it was placed under.
        /// </summary>
        internal readonly ListView _items = new ListView();
        /// <summary>
        /// Rows are named after their description, so a second SummaryAdd with the same description
        /// rewrites the amount instead of adding a row.
        /// </summary>
        internal readonly ListView _summary = new ListView();

        /// <summary>
        /// Covers the screen chosen by ScreenIndex, or the primary screen when there is none at that index.
        /// </summary>
        public MainForm() {
            int iScreenIndex = AppCore.SettingsFile.GetValue("ScreenIndex", Constants.DEF_SCREEN_INDEX);
            Screen[] screens = Screen.AllScreens;
            // With two screens, ScreenIndex 1 selects the second one, while 2 or -1 fall back to
            // the primary screen.
            AppCore.CurrentScreen = (iScreenIndex >= 0 && iScreenIndex < screens.Length) ? screens[iScreenIndex] : Screen.PrimaryScreen;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Bounds = AppCore.CurrentScreen.Bounds;
            if (AppCore.SettingsFile.GetValue("LimitMouseArea", 1) == 1 && !AppCore.CurrentScreen.Primary) {
                // Keeps the till's pointer off the customer's screen.
                Cursor.Clip = Screen.PrimaryScreen.Bounds;
            }

            _items.View = View.Details;
            _items.Dock = DockStyle.Fill;
            _items.Columns.Add("Qty", 80);
            _items.Columns.Add("Description", 400);
            _items.Columns.Add("Amount", 120);
            _summary.View = View.Details;
            _summary.Dock = DockStyle.Bottom;
            _summary.Columns.Add("Description", 480);
            _summary.Columns.Add("Amount", 120);
            _text.Dock = DockStyle.Top;
            _text.Height = 100;
            _text.TextAlign = ContentAlignment.MiddleCenter;
            _logo.Dock = DockStyle.Top;
            _logo.SizeMode = PictureBoxSizeMode.Zoom;
            _logo.Image = AppCore.GetResourceImage("Logo");
            // Docking runs from the last control added, so the logo ends up on top.
            Controls.Add(_items);
            Controls.Add(_summary);
            Controls.Add(_text);
            // When no image was found, the PictureBox is left out so it takes no room at the top.
            if (_logo.Image != null) {
                Controls.Add(_logo);
            }
        }

        /// <summary>
        /// Starts listening for the till once the window is loaded.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            AppCore.ComServer.DataReceived += OnDataReceived;
            AppCore.ComServer.Start();
        }

        /// <summary>
        /// Stops listening when the window closes.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e) {
            // Detaching first means no further command queues work through BeginInvoke for a
            // window that is closing.
            AppCore.ComServer.DataReceived -= OnDataReceived;
            AppCore.ComServer.Stop();
            base.OnFormClosed(e);
        }

        private void OnDataReceived(string sData) {
            // BeginInvoke returns at once and runs ProcessData later on the thread that owns the
            // controls, which may only be changed from that thread.
            BeginInvoke(new Action<string>(ProcessData), sData);
        }

        /// <summary>
        /// Applies one command from the till to the window.
        /// </summary>
        public void ProcessData(string sData) {
            ListViewItem item;
            // Each applied command returns from its case, so the log line below is reached only
            // for a type without a case, or for an edit or delete whose ID matches no row.
            switch (DataParser.GetComType(sData)) {
                case ComType.ItemsAdd:
                    string sRefId = DataParser.GetParam(sData, Params_ItemsAdd.REFID);
                    item = new ListViewItem(new string[] {
                        DataParser.GetParam(sData, Params_ItemsAdd.QUANTITY),
                        DataParser.GetParam(sData, Params_ItemsAdd.DESCRIPTION),
                        DataParser.GetParam(sData, Params_ItemsAdd.AMOUNT) });
                    item.Name = DataParser.GetParam(sData, Params_ItemsAdd.ID);
                    item.Tag = sRefId;
                    // The string indexer finds a row by its Name and gives null when none matches,
                    // so an empty or unknown REFID appends the row at the end.
                    ListViewItem refItem = sRefId.Length > 0 ? _items.Items[sRefId] : null;
                    if (refItem == null) {
                        _items.Items.Add(item);
                        return;
                    }
                    // After the referenced item and the rows already placed under it.
                    int iIndex = refItem.Index + 1;
                    // Example: rows A (ID 5), B and C (Tag "5"), then D. A new row with REFID 5
                    // starts at index 1, steps past B and C, and is inserted at index 3, before D.
                    while (iIndex < _items.Items.Count && sRefId.Equals(_items.Items[iIndex].Tag)) {
                        iIndex++;
                    }
                    _items.Items.Insert(iIndex, item);
                    return;
                case ComType.ItemsEdit:
                    // The lookup finds the first row with this ID, and subitems 0 to 2 follow the
                    // column order Qty, Description, Amount.
                    item = _items.Items[DataParser.GetParam(sData, Params_ItemsEdit.ID)];
                    if (item == null) {
                        break;
                    }
                    item.SubItems[0].Text = DataParser.GetParam(sData, Params_ItemsEdit.QUANTITY);
                    item.SubItems[1].Text = DataParser.GetParam(sData, Params_ItemsEdit.DESCRIPTION);
                    item.SubItems[2].Text = DataParser.GetParam(sData, Params_ItemsEdit.AMOUNT);
                    return;
                case ComType.ItemsDel:
                    item = _items.Items[DataParser.GetParam(sData, Params_ItemsDel.ID)];
                    if (item == null) {
                        break;
                    }
                    // Rows placed under this one keep their Tag, so a later ItemsAdd naming this
                    // ID no longer finds it and appends at the end.
                    item.Remove();
                    return;
                case ComType.Text:
                    ShowText(sData);
                    return;
                case ComType.SummaryAdd:
                    string sDescription = DataParser.GetParam(sData, Params_SummaryAdd.DESCRIPTION);
                    string sAmount = DataParser.GetParam(sData, Params_SummaryAdd.AMOUNT);
                    item = _summary.Items[sDescription];
                    if (item == null) {
                        _summary.Items.Add(new ListViewItem(new string[] { sDescription, sAmount })).Name = sDescription;
                    }
                    else {
                        item.SubItems[1].Text = sAmount;
                    }
                    return;
            }
            AppCore.AddLog("MainForm.ProcessData: ignored " + sData);
        }

        private void ShowText(string sData) {
            _text.Text = DataParser.GetParam(sData, Params_Text.CONTENT).Replace(Constants.DEF_TEXT_NEWLINE, Environment.NewLine);
            string sFontName = DataParser.GetParam(sData, Params_Text.FONTNAME);
            string sStyle = DataParser.GetParam(sData, Params_Text.FONTSTYLE);
            float fSize;
            // The size is read with the invariant culture, so "18.5" means 18.5 under any system
            // locale; an empty, unreadable, zero or negative size keeps the current one.
            if (!float.TryParse(DataParser.GetParam(sData, Params_Text.FONTSIZE), NumberStyles.Float, CultureInfo.InvariantCulture, out fSize) || fSize <= 0) {
                fSize = _text.Font.Size;
            }
            FontStyle style = _text.Font.Style;
            // An empty style field keeps the current style; a non-empty one is rebuilt from
            // Regular, so any flag not marked '1' at its position, or lying past the string's end,
            // is turned off.
            if (sStyle.Length > 0) {
                style = FontStyle.Regular;
                style |= IsStyleSet(sStyle, Params_TextFS.BOLD) ? FontStyle.Bold : 0;
                style |= IsStyleSet(sStyle, Params_TextFS.ITALIC) ? FontStyle.Italic : 0;
                style |= IsStyleSet(sStyle, Params_TextFS.UNDERLINE) ? FontStyle.Underline : 0;
                style |= IsStyleSet(sStyle, Params_TextFS.STRIKEOUT) ? FontStyle.Strikeout : 0;
            }
            _text.Font = new Font(sFontName.Length > 0 ? sFontName : _text.Font.Name, fSize, style);
            _text.ForeColor = ReadColor(DataParser.GetParam(sData, Params_Text.FONTCOLOR), _text.ForeColor);
            _text.BackColor = ReadColor(DataParser.GetParam(sData, Params_Text.BGCOLOR), _text.BackColor);
        }

        private static bool IsStyleSet(string sStyle, int iIndex) {
            return sStyle.Length > iIndex && sStyle[iIndex] == '1';
        }

        private static Color ReadColor(string sColor, Color current) {
            try {
                // FromHtml accepts forms such as "#FF0000" or a color name; an empty field, or one
                // it throws on, leaves the current color.
                return sColor.Length > 0 ? ColorTranslator.FromHtml(sColor) : current;
            }
            catch (Exception) {
                return current;
            }
        }
    }
}
