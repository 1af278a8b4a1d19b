/*
 * Drives the Add Reference Point dialog and the pane's reference point commands in the example
 * host on the sample part. It checks the connectors, stored attributes, pane nodes and graphics
 * each action leaves, and what undo restores. Start returns a fixture already in the environment
 * with the command running, and the caller disposes it through using. Control picks one control's
 * line out of the dialog printout.
 */
using System.Linq;
using Xunit;

namespace UtilitiesPartModeler.Tests
{
    /// <summary>Issue 6: reference points added through their dialog, and edited, deleted and suppressed from the pane.</summary>
    public class ReferencePointTests
    {
        /// <summary>Opens the sample part in the add-in's environment and starts Add Reference Point.</summary>
        private static HostFixture Start()
        {
            // Not disposed here; the caller owns it.
            HostFixture host = new HostFixture();
            host.OpenInEnvironment();
            host.Do("exec ContentBuilderReferencePointCommand");
            return host;
        }

        /// <summary>The line `dialogs` prints for one control.</summary>
        private static string Control(HostFixture host, string id) =>
            host.Do("dialogs").Split('\n').Single(l => l.StartsWith("  " + id + " ")).Trim();

        [Fact]
        public void AddReferencePoint_AddStepsNumberAndPreset_DoneAndCancelClose()
        {
            using (HostFixture host = Start())
            {
                // Add commits P1 and keeps the dialog open. The number moves to 2, and the
                // description moves to the next preset while "Inlet Bottom", which P1 took, is
                // listed with (Red).
                host.Do("pick Vertex3", "press Add");
                Assert.StartsWith("ReferencePointNumber TextBox \"2\"", Control(host, "ReferencePointNumber"));
                Assert.Contains("\"Inlet Left\" items=[Inlet Bottom (Red)|Inlet Left|", Control(host, "PointDescription"));

                // refMove marks P2 as a move point, stored as IsMovePoint true. Done commits P2
                // and closes the dialog.
                host.Do("pick SketchPoint5", "check refMove on", "press Done");
                Assert.Contains("no dialogs", host.Do("dialogs"));
                // Cancel in a new session closes without adding a point.
                Assert.Contains("no dialogs", host.Do("exec ContentBuilderReferencePointCommand", "press Cancel", "dialogs"));

                string connectors = host.Do("print connectors");
                // P1 sits at Vertex3 and P2 at SketchPoint5.
                Assert.Contains("\"P1\" eZeroPoint (CaPointConnector) at (20 0 10)", connectors);
                Assert.Contains("\"P2\" eZeroPoint (CaPointConnector) at (12 -5 0)", connectors);
                string stored = host.Do("print attributes");
                Assert.Contains("<ConnectorName>P2</ConnectorName><ConnectorDescription>Inlet Left<", stored);
                Assert.Contains("<IsMovePoint>true</IsMovePoint>", stored);
                Assert.Contains("    Reference Points\n      P1\n      P2\n", host.Do("print panes"));
                Assert.Contains("node 2 \"P2\" visible", host.Do("print graphics"));

                // One undo removes P2 alone.
                host.Do("undo");
                Assert.DoesNotContain("\"P2\"", host.Do("print connectors"));
            }
        }

        [Theory]
        [InlineData("PtVertex Sketch MidPoint", "Edge1", "10 0 0")]
        [InlineData("Intersection 2 Lines", "Edge3 Edge4", "10 0 14")]
        [InlineData("Intersection Plane Line", "Edge2 Face8", "20 0 6")]
        [InlineData("Center", "Face8", "30 5 6")]
        [InlineData("Pick Torus Center", "Face12", "54 5 1")]
        [InlineData("Pt Center Sphere", "Face11", "42 5 5")]
        public void EachSetByMode_AddsThePointWhereThePicksMeet(string mode, string picks, string at)
        {
            using (HostFixture host = Start())
            {
                host.Do("choose ShapeCmboBox \"" + mode + "\"");
                foreach (string pick in picks.Split(' '))
                    Assert.StartsWith("picked", host.Do("pick " + pick));
                host.Do("press Done");
                Assert.Contains("\"P1\" eZeroPoint (CaPointConnector) at (" + at + ")", host.Do("print connectors"));
            }
        }

        [Fact]
        public void NumberButtons_PlusTakesTheNextHigherFree_MinusThePreviousUnused()
        {
            using (HostFixture host = Start())
            {
                // "+" moves the number from 1 to the next free, 2, so this point becomes P2 and
                // the field then shows 3.
                host.Do("press +", "pick Vertex1", "press Add");
                Assert.StartsWith("ReferencePointNumber TextBox \"3\"", Control(host, "ReferencePointNumber"));
                // Minus is enabled because 1 is still unused.
                Assert.DoesNotContain("disabled", Control(host, "ReferencePointNumberMinus"));

                // Minus goes back to the unused 1, so Vertex2 becomes P1. The next free number is
                // 3 again, and minus is disabled since 1 and 2 are both taken.
                host.Do("press -", "pick Vertex2", "press Add");
                Assert.StartsWith("ReferencePointNumber TextBox \"3\"", Control(host, "ReferencePointNumber"));
                Assert.EndsWith("disabled", Control(host, "ReferencePointNumberMinus"));
                Assert.Contains("\"P1\" eZeroPoint (CaPointConnector) at (20 0 0)", host.Do("print connectors"));
            }
        }

