// A caller's part, and no more: two lists of objects from a stand-in environment, registered
// with UIActionManager, with real mouse drag-and-drop. Dropping a source on "Archive" runs its
// one workflow; dropping it on "Review" offers its two workflows in a menu.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using UBIK;
using UBIK.Controls;
using UBIK.Kernel;
using UBIK.UIBase;

namespace DragDropExample
{
    /// <summary>
    /// A list of UBIK objects that asks UIActionManager, through the IDragDropActionControl
    /// events, whether a drag or drop is allowed, and hands it the drop.
    /// </summary>
    public class ObjectList : ListBox, IUBIKControl, IDragDropActionControl
    {
        /// <summary>
        /// Raised from OnMouseDown for the item under the pointer; while nothing subscribes,
        /// pressing a mouse button starts no drag at all.
        /// </summary>
        public event BeforeDragHandler BeforeDrag;
        public event BeforeDragDropHandler BeforeDragDrop;
        /// <summary>
        /// ListBox already has a public DragDrop event of another delegate type, so the interface's
        /// DragDrop is implemented explicitly over this private field, and OnDragDrop raises it
        /// through the field.
        /// </summary>
        private DragDropEventHandler m_dragDrop;
        event DragDropEventHandler IDragDropActionControl.DragDrop { add { m_dragDrop += value; } remove { m_dragDrop -= value; } }

        /// <summary>
        /// Raised once for each entry OnActionExecuted receives; Main appends each line to its
        /// results box.
        /// </summary>
        public event Action<string> ResultShown;

        /// <summary>
        /// DisplayMember makes each item show its Name property; without AllowDrop, Windows Forms
        /// raises no OnDragOver or OnDragDrop for this list.
        /// </summary>
        public ObjectList(IEnumerable<BaseClass> objects)
        {
            DisplayMember = "Name";
            AllowDrop = true;
            Items.AddRange(objects.ToArray());
        }

        /// <summary>
        /// Drag events carry screen coordinates, so callers pass a screen point and it is turned
        /// back into client coordinates. IndexFromPoint gives -1 below the last item, which yields
        /// null, so a drop on the empty part of the list has no target object.
        /// </summary>
        private BaseClass ObjectAt(Point screenPoint)
        {
            int index = IndexFromPoint(PointToClient(screenPoint));
            return index >= 0 ? (BaseClass)Items[index] : null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // The mouse location is in client coordinates, so it is taken to the screen for
            // ObjectAt, which expects screen points like the drag events give.
            BaseClass dragged = ObjectAt(PointToScreen(e.Location));
            DragActionCancelEventArgs args = new DragActionCancelEventArgs(dragged, this);
            if (dragged != null && BeforeDrag != null)
            {
                BeforeDrag(args);
                // DoDragDrop blocks until the drop ends; the data object carries the dragged
                // object, this list and the pressed button for the drop side to read back.
                if (!args.Cancel)
                    DoDragDrop(UBIKClipboard.GetNewDataObject(dragged, this, e.Button), DragDropEffects.Copy);
            }
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            // The object under the pointer is null when the pointer is over no item, and the
            // handler decides with that null target.
            DragDropActionCancelEventArgs args = new DragDropActionCancelEventArgs(e.Data, ObjectAt(new Point(e.X, e.Y)), this);
            if (BeforeDragDrop != null)
                BeforeDragDrop(args);
            // A None effect shows the no-drop cursor, and Windows Forms then raises no DragDrop at
            // this position, so a cancelled check also blocks the drop.
            e.Effect = args.Cancel ? DragDropEffects.None : DragDropEffects.Copy;
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            if (m_dragDrop != null)
                m_dragDrop(new DragDropActionEventArgs(e.Data, ObjectAt(new Point(e.X, e.Y)), this));
        }

