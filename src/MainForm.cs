/*
 * Collects the conversion options in a Windows Forms window. On a button click it opens the model
 * and passes the options to Core. If Core accepts the selection, it builds the polybeam, deletes
 * the source beams when that option is ticked, and saves the model. Core receives every option as
 * a plain int or string, so the order of the combo box items forms part of the contract with Core.
 */
using System;
using System.Windows.Forms;

using Tekla.Structures.Model;

using cs_net_lib;

namespace CS_Convert_Segments_Into_1_Polybeam
{
    /// <summary>
    /// The main window: the options of Core and one button that converts the selected beams.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// SelectedIndex is passed to Core as the creation method, so 0 means line intersections
        /// and 1 means midpoints, as the tests show. Reordering the Items changes the meaning.
        /// </summary>
        public ComboBox CreationMethod = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200, Items = { "Line intersections", "Midpoints" }, SelectedIndex = 0 };
        public CheckBox DeleteOriginalBeams = new CheckBox { Text = "Delete original beams", AutoSize = true };
        public TextBox PolybeamName = new TextBox { Width = 200 };
        public TextBox PolybeamClass = new TextBox { Width = 200 };
        public CheckBox SwapPoints = new CheckBox { Text = "Swap points", AutoSize = true };
        public CheckBox SimplifyBeam = new CheckBox { Text = "Simplify: remove in-line points", AutoSize = true };
        /// <summary>
        /// The index goes to Core unchanged: 0 adds no joins, 1 welds each piece to the next, and 2
        /// puts the pieces into one cast unit.
        /// </summary>
        public ComboBox ConnectPolybeam = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200, Items = { "None", "Weld", "Cast unit" }, SelectedIndex = 0 };
        public Button Create = new Button { Text = "Create polybeam", AutoSize = true };
        /// <summary>
        /// This reads texts.txt when the form is built, so File.ReadAllLines throws and no window
        /// opens if that file is missing.
        /// </summary>
        private readonly CSLocalization Localization = new CSLocalization();

        public MainForm()
        {
            Text = "Convert segments into 1 polybeam";
            AutoSize = true;
            // AutoSize on both the panel and the form lets the window grow to fit the stacked
            // controls.
            FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(8) };
            panel.Controls.AddRange(new Control[] {
                Caption("Creation method"), CreationMethod, DeleteOriginalBeams,
                Caption("Polybeam name (empty: copied from the starting beam)"), PolybeamName,
                Caption("Polybeam class (empty: copied from the starting beam)"), PolybeamClass,
                SwapPoints, SimplifyBeam, Caption("Connect the pieces"), ConnectPolybeam, Create });
            Controls.Add(panel);
            Create.Click += CreateClick;
        }

        private static Label Caption(string text)
        {
            return new Label { Text = text, AutoSize = true };
        }

        //convert the selected beams with the chosen options and save the model.
        private void CreateClick(object sender, EventArgs e)
        {
            // A new Model on every click means each conversion starts from the model as it stands
            // at that moment.
            Model model = new Model();
            // The checkboxes are turned into 0 or 1 because Core takes ints for its switches.
            Core core = new Core(model, CreationMethod.SelectedIndex, DeleteOriginalBeams.Checked ? 1 : 0,
                PolybeamName.Text, PolybeamClass.Text, SwapPoints.Checked ? 1 : 0, SimplifyBeam.Checked ? 1 : 0, ConnectPolybeam.SelectedIndex);
            // A false result means the selection was refused, so nothing is built, deleted or
            // saved.
            if (core.GetSelectedObjects(Localization))
            {
                core.OrderBeamsAndCreatePolyBeam();
                // Deletion runs only after the polybeam has been built from the original beams.
                if (DeleteOriginalBeams.Checked)
                {
                    core.DeleteOriginalBeams();
                }

                // The commit is reached only on the success path, so a refused selection leaves
                // the model file untouched.
                model.CommitChanges();
            }
        }
    }
}
