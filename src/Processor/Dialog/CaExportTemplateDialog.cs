using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using AdiCtInventorCommon.Globals;
using Inventor;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Processor.Command;
using UtilitiesPartModeler.Properties;
using View = Inventor.View;

namespace UtilitiesPartModeler.Processor.Dialog
{
    /// <summary>
    /// Exports the open model as a template .zip with its preview images.
    /// </summary>
    public partial class CaExportTemplateDialog : CaForm
    {
        /// <summary>
        /// Size in pixels of each preview image written into the template.
        /// </summary>
        private const int imageSize = 256;

        /// <summary>
        /// The display modes of the visual styles, in the order of the combo items.
        /// </summary>
        private static readonly DisplayModeEnum[] visualStyleModes =
        {
            DisplayModeEnum.kShadedDisplayMode,
            DisplayModeEnum.kShadedWithEdgesDisplayMode,
            DisplayModeEnum.kShadedWithHiddenEdgesRendering,
            DisplayModeEnum.kWireframeRendering,
            DisplayModeEnum.kWireframeWithHiddenEdgesRendering,
            DisplayModeEnum.kWireframeNoHiddenEdges,
            DisplayModeEnum.kMonochromeRendering,
        };

        /// <summary>
        /// What BackupStatus kept: the view, its display mode and a copy of its camera (null when nothing was kept).
        /// </summary>
        private View backupView;
        private DisplayModeEnum backupDisplayMode;
        private Camera backupCamera;

        public CaExportTemplateDialog()
        {
            InitializeComponent();
        }

        public IClosableDialogEventsHandler Handler { get; set; }

        /// <summary>
        /// Fills the controls and keeps the view's state so Deinitialize can put it back.
        /// </summary>
        public void InitDialog()
        {
            cbVisualStyle.Items.AddRange(new object[]
            {
                Resources.IDS_Export_Visualstyle_ShadedRendering,
                Resources.IDS_Export_Visualstyle_ShadedWithEdgesRendering,
                Resources.IDS_Export_Visualstyle_ShadedWithHiddenEdgesRendering,
                Resources.IDS_Export_Visualstyle_WireframeRendering,
                Resources.IDS_Export_Visualstyle_WireframeWithHiddenEdgesRendering,
                Resources.IDS_Export_Visualstyle_WireframeNoHiddenEdges,
                Resources.IDS_Export_Visualstyle_MonochromeRendering,
            });
            cbVisualStyle.SelectedIndex = 1;
            BackupStatus();
        }

        /// <summary>
        /// Keeps the active view's display mode and camera.
        /// </summary>
        public void BackupStatus()
        {
            View view = CaAddInGlobals.Application.ActiveView;
            if (view == null)
                return;

            backupView = view;
            backupDisplayMode = view.DisplayMode;
            backupCamera = view.Camera;
        }

        /// <summary>
        /// Sets the view the images are taken in: shaded with edges, isometric, the model fitted.
        /// </summary>
        public void ShowPresentationMode()
        {
            View view = CaAddInGlobals.Application.ActiveView;
            if (view == null)
                return;

            view.DisplayMode = DisplayModeEnum.kShadedWithEdgesDisplayMode;
            SetCamera(view, 1, -1, 1, 0, 0, 1);
        }

        /// <summary>
        /// Puts back what BackupStatus kept.
        /// </summary>
        public void Deinitialize()
        {
            if (backupCamera == null)
                return;

            backupView.DisplayMode = backupDisplayMode;
            backupCamera.Apply();
        }

        /// <summary>
        /// Looks at the model from the direction (x, y, z) towards the origin with the given up
        /// vector, then fits the model into the view.
        /// </summary>
        private static void SetCamera(View view, double x, double y, double z, double upX, double upY, double upZ)
        {
            TransientGeometry geometry = CaAddInGlobals.Application.TransientGeometry;
            Camera camera = view.Camera;
            camera.Eye = geometry.CreatePoint(x, y, z);
            camera.Target = geometry.CreatePoint(0, 0, 0);
            camera.UpVector = geometry.CreateUnitVector(upX, upY, upZ);
            camera.Fit();
            camera.Apply();
        }

