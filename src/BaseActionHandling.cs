/*
 * Declares three empty internal classes, for key, mouse and drag-drop actions, that hold no
 * members.
 */
using UBIK.Kernel;
using UBIK.UIBase.Interfaces;

namespace UBIK.UIBase
{
    internal class KeyActionControl
    {
    }

    internal class MouseActionControl
    {
    }

    internal class DragDropActionControl
    {
    }
}
