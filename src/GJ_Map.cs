using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace LanteRex
{
    public class GJ_City
    {
        public int x;
        public int y;
        public int owner;
        public int plusPoints;

        public GJ_City(int x, int y, int owner, int plusPoints)
        {
            this.x = x;
            this.y = y;
            this.owner = owner;
            this.plusPoints = plusPoints;
        }
    }

    public class GJ_Map : UserControl
    {
        /// <summary>
        /// Built in: 0 plain ground, 1 and 2 the capitals of players 1 and 2 (type 3). Designed
        /// terrains are appended after them.
        /// </summary>
        public ArrayList terrainList = new ArrayList();
        /// <summary>
        /// 0 and 1 the capitals of players 1 and 2, 2 to 5 the neutral cities.
        /// </summary>
        public GJ_City[] cities = new GJ_City[6];
        private GJ_Terrain[,] tiles = new GJ_Terrain[12, 12];
        private System.ComponentModel.Container components = null;

        public GJ_Map()
        {
            InitializeComponent();

            terrainList.Add(new GJ_Terrain(new SolidBrush(Color.YellowGreen), "Plains", 0));
            terrainList.Add(new GJ_Terrain(new HatchBrush(HatchStyle.LargeCheckerBoard, Color.Gold, Color.Black), "Capital", 3));
            terrainList.Add(new GJ_Terrain(new HatchBrush(HatchStyle.LargeCheckerBoard, Color.Gold, Color.Black), "Capital", 3));
            GJ_Terrain city = new GJ_Terrain(new HatchBrush(HatchStyle.DiagonalBrick, Color.DimGray, Color.LightGray), "City", 4);

            // A capital pays more than a city; the map is the same for both players turned about
            // its centre.
            cities[0] = new GJ_City(5, 1, 1, 15);
            cities[1] = new GJ_City(6, 10, 2, 15);
            cities[2] = new GJ_City(2, 3, 0, 5);
            cities[3] = new GJ_City(9, 8, 0, 5);
            cities[4] = new GJ_City(9, 4, 0, 5);
            cities[5] = new GJ_City(2, 7, 0, 5);

            for (int x = 0; x < 12; x++)
                for (int y = 0; y < 12; y++)
                    tiles[x, y] = (GJ_Terrain)terrainList[0];
            for (int i = 0; i < 6; i++)
                tiles[cities[i].x, cities[i].y] = i < 2 ? (GJ_Terrain)terrainList[i + 1] : city;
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
            // GJ_Map
            // 
            this.Name = "GJ_Map";
            this.Size = new Size(601, 601);
            this.Paint += new PaintEventHandler(this.GJ_Map_Paint);
        }

        public void initNames(string player1, string player2)
        {
            ((GJ_Terrain)terrainList[1]).terName = player1 + "'s Capital";
            ((GJ_Terrain)terrainList[2]).terName = player2 + "'s Capital";
        }

        /// <summary>
        /// The map's last pixel row and column count as tile 12, so they are read as tile 11.
        /// </summary>
        public GJ_Terrain terrainAt(int x, int y)
        {
            return tiles[Math.Min(x, 11), Math.Min(y, 11)];
        }

        public bool passable(int x, int y)
        {
            return terrainAt(x, y).terType != 2;
        }

        /// <summary>
        /// A terraform round of a city reshapes the tiles up to two steps from it, but never a city.
        /// </summary>
        public bool okayToBuildOn(int city, int x, int y)
        {
            if (x > 11 || y > 11 || Math.Abs(x - cities[city].x) > 2 || Math.Abs(y - cities[city].y) > 2)
                return false;
            for (int i = 0; i < 6; i++)
            {
                if (cities[i].x == x && cities[i].y == y)
                    return false;
            }
            return true;
        }

        public void setTerrain(int x, int y, int brush, int city)
        {
            tiles[x, y] = (GJ_Terrain)terrainList[brush];
            Refresh();
        }

        /// <summary>
        /// Three units for each city the player owns, the capital included.
        /// </summary>
        public int getUnitCap(int player)
        {
            int cap = 0;
            for (int i = 0; i < 6; i++)
            {
                if (cities[i].owner == player)
                    cap += 3;
            }
            return cap;
        }

        /// <summary>
        /// Lets the arrow keys reach KeyDown, where they move a unit, instead of moving the focus.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Left || keyData == Keys.Right || keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
        }

        private void GJ_Map_Paint(object sender, PaintEventArgs e)
        {
            for (int x = 0; x < 12; x++)
            {
                for (int y = 0; y < 12; y++)
                {
                    e.Graphics.FillRectangle(tiles[x, y].terBrush, x * 50, y * 50, 50, 50);
                    e.Graphics.DrawRectangle(Pens.Black, x * 50, y * 50, 50, 50);
                }
            }
        }
    }
}
