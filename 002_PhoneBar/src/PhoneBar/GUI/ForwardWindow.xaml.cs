/*
 * A dialog that collects a forward target into the bound ForwardModel and reports acceptance
 * through DialogResult.
 */
using System.Windows;
using PhoneBar.GUI.GUIModels;

namespace PhoneBar.GUI
{
    public partial class ForwardWindow : Window
    {
        public ForwardModel ForwardModel { get; set; }

        public ForwardWindow(Window owner, ForwardModel model)
        {
            this.Owner = owner;
            ForwardModel = model;
            this.InitializeComponent();
            // DataContext is the window itself, so XAML bindings reach the model through the
            // ForwardModel property path.
            this.DataContext = this;
        }

        private void btnForward_Click(object sender, RoutedEventArgs e)
        {
            // Only emptiness is checked, so any non-empty text, digits or not, sets DialogResult
            // to true.
            if (tbForwardTarget.Text.Length > 0)
            {
                DialogResult = true;
                this.Close();
            }
            labMessage.Content = "Put a valid number";
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog report false.
            this.Close();
        }
    }
}
