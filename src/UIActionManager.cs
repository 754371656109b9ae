/*
 * Keeps a single process-wide list of registered UI controls and subscribes to their drag-drop,
 * mouse or key events. For drag-drop it cancels a drag unless action configurations exist for the
 * dragged object, and it cancels a drop unless configurations exist for the dragged object and the
 * target together. On a drop it collects the active workflows of every matching configuration and
 * passes them to a UIWorkflowProcessor, which runs a single one or lets the user pick. Results
 * return to the owning control through OnActionExecuted. A control must be registered before its
 * events reach these handlers, and unregistering detaches the same handlers.
 */
using System;
using System.Collections.Generic;
using UBIK.Kernel;
using UBIK.UIBase.Interfaces;

namespace UBIK.UIBase
{
    public class UIActionManager
    {
        /// <summary>
        /// Created lazily on the first Instance read; because the constructor is private, Instance
        /// is the only way to reach the manager.
        /// </summary>
        private static UIActionManager m_instance;

        public static UIActionManager Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new UIActionManager();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// Returns the live list, so adding or removing entries through it attaches or detaches no
        /// event handlers.
        /// </summary>
        public List<IUIActionControl> Controls
        {
            get { return m_controls; }
        }

        private List<IUIActionControl> m_controls = new List<IUIActionControl>();

        private UIActionManager()
        {
        }

        /// <summary>
        /// Throws ArgumentNullException for a null environment; the environment is not kept in any
        /// field of this class.
        /// </summary>
        public void Initialize(IUBIKEnvironment environment)
        {
            if (environment == null)
                throw new ArgumentNullException();
        }

        /// <summary>
        /// Registering a control twice does nothing the second time. A null control is added to the
        /// list once but gets no handlers. The else-if chain wires only the first matching
        /// interface: a control that implements both IDragDropActionControl and IMouseActionControl
        /// receives only the drag-drop handlers, and its mouse events never reach this manager.
        /// </summary>
        public virtual void RegisterControl(IUIActionControl control)
        {
            if (!m_controls.Contains(control))
            {
                m_controls.Add(control);
                if (control != null)
                {
                    if (control is IDragDropActionControl)
                    {
                        IDragDropActionControl dragDropCtrl = control as IDragDropActionControl;
                        dragDropCtrl.BeforeDrag += new BeforeDragHandler(dragDropCtrl_BeforeDrag);
                        dragDropCtrl.BeforeDragDrop += new BeforeDragDropHandler(dragDropCtrl_BeforeDragDrop);
                        dragDropCtrl.DragDrop += new DragDropEventHandler(dragDropCtrl_DragDrop);
                    }
                    else if (control is IMouseActionControl)
                    {
                        IMouseActionControl mActionControl = control as IMouseActionControl;
                        mActionControl.MouseDoubleClick += new MouseDoubleClickHandler(mActionControl_MouseDoubleClick);
                        mActionControl.MouseDown += new MouseDownHandler(mActionControl_MouseDown);
                        mActionControl.MouseUp += new MouseUpHandler(mActionControl_MouseUp);
                    }
                    else if (control is IKeyActionControl)
                    {
                        IKeyActionControl kActionControl = control as IKeyActionControl;
                        kActionControl.KeyDown += new KeyDownHandler(kActionControl_KeyDown);
                        kActionControl.KeyUp += new KeyUpHandler(kActionControl_KeyUp);
                    }
                }
            }
        }

