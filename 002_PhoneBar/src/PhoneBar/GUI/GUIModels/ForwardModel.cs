/*
 * An empty view model that only inherits the property-change and error-popup events.
 */
using PhoneBar.GUI.GUIModels.MVVMHelpers;

namespace PhoneBar.GUI.GUIModels
{
    public class ForwardModel : BaseViewModel
    {
    }
}
