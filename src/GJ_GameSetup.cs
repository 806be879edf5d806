/*
 * Defines a terrain record, a dialog for designing one, and a map unit control. The terrain window
 * keeps a hatch style and two colours in fields, repaints its preview from them, and builds a new
 * brush from the same fields in getTerrain. Pressing Finished raises EnabledChanged rather than
 * closing the form. The unit control holds per-turn state that refresh resets, and paints a 5x5
 * cell picture from its template's bitmap string. It reports input by setting clickType and then
 * raising Click, so a Click listener reads clickType to learn which action was chosen.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace LanteRex
{
    public class GJ_Terrain
    {
        public Brush terBrush;
        public string terName;
        /// <summary>
        /// Holds the code returned by GJ_TerrainWindow.getType: 0 pure label, 1 cover, 5 dangerous
        /// or 2 impassible, matching the radio button captions.
        /// </summary>
        public int terType;

        public GJ_Terrain() { }

        public GJ_Terrain(Brush brush, string name, int type)
        {
            terBrush = brush;
            terName = name;
            terType = type;
        }
    }
    public class GJ_TerrainWindow : Form
    {
        private TextBox txtName;
        private Label label1;
        private ColorDialog colorDialog;
        private Button button1;
        private Button button2;
        private PictureBox picTerrain;
        private Button button3;
        private HScrollBar hsbPattern;
        private Label lblHelp;
        private RadioButton radioButton1;
        private RadioButton radioButton2;
        private RadioButton radioButton3;
        private RadioButton radioButton4;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// These three fields are the design state that both the preview painter and getTerrain
        /// read.
        /// </summary>
        Color fore = Color.Black;
        Color back = Color.White;
        System.Drawing.Drawing2D.HatchStyle style = System.Drawing.Drawing2D.HatchStyle.Horizontal;
        public GJ_TerrainWindow()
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
            this.txtName = new TextBox();
            this.label1 = new Label();
            this.colorDialog = new ColorDialog();
            this.button1 = new Button();
            this.button2 = new Button();
            this.picTerrain = new PictureBox();
            this.button3 = new Button();
            this.hsbPattern = new HScrollBar();
            this.lblHelp = new Label();
            this.radioButton1 = new RadioButton();
            this.radioButton2 = new RadioButton();
            this.radioButton3 = new RadioButton();
            this.radioButton4 = new RadioButton();
            this.SuspendLayout();
            // 
            // txtName
            // 
            this.txtName.Location = new Point(184, 8);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(256, 20);
            this.txtName.TabIndex = 0;
            this.txtName.Text = "";
            this.txtName.TextChanged += new EventHandler(this.txtName_TextChanged);
            // 
            // label1
            // 
            this.label1.Location = new Point(128, 8);
            this.label1.Name = "label1";
            this.label1.Size = new Size(48, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Name:";
            this.label1.TextAlign = ContentAlignment.TopRight;
            // 
            // button1
            // 
            this.button1.Location = new Point(8, 104);
            this.button1.Name = "button1";
            this.button1.Size = new Size(112, 24);
            this.button1.TabIndex = 2;
            this.button1.Text = "Foreground";
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new Point(8, 136);
            this.button2.Name = "button2";
            this.button2.Size = new Size(112, 24);
            this.button2.TabIndex = 3;
            this.button2.Text = "Background";
            this.button2.Click += new EventHandler(this.button2_Click);
            // 
            // picTerrain
            // 
            this.picTerrain.Location = new Point(8, 8);
            this.picTerrain.Name = "picTerrain";
            this.picTerrain.Size = new Size(112, 64);
            this.picTerrain.TabIndex = 4;
            this.picTerrain.TabStop = false;
            this.picTerrain.Paint += new PaintEventHandler(this.picTerrain_Paint);
            // 
            // button3
            // 
            this.button3.Location = new Point(312, 136);
            this.button3.Name = "button3";
            this.button3.Size = new Size(128, 24);
            this.button3.TabIndex = 5;
            this.button3.Text = "Finished!";
            this.button3.Click += new EventHandler(this.button3_Click);
            // 
            // hsbPattern
            // 
            this.hsbPattern.LargeChange = 1;
            this.hsbPattern.Location = new Point(8, 80);
            this.hsbPattern.Maximum = 50;
            this.hsbPattern.Name = "hsbPattern";
            this.hsbPattern.Size = new Size(112, 16);
            this.hsbPattern.TabIndex = 6;
            this.hsbPattern.Scroll += new ScrollEventHandler(this.hsbPattern_Scroll);
            // 
            // lblHelp
            // 
            this.lblHelp.Location = new Point(136, 144);
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.Size = new Size(168, 16);
            this.lblHelp.TabIndex = 7;
            // 
            // radioButton1
            // 
            this.radioButton1.Location = new Point(144, 40);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new Size(296, 16);
            this.radioButton1.TabIndex = 8;
            this.radioButton1.Text = "Pure Label (no special effects, but units can 'react')";
            // 
            // radioButton2
            // 
            this.radioButton2.Location = new Point(144, 64);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new Size(296, 16);
            this.radioButton2.TabIndex = 9;
            this.radioButton2.Text = "Cover (take one less damage while standing here)";
            // 
            // radioButton3
            // 
            this.radioButton3.Location = new Point(144, 88);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new Size(296, 16);
            this.radioButton3.TabIndex = 10;
            this.radioButton3.Text = "Dangerous (take one damage walking through)";
            // 
            // radioButton4
            // 
            this.radioButton4.Location = new Point(144, 112);
            this.radioButton4.Name = "radioButton4";
            this.radioButton4.Size = new Size(296, 16);
            this.radioButton4.TabIndex = 11;
            this.radioButton4.Text = "Impassible (cannot be walked through, two T-points)";
            // 
            // GJ_TerrainWindow
            // 
            this.AutoScaleBaseSize = new Size(5, 13);
            this.ClientSize = new Size(448, 165);
            this.Controls.Add(this.radioButton4);
            this.Controls.Add(this.radioButton3);
            this.Controls.Add(this.radioButton2);
            this.Controls.Add(this.radioButton1);
            this.Controls.Add(this.lblHelp);
            this.Controls.Add(this.hsbPattern);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.picTerrain);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtName);
            this.Name = "GJ_TerrainWindow";
            this.Text = "Intelligent Destruction :: Design Terrain";
            this.Load += new EventHandler(this.GJ_TerrainWindow_Load);
            this.ResumeLayout(false);
        }

        private void picTerrain_Paint(object sender, PaintEventArgs e)
        {
            // A brush is created for each paint and disposed by the using block.
            using (System.Drawing.Drawing2D.HatchBrush brush = new System.Drawing.Drawing2D.HatchBrush(style, fore, back))
                e.Graphics.FillRectangle(brush, 0, 0, picTerrain.Width, picTerrain.Height);
        }
        /// <summary>
        /// Returns 2 whenever neither of the first three buttons is checked. Load checks
        /// radioButton1, so the default code is 0.
        /// </summary>
        private int getType()
        {
            if (radioButton1.Checked)
                return 0;
            else if (radioButton2.Checked)
                return 1;
            else if (radioButton3.Checked)
                return 5;
            else
                return 2;
        }
        public GJ_Terrain getTerrain()
        {
            // Each call makes a new HatchBrush that the returned terrain holds; this window does
            // not dispose it.
            return new GJ_Terrain(new System.Drawing.Drawing2D.HatchBrush(style, fore, back), txtName.Text, getType());
        }

        private void button3_Click(object sender, EventArgs e)
        {
            // Raises EnabledChanged even though Enabled is not changed; a listener can treat the
            // event as the finished signal.
            OnEnabledChanged(new EventArgs());
        }

        private void hsbPattern_Scroll(object sender, ScrollEventArgs e)
        {
            // The scrollbar value (0 to 50) is cast straight to HatchStyle, so 0 gives Horizontal,
            // the same as the initial style.
            style = (System.Drawing.Drawing2D.HatchStyle)hsbPattern.Value;
            picTerrain.Refresh();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Setting the dialog colour first means a cancelled dialog returns the old colour,
            // since the dialog result is not checked.
            colorDialog.Color = fore;
            colorDialog.ShowDialog(this);
            fore = colorDialog.Color;
            picTerrain.Refresh();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            colorDialog.Color = back;
            colorDialog.ShowDialog(this);
            back = colorDialog.Color;
            picTerrain.Refresh();
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            // Finished stays enabled only while the name is non-empty.
            button3.Enabled = false;
            if (txtName.Text == "")
                lblHelp.Text = "You need to name the terrain!";
            else
            {   
                button3.Enabled = true;
                lblHelp.Text = "";
            }
        }

        private void GJ_TerrainWindow_Load(object sender, EventArgs e)
        {
            // Called with nulls because the handler ignores its arguments; it sets the initial
            // help text and disables Finished for the empty name.
            txtName_TextChanged(null, null);
            radioButton1.Checked = true;
        }

    }

    public class GJ_Unit : UserControl
    {
        public GJ_ResearchedUnit unitTemplate = new GJ_ResearchedUnit();
        /// <summary>
        /// The constructor that takes a template starts this at the template's unitMHP.
        /// </summary>
        public int unitHP = 0;
        public int x = 0;
        public int y = 0;
        public int movePoints = 0;
        public int owner = 0;
        /// <summary>
        /// 1 for a left click, 2 for Move, 3 for Attack and 4 for the special ability; set just
        /// before Click is raised.
        /// </summary>
        public int clickType = 0;
        /// <summary>
        /// Starting with attacked true and zero move points means a new unit cannot act until
        /// refresh is called.
        /// </summary>
        public bool attacked = true;
        public bool specialUsed = false;
        public bool displayMovePoints = false;

        private MenuItem menuItem1;
        private MenuItem menuItem2;
        private MenuItem menuItem3;
        private ContextMenu unitMenu;
        private System.ComponentModel.Container components = null;

        public GJ_Unit()
        {
            InitializeComponent();
        }
        public GJ_Unit(GJ_ResearchedUnit temp)
        {
            InitializeComponent();

            unitTemplate = temp;
            unitHP = temp.unitMHP;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.unitMenu = new ContextMenu();
            this.menuItem1 = new MenuItem();
            this.menuItem2 = new MenuItem();
            this.menuItem3 = new MenuItem();
            // 
            // unitMenu
            // 
            this.unitMenu.MenuItems.AddRange(new MenuItem[] {
                this.menuItem1,
                this.menuItem2,
                this.menuItem3});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.Text = "Move";
            this.menuItem1.Click += new EventHandler(this.menuItem1_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            this.menuItem2.Text = "Attack";
            this.menuItem2.Click += new EventHandler(this.menuItem2_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 2;
            this.menuItem3.Text = "[ability]";
            this.menuItem3.Click += new EventHandler(this.menuItem3_Click);
            // 
            // GJ_Unit
            // 
            this.BackColor = Color.White;
            this.Name = "GJ_Unit";
            this.Size = new Size(200, 176);
            this.Load += new EventHandler(this.GJ_Unit_Load);
            this.Paint += new PaintEventHandler(this.GJ_Unit_Paint);
            this.MouseDown += new MouseEventHandler(this.GJ_Unit_MouseDown);
        }

        /// <summary>
        /// Resets per-turn state: move points come back to the template's unitMV, and both the
        /// attack and the special become available again.
        /// </summary>
        public void refresh()
        {
            movePoints = unitTemplate.unitMV;
            attacked = false;
            specialUsed = false;
        }
        private void GJ_Unit_Paint(object sender, PaintEventArgs e)
        {
            // Reads the first 25 characters of unitBitmap row by row as a 5x5 grid of 8-pixel
            // cells offset by 5. For example, i=7 gives column 2, row 1, a cell at (21,13).
            // Characters other than 0 to 8 paint transparent.
            for (int i = 0; i < 25; i++)
            {
                Color temp;
                switch (unitTemplate.unitBitmap[i])
                {
                    case '0': temp = Color.Black; break;
                    case '1': temp = Color.Red; break;
                    case '2': temp = Color.Green; break;
                    case '3': temp = Color.Blue; break;
                    case '4': temp = Color.Gray; break;
                    case '5': temp = Color.Yellow; break;
                    case '6': temp = Color.Chocolate; break;
                    case '7': temp = Color.Fuchsia; break;
                    case '8': temp = Color.Cyan; break;
                    default: temp = Color.Transparent; break;
                }
                using (SolidBrush brush = new SolidBrush(temp))
                    e.Graphics.FillRectangle(brush, 5 + 8*(i % 5), 5 + 8*(i / 5), 8, 8);
            }
            if (displayMovePoints)
            {
                Font f = new Font("Courier New", 32, FontStyle.Bold);
                Brush b = new SolidBrush(Color.LawnGreen); 
                e.Graphics.DrawString("" + movePoints, f, b, 5, 0);
                f.Dispose();
                b.Dispose();
            }
            // Draws 50-pixel lines along the top and left edges as a grid border.
            e.Graphics.DrawLine(Pens.Black, 0, 0, 50, 0);
            e.Graphics.DrawLine(Pens.Black, 0, 0, 0, 50);
        }

        /// <summary>
        /// The context menu shows state only as of the last call to this method.
        /// </summary>
        public void updateMenu()
        {
            menuItem1.Enabled = unitTemplate.unitMV > 0 && movePoints > 0;
            menuItem2.Enabled = unitTemplate.unitDM > 0 && !attacked;
            // The special ability item is hidden when the template has no special name.
            menuItem3.Visible = unitTemplate.unitSpecialName != "";
            menuItem3.Enabled = !specialUsed;
            menuItem3.Text = unitTemplate.unitSpecialName;
        }

        private void GJ_Unit_MouseDown(object sender, MouseEventArgs e)
        {
            
            // A left click raises Click at once. Other buttons open the menu, whose items raise
            // Click with their own codes.
            if (e.Button.Equals(MouseButtons.Left))
            {
                clickType = 1;
                OnClick(new EventArgs());   
            }
            else
                unitMenu.Show(this, new Point(e.X, e.Y));

        }

        private void menuItem1_Click(object sender, EventArgs e)
        {
            clickType = 2;
            OnClick(new EventArgs());
        }

        private void menuItem2_Click(object sender, EventArgs e)
        {
            clickType = 3;
            OnClick(new EventArgs());
        }

        private void menuItem3_Click(object sender, EventArgs e)
        {
            clickType = 4;
            OnClick(new EventArgs());
        }

        private void GJ_Unit_Load(object sender, EventArgs e)
        {

        }

    }

    
}
