/*
 * A context menu item that carries a workflow configuration along with its text, image and click
 * handler, so one shared click handler can tell which workflow was picked. UIWorkflowProcessor
 * builds these for its selection menu and runs the item's WorkflowConfig when it is clicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace UBIK.Controls
{
    public class WorkflowMenuItem : ToolStripMenuItem
    {
        /// <summary>
        /// Stays null when a constructor without a workflow argument is used; the processor's click
        /// handler then runs nothing for this item.
        /// </summary>
        public IUIWorkflowConfiguration WorkflowConfig { get; set; }

        public WorkflowMenuItem(string text)
            : base(text)
        {}

        public WorkflowMenuItem(string text,
            Image image, EventHandler onClick)
            : base(text, image, onClick)
        {}

        public WorkflowMenuItem(string text, 
                EventHandler onClick)
            : base(text, null, onClick)
        {}

        public WorkflowMenuItem(string text,
            Image image, EventHandler onClick, IUIWorkflowConfiguration workflow)
            : base(text, image, onClick)
        {
            this.WorkflowConfig = workflow;
        }

        public WorkflowMenuItem(string text,
                EventHandler onClick, IUIWorkflowConfiguration workflow)
            : base(text, null, onClick)
        {
            this.WorkflowConfig = workflow;
        }
    }
}
