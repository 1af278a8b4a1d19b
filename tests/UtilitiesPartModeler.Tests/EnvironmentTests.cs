/*
 * Checks the add-in's environment in the example host on a part holding one connector and one
 * reference point. It covers how the environment is offered, what entering shows (pane tree,
 * client graphics, view), what leaving restores, and how closing inside it lets a reopened part
 * start afresh. It also checks the pane's context menus, the link between picked graphics and
 * selected nodes, and the rebuild of the UI on reset events. Tests act only through typed host
 * actions and compare the printed text. Parallel and HostFixture.Section cut out the lines a test
 * checks.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace UtilitiesPartModeler.Tests
{
    /// <summary>
    /// Issue 4: the add-in's environment offered, entered and left, its browser pane, connector graphics, context menu
    /// and the UI reset events, on a part that holds an assembly connector (Port1) and a reference point (P1).
    /// </summary>
    public class EnvironmentTests
    {
        /// <summary>
        /// The name without extension: Open adds ".xml", and the bare name is how the part appears
        /// in the pane tree and the undo list.
        /// </summary>
        private const string Part = "sample-part-connectors";

        /// <summary>
        /// Single throws unless exactly one printed line starts this way, so a missing or repeated
        /// line fails the test.
        /// </summary>
        private static string Parallel(HostFixture host) =>
            host.Do("print environments").Split('\n').Single(l => l.StartsWith("parallel environments:"));

        [Fact]
        public void Offer_PartAndAssemblyEnvironmentsOfferItOnce()
        {
            using (HostFixture host = new HostFixture())
            {
                host.Open(Part + ".xml");
                Assert.Equal("parallel environments: ContentBuilderEnv", Parallel(host));
                // After a new assembly and reactivating the part, the list must still name the
                // environment exactly once.
                host.Do("new assembly", "activate " + Part);
                Assert.Equal("parallel environments: ContentBuilderEnv", Parallel(host));
            }
        }

        [Fact]
        public void Offer_AnyOtherEnvironmentTakesItOut()
        {
            using (HostFixture host = new HostFixture())
            {
                host.Open(Part + ".xml");
                host.Do("env PMxPartSketchEnvironment");
                // With nothing listed, TrimEnd strips whatever trails the colon before the
                // comparison.
                Assert.Equal("parallel environments:", Parallel(host).TrimEnd());
            }
        }

        [Fact]
        public void Enter_ShowsThePaneWithTheConnectorNodesTheirGraphicsAndTheAdjustedView()
        {
            using (HostFixture host = new HostFixture())
            {
                host.Open(Part + ".xml");
                // Kept to compare with the view after entering: shaded with the up vector along y
                // before, shaded with edges and up along z after.
                string before = host.Do("view top");
                host.Do("env ContentBuilderEnv");

                string panes = host.Do("print panes");
                Assert.Contains("  PmDefault \"Model\" hidden", panes);
                Assert.Contains("  ContentBuilderPane \"Infrastructure Part Shape Modeler\" visible active", panes);
                // Take(7) checks only the first seven lines under the pane heading, the part with
                // its groups and its one connector and reference point. Each tree level adds two
                // spaces of indent.
                Assert.Equal(new[] { "  " + Part, "    Groups", "      Pipes", "      Assemblies", "        Port1", "    Reference Points", "      P1" },
                    HostFixture.Section(panes, "pane ContentBuilderPane", "pane ").Take(7));

                // One client graphics node per connector, numbered in pane order: Port1 is node 1
                // and P1 is node 2.
                Assert.Equal(new[] { "  node 1 \"Port1\" visible selectable", "  node 2 \"P1\" visible selectable" },
                    host.Do("print graphics").Split('\n').Where(l => l.StartsWith("  node ")));

                Assert.Contains("kShadedDisplayMode", before);
                Assert.Contains("up (0, 1, 0)", before);
                string view = host.Do("print view");
                Assert.Contains("kShadedWithEdgesDisplayMode", view);
                Assert.Contains("up (0, 0, 1)", view);
            }
        }

        [Fact]
        public void Enter_OnlyTheFirstEntryUpdatesTheConnectionsInATransaction_EvenOnAnotherPart()
        {
            using (HostFixture host = new HostFixture())
            {
                host.Open(Part + ".xml");
                host.Do("env ContentBuilderEnv");
                string first = host.Do("print transactions");
                // Exactly one undo step, the add-in's transaction, tied to this part.
                Assert.Contains("Undo list (1):\n  \"ContentBuilderTransaction\" [" + Part + "]\n", first);
                // A later update would merge into that step and name the new part too.
                host.Do("env PMxPartEnvironment", "new part", "env ContentBuilderEnv");
                // The whole printout is unchanged, so the second entry on a new part added no step
                // and did not rename the first.
                Assert.Equal(first, host.Do("print transactions"));
            }
        }

        [Fact]
        public void Leave_RestoresThePanesAndTheView_RemovesTheGraphics_DisablesTheCommands()
        {
            using (HostFixture host = new HostFixture())
            {
                host.Open(Part + ".xml");
                // A top view set before entering, so the view to restore differs from the one the
                // environment sets.
                host.Do("view top");
                string view = host.Do("print view");
                host.Do("env ContentBuilderEnv", "env PMxPartEnvironment");

                Assert.Equal(view, host.Do("print view"));
                string panes = host.Do("print panes");
                Assert.Contains("  PmDefault \"Model\" visible active", panes);
                Assert.Contains("  ContentBuilderPane \"Infrastructure Part Shape Modeler\" hidden", panes);
                // The graphics group is still listed but holds 0 nodes.
                Assert.Contains("client graphics ContentBuilderSystem (0 nodes)", host.Do("print graphics"));
                // After leaving, exec reports the button disabled instead of running the command.
                Assert.Contains("button disabled: ContentBuilderConnectorPipeCommand", host.Do("exec ContentBuilderConnectorPipeCommand"));
            }
        }

        [Fact]
        public void EnterAgain_DrawsTheConnectorsAgainInFull()
        {
            using (HostFixture host = new HostFixture())
            {
                host.Open(Part + ".xml");
                // Enter, leave and enter again; the second entry must draw both nodes again, not
                // an empty or partial set.
                host.Do("env ContentBuilderEnv", "env PMxPartEnvironment", "env ContentBuilderEnv");
                string graphics = host.Do("print graphics");
                Assert.Equal(new[] { "  node 1 \"Port1\" visible selectable", "  node 2 \"P1\" visible selectable" },
                    graphics.Split('\n').Where(l => l.StartsWith("  node ")));
                // the arrow's side wall: a normal for each of its triangles
                Assert.Contains("TriangleStripGraphics 66 points, 64 normals", graphics);
            }
        }

        [Fact]
        public void Close_InTheEnvironment_LeavesIt_SoTheReopenedPartEntersAndLeavesAfresh()
        {
            // Saved and reopened within one fixture, then deleted after the fixture is disposed.
            string file = Path.Combine(Path.GetTempPath(), "close-in-environment.xml");
            using (HostFixture host = new HostFixture())
            {
                // Closing while in the environment, first on an empty new assembly, must leave no
                // active document.
                host.Do("new assembly", "env ContentBuilderEnv");
                Assert.Contains("active: none", host.Do("close"));

                host.OpenInEnvironment();
                // Adds a connector named Inlet on Face8 and saves, so the reopened file carries
                // exactly that one connector.
                host.Do("exec ContentBuilderConnectorAssemblyCommand", "pick Face8", "type PortName Inlet", "press OK", "saveas \"" + file + "\"");
                Assert.Contains("active: none", host.Do("close"));

                host.Do("open \"" + file + "\"");
                string view = host.Do("print view");
                host.Do("env ContentBuilderEnv");
                // Single proves the reopened part's connector is read once and drawn once, with
                // nothing left over from before the close.
                Assert.Single(host.Do("print connectors").Split('\n'), l => l.Contains("\"Inlet\""));
                Assert.Single(host.Do("print graphics").Split('\n'), l => l.StartsWith("  node "));
                host.Do("env PMxPartEnvironment");
                // Leaving restores the view as it was right after reopening.
                Assert.Equal(view, host.Do("print view"));
            }
            File.Delete(file);
        }

        [Fact]
        public void RightClick_ListsTheContextualCommandsForWhatIsSelected()
        {
            using (HostFixture host = new HostFixture())
            {
                host.Open(Part + ".xml");
                host.Do("env ContentBuilderEnv");
                // Selects a node by its pane path and right-clicks. A line "  button Name ..."
                // splits on spaces into "", "", "button" and the name, so index 3 is the command
                // name.
                string[] Menu(string node) => host.Do("select-node \"" + node + "\"", "rightclick").Split('\n')
                    .Where(l => l.StartsWith("  button ")).Select(l => l.Split(' ')[3]).ToArray();

                Assert.Equal(new[] { "ContentBuilderExportTemplateCommand", "ContentBuilderCoverGrateToolCommand", "ContentBuilderAssemblyToolCommand" }, Menu(Part));
                Assert.Equal(new[] { "ContentBuilderAddConnectorCmd" }, Menu("Assemblies"));
                Assert.Equal(new[] { "ContentBuilderAddReferencePointCmd" }, Menu("Reference Points"));
                Assert.Equal(new[] { "ContentBuilderEditConnectorCmd", "ContentBuilderSuppressConnectorCmd", "ContentBuilderDeleteConnectorCmd" }, Menu("Assemblies/Port1"));
                Assert.Equal(new[] { "ContentBuilderEditReferencePointCmd", "ContentBuilderSuppressReferencePointCmd", "ContentBuilderDeleteReferencePointCmd" }, Menu("Reference Points/P1"));
            }
        }

        [Fact]
        public void Select_GraphicsSelectItsNodeAndANodeHighlightsItsGraphics()
        {
            using (HostFixture host = new HostFixture())
            {
                host.Open(Part + ".xml");
                host.Do("env ContentBuilderEnv", "pick-graphics 2");
                // Index 6 of the pane section is P1's line: part, Groups, Pipes, Assemblies,
                // Port1, Reference Points, then P1.
                Assert.Equal("      P1 [selected]", HostFixture.Section(host.Do("print panes"), "pane ContentBuilderPane", "pane ")[6]);

                host.Do("select-node Assemblies/Port1");
                Assert.Equal(new[] { "  node 1 \"Port1\" visible selectable highlighted", "  node 2 \"P1\" visible selectable" },
                    host.Do("print graphics").Split('\n').Where(l => l.StartsWith("  node ")));
            }
        }

        [Fact]
        public void Reset_RebuildsTheCommandBarTheEnvironmentAndTheRibbonTab()
        {
            // The classic interface has command bars, which the first reset rebuilds.
            using (HostFixture host = new HostFixture(classic: true))
            {
                host.Do("reset commandbars");
                // Blank lines are skipped; after Trim, the second field of each line is the
                // command name, expected in this order.
                Assert.Equal(new[] { "ContentBuilderAssemblyToolCommand", "ContentBuilderCoverGrateToolCommand", "ContentBuilderConnectorPipeCommand",
                        "ContentBuilderConnectorAssemblyCommand", "ContentBuilderReferencePointCommand", "ContentBuilderExportTemplateCommand" },
                    HostFixture.Section(host.Do("print commandbars"), "command bar ContentBuilderCmdBar", "command bar ").Where(l => l.Length > 0).Select(l => l.Trim().Split(' ')[1]));

                host.Do("reset environments");
                string[] env = HostFixture.Section(host.Do("print environments"), "environment ContentBuilderEnv", "environment ");
                Assert.Contains("  panel bar: ContentBuilderCmdBar (default ContentBuilderCmdBar)", env);
                Assert.Contains("  context menus: ContentBuilderCmdBar", env);

                host.Do("reset ribbon");
                // Exactly two lines in the ribbon printout start with the add-in's tab.
                Assert.Equal(2, host.Do("print ribbon").Split('\n').Count(l => l.StartsWith("  tab ContentBuilderTab ")));
                Assert.Contains("  ribbon tabs: ContentBuilderTab (default ContentBuilderTab)", HostFixture.Section(host.Do("print environments"), "environment ContentBuilderEnv", "environment "));
            }
        }
    }
}
