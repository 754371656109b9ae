// Stand-in for the product's controls contracts (namespaces UBIK and UBIK.Controls); not the
// product's code. It holds only the members UBIK.UIBase calls.
using System.Collections.Generic;

namespace UBIK
{
    public interface IUIWorkflowConfiguration
    {
        Kernel.Workflow Workflow { get; }

        IDictionary<string, object> UserParameters { get; }

        string NameRule { get; }
    }

    public class UIWorkflowConfiguration : IUIWorkflowConfiguration
    {
        public UIWorkflowConfiguration()
        {
            UserParameters = new Dictionary<string, object>();
            IsActive = true;
        }

        public Kernel.Workflow Workflow { get; set; }

        public IDictionary<string, object> UserParameters { get; private set; }

        public string NameRule { get; set; }

        public bool IsActive { get; set; }
    }
}

namespace UBIK.Controls
{
    public enum ActionResultType
    {
        ART_NONE,
        ART_EXECUTED,
        ART_CANCEL
    }

    public enum ParameterKey
    {
        PK_SOURCE,
        PK_DRAGDROPSOURCE,
        PK_DRAGDROPTARGET
    }

    public enum UIActionKey
    {
        AK_DRAGDROP
    }

    public interface IUIActionParameter
    {
        ParameterKey Key { get; }

        object Parameter { get; }
    }
}
