/*
 * A shop screen where the player spends GlobalObjects.Points on PlayerShip: refilling life,
 * upgrading ship systems, buying a gun or laser per cannon slot, upgrading those cannons and
 * buying bullets. RebuildMenu builds a fresh nested MenuView from the ship's current state through
 * GetShopMenu. Each menu option names a handler that checks the point balance, deducts the price
 * and changes the ship. Handlers that change what the menu should show (refill, cannon purchases)
 * close the menu and rebuild it. Activate builds the first menu and pre-ticks a starfield; Update
 * sends input to the menu; Draw paints the stars, the menu and a HUD.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Sixx.Common.Controls;
using Sixx.Framework.GDK.Constants;
using Sixx.Framework.GDK.Controls.Views;
using Sixx.Framework.GDK.Architecture;
using SpaceSomething.Interfaces;
using System;
using System.Collections.Generic;
using Color = Microsoft.Xna.Framework.Color;
using Rectangle = Microsoft.Xna.Framework.Rectangle;
using System.ComponentModel.DataAnnotations;
using static SpaceSomething.Ship;

namespace SpaceSomething.Views
{
    /// <summary>
    /// Implements IStarContainer so the stars it creates can be handed this view through
    /// WithContainer and kept in its Stars list.
    /// </summary>
    public class ShopView : View, IStarContainer
    {
        /// <summary>
        /// Close callback of the top-level MARKET menu only; submenus pass null, so this
        /// deactivates the whole shop, not just a submenu.
        /// </summary>
        private void Menu_Close(object sender, EventArgs e)
        {
            this.Deactivate();
        }
        public ShopView(Ship playerShip)
        {
            // Star state must exist before Activate runs, because Activate reads NextStar and
            // appends to Stars.
            Stars = new List<Star>();
            StarWait = 0;
            // GlobalObjects.Rand is used because Rand is only assigned on the next line. With
            // StarWait at 0, Next(0, 0) returns 0, so NextStar starts at 0.
            NextStar = GlobalObjects.Rand.Next(0, StarWait);
            Rand = new Random();
            this.PlayerShip = playerShip;
        }
        /// <summary>
        /// Used only by Activate to draw the random wait between new stars.
        /// </summary>
        private Random Rand { get; set; }
        /// <summary>
        /// Countdown in Activate loop iterations until the next star is created; a star spawns when
        /// it reaches 0 or below.
        /// </summary>
        private int NextStar { get; set; }
        /// <summary>
        /// Exclusive upper bound of the random wait. At 0 every draw returns 0, so Activate adds
        /// one star on each of its iterations.
        /// </summary>
        private int StarWait { get; set; }
        private Ship PlayerShip { get; set; }
        /// <summary>
        /// Replaced wholesale by each RebuildMenu and null until the first Activate, which is why
        /// Update and Draw check it.
        /// </summary>
        private MenuView MenuView { get; set; }
        public IList<Star> Stars { get; set; }
        /// <summary>
        /// Must run after Game is set on this view, because GetShopMenu reads Game.ScreenWidth to
        /// size the menu box.
        /// </summary>
        private void RebuildMenu()
        {

            MenuView = GetShopMenu();
            // The new MenuView gets the same Game before activation, since it is a separate view
            // object.
            MenuView.WithGame(this.Game);
            MenuView.Activate();

        }
        /// <summary>
        /// Builds the whole menu tree as a snapshot of the ship. Labels, enabled flags and which
        /// submenu entries exist are fixed when it is built, so later ship changes only show after
        /// a rebuild.
        /// </summary>
        private MenuView GetShopMenu()
        {
            // Slot flags from CannonPositions only enable or disable each per-slot buy and upgrade
            // entry. They do not decide which options appear inside those entries.
            var hasLeftCannon = PlayerShip.CannonPositions.HasFlag(CannonSlot.Left);
            var hasMiddleCannon = PlayerShip.CannonPositions.HasFlag(CannonSlot.Middle);
            var hasRightCannon = PlayerShip.CannonPositions.HasFlag(CannonSlot.Right);

            // An empty slot maps to CannonType.None. Its buy submenu then offers both cannon
            // types, and its upgrade submenu offers only ADD BARREL.
            var leftType = this.PlayerShip.LeftCannon?.CannonType ?? CannonType.None;
            var middleType = this.PlayerShip.MiddleCannon?.CannonType ?? CannonType.None;
            var rightType = this.PlayerShip.RightCannon?.CannonType ?? CannonType.None;

            // The BUY BULLETS entry is enabled only while at least one slot holds a gun.
            var hasBulletBuyingEnabled = leftType == CannonType.Gun || middleType == CannonType.Gun || rightType == CannonType.Gun;

            // Each list is handed to its Menu before it is filled. Every Add further down goes
            // into one of these lists after its Menu has been constructed.
            MenuOptions mainMenu = MenuOptions.Empty;
            MenuOptions upgradeMenu = MenuOptions.Empty;
            MenuOptions buyCannons = MenuOptions.Empty;
            MenuOptions buyLeft = MenuOptions.Empty;
            MenuOptions buyMiddle = MenuOptions.Empty;
            MenuOptions buyRight = MenuOptions.Empty;
            MenuOptions upgradeCannons = MenuOptions.Empty;
            MenuOptions upgradeLeft = MenuOptions.Empty;
            MenuOptions upgradeMiddle = MenuOptions.Empty;
            MenuOptions upgradeRight = MenuOptions.Empty;
            MenuOptions buyBullets = MenuOptions.Empty;
            Menu gameMenu = new Menu("MARKET", mainMenu, this.Menu_Close);

            // The refill price is 5 points per missing life point, and the entry is disabled at
            // full life. For example, MaxLife 100 and Life 60 give "REFILL LIFE FOR 200".
            mainMenu.Add(new MenuOption($"REFILL LIFE FOR {Convert.ToString((PlayerShip.MaxLife - PlayerShip.Life) * 5)}", PlayerShip.MaxLife != PlayerShip.Life, this.RefillLife));
            mainMenu.Add(new MenuOption("UPGRADE SHIP", true, new Menu("UPGRADE SHIP", upgradeMenu, null)));

            // Upgrade entries are always enabled. Affordability is checked only in the handlers,
            // which do nothing when points are short.
            upgradeMenu.Add(new MenuOption("UPGRADE LIFE SUPPORT FOR 1000 POINTS", true, this.UpgradeLifeSupport));
            upgradeMenu.Add(new MenuOption("UPGRADE SHIP BATTERY FOR 1000 POINTS", true, this.UpgradeBattery));
            upgradeMenu.Add(new MenuOption("UPGRADE ENGINES FOR 1500 POINTS", true, this.UpgradeEngines));
            upgradeMenu.Add(new MenuOption("UPGRADE GENERATOR FOR 7500 POINTS", true, this.UpgradeGenerator));
            upgradeMenu.Add(new MenuOption("UPGRADE SHIP WIRING FOR 3500 POINTS", true, this.UpgradeShipWiring));

            mainMenu.Add(new MenuOption("BUY CANNONS", true, new Menu("BUY CANNONS", buyCannons, null)));

            // The buy submenu leaves out the type the slot already holds. A laser slot offers only
            // the gun, a gun slot only the laser, and an empty slot both.
            buyCannons.Add(new MenuOption("BUY LEFT CANNON", hasLeftCannon, new Menu("BUY LEFT CANNON", buyLeft, null)));
            if (leftType != CannonType.Laser)
            {
                buyLeft.Add(new MenuOption("LASER CANNON FOR 5000", true, this.BuyLeftLaserCannon));
            }
            if (leftType != CannonType.Gun)
            {
                buyLeft.Add(new MenuOption("GUN CANNON FOR 3000", true, this.BuyLeftGunCannon));
            }

            buyCannons.Add(new MenuOption("BUY MIDDLE CANNON", hasMiddleCannon, new Menu("BUY MIDDLE CANNON", buyMiddle, null)));
            if (middleType != CannonType.Laser)
            {
                buyMiddle.Add(new MenuOption("LASER CANNON FOR 5000", true, this.BuyMiddleLaserCannon));
            }
            if (middleType != CannonType.Gun)
            {
                buyMiddle.Add(new MenuOption("GUN CANNON FOR 3000", true, this.BuyMiddleGunCannon));
            }

            buyCannons.Add(new MenuOption("BUY RIGHT CANNON", hasRightCannon, new Menu("BUY RIGHT CANNON", buyRight, null)));
            if (rightType != CannonType.Laser)
            {
                buyRight.Add(new MenuOption("LASER CANNON FOR 5000", true, this.BuyRightLaserCannon));
            }
            if (rightType != CannonType.Gun)
            {
                buyRight.Add(new MenuOption("GUN CANNON FOR 3000", true, this.BuyRightGunCannon));
            }

            // Upgrade submenus depend on the cannon type: a laser gets wiring and lens, a gun gets
            // rifling. ADD BARREL is appended after the if/else for every type, including None.
            mainMenu.Add(new MenuOption("UPGRADE CANNONS", true, new Menu("UPGRADE CANNONS", upgradeCannons, null)));
            upgradeCannons.Add(new MenuOption("LEFT CANNON", hasLeftCannon, new Menu("UPGRADE LEFT CANNON", upgradeLeft, null)));
            if (leftType == CannonType.Laser)
            {
                upgradeLeft.Add(new MenuOption("UPGRADE WIRING FOR 2500", true, this.UpgradeLeftWiring));
                upgradeLeft.Add(new MenuOption("UPGRADE LASER LENS FOR 2500", true, this.UpgradeLeftLens));
            }
            else if (leftType == CannonType.Gun)
            {
                upgradeLeft.Add(new MenuOption("UPGRADE RIFLING FOR 5000", true, this.UpgradeLeftRifling));
            }
            upgradeLeft.Add(new MenuOption("ADD BARREL FOR 3000", true, this.AddLeftBarrel));

            upgradeCannons.Add(new MenuOption("MIDDLE CANNON", hasMiddleCannon, new Menu("UPGRADE MIDDLE CANNON", upgradeMiddle, null)));
            if (middleType == CannonType.Laser)
            {
                upgradeMiddle.Add(new MenuOption("UPGRADE WIRING FOR 2500", true, this.UpgradeMiddleWiring));
                upgradeMiddle.Add(new MenuOption("UPGRADE LASER LENS FOR 2500", true, this.UpgradeMiddleLens));
            }
            else if (middleType == CannonType.Gun)
            {
                upgradeMiddle.Add(new MenuOption("UPGRADE RIFLING FOR 5000", true, this.UpgradeMiddleRifling));
            }
            upgradeMiddle.Add(new MenuOption("ADD BARREL FOR 3000", true, this.AddMiddleBarrel));

            upgradeCannons.Add(new MenuOption("RIGHT CANNON", hasRightCannon, new Menu("UPGRADE RIGHT CANNON", upgradeRight, null)));
            if (rightType == CannonType.Laser)
            {
                upgradeRight.Add(new MenuOption("UPGRADE WIRING FOR 2500", true, this.UpgradeRightWiring));
                upgradeRight.Add(new MenuOption("UPGRADE LASER LENS FOR 2500", true, this.UpgradeRightLens));
            }
            else if (rightType == CannonType.Gun)
            {
                upgradeRight.Add(new MenuOption("UPGRADE RIFLING FOR 5000", true, this.UpgradeRightRifling));
            }
            upgradeRight.Add(new MenuOption("ADD BARREL FOR 3000", true, this.AddRightBarrel));
            mainMenu.Add(new MenuOption("BUY BULLETS", hasBulletBuyingEnabled, new Menu("BUY BULLETS", buyBullets, null)));

            buyBullets.Add(new MenuOption("BUY 10 BULLETS FOR 100", true, this.Buy10Bullets));
            buyBullets.Add(new MenuOption("BUY 100 BULLETS FOR 1000", true, this.Buy100Bullets));
            buyBullets.Add(new MenuOption("BUY 1000 BULLETS FOR 10000", true, this.Buy1000Bullets));
            // Preselects the first main entry, REFILL LIFE, so the menu opens with a highlighted
            // option.
            mainMenu[0].IsSelected = true;
            // The box starts at x 25 and y 50, is 200 tall and leaves a 25-pixel margin on each
            // side. On an 800-pixel screen the width is 800 - 50 = 750.
            int hMargin = 25;
            int width = this.Game.ScreenWidth - (hMargin * 2);
            int height = 200;
            var menuView = new MenuView(gameMenu, GlobalObjects.Fonts["MenuFont"],
                new Rectangle(hMargin, 50, width, height),
                Color.DarkGray, new Color(75, 0, 150))
            {
                MenuChangeSound = GlobalObjects.Sounds["MenuChange"],
                MenuSelectedSound = GlobalObjects.Sounds["MenuSelected"]
            };
            // The menu view's own Back handling is off. Back is caught in ShopView.Update, which
            // deactivates the whole shop.
            menuView.CloseOnBack = false;
            return menuView;
        }
        /// <summary>
        /// Charges 5 points per missing life point, or does nothing if points are short. It always
        /// closes and rebuilds the menu, because the refill label bakes in the price and enabled
        /// state.
        /// </summary>
        private void RefillLife(object sender, EventArgs e)
        {
            int neededLife = this.PlayerShip.MaxLife - this.PlayerShip.Life;
            if (GlobalObjects.Points >= (neededLife * 5))
            {
                GlobalObjects.Points -= neededLife * 5;
                this.PlayerShip.Life = this.PlayerShip.MaxLife;
            }

            this.MenuView.CloseMenu();

            RebuildMenu();
        }
        /// <summary>
        /// Raises MaxLife and Life by 10 together, so the missing amount and the refill price stay
        /// the same. No rebuild is needed for the refill label.
        /// </summary>
        private void UpgradeLifeSupport(object sender, EventArgs e)
        {
            if (GlobalObjects.Points >= 1000)
            {
                GlobalObjects.Points -= 1000;
                this.PlayerShip.MaxLife += 10;
                this.PlayerShip.Life += 10;
            }

        }
        /// <summary>
        /// Raises MaxEnergy and Energy together by 10 for 1000 points, so the current fill level is
        /// kept.
        /// </summary>
        private void UpgradeBattery(object sender, EventArgs e)
        {
            if (GlobalObjects.Points >= 1000)
            {
                GlobalObjects.Points -= 1000;
                this.PlayerShip.MaxEnergy += 10;
                this.PlayerShip.Energy += 10;
            }
        }
        /// <summary>
        /// Adds 1 to MoveSpeed for 1500 points; there is no upper limit.
        /// </summary>
        private void UpgradeEngines(object sender, EventArgs e)
        {
            if (GlobalObjects.Points >= 1500)
            {
                GlobalObjects.Points -= 1500;
                this.PlayerShip.MoveSpeed += 1;
            }
        }
        /// <summary>
        /// Lowers EnergyRechargeFrequency by 1 for 7500 points, but only while it is above 0. Once
        /// it reaches 0, further picks charge nothing and change nothing.
        /// </summary>
        private void UpgradeGenerator(object sender, EventArgs e)
        {
            if (GlobalObjects.Points >= 7500 && this.PlayerShip.EnergyRechargeFrequency > 0)
            {
                GlobalObjects.Points -= 7500;
                this.PlayerShip.EnergyRechargeFrequency -= 1;
            }
        }
        /// <summary>
        /// Adds 5 to EnergyRechargeRate for 3500 points, with no cap.
        /// </summary>
        private void UpgradeShipWiring(object sender, EventArgs e)
        {
            if (GlobalObjects.Points >= 3500)
            {
                GlobalObjects.Points -= 3500;
                this.PlayerShip.EnergyRechargeRate += 5;
            }
        }
        /// <summary>
        /// These one-line wrappers fit the menu's (sender, EventArgs) callback shape and fix the
        /// slot argument.
        /// </summary>
        private void BuyLeftGunCannon(object sender, EventArgs e) => this.BuyGunCannon(CannonSlot.Left);
        private void BuyMiddleGunCannon(object sender, EventArgs e) => this.BuyGunCannon(CannonSlot.Middle);
        private void BuyRightGunCannon(object sender, EventArgs e) => this.BuyGunCannon(CannonSlot.Right);
        /// <summary>
        /// For 3000 points, adds the cannon to the slot and gives 200 bullets with it. The menu is
        /// then rebuilt so the buy, upgrade and bullet options match the new cannon type.
        /// </summary>
        private void BuyGunCannon(CannonSlot slot)
        {
            if (GlobalObjects.Points >= 3000)
            {
                GlobalObjects.Points -= 3000;
                this.PlayerShip.AddCannon(CannonType.Gun, slot);
                this.PlayerShip.Bullets += 200;
            }

            // The menu closes and rebuilds even when the purchase failed for lack of points.
            this.MenuView.CloseMenu();
            RebuildMenu();
        }
        /// <summary>
        /// Laser counterparts of the gun wrappers above, each fixing one slot.
        /// </summary>
        private void BuyLeftLaserCannon(object sender, EventArgs e) => this.BuyLaserCannon(CannonSlot.Left);
        private void BuyMiddleLaserCannon(object sender, EventArgs e) => this.BuyLaserCannon(CannonSlot.Middle);
        private void BuyRightLaserCannon(object sender, EventArgs e) => this.BuyLaserCannon(CannonSlot.Right);
        /// <summary>
        /// For 5000 points, adds the laser to the slot and raises EnergyRechargeRate by 15. The menu
        /// is rebuilt afterwards for the same reason as with guns.
        /// </summary>
        private void BuyLaserCannon(CannonSlot slot)
        {
            if (GlobalObjects.Points >= 5000)
            {
                GlobalObjects.Points -= 5000;
                this.PlayerShip.AddCannon(CannonType.Laser, slot);
                this.PlayerShip.EnergyRechargeRate += 15;
            }

            this.MenuView.CloseMenu();
            RebuildMenu();
        }
        /// <summary>
        /// Lowers the left cannon's Cost by 10 for 2500 points, clamped to a minimum of 1. For
        /// example, Cost 15 becomes 5, then -5 is clamped to 1. Later purchases still charge 2500
        /// with no further effect. The menu offers this only while the left slot held a laser at
        /// build time.
        /// </summary>
        private void UpgradeLeftWiring(object sender, EventArgs e)
        {
            if (GlobalObjects.Points >= 2500)
            {
                GlobalObjects.Points -= 2500;
                this.PlayerShip.LeftCannon.Cost -= 10;

                if (this.PlayerShip.LeftCannon.Cost < 1) this.PlayerShip.LeftCannon.Cost = 1;
            }
        }
        /// <summary>
        /// The lens upgrade adds 15 Power and 2 Speed to the left cannon for 2500 points.
        /// </summary>
        private void UpgradeLeftLens(object sender, EventArgs e)
        {
            if (GlobalObjects.Points >= 2500)
            {
                GlobalObjects.Points -= 2500;
                this.PlayerShip.LeftCannon.Power += 15;
                this.PlayerShip.LeftCannon.Speed += 2;
            }
        }
        /// <summary>
        /// Barrels are capped at 3. At 3 barrels the check fails and no points are taken; at 2 one
        /// more is added for 3000.
        /// </summary>
        private void AddLeftBarrel(object sender, EventArgs e)
        {
            if (GlobalObjects.Points >= 3000 && this.PlayerShip.LeftCannon.Barrels < 3)
            {
                GlobalObjects.Points -= 3000;
                this.PlayerShip.LeftCannon.Barrels += 1;
            }
        }
        /// <summary>
        /// Rifling gives a smaller boost than the lens (+5 Power, +1 Speed) at twice the price,
        /// 5000 points.
        /// </summary>
        private void UpgradeLeftRifling(object sender, EventArgs e)
        {
            if (GlobalObjects.Points >= 5000)
            {
                GlobalObjects.Points -= 5000;
                this.PlayerShip.LeftCannon.Power += 5;
                this.PlayerShip.LeftCannon.Speed += 1;
            }
        }
        /// <summary>
        /// The middle-slot handlers mirror the left ones with MiddleCannon and the same prices and
        /// limits.
        /// </summary>
        private void UpgradeMiddleWiring(object sender, EventArgs e)
        {
            if (GlobalObjects.Points >= 2500)
            {
                GlobalObjects.Points -= 2500;
                // Same clamp as the left wiring: Cost never goes below 1.
                this.PlayerShip.MiddleCannon.Cost -= 10;

                if (this.PlayerShip.MiddleCannon.Cost < 1) this.PlayerShip.MiddleCannon.Cost = 1;
            }
        }
        private void UpgradeMiddleLens(object sender, EventArgs e)
        {
            if (GlobalObjects.Points >= 2500)
            {
                GlobalObjects.Points -= 2500;
                this.PlayerShip.MiddleCannon.Power += 15;
                this.PlayerShip.MiddleCannon.Speed += 2;
            }
        }
        private void AddMiddleBarrel(object sender, EventArgs e)
        {
            // Same 3-barrel cap as the left slot.
            if (GlobalObjects.Points >= 3000 && this.PlayerShip.MiddleCannon.Barrels < 3)
            {
                GlobalObjects.Points -= 3000;
                this.PlayerShip.MiddleCannon.Barrels += 1;
            }
        }
        private void UpgradeMiddleRifling(object sender, EventArgs e)
        {
            if (GlobalObjects.Points >= 5000)
            {
                GlobalObjects.Points -= 5000;
                this.PlayerShip.MiddleCannon.Power += 5;
                this.PlayerShip.MiddleCannon.Speed += 1;
            }
        }
        /// <summary>
        /// The right-slot handlers mirror the left ones with RightCannon.
        /// </summary>
        private void UpgradeRightWiring(object sender, EventArgs e)
        {
            if (GlobalObjects.Points >= 2500)
            {
                GlobalObjects.Points -= 2500;
                // Same clamp as the other slots, with a floor of 1.
                this.PlayerShip.RightCannon.Cost -= 10;

                if (this.PlayerShip.RightCannon.Cost < 1) this.PlayerShip.RightCannon.Cost = 1;
            }
        }
        private void UpgradeRightLens(object sender, EventArgs e)
        {
            if (GlobalObjects.Points >= 2500)
            {
                GlobalObjects.Points -= 2500;
                this.PlayerShip.RightCannon.Power += 15;
                this.PlayerShip.RightCannon.Speed += 2;
            }
        }
        private void AddRightBarrel(object sender, EventArgs e)
        {
            // Same 3-barrel cap as the other slots.
            if (GlobalObjects.Points >= 3000 && this.PlayerShip.RightCannon.Barrels < 3)
            {
                GlobalObjects.Points -= 3000;
                this.PlayerShip.RightCannon.Barrels += 1;
            }
        }
        private void UpgradeRightRifling(object sender, EventArgs e)
        {
            if (GlobalObjects.Points >= 5000)
            {
                GlobalObjects.Points -= 5000;
                this.PlayerShip.RightCannon.Power += 5;
                this.PlayerShip.RightCannon.Speed += 1;
            }
        }
        /// <summary>
        /// All three bullet packs cost 10 points per bullet, so larger packs give no discount.
        /// </summary>
        private void Buy10Bullets(object sender, EventArgs e)
        {
            if (GlobalObjects.Points >= 100)
            {
                GlobalObjects.Points -= 100;
                this.PlayerShip.Bullets += 10;
            }
        }
        private void Buy100Bullets(object sender, EventArgs e)
        {
            if (GlobalObjects.Points >= 1000)
            {
                GlobalObjects.Points -= 1000;
                this.PlayerShip.Bullets += 100;
            }
        }
        private void Buy1000Bullets(object sender, EventArgs e)
        {
            if (GlobalObjects.Points >= 10000)
            {
                GlobalObjects.Points -= 10000;
                this.PlayerShip.Bullets += 1000;
            }
        }
        /// <summary>
        /// Draws two segmented bars (left cap, stretched middle, right cap) at fixed pixel
        /// positions, then text for points and bullets. Each bar draws a grey 84-pixel backdrop
        /// first and then a white fill over it.
        /// </summary>
        private void DrawHUD(SpriteBatch spriteBatch)
        {
            var ship = this.PlayerShip;

            spriteBatch.DrawString(GlobalObjects.Fonts["HUDFont"], "LIFE:", new Vector2(10, 1), Color.White);
            // This dark grey marks the empty parts of both bars.
            Color maxColor = new Color(75, 75, 75);

            // The left cap is white whenever any life remains and grey only at 0.
            if (ship.Life > 0)
            {
                spriteBatch.Draw(GlobalObjects.GameTextures["LifeLeft"], new Vector2(50, 2), Color.White);
            }
            else
            {
                spriteBatch.Draw(GlobalObjects.GameTextures["LifeLeft"], new Vector2(50, 2), maxColor);
            }

            // Float division, so a partial ratio such as 60/100 gives 0.6 rather than integer 0.
            float lifePercentage = (float)ship.Life / ship.MaxLife;
            // The fill width is ratio × 92 - 8. Full life gives 84, matching the backdrop. Half
            // life gives 46 - 8 = 38.
            int middleLifeWidth = (int)(lifePercentage * 92f) - 8;
            spriteBatch.Draw(GlobalObjects.GameTextures["LifeMiddle"], new Rectangle(54, 2, 84, 15), maxColor);
            spriteBatch.Draw(GlobalObjects.GameTextures["LifeMiddle"], new Rectangle(54, 2, middleLifeWidth, 15), Color.White);
            // The right cap is white only at exactly full life. It then sits at 54 + 84 = 138, the
            // same spot as the grey cap.
            if (lifePercentage == 1)
            {
                spriteBatch.Draw(GlobalObjects.GameTextures["LifeRight"], new Vector2(54 + middleLifeWidth, 2), Color.White);
            }
            else
            {
                spriteBatch.Draw(GlobalObjects.GameTextures["LifeRight"], new Vector2(138, 2), maxColor);
            }

            spriteBatch.DrawString(GlobalObjects.Fonts["HUDFont"], "ENERGY:", new Vector2(151, 1), Color.White);

            if (ship.Energy > 0)
            {
                spriteBatch.Draw(GlobalObjects.GameTextures["EnergyLeft"], new Vector2(220, 2), Color.White);
            }
            else
            {
                spriteBatch.Draw(GlobalObjects.GameTextures["EnergyLeft"], new Vector2(220, 2), maxColor);
            }

            // The energy bar uses the same formula as the life bar, shifted to x 224; when full,
            // the middle ends at 308, where the grey right cap is drawn.
            float energyPercentage = (float)ship.Energy / ship.MaxEnergy;
            int middleEnergyWidth = (int)(energyPercentage * 92f) - 8;
            spriteBatch.Draw(GlobalObjects.GameTextures["EnergyMiddle"], new Rectangle(224, 2, 84, 15), maxColor);
            spriteBatch.Draw(GlobalObjects.GameTextures["EnergyMiddle"], new Rectangle(224, 2, middleEnergyWidth, 15), Color.White);
            if (energyPercentage == 1)
            {
                spriteBatch.Draw(GlobalObjects.GameTextures["EnergyRight"], new Vector2(224 + middleEnergyWidth, 2), Color.White);
            }
            else
            {
                spriteBatch.Draw(GlobalObjects.GameTextures["EnergyRight"], new Vector2(308, 2), maxColor);
            }

            // POINTS and BULLETS are plain text; the bullet count sits on a second row at y 18.
            spriteBatch.DrawString(GlobalObjects.Fonts["HUDFont"], "POINTS:", new Vector2(330, 1), Color.White);
            spriteBatch.DrawString(GlobalObjects.Fonts["HUDFont"], GlobalObjects.Points.ToString(), new Vector2(393, 1), Color.White);
            spriteBatch.DrawString(GlobalObjects.Fonts["HUDFont"], "BULLETS:", new Vector2(10, 18), Color.White);
            spriteBatch.DrawString(GlobalObjects.Fonts["HUDFont"], ship.Bullets.ToString(), new Vector2(82, 18), Color.White);
        }
        /// <summary>
        /// Builds the menu, then runs 1000 star-spawn and tick steps up front, so the starfield is
        /// already spread out when the shop appears. Stars is not cleared here.
        /// </summary>
        public override void Activate()
        {
            base.Activate();
            this.RebuildMenu();
            for (int i = 0; i < 1000; i++)
            {
                // Counts down to the next spawn. With StarWait at 0 the reset below is always 0,
                // so a star is added on each iteration.
                this.NextStar--;

                if (this.NextStar <= 0)
                {
                    var star = new Star();
                    // The star gets this view as its container before it is added to Stars.
                    star.WithContainer(this);
                    this.Stars.Add(star);
                    this.NextStar = this.Rand.Next(0, this.StarWait);
                }

                // Iterating from the end keeps the loop valid if a Tick removes its own star from
                // the list.
                for (int j = this.Stars.Count - 1; j > -1; j--)
                {
                    this.Stars[j].Tick();
                }
            }
        }
        /// <summary>
        /// Only the menu is updated here. The stars are not ticked, so they stay where Activate
        /// left them.
        /// </summary>
        public override void Update(GameTime gameTime, IList<KeyType> pressedKeys, IList<KeyType> releasedKeys)
        {
            // Back is checked before the menu sees the keys. The early return stops the same press
            // from also reaching the menu.
            if (pressedKeys.Contains(KeyType.Back))
            {
                this.Deactivate();
                return;
            }

            if (this.MenuView != null)
            {
                this.MenuView.Update(gameTime, pressedKeys, releasedKeys);
            }

        }
        /// <summary>
        /// Later draws paint over earlier ones, so the order is background, stars, hint text, menu,
        /// extra label and finally the HUD on top.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.GraphicsDevice.Clear(Color.Black);
            // Stretches a 1×1 source area of the Dot texture over the whole screen, tinted black.
            spriteBatch.Draw(GlobalObjects.MiscTextures["Dot"], new Rectangle(0, 0, this.Game.ScreenWidth, this.Game.ScreenHeight),
                new Rectangle(0, 0, 1, 1), Color.Black);
            // Stars are drawn from the end of the list, the same order Activate ticks them.
            for (int i = this.Stars.Count - 1; i > -1; i--)
            {
                this.Stars[i].Draw(spriteBatch);
            }
            spriteBatch.DrawString(GlobalObjects.Fonts["SmallMenuFont"], "Shop Menu, press Back to exit.", new Vector2(50, 100), Color.White);

            if (this.MenuView != null)
            {
                this.MenuView.Draw(spriteBatch);
            }

            // At y 250 this label sits just below the menu box, which spans y 50 to 250.
            spriteBatch.DrawString(GlobalObjects.Fonts["MenuFont"], "This should be below market", new Vector2(25, 250), Color.White);
            this.DrawHUD(spriteBatch);
        }
    }
}
