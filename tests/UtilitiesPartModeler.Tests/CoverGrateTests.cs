/*
 * Drives the add-in's cover/grate tool through the example host's typed actions and checks the
 * override styles and texture files it leaves on faces of the sample part. It also builds
 * CaMaterial directly on a face to test how it reads form, size and an existing style, apart from
 * the dialog. The first test assigns, reads back and removes, then meets an irregular face. The
 * second shows that a rotation that is not a number commits nothing. Each test owns a fresh
 * HostFixture, so no add-in state carries over.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.ICPSharedContent.Constants;
using Inventor;
using UtilitiesPartModeler.Data;
using UtilitiesPartModeler.Properties;
using Xunit;

namespace UtilitiesPartModeler.Tests
{
    /// <summary>Issue 7: Assign Cover/Grate, a cover or grate texture put on a face, read back, removed.</summary>
    public class CoverGrateTests
    {
        [Fact]
        public void CoverOnRoundFace_GrateOnRectangle_ReadBackAndRemoved_IrregularFaceWarned()
        {
            string textures = ProductConstants.InventorTextureSurfacePath;
            // Indices 0 and 1 are the grate's base and bump images, 2 and 3 the cover's. Deleting
            // them first means the File.Exists check below proves this run wrote them.
            string[] files = { "Grate.Default.R.base.jpg", "Grate.Default.R.bump.jpg", "Cover.Default.O.base.jpg", "Cover.Default.O.bump.jpg" };
            foreach (string file in files)
                File.Delete(Path.Combine(textures, file));
            // Full path in the texture folder, used both for the expected model text and for
            // File.Exists.
            string T(string file) => Path.Combine(textures, file);

            using (HostFixture host = new HostFixture())
            {
                host.OpenInEnvironment();
                // Two Apply passes in one dialog session: Face3 as a grate turned 90, then Face8
                // as a cover at the default rotation. Apply keeps the dialog open, so the later
                // pick can read Face3 back.
                host.Do("exec ContentBuilderCoverGrateToolCommand", "pick Face3", "check rbGrate on", "choose cbRotation 90.00", "press Apply",
                    "pick Face8", "check rbCover on", "press Apply");

                // The placeholder images are 10 cm wide: the scale is the face's length over 10 cm.
                string model = host.Do("print model");
                // Worked numbers: Face3 is 20 long, so the scale is 20 / 10 = 2. A rotation of
                // 90.00 degrees is stored as π/2 ≈ 1.571 radians.
                Assert.Contains("Face3 plane point (0, 0, 0) normal (0, 0, -1); loops Edge1 Edge12 Edge6 Edge11; override style Grate.Default.Face3: texture "
                    + T(files[0]) + " scale 2 rotation 1.571; bump " + T(files[1]) + " scale 2 rotation 1.571", model);
                // Face8's single loop edge (Edge17) is its circular edge, and its length of 6
                // gives a scale of 0.6.
                Assert.Contains("; loops Edge17; override style Cover.Default.Face8: texture " + T(files[2]) + " scale 0.6 rotation 0; bump "
                    + T(files[3]) + " scale 0.6 rotation 0", model);
                // The file name is passed as the message, so a failure names the file that is
                // missing.
                Assert.All(files, f => Assert.True(File.Exists(T(f)), f));

                // Picked again, the face shows its grate and rotation (the dialog showed the cover of Face8).
                host.Do("pick Face3");
                string dialog = host.Do("dialogs");
                Assert.Contains("rbGrate RadioButton \"Grate\" checked", dialog);
                Assert.Contains("cbRotation ComboBox \"90.00\"", dialog);

                // Remove, then OK, takes the override off Face3 only. The "\n" right after the
                // loops proves nothing follows them, while Face8 keeps its cover and OK closes the
                // dialog.
                host.Do("check rbRemove on", "press OK");
                model = host.Do("print model");
                Assert.Contains("Face3 plane point (0, 0, 0) normal (0, 0, -1); loops Edge1 Edge12 Edge6 Edge11\n", model);
                Assert.Contains("override style Cover.Default.Face8", model);
                Assert.Equal("no dialogs", host.Do("dialogs").Trim());

                // On an irregular face the tool warns, and after the warning OK stays disabled, so
                // nothing can be committed there.
                host.Do("exec ContentBuilderCoverGrateToolCommand", "pick Face1");
                Assert.Contains("message \"" + Resources.IDS_CGTool_Irregular_Shape_Selected_Message + "\"", host.Do("dialogs"));
                host.Do("press OK");
                Assert.Contains("btOk Button \"OK\" disabled", host.Do("dialogs"));
            }
        }

        [Fact]
        public void RotationThatIsNoNumber_CommitsNothingAndKeepsTheDialog()
        {
            using (HostFixture host = new HostFixture())
            {
                host.OpenInEnvironment();
                // Both OK and Apply are tried with "abc". Neither may raise an error or add an
                // override style.
                string printed = host.Do("exec ContentBuilderCoverGrateToolCommand", "pick Face3", "type cbRotation abc", "press OK", "press Apply");
                Assert.DoesNotContain("error:", printed);
                // The line ends right after the caption, so OK is not disabled and the dialog is
                // still open.
                Assert.Contains("btOk Button \"OK\"\n", host.Do("dialogs"));
                Assert.DoesNotContain("override style", host.Do("print model"));
            }
        }

        /// <summary>CaMaterial's rule for a face's form: one circular edge round, four edges square up to a side ratio of 1.1, else rectangular.</summary>
        [Theory]
        [InlineData("Face8", CoverGrateForm.Round, 6, 6)]
        [InlineData("Face4", CoverGrateForm.Square, 10, 10)]
        [InlineData("Face3", CoverGrateForm.Rectangular, 20, 10)]
        public void FaceForm_RoundSquareRectangular_WithLengthAndWidth(string face, CoverGrateForm form, double length, double width)
        {
            using (HostFixture host = new HostFixture())
            {
                // Opens without entering the environment; CaMaterial reads everything from the
                // face it is given.
                host.Open();
                CaMaterial material = new CaMaterial { FaceObject = (Face)host.Application.ActiveDocument.FindEntity(face) };
                Assert.Equal(form, material.Form);
                // The third argument compares to 6 decimal places.
                Assert.Equal(length, material.Length, 6);
                Assert.Equal(width, material.Width, 6);
                Assert.Equal(0, material.Rotation);
            }
        }

        /// <summary>CaMaterial reads a cover or grate from a style overridden on the face (by its name, case aside), nothing from another style or none.</summary>
        [Theory]
        [InlineData("Grate.Default.Face8", CoverGrateType.Grate, true)]
        [InlineData("COVER.mine", CoverGrateType.Cover, true)]
        [InlineData("Steel", CoverGrateType.Cover, false)]
        [InlineData(null, CoverGrateType.Cover, false)]
        public void StyleOnFace_ReadBackAsTypeAndRotation(string styleName, CoverGrateType type, bool read)
        {
            using (HostFixture host = new HostFixture())
            {
                host.Open();
                Face face = (Face)host.Application.ActiveDocument.FindEntity("Face8");
                // The null row leaves the face with no override style at all.
                if (styleName != null)
                {
                    RenderStyle style = host.Application.ActiveDocument.RenderStyles.Add(styleName);
                    style.TextureFilename = "base.jpg";
                    style.BumpMapImageFilename = "bump.jpg";
                    // π/2 radians is expected back as 90 degrees in Rotation.
                    style.TextureRotation = Math.PI / 2;
                    face.SetRenderStyle(StyleSourceTypeEnum.kOverrideRenderStyle, style);
                }
                CaMaterial material = new CaMaterial { FaceObject = face };
                Assert.Equal(type, material.Type);
                // Update is true only when a cover or grate style was read. Otherwise Type stays
                // Cover, Rotation 0 and the bump name empty.
                Assert.Equal(read, material.Update);
                Assert.Equal(read ? 90 : 0, material.Rotation, 6);
                Assert.Equal(read ? "bump.jpg" : string.Empty, material.BumpMapImageFilename);
            }
        }
    }
}
