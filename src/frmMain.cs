/*
 * A two-player, turn-based strategy game on a 12 by 12 board of 50-pixel tiles, run entirely from
 * this one Windows Forms window. The mode field decides how keys, map clicks and unit clicks are
 * read. Mode 3 and then 4 take the players' names. Mode 5 is terraforming, 6 is picking a tile for
 * a new unit, 1 is moving the selected unit with the arrow keys, 2 is choosing an attack target,
 * and 0 is idle. Units are GJ_Unit controls kept in units and laid over the map by updateUnits.
 * The points pts1 and pts2 pay for research, new units and specials, and they grow at the start of
 * each turn from owned cities. Most actions end by calling exitMode, which returns to mode 0.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanteRex
{
	public class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Holds the GJ_Unit controls of both players. Each one is also a child of the form, so
		/// removing a unit has to take it out of both this list and Controls.
		/// </summary>
		private ArrayList units = new ArrayList();

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.TextBox txtAction;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.Label lblAction;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label lblPlayer1;
		private System.Windows.Forms.Label lblPlayer2;
		private System.Windows.Forms.PictureBox attackOverlay;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.GroupBox groupBox6;
		/// <summary>
		/// Player 1's unit selector, sized to cover the left panel. It is brought to the front only
		/// while a new unit's type is being picked, and exitMode sends it to the back again.
		/// </summary>
		private GJ_ResearchedUnitSelector sel1;

		private String gameTitle = "Intelligent Destruction :: By Alex Norrow";

		private GJ_Map map;

		/// <summary>
		/// Each player's spendable points. Player 1 starts with city 0's plusPoints and player 2
		/// starts with 0.
		/// </summary>
		private int pts1 = 0;
		private int pts2 = 0;

		private string player1;
		private string player2;

		/// <summary>
		/// The tile chosen in mode 6. sel1_Click and sel2_Click read it later to place the new
		/// unit.
		/// </summary>
		private int cursorX = 0;
		private int cursorY = 0;

		/// <summary>
		/// Starts at 3, so the first Enter in txtAction is stored as player 1's name.
		/// </summary>
		private int mode = 3;
		/// <summary>
		/// In mode 5 this is the area being terraformed, passed to map.okayToBuildOn and
		/// map.setTerrain. It is 0 or 1 for the capitals during setup, or city index 2 to 5 after a
		/// neutral city is captured.
		/// </summary>
		private int modeArg = 0;
		private int curPlayer = 1;

		/// <summary>
		/// Centre tile and radius used by attackOverlay_Paint. The radius is the attack range plus
		/// one.
		/// </summary>
		private int overlayX = 0;
		private int overlayY = 0;
		private int overlayR = 3;

		/// <summary>
		/// selected is the unit being moved or attacking, drawn in groupBox1. moveover is the unit
		/// under the mouse, drawn in groupBox5.
		/// </summary>
		private GJ_Unit selected = null;
		private GJ_Unit moveover = null;

		/// <summary>
		/// The terrain under the mouse, drawn in groupBox6 and picTerrain. terrainoverPlayer names
		/// a city's owner and is only rewritten when a city tile at index 2 to 5 is hovered.
		/// </summary>
		private GJ_Terrain terrainover = null;
		private string terrainoverPlayer;

		/// <summary>
		/// terrainPoints is what is left of the terraforming budget. terrainBrush is an index into
		/// map.terrainList, or -1 when nothing is chosen. terrainCost is 2 for impassable terrain
		/// and 1 otherwise.
		/// </summary>
		private int terrainPoints;
		private int terrainBrush = -1;
		private int terrainCost = 1;

		private System.Windows.Forms.TextBox txtConsole;
		private System.Windows.Forms.Timer timerClear;
		private GJ_ResearchedUnitSelector sel2;
		private System.ComponentModel.IContainer components;

		public frmMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panel1 = new System.Windows.Forms.Panel();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.picTerrain = new System.Windows.Forms.PictureBox();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.lblPlayer2 = new System.Windows.Forms.Label();
			this.lblPlayer1 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.button6 = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.txtAction = new System.Windows.Forms.TextBox();
			this.lblAction = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.attackOverlay = new System.Windows.Forms.PictureBox();
			this.sel1 = new GJ_ResearchedUnitSelector();
			this.sel2 = new GJ_ResearchedUnitSelector();
			this.map = new GJ_Map();
			this.txtConsole = new System.Windows.Forms.TextBox();
			this.timerClear = new System.Windows.Forms.Timer(this.components);
			this.grpTerraforming = new System.Windows.Forms.GroupBox();
			this.picTerrainList = new System.Windows.Forms.PictureBox();
			this.lblTerra = new System.Windows.Forms.Label();
			this.button5 = new System.Windows.Forms.Button();
			this.button4 = new System.Windows.Forms.Button();
			this.lblTerraPoints = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.grpTerraforming.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.groupBox6);
			this.panel1.Controls.Add(this.groupBox5);
			this.panel1.Controls.Add(this.groupBox4);
			this.panel1.Controls.Add(this.groupBox3);
			this.panel1.Controls.Add(this.groupBox2);
			this.panel1.Controls.Add(this.groupBox1);
			this.panel1.Location = new System.Drawing.Point(8, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(336, 600);
			this.panel1.TabIndex = 3;
			this.panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.otherstuff_MouseMove);
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.picTerrain);
			this.groupBox6.Location = new System.Drawing.Point(0, 184);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(328, 80);
			this.groupBox6.TabIndex = 5;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "View Terrain";
			this.groupBox6.Paint += new System.Windows.Forms.PaintEventHandler(this.groupBox6_Paint);
			// 
			// picTerrain
			// 
			this.picTerrain.Location = new System.Drawing.Point(15, 20);
			this.picTerrain.Name = "picTerrain";
			this.picTerrain.Size = new System.Drawing.Size(50, 50);
			this.picTerrain.TabIndex = 0;
			this.picTerrain.TabStop = false;
			this.picTerrain.Paint += new System.Windows.Forms.PaintEventHandler(this.picTerrain_Paint);
			// 
			// groupBox5
			// 
			this.groupBox5.Location = new System.Drawing.Point(0, 96);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(328, 80);
			this.groupBox5.TabIndex = 4;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "View Unit";
			this.groupBox5.Paint += new System.Windows.Forms.PaintEventHandler(this.groupBox5_Paint);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.lblPlayer2);
			this.groupBox4.Controls.Add(this.lblPlayer1);
			this.groupBox4.Location = new System.Drawing.Point(0, 352);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(328, 64);
			this.groupBox4.TabIndex = 3;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Player Stats";
			// 
			// lblPlayer2
			// 
			this.lblPlayer2.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.lblPlayer2.Location = new System.Drawing.Point(8, 40);
			this.lblPlayer2.Name = "lblPlayer2";
			this.lblPlayer2.Size = new System.Drawing.Size(312, 16);
			this.lblPlayer2.TabIndex = 1;
			// 
			// lblPlayer1
			// 
			this.lblPlayer1.Location = new System.Drawing.Point(8, 20);
			this.lblPlayer1.Name = "lblPlayer1";
			this.lblPlayer1.Size = new System.Drawing.Size(312, 16);
			this.lblPlayer1.TabIndex = 0;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.button6);
			this.groupBox3.Controls.Add(this.button3);
			this.groupBox3.Controls.Add(this.button2);
			this.groupBox3.Controls.Add(this.button1);
			this.groupBox3.Location = new System.Drawing.Point(0, 424);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(328, 176);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Other Options";
			// 
			// button6
			// 
			this.button6.Location = new System.Drawing.Point(216, 136);
			this.button6.Name = "button6";
			this.button6.Size = new System.Drawing.Size(96, 24);
			this.button6.TabIndex = 3;
			this.button6.Text = "Help Me!";
			this.button6.Click += new System.EventHandler(this.button6_Click_1);
			// 
			// button3
			// 
			this.button3.Enabled = false;
			this.button3.Location = new System.Drawing.Point(16, 136);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(144, 24);
			this.button3.TabIndex = 2;
			this.button3.Text = "End Turn";
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// button2
			// 
			this.button2.Enabled = false;
			this.button2.Location = new System.Drawing.Point(16, 56);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(144, 24);
			this.button2.TabIndex = 1;
			this.button2.Text = "Create a Unit";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// button1
			// 
			this.button1.Enabled = false;
			this.button1.Location = new System.Drawing.Point(16, 24);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(144, 24);
			this.button1.TabIndex = 0;
			this.button1.Text = "Research a Unit";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.txtAction);
			this.groupBox2.Controls.Add(this.lblAction);
			this.groupBox2.Location = new System.Drawing.Point(0, 272);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(328, 72);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Current Action";
			// 
			// txtAction
			// 
			this.txtAction.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtAction.Location = new System.Drawing.Point(160, 32);
			this.txtAction.Name = "txtAction";
			this.txtAction.Size = new System.Drawing.Size(152, 20);
			this.txtAction.TabIndex = 0;
			this.txtAction.Text = "";
			this.txtAction.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAction_KeyPress);
			// 
			// lblAction
			// 
			this.lblAction.Location = new System.Drawing.Point(24, 32);
			this.lblAction.Name = "lblAction";
			this.lblAction.Size = new System.Drawing.Size(296, 16);
			this.lblAction.TabIndex = 1;
			this.lblAction.Text = "Player 1 Name:";
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point(0, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(328, 80);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Selected Unit";
			this.groupBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.groupBox1_Paint);
			// 
			// attackOverlay
			// 
			this.attackOverlay.Location = new System.Drawing.Point(344, 0);
			this.attackOverlay.Name = "attackOverlay";
			this.attackOverlay.Size = new System.Drawing.Size(600, 600);
			this.attackOverlay.TabIndex = 5;
			this.attackOverlay.TabStop = false;
			this.attackOverlay.Visible = false;
			this.attackOverlay.Click += new System.EventHandler(this.attackOverlay_Click);
			this.attackOverlay.Paint += new System.Windows.Forms.PaintEventHandler(this.attackOverlay_Paint);
			// 
			// sel1
			// 
			this.sel1.Location = new System.Drawing.Point(0, 0);
			this.sel1.Name = "sel1";
			this.sel1.Size = new System.Drawing.Size(344, 600);
			this.sel1.TabIndex = 6;
			this.sel1.Click += new System.EventHandler(this.sel1_Click);
			this.sel1.DoubleClick += new System.EventHandler(this.sel1_DoubleClick);
			// 
			// sel2
			// 
			this.sel2.Location = new System.Drawing.Point(0, 0);
			this.sel2.Name = "sel2";
			this.sel2.Size = new System.Drawing.Size(344, 600);
			this.sel2.TabIndex = 7;
			this.sel2.Click += new System.EventHandler(this.sel2_Click);
			this.sel2.DoubleClick += new System.EventHandler(this.sel2_DoubleClick);
			// 
			// map
			// 
			this.map.Location = new System.Drawing.Point(344, 0);
			this.map.Name = "map";
			this.map.Size = new System.Drawing.Size(601, 601);
			this.map.TabIndex = 8;
			this.map.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyDown);
			this.map.MouseMove += new System.Windows.Forms.MouseEventHandler(this.map_MouseMove);
			this.map.MouseDown += new System.Windows.Forms.MouseEventHandler(this.map_MouseDown);
			// 
			// txtConsole
			// 
			this.txtConsole.Location = new System.Drawing.Point(8, 608);
			this.txtConsole.Multiline = true;
			this.txtConsole.Name = "txtConsole";
			this.txtConsole.ReadOnly = true;
			this.txtConsole.Size = new System.Drawing.Size(936, 88);
			this.txtConsole.TabIndex = 9;
			this.txtConsole.Text = "";
			this.txtConsole.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyDown);
			this.txtConsole.MouseMove += new System.Windows.Forms.MouseEventHandler(this.otherstuff_MouseMove);
			// 
			// timerClear
			// 
			this.timerClear.Interval = 1000;
			this.timerClear.Tick += new System.EventHandler(this.timerClear_Tick);
			// 
			// grpTerraforming
			// 
			this.grpTerraforming.Controls.Add(this.picTerrainList);
			this.grpTerraforming.Controls.Add(this.lblTerra);
			this.grpTerraforming.Controls.Add(this.button5);
			this.grpTerraforming.Controls.Add(this.button4);
			this.grpTerraforming.Controls.Add(this.lblTerraPoints);
			this.grpTerraforming.Location = new System.Drawing.Point(8, 8);
			this.grpTerraforming.Name = "grpTerraforming";
			this.grpTerraforming.Size = new System.Drawing.Size(328, 592);
			this.grpTerraforming.TabIndex = 10;
			this.grpTerraforming.TabStop = false;
			this.grpTerraforming.Text = "Terraforming Control";
			this.grpTerraforming.Visible = false;
			// 
			// picTerrainList
			// 
			this.picTerrainList.Location = new System.Drawing.Point(8, 24);
			this.picTerrainList.Name = "picTerrainList";
			this.picTerrainList.Size = new System.Drawing.Size(312, 480);
			this.picTerrainList.TabIndex = 4;
			this.picTerrainList.TabStop = false;
			this.picTerrainList.Paint += new System.Windows.Forms.PaintEventHandler(this.picTerrainList_Paint);
			this.picTerrainList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picTerrainList_MouseDown);
			// 
			// lblTerra
			// 
			this.lblTerra.Location = new System.Drawing.Point(8, 512);
			this.lblTerra.Name = "lblTerra";
			this.lblTerra.Size = new System.Drawing.Size(312, 16);
			this.lblTerra.TabIndex = 3;
			this.lblTerra.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// button5
			// 
			this.button5.Location = new System.Drawing.Point(168, 560);
			this.button5.Name = "button5";
			this.button5.Size = new System.Drawing.Size(152, 24);
			this.button5.TabIndex = 2;
			this.button5.Text = "Finish!";
			this.button5.Click += new System.EventHandler(this.button5_Click);
			// 
			// button4
			// 
			this.button4.Location = new System.Drawing.Point(8, 560);
			this.button4.Name = "button4";
			this.button4.Size = new System.Drawing.Size(152, 24);
			this.button4.TabIndex = 1;
			this.button4.Text = "Design Terrain";
			this.button4.Click += new System.EventHandler(this.button4_Click);
			// 
			// lblTerraPoints
			// 
			this.lblTerraPoints.Location = new System.Drawing.Point(8, 536);
			this.lblTerraPoints.Name = "lblTerraPoints";
			this.lblTerraPoints.Size = new System.Drawing.Size(312, 16);
			this.lblTerraPoints.TabIndex = 0;
			this.lblTerraPoints.Text = "You have 0 terraforming points left.";
			this.lblTerraPoints.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			// Units are placed by pixel over the map, so the layout must not be scaled to the font.
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(952, 701);
			this.Controls.Add(this.grpTerraforming);
			this.Controls.Add(this.txtConsole);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.attackOverlay);
			this.Controls.Add(this.sel2);
			this.Controls.Add(this.sel1);
			this.Controls.Add(this.map);
			this.Name = "frmMain";
			this.Text = "LanteRex Submission";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyDown);
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.panel1.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.grpTerraforming.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		private System.Windows.Forms.PictureBox picTerrain;
		private System.Windows.Forms.GroupBox grpTerraforming;
		private System.Windows.Forms.Label lblTerraPoints;
		private System.Windows.Forms.Button button4;
		private System.Windows.Forms.Button button5;
		private System.Windows.Forms.Label lblTerra;
		private System.Windows.Forms.PictureBox picTerrainList;
		private System.Windows.Forms.Button button6;

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new frmMain());
		}

		private void writeConsole(string data)
		{
			// Each message goes on a new line. The caret is then moved to the end and scrolled to,
			// so the newest line stays visible.
			txtConsole.Text += Environment.NewLine + data;
			txtConsole.Select(txtConsole.Text.Length, 0);
			txtConsole.ScrollToCaret();
		}

		private void frmMain_Load(object sender, System.EventArgs e)
		{
			this.Text = gameTitle;
			// The overlay is reparented to the map so its transparent background shows the map
			// underneath. Its location is reset to (0,0) because it becomes relative to the map
			// rather than to the form.
			attackOverlay.BackColor = Color.Transparent;
			attackOverlay.Parent = map;
			attackOverlay.Location = new Point(0, 0);
		}

		/// <summary>
		/// Units are children of the form, not of the map, so tile coordinates are turned into form
		/// pixels with the map's 344-pixel left offset. For example, tile (2,3) goes to pixel
		/// (444,150).
		/// </summary>
		private void updateUnits()
		{
			for(int a=0; a<units.Count; a++)
			{
				((GJ_Unit)units[a]).Location = new Point(((GJ_Unit)units[a]).x * 50 + 344, ((GJ_Unit)units[a]).y * 50);
			}
		}

		private void frmMain_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Keys only act in mode 1, while a unit is being moved.
			if(mode == 1)
			{
				GJ_Unit	thisUnit = selected;
				int tmpX;
				int tmpY;

				// Enter finishes the move...
				if(e.KeyCode == Keys.Enter)
				{
					selected.displayMovePoints = false;
					selected.Refresh();
					selected = null;
					exitMode();
				}
				else if(thisUnit.movePoints > 0)
				{
					tmpX = thisUnit.x;
					tmpY = thisUnit.y;

					if(e.KeyCode == Keys.Left)
						tmpX -= 1;
					else if(e.KeyCode == Keys.Right)
						tmpX += 1;
					else if(e.KeyCode == Keys.Up)
						tmpY -= 1;
					else if(e.KeyCode == Keys.Down)
						tmpY += 1;
					else
						tmpX = -1;

					// A step is allowed only for the current player's unit, onto a tile inside 0
					// to 11 on both axes that is free of any unit and passable. Each accepted step
					// costs one move point.
					if(thisUnit.owner == this.curPlayer && tmpX >= 0 && tmpX < 12 && tmpY >= 0 && tmpY < 12 && unitAt(tmpX, tmpY) == false && map.passable(tmpX, tmpY) == true)
					{
						thisUnit.x = tmpX;
						thisUnit.y = tmpY;
						thisUnit.movePoints--;

						// Update the pos of the small icon...
						thisUnit.Refresh();
						updateUnits();
						thisUnit.updateMenu();

						// Check if the terrain will damage them...
						if(map.terrainAt(tmpX, tmpY).terType == 5)
						{
							thisUnit.unitHP--;
							thisUnit.Refresh();
							groupBox1.Refresh();
							groupBox5.Refresh();

							this.writeConsole(thisUnit.unitTemplate.unitName+" was damaged by "+map.terrainAt(tmpX, tmpY).terName+".");

							// The unit is removed only when HP reaches exactly 0.
							if(thisUnit.unitHP == 0)
							{
								units.Remove(selected);
								selected.Dispose();
								selected = null;

								this.writeConsole(thisUnit.unitTemplate.unitName+" was destroyed.");
								exitMode();
							}
						}

						// Check if we are over a neutral city...
						for(int i=2; i<6; i++)
						{
							if(map.cities[i].x == tmpX && map.cities[i].y == tmpY)
							{
								// Capturing a neutral city ends the move and opens terraforming
								// for that city, with modeArg set to its index and 8 points.
								// Taking a city from the other player only changes its owner.
								if(map.cities[i].owner == 0)
								{
									// Do a terraform move, they are new to you!
									selected.displayMovePoints = false;
									selected.Refresh();
									selected = null;
									exitMode();

									this.mode = 5;
									this.modeArg = i;
									this.terrainPoints = 8;

									if(this.curPlayer == 1)
										this.lblTerra.Text = this.player1+": terraform your newly captured terrain!";
									else
										this.lblTerra.Text = this.player2+": terraform your newly captured terrain!";

									this.updateTerraforming();
									this.grpTerraforming.Visible = true;
								}

								map.cities[i].owner = thisUnit.owner;
								this.writeConsole(thisUnit.unitTemplate.unitName+" has captured a city!");

							}
							updatePlayers();
						}

						map.Refresh();
					}
				}
			}
		}

		/// <summary>
		/// A linear scan over the units of both players. It is true if any unit stands on the tile.
		/// </summary>
		private bool unitAt(int x, int y)
		{
			for(int i=0; i<units.Count; i++)
			{
				if(((GJ_Unit)units[i]).x == x && ((GJ_Unit)units[i]).y == y)
					return true;
			}

			return false;
		}

		private void updatePlayers()
		{
			int	pN1 = 0;
			int pN2 = 0;

			// Any unit whose owner is not 1 is counted for player 2.
			for(int i=0; i<units.Count; i++)
			{
				if(((GJ_Unit)units[i]).owner == 1)
					pN1++;
				else
					pN2++;
			}

			this.lblPlayer1.Text = player1+" [ "+pts1+" POINTS, "+pN1+"/"+map.getUnitCap(1)+" UNITS ]";
			this.lblPlayer2.Text = player2+" [ "+pts2+" POINTS, "+pN2+"/"+map.getUnitCap(2)+" UNITS ]";

			// A bold font marks whose turn it is.
			if(curPlayer == 1)
			{
				lblPlayer1.Font = new Font("Courier New", 10, FontStyle.Bold);
				lblPlayer2.Font = new Font("Courier New", 10);
			}
			else
			{
				lblPlayer2.Font = new Font("Courier New", 10, FontStyle.Bold);
				lblPlayer1.Font = new Font("Courier New", 10);
			}
		}

		private void setButtonEnable(bool enabled)
		{
			// Enables or disables the Research, Create and End Turn buttons together.
			button1.Enabled = enabled;
			button2.Enabled = enabled;
			button3.Enabled = enabled;
		}

		private void txtAction_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Character 13 is Enter.
			if(e.KeyChar == Convert.ToChar(13))
			{
				string	acter = txtAction.Text;
				txtAction.Text = "";
				switch(mode)
				{
					case(3):	// PLAYER 1
						player1 = acter;
						mode = 4;
						lblAction.Text = "Player 2 Name:";
						break;
					// Once the second name is in, setup moves to terraforming player 1's capital,
					// with modeArg 0 and 8 points. Player 1 receives city 0's plusPoints. Player 2
					// first earns points when player 1 ends the first turn.
					case(4):	// PLayer 2
						player2 = acter;
						mode = 5;
						modeArg = 0;
						terrainPoints = 8;
						lblTerra.Text = player1+": draw your capital terrain";
						updateTerraforming();
						grpTerraforming.Visible = true;

						map.initNames(player1, player2);
						setButtonEnable(true);

						pts1 = map.cities[0].plusPoints;

						// This assignment replaces the whole console text rather than appending to
						// it.
						txtConsole.Text = "Welcome, "+player1+" and "+player2+", to Intelligent Destruction!";
						updatePlayers();
						break;
				}
			}
		}

		private	void updateTerraforming()
		{
			this.lblTerraPoints.Text = "You have "+terrainPoints+" terraforming points remaining.";
			this.picTerrainList.Refresh();
		}


		private void map_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Pixels are turned into tiles by integer division. For example, a click at (130,260)
			// is tile (2,5).
			int tmpX = e.X / 50;
			int tmpY = e.Y / 50;

			switch(mode)
			{
				case(5):	// Terraform!
					if(terrainBrush != -1)
					{
						// A tile is painted only if the map allows building there for the current
						// area and enough points remain.
						if(map.okayToBuildOn(modeArg, tmpX, tmpY) && terrainPoints >= terrainCost)
						{
							map.setTerrain(tmpX, tmpY, terrainBrush, modeArg);
							terrainPoints -= terrainCost;
							updateTerraforming();
						}
					}
					break;
				case(6):	// Create a unit
					// Choosing an occupied tile or a type 2 tile cancels unit creation.
					if(unitAt(tmpX, tmpY) || map.terrainAt(tmpX, tmpY).terType == 2)
					{
						this.exitMode();
						return;
					}

					cursorX = tmpX;
					cursorY = tmpY;

					// A new unit can only be placed in the player's own zone. For player 1 that is
					// columns 4 to 6 and rows 0 to 2. For player 2 it is columns 5 to 7 and rows 9
					// to 11.
					if(curPlayer == 1 && tmpX >= 4 && tmpX <= 6 && tmpY >= 0 && tmpY <= 2)
						sel1.BringToFront();
					else if(curPlayer == 2 && tmpX >= 5 && tmpX <= 7 && tmpY >= 9 && tmpY <= 11)
						sel2.BringToFront();
					else
					{
						exitMode();
						return;
					}

					// Mode 0 makes further map clicks do nothing while the selector is up. The
					// selector's Click handler then places the unit at cursorX and cursorY.
					mode = 0;
					break;
			}
		}

		/// <summary>
		/// Returns to idle. It does not hide attackOverlay or grpTerraforming, so callers that need
		/// those hidden do it themselves.
		/// </summary>
		private void exitMode()
		{
			this.setButtonEnable(true);
			this.lblAction.Text = "";
			this.txtAction.Visible = false;
			this.mode = 0;
			sel1.SendToBack();
			sel2.SendToBack();
			selected = null;
			groupBox1.Refresh();
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			int pN1 = 0;
			int pN2 = 0;
			for(int c=0;c<units.Count;c++)
			{
				if(((GJ_Unit)units[c]).owner==1)
					pN1++;
				else
					pN2++;
			}

			// Refuses when the player already has as many units as map.getUnitCap allows. The
			// message is cleared after one second by timerClear.
			if(map.getUnitCap(curPlayer) <= (curPlayer == 1 ? pN1 : pN2))
			{
				lblAction.Text = "You already control the maximum number of units!";
				timerClear.Enabled = true;
				return;
			}
			this.lblAction.Text = "Select unit location:";
			this.txtAction.Visible = false;
			this.mode = 6;
			this.button1.Enabled = false;
			this.button3.Enabled = false;
		}

		/// <summary>
		/// Passes the turn to the other player and gives the new current player income from every
		/// city they own, out of all six.
		/// </summary>
		private void button3_Click(object sender, System.EventArgs e)
		{
			if(curPlayer == 1)
				curPlayer = 2;
			else
				curPlayer = 1;

			for(int i=0; i<units.Count; i++)
			{
				if(((GJ_Unit)units[i]).owner == curPlayer)
				{
					((GJ_Unit)units[i]).refresh();
					((GJ_Unit)units[i]).updateMenu();
				}
			}

			
			for(int i=0; i<6; i++)
			{
				if(map.cities[i].owner == curPlayer)
				{
					if(curPlayer == 1)
						pts1 += map.cities[i].plusPoints;
					else
						pts2 += map.cities[i].plusPoints;
				}
			}


			this.updatePlayers();

			if(selected != null)
			{
				selected.displayMovePoints = false;
				selected.refresh();
				selected = null;
			}

			groupBox1.Refresh();
			exitMode();

			// A unit of the player who has just started their turn, standing on capital 0 or 1
			// owned by someone else, wins the game. The unit therefore has to survive the
			// opponent's whole turn on that capital. winForPlayer is called once for every unit
			// that matches.
			for(int i=0; i<units.Count; i++)
			{
				for(int j=0; j<2; j++)
				{
					if(((GJ_Unit)units[i]).x == map.cities[j].x && ((GJ_Unit)units[i]).y == map.cities[j].y && ((GJ_Unit)units[i]).owner != map.cities[j].owner && ((GJ_Unit)units[i]).owner == curPlayer)
					{
						this.winForPlayer(curPlayer);
					}
				}
			}
		}

		private void winForPlayer(int player)
		{
			// Only the three action buttons are disabled, and the message is shown. No other state
			// is reset.
			this.setButtonEnable(false);
			string winner = player == 1 ? player1 : player2;
			MessageBox.Show("Congratulations, "+winner+"! You've won!", "Intelligent Destruction", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		/// <summary>
		/// Nothing happens unless a template is selected and pts1 covers its cost. If the points
		/// are short, the selector stays up until it is double-clicked.
		/// </summary>
		private void sel1_Click(object sender, System.EventArgs e)
		{
			if(sel1.getSelected() != null)
			{
				if(pts1 >= sel1.getSelected().unitCost)
				{
					pts1 -= sel1.getSelected().unitCost;

					GJ_Unit	newUnit = new GJ_Unit(sel1.getSelected());
					newUnit.owner = 1;
					// A new unit starts with specialUsed set to true.
					newUnit.specialUsed = true;
					units.Add(newUnit);
					newUnit.Click += new EventHandler(this.unitClick);
					newUnit.MouseMove += new MouseEventHandler(this.unitMouse);

					newUnit.x = cursorX;
					newUnit.y = cursorY;

					newUnit.Size = new Size(50, 50);
					// The unit is added to the form and brought to the front so it sits above the
					// map control.
					this.Controls.Add(newUnit);

					this.updateUnits();
					newUnit.BringToFront();
					newUnit.updateMenu();

					sel1.SendToBack();
					this.exitMode();
					updatePlayers();
				}
			}
		}

		/// <summary>
		/// Same as sel1_Click, for player 2's selector and points.
		/// </summary>
		private void sel2_Click(object sender, System.EventArgs e)
		{
			if(sel2.getSelected() != null)
			{
				if(pts2 >= sel2.getSelected().unitCost)
				{
					pts2 -= sel2.getSelected().unitCost;

					GJ_Unit	newUnit = new GJ_Unit(sel2.getSelected());
					newUnit.owner = 2;
					newUnit.specialUsed = true;
					units.Add(newUnit);
					newUnit.Click += new EventHandler(this.unitClick);
					newUnit.MouseMove += new MouseEventHandler(this.unitMouse);

					newUnit.x = cursorX;
					newUnit.y = cursorY;

					newUnit.Size = new Size(50, 50);
					this.Controls.Add(newUnit);

					this.updateUnits();
					newUnit.BringToFront();
					newUnit.updateMenu();

					sel2.SendToBack();
					this.exitMode();
					updatePlayers();
				}
			}
		}

		/// <summary>
		/// Unit controls cover the map, so hovering over a unit does not raise map_MouseMove. This
		/// handler does the same work using the unit's tile instead. Both views are repainted only
		/// when the hovered unit or terrain changes.
		/// </summary>
		public void unitMouse(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(moveover!=(GJ_Unit)sender)
			{
				moveover = (GJ_Unit)sender;
				groupBox5.Refresh();
			}

			if(terrainover != map.terrainAt(((GJ_Unit)sender).x, ((GJ_Unit)sender).y))
			{
				terrainover = map.terrainAt(((GJ_Unit)sender).x, ((GJ_Unit)sender).y);
				if(terrainover.terType == 4)
				{
					for(int i=2; i<6; i++)
					{
						if(map.cities[i].x == ((GJ_Unit)sender).x && map.cities[i].y == ((GJ_Unit)sender).y)
						{
							switch(map.cities[i].owner)
							{
								case(0):
									terrainoverPlayer = "no one";
									break;
								case(1):
									terrainoverPlayer = player1;
									break;
								case(2):
									terrainoverPlayer = player2;
									break;
							}
						}
					}
				}
				groupBox6.Refresh();
			}
		}

		public void unitClick(object sender, System.EventArgs e)
		{
			GJ_Unit	thisUnit = (GJ_Unit)sender;

			// clickType is read from the unit itself. Value 2 means move, 3 attack, 4 special and
			// 1 target. Any other value is ignored.
			switch(thisUnit.clickType)
			{
				case(2):	// Move
					if(thisUnit.owner == curPlayer)
					{
						thisUnit.displayMovePoints = true;
						mode = 1;
						selected = thisUnit;
						this.groupBox1.Refresh();
						// Focus moves to the map so that the arrow keys reach frmMain_KeyDown
						// through the map's KeyDown event.
						map.Focus();
						this.lblAction.Text = "Move unit with arrows (press enter when done)";
						thisUnit.Refresh();
					}
					break;
				case(3):	// Attack
					if(thisUnit.owner == curPlayer)
					{
						mode = 2;
						selected = thisUnit;
						this.groupBox1.Refresh();
						this.lblAction.Text = "Select unit to attack";
						this.drawRangeIndicator(thisUnit.x, thisUnit.y, thisUnit.unitTemplate.unitAttackRange);
					}
					break;
				case(4):	// Special
					if(thisUnit.owner == curPlayer)
					{
						// Does player have enough points?
						int	playerPts = curPlayer == 1 ? pts1 : pts2;

						if(playerPts >= thisUnit.unitTemplate.unitSpecialCost)
						{
							// Is the terrain the unit is on okay??
							if((map.terrainAt(thisUnit.x, thisUnit.y).terType == 0 && map.terrainAt(thisUnit.x, thisUnit.y).terName == thisUnit.unitTemplate.unitSpecialTerrain) || thisUnit.unitTemplate.unitSpecialTerrain == "")
							{
								// Points are taken before the effect runs, including when the type
								// falls through to the default case.
								if(curPlayer == 1)
									pts1 -= thisUnit.unitTemplate.unitSpecialCost;
								else
									pts2 -= thisUnit.unitTemplate.unitSpecialCost;
								updatePlayers();

								switch (thisUnit.unitTemplate.unitSpecialType)
								{
									case ("HP Recovery"):
										// Healing is capped at the template's maximum. For
										// example, 3 HP plus 4 with a maximum of 5 ends at 5.
										thisUnit.unitHP += thisUnit.unitTemplate.unitSpecialPoints;
										if (thisUnit.unitHP > thisUnit.unitTemplate.unitMHP)
											thisUnit.unitHP = thisUnit.unitTemplate.unitMHP;

										this.writeConsole(thisUnit.unitTemplate.unitName + "'s health is now at " + thisUnit.unitHP + " HP.");
										this.updateLeft();
										break;
									case ("Movement"):
										thisUnit.movePoints += thisUnit.unitTemplate.unitSpecialPoints;
										this.updateLeft();
										this.writeConsole(thisUnit.unitTemplate.unitName+" used "+thisUnit.unitTemplate.unitSpecialName+".");
										break;
									case ("Radial Atk"):
										for(int i=0; i<units.Count; i++)
										{
											// A distance below 1.9 takes in the eight neighbouring
											// tiles, since a diagonal is about 1.41, but not tiles
											// two steps away, which are at 2.0. It hits units of
											// both players but never the user.
											if(System.Math.Sqrt(System.Math.Pow((((GJ_Unit)units[i]).x - thisUnit.x), 2) + System.Math.Pow((((GJ_Unit)units[i]).y - thisUnit.y), 2)) < 1.9 && ((GJ_Unit)units[i])!=thisUnit)
											{
												((GJ_Unit)units[i]).unitHP -= thisUnit.unitTemplate.unitSpecialPoints;
												this.writeConsole(thisUnit.unitTemplate.unitName+" hit "+((GJ_Unit)units[i]).unitTemplate.unitName+" with "+thisUnit.unitTemplate.unitSpecialName+" for "+thisUnit.unitTemplate.unitSpecialPoints+" damage.");
												if(((GJ_Unit)units[i]).unitHP <= 0)
												{
													this.writeConsole(((GJ_Unit)units[i]).unitTemplate.unitName+" was destroyed.");
													this.Controls.Remove((GJ_Unit)units[i]);
													((GJ_Unit)units[i]).Dispose();
													units.Remove(units[i]);
													// Stepping the index back keeps the loop from
													// skipping the unit that shifts into the removed
													// slot.
													i--;
												}
											}
										}
										this.updateLeft();
										break;
									default:
										MessageBox.Show(thisUnit.unitTemplate.unitSpecialType);
										break;
								}

								thisUnit.specialUsed = true;
								thisUnit.Refresh();
								thisUnit.updateMenu();
							}
						}
					}

					break;
				case(1):	// Target
					if(mode == 2)
					{
						// A target is in range when its distance is at most the range plus one.
						// With range 2, an offset of (3,0) at 3.0 or (2,2) at about 2.83 is in
						// range, but (3,1) at about 3.16 is not. This matches the circle drawn by
						// the overlay.
						if(Math.Sqrt((selected.x - thisUnit.x) * (selected.x - thisUnit.x) + (selected.y - thisUnit.y) * (selected.y - thisUnit.y)) <= (selected.unitTemplate.unitAttackRange + 1))
						{
							// Attacking uses up all of the attacker's remaining movement.
							selected.movePoints = 0;
							selected.attacked = true;

							// Terrain type 1 is cover and reduces the damage by 1.
							if(map.terrainAt(thisUnit.x, thisUnit.y).terType == 1)
							{
								thisUnit.unitHP -= (selected.unitTemplate.unitDM-1);
								writeConsole(selected.unitTemplate.unitName+" hit "+thisUnit.unitTemplate.unitName+" with "+selected.unitTemplate.unitAttackName+" for "+(selected.unitTemplate.unitDM - 1)+" damage through cover.");
							}
							else
							{
								thisUnit.unitHP -= selected.unitTemplate.unitDM;
								writeConsole(selected.unitTemplate.unitName+" hit "+thisUnit.unitTemplate.unitName+" with "+selected.unitTemplate.unitAttackName+" for "+selected.unitTemplate.unitDM+" damage.");
							}

							if(thisUnit.unitHP <= 0)
							{
								writeConsole(thisUnit.unitTemplate.unitName+" was destroyed.");
								this.Controls.Remove(thisUnit);
								units.Remove(thisUnit);
								thisUnit.Dispose();
							}
						}

						// A missed click, out of range, still ends attack mode.
						selected.updateMenu();
						selected = null;
						groupBox1.Refresh();
						groupBox5.Refresh();
						this.attackOverlay.Visible = false;
						this.exitMode();
					}
					// Terraform the tile under the unit...
					else if (mode == 5)
					{
						if(terrainBrush != -1)
						{
							if(map.okayToBuildOn(modeArg, thisUnit.x, thisUnit.y) && terrainPoints >= terrainCost)
							{
								map.setTerrain(thisUnit.x, thisUnit.y, terrainBrush, modeArg);
								terrainPoints -= terrainCost;
								updateTerraforming();
							}
						}
					}
					break;
			}
		}

		private void drawRangeIndicator(int x, int y, int r)
		{
			attackOverlay.Visible = true;
			overlayX = x;
			overlayY = y;
			overlayR = r + 1;
			attackOverlay.Refresh();
		}

		private void sel2_DoubleClick(object sender, System.EventArgs e)
		{
			this.exitMode();
		}

		private void sel1_DoubleClick(object sender, System.EventArgs e)
		{
			this.exitMode();
		}

		private void attackOverlay_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			for(int k=0; k<12; k++)
			{
				for(int j=0; j<12; j++)
				{
					// Hatches every tile whose Euclidean distance from the centre is within
					// overlayR. Coordinates are relative to the map, because the overlay is now
					// its child.
					if(Math.Sqrt((k - overlayX) * (k - overlayX) + (j - overlayY) * (j - overlayY)) <= this.overlayR)
					{
						using(System.Drawing.Drawing2D.HatchBrush brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Percent60, Color.Red, Color.Transparent))
							e.Graphics.FillRectangle(brush, k * 50, j * 50, 50, 50);
					}
				}
			}
		}

		private void updateLeft()
		{
			groupBox1.Refresh();
			groupBox5.Refresh();
			groupBox6.Refresh();
		}

		private void groupBox1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if(this.selected != null)
			{
				Font regFont = new Font("Verdana", 10);
				System.Drawing.Brush blackBrush = new SolidBrush(Color.Black);

				e.Graphics.DrawString(this.selected.unitTemplate.unitName+" [ "+this.selected.unitHP+"/"+this.selected.unitTemplate.unitMHP+ " HP, "+this.selected.unitTemplate.unitMV+" MV ]", regFont, blackBrush, 65, 15);
				if(this.selected.unitTemplate.unitDM > 0)
					e.Graphics.DrawString(this.selected.unitTemplate.unitAttackName+" [ "+this.selected.unitTemplate.unitDM+ " DMG ]", regFont, blackBrush, 65, 30);
				if(this.selected.unitTemplate.unitSpecialPoints > 0)
					e.Graphics.DrawString(this.selected.unitTemplate.unitSpecialName+" [ "+this.selected.unitTemplate.unitSpecialType+" "+this.selected.unitTemplate.unitSpecialPoints+" ]", regFont, blackBrush, 65, 45);

				Color	com;
				// unitBitmap is read as 25 characters forming a 5 by 5 grid of 8-pixel squares.
				// Index i is column i%5 and row i/5, so i=7 is drawn at (31,28). The digits 0 to 8
				// pick a colour, and any other character is white.
				for(int i=0; i<25; i++)
				{
					switch(this.selected.unitTemplate.unitBitmap[i])
					{
						case('0'):
							com = Color.Black;
							break;
						case('1'):
							com = Color.Red;
							break;
						case('2'):
							com = Color.Green;
							break;
						case('3'):
							com = Color.Blue;
							break;
						case('4'):
							com = Color.Gray;
							break;
						case('5'):
							com = Color.Yellow;
							break;
						case('6'):
							com = Color.Chocolate;
							break;
						case('7'):
							com = Color.Fuchsia;
							break;
						case('8'):
							com = Color.Cyan;
							break;
						default:
							com = Color.White;
							break;
					}
					using(SolidBrush brush = new SolidBrush(com))
						e.Graphics.FillRectangle(brush, 15 + 8 * (i % 5), 20 + 8 * (i / 5), 8, 8);
				}
				regFont.Dispose();
				blackBrush.Dispose();
			}
		}

		private void attackOverlay_Click(object sender, System.EventArgs e)
		{
			this.attackOverlay.Visible = false;
			this.exitMode();
		}

		/// <summary>
		/// Draws the same layout as groupBox1_Paint, but for the unit under the mouse.
		/// </summary>
		private void groupBox5_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if(this.moveover != null)
			{
				Font regFont = new Font("Verdana", 10);
				System.Drawing.Brush blackBrush = new SolidBrush(Color.Black);

				e.Graphics.DrawString(this.moveover.unitTemplate.unitName+" [ "+this.moveover.unitHP+"/"+this.moveover.unitTemplate.unitMHP+ " HP, "+this.moveover.unitTemplate.unitMV+" MV ]", regFont, blackBrush, 65, 15);
				if(this.moveover.unitTemplate.unitDM > 0)
					e.Graphics.DrawString(this.moveover.unitTemplate.unitAttackName+" [ "+this.moveover.unitTemplate.unitDM+ " DMG ]", regFont, blackBrush, 65, 30);
				if(this.moveover.unitTemplate.unitSpecialPoints > 0)
					e.Graphics.DrawString(this.moveover.unitTemplate.unitSpecialName+" [ "+this.moveover.unitTemplate.unitSpecialType+" "+this.moveover.unitTemplate.unitSpecialPoints+" ]", regFont, blackBrush, 65, 45);

				Color	com;
				for(int i=0; i<25; i++)
				{
					switch(this.moveover.unitTemplate.unitBitmap[i])
					{
						case('0'):
							com = Color.Black;
							break;
						case('1'):
							com = Color.Red;
							break;
						case('2'):
							com = Color.Green;
							break;
						case('3'):
							com = Color.Blue;
							break;
						case('4'):
							com = Color.Gray;
							break;
						case('5'):
							com = Color.Yellow;
							break;
						case('6'):
							com = Color.Chocolate;
							break;
						case('7'):
							com = Color.Fuchsia;
							break;
						case('8'):
							com = Color.Cyan;
							break;
						default:
							com = Color.White;
							break;
					}
					using(SolidBrush brush = new SolidBrush(com))
						e.Graphics.FillRectangle(brush, 15 + 8 * (i % 5), 20 + 8 * (i / 5), 8, 8);
				}
				regFont.Dispose();
				blackBrush.Dispose();
			}
		}

		private void map_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The pointer is over bare map, so the hovered-unit view is cleared.
			if(moveover != null)
			{
				moveover = null;
				groupBox5.Refresh();
			}

			if(terrainover != map.terrainAt(e.X/50, e.Y/50))
			{
				terrainover = map.terrainAt(e.X/50, e.Y/50);
				if(terrainover.terType == 4)
				{
					for(int i=2; i<6; i++)
					{
						if(map.cities[i].x == e.X/50 && map.cities[i].y == e.Y/50)
						{
							switch(map.cities[i].owner)
							{
								case(0):
									terrainoverPlayer = "no one";
									break;
								case(1):
									terrainoverPlayer = player1;
									break;
								case(2):
									terrainoverPlayer = player2;
									break;
							}
						}
					}
				}
				groupBox6.Refresh();
			}
		}

		/// <summary>
		/// Bound to the panel and the console. Moving over either clears both hover views.
		/// </summary>
		private void otherstuff_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(moveover != null)
			{
				moveover = null;
				groupBox5.Refresh();
			}

			if(terrainover != null)
			{
				terrainover = null;
				groupBox6.Refresh();
			}
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			GJ_ResearchWindow	research = new GJ_ResearchWindow();
			research.Show();
			// The research window is not modal. Its result comes back when its Enabled state
			// changes, which unitResearched handles.
			research.EnabledChanged += new EventHandler(this.unitResearched);
		}

		public void unitResearched(object sender, System.EventArgs e)
		{
			// The cost is charged to whoever's turn it is when the window signals, not when it was
			// opened. If points are short, nothing is added, but the window is still disposed.
			if(curPlayer == 1)
			{
				if(((GJ_ResearchWindow)sender).getCost() <= pts1)
				{
					sel1.add(((GJ_ResearchWindow)sender).getUnit());
					pts1 -= ((GJ_ResearchWindow)sender).getCost();
				}
			}
			else
			{
				if(((GJ_ResearchWindow)sender).getCost() <= pts2)
				{
					sel2.add(((GJ_ResearchWindow)sender).getUnit());
					pts2 -= ((GJ_ResearchWindow)sender).getCost();
				}
			}

			this.updatePlayers();
			((GJ_ResearchWindow)sender).Dispose();
		}

		private void groupBox6_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if(terrainover != null)
			{
				Font regFont = new Font("Verdana", 10);
				System.Drawing.Brush blackBrush = new SolidBrush(Color.Black);
				e.Graphics.DrawString(this.terrainover.terName, regFont, blackBrush, 75, 20);
				e.Graphics.DrawString("", regFont, blackBrush, 75, 35);

				// Only terrain types 4, 2, 1 and 5 get a second description line.
				switch(this.terrainover.terType)
				{
					case(4):
						e.Graphics.DrawString("Controlled by "+terrainoverPlayer, regFont, blackBrush, 75, 35);
						break;
					case(2):
						e.Graphics.DrawString("Impassible Terrain", regFont, blackBrush, 75, 35);
						break;
					case(1):
						e.Graphics.DrawString("Cover Terrain", regFont, blackBrush, 75, 35);
						break;
					case(5):
						e.Graphics.DrawString("Dangerous Terrain", regFont, blackBrush, 75, 35);
						break;
				}
				// Repaints the swatch next to the text.
				this.picTerrain.Refresh();
				regFont.Dispose();
				blackBrush.Dispose();
			}
		}

		private void timerClear_Tick(object sender, System.EventArgs e)
		{
			this.lblAction.Text = "";
			// Disabling the timer makes each clear happen only once.
			timerClear.Enabled = false;
		}

		private void picTerrain_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if(terrainover != null)
			{
				e.Graphics.FillRectangle(terrainover.terBrush, 0, 0, 50, 50);
			}
		}

		private void button5_Click(object sender, System.EventArgs e)
		{
			// Finishing player 1's capital moves straight on to player 2's capital with a fresh 8
			// points, and any unused points are lost. Any other finish leaves terraforming.
			if(this.modeArg == 0)
			{
				this.modeArg = 1;
				this.grpTerraforming.Visible = true;
				this.terrainPoints = 8;
				this.lblTerra.Text = player2+": draw your capital terrain";
				this.updateTerraforming();
			}
			else
			{
				this.exitMode();
				this.grpTerraforming.Visible = false;
			}
		}

		private void button4_Click(object sender, System.EventArgs e)
		{
			GJ_TerrainWindow	win = new GJ_TerrainWindow();
			// As with research, the designed terrain returns through the window's EnabledChanged
			// event.
			win.EnabledChanged += new EventHandler(this.terWinFinished);
			win.Show();
		}

		public void terWinFinished(object sender, System.EventArgs e)
		{
			// The new terrain goes to the end of map.terrainList, which makes it appear in the
			// brush list.
			map.terrainList.Add(((GJ_TerrainWindow)sender).getTerrain());
			((GJ_TerrainWindow)sender).Dispose();
			picTerrainList.Refresh();
		}

		private void picTerrainList_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Only entries from index 3 onward are listed, so the first three can never become a
			// brush. Each row is 60 pixels tall: a swatch and name at the top, and the type 15
			// pixels lower.
			for(int i=3; i<map.terrainList.Count; i++)
			{
				Font regFont = new Font("Verdana", 10);
				System.Drawing.Brush blackBrush = new SolidBrush(Color.Black);
				e.Graphics.FillRectangle(((GJ_Terrain)map.terrainList[i]).terBrush, 15, 60 * (i-3), 50, 50);
				e.Graphics.DrawString(((GJ_Terrain)map.terrainList[i]).terName, regFont, blackBrush, 70, 60 * (i-3));
				switch(((GJ_Terrain)map.terrainList[i]).terType)
				{
					case(2):
						e.Graphics.DrawString("Impassible Terrain", regFont, blackBrush, 70, 15+60 * (i-3));
						break;
					case(1):
						e.Graphics.DrawString("Cover Terrain", regFont, blackBrush, 70, 15+60 * (i-3));
						break;
					case(5):
						e.Graphics.DrawString("Dangerous Terrain", regFont, blackBrush, 70, 15+60 * (i-3));
						break;
				}
				regFont.Dispose();
				blackBrush.Dispose();
			}

			if(terrainBrush != -1)
			{
				// A small red triangle points at the brush's row. For brush 4 its tip is at (8,85)
				// and its base runs from y 81 to 89.
				Point[]	pointsTri = new Point[3];
				pointsTri[0].X = 8;
				pointsTri[0].Y = ((terrainBrush-3) * 60) + 25;
				pointsTri[1].X = 2;
				pointsTri[1].Y = ((terrainBrush-3) * 60) + 21;
				pointsTri[2].X = 2;
				pointsTri[2].Y = ((terrainBrush-3) * 60) + 29;

				e.Graphics.FillPolygon(Brushes.Red, pointsTri);
			}
		}

		private void picTerrainList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Converts the row back to a list index. For example, y 130 gives row 2 and index 5.
			// Clicks below the last entry are ignored.
			int	index = e.Y / 60 + 3;

			if(index < map.terrainList.Count)
			{
				terrainBrush = index;
				
				// Impassable terrain costs 2 points a tile, and every other type costs 1.
				if(((GJ_Terrain)map.terrainList[index]).terType == 2)
					terrainCost = 2;
				else
					terrainCost = 1;

				picTerrainList.Refresh();
			}
		}

		private void button6_Click_1(object sender, System.EventArgs e)
		{
			GJ_Help	htp = new GJ_Help();
			htp.Show();
		}
	}
}
