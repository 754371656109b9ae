/*
 * Declares a callback through which a control receives an action's results, keyed by result type.
 */
using System.Collections.Generic;
using UBIK.Controls;

namespace UBIK.UIBase.Interfaces
{
    public interface IUIActionControl
    {

        void OnActionExecuted(Dictionary<ActionResultType, object> executionResult);
    }

}
