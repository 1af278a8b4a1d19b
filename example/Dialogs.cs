/*
 * Inspects and drives the forms of the session's UI thread as a user would, for the dialog actions
 * that Dispatch sends here. OpenForms orders the visible forms so the top one comes last.
 * ControlsOf walks a form's control tree and gives each control an id. ListDialogs prints each
 * form, using Describe for each control, and FindControl resolves an id or shown text, searching
 * the top form first. The typing, ticking, choosing and pressing actions go through Usable, which
 * refuses hidden or disabled controls, and then set a value or raise a click; CloseDialog closes
 * the top form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace ExampleHost
{
    /// <summary>
    /// Works the open forms as a user would: lists them with their controls, types, ticks, chooses and presses.
    /// Under Mono a message box and the open-file and folder dialogs are managed forms too, so they are worked the same way.
    /// </summary>
    public partial class HostSession
    {
        /// <summary>The visible forms of the UI thread, the top one (the enabled one opened last) last.</summary>
        private IEnumerable<Form> OpenForms()
        {
            // InvokeRequired is true for forms whose handle belongs to another thread, so only
            // this UI thread's forms are kept; hidden forms are dropped too.
            List<Form> forms = System.Windows.Forms.Application.OpenForms.Cast<Form>()
                .Where(f => f.Visible && !f.InvokeRequired).ToList();
            // A form under a running modal dialog is disabled, so the last enabled form is the one
            // that takes input.
            Form top = forms.LastOrDefault(f => f.Enabled);
            // Moves the top form to the end and keeps the others in OpenForms order; with no
            // enabled form the order is unchanged. Example: [Main (disabled), Dlg, Tip (disabled)]
            // becomes [Main, Tip, Dlg].
            return top == null ? forms : forms.Where(f => f != top).Concat(new[] { top });
        }

        /// <summary>The controls a user works, each with the id the actions take: its name, or its type and number.</summary>
        private static List<KeyValuePair<string, Control>> ControlsOf(Form form)
        {
            List<KeyValuePair<string, Control>> list = new List<KeyValuePair<string, Control>>();
            // Counts per type name, shared across the whole walk, so unnamed controls of one type
            // are numbered 1, 2, 3 in walk order over the whole form.
            Dictionary<string, int> counts = new Dictionary<string, int>();
            void Walk(Control parent)
            {
                foreach (Control c in parent.Controls)
                {
                    // Layout containers get no id and take no number, but their children are still
                    // walked below.
                    if (!(c is Panel || c is FlowLayoutPanel || c is SplitContainer))
                    {
                        string type = c.GetType().Name;
                        // The count goes up for named controls too. So after a named TextBox, the
                        // next unnamed one is TextBox2, not TextBox1.
                        counts[type] = counts.TryGetValue(type, out int n) ? n + 1 : 1;
                        list.Add(new KeyValuePair<string, Control>(string.IsNullOrEmpty(c.Name) ? type + counts[type] : c.Name, c));
                    }
                    // Depth-first and pre-order: a control comes before its children, so ids
                    // depend on the order of each Controls collection.
                    Walk(c);
                }
            }
            Walk(form);
            return list;
        }

        /// <summary>
        /// Numbers the forms from 1 in OpenForms order, so the last one listed is marked top, and
        /// prints each control's id and description under it.
        /// </summary>
        private void ListDialogs()
        {
            List<Form> forms = OpenForms().ToList();
            if (forms.Count == 0)
                Print("no dialogs");
            for (int i = 0; i < forms.Count; i++)
            {
                Form form = forms[i];
                // A form that has a non-public msgbox_text field is shown as a MessageBox with its
                // message; without that field, the lookup yields null and the form's type name is
                // shown.
                string message = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form) as string;
                Print("dialog " + (i + 1) + ": \"" + form.Text + "\" " + (message != null ? "MessageBox" : form.GetType().Name)
                    + (form.Modal ? " modal" : "") + (i == forms.Count - 1 ? " (top)" : ""));
                if (message != null)
                    Print("  message \"" + message + "\"");
                foreach (KeyValuePair<string, Control> entry in ControlsOf(form))
                    Print("  " + entry.Key + " " + Describe(entry.Value));
            }
        }

        /// <summary>
        /// Adds hidden, disabled and colour only when they differ from the usual, and values only
        /// for the kinds of control that have them.
        /// </summary>
        private static string Describe(Control c)
        {
            string text = c.GetType().Name + " \"" + c.Text + "\"";
            if (!c.Visible) text += " hidden";
            if (!c.Enabled) text += " disabled";
            if (c is CheckBox box) text += box.Checked ? " checked" : " unchecked";
            if (c is RadioButton radio) text += radio.Checked ? " checked" : " unchecked";
            // Items are listed by display text, each followed by the colour an owner-drawn combo
            // paints it in; selected is -1 when nothing is chosen.
            if (c is ComboBox combo)
                text += " items=[" + string.Join("|", combo.Items.Cast<object>().Select((o, i) => combo.GetItemText(o) + DrawnColour(combo, i))) + "] selected=" + combo.SelectedIndex;
            if (c is ListBox list)
                text += " items=[" + string.Join("|", list.Items.Cast<object>().Select(list.GetItemText)) + "] selected=" + list.SelectedIndex;
            if (c is PictureBox picture && picture.Image != null)
                text += " image=" + picture.Image.Width + "x" + picture.Image.Height;
            // Compared as ARGB values, so only a fore colour that differs in value from both
            // default text colours is named.
            int fore = c.ForeColor.ToArgb();
            if (fore != SystemColors.ControlText.ToArgb() && fore != SystemColors.WindowText.ToArgb())
                text += " color=" + c.ForeColor.Name;
            return text;
        }

        /// <summary>
        /// For an owner-drawn combo box, the colour its own drawing gives an item's text, as " (Red)", when that is not
        /// black; else empty. Drawn on white, the pixel farthest from white is the text's own colour (the others blend it
        /// with the ground); it is named by the nearest named colour.
        /// </summary>
        private static string DrawnColour(ComboBox combo, int index)
        {
            // In Normal mode the combo draws its items itself, so there is no owner drawing to
            // sample.
            if (combo.DrawMode == DrawMode.Normal)
                return string.Empty;
            // At least 16 by 8 pixels, so a combo with zero width or item height still gives a
            // bitmap to draw on.
            Rectangle bounds = new Rectangle(0, 0, Math.Max(combo.Width, 16), Math.Max(combo.ItemHeight, 8));
            Color ink = Color.White;
            double Distance(Color a, Color b) => Math.Sqrt(Math.Pow(a.R - b.R, 2) + Math.Pow(a.G - b.G, 2) + Math.Pow(a.B - b.B, 2));
            using (Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    // Calls the combo's protected OnDrawItem, which raises its DrawItem event, so
                    // the owner's handlers draw item index into the bitmap, unselected, with black
                    // on white as defaults.
                    typeof(ComboBox).GetMethod("OnDrawItem", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(combo, new object[]
                        { new DrawItemEventArgs(graphics, combo.Font, bounds, index, DrawItemState.None, Color.Black, Color.White) });
                }
                // Keeps the pixel strictly farthest from white, so ties keep the first one found
                // column by column; if nothing was drawn, ink stays white.
                for (int x = 0; x < bitmap.Width; x++)
                    for (int y = 0; y < bitmap.Height; y++)
                        if (Distance(bitmap.GetPixel(x, y), Color.White) > Distance(ink, Color.White))
                            ink = bitmap.GetPixel(x, y);
            }
            // Picks the nearest colour by the same RGB distance, leaving out system colours and
            // Transparent; OrderBy is stable, so of two equal-valued names the earlier enum value
            // wins.
            KnownColor name = Enum.GetValues(typeof(KnownColor)).Cast<KnownColor>().Where(k => !Color.FromKnownColor(k).IsSystemColor && k != KnownColor.Transparent)
                .OrderBy(k => Distance(Color.FromKnownColor(k), ink)).First();
            // Empty when nothing was drawn or the nearest name is Black. Example: ink (255,0,0) is
            // at distance 0 from Red and gives " (Red)".
            return ink == Color.White || name == KnownColor.Black ? string.Empty : " (" + name + ")";
        }

        /// <summary>A control by its id, name or shown text (without the mnemonic &amp;), in the top form first.</summary>
        private Control FindControl(string key)
        {
            // Reverse puts the top form first, so an id found both in a dialog and in its owner
            // resolves to the dialog.
            foreach (Form form in OpenForms().Reverse())
            {
                List<KeyValuePair<string, Control>> controls = ControlsOf(form);
                // Ids are tried first, case-insensitively; the first match in walk order wins.
                KeyValuePair<string, Control> match = controls.FirstOrDefault(e => string.Equals(e.Key, key, StringComparison.OrdinalIgnoreCase));
                // Shown text is tried only when no id matches, and only among visible controls,
                // with every & removed, so "ok" finds "&OK".
                if (match.Value == null)
                    match = controls.FirstOrDefault(e => e.Value.Visible && string.Equals(e.Value.Text.Replace("&", ""), key, StringComparison.OrdinalIgnoreCase));
                if (match.Value != null)
                    return match.Value;
            }
            // Also reached when no forms are open at all.
            throw new ArgumentException("no control " + key + " in the open dialogs");
        }

        private Control Usable(string key)
        {
            Control c = FindControl(key);
            // A control that is both hidden and disabled is reported as disabled.
            if (!c.Enabled || !c.Visible)
                throw new InvalidOperationException(key + " is " + (c.Enabled ? "hidden" : "disabled"));
            return c;
        }

        /// <summary>
        /// Takes a control key, which may be quoted, then the rest of the line as the text.
        /// </summary>
        private void TypeInto(string line)
        {
            string key = Unquote(NextToken(ref line));
            string text = Unquote(line.Trim());
            Control c = Usable(key);
            // A drop-down list takes no free text, so the exactly matching item is selected;
            // FindStringExact gives -1 when none matches, and that clears the selection.
            if (c is ComboBox combo && combo.DropDownStyle == ComboBoxStyle.DropDownList)
                combo.SelectedIndex = combo.FindStringExact(text);
            else if (c is NumericUpDown number)
                number.Value = decimal.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            else if (c.GetType().GetField("parentDialog", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(c) is FolderBrowserDialog folders)
                folders.SelectedPath = text; // the folder tree of Mono's folder dialog
            else
                c.Text = text;
            Print("typed into " + key);
        }

        private void Check(string line)
        {
            string key = Unquote(NextToken(ref line));
            // Anything after the key other than exactly "on" unchecks.
            bool on = line.Trim() == "on";
            Control c = Usable(key);
            if (c is CheckBox box) box.Checked = on;
            else if (c is RadioButton radio) radio.Checked = on;
            else throw new ArgumentException(key + " is not a check box");
            Print((on ? "checked " : "unchecked ") + key);
        }

        private void Choose(string line)
        {
            string key = Unquote(NextToken(ref line));
            string item = Unquote(line.Trim());
            Control c = Usable(key);
            if (c is ListControl list)
            {
                // ListControl has no Items, so the items are read through the concrete combo or
                // list box type.
                List<object> items = (c is ComboBox combo ? combo.Items.Cast<object>() : ((ListBox)c).Items.Cast<object>()).ToList();
                int index = items.FindIndex(o => string.Equals(list.GetItemText(o), item, StringComparison.OrdinalIgnoreCase));
                // Matches display text case-insensitively; failing that, the argument is taken as
                // an index, so "2" selects the third item when no item reads "2".
                if (index < 0 && !int.TryParse(item, out index))
                    throw new ArgumentException("no item " + item + " in " + key);
                list.SelectedIndex = index;
                Print("chose " + list.GetItemText(items[index]) + " in " + key);
            }
            else
                throw new ArgumentException(key + " is not a list");
        }

        private void Press(string key)
        {
            Control c = Usable(key);
            // Printed before the click, so any output of the click, even from a modal dialog it
            // opens, comes after this line.
            Print("pressed " + key);
            // Buttons and radio buttons click through PerformClick; any other control gets its
            // protected OnClick raised, which runs its Click handlers.
            if (c is IButtonControl button)
                button.PerformClick();
            else if (c is RadioButton radio)
                radio.PerformClick();
            else
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
        }

        private void CloseDialog()
        {
            // Closes the top form as ordered by OpenForms; Close raises the form's closing events.
            Form top = OpenForms().LastOrDefault();
            if (top == null)
            {
                Print("no dialogs");
                return;
            }
            Print("closing \"" + top.Text + "\"");
            top.Close();
        }
    }
}
