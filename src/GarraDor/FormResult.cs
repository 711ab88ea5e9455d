/*
 * Shows a list of strings in a fixed-size window, with one list box filling the whole client area.
 * Callers add items with AddRange and may turn on sorting through Sorted.
 */
using System.Windows.Forms;

namespace GarraDor
{
    /// <summary>
    /// A dialog showing a list of strings.
    /// </summary>
    public class FormResult : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ListBox listBoxResult;

        public FormResult()
        {
            this.listBoxResult = new System.Windows.Forms.ListBox();
            this.listBoxResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ClientSize = new System.Drawing.Size(320, 400);
            this.Controls.Add(this.listBoxResult);
            this.Text = "Result";
        }

        public void AddRange(string[] items)
        {
            listBoxResult.Items.AddRange(items);
        }

        /// <summary>
        /// Passes straight through to the list box's own flag, so setting it to true also re-sorts
        /// items that were already added.
        /// </summary>
        public bool Sorted
        {
            get { return listBoxResult.Sorted; }
            set { listBoxResult.Sorted = value; }
        }
    }
}
