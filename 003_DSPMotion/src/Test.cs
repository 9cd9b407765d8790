/*
 * Display takes a progress text and does nothing with it.
 */
using System.Windows.Forms;

namespace DSP_Motion
{
    public static class Test
    {
        public static void Display(string text)
        {
        }
    }
}
