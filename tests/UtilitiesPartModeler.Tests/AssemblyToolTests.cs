using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using AdiCtInventorCommon.Globals;
using Newtonsoft.Json.Linq;
using Xunit;

namespace UtilitiesPartModeler.Tests
{
    /// <summary>Issue 8: Assembly Tool, an assembly built from an .IamDef description.</summary>
    public class AssemblyToolTests
    {
        private const string Sample = "iamdef/tube-rack.IamDef";

        [Fact]
        public void AssemblyTool_BuildsTheSampleWithPartsConstraintsPatternRulesImagesAndParameterFile()
        {
            using (ToolRun run = new ToolRun(File.ReadAllText(HostFixture.Sample(Sample))))
            {
                Assert.False(CaAddInGlobals.IsAssemblyGeneration);
                Assert.Contains("no dialogs", run.Shown);
                string id = "6f1c2a4e-3b7d-4c59-9e21-5a8d0b7c4f13";
                Assert.All(new[]
                {
                    "assembly " + id + " (" + Path.Combine(run.Out, id + ".iam") + ")",
                    "occurrence Rack (grounded): RACK-01_Rack.ipt at",
                    "occurrence Tube: tube_Tube.ipt at",
                    "occurrence Tube:3: tube_Tube.ipt at",
                    "occurrence -Tube:OnRack: -rack_Tube_OnRack.ipt at",
                    "constraint Mate:1: mate Tube/Base to Rack/Mount, offset 0",
                    "constraint Angle:1: angle 0 deg from Tube/Tube Axis to Rack/Mount Axis, kReferenceVectorSolution, reference Z Axis",
                    "constraint Mate:2: mate -Tube:OnRack/Mount to Tube/Base, offset 0",
                    "constraint Angle:2: angle 180 deg from -Tube:OnRack/Mount Axis to Tube/Tube Axis",
                    "pattern Tube_Multiple: 3 elements along Y Axis every Tube_Pitch: [Tube], [Tube:2], [Tube:3]",
                    "rule Tube (silent) (runs on parameter change):\n    Parameter(\"Tube\", \"Height\") = Tube_calcHeight\n    Parameter(\"Tube\", \"Diameter\") = Tube_Diameter",
                    "rule -Tube:OnRack (silent) (runs on parameter change):\n    Parameter(\"-Tube:OnRack\", \"Length\") = Tube_Diameter",
                    // the unit strings CaUtils maps, one per property type; values in the host's internal cm and rad
                    "user parameter Tube_calcHeight = 1 (Tube_Height) kMillimeterLengthUnits \"Height a tube is made with\"",
                    "user parameter Tube_Count = 3 (3) kUnitlessUnits key",
                    "user parameter Tube_Tilt = 1.5707963267949 (1.5707963267949) kDegreeAngleUnits \"",
                    "user parameter Rack_Painted = True (True) kBooleanUnits \"",
                    "user parameter Rack_Finish = RAL 7035 (RAL 7035) kTextUnits \"",
                    "property [Inventor User Defined Properties] Tube = example/samples/iamdef/tube.ipt",
                }, line => Assert.Contains(line, run.Shown));

                using (Image dim = Image.FromFile(Path.Combine(run.Out, id + "_dim.jpg")))
                using (Image small = Image.FromFile(Path.Combine(run.Out, id + "_200.jpg")))
                    Assert.Equal(new[] { 640, 200 }, new[] { dim.Width, small.Width });
                string xml = File.ReadAllText(Path.Combine(run.Out, id + ".xml"));
                Assert.Matches("<Name>" + id + "</Name>\\s*<LDesId>Tube rack</LDesId>\\s*<NumPorts>0</NumPorts>\\s*<LengthUnit>mm</LengthUnit>", xml);
                Assert.Matches("<Occurrence>Tube</Occurrence>\\s*<Parameter>Height</Parameter>\\s*<Expression>Tube_calcHeight</Expression>", xml);
                Assert.DoesNotContain("<Occurrence>Rack</Occurrence>", xml); // Rack_Length for Rack's Length is no rule

                Assert.False(File.Exists(run.Def));
                JObject done = JObject.Parse(File.ReadAllText(Path.ChangeExtension(run.Def, "IamDef_Done")));
                Assert.Equal(id, (string)done["Id"]);
                Assert.Equal(Path.Combine(run.Out, id + ".iam"), (string)done["AssemblyFileName"]);
            }
        }

