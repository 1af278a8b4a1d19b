using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using UtilitiesPartModeler.Properties;

namespace UtilitiesPartModeler.Common
{
    /// <summary>
    /// Class of main wndow of "Document Roller"
    /// </summary>
    public class CaForm : System.Windows.Forms.Form
    {
        #region Inner private Variables

        #region System Events

        /// <summary>
        /// 274 is WM_SYSCOMMAND, the message sent when an item in the window's system menu is
        /// chosen.
        /// </summary>
        private const uint wmSysCommand = 274;
        /// <summary>
        /// MF_STRING: a plain text item, and as a RemoveMenu flag it is 0, so the position is read
        /// as a command ID.
        /// </summary>
        private const uint fString = 0;
        /// <summary>
        /// MF_SEPARATOR, used only to insert the divider line above the auto-hide item.
        /// </summary>
        private const uint fSeparator = 2048;
        /// <summary>
        /// MF_CHECKED and MF_UNCHECKED, passed to CheckMenuItem to show the auto-hide state.
        /// </summary>
        private const uint fChecked = 8;
        private const uint fUnchecked = 0;

        #endregion

        /// <summary>
        /// Window height to rolldown
        /// </summary>
        private int windowHeightRoll;

        /// <summary>
        /// Window height to rollup
        /// </summary>
        private int windowMinHeight;

        /// <summary>
        /// Indicate doc roll process
        /// </summary>
        private bool rolling;

        /// <summary>
        /// Indicate doc rollup process
        /// </summary>
        private bool rollUp;

        /// <summary>
        /// Indicate doc rolldown process
        /// </summary>
        private bool rollDown;

        /// <summary>
        /// Timer which do roll process
        /// </summary>
        private System.Windows.Forms.Timer rollupTimer;

        /// <summary>
        /// Timer which do roll process
        /// </summary>
        private System.Windows.Forms.Timer rolldownTimer;

        /// <summary>
        /// Track the mouse move
        /// </summary>
        private System.Windows.Forms.Timer mouseTrackTimer;

        /// <summary>
        /// Auto hide State
        /// </summary>
        private bool autoHide;

        /// <summary>
        /// Document Roller MenuItem
        /// </summary>
        private int menu;