        [Fact]
        public void NoneDescription_FollowsTheNumberThePlusButtonSets()
        {
            using (HostFixture host = Start())
            {
                // With None, the description is the point's name, P2 after "+".
                host.Do("check radioButtonNone on", "press +", "pick Vertex1", "press Done");
                Assert.Contains("<ConnectorName>P2</ConnectorName><ConnectorDescription>P2<", host.Do("print attributes"));
            }
        }

        [Fact]
        public void UsedDescription_ShowsRedAndBlocksDoneAndAdd()
        {
            using (HostFixture host = Start())
            {
                // "Inlet Bottom" is already P1's, so OK and Apply are disabled.
                host.Do("pick Vertex1", "press Add", "pick Vertex2", "choose PointDescription \"Inlet Bottom\"");
                Assert.EndsWith("disabled", Control(host, "OKBtn"));
                Assert.EndsWith("disabled", Control(host, "ApplyBtn"));

                // A custom name matches a used one case aside: "inlet bottom" turns red and blocks
                // OK.
                host.Do("check radioButtonCustom on", "type PortName \"inlet bottom\"");
                Assert.EndsWith("color=Red", Control(host, "PortName"));
                Assert.EndsWith("disabled", Control(host, "OKBtn"));

                host.Do("type PortName \"Outlet\"", "press Done");
                Assert.Contains("\"P2\"", host.Do("print connectors"));
            }
        }

        [Fact]
        public void MultiPickModes_WaitForEveryPick_DropARepeatedPick_AndAskForTheOtherKind()
        {
            using (HostFixture host = Start())
            {
                // Picking Face4 twice drops it, leaving Face2 and Face3, so OK stays disabled
                // until Face4 is picked again.
                host.Do("choose ShapeCmboBox \"Intersection 3 Planes\"", "pick Face4", "pick Face4", "pick Face2", "pick Face3");
                Assert.EndsWith("disabled", Control(host, "OKBtn"));
                host.Do("pick Face4", "press Add");
                Assert.Contains("\"P1\" eZeroPoint (CaPointConnector) at (20 10 0)", host.Do("print connectors"));

                // After a plane, only linear entities can be picked, and another face is refused.
                host.Do("choose ShapeCmboBox \"Intersection Plane Line\"", "pick Face8");
                Assert.Contains("selecting kAllLinearEntities", host.Do("print command"));
                Assert.StartsWith("pick refused", host.Do("pick Face3"));
                host.Do("pick Edge2", "press Done");
                Assert.Contains("\"P2\" eZeroPoint (CaPointConnector) at (20 0 6)", host.Do("print connectors"));
            }
        }

        [Fact]
        public void PaneMenu_AddEditSuppressDelete_EachUndone()
        {
            using (HostFixture host = Start())
            {
                host.Do("pick Vertex1", "press Add", "pick Vertex2", "press Done", "select-node \"Reference Points\"");
                Assert.Contains("ContentBuilderAddReferencePointCmd", host.Do("rightclick"));
                Assert.Contains("CaReferencePointDialog", host.Do("exec ContentBuilderAddReferencePointCmd", "dialogs"));
                host.Do("press Cancel");

                // Editing moves P1 to Vertex3, and undo puts it back at (0 0 0).
                host.Do("select-node P1", "exec ContentBuilderEditReferencePointCmd", "pick Vertex3", "press Done");
                Assert.Contains("\"P1\" eZeroPoint (CaPointConnector) at (20 0 10)", host.Do("print connectors"));
                host.Do("undo");
                Assert.Contains("\"P1\" eZeroPoint (CaPointConnector) at (0 0 0)", host.Do("print connectors"));

                // Suppressing sets kAllSuppressedState and hides P2's node.
                host.Do("select-node P2", "exec ContentBuilderSuppressReferencePointCmd");
                Assert.Contains("at (20 0 0) along (0 0 1) kAllSuppressedState", host.Do("print connectors"));
                string graphics = host.Do("print graphics");
                Assert.Contains("node 2 \"P2\" hidden", graphics);
                // 9 points close a loop of 8 segments by repeating the first point.
                Assert.Contains("    LineStripGraphics 9 points", graphics); // drawn as a wireframe sphere of 8 segments
                host.Do("undo");
                Assert.Contains("node 2 \"P2\" visible", host.Do("print graphics"));

                // Delete removes P1 from connectors and graphics; undo brings it back, listed
                // before P2 in the pane.
                host.Do("select-node P1", "exec ContentBuilderDeleteReferencePointCmd");
                Assert.DoesNotContain("\"P1\"", host.Do("print connectors"));
                Assert.DoesNotContain("\"P1\"", host.Do("print graphics"));
                host.Do("undo");
                Assert.Contains("\"P1\" eZeroPoint (CaPointConnector) at (0 0 0)", host.Do("print connectors"));
                Assert.Contains("    Reference Points\n      P1\n      P2\n", host.Do("print panes"));
            }
        }
    }
}