        /// <summary>
        /// Detaches the same handler set that RegisterControl attached, chosen by the same else-if
        /// order. Removing with new delegate instances works because delegates built from the same
        /// target and method compare equal.
        /// </summary>
        public virtual void UnRegisterControl(IUIActionControl control)
        {
            if (m_controls.Contains(control))
            {
                m_controls.Remove(control);
                if (control != null)
                {
                    if (control is IDragDropActionControl)
                    {
                        IDragDropActionControl dragDropCtrl = control as IDragDropActionControl;
                        dragDropCtrl.BeforeDrag -= new BeforeDragHandler(dragDropCtrl_BeforeDrag);
                        dragDropCtrl.BeforeDragDrop -= new BeforeDragDropHandler(dragDropCtrl_BeforeDragDrop);
                        dragDropCtrl.DragDrop -= new DragDropEventHandler(dragDropCtrl_DragDrop);
                    }
                    else if (control is IMouseActionControl)
                    {
                        IMouseActionControl mActionControl = control as IMouseActionControl;
                        mActionControl.MouseDoubleClick -= new MouseDoubleClickHandler(mActionControl_MouseDoubleClick);
                        mActionControl.MouseDown -= new MouseDownHandler(mActionControl_MouseDown);
                        mActionControl.MouseUp -= new MouseUpHandler(mActionControl_MouseUp);
                    }
                    else if (control is IKeyActionControl)
                    {
                        IKeyActionControl kActionControl = control as IKeyActionControl;
                        kActionControl.KeyDown -= new KeyDownHandler(kActionControl_KeyDown);
                        kActionControl.KeyUp -= new KeyUpHandler(kActionControl_KeyUp);
                    }
                }
            }
            else
            {
                // An unregistered control, including one that was registered and already removed,
                // raises a plain Exception whose message shows the control's ToString result.
                throw new Exception(String.Format("Cannot unregister. Unknown control '{0}'!", control));
            }
        }

        protected void mActionControl_MouseUp(MouseActionEventArgs args)
        {
            throw new NotImplementedException();
        }

        protected void mActionControl_MouseDown(MouseActionEventArgs args)
        {
        }

        protected void mActionControl_MouseDoubleClick(MouseActionEventArgs args)
        {
        }

        /// <summary>
        /// Here Target is the dragged object, not the drop target: the drag is cancelled when no
        /// drag-drop configuration takes it as source. A null Target gives an empty result and is
        /// always cancelled.
        /// </summary>
        protected virtual void dragDropCtrl_BeforeDrag(DragActionCancelEventArgs args)
        {
            args.Cancel = !HasConfiguredDragAction(args.Target);
        }

        protected virtual void dragDropCtrl_BeforeDragDrop(DragDropActionCancelEventArgs args)
        {
            // Null when the data object holds no DragDropObject; the lookup then returns no
            // configurations and the drop is cancelled.
            BaseClass dragDropObject = GetUBIKObject(args.DragDropObject);
            args.Cancel = !HasConfiguredDragDropAction(dragDropObject, args.Target);
        }

        protected virtual void dragDropCtrl_DragDrop(DragDropActionEventArgs args)
        {
            BaseClass dragDropObject = GetUBIKObject(args.DragDropObject);
            // Uses the same dragOnly=true query as the BeforeDragDrop check, so the dragged object
            // is passed under PK_SOURCE and the workflows run are those of the configurations that
            // allowed the drop.
            IUIWorkflowConfiguration[] workflowConfigs = GetAllWorkflowsConfigurations(GetDragDropConfigurations(dragDropObject, args.Target, true));
            // With zero workflows nothing runs and the owner gets no OnActionExecuted call.
            if (workflowConfigs.Length > 0)
            {
                // The owner control anchors the selection menu when there is more than one
                // workflow.
                UIWorkflowProcessor wfProcessor = new UIWorkflowProcessor(args.Owner, workflowConfigs);
                wfProcessor.Source = dragDropObject;
                wfProcessor.UBIKObject = args.Target;
                // Each run reports a one-entry dictionary mapping its result to its output
                // arguments. For example, a successful run sends {ART_EXECUTED: outArgs}. A run
                // chosen later from the menu also reports here, because the subscription stays on
                // the processor.
                if (args.Owner is IUIActionControl)
                    wfProcessor.WorkflowExecuted += e => (args.Owner as IUIActionControl).OnActionExecuted(new Dictionary<UBIK.Controls.ActionResultType, object> { { e.Result, e.OutArgs } });
                // With one workflow this runs it before returning; with several it only shows the
                // menu and returns, and the chosen workflow runs on the later click.
                wfProcessor.ExecuteWorkflow();
            }
        }

        #region Helper Methods

        private BaseClass GetUBIKObject(System.Windows.Forms.IDataObject ddObject)
        {
            // GetData with a Type looks up the format named by that type's full name and yields
            // null when the format is absent.
            object ddObj = ddObject != null ? ddObject.GetData(typeof(DragDropObject)) : null;
            if (ddObj != null && ddObj is DragDropObject)
            {
                return (ddObj as DragDropObject).UBIKObject;
            }
            return null;
        }