        /// <summary>
        /// Auto Hide Menu
        /// </summary>
        private int autoHideMenu;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructs a CaForm.
        /// </summary>
        public CaForm()
        {
            // All four handlers are wired here and not in a designer, so a derived form gets the
            // roll behaviour just by inheriting.
            this.Load += new EventHandler(this.form_Load);
            this.Activated += new EventHandler(this.form_Activated);
            this.Deactivate += new EventHandler(this.form_Deactivate);
            this.FormClosing += this.form_FormClosing;
            
            // Each direction has its own timer, but both share one tick handler that reads rollUp
            // and rollDown to pick the direction.
            this.rollupTimer = new System.Windows.Forms.Timer();
            this.rolldownTimer = new System.Windows.Forms.Timer();
            this.mouseTrackTimer = new System.Windows.Forms.Timer();
            
            // At 10 ms per tick and 20 pixels per step, a 200-pixel client area rolls fully in
            // about ten ticks.
            this.rollupTimer.Interval = 10;
            this.rolldownTimer.Interval = 10;
            this.rollupTimer.Tick += new EventHandler(this.timer_Tick);
            this.rolldownTimer.Tick += new EventHandler(this.timer_Tick);

            // This timer is left at the default interval and runs only while the form is active;
            // see form_Activated and form_Deactivate.
            this.mouseTrackTimer.Tick += this.mouseTrackTimer_Tick;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the window height
        /// </summary>
        protected int WindowHeight
        {
            get
            {
                return this.windowHeightRoll;
            }

            set
            {
                // Zero and negative heights are ignored, so a bad value can never make roll-down
                // shrink the window to nothing.
                if (value > 0)
                {
                    this.windowHeightRoll = value;
                }
            }
        }

        #endregion

        #region WndProc

        /// <summary>
        /// Processes Windows messages
        /// </summary>
        /// <param name="msg">The windows message</param>
        protected override void WndProc(ref Message msg)
        {
            if (msg.Msg == wmSysCommand)
            {
                // WParam 1 is the command ID given to the auto-hide item in form_Load, so this
                // branch handles only that item.
                if (msg.WParam.ToInt32() == 1)
                {
                    // The flag and check mark change here; the mouse-track timer does the rolling
                    // while auto-hide is on, so turning it off rolls the window down here.
                    this.autoHide = !this.autoHide;
                    CheckMenuItem(this.menu, this.autoHideMenu, (this.autoHide == true) ? fChecked : fUnchecked);
                    if (this.autoHide == false)
                    {
                        this.RollDown();
                    }
                    // Returning without calling base keeps Windows from treating ID 1 as a system
                    // command.
                    return;
                }
            }

            base.WndProc(ref msg);
        }

        #endregion

        /// <summary>
        /// On form load
        /// </summary>
        /// <param name="sender">An PlacementForm instance</param>
        /// <param name="e">An event</param>
        private void form_Load(object sender, EventArgs e)
        {
            // Passing 0 returns the form's own copy of the system menu, so the edits below affect
            // only this window.
            this.menu = GetSystemMenu(this.Handle, 0);
            // The entries are removed by command ID: 0xF000 size, 0xF020 minimize, 0xF030
            // maximize, 0xF120 restore. This stops the user resizing the window around the rolling
            // logic.
            RemoveMenu(this.menu, 0xF000, 0);
            RemoveMenu(this.menu, 0xF020, fString);
            RemoveMenu(this.menu, 0xF030, fString);
            RemoveMenu(this.menu, 0xF120, 0);
            // Position -1 appends at the end, so the separator and then the auto-hide item go
            // below the remaining entries.
            InsertMenu(this.menu, -1, fSeparator, 0, string.Empty);
            // The ID 1 given here must match the WParam check in WndProc.
            this.autoHideMenu = InsertMenu(this.menu, -1, fString, 1, Resources.IDS_AutoHideMenu);
            CheckMenuItem(this.menu, this.autoHideMenu, (this.autoHide == true) ? fChecked : fUnchecked);

            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormBorderStyle = FormBorderStyle.Sizable;
            // The full height is captured after load, so later layout changes are not picked up
            // unless WindowHeight is set again.
            this.windowHeightRoll = this.ClientSize.Height;

            if (this.autoHide == true)
            {
                this.OnAutohideChange();
            }
        }

        /// <summary>
        /// On auto hide change
        /// </summary>
        private void OnAutohideChange()
        {
            // Two separate ifs rather than if/else, but since autoHide is a bool only one branch
            // ever runs.
            if (this.autoHide == true)
            {
                this.RollUp();
            }
            
            if (this.autoHide == false)
            {
                this.RollDown();
            }
        }

        /// <summary>
        /// On Tick
        /// </summary>
        /// <param name="sender">An caform instance</param>
        /// <param name="e">Event Param</param>
        private void timer_Tick(object sender, EventArgs e)
        {
            // Each tick moves the height by 20 pixels toward the target and clamps it on the last
            // step, so the window never overshoots.
            bool stop = false;
            Rectangle rect = this.ClientRectangle;
            int height = rect.Height;

            if (this.rollUp)
            {
                height = height - 20;
            }

            if (this.rollDown)
            {
                height = height + 20;
            }

            // The height is written back only while rolling is set, so a tick that arrives after
            // the stop does not resize the window.
            if (this.rollUp && this.rolling)
            {
                // windowMinHeight is never assigned in this class, so rolling up shrinks the
                // client area to zero height and leaves only the title bar.
                if (height <= this.windowMinHeight)
                {
                    height = this.windowMinHeight;
                    this.rollupTimer.Stop();
                    this.rollupTimer.Enabled = false;
                    stop = true;
                }

                rect.Height = height;
                this.ClientSize = rect.Size;
            }

            if (this.rollDown && this.rolling)
            {
                if (height >= this.windowHeightRoll)
                {
                    height = this.windowHeightRoll;
                    this.rollupTimer.Stop();
                    this.rollupTimer.Enabled = false;
                    stop = true;
                }

                rect.Height = height;
                this.ClientSize = rect.Size;
            }

            if (stop)
            {
                // Clearing rolling lets mouseTrackTimer_Tick start the next roll; while it is
                // true, hover changes are ignored.
                this.rolling = false;
                this.Update();
            }
        }

        /// <summary>
        /// Allows the document to be rolled down
        /// </summary>
        private void RollDown()
        {
            // Any roll-up still running is stopped first, so the two timers never resize the
            // window at the same time.
            if (this.rollupTimer.Enabled)
            {
                this.rollupTimer.Stop();
                this.rollupTimer.Enabled = false;
            }

            this.rollUp = false;

            // The rollDown flag stays true after the roll ends, so repeated hover ticks do not
            // restart the timer until a RollUp clears it.
            if (this.rollDown == false)
            {
                if (this.rolldownTimer.Enabled == false)
                {
                    this.rolldownTimer.Enabled = true;
                    this.rolldownTimer.Start();
                    this.rolling = true;
                }

                this.rollDown = true;
            }
        }

        /// <summary>
        /// Allows the document to be rolled up
        /// </summary>
        private void RollUp()
        {
            // This mirrors RollDown: the opposite timer is stopped, and the direction flag blocks
            // restarts while the cursor stays outside.
            if (this.rolldownTimer.Enabled)
            {
                this.rolldownTimer.Stop();
                this.rolldownTimer.Enabled = false;
            }

            this.rollDown = false;

            if (this.rollUp == false)
            {
                if (this.rollupTimer.Enabled == false)
                {
                    this.rollupTimer.Enabled = true;
                    this.rollupTimer.Start();
                    this.rolling = true;
                }

                this.rollUp = true;
            }
        }
		/// <summary>
        /// Method to handle the main form closing event.
        /// </summary>
        /// <param name="sender">Sender of this event.</param>
        /// <param name="e">The event args.</param>
        private void form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The timers are disposed here because they were created in code and are not part of a
            // components container.
            this.rolldownTimer.Stop();
            this.rollupTimer.Stop();
            this.mouseTrackTimer.Stop();
            this.rolldownTimer.Dispose();
            this.rollupTimer.Dispose();
            this.mouseTrackTimer.Dispose();
        }
        /// <summary>
        /// Do special menu deactivate
        /// </summary>
        /// <param name="sender">An ComponentForm instance</param>
        /// <param name="e">An event</param>
        private void form_Deactivate(object sender, EventArgs e)
        {
            // While the form is inactive, the mouse is not tracked, so the window keeps its
            // current height.
            this.mouseTrackTimer.Stop();
            this.mouseTrackTimer.Enabled = false;
        }