        /// <summary>
        /// Turns each result entry into one text line. A value that is not a string-keyed
        /// dictionary, null included, prints no arguments. Object arguments print their Name, and
        /// one with a null Name falls back to the object's own text. Example: {ART_EXECUTED:
        /// {Source=Pump P-101, UBIKObject=Archive}} gives "ART_EXECUTED: Source=Pump P-101,
        /// UBIKObject=Archive".
        /// </summary>
        public void OnActionExecuted(Dictionary<ActionResultType, object> executionResult)
        {
            foreach (KeyValuePair<ActionResultType, object> result in executionResult)
            {
                IDictionary<string, object> outArgs = result.Value as IDictionary<string, object> ?? new Dictionary<string, object>();
                ResultShown?.Invoke(result.Key + ": " + string.Join(", ", outArgs.Select(a => a.Key + "=" + ((a.Value as BaseClass)?.Name ?? a.Value))));
            }
        }

#pragma warning disable 67
        public event UBIKControlEventHandler SelectionChanged;
        public event UBIKControlEventHandler ContextChanged;
        public event UBIKControlEventHandler ControlNotifying;
        public event UBIKControlProgressChangedEventHandler ProgressChanged;
#pragma warning restore 67
        public void SetLocalizedUI() { }
        public BaseClass UBIKObject { get; set; }
        public IUBIKControl ListenTo { get; set; }
        public Image Image { get { return null; } }
        public void NavigateTo(BaseClass bc) { SelectedItem = bc; }
        public string ControlName { get; set; }
        public string Description { get { return ControlName; } }
        public bool AdminMode { get; set; }
    }

    public static class Program
    {
        /// <summary>
        /// Each workflow gets a single empty element as XAML, which is well-formed XML and so loads
        /// without error.
        /// </summary>
        private static UIWorkflowConfiguration Workflow(string name, string description)
        {
            return new UIWorkflowConfiguration { Workflow = new Workflow { Name = name, Description = description, XAML = "<Activity />" } };
        }

        /// <summary>
        /// Windows Forms drag-and-drop goes through OLE, which needs the main thread to be a
        /// single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            UBIKEnvironment env = new UBIKEnvironment(new FileSystem(FileSystemTypes.Absolute, "/"));
            // Add registers each object in the environment, sets its Environment and returns it,
            // so the arrays hold the registered objects.
            BaseClass[] sources = { env.Add(new BaseClass { Name = "Pump P-101" }), env.Add(new BaseClass { Name = "Valve V-7" }) };
            BaseClass archive = env.Add(new BaseClass { Name = "Archive" }), review = env.Add(new BaseClass { Name = "Review" });
            // The dictionary is rebuilt for each source, so each source's configurations get their
            // own workflow configuration objects. Two sources times two targets make four
            // AK_DRAGDROP configurations in env, each matched by its pair of PK_SOURCE and
            // PK_DRAGDROPTARGET.
            foreach (BaseClass source in sources)
            {
                foreach (KeyValuePair<BaseClass, UIWorkflowConfiguration[]> target in new Dictionary<BaseClass, UIWorkflowConfiguration[]> {
                    { archive, new[] { Workflow("ArchiveObject", "Archive it") } },
                    { review, new[] { Workflow("RequestReview", "Request a review"), Workflow("RejectObject", "") } } })
                {
                    UIActionConfiguration action = env.Add(new UIActionConfiguration { UIActionKey = UIActionKey.AK_DRAGDROP });
                    action.Parameters[ParameterKey.PK_SOURCE] = source;
                    action.Parameters[ParameterKey.PK_DRAGDROPTARGET] = target.Key;
                    action.WorkflowConfigurations.AddRange(target.Value);
                }
            }

            // The manager is handed the environment whose objects now include all four
            // configurations; the lists are registered only after this.
            UIActionManager.Instance.Initialize(env);
            ObjectList sourceList = new ObjectList(sources) { ControlName = "Sources", Dock = DockStyle.Left, Width = 180 };
            ObjectList targetList = new ObjectList(new[] { archive, review }) { ControlName = "Targets", Dock = DockStyle.Right, Width = 180 };
            TextBox results = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Bottom, Height = 90 };
            Label hint = new Label { Text = "Drag a source onto a target.", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            Form form = new Form { Text = "UBIK.UIBase drag-and-drop example", ClientSize = new Size(520, 260) };
            // Windows Forms docks controls in reverse z-order, and the first control added is on
            // top. The Fill label is therefore laid out last and takes the space the left, right
            // and bottom controls leave.
            form.Controls.AddRange(new Control[] { hint, sourceList, targetList, results });
            foreach (ObjectList list in new[] { sourceList, targetList })
            {
                // Both lists are registered, so a drag can start in either and a drop can land on
                // either; result lines from both go to the same box.
                UIActionManager.Instance.RegisterControl(list);
                list.ResultShown += text => results.AppendText(text + Environment.NewLine);
            }
            Application.Run(form);
        }
    }
}