        private bool HasConfiguredDragDropAction(BaseClass dragDropObject, BaseClass targetObject)
        {
            return GetDragDropConfigurations(dragDropObject, targetObject, true).Length > 0;
        }

        private bool HasConfiguredDragAction(BaseClass dragDropObject)
        {
            return GetDragConfigurations(dragDropObject).Length > 0;
        }

        /// <summary>
        /// dragOnly picks the key the dragged object is passed under: true gives PK_SOURCE, false
        /// gives PK_DRAGDROPSOURCE. Every call shown here passes true.
        /// </summary>
        private UIActionConfiguration[] GetDragDropConfigurations(BaseClass dragDropObject, BaseClass targetObject, bool dragOnly = false)
        {
            if (dragDropObject != null && targetObject != null)
            {
                // The environment comes from the dragged object when it has one, otherwise from
                // the target.
                UBIKEnvironment environment = GetEnvironment(new BaseClass[] { dragDropObject, targetObject });
                if (environment != null)
                {
                    UIParameter dragDropSource = new UIParameter { Key = dragOnly ? UBIK.Controls.ParameterKey.PK_SOURCE : UBIK.Controls.ParameterKey.PK_DRAGDROPSOURCE, Parameter = dragDropObject };
                    UIParameter dragDropTarget = new UIParameter { Key = UBIK.Controls.ParameterKey.PK_DRAGDROPTARGET, Parameter = targetObject };
                    UBIKClassList<UIActionConfiguration> result = UIActionConfiguration.UIActionConfigurations(environment, UBIK.Controls.UIActionKey.AK_DRAGDROP, new UIParameter[] { dragDropSource, dragDropTarget });
                    return result.ToArray();
                }
            }
            // An empty array, never null, so callers can test Length directly; this is returned
            // when either object is null or no environment is found.
            return new UIActionConfiguration[0];
        }

        /// <summary>
        /// Returns the first non-null Environment cast to UBIKEnvironment. If that environment is
        /// not a UBIKEnvironment, the result is null and the remaining objects are not tried.
        /// </summary>
        private UBIKEnvironment GetEnvironment(BaseClass[] bcList)
        {
            foreach (BaseClass bc in bcList)
            {
                if (bc.Environment != null)
                    return bc.Environment as UBIKEnvironment;
            }
            return null;
        }

        private UIActionConfiguration[] GetDragConfigurations(BaseClass dragDropObject)
        {
            if (dragDropObject != null)
            {
                UBIKEnvironment environment = GetEnvironment(new BaseClass[] { dragDropObject });
                if (environment != null)
                {
                    UIParameter dragDropSource = new UIParameter { Key = UBIK.Controls.ParameterKey.PK_SOURCE, Parameter = dragDropObject };
                    // Queries the same AK_DRAGDROP action as the drop check, but with only the
                    // source parameter, so a drag can start before any target is known.
                    UBIKClassList<UIActionConfiguration> result = UIActionConfiguration.UIActionConfigurations(environment, UBIK.Controls.UIActionKey.AK_DRAGDROP, new UIParameter[] { dragDropSource });
                    return result.ToArray();
                }
            }
            return new UIActionConfiguration[0];
        }

        /// <summary>
        /// A null input gives an empty array.
        /// </summary>
        private IUIWorkflowConfiguration[] GetAllWorkflowsConfigurations(UIActionConfiguration[] configs)
        {
            List<IUIWorkflowConfiguration> workflowConfigs = new List<IUIWorkflowConfiguration>();
            if (configs != null)
            {
                foreach (UIActionConfiguration config in configs)
                {
                    // Keeps order (configuration order, then each configuration's own order) and
                    // keeps duplicates, so a workflow active in two configurations appears twice
                    // in the selection menu.
                    workflowConfigs.AddRange(config.ActiveWorkflows());
                }
            }
            return workflowConfigs.ToArray();
        }

        #endregion

        #region Not Implemented

        protected void kActionControl_KeyUp(KeyActionEventArgs args)
        {
            throw new NotImplementedException();
        }

        protected void kActionControl_KeyDown(KeyActionEventArgs args)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
