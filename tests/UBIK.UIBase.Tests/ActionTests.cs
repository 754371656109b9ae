/*
 * Checks the drag-and-drop path of UIActionManager and the workflow runs of UIWorkflowProcessor
 * against a fresh environment for each test, holding the objects source, target and other.
 * Configure adds a drag-drop action for source and one drop target. The tests then drive a
 * TestControl's raise helpers in place of mouse events, reading back whether a drag or drop was
 * cancelled and which results reached the control. The manager is one shared instance, so tests
 * that register a control unregister it again, in a finally block where an assertion could fail
 * first.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using UBIK.Controls;
using UBIK.Display;
using UBIK.Kernel;
using Xunit;

namespace UBIK.UIBase.Tests
{
    public class ActionTests
    {
        /// <summary>
        /// No file system is given, since nothing in these tests resolves paths.
        /// </summary>
        private readonly UBIKEnvironment env = new UBIKEnvironment(null);
        private readonly BaseClass source, target, other;

        public ActionTests()
        {
            source = env.Add(new BaseClass { Name = "source" });
            target = env.Add(new BaseClass { Name = "target" });
            other = env.Add(new BaseClass { Name = "other" });
        }

        /// <summary>
        /// The default XAML is a single empty element, which is well-formed and so loads; the
        /// blank-or-failing test passes other text.
        /// </summary>
        private static UIWorkflowConfiguration Config(string name, string xaml = "<Activity />")
        {
            return new UIWorkflowConfiguration { Workflow = new Workflow { Name = name, XAML = xaml } };
        }

        /// <summary>
        /// Adds one AK_DRAGDROP action that matches this test's source with the given drop target
        /// and holds the given workflows.
        /// </summary>
        private void Configure(BaseClass dropTarget, params UIWorkflowConfiguration[] workflows)
        {
            UIActionConfiguration action = env.Add(new UIActionConfiguration { UIActionKey = UIActionKey.AK_DRAGDROP });
            action.Parameters[ParameterKey.PK_SOURCE] = source;
            action.Parameters[ParameterKey.PK_DRAGDROPTARGET] = dropTarget;
            action.WorkflowConfigurations.AddRange(workflows);
        }

        [Fact]
        public void DroppingRunsTheConfiguredWorkflowAndTheControlHearsTheResult()
        {
            Configure(target, Config("copy"));
            TestControl control = new TestControl();
            Assert.Equal(MouseButtons.Right, new MouseActionEventArgs(MouseButtons.Right, 1, 0, 0, 0).Button);
            UIActionManager.Instance.Initialize(env);
            UIActionManager.Instance.RegisterControl(control);
            try
            {
                IDataObject data = UBIKClipboard.GetNewDataObject(source, control, MouseButtons.Left);
                // False means not cancelled: source has a configuration, and dropping this data on
                // target matches it.
                Assert.False(control.RaiseBeforeDrag(source));
                Assert.False(control.RaiseBeforeDragDrop(data, target));
                control.RaiseDragDrop(data, target);
                // One result dictionary reaches the control. Its ART_EXECUTED entry holds the
                // workflow's out arguments, here the dragged source under Source and the drop
                // target under UBIKObject.
                var outArgs = (IDictionary<string, object>)Assert.Single(control.Results)[ActionResultType.ART_EXECUTED];
                Assert.Same(source, outArgs["Source"]);
                Assert.Same(target, outArgs["UBIKObject"]);
            }
            finally
            {
                // Unregistering in finally keeps this control out of the shared manager even when
                // an assertion fails.
                UIActionManager.Instance.UnRegisterControl(control);
            }
        }

        [Fact]
        public void DragAndDropAreCancelledWithoutAMatchingConfiguration()
        {
            // target does have a configuration, but its only workflow is inactive.
            Configure(target, new UIWorkflowConfiguration { Workflow = Config("inactive").Workflow, IsActive = false });
            TestControl control = new TestControl();
            UIActionManager.Instance.RegisterControl(control);
            // Registering the same control twice is accepted; below, one unregistration is enough
            // to leave its drag uncancelled, and a second one throws.
            UIActionManager.Instance.RegisterControl(control);
            IDataObject data = UBIKClipboard.GetNewDataObject(source, control, MouseButtons.Left);
            // other is the source of no configuration, so its drag is cancelled. A drop on other,
            // and a drop of data holding no dragged object, are cancelled too.
            Assert.True(control.RaiseBeforeDrag(other));
            Assert.True(control.RaiseBeforeDragDrop(data, other));
            Assert.True(control.RaiseBeforeDragDrop(new DataObject("text"), target));
            // The drop check finds target's configuration and allows the drop whether or not its
            // workflows are active.
            Assert.False(control.RaiseBeforeDragDrop(data, target));
            control.RaiseDragDrop(data, other);
            // Neither drop produces a result: other matches nothing, and target's one workflow is
            // inactive.
            control.RaiseDragDrop(data, target);
            Assert.Empty(control.Results);

            UIActionManager.Instance.UnRegisterControl(control);
            // Once the control is unregistered, nothing cancels its drag, so the raise reports
            // false.
            Assert.False(control.RaiseBeforeDrag(other));
            Assert.ThrowsAny<System.Exception>(() => UIActionManager.Instance.UnRegisterControl(control));
        }

        [Fact]
        public void ExecuteWorkflowPassesItsArgumentsAndReportsTheRun()
        {
            UIWorkflowConfiguration config = Config("copy");
            // Depth is passed on as an argument, Unset is left out because its value is null, and
            // the name rule is added under NameRule. Source and UBIKObject come first, giving the
            // expected key order Source, UBIKObject, Depth, NameRule.
            config.UserParameters["Depth"] = 2;
            config.UserParameters["Unset"] = null;
            config.NameRule = "{Name}";
            UIWorkflowProcessor processor = new UIWorkflowProcessor(null) { Source = source, UBIKObject = target };
            WorkflowExecutedEventArgs executed = null;
            processor.WorkflowExecuted += e => executed = e;

            Assert.Equal(ActionResultType.ART_EXECUTED, processor.ExecuteWorkflow(config));
            Assert.Same(config, executed.WorkflowConfiguration);
            // The workflow runner hands back the arguments it was given, so the out arguments show
            // exactly what the processor passed in.
            Assert.Equal(new[] { "Source", "UBIKObject", "Depth", "NameRule" }, executed.OutArgs.Keys.ToArray());
            Assert.Equal(2, executed.OutArgs["Depth"]);
            Assert.Equal("{Name}", executed.OutArgs["NameRule"]);
        }

        [Fact]
        public void BlankOrFailingWorkflowsDoNotReportARun()
        {
            UIWorkflowProcessor processor = new UIWorkflowProcessor(null);
            WorkflowExecutedEventArgs executed = null;
            processor.WorkflowExecuted += e => executed = e;
            // Blank XAML runs nothing and gives ART_NONE, yet WorkflowExecuted is still raised,
            // with null out arguments.
            Assert.Equal(ActionResultType.ART_NONE, processor.ExecuteWorkflow(Config("blank", " ")));
            Assert.Null(executed.OutArgs);

            string shown = null;
            // The dialog handler is set before the call because the exception box is modal and
            // would block the test until it is closed.
            TestSupport.ClickButtonOfNextDialog(form => shown = form.Controls.OfType<TextBox>().Single().Text);
            // Unclosed XAML fails to load with an XmlException. That exception's text appears in
            // the dialog's text box, and the run reports ART_CANCEL both as its return value and
            // in the event.
            Assert.Equal(ActionResultType.ART_CANCEL, processor.ExecuteWorkflow(Config("broken", "<Activity>")));
            Assert.Contains("XmlException", shown);
            Assert.Equal(ActionResultType.ART_CANCEL, executed.Result);
        }

        [Fact]
        public void SeveralWorkflowsAreOfferedInAMenuOnTheControl()
        {
            UIWorkflowConfiguration described = Config("first"), iconed = Config("second");
            described.Workflow.Description = "Copy here";
            iconed.Workflow.DisplayData = new DisplayData { Icon = TestSupport.Base64Png(TestSupport.Filled(8, Color.Red)) };
            Configure(target, described, iconed);
            TestControl control = new TestControl();
            // The control sits on a shown form so that a context menu can open on it.
            Form form = new Form();
            form.Controls.Add(control);
            form.Show();
            UIActionManager.Instance.RegisterControl(control);
            try
            {
                control.RaiseDragDrop(UBIKClipboard.GetNewDataObject(source, control, MouseButtons.Left), target);
                ContextMenuStrip menu = TestSupport.OpenContextMenu();
                // Each item shows its workflow's Description where one is set, and its Name
                // otherwise.
                Assert.Equal(new[] { "Copy here", "second" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                // A workflow without an icon gets a 16 by 16 image. One with an icon shows it at
                // its own 8 by 8 size, decoded from the base64 PNG.
                Assert.Equal(new Size(16, 16), menu.Items[0].Image.Size);
                Assert.Equal(new Size(8, 8), menu.Items[1].Image.Size);
                // Offering the menu runs nothing. The clicked item then runs only its own
                // workflow, with target as UBIKObject.
                Assert.Empty(control.Results);

                menu.Items[1].PerformClick();
                var outArgs = (IDictionary<string, object>)Assert.Single(control.Results)[ActionResultType.ART_EXECUTED];
                Assert.Same(target, outArgs["UBIKObject"]);
                menu.Close();
            }
            finally
            {
                UIActionManager.Instance.UnRegisterControl(control);
                form.Close();
            }
        }
    }
}
