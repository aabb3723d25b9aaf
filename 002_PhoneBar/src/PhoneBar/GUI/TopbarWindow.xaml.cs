/*
 * Window bound to a TopbarModel, which serves as its DataContext and stays reachable through the
 * TopbarModel property.
 */
using PhoneBar.GUI.GUIModels;
using System.Windows;

namespace PhoneBar.GUI
{
    public partial class TopbarWindow : Window
    {
        public TopbarModel TopbarModel { get; private set; }

        public TopbarWindow(TopbarModel model)
        {
            TopbarModel = model;
            this.InitializeComponent();
            this.DataContext = model;
        }
    }
}
