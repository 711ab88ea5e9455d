using System;
using System.Collections;
using System.Windows.Forms;

namespace GarraDor
{
    /// <summary>
    /// Every car of the trainset folders with its ID from LCBID.dat. The IDs can be edited and
    /// saved.
    /// </summary>
    public class FormRoster : System.Windows.Forms.Form
    {
        private System.Windows.Forms.DataGridView dataGridViewRoster;
        private System.Windows.Forms.Button buttonSave;

        static string[] Columns = { "Folder", "File", "AAR", "Config", "RR", "NO" };

        public FormRoster()
        {
            this.dataGridViewRoster = new System.Windows.Forms.DataGridView();
            this.buttonSave = new System.Windows.Forms.Button();
            this.dataGridViewRoster.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewRoster.AllowUserToAddRows = false;
            foreach (string column in Columns)
                this.dataGridViewRoster.Columns.Add(column, column);
            // Folder and file name the car; only its ID is edited.
            this.dataGridViewRoster.Columns[0].ReadOnly = true;
            this.dataGridViewRoster.Columns[1].ReadOnly = true;
            this.buttonSave.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonSave.Text = "Save";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.dataGridViewRoster);
            this.Controls.Add(this.buttonSave);
            this.Text = "Roster";

            foreach (string[] row in Rows())
                this.dataGridViewRoster.Rows.Add(row);
        }

        /// <summary>
        /// One row per car: folder, file, AAR, Config, RR and NO.
        /// </summary>
        public static ArrayList Rows()
        {
            CarList cars = new CarList();
            cars.Read();
            ArrayList rows = new ArrayList();
            foreach (CarData car in cars)
                rows.Add(new string[] { car.Trainset.Folder, car.Trainset.FileName,
                    car.CarID.AAR, car.CarID.Config, car.CarID.RR, car.CarID.NO });
            return rows;
        }

        /// <summary>
        /// Stores each row's ID as a new CarID, since a CarID keeps the text it first printed.
        /// </summary>
        public static void Save(ArrayList rows)
        {
            foreach (string[] row in rows)
            {
                CarID carID = new CarID();
                carID.AAR = row[2];
                carID.Config = row[3];
                carID.RR = row[4];
                carID.NO = row[5];
                CarIDs.Set(row[0], row[1], carID);
            }
            CarIDs.Write();
        }

        private void buttonSave_Click(object sender, System.EventArgs e)
        {
            ArrayList rows = new ArrayList();
            foreach (DataGridViewRow gridRow in dataGridViewRoster.Rows)
            {
                string[] row = new string[Columns.Length];
                for (int i = 0; i < row.Length; i++)
                    row[i] = gridRow.Cells[i].Value == null ? "" : gridRow.Cells[i].Value.ToString().Trim();
                rows.Add(row);
            }
            Save(rows);
        }
    }
}
