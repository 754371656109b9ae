/*
 * Defines shared contracts for UI controls: delegates for drag-drop, key, mouse, progress and
 * workflow events, the interfaces controls implement to raise them, and string constants. The key,
 * mouse and drag-drop interfaces each extend IUIActionControl, so a control raising those input
 * events also receives action results through OnActionExecuted. IUBIKControl links controls
 * through ListenTo and reports selection, context, notification and progress changes through
 * events that pass the raising control itself.
 */
using System.Windows.Forms;
using System.Drawing;
using UBIK.Kernel;

namespace UBIK.UIBase
{
    public delegate void BeforeDragDropHandler(DragDropActionCancelEventArgs args);

    public delegate void BeforeDragHandler(DragActionCancelEventArgs args);

    /// <summary>
    /// Each member has an explicit, non-contiguous number, so any code comparing or storing the
    /// numeric value depends on these exact assignments.
    /// </summary>
    public enum ControlNotification
    {
        NotificationBuildDatabase = 0,
        NotificationBuildCode = 1,
        NotificationGlobalSave = 10,
        NotificationRestartApplication = 90,
        NotificationOperationStart = 100,
        NotificationOperationFinished = 101,
        NotificationWarning = 1100,
        NotificationException = 1200,
    }
    public delegate void DragDropEventHandler(DragDropActionEventArgs args);


    public interface ICustomContextMenu
    {
        void AddContextMenuItems(ContextMenuStrip menuStrip);
        void ContextMenuItemSelected(ToolStripItem item);
    }

    /// <summary>
    /// BeforeDrag and BeforeDragDrop pass cancel-event argument types, while DragDrop passes a
    /// plain action argument type.
    /// </summary>
    public interface IDragDropActionControl : UBIK.UIBase.Interfaces.IUIActionControl
    {
        event BeforeDragHandler BeforeDrag;

        event BeforeDragDropHandler BeforeDragDrop;

        event DragDropEventHandler DragDrop;
    }

    public interface IKeyActionControl : UBIK.UIBase.Interfaces.IUIActionControl
    {
        event KeyDownHandler KeyDown;
        event KeyUpHandler KeyUp;
    }

    public interface IMouseActionControl : UBIK.UIBase.Interfaces.IUIActionControl
    {
        event MouseDownHandler MouseDown;
        event MouseUpHandler MouseUp;
        event MouseDoubleClickHandler MouseDoubleClick;
    }

    public interface IUBIKControl
    {
        void SetLocalizedUI();
        BaseClass UBIKObject { get; set; }
        /// <summary>
        /// ListenTo refers to another IUBIKControl, so one control can be linked to another of the
        /// same interface.
        /// </summary>
        IUBIKControl ListenTo { get; set; }

        Image Image { get; }

        void NavigateTo(BaseClass bc);

        string ControlName { get; set; }
        string Description { get; }
        bool AdminMode { get; set; }

        event UBIKControlEventHandler SelectionChanged;
        event UBIKControlEventHandler ContextChanged;
        event UBIKControlEventHandler ControlNotifying;
        event UBIKControlProgressChangedEventHandler ProgressChanged;

    }

    public interface IUBIKTreeNode
    {
        bool IsChanged
        {
            get;
            set;
        }

        /// <summary>
        /// IsChanged and IsDeleted are settable, while IsEnabled is read-only here, so only the
        /// implementing node decides its value.
        /// </summary>
        bool IsDeleted
        {
            get;
            set;
        }

        bool IsEnabled
        {
            get;
        }
    }

    public delegate void KeyDownHandler(KeyActionEventArgs args);

    public delegate void KeyUpHandler(KeyActionEventArgs args);

    public delegate void MouseDoubleClickHandler(MouseActionEventArgs args);

    public delegate void MouseDownHandler(MouseActionEventArgs args);

    public delegate void MouseUpHandler(MouseActionEventArgs args);


    /// <summary>
    /// Inactive is zero, so a default-initialized value of this enum reads as Inactive.
    /// </summary>
    public enum ProgressChangedStatusType
    {
        Inactive = 0,
        ValueChanged = 1,
        UnknownAndWorking = 2
    }

    /// <summary>
    /// The sender is typed as IUBIKControl rather than object.
    /// </summary>
    public delegate void UBIKControlEventHandler(IUBIKControl sender, UBIKControlEventArgs e);

    public delegate void UBIKControlProgressChangedEventHandler(IUBIKControl sender, UBIKControlProgressChangedEventArgs e);

    /// <summary>
    /// These are const fields, so their values are compiled into calling assemblies and changing
    /// one needs those callers rebuilt.
    /// </summary>
    public static class UIConstants
    {
        public const string NOTAPPLICABLESTRING = "[N/A]";
        public const string SYSTEMNAMESPACE = "System";
        public const string UBIKOBJECTSIGN = "_UBIKObject";
        public const string PREFIXDISPLAYDATA = "DDO_";
        public const string PREFIXSYSTEMIMAGEMANAGER = "SIM_";
        public const string REPORTCONNECTSTRINGSIGN = "/UBIKCONNECT:";
        public const string REPORTCONTEXTOBJECTSIGN = "/UBIKOBJECT:";
    }

    public delegate void WorkflowExecutedHandler(WorkflowExecutedEventArgs args);
}