        [Fact]
        public void MalformedIamDef_ShowsTheReadErrorAndBuildsNothing()
        {
            using (ToolRun run = new ToolRun(File.ReadAllText(HostFixture.Sample("iamdef/broken.IamDef"))))
            {
                Assert.Contains("message \"Error: Could not read file from disk. \n\nOriginal error: \n", run.Shown);
                Assert.DoesNotContain("occurrence", run.Shown);
                Assert.True(File.Exists(run.Def));
                Assert.False(Directory.Exists(run.Out));
            }
        }

        /// <summary>"in" gives inch parameters and an inch assembly; "mm" is the sample's. Lengths go to the host in cm.</summary>
        [Fact]
        public void InchLengthUnit_GivesInchParametersAndParameterFile()
        {
            using (ToolRun run = new ToolRun(Edit(def =>
            {
                def["LengthUnit"] = "in";
                def["Shapes"]["Tube"]["Multiple"]["DistX"] = "10";
            })))
            {
                Assert.Contains("user parameter Rack_Length = 152.4 (152.4) kInchLengthUnits key", run.Shown);
                Assert.Contains("pattern Tube_Multiple: 3 elements along Y Axis every 25.4:", run.Shown);
                Assert.Contains("<LengthUnit>in</LengthUnit>", File.ReadAllText(Path.Combine(run.Out, run.Id + ".xml")));
            }
        }

        /// <summary>A length unit CaUtils does not map stops the build at the properties, with the code's message.</summary>
        [Fact]
        public void UnmappedLengthUnit_ShowsTheUnitErrorAndAddsNoParts()
        {
            using (ToolRun run = new ToolRun(Edit(def => def["LengthUnit"] = "cm")))
            {
                Assert.Contains("message \"Error: Could not retrieve unit. \n\nOriginal error: \ncm\"", run.Shown);
                Assert.DoesNotContain("occurrence", run.Shown);
                Assert.True(File.Exists(run.Def));
            }
        }

        /// <summary>
        /// A grounded part that cannot be added shows the code's message; it, or a failing constraint before one that
        /// holds, stops the build: nothing is saved and the .IamDef is not marked done.
        /// </summary>
        [Fact]
        public void MissingGroundedPartOrFailingEarlierConstraint_StopsTheBuild()
        {
            using (ToolRun run = new ToolRun(Edit(def => def["Shapes"]["Rack"]["ShapeFile"] = "example/samples/iamdef/missing.ipt")))
            {
                Assert.Contains("message \"Error: Could not add component. \n\nOriginal error: \n", run.Shown);
                Assert.True(File.Exists(run.Def));
            }
            using (ToolRun run = new ToolRun(Edit(def =>
            {
                JToken onRack = def["Shapes"]["Tube"]["Constrain"]["OnRack"];
                JObject loose = (JObject)onRack.DeepClone();
                loose["WorkAxisName"] = "No Axis";
                loose.Remove("CutOut");
                onRack.Parent.AddBeforeSelf(new JProperty("Loose", loose));
            })))
            {
                Assert.Contains("constraint Mate:1: mate Tube/Base to Rack/Mount", run.Shown);
                Assert.True(File.Exists(run.Def));
                Assert.False(File.Exists(Path.Combine(run.Out, run.Id + ".xml")));
            }
        }

