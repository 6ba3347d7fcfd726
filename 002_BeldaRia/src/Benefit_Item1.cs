using System.Windows;

namespace BeldaRia
{
    /// <summary>
    /// A benefit of registering, right to left (Arabic, Hebrew).
    /// </summary>
    public class Benefit_Item1 : Benefit_Item
    {
        public Benefit_Item1()
        {
            FlowDirection = FlowDirection.RightToLeft;
        }
    }
}
