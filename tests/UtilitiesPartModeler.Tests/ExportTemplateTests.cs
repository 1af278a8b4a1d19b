/*
 * Drives the Export Template command in the example host, covering a full export and the three
 * inputs that stop it. The full run also checks the dialog, the success message, the view switch
 * and its restore on Close, and the files in the .zip. Each test writes under its own temp folder
 * named with a GUID and deletes it in finally, even when an assertion fails.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UtilitiesPartModeler.Properties;
using Xunit;

namespace UtilitiesPartModeler.Tests
{
    /// <summary>Issue 9: Export Template, the open model as a template .zip with its preview images.</summary>
    public class ExportTemplateTests
    {
        private const string Command = "ContentBuilderExportTemplateCommand";

        [Fact]
        public void ExportTemplate_WritesTheZipAndCloseEndsTheCommandWithTheViewAsBefore()
        {
            // Format "N" gives 32 hex digits without hyphens.
            string folder = Path.Combine(Path.GetTempPath(), "export-" + Guid.NewGuid().ToString("N"));
            try
            {
                using (HostFixture host = new HostFixture())
                {
                    // The model changes after the view was set, so the fitted views of the export differ from it.
                    host.OpenInEnvironment();
                    // Replaces the geometry after the view was set.
                    host.Do("replace-geometry " + HostFixture.Sample("sample-part-removed.xml"));
                    string view = host.Do("print view");

                    Assert.Contains("execute " + Command, host.Do("exec " + Command));
                    // A second exec while the dialog is open only reports the button disabled.
                    Assert.Contains("button disabled", host.Do("exec " + Command));
                    // After the export the view shows wireframe rendering, and keeps it until
                    // Close.
                    host.Do("type tbName Template", "type tbFolder \"" + folder + "\"", "choose cbVisualStyle Wireframe", "press Export");
                    string zip = Path.Combine(folder, "Template.zip");
                    Assert.Contains(string.Format(Resources.IDS_Export_Succeeded, zip), host.Do("dialogs"));
                    host.Do("press OK");
                    Assert.Contains("kWireframeRendering", host.Do("print view"));

                    // Close ends the command: no dialogs remain, the view equals the one printed
                    // before, and the command runs again.
                    host.Do("press Close");
                    Assert.Equal("no dialogs", host.Do("dialogs").Trim());
                    Assert.Equal(view, host.Do("print view"));
                    Assert.Contains("execute " + Command, host.Do("exec " + Command, "close-dialog"));

                    // Names are sorted ordinally, so the check does not depend on archive order:
                    // the model XML and four view images.
                    using (ZipArchive archive = ZipFile.OpenRead(zip))
                        Assert.Equal(new[] { "Template.xml", "Template_isometric.png", "Template_left.png", "Template_right.png", "Template_top.png" },
                            archive.Entries.Select(e => e.FullName).OrderBy(n => n, StringComparer.Ordinal));
                }
            }
            finally
            {
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }

        /// <summary>Export stops at a missing name, a missing folder or a folder that can't be made, says why and writes nothing.</summary>
        [Theory]
        [InlineData("Template", "", nameof(Resources.IDS_Export_TargetFolder_MessageBox_Path_Description))]
        [InlineData("", "out", nameof(Resources.IDS_Export_TargetFolder_MessageBox_Name_Description))]
        [InlineData("Template", "file/out", nameof(Resources.IDS_Export_CantCreateFolder))]
        public void Export_WithoutNameOrUsableFolder_SaysWhyAndWritesNothing(string name, string folder, string message)
        {
            string root = Path.Combine(Path.GetTempPath(), "export-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            // A plain file named "file", so the row "file/out" asks for a folder below a file,
            // which cannot be made.
            File.WriteAllText(Path.Combine(root, "file"), "a file, not a folder");
            // An empty folder stays an empty path rather than becoming the root.
            string path = folder.Length == 0 ? "" : Path.Combine(root, folder);
            try
            {
                using (HostFixture host = new HostFixture())
                {
                    host.OpenInEnvironment();
                    host.Do("exec " + Command, "type tbName \"" + name + "\"", "type tbFolder \"" + path + "\"", "press Export");
                    // The message is looked up by its resource name and formatted with the path
                    // given.
                    Assert.Contains("message \"" + string.Format(Resources.ResourceManager.GetString(message), path) + "\"", host.Do("dialogs"));
                    // Only the plain file remains, so no folder and no .zip were written.
                    Assert.Equal(new[] { Path.Combine(root, "file") }, Directory.GetFileSystemEntries(root));
                    host.Do("press OK", "press Close");
                }
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
