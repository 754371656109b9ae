/*
 * Runs UI workflows for a control. Given several workflow configurations, it shows a context menu
 * for the user to pick one; given one, it runs it directly. Each run passes Source, UBIKObject,
 * non-null user parameters and the name rule as input arguments. Every call to
 * ExecuteWorkflow(config) reports its result and output arguments through WorkflowExecuted,
 * including calls that ran nothing or failed. Source and UBIKObject must be set before a run,
 * because they are read when the input arguments are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using UBIK.Kernel;
using UBIK.UIBase.Resources;
using UBIK.WorkflowBase;
using UBIK.Controls;

namespace UBIK.UIBase
{
    /// <summary>
    /// Setters are internal, so only this assembly fills these values. OutArgs stays null unless
    /// the workflow was actually invoked and returned.
    /// </summary>
    public class WorkflowExecutedEventArgs : EventArgs
    {
        public IUIWorkflowConfiguration WorkflowConfiguration { get; internal set; }

        public ActionResultType Result { get; internal set; }

        public System.Collections.Generic.IDictionary<string, object> OutArgs { get; internal set; }
    }

    public class UIWorkflowProcessor
    {
        /// <summary>
        /// Anchors the selection menu; it must be a Control for SelectFromAvailableWorkflows to
        /// place the menu.
        /// </summary>
        private IUBIKControl m_control = null;
        private BaseClass m_source = null;
        private BaseClass m_ubikObject = null;

        private IUBIKEnvironment m_ubikEnv = null;       
        private IUIWorkflowConfiguration[] m_workflowConfigs = null;

        /// <summary>
        /// Leaves the configuration list null, so the parameterless ExecuteWorkflow does nothing;
        /// callers of this constructor use ExecuteWorkflow(config) or SelectFromAvailableWorkflows
        /// instead.
        /// </summary>
        public UIWorkflowProcessor(IUBIKControl ubikCtrl)
        {
            m_control = ubikCtrl;
        }

        public UIWorkflowProcessor(IUBIKControl control, IUIWorkflowConfiguration[] workflowConfigs)
        {
            m_control = control;
            m_workflowConfigs = workflowConfigs;
        }

        private IUBIKEnvironment GetEnvironment()
        {
            if (m_ubikEnv != null)
                return m_ubikEnv;
            else
            {
                if (m_control != null && m_control.UBIKObject != null)
                    return m_control.UBIKObject.Environment;
                else
                    return null;
            }
        }

        private void SetEnvironment(IUBIKEnvironment environment)
        {
            m_ubikEnv = environment;
        }

        public BaseClass Source
        {
            get { return m_source; }
            set { m_source = value; }
        }

        public BaseClass UBIKObject
        {
            get { return m_ubikObject; }
            set { m_ubikObject = value; }
        }

        public event WorkflowExecutedHandler WorkflowExecuted;

        /// <summary>
        /// A null or empty list does nothing and raises no event. One configuration runs at once.
        /// Two or more open the menu, and the run happens later on a click.
        /// </summary>
        public virtual void ExecuteWorkflow()
        {
            if (m_workflowConfigs != null && m_workflowConfigs.Length > 0)
            {
                if (m_workflowConfigs.Length == 1)
                    ExecuteWorkflow(m_workflowConfigs[0]);
                else if (m_workflowConfigs.Length > 1)
                    SelectFromAvailableWorkflows(m_workflowConfigs);
            }
        }

        /// <summary>
        /// The result is ART_NONE when the configuration or its Workflow is null or the XAML is
        /// blank, ART_EXECUTED when the invoker returns, and ART_CANCEL when anything throws.
        /// </summary>
        public virtual ActionResultType ExecuteWorkflow(IUIWorkflowConfiguration workflowConfig)
        {
            ActionResultType istResult = ActionResultType.ART_NONE;
            IDictionary<string, object> outArgs = null;

            if (workflowConfig != null && workflowConfig.Workflow != null)
            {
                try
                {
                    // Keys go in this order: Source, UBIKObject, each non-null user parameter, then
                    // NameRule. Add throws ArgumentException on a repeated key, such as a user
                    // parameter named "Source" while Source is set, and that is shown and reported
                    // as a failure below.
                    System.Collections.Generic.IDictionary<string, object> wfInArgs = new System.Collections.Generic.Dictionary<string, object>();
                    {
                        if (Source != null)
                            wfInArgs.Add("Source", Source);

                        if (UBIKObject != null)
                            wfInArgs.Add("UBIKObject", UBIKObject);

                        if (workflowConfig.UserParameters != null)
                        {
                            foreach (string argName in workflowConfig.UserParameters.Keys)
                            {
                                object obj = null;
                                if (workflowConfig.UserParameters.TryGetValue(argName, out obj))
                                {
                                    if (obj != null)
                                        wfInArgs.Add(argName, obj);
                                }
                            }
                        }

                        if (workflowConfig.NameRule != null)
                            wfInArgs.Add("NameRule", workflowConfig.NameRule);
                    }

                    // The input arguments are built even when the XAML is blank, so a repeated key
                    // still ends as ART_CANCEL in that case.
                    if (workflowConfig.Workflow != null && !string.IsNullOrWhiteSpace(workflowConfig.Workflow.XAML))
                    {
                        // The as-cast always succeeds because wfInArgs was created as a
                        // Dictionary.
                        outArgs = Invoker.InvokeWorkflow(workflowConfig.Workflow, wfInArgs as Dictionary<string, object>, true);
                        istResult = ActionResultType.ART_EXECUTED;
                    }
                    else
                        istResult = ActionResultType.ART_NONE;
                }
                catch (Exception ex)
                {
                    // The exception is shown to the user and not rethrown; the caller sees only
                    // ART_CANCEL.
                    ExceptionBox.Show(ex);
                    istResult = ActionResultType.ART_CANCEL;
                }
            }

            // Raised for every outcome, so listeners also see ART_NONE for a missing workflow.
            if (WorkflowExecuted != null)
                WorkflowExecuted(new WorkflowExecutedEventArgs() { Result = istResult, OutArgs = outArgs, WorkflowConfiguration = workflowConfig });

            return istResult;
        }

        public virtual void SelectFromAvailableWorkflows(IEnumerable<IUIWorkflowConfiguration> workflowConfigs)
        {
            if (m_control != null)
            {
                List<ToolStripMenuItem> menuItems = new List<ToolStripMenuItem>();
                foreach (IUIWorkflowConfiguration wfConfig in workflowConfigs)
                {
                    // Configurations without a Workflow get no menu item, so the menu can hold
                    // fewer items than configurations were passed.
                    if (wfConfig.Workflow != null)
                    {
                        // The Description is used as the label unless it is null or whitespace;
                        // for example, a Description of two spaces falls back to the workflow
                        // Name.
                        WorkflowMenuItem item = new WorkflowMenuItem(!String.IsNullOrWhiteSpace(wfConfig.Workflow.Description) ? wfConfig.Workflow.Description : wfConfig.Workflow.Name, new EventHandler(wfConfigMenuItem_Click), wfConfig);
                        item.Image = global::UBIK.UIBase.UIFunctions.GetImageFromBaseClass(wfConfig.Workflow, Images.XSDSchema_GoToGraphViewCmd);
                        menuItems.Add(item);
                    }
                }

                ContextMenuStrip menu = new ContextMenuStrip();
                menu.Items.AddRange(menuItems.ToArray());
                // Released once closed; posted, so that a clicked item still runs first.
                menu.Closed += delegate { menu.BeginInvoke(new MethodInvoker(menu.Dispose)); };
                // Shown at the current mouse cursor, converted to the control's client
                // coordinates.
                menu.Show(m_control as Control, (m_control as Control).PointToClient(Control.MousePosition));
            }
        }

        /// <summary>
        /// Runs the clicked item's configuration through ExecuteWorkflow(config), so the menu path
        /// raises WorkflowExecuted the same way as a direct run.
        /// </summary>
        void wfConfigMenuItem_Click(object sender, EventArgs e)
        {
            if (sender is WorkflowMenuItem)
            {
                WorkflowMenuItem wfMenuItem = sender as WorkflowMenuItem;
                if (wfMenuItem.WorkflowConfig != null)
                    ExecuteWorkflow(wfMenuItem.WorkflowConfig);
            }
        }
    }
}
