/*
 * Holds a width and height, treats two instances as equal when both values match, and prints as
 * width x height, e.g. 1920x1080.
 */
namespace PhoneBar.GUI.GUIModels
{
    public class ResolutionAvailableModel : System.IEquatable<ResolutionAvailableModel>
    {
        public int W { get; set; }
        public int H { get; set; }

        public bool Equals(ResolutionAvailableModel other)
        {
            return other != null && W == other.W && H == other.H;
        }

        public override string ToString()
        {
            return $"{W}x{H}";
        }
    }
}