        /// <summary>
        /// Writes one preview image of the model seen from (x, y, z) and shows it in the picture box.
        /// </summary>
        /// <returns>false when the image could not be written; the user has been told.</returns>
        private bool WriteImage(View view, string folder, string fileName, PictureBox picture,
            double x, double y, double z, double upX, double upY, double upZ)
        {
            string path = Path.Combine(folder, fileName);
            try
            {
                SetCamera(view, x, y, z, upX, upY, upZ);
                view.Camera.SaveAsBitmap(path, imageSize, imageSize, System.Drawing.Color.White);
                // A copy in memory, so the file is not kept locked and can be deleted after zipping.
                using (System.Drawing.Image image = System.Drawing.Image.FromFile(path))
                    picture.Image = new System.Drawing.Bitmap(image);
                return true;
            }
            catch (Exception)
            {
                MessageBox.Show(this, string.Format(Resources.IDS_Export_CantCreateImage, fileName, folder), Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        private void btBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = Resources.IDS_Export_TargetFolder_MessageBox_Desription_Title;
                dialog.SelectedPath = tbFolder.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    tbFolder.Text = dialog.SelectedPath;
            }
        }

        private void btExport_Click(object sender, EventArgs e)
        {
            string name = tbName.Text.Trim();
            string folder = tbFolder.Text.Trim();
            if (name.Length == 0)
            {
                MessageBox.Show(this, Resources.IDS_Export_TargetFolder_MessageBox_Name_Description, Resources.IDS_Export_NameRequired,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (folder.Length == 0)
            {
                MessageBox.Show(this, Resources.IDS_Export_TargetFolder_MessageBox_Path_Description, Resources.IDS_Export_TargetFolder_MessageBox_Path_Title,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                Directory.CreateDirectory(folder);
            }
            catch (Exception)
            {
                MessageBox.Show(this, string.Format(Resources.IDS_Export_CantCreateFolder, folder), Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The images and the model copy are gathered in a folder of their own, which is then
            // packed as the zip and removed, so only the zip is left in the target folder.
            string workFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            try
            {
                Directory.CreateDirectory(workFolder);
                Document document = CaAddInGlobals.Application.ActiveDocument;
                View view = CaAddInGlobals.Application.ActiveView;

                view.DisplayMode = visualStyleModes[cbVisualStyle.SelectedIndex];
                if (!WriteImage(view, workFolder, name + "_top.png", imTop, 0, 0, 1, 0, 1, 0) ||
                    !WriteImage(view, workFolder, name + "_left.png", imLeft, -1, 0, 0, 0, 0, 1) ||
                    !WriteImage(view, workFolder, name + "_right.png", imRight, 1, 0, 0, 0, 0, 1) ||
                    !WriteImage(view, workFolder, name + "_isometric.png", imIsometric, 1, -1, 1, 0, 0, 1))
                    return;

                string extension = Path.GetExtension(document.FullFileName ?? string.Empty);
                if (extension.Length == 0)
                    extension = document.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject ? ".iam" : ".ipt";
                document.SaveAs(Path.Combine(workFolder, name + extension), true);

                string zipPath = Path.Combine(folder, name + ".zip");
                if (System.IO.File.Exists(zipPath))
                    System.IO.File.Delete(zipPath);
                ZipFile.CreateFromDirectory(workFolder, zipPath);

                MessageBox.Show(this, string.Format(Resources.IDS_Export_Succeeded, zipPath), Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, string.Format(Resources.IDS_Export_Failed, ex.Message), Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                try
                {
                    Directory.Delete(workFolder, true);
                }
                catch (Exception)
                {
                }
            }
        }

        private void btClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (Handler != null)
                Handler.OnClose();
        }
    }
}
