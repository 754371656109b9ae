/*
 * Event argument types that carry the target object and the owning control for key, mouse, drag
 * and drop actions. The Cancel variants let a handler stop a drag or a drop; UIActionManager sets
 * Cancel according to whether action configurations exist, and reads the dragged object out of
 * DragDropObject.
 */
using System;
using System.Windows.Forms;
using UBIK.Kernel;

namespace UBIK.UIBase
{
    public class KeyActionEventArgs : KeyEventArgs
    {
        public KeyActionEventArgs(Keys keys)
            : base(keys)
        { }

        /// <summary>
        /// Internal setters mean only this assembly fills Target and Owner.
        /// </summary>
        public BaseClass Target {get; internal set;}

        public IUBIKControl Owner { get; internal set; }
    }

    public class ClipboardEventArgs : EventArgs
    {
    }

    public class MouseActionEventArgs : MouseEventArgs
    {
        public MouseActionEventArgs(MouseButtons button, Int32 clicks, Int32 x, Int32 y, Int32 delta)
            : base(button, clicks, x, y, delta)
        {
            // This Button hides the base property; copying the constructor argument makes both
            // report the same button.
            this.Button = button;
        }

        public MouseButtons Button { get; internal set; }

        public BaseClass Target { get; internal set; }

        public IUBIKControl Owner { get; internal set; }
    }

    public class DragDropActionEventArgs : UbikObjectEventArgs
    {
        /// <summary>
        /// A drop handler looks up a DragDropObject inside this data object to find what was
        /// dragged.
        /// </summary>
        public IDataObject DragDropObject { get; internal set; }

        public DragDropActionEventArgs(IDataObject dragDropObject, BaseClass target, IUBIKControl owner)
        {
            this.DragDropObject = dragDropObject;
            this.Target = target;
            this.Owner = owner;
        }
    }

    public class DragDropActionCancelEventArgs : DragDropActionEventArgs
    {
        /// <summary>
        /// Starts false; a handler sets it to true to stop the drop.
        /// </summary>
        public Boolean Cancel { get; set; }

        public DragDropActionCancelEventArgs(IDataObject dragDropObject, BaseClass target, IUBIKControl owner)
            : base(dragDropObject, target, owner)
        {
            this.Cancel = false;
        }
    }

    public class DragActionCancelEventArgs : UbikObjectEventArgs
    {
        /// <summary>
        /// Defaults to false. Target holds the dragged object, which UIActionManager checks for
        /// drag configurations.
        /// </summary>
        public Boolean Cancel { get; set; }

        public DragActionCancelEventArgs(BaseClass target, IUBIKControl owner)
        {
            this.Target = target;
            this.Owner = owner;
        }
    }

    public class UbikObjectEventArgs : EventArgs
    {
        public BaseClass Target { get; internal set; }

        public IUBIKControl Owner { get; internal set; }
    }
}
