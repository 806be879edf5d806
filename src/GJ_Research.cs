/*
 * Lets a player design a unit and turns the form's controls into a GJ_ResearchedUnit, whose build
 * cost is derived from its stats; researching it costs double. GJ_ResearchedUnitSelector lists the
 * designs a player holds and reports the one clicked. Changes to stats and to the special's name
 * recompute the cost label through values_Changed. A 5 by 5 picture is edited as a row-major array
 * of colour characters, and both classes draw it with the shared drawBitmap. Finishing raises the
 * window's EnabledChanged event rather than closing it.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace LanteRex
{
    /// <summary>
    /// Plain record of one design; unitCost is what each unit built from it costs, while
    /// unitSpecialCost is charged per use of the special and is not part of unitCost.
    /// </summary>
    public class GJ_ResearchedUnit
    {
        public string unitName = "";
        public int unitMHP;
        public int unitMV;
        public int unitDM;
        public string unitAttackName = "";
        public int unitAttackRange;
        public string unitSpecialName = "";
        public string unitSpecialType = "";
        public int unitSpecialPoints;
        public int unitSpecialCost;
        public string unitSpecialTerrain = "";
        /// <summary>
        /// Twenty-five spaces, a blank 5 by 5 picture read row by row.
        /// </summary>
        public string unitBitmap = new string(' ', 25);
        public int unitCost;
    }

    public class GJ_ResearchWindow : Form
    {
        private PictureBox picBitmap;
        private Label lblBitmap;
        private Label label1;
        private TextBox txtName;
        private Label label2;
        private NumericUpDown nudMHP;
        private Label label3;
        private NumericUpDown nudMV;
        private Label label4;
        private NumericUpDown nudDM;
        private Label label5;
        private TextBox txtAttackName;
        private Label label6;
        private NumericUpDown nudRange;
        private Label label7;
        private TextBox txtSpecialName;
        private ComboBox cboSpecialType;
        private Label label8;
        private NumericUpDown nudSpecialPoints;
        private Label label9;
        private NumericUpDown nudSpecialCost;
        private Label label10;
        private TextBox txtSpecialTerrain;
        private Label lblCost;
        private Button button1;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// The picture being edited, index = row * 5 + column; each entry is a space or '0' to '8'.
        /// </summary>
        char[] bitmap = new string(' ', 25).ToCharArray();

        public GJ_ResearchWindow()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.picBitmap = new PictureBox();
            this.lblBitmap = new Label();
            this.label1 = new Label();
            this.txtName = new TextBox();
            this.label2 = new Label();
            this.nudMHP = new NumericUpDown();
            this.label3 = new Label();
            this.nudMV = new NumericUpDown();
            this.label4 = new Label();
            this.nudDM = new NumericUpDown();
            this.label5 = new Label();
            this.txtAttackName = new TextBox();
            this.label6 = new Label();
            this.nudRange = new NumericUpDown();
            this.label7 = new Label();
            this.txtSpecialName = new TextBox();
            this.cboSpecialType = new ComboBox();
            this.label8 = new Label();
            this.nudSpecialPoints = new NumericUpDown();
            this.label9 = new Label();
            this.nudSpecialCost = new NumericUpDown();
            this.label10 = new Label();
            this.txtSpecialTerrain = new TextBox();
            this.lblCost = new Label();
            this.button1 = new Button();
            this.SuspendLayout();
            // 
            // picBitmap
            // 
            this.picBitmap.Location = new Point(24, 8);
            this.picBitmap.Name = "picBitmap";
            this.picBitmap.Size = new Size(81, 81);
            this.picBitmap.TabIndex = 0;
            this.picBitmap.TabStop = false;
            this.picBitmap.Paint += new PaintEventHandler(this.picBitmap_Paint);
            this.picBitmap.MouseDown += new MouseEventHandler(this.picBitmap_MouseDown);
            // 
            // lblBitmap
            // 
            this.lblBitmap.Location = new Point(8, 96);
            this.lblBitmap.Name = "lblBitmap";
            this.lblBitmap.Size = new Size(112, 32);
            this.lblBitmap.TabIndex = 1;
            this.lblBitmap.Text = "Click a square to change its colour";
            this.lblBitmap.TextAlign = ContentAlignment.TopCenter;
            // 
            // label1
            // 
            this.label1.Location = new Point(128, 8);
            this.label1.Name = "label1";
            this.label1.Size = new Size(56, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Name:";
            this.label1.TextAlign = ContentAlignment.TopRight;
            // 
            // txtName
            // 
            this.txtName.Location = new Point(184, 8);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(256, 20);
            this.txtName.TabIndex = 3;
            this.txtName.Text = "";
            // 
            // label2
            // 
            this.label2.Location = new Point(128, 36);
            this.label2.Name = "label2";
            this.label2.Size = new Size(56, 16);
            this.label2.TabIndex = 4;
            this.label2.Text = "Max HP:";
            this.label2.TextAlign = ContentAlignment.TopRight;
            // 
            // nudMHP
            // 
            this.nudMHP.Location = new Point(184, 36);
            this.nudMHP.Minimum = 1;
            this.nudMHP.Name = "nudMHP";
            this.nudMHP.Size = new Size(48, 20);
            this.nudMHP.TabIndex = 5;
            this.nudMHP.Value = 3;
            this.nudMHP.ValueChanged += new EventHandler(this.values_Changed);
            // 
            // label3
            // 
            this.label3.Location = new Point(240, 36);
            this.label3.Name = "label3";
            this.label3.Size = new Size(40, 16);
            this.label3.TabIndex = 6;
            this.label3.Text = "MV:";
            this.label3.TextAlign = ContentAlignment.TopRight;
            // 
            // nudMV
            // 
            this.nudMV.Location = new Point(280, 36);
            this.nudMV.Name = "nudMV";
            this.nudMV.Size = new Size(48, 20);
            this.nudMV.TabIndex = 7;
            this.nudMV.Value = 2;
            this.nudMV.ValueChanged += new EventHandler(this.values_Changed);
            // 
            // label4
            // 
            this.label4.Location = new Point(336, 36);
            this.label4.Name = "label4";
            this.label4.Size = new Size(48, 16);
            this.label4.TabIndex = 8;
            this.label4.Text = "DMG:";
            this.label4.TextAlign = ContentAlignment.TopRight;
            // 
            // nudDM
            // 
            this.nudDM.Location = new Point(392, 36);
            this.nudDM.Name = "nudDM";
            this.nudDM.Size = new Size(48, 20);
            this.nudDM.TabIndex = 9;
            this.nudDM.Value = 1;
            this.nudDM.ValueChanged += new EventHandler(this.values_Changed);
            // 
            // label5
            // 
            this.label5.Location = new Point(128, 64);
            this.label5.Name = "label5";
            this.label5.Size = new Size(56, 16);
            this.label5.TabIndex = 10;
            this.label5.Text = "Attack:";
            this.label5.TextAlign = ContentAlignment.TopRight;
            // 
            // txtAttackName
            // 
            this.txtAttackName.Location = new Point(184, 64);
            this.txtAttackName.Name = "txtAttackName";
            this.txtAttackName.Size = new Size(144, 20);
            this.txtAttackName.TabIndex = 11;
            this.txtAttackName.Text = "";
            // 
            // label6
            // 
            this.label6.Location = new Point(336, 64);
            this.label6.Name = "label6";
            this.label6.Size = new Size(48, 16);
            this.label6.TabIndex = 12;
            this.label6.Text = "Range:";
            this.label6.TextAlign = ContentAlignment.TopRight;
            // 
            // nudRange
            // 
            this.nudRange.Location = new Point(392, 64);
            this.nudRange.Name = "nudRange";
            this.nudRange.Size = new Size(48, 20);
            this.nudRange.TabIndex = 13;
            this.nudRange.Value = 1;
            this.nudRange.ValueChanged += new EventHandler(this.values_Changed);
            // 
            // label7
            // 
            this.label7.Location = new Point(128, 92);
            this.label7.Name = "label7";
            this.label7.Size = new Size(56, 16);
            this.label7.TabIndex = 14;
            this.label7.Text = "Special:";
            this.label7.TextAlign = ContentAlignment.TopRight;
            // 
            // txtSpecialName
            // 
            this.txtSpecialName.Location = new Point(184, 92);
            this.txtSpecialName.Name = "txtSpecialName";
            this.txtSpecialName.Size = new Size(144, 20);
            this.txtSpecialName.TabIndex = 15;
            this.txtSpecialName.Text = "";
            this.txtSpecialName.TextChanged += new EventHandler(this.values_Changed);
            // 
            // cboSpecialType
            // 
            this.cboSpecialType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboSpecialType.Items.AddRange(new object[] {
                "HP Recovery",
                "Movement",
                "Radial Atk"});
            this.cboSpecialType.Location = new Point(336, 92);
            this.cboSpecialType.Name = "cboSpecialType";
            this.cboSpecialType.Size = new Size(104, 21);
            this.cboSpecialType.TabIndex = 16;
            // 
            // label8
            // 
            this.label8.Location = new Point(128, 120);
            this.label8.Name = "label8";
            this.label8.Size = new Size(56, 16);
            this.label8.TabIndex = 17;
            this.label8.Text = "Points:";
            this.label8.TextAlign = ContentAlignment.TopRight;
            // 
            // nudSpecialPoints
            // 
            this.nudSpecialPoints.Location = new Point(184, 120);
            this.nudSpecialPoints.Name = "nudSpecialPoints";
            this.nudSpecialPoints.Size = new Size(48, 20);
            this.nudSpecialPoints.TabIndex = 18;
            this.nudSpecialPoints.Value = 1;
            this.nudSpecialPoints.ValueChanged += new EventHandler(this.values_Changed);
            // 
            // label9
            // 
            this.label9.Location = new Point(240, 120);
            this.label9.Name = "label9";
            this.label9.Size = new Size(144, 16);
            this.label9.TabIndex = 19;
            this.label9.Text = "Cost to the player a use:";
            this.label9.TextAlign = ContentAlignment.TopRight;
            // 
            // nudSpecialCost
            // 
            this.nudSpecialCost.Location = new Point(392, 120);
            this.nudSpecialCost.Name = "nudSpecialCost";
            this.nudSpecialCost.Size = new Size(48, 20);
            this.nudSpecialCost.TabIndex = 20;
            this.nudSpecialCost.Value = 1;
            // 
            // label10
            // 
            this.label10.Location = new Point(128, 148);
            this.label10.Name = "label10";
            this.label10.Size = new Size(56, 16);
            this.label10.TabIndex = 21;
            this.label10.Text = "Only on:";
            this.label10.TextAlign = ContentAlignment.TopRight;
            // 
            // txtSpecialTerrain
            // 
            this.txtSpecialTerrain.Location = new Point(184, 148);
            this.txtSpecialTerrain.Name = "txtSpecialTerrain";
            this.txtSpecialTerrain.Size = new Size(256, 20);
            this.txtSpecialTerrain.TabIndex = 22;
            this.txtSpecialTerrain.Text = "";
            // 
            // lblCost
            // 
            this.lblCost.Location = new Point(8, 184);
            this.lblCost.Name = "lblCost";
            this.lblCost.Size = new Size(296, 16);
            this.lblCost.TabIndex = 23;
            // 
            // button1
            // 
            this.button1.Location = new Point(312, 180);
            this.button1.Name = "button1";
            this.button1.Size = new Size(128, 24);
            this.button1.TabIndex = 24;
            this.button1.Text = "Finished!";
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // GJ_ResearchWindow
            // 
            this.AutoScaleBaseSize = new Size(5, 13);
            this.ClientSize = new Size(448, 212);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.lblCost);
            this.Controls.Add(this.txtSpecialTerrain);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.nudSpecialCost);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.nudSpecialPoints);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.cboSpecialType);
            this.Controls.Add(this.txtSpecialName);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.nudRange);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtAttackName);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.nudDM);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.nudMV);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.nudMHP);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblBitmap);
            this.Controls.Add(this.picBitmap);
            this.Name = "GJ_ResearchWindow";
            this.Text = "Research a Unit";
            this.Load += new EventHandler(this.GJ_ResearchWindow_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A unit costs its HP, MV and range, twice its DMG and twice the points of a named special.
        /// </summary>
        public GJ_ResearchedUnit getUnit()
        {
            // Reads the controls afresh on every call, so each call returns a new object for the
            // current inputs.
            GJ_ResearchedUnit unit = new GJ_ResearchedUnit();
            unit.unitName = txtName.Text;
            unit.unitMHP = (int)nudMHP.Value;
            unit.unitMV = (int)nudMV.Value;
            unit.unitDM = (int)nudDM.Value;
            unit.unitAttackName = txtAttackName.Text;
            unit.unitAttackRange = (int)nudRange.Value;
            unit.unitSpecialName = txtSpecialName.Text;
            unit.unitSpecialType = (string)cboSpecialType.SelectedItem;
            // A special with no name costs nothing: its points count as 0 whatever the Points box
            // says, though its type and its cost per use are still copied.
            unit.unitSpecialPoints = txtSpecialName.Text == "" ? 0 : (int)nudSpecialPoints.Value;
            unit.unitSpecialCost = (int)nudSpecialCost.Value;
            unit.unitSpecialTerrain = txtSpecialTerrain.Text;
            // Copies the array into a new string, so later clicks on the picture do not change a
            // unit already returned.
            unit.unitBitmap = new string(bitmap);
            // With the form's defaults (3 HP, 2 MV, 1 DMG, range 1, no special name) this is 3 + 2
            // + 2 + 1 + 0 = 8; naming the special with its default 1 point adds 2.
            unit.unitCost = unit.unitMHP + unit.unitMV + 2 * unit.unitDM + unit.unitAttackRange + 2 * unit.unitSpecialPoints;
            return unit;
        }

        /// <summary>
        /// Researching a unit costs twice what each unit built from it costs.
        /// </summary>
        public int getCost()
        {
            // The defaults give 2 * 8 = 16.
            return 2 * getUnit().unitCost;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Signals completion by raising EnabledChanged; the form neither closes nor changes
            // its Enabled state here.
            OnEnabledChanged(new EventArgs());
        }

        private void values_Changed(object sender, EventArgs e)
        {
            // cboSpecialType and nudSpecialCost do not enter the cost and are not wired to this
            // handler.
            lblCost.Text = "Research: " + getCost() + " points, each unit: " + getUnit().unitCost + " points";
        }

        private void picBitmap_Paint(object sender, PaintEventArgs e)
        {
            // Cells of 16 pixels make an 80-pixel picture inside the 81-pixel box; the grid is
            // drawn over it so blank squares stay visible.
            GJ_ResearchedUnitSelector.drawBitmap(e.Graphics, new string(bitmap), 0, 0, 16);
            for (int i = 0; i < 25; i++)
                e.Graphics.DrawRectangle(Pens.LightGray, 16 * (i % 5), 16 * (i / 5), 16, 16);
        }

        private void picBitmap_MouseDown(object sender, MouseEventArgs e)
        {
            // Each click steps the square through the colours '0' to '8' and back to blank.
            if (e.X >= 80 || e.Y >= 80)
                return;
            // Example: a click at (40, 20) is column 2, row 1, index 7. The guard above keeps both
            // coordinates below 80, because pixel 80 would give column 5 and spill into the next
            // row.
            int i = (e.Y / 16) * 5 + e.X / 16;
            string order = " 012345678";
            // A blank steps to '0', and '8' wraps back to a blank; a character outside the order
            // gives IndexOf -1 and also becomes a blank.
            bitmap[i] = order[(order.IndexOf(bitmap[i]) + 1) % order.Length];
            picBitmap.Refresh();
        }

        private void GJ_ResearchWindow_Load(object sender, EventArgs e)
        {
            // Selecting the first type keeps SelectedItem from being null when getUnit casts it,
            // and the direct call fills lblCost before any value changes.
            cboSpecialType.SelectedIndex = 0;
            values_Changed(null, null);
        }
    }

    public class GJ_ResearchedUnitSelector : UserControl
    {
        /// <summary>
        /// Designs in the order added; a design's row on screen is its index here.
        /// </summary>
        private ArrayList units = new ArrayList();
        /// <summary>
        /// -1 means no selection, for which getSelected returns null.
        /// </summary>
        private int selected = -1;
        private System.ComponentModel.Container components = null;

        public GJ_ResearchedUnitSelector()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            // 
            // GJ_ResearchedUnitSelector
            // 
            this.BackColor = Color.White;
            this.Name = "GJ_ResearchedUnitSelector";
            this.Size = new Size(344, 600);
            this.Paint += new PaintEventHandler(this.GJ_ResearchedUnitSelector_Paint);
            this.MouseDown += new MouseEventHandler(this.GJ_ResearchedUnitSelector_MouseDown);
        }

        public void add(GJ_ResearchedUnit unit)
        {
            units.Add(unit);
            Refresh();
        }

        public GJ_ResearchedUnit getSelected()
        {
            return selected == -1 ? null : (GJ_ResearchedUnit)units[selected];
        }

        /// <summary>
        /// Draws a 5x5 unit picture in the colours GJ_Unit uses; other characters stay blank.
        /// </summary>
        public static void drawBitmap(Graphics g, string bitmap, int x, int y, int cell)
        {
            // Indexed by the digit, so '0' is black and '8' cyan; the string must hold at least 25
            // characters.
            Color[] colours = { Color.Black, Color.Red, Color.Green, Color.Blue, Color.Gray, Color.Yellow, Color.Chocolate, Color.Fuchsia, Color.Cyan };
            for (int i = 0; i < 25; i++)
            {
                int c = "012345678".IndexOf(bitmap[i]);
                // Characters other than '0' to '8' leave the cell unpainted, which is how spaces
                // stay blank.
                if (c != -1)
                    using (SolidBrush brush = new SolidBrush(colours[c]))
                        g.FillRectangle(brush, x + cell * (i % 5), y + cell * (i / 5), cell, cell);
            }
        }

        /// <summary>
        /// Example: with one design, a click at y = 80 gives row 1, which is not below the count of
        /// 1, so nothing is selected.
        /// </summary>
        private void GJ_ResearchedUnitSelector_MouseDown(object sender, MouseEventArgs e)
        {
            // Each unit takes a 60-pixel row; a click below the last one selects nothing.
            selected = e.Y / 60 < units.Count ? e.Y / 60 : -1;
        }

        private void GJ_ResearchedUnitSelector_Paint(object sender, PaintEventArgs e)
        {
            // Created for each paint and disposed at its end.
            Font regFont = new Font("Verdana", 10);
            for (int i = 0; i < units.Count; i++)
            {
                GJ_ResearchedUnit unit = (GJ_ResearchedUnit)units[i];
                // Row i starts 60 pixels below row i - 1, matching the click mapping; the picture
                // uses 8-pixel cells, 40 pixels across, so the text starts at x = 65.
                drawBitmap(e.Graphics, unit.unitBitmap, 15, 5 + 60 * i, 8);
                e.Graphics.DrawString(unit.unitName + " [ " + unit.unitCost + " POINTS ]", regFont, Brushes.Black, 65, 5 + 60 * i);
                e.Graphics.DrawString(unit.unitMHP + " HP, " + unit.unitMV + " MV, " + unit.unitDM + " DMG, range " + unit.unitAttackRange + " " + unit.unitSpecialName, regFont, Brushes.Black, 65, 22 + 60 * i);
            }
            if (units.Count == 0)
                e.Graphics.DrawString("No unit researched yet.", regFont, Brushes.Black, 15, 5);
            // Drawn at y = 575, near the bottom of the 600-pixel control, however many rows there
            // are.
            e.Graphics.DrawString("Click a unit to build it, double-click to cancel.", regFont, Brushes.Black, 15, 575);
            regFont.Dispose();
        }
    }
}