        /// <summary>
        /// The angle of the tube's constraint and of its cut-out's (which swaps the two sides and mirrors) follow the
        /// flips, whether the axes are parallel ("Y Axis" of the tube is not parallel to the rack's "Mount Axis") and
        /// CutOutMustMirror. The sample (not flipped, inside flipped, parallel, mirrored) gives 0 and 180.
        /// </summary>
        [Theory]
        [InlineData(false, true, "Tube Axis", "false", 0, 0)]
        [InlineData(false, false, "Tube Axis", null, 180, 0)]
        [InlineData(false, true, "Y Axis", null, 180, 0)]
        [InlineData(true, false, "Y Axis", null, 180, 0)]
        public void ConstraintAngles_FollowFlipsParallelAxesAndCutOutMirroring(bool flipped, bool insideFlipped, string axis, string mustMirror, int angle, int cutOutAngle)
        {
            using (ToolRun run = new ToolRun(Edit(def =>
            {
                JToken onRack = def["Shapes"]["Tube"]["Constrain"]["OnRack"];
                onRack["IsFlipped"] = flipped;
                onRack["InsideIsFlipped"] = insideFlipped;
                onRack["WorkAxisName"] = axis;
                if (mustMirror != null)
                    onRack["CutOutMustMirror"] = mustMirror;
            })))
            {
                Assert.Contains("Angle:1: angle " + angle + " deg from Tube/" + axis + " to Rack/Mount Axis", run.Shown);
                Assert.Contains("Angle:2: angle " + cutOutAngle + " deg from -Tube:OnRack/Mount Axis to Tube/" + axis, run.Shown);
            }
        }

        /// <summary>The sample with a fresh Id (so its output folder is its own) and the edit made.</summary>
        private static string Edit(Action<JObject> edit)
        {
            JObject def = JObject.Parse(File.ReadAllText(HostFixture.Sample(Sample)));
            def["Id"] = Guid.NewGuid().ToString();
            edit(def);
            return def.ToString();
        }

        /// <summary>
        /// The tool run from the example host on a copy of an .IamDef in a fresh temp folder (the tool renames its input),
        /// from the repo root, which the sample's ShapeFile paths are relative to. Disposing deletes the temp folder and the
        /// tool's output folder.
        /// </summary>
        private sealed class ToolRun : IDisposable
        {
            private readonly string folder = Path.Combine(Path.GetTempPath(), "assembly-tool-" + Guid.NewGuid().ToString("N"));

            public ToolRun(string json)
            {
                Id = Regex.Match(json, "\"Id\"\\s*:\\s*\"([^\"]*)\"").Groups[1].Value;
                Def = Path.Combine(folder, "tube-rack.IamDef");
                Out = Path.Combine(Path.GetTempPath(), "tube-rack {" + Id + "}");
                string directory = Environment.CurrentDirectory;
                try
                {
                    Directory.CreateDirectory(folder);
                    File.WriteAllText(Def, json);
                    Environment.CurrentDirectory = HostFixture.RepoRoot;
                    using (HostFixture host = new HostFixture())
                    {
                        Shown = host.Do("new assembly", "env ContentBuilderEnv", "exec ContentBuilderAssemblyToolCommand",
                            "type ComboBox2 \"" + Def + "\"", "press Open", "dialogs");
                        if (Shown.Contains("MessageBox"))
                            host.Do("press OK");
                        Shown += host.Do("print model");
                    }
                }
                catch
                {
                    Dispose();
                    throw;
                }
                finally
                {
                    Environment.CurrentDirectory = directory;
                }
            }

            public string Id { get; }
            /// <summary>The .IamDef the user chose.</summary>
            public string Def { get; }
            /// <summary>Where the tool writes: "&lt;name&gt; {&lt;Id&gt;}" in the temp folder.</summary>
            public string Out { get; }
            /// <summary>The dialogs after Open, then the model.</summary>
            public string Shown { get; }

            public void Dispose()
            {
                foreach (string path in new[] { folder, Out })
                    if (Directory.Exists(path))
                        Directory.Delete(path, true);
            }
        }
    }
}
