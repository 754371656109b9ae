/*
 * Pairs a parameter key with a value for action configuration queries.
 */
namespace UBIK.UIBase
{
    public class UIParameter : UBIK.Controls.IUIActionParameter
    {
        public Controls.ParameterKey Key { get; set; }

        public object Parameter { get; set; }

        public UIParameter()
        {
        }
    }
}
