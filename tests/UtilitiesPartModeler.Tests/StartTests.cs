/*
 * Tests the add-in's start in two ways. One test builds a HostFixture host and checks the command
 * definitions, environment and ribbon panels it reports with the add-in loaded. The other runs
 * ExampleHost.exe under mono on the sample part and reads its console output for the refused
 * licence. Ribbon checks go through PanelControls, which cuts the add-in's panel out of the "print
 * ribbon" text with HostFixture.Section.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Inventor;
using Xunit;

namespace UtilitiesPartModeler.Tests
{
    /// <summary>Issue 2: the start, and the add-in's user interface behind the licence check.</summary>
    public class StartTests
    {
        /// <summary>
        /// Expected internal names of the add-in's controls in the order the host lists them;
        /// Assert.Equal compares sequences, so the order matters.
        /// </summary>
        private static readonly string[] Buttons =
        {
            "ContentBuilderConnectorPipeCommand", "ContentBuilderConnectorAssemblyCommand", "ContentBuilderReferencePointCommand",
            "ContentBuilderExportTemplateCommand", "ContentBuilderAssemblyToolCommand", "ContentBuilderCoverGrateToolCommand",
            "ContentBuilderAddConnectorCmd", "ContentBuilderEditConnectorCmd", "ContentBuilderDeleteConnectorCmd",
            "ContentBuilderSuppressConnectorCmd", "ContentBuilderAddReferencePointCmd", "ContentBuilderEditReferencePointCmd",
            "ContentBuilderDeleteReferencePointCmd", "ContentBuilderSuppressReferencePointCmd",
        };

        [Fact]
        public void BehindTheCheck_AddInRegistersButtonsEnvironmentAndRibbonTabs()
        {
            using (HostFixture host = new HostFixture())
            {
                // Keeps only definitions whose ClientId matches the add-in's, so the host's own
                // commands drop out before the comparison.
                List<ControlDefinition> ours = host.Application.CommandManager.ControlDefinitions.Cast<ControlDefinition>()
                    .Where(d => d.ClientId == AdiCtInventorCommon.Globals.CaAddInGlobals.ClientID).ToList();
                Assert.Equal(Buttons, ours.Select(d => d.InternalName));
                Assert.All(ours, d => Assert.IsType<ButtonDefinition>(d));

                // Takes the lines from the ContentBuilderEnv header up to the next "environment "
                // header; Single below throws unless exactly one of them lists disabled commands.
                string[] environment = HostFixture.Section(host.Do("print environments"), "environment ContentBuilderEnv ", "environment ");
                string disabled = environment.Single(l => l.Contains("disabled commands"));
                Assert.Contains("PartExtrudeCmd", disabled);
                Assert.DoesNotContain("AppDeleteCmd", disabled);
                // Part extrusion is disabled in this environment, but none of the add-in's own
                // commands may be.
                Assert.DoesNotContain("ContentBuilder", disabled);
                Assert.Contains(environment, l => l.Trim() == "ribbon tabs: ContentBuilderTab (default ContentBuilderTab)");

                string ribbons = host.Do("print ribbon");
                string[] shared = { "ContentBuilderConnectorPipeCommand", "ContentBuilderConnectorAssemblyCommand", "ContentBuilderReferencePointCommand", "ContentBuilderExportTemplateCommand" };
                // Each panel opens with its ribbon-specific tool and a separator, followed by the
                // four shared commands in order.
                Assert.Equal(new[] { "ContentBuilderCoverGrateToolCommand", "separator" }.Concat(shared), PanelControls(ribbons, "Part"));
                Assert.Equal(new[] { "ContentBuilderAssemblyToolCommand", "separator" }.Concat(shared), PanelControls(ribbons, "Assembly"));
            }
        }

        [Fact]
        public void ReadmeStart_OpensTheSamplePartAndReportsTheRefusedLicence()
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExampleHost.exe") + "\" \"" + HostFixture.Sample(HostFixture.SamplePart) + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            using (Process process = Process.Start(start))
            {
                // Both commands are written before reading, so ReadToEnd returns only once quit
                // ends the process and its output closes.
                process.StandardInput.WriteLine("print ribbon");
                process.StandardInput.WriteLine("quit");
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                Assert.Contains("opened " + Path.GetFileNameWithoutExtension(HostFixture.SamplePart), output);
                Assert.Contains("licence refused", output);
                // With the licence refused, no ContentBuilder name may appear anywhere in the
                // ribbon printout.
                Assert.DoesNotContain("ContentBuilder", output);
                Assert.Contains("the add-in is not loaded; nothing to deactivate", output);
            }
        }

        /// <summary>The controls of the add-in's panel on one ribbon, as command names and "separator".</summary>
        private static IEnumerable<string> PanelControls(string ribbons, string ribbon)
        {
            string[] tab = HostFixture.Section(ribbons, "ribbon " + ribbon, "ribbon ");
            // Skips to the panel's header line, then takes the following lines indented by at
            // least six spaces as its controls. Each line keeps its first word, or its second when
            // the first is "button": "button ContentBuilderAssemblyToolCommand" yields the command
            // name, while "separator" stays as it is.
            return tab.SkipWhile(l => !l.Trim().StartsWith("panel ContentBuilderPanel ")).Skip(1)
                .TakeWhile(l => l.StartsWith("      ")).Select(l => l.Trim().Split(' ')).Select(w => w[0] == "button" ? w[1] : w[0]).ToList();
        }
    }
}
