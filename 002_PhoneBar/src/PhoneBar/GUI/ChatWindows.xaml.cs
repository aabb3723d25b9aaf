/*
 * Window that shows a supplied ChatModel by making it the DataContext for its XAML bindings, and
 * takes an owner window only when one is given.
 */
using PhoneBar.GUI.GUIModels;
using System.Windows;

namespace PhoneBar.GUI
{
    /// <summary>
    /// Interaction logic for ChatWindows.xaml
    /// </summary>
    public partial class ChatWindows : Window
    {
        public ChatWindows(ChatModel model, Window owner = null)
        {
            InitializeComponent();

            if (null != owner)
            {
                Owner = owner;
            }
            this.DataContext = model;
        }
    }
}
