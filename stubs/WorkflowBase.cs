// Stand-in for the product's workflow runner (namespace UBIK.WorkflowBase); not the product's
// code. Windows Workflow Foundation does not run under Mono, so it runs no activities: it loads
// the workflow's XAML as XML, so a malformed one throws as a workflow that cannot load does, and
// hands back the arguments it was given.
using System.Collections.Generic;
using System.Xml;

namespace UBIK.WorkflowBase
{
    public static class Invoker
    {
        public static IDictionary<string, object> InvokeWorkflow(Kernel.Workflow workflow, Dictionary<string, object> inArgs, bool waitForCompletion)
        {
            new XmlDocument().LoadXml(workflow.XAML);
            return new Dictionary<string, object>(inArgs);
        }
    }
}
