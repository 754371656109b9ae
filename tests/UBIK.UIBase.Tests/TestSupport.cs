/*
 * Supports the UI tests with a control that raises drag-and-drop events and records action
 * results, solid-colour bitmap builders, a timer that answers the next modal dialog, reflection
 * access to the visible context menu, and throwaway shell scripts. Process tests chain three of
 * these: TempDir gives a fresh folder, RecordingScript puts an executable there that logs how it
 * was called, and WaitForLines polls that log once the code under test has started the script.
 * Tests run one at a time because the instance and clipboard named below are shared by the whole
 * process.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using UBIK.Controls;
using UBIK.Kernel;
using Xunit;

// UIActionManager.Instance and UBIKClipboard are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UBIK.UIBase.Tests
{
    /// <summary>
    /// A caller's control: raises the drag-and-drop events as a list control of the product would.
    /// </summary>
    public class TestControl : Control, IUBIKControl, IDragDropActionControl
    {
        /// <summary>
        /// Each dictionary passed to OnActionExecuted is appended here in call order, so a test can
        /// read back what an executed action reported to this control.
        /// </summary>
        public List<Dictionary<ActionResultType, object>> Results = new List<Dictionary<ActionResultType, object>>();

        public event BeforeDragHandler BeforeDrag;
        public event BeforeDragDropHandler BeforeDragDrop;
        private DragDropEventHandler m_dragDrop;
        /// <summary>
        /// Implemented explicitly over a private delegate so that it is reachable only through the
        /// interface and does not collide with the DragDrop event that Control already declares.
        /// </summary>
        event DragDropEventHandler IDragDropActionControl.DragDrop { add { m_dragDrop += value; } remove { m_dragDrop -= value; } }

        public bool RaiseBeforeDrag(BaseClass dragged)
        {
            // The result is the Cancel flag as the subscribed handlers left it; a handler vetoes
            // the drag by setting it.
            DragActionCancelEventArgs args = new DragActionCancelEventArgs(dragged, this);
            if (BeforeDrag != null) BeforeDrag(args);
            return args.Cancel;
        }

        public bool RaiseBeforeDragDrop(IDataObject data, BaseClass target)
        {
            DragDropActionCancelEventArgs args = new DragDropActionCancelEventArgs(data, target, this);
            if (BeforeDragDrop != null) BeforeDragDrop(args);
            return args.Cancel;
        }

        public void RaiseDragDrop(IDataObject data, BaseClass target)
        {
            // With no subscriber the drop is silently ignored.
            if (m_dragDrop != null) m_dragDrop(new DragDropActionEventArgs(data, target, this));
        }

        public void OnActionExecuted(Dictionary<ActionResultType, object> executionResult) { Results.Add(executionResult); }

#pragma warning disable 67
        /// <summary>
        /// Warning 67 is suppressed because these events exist only to satisfy IUBIKControl and
        /// this class never raises them.
        /// </summary>
        public event UBIKControlEventHandler SelectionChanged;
        public event UBIKControlEventHandler ContextChanged;
        public event UBIKControlEventHandler ControlNotifying;
        public event UBIKControlProgressChangedEventHandler ProgressChanged;
#pragma warning restore 67
        public void SetLocalizedUI() { }
        public BaseClass UBIKObject { get; set; }
        public IUBIKControl ListenTo { get; set; }
        public Image Image { get { return null; } }
        public void NavigateTo(BaseClass bc) { }
        public string ControlName { get; set; }
        public string Description { get { return ControlName; } }
        public bool AdminMode { get; set; }
    }

    public static class TestSupport
    {
        public static Bitmap Filled(int size, Color color)
        {
            Bitmap bmp = new Bitmap(size, size);
            // The Graphics is disposed once the fill is done, but the bitmap goes to the caller,
            // who owns it.
            using (Graphics g = Graphics.FromImage(bmp)) g.Clear(color);
            return bmp;
        }

        public static string Base64Png(Image img)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Whatever the source format, the image is saved as PNG, and its Base64 text is
                // the form the tests put into DisplayData.Icon.
                img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// Starts a timer on this thread that waits for a modal form, hands it to inspect, then
        /// clicks its button.
        /// </summary>
        public static void ClickButtonOfNextDialog(Action<Form> inspect)
        {
            // A Windows Forms timer ticks on the message loop of the thread that created it, so
            // the ticks fire while that thread pumps messages inside ShowDialog.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                // Every 50 ms the first visible modal form is looked for; if none is open yet, the
                // tick does nothing and the next tick tries again.
                Form form = Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                if (form == null) return;
                // Disposing the timer before inspect runs stops further ticks, so the dialog is
                // handled once; Single throws unless the form has exactly one Button among its
                // direct children.
                timer.Dispose();
                inspect(form);
                form.Controls.OfType<Button>().Single().PerformClick();
            };
            timer.Start();
        }

        /// <summary>
        /// The context menu on screen. Mono's ToolStripManager lists every tool strip weakly.
        /// </summary>
        public static ContextMenuStrip OpenContextMenu()
        {
            // Reads the private static list toolstrips by reflection and locks it while reading.
            // Entries whose target has been collected give null, which OfType drops.
            // SingleOrDefault gives null when no context menu is visible and throws when more than
            // one is.
            var toolStrips = (List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            lock (toolStrips)
                return toolStrips.Select(w => w.Target).OfType<ContextMenuStrip>().SingleOrDefault(m => m.Visible);
        }

        /// <summary>
        /// An executable script that appends its name and arguments, a line each, to log.
        /// </summary>
        public static string RecordingScript(string dir, string name, string log)
        {
            string path = Path.Combine(dir, name);
            // The script writes $0, its own path, and then each argument on a separate line,
            // appending to the log, so a run with no arguments logs one line.
            File.WriteAllText(path, "#!/bin/sh\nfor a in \"$0\" \"$@\"; do echo \"$a\" >> '" + log + "'; done\n");
            // Waiting for chmod ensures the script is executable before its path is returned.
            System.Diagnostics.Process.Start("chmod", "+x '" + path + "'").WaitForExit();
            return path;
        }

        public static string[] WaitForLines(string log, int count)
        {
            // Polls up to 100 times at 50 ms, about five seconds, until the log exists and has at
            // least count lines. After that it returns whatever is there, which may be fewer
            // lines, or an empty array if no log was written.
            for (int i = 0; i < 100 && (!File.Exists(log) || File.ReadAllLines(log).Length < count); i++)
                System.Threading.Thread.Sleep(50);
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        public static string TempDir()
        {
            // The GUID in "N" format, 32 hex digits without hyphens, makes each folder unique;
            // nothing deletes it afterwards.
            string dir = Path.Combine(Path.GetTempPath(), "ubiktest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
