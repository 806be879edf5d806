/*
 * Shows the game's rules in a fixed 512 by 448 window as one read-only, vertically scrolling text
 * box, its paragraphs joined with the platform's newline.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace LanteRex
{
    public class GJ_Help : Form
    {
        private TextBox txtHelp;
        private System.ComponentModel.Container components = null;

        public GJ_Help()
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
            this.txtHelp = new TextBox();
            this.SuspendLayout();
            // 
            // txtHelp
            // 
            this.txtHelp.Location = new Point(8, 8);
            this.txtHelp.Multiline = true;
            this.txtHelp.Name = "txtHelp";
            this.txtHelp.ReadOnly = true;
            this.txtHelp.ScrollBars = ScrollBars.Vertical;
            this.txtHelp.Size = new Size(496, 432);
            this.txtHelp.TabIndex = 0;
            this.txtHelp.Text = String.Join(Environment.NewLine, new string[] {
                "NAMES: Type player 1's name in Current Action and press Enter, then player 2's.",
                "",
                "TERRAFORMING: Each player reshapes the land around their capital with 8 points, player 1 first. Design Terrain makes a terrain: its name, pattern, colours and kind. A label does nothing by itself, cover takes one damage off every hit on a unit standing there, dangerous terrain takes 1 HP from a unit for each step onto it, and impassable terrain cannot be walked on or built on. Pick a terrain in the list, then click tiles up to two steps from the city (never a city itself): each costs 1 point, impassable 2. Finish! passes to the next capital, then starts the game.",
                "",
                "RESEARCH: Research a Unit designs a unit: its name, HP, MV, DMG, attack and range, an optional special and its picture. Each unit built costs its HP, MV and range, twice its DMG and twice its special's points; researching it costs twice that. You get the unit only if you can pay for the research.",
                "",
                "CREATING UNITS: Create a Unit, click a free tile in your block (player 1: columns 5 to 7 from the left, rows 1 to 3 from the top; player 2: columns 6 to 8, rows 10 to 12), then click a researched unit you can pay for. A click on the map outside your block or on impassable terrain cancels, and so does a double-click on the list. You may hold three units for each city you own, your capital included.",
                "",
                "UNITS: Right-click one of your units.",
                "Move: the arrow keys move it one tile for each move point, never onto another unit or impassable terrain; press Enter when done.",
                "Attack: click a unit inside the red circle to hit it for the attacker's DMG, one less on cover. A unit at 0 HP is destroyed. Click anywhere else in the circle to cancel. A unit that attacks cannot move again this turn.",
                "Special: HP Recovery heals the unit, Movement gives it more move points, Radial Atk hits every unit next to it, yours too. Each use costs the points the unit's design names, and works only on its named label terrain if it has one. A new unit waits until its next turn.",
                "",
                "CITIES: Move a unit onto a neutral city to capture it and terraform around it with 8 points; moving onto an enemy's city takes it without terraforming. Each city you own pays you at the start of your turns, your capital most of all.",
                "",
                "END TURN: The other player's turn begins: their units get their moves, attack and special back, and their cities pay them.",
                "",
                "WINNING: A unit of yours standing on the enemy capital when your turn begins wins the game."});
            // 
            // GJ_Help
            // 
            this.AutoScaleBaseSize = new Size(5, 13);
            this.ClientSize = new Size(512, 448);
            this.Controls.Add(this.txtHelp);
            this.Name = "GJ_Help";
            this.Text = "Help";
            this.ResumeLayout(false);
        }
    }
}