        /// <summary>
        /// Do special menu activate
        /// </summary>
        /// <param name="sender">An ComponentForm instance</param>
        /// <param name="e">An eventr</param>
        private void form_Activated(object sender, EventArgs e)
        {
            this.mouseTrackTimer.Enabled = true;
            this.mouseTrackTimer.Start();
        }

        /// <summary>
        /// Track mouse move
        /// </summary>
        /// <param name="sender">An ComponentForm instance</param>
        /// <param name="e">An event</param>
        private void mouseTrackTimer_Tick(object sender, EventArgs e)
        {
            // Bounds and Cursor.Position are both in screen coordinates, so the title bar and
            // border count as inside the window.
            if (this.autoHide == true && this.rolling == false)
            {
                if (this.Bounds.Contains(Cursor.Position))
                {
                    this.RollDown();
                }
                else
                {
                    this.RollUp();
                }
            }
        }

        #region Dll Imports

        /// <summary>
        /// Import function GetSystemMenu
        /// </summary>
        /// <param name="wnd">Handle to window</param>
        /// <param name="revert">determines the action taken by GetSystemMenu</param>
        /// <returns>Handles system menu</returns>
        [DllImport("user32.dll", EntryPoint = "GetSystemMenu")]
        private static extern int GetSystemMenu(IntPtr wnd, int revert);

        /// <summary>
        /// Import function RemoveMenu
        /// </summary>
        /// <param name="menu">Handle to menurovide parameter details here</param>
        /// <param name="position">The menu item to be changed</param>
        /// <param name="flag">Flags for the menu item</param>
        /// <returns>the remove item</returns>
        [DllImport("user32.dll", EntryPoint = "RemoveMenu")]
        private static extern int RemoveMenu(int menu, int position, uint flag);

        /// <summary>
        /// Import function InsertMenu
        /// </summary>
        /// <param name="menu">Handle to menu</param>
        /// <param name="position">position of new menu item change</param>
        /// <param name="flag">This parameter specifies how the position parameter</param>
        /// <param name="id">Command ID.</param>
        /// <param name="name">name of new item</param>
        /// <returns>Insert Item Menu</returns>
        [DllImport("user32.dll", EntryPoint = "InsertMenu")]
        private static extern int InsertMenu(int menu, int position, uint flag, uint id, string name);

        /// <summary>
        /// Import function CheckMenuItem
        /// </summary>
        /// <param name="menu">Handle to menu</param>
        /// <param name="checkItem">the item to be checked</param>
        /// <param name="check">Controls the interpretation of checkItem and the action performed by CheckMenuItem</param>
        /// <returns>the checked menu item</returns>
        [DllImport("user32.dll", EntryPoint = "CheckMenuItem")]
        private static extern int CheckMenuItem(int menu, int checkItem, uint check);

        #endregion
    }
}
