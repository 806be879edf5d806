/*
 * Plays the game through the main window's private handlers, reached by name with Reach's Get, Set
 * and Call, so each test repeats the clicks and keys a player makes and then checks private state.
 * Named and Playing bring a fresh window to the naming step and to the first playing turn. Build
 * funds exactly one design, runs the real creation flow in the player's block and then moves the
 * result to the tile a test needs. Tests run one at a time because they share
 * Application.OpenForms, where windows are found as the last of their type, and Answer's timer,
 * which closes message boxes.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static LanteRex.Tests.Reach;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LanteRex.Tests
{
    public class GameTests
    {
        // Main's window, shown, with both names typed in Current Action.
        static frmMain Named()
        {
            frmMain f = new frmMain();
            // Show creates the window and raises its Load event before any name is typed.
            f.Show();
            foreach (string name in new[] { "Ann", "Bob" })
            {
                Get<TextBox>(f, "txtAction").Text = name;
                // '\r' is the character Enter produces, so each pass types a name and submits it:
                // first Ann for player 1, then Bob.
                Call(f, "txtAction_KeyPress", f, new KeyPressEventArgs('\r'));
            }
            return f;
        }

        // Both capitals terraformed: player 1's first turn.
        static frmMain Playing()
        {
            frmMain f = Named();
            // One Finish! per capital, Ann's then Bob's, with no terrain spent, leaving player 1
            // to move.
            Call(f, "button5_Click", f, EventArgs.Empty);
            Call(f, "button5_Click", f, EventArgs.Empty);
            return f;
        }

        static GJ_Map Map(frmMain f)
        {
            return Get<GJ_Map>(f, "map");
        }

        static MouseEventArgs At(int x, int y)
        {
            // Tiles are 50 pixels, so this is the tile's centre: tile (4, 1) becomes pixel (225,
            // 75).
            return new MouseEventArgs(MouseButtons.Left, 1, x * 50 + 25, y * 50 + 25, 0);
        }

        static void Tile(frmMain f, int x, int y)
        {
            Call(f, "map_MouseDown", f, At(x, y));
        }

        static void Key(frmMain f, Keys key)
        {
            // Sent as from the map, the control that takes the arrow keys.
            Call(f, "frmMain_KeyDown", Map(f), new KeyEventArgs(key));
        }

        static GJ_ResearchedUnit Kind(int hp, int mv, int dm, int range)
        {
            GJ_ResearchedUnit kind = new GJ_ResearchedUnit();
            kind.unitName = "Unit";
            kind.unitMHP = hp;
            kind.unitMV = mv;
            kind.unitDM = dm;
            kind.unitAttackRange = range;
            // A fixed cost of 5 whatever the stats, so Build can hand out exactly enough points
            // for one unit.
            kind.unitCost = 5;
            return kind;
        }

        // Picks the selector's row and clicks it, as the player does once the selector is in front.
        static void Pick(frmMain f, int player, int row)
        {
            GJ_ResearchedUnitSelector sel = Get<GJ_ResearchedUnitSelector>(f, "sel" + player);
            // y = row * 60 + 20 lands inside that row's 60-pixel band, selecting it before the
            // click handler builds the unit.
            Call(sel, "GJ_ResearchedUnitSelector_MouseDown", sel, new MouseEventArgs(MouseButtons.Left, 1, 20, row * 60 + 20, 0));
            Call(f, player == 1 ? "sel1_Click" : "sel2_Click", sel, EventArgs.Empty);
        }

        // Builds a unit in the player's block as they do, then stands it at (x, y) at the start of its turn.
        static GJ_Unit Build(frmMain f, int player, GJ_ResearchedUnit kind, int x, int y)
        {
            Set(f, "curPlayer", player);
            // Exactly one unit's cost, so placing the unit leaves the player with 0 points.
            Set(f, "pts" + player, kind.unitCost);
            Get<GJ_ResearchedUnitSelector>(f, "sel" + player).add(kind);
            Call(f, "button2_Click", f, EventArgs.Empty);
            // Tile (4, 0) is column 5, row 1 of player 1's block, and (7, 11) is column 8, row 12
            // of player 2's.
            Tile(f, player == 1 ? 4 : 7, player == 1 ? 0 : 11);
            // Designs accumulate in the selector over several Builds, so the newest is the last
            // row.
            Pick(f, player, Get<ArrayList>(Get<GJ_ResearchedUnitSelector>(f, "sel" + player), "units").Count - 1);
            // units keeps creation order, so the unit just placed is last.
            GJ_Unit unit = Units(f).Last();
            // The move is written directly, with no check for terrain, units or cities on the
            // target.
            unit.x = x;
            unit.y = y;
            // refresh and updateMenu leave the unit as at the start of its turn;
            // ANewUnitCannotUseItsSpecialYet shows that its special is otherwise still disabled.
            unit.refresh();
            unit.updateMenu();
            return unit;
        }

        static GJ_Unit[] Units(frmMain f)
        {
            return Get<ArrayList>(f, "units").Cast<GJ_Unit>().ToArray();
        }

        static void LeftClick(GJ_Unit unit)
        {
            // (5, 5) lies inside the unit's own control.
            Call(unit, "GJ_Unit_MouseDown", unit, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
        }

        static void Menu(GJ_Unit unit, int item)
        {
            // In these tests items 1, 2 and 3 are Move, Attack and Special.
            Call(unit, "menuItem" + item + "_Click", unit, EventArgs.Empty);
        }

        static int Add(GJ_Map map, string name, int type)
        {
            map.terrainList.Add(new GJ_Terrain(Brushes.Gray, name, type));
            // After the three built-in terrains, the first Add in a game returns 3.
            return map.terrainList.Count - 1;
        }

        // Runs an action that shows a message box, closes the box, and returns its text (null for none).
        static string Answer(Action action)
        {
            string text = null;
            // A Windows Forms timer ticks only while messages are pumped, which during action
            // happens inside the modal message box's loop, so the tick finds the box while it is
            // open.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += (s, e) =>
            {
                // The box form and its text field are found by name, taking the most recently
                // opened box.
                Form box = Application.OpenForms.Cast<Form>().LastOrDefault(o => o.GetType().Name == "MessageBoxForm");
                if (box != null)
                {
                    text = Get<string>(box, "msgbox_text");
                    box.Close();
                }
            };
            timer.Start();
            action();
            // If action showed no box, it has returned and text stays null.
            timer.Dispose();
            return text;
        }

        [Fact]
        public void StartOpensTheTitledWindowWithTheMap()
        {
            frmMain f = new frmMain();
            f.Show();
            // The map starts as plain ground with only the six cities marked: (11, 11) is plain,
            // and (2, 3), a neutral city, has type 4.
            Assert.Equal(Get<string>(f, "gameTitle"), f.Text);
            Assert.Equal("Plains", Map(f).terrainAt(11, 11).terName);
            Assert.Equal(4, Map(f).terrainAt(2, 3).terType);
        }

        [Fact]
        public void NamingThePlayersOpensPlayerOnesCapitalTerraforming()
        {
            frmMain f = Named();
            // Naming gives Ann a capital's 15 points at once and opens terraforming around city 0,
            // her capital, with 8 points; owning one city means a cap of 3 units each.
            Assert.StartsWith("Welcome, Ann and Bob", Get<TextBox>(f, "txtConsole").Text);
            Assert.True(Get<GroupBox>(f, "grpTerraforming").Visible);
            Assert.Equal(8, Get<int>(f, "terrainPoints"));
            Assert.Equal(0, Get<int>(f, "modeArg"));
            Assert.Equal("Ann [ 15 POINTS, 0/3 UNITS ]", Get<Label>(f, "lblPlayer1").Text);
            Assert.Equal("Bob [ 0 POINTS, 0/3 UNITS ]", Get<Label>(f, "lblPlayer2").Text);
        }

        [Fact]
        public void ADesignedTerrainJoinsTheBrushList()
        {
            frmMain f = Named();
            Call(f, "button4_Click", f, EventArgs.Empty);
            GJ_TerrainWindow win = Application.OpenForms.OfType<GJ_TerrainWindow>().Last();
            Button finished = Get<Button>(win, "button3");
            // Finished! stays disabled until the terrain has a name.
            Assert.False(finished.Enabled);
            Get<TextBox>(win, "txtName").Text = "Forest";
            Assert.True(finished.Enabled);
            // The second kind of terrain is cover, stored as type 1; the new terrain is appended
            // at index 3, after the built-ins.
            Get<RadioButton>(win, "radioButton2").Checked = true;
            Call(win, "button3_Click", win, EventArgs.Empty);
            GJ_Terrain forest = (GJ_Terrain)Map(f).terrainList[3];
            Assert.Equal("Forest", forest.terName);
            Assert.Equal(1, forest.terType);
            Assert.True(win.IsDisposed);
        }

        [Fact]
        public void TerraformingPassesFromCapitalToCapitalThenEnds()
        {
            frmMain f = Named();
            GJ_Map map = Map(f);
            Add(map, "Wall", 2);
            Add(map, "Mud", 0);
            // In the brush list, y = 70 picks the second designed terrain (Mud) and y = 10 the
            // first (Wall).
            Call(f, "picTerrainList_MouseDown", f, new MouseEventArgs(MouseButtons.Left, 1, 20, 70, 0));
            // (4, 1) is next to Ann's capital at (5, 1); Mud costs 1, so 8 becomes 7.
            Tile(f, 4, 1);
            Assert.Equal("Mud", map.terrainAt(4, 1).terName);
            Assert.Equal(7, Get<int>(f, "terrainPoints"));
            Call(f, "button5_Click", f, EventArgs.Empty);
            Assert.Equal(8, Get<int>(f, "terrainPoints"));
            Call(f, "picTerrainList_MouseDown", f, new MouseEventArgs(MouseButtons.Left, 1, 20, 10, 0));
            // (6, 9) is next to Bob's capital at (6, 10); Wall is impassable and costs 2, so 8
            // becomes 6.
            Tile(f, 6, 9);
            Assert.Equal("Wall", map.terrainAt(6, 9).terName);
            Assert.Equal(6, Get<int>(f, "terrainPoints"));
            // The second Finish! ends terraforming and enables End Turn.
            Call(f, "button5_Click", f, EventArgs.Empty);
            Assert.False(Get<GroupBox>(f, "grpTerraforming").Visible);
            Assert.True(Get<Button>(f, "button3").Enabled);
        }

        [Fact]
        public void TerraformingTakesOnlyTilesNearTheCityThatThePointsPayFor()
        {
            frmMain f = Named();
            GJ_Map map = Map(f);
            Add(map, "Wall", 2);
            Call(f, "picTerrainList_MouseDown", f, new MouseEventArgs(MouseButtons.Left, 1, 20, 10, 0));
            // (8, 1) is three columns from the capital at (5, 1), and (5, 1) is the capital
            // itself, so neither takes terrain or points.
            Tile(f, 8, 1);
            Tile(f, 5, 1);
            Assert.Equal("Plains", map.terrainAt(8, 1).terName);
            Assert.Equal(8, Get<int>(f, "terrainPoints"));
            // (7, 3) is two steps away both ways, the farthest corner allowed.
            Tile(f, 7, 3);
            Assert.False(map.passable(7, 3));
            Set(f, "terrainPoints", 1);
            // With 1 point left, a 2-point Wall is refused even within range.
            Tile(f, 3, 3);
            Assert.True(map.passable(3, 3));
            // Row 12 is off the map though within two of Bob's capital; (2, 3) is city 2 itself;
            // (4, 5) is two steps from it both ways.
            Assert.False(map.okayToBuildOn(1, 6, 12));
            Assert.False(map.okayToBuildOn(2, 2, 3));
            Assert.True(map.okayToBuildOn(2, 4, 5));
        }

        [Fact]
        public void AResearchedUnitReachesTheSelectorOnlyWhenPaidFor()
        {
            frmMain f = Playing();
            Call(f, "button1_Click", f, EventArgs.Empty);
            GJ_ResearchWindow win = Application.OpenForms.OfType<GJ_ResearchWindow>().Last();
            // Scout costs 2 + 2 + 2 * 1 + 0 = 6 per unit and 12 to research, so Ann's 15 drops to
            // 3.
            Get<TextBox>(win, "txtName").Text = "Scout";
            Get<NumericUpDown>(win, "nudMHP").Value = 2;
            Get<NumericUpDown>(win, "nudRange").Value = 0;
            Call(win, "button1_Click", win, EventArgs.Empty);
            Assert.True(win.IsDisposed);
            Assert.Equal(3, Get<int>(f, "pts1"));
            GJ_ResearchedUnitSelector sel = Get<GJ_ResearchedUnitSelector>(f, "sel1");
            Call(sel, "GJ_ResearchedUnitSelector_MouseDown", sel, new MouseEventArgs(MouseButtons.Left, 1, 20, 20, 0));
            Assert.Equal("Scout", sel.getSelected().unitName);
            Assert.Equal(6, sel.getSelected().unitCost);

            // A default design needs 16 to research; with 3 points it is refused, the points stay
            // and no second row appears, so y = 80 selects nothing.
            Call(f, "button1_Click", f, EventArgs.Empty);
            win = Application.OpenForms.OfType<GJ_ResearchWindow>().Last();
            Call(win, "button1_Click", win, EventArgs.Empty);
            Assert.Equal(3, Get<int>(f, "pts1"));
            Call(sel, "GJ_ResearchedUnitSelector_MouseDown", sel, new MouseEventArgs(MouseButtons.Left, 1, 20, 80, 0));
            Assert.Null(sel.getSelected());
        }

        [Fact]
        public void AStrongerUnitCostsMoreAndASmallOneIsAffordableInTwoTurns()
        {
            GJ_ResearchWindow win = new GJ_ResearchWindow();
            // The defaults cost 8 per unit; researching (16) plus one unit (8) is 24, within two
            // turns of a capital's 15 income.
            Assert.Equal(8, win.getUnit().unitCost);
            Assert.True(win.getCost() + win.getUnit().unitCost <= 2 * new GJ_Map().cities[0].plusPoints);
            int small = win.getCost();
            // DMG counts twice: 2 raises the unit to 10 and the research to 20.
            Get<NumericUpDown>(win, "nudDM").Value = 2;
            Assert.True(win.getCost() > small);
            small = win.getCost();
            // Special points count only once the special has a name; 3 points then add 6 per unit,
            // 12 to research.
            Get<NumericUpDown>(win, "nudSpecialPoints").Value = 3;
            Assert.Equal(small, win.getCost());
            Get<TextBox>(win, "txtSpecialName").Text = "Heal";
            Assert.True(win.getCost() > small);
            win.Dispose();
        }

        [Fact]
        public void CreatingAUnitPlacesItOnTheChosenTileAndPaysForIt()
        {
            frmMain f = Playing();
            Get<GJ_ResearchedUnitSelector>(f, "sel1").add(Kind(3, 2, 1, 1));
            Call(f, "button2_Click", f, EventArgs.Empty);
            // (6, 2) is column 7, row 3 of Ann's block; the test expects mode 0 right after the
            // tile is chosen, before the design is picked.
            Tile(f, 6, 2);
            Assert.Equal(0, Get<int>(f, "mode"));
            Pick(f, 1, 0);
            GJ_Unit unit = Units(f).Single();
            Assert.Equal(new[] { 6, 2, 1 }, new[] { unit.x, unit.y, unit.owner });
            // The design costs 5, so 15 becomes 10; the unit joins the window's controls, and 0/3
            // becomes 1/3.
            Assert.Equal(10, Get<int>(f, "pts1"));
            Assert.Contains(unit, f.Controls.Cast<Control>());
            Assert.Contains("1/3 UNITS", Get<Label>(f, "lblPlayer1").Text);
        }

        [Fact]
        public void PlacementIsRefusedOutsideTheBlockOnBlockedTilesWithoutPointsAndAtTheCap()
        {
            frmMain f = Playing();
            GJ_Map map = Map(f);
            GJ_ResearchedUnitSelector sel1 = Get<GJ_ResearchedUnitSelector>(f, "sel1");
            map.setTerrain(4, 2, Add(map, "Wall", 2), 0);
            sel1.add(Kind(3, 2, 1, 1));
            Call(f, "button2_Click", f, EventArgs.Empty);
            Tile(f, 4, 0);
            Pick(f, 1, 0);
            // Outside the block, on impassable terrain, on an occupied tile and off the map: each
            // cancels, and the selector stays behind the map (a higher child index lies further
            // back).
            foreach (Point tile in new[] { new Point(8, 8), new Point(4, 2), new Point(4, 0), new Point(4, 12) })
            {
                Call(f, "button2_Click", f, EventArgs.Empty);
                Tile(f, tile.X, tile.Y);
                Assert.Equal(0, Get<int>(f, "mode"));
                Assert.True(f.Controls.GetChildIndex(sel1) > f.Controls.GetChildIndex(map));
            }

            // 4 points cannot pay for the 5-point design, so no second unit is made.
            Set(f, "pts1", 4);
            Call(f, "button2_Click", f, EventArgs.Empty);
            Tile(f, 5, 0);
            Pick(f, 1, 0);
            Assert.Single(Units(f));

            Set(f, "curPlayer", 2);
            GJ_ResearchedUnitSelector sel2 = Get<GJ_ResearchedUnitSelector>(f, "sel2");
            Call(f, "button2_Click", f, EventArgs.Empty);
            Tile(f, 6, 11);
            // Child index 0 is frontmost: the selector comes to the front for player 2's valid
            // tile, column 7, row 12, and a double-click sends it back.
            Assert.Equal(0, f.Controls.GetChildIndex(sel2));
            Call(sel2, "OnDoubleClick", EventArgs.Empty);
            Assert.True(f.Controls.GetChildIndex(sel2) > f.Controls.GetChildIndex(map));

            Build(f, 1, Kind(3, 2, 1, 1), 0, 0);
            Build(f, 1, Kind(3, 2, 1, 1), 1, 0);
            // After the further Builds, starting creation is refused with the cap message and
            // leaves mode at 0.
            Call(f, "button2_Click", f, EventArgs.Empty);
            Assert.Equal("You already control the maximum number of units!", Get<Label>(f, "lblAction").Text);
            Assert.Equal(0, Get<int>(f, "mode"));
        }

        [Fact]
        public void AMovingUnitStepsWithTheArrowKeysUntilEnter()
        {
            frmMain f = Playing();
            GJ_Unit unit = Build(f, 1, Kind(3, 2, 1, 1), 4, 4);
            Menu(unit, 1);
            Assert.Equal(1, Get<int>(f, "mode"));
            // MV 2 from (4, 4): Right to (5, 4), Down to (5, 5), and the second Down finds no
            // points left.
            Key(f, Keys.Right);
            Key(f, Keys.Down);
            Key(f, Keys.Down);
            Assert.Equal(new Point(5, 5), new Point(unit.x, unit.y));
            Assert.Equal(0, unit.movePoints);
            Key(f, Keys.Enter);
            Assert.Equal(0, Get<int>(f, "mode"));
            // Checked directly, because the key presses above call the handler without going
            // through focus.
            Assert.True((bool)Call(Map(f), "IsInputKey", Keys.Left));
        }

        [Fact]
        public void MovesAreBlockedByUnitsTheEdgeAndImpassableTerrainAndHurtOnDangerousTerrain()
        {
            frmMain f = Playing();
            GJ_Map map = Map(f);
            map.setTerrain(1, 0, Add(map, "Wall", 2), 0);
            map.setTerrain(0, 1, Add(map, "Spikes", 5), 0);
            Build(f, 2, Kind(3, 2, 1, 1), 0, 1);
            GJ_Unit unit = Build(f, 1, Kind(1, 2, 1, 1), 0, 0);
            Menu(unit, 1);
            // From (0, 0), Up and Left leave the map, Right is the Wall and Down is player 2's
            // unit, so every step is refused and no point is spent.
            foreach (Keys key in new[] { Keys.Up, Keys.Left, Keys.Right, Keys.Down })
                Key(f, key);
            Assert.Equal(new Point(0, 0), new Point(unit.x, unit.y));
            Assert.Equal(2, unit.movePoints);

            // With the blocker gone, Down reaches the type-5 Spikes; the 1 HP unit is destroyed
            // and moving ends.
            Units(f)[0].x = 5;
            Key(f, Keys.Down);
            Assert.DoesNotContain(unit, Units(f));
            Assert.Equal(0, Get<int>(f, "mode"));
        }

        [Fact]
        public void AnAttackHitsAUnitInsideTheCircle()
        {
            frmMain f = Playing();
            GJ_Unit target = Build(f, 2, Kind(5, 1, 1, 1), 6, 6);
            // (6, 6) is diagonal to (5, 5) and inside the circle; DMG 2 takes the target from 5 to
            // 3, and attacking also spends the attacker's moves.
            GJ_Unit attacker = Build(f, 1, Kind(3, 2, 2, 1), 5, 5);
            Menu(attacker, 2);
            Assert.True(Get<PictureBox>(f, "attackOverlay").Visible);
            LeftClick(target);
            Assert.Equal(3, target.unitHP);
            Assert.True(attacker.attacked);
            Assert.Equal(0, attacker.movePoints);
            Assert.False(Get<PictureBox>(f, "attackOverlay").Visible);
            Assert.Equal(0, Get<int>(f, "mode"));
        }

        [Fact]
        public void AttacksMissOutOfRangeAreSoftenedByCoverDestroyAndCancel()
        {
            frmMain f = Playing();
            GJ_Map map = Map(f);
            GJ_Unit far = Build(f, 2, Kind(5, 1, 1, 1), 5, 8);
            GJ_Unit covered = Build(f, 2, Kind(3, 1, 1, 1), 7, 5);
            map.setTerrain(7, 5, Add(map, "Forest", 1), 0);
            GJ_Unit attacker = Build(f, 1, Kind(3, 2, 2, 1), 5, 5);
            Menu(attacker, 2);
            // (5, 8) is three rows away, outside the circle, so the click changes nothing.
            LeftClick(far);
            Assert.Equal(5, far.unitHP);

            // refresh gives the attacker its attack back between tries.
            attacker.refresh();
            Menu(attacker, 2);
            // On Forest, cover of type 1, DMG 2 becomes 1: 3 HP to 2.
            LeftClick(covered);
            Assert.Equal(2, covered.unitHP);

            attacker.refresh();
            // DMG 3 less cover is 2, taking the remaining 2 HP to 0, which removes the unit from
            // both the list and the window.
            attacker.unitTemplate = Kind(3, 2, 3, 1);
            Menu(attacker, 2);
            LeftClick(covered);
            Assert.DoesNotContain(covered, Units(f));
            Assert.DoesNotContain(covered, f.Controls.Cast<Control>());

            attacker.refresh();
            Menu(attacker, 2);
            // A click on the overlay itself, not on a unit, cancels without using up the attack.
            Call(f, "attackOverlay_Click", f, EventArgs.Empty);
            Assert.Equal(0, Get<int>(f, "mode"));
            Assert.False(attacker.attacked);
        }

        static GJ_ResearchedUnit Special(string type, int points)
        {
            // 5 HP and 1 MV, with a named special costing 2 points a use.
            GJ_ResearchedUnit kind = Kind(5, 1, 1, 1);
            kind.unitSpecialName = "Power";
            kind.unitSpecialType = type;
            kind.unitSpecialPoints = points;
            kind.unitSpecialCost = 2;
            return kind;
        }

        [Fact]
        public void ASpecialHealsForItsCost()
        {
            frmMain f = Playing();
            GJ_Unit unit = Build(f, 1, Special("HP Recovery", 3), 5, 5);
            unit.unitHP = 1;
            Set(f, "pts1", 10);
            Menu(unit, 3);
            // 1 + 3 = 4 HP, and the use costs 2 of the 10 points.
            Assert.Equal(4, unit.unitHP);
            Assert.Equal(8, Get<int>(f, "pts1"));
            Assert.True(unit.specialUsed);
        }

        [Fact]
        public void SpecialsCapHealingAddMovesHitAllNeighboursAndNeedPointsAndTheirTerrain()
        {
            frmMain f = Playing();
            GJ_Map map = Map(f);
            // Owning city 2 raises Ann's cap to 6, room for the five units this test builds; each
            // Build spends her points, so they are refilled before every use.
            map.cities[2].owner = 1;
            GJ_Unit healer = Build(f, 1, Special("HP Recovery", 3), 0, 0);
            healer.unitHP = 4;
            Set(f, "pts1", 100);
            Menu(healer, 3);
            // 4 + 3 is capped at the maximum of 5.
            Assert.Equal(5, healer.unitHP);

            GJ_Unit runner = Build(f, 1, Special("Movement", 2), 11, 0);
            Set(f, "pts1", 100);
            Menu(runner, 3);
            // MV 1 plus 2 points gives 3 moves.
            Assert.Equal(3, runner.movePoints);

            GJ_Unit diagonal = Build(f, 2, Kind(2, 1, 1, 1), 6, 6);
            GJ_Unit twoAway = Build(f, 2, Kind(2, 1, 1, 1), 5, 7);
            GJ_Unit friend = Build(f, 1, Kind(3, 1, 1, 1), 4, 5);
            GJ_Unit bomber = Build(f, 1, Special("Radial Atk", 2), 5, 5);
            Set(f, "pts1", 100);
            // Each neighbour of (5, 5), diagonal and friendly included, loses 2 HP here: the 2 HP
            // enemy is destroyed and the friend falls from 3 to 1, while (5, 7), two rows away, is
            // untouched.
            Menu(bomber, 3);
            Assert.DoesNotContain(diagonal, Units(f));
            Assert.Equal(2, twoAway.unitHP);
            Assert.Equal(1, friend.unitHP);

            GJ_ResearchedUnit shrineHeal = Special("HP Recovery", 3);
            shrineHeal.unitSpecialTerrain = "Shrine";
            GJ_Unit monk = Build(f, 1, shrineHeal, 11, 11);
            monk.unitHP = 1;
            Set(f, "pts1", 100);
            // On plain ground the Shrine-only heal does nothing; on a Shrine it still needs the
            // full 2-point cost.
            Menu(monk, 3);
            Assert.Equal(1, monk.unitHP);
            map.setTerrain(11, 11, Add(map, "Shrine", 0), 1);
            Set(f, "pts1", 1);
            Menu(monk, 3);
            Assert.Equal(1, monk.unitHP);
            Set(f, "pts1", 2);
            Menu(monk, 3);
            Assert.Equal(4, monk.unitHP);
        }

        [Fact]
        public void ANewUnitCannotUseItsSpecialYet()
        {
            frmMain f = Playing();
            Get<GJ_ResearchedUnitSelector>(f, "sel1").add(Special("Movement", 2));
            Call(f, "button2_Click", f, EventArgs.Empty);
            Tile(f, 4, 0);
            Pick(f, 1, 0);
            // Without Build's refresh, the newly created unit's Special item is disabled.
            Assert.False(Get<MenuItem>(Units(f)[0], "menuItem3").Enabled);
        }

        [Fact]
        public void MovingOntoANeutralCityCapturesItWithATerraformRound()
        {
            frmMain f = Playing();
            GJ_Unit unit = Build(f, 1, Kind(3, 2, 1, 1), 2, 2);
            Menu(unit, 1);
            // From (2, 2), Down reaches neutral city 2 at (2, 3): Ann owns it, mode 5 terraforms
            // around city 2 with 8 points, and her cap rises to 6.
            Key(f, Keys.Down);
            Assert.Equal(1, Map(f).cities[2].owner);
            Assert.Equal(5, Get<int>(f, "mode"));
            Assert.Equal(2, Get<int>(f, "modeArg"));
            Assert.Equal(8, Get<int>(f, "terrainPoints"));
            Assert.Contains("1/6 UNITS", Get<Label>(f, "lblPlayer1").Text);
        }

        [Fact]
        public void MovingOntoAnEnemyCityTakesItWithoutARound()
        {
            frmMain f = Playing();
            Map(f).cities[4].owner = 2;
            GJ_Unit unit = Build(f, 1, Kind(3, 2, 1, 1), 9, 3);
            Menu(unit, 1);
            // (9, 4) is Bob's city here; stepping onto it takes it, and mode stays 1 so the unit
            // keeps moving.
            Key(f, Keys.Down);
            Assert.Equal(1, Map(f).cities[4].owner);
            Assert.Equal(1, Get<int>(f, "mode"));
        }

        [Fact]
        public void EndTurnGivesTheOtherPlayerTheirIncomeAndTheirUnitsBack()
        {
            frmMain f = Playing();
            Map(f).cities[3].owner = 2;
            GJ_Unit unit = Build(f, 2, Special("Movement", 1), 8, 8);
            unit.movePoints = 0;
            unit.attacked = true;
            unit.specialUsed = true;
            Set(f, "curPlayer", 1);
            Set(f, "pts2", 1);
            // Bob's income is 1 + 15 for the capital + 5 for city 3 = 21; his unit gets its 1 move
            // back and may attack and use its special again.
            Call(f, "button3_Click", f, EventArgs.Empty);
            Assert.Equal(2, Get<int>(f, "curPlayer"));
            Assert.Equal(21, Get<int>(f, "pts2"));
            Assert.Equal(1, unit.movePoints);
            Assert.False(unit.attacked || unit.specialUsed);
            Assert.True(Get<Label>(f, "lblPlayer2").Font.Bold);
            Assert.True(Get<Button>(f, "button3").Enabled);
        }

        [Fact]
        public void AUnitOnTheEnemyCapitalWinsWhenItsTurnBegins()
        {
            frmMain f = Playing();
            GJ_Unit unit = Build(f, 2, Kind(3, 2, 1, 1), 6, 10);
            Set(f, "curPlayer", 1);
            // Bob's unit on his own capital wins nothing; moved onto Ann's capital at (5, 1), it
            // still wins only when Bob's turn begins, on the third End Turn, which also disables
            // End Turn.
            Assert.Null(Answer(() => Call(f, "button3_Click", f, EventArgs.Empty)));
            unit.x = 5;
            unit.y = 1;
            Assert.Null(Answer(() => Call(f, "button3_Click", f, EventArgs.Empty)));
            Assert.Equal("Congratulations, Bob! You've won!", Answer(() => Call(f, "button3_Click", f, EventArgs.Empty)));
            Assert.False(Get<Button>(f, "button3").Enabled);
        }

        [Fact]
        public void PointingFillsTheViewPanels()
        {
            frmMain f = Playing();
            GJ_Unit unit = Build(f, 1, Kind(3, 2, 1, 1), 2, 3);
            // The unit stands on the neutral city at (2, 3), so pointing at it reports the tile's
            // owner as no one.
            Call(f, "unitMouse", unit, new MouseEventArgs(MouseButtons.None, 0, 5, 5, 0));
            Assert.Same(unit, Get<GJ_Unit>(f, "moveover"));
            Assert.Equal("no one", Get<string>(f, "terrainoverPlayer"));
            Call(f, "map_MouseMove", f, At(5, 1));
            Assert.Null(Get<GJ_Unit>(f, "moveover"));
            Assert.Equal("Ann's Capital", Get<GJ_Terrain>(f, "terrainover").terName);
            // Pointing at the map's last pixel shows tile (11, 11).
            Call(f, "map_MouseMove", f, new MouseEventArgs(MouseButtons.None, 0, 600, 600, 0));
            Assert.Same(Map(f).terrainAt(11, 11), Get<GJ_Terrain>(f, "terrainover"));
            // Leaving the map clears the terrain shown.
            Call(f, "otherstuff_MouseMove", f, new MouseEventArgs(MouseButtons.None, 0, 5, 5, 0));
            Assert.Null(Get<GJ_Terrain>(f, "terrainover"));
        }

        [Fact]
        public void HelpMeOpensTheRules()
        {
            frmMain f = new frmMain();
            // The rules open even before the main window is shown.
            Call(f, "button6_Click_1", f, EventArgs.Empty);
            GJ_Help help = Application.OpenForms.OfType<GJ_Help>().Last();
            Assert.Contains("Radial Atk", Get<TextBox>(help, "txtHelp").Text);
            help.Dispose();
        }
    }
}
