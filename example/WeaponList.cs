// The weapons, in Resources "Weapons" order: [0] empty hands, then machine guns, shotguns, pistols
// ([21], the Pea Shooter, is every player's first weapon) and hi-tech, at least eight of each for the store.
using System.Collections.Generic;
using UnityEngine;

namespace PowerlessHeroes.Example
{
    public static class WeaponList
    {
        /// <summary>
        /// These are the values stored in WeaponType.catagory; Shotgun = 1 agrees with
        /// AmmunitionType.shotgun.
        /// </summary>
        const int Pistol = 0, Shotgun = 1, MachineGun = 2, Hitech = 3;

        public static WeaponType[] Create()
        {
            var list = new List<WeaponType>();
            // Builds one weapon from the given stats, fills in the shared defaults and derived
            // values, adds it to list, and returns it so the caller can set extra fields.
            WeaponType W(string name, int catagory, int price, float damage, int clip, int perShot, float between, float reload, float speed, float alive, bool automatic = false)
            {
                // The asset is created under a name prefixed with list.Count in two digits, read
                // before the add, so Empty is "00. Empty", SMG is "01. SMG" and Pea Shooter is
                // "21. Pea Shooter"; w.name is then reset to the plain name.
                var w = GameAssets.Create<WeaponType>($"{list.Count:00}. {name}");
                w.name = name; w.catagory = catagory; w.price = price; w.damage = damage; w.clipSize = clip; w.bulletsPerShot = perShot;
                w.timeBetweenShots = between; w.reloadTime = reload; w.bulletSpeed = speed; w.bulletTimeAlive = alive; w.automatic = automatic;
                // Two values are derived. Automatic weapons get knockback 1 and others get 3.
                // Weapons firing more than one bullet per shot get accuracy offset 12 instead of
                // 2, so Pump Action (6 per shot) gets 12 and Revolver gets 2.
                w.ammoCostPerShot = 1; w.enemyHitCount = 1; w.knockbackAmount = automatic ? 1f : 3f; w.accuracyOffset = perShot > 1 ? 12f : 2f;
                w.bulletKnockback = 1f; w.cameraShake = 0.1f; w.spriteMat = GameAssets.Mat(name);
                w.matFrames = new[] { GameAssets.Mat(name + " frame 1"), GameAssets.Mat(name + " frame 2") };
                w.storeSprite = GameAssets.Sprite(name); w.sound_shoot = GameAssets.Clip(name + " shot");
                w.storeDescription = $"The {name}.";
                // Each weapon gets its own BulletType, named after it, with the common bullet
                // prefab; Tesla Coil, Spike Trap and Mine Layer replace that prefab after W
                // returns.
                w.bulletType = GameAssets.Create<BulletType>(name + " bullet");
                w.bulletType.bulletObject = Prefabs.Bullet;
                list.Add(w);
                return w;
            }

            // Index 0 has zero price, damage, clip and bullets per shot, and is marked hide.
            W("Empty", Pistol, 0, 0, 0, 0, 0.5f, 0.5f, 0, 0).hide = true;

            // Indices 1 to 8 are machine guns, every one of them automatic.
            W("SMG", MachineGun, 300, 3, 30, 1, 0.08f, 1.5f, 30, 1f, true);
            W("Assault Rifle", MachineGun, 450, 5, 25, 1, 0.1f, 1.6f, 35, 1.2f, true);
            W("Minigun", MachineGun, 900, 4, 100, 1, 0.04f, 3f, 35, 1f, true);
            W("Tommy Gun", MachineGun, 500, 4, 50, 1, 0.07f, 2f, 30, 1f, true);
            var acid = W("Acid Sprayer", MachineGun, 650, 2, 40, 1, 0.08f, 2f, 20, 0.6f, true);
            acid.isAcid = true; acid.time_onAcid = 3f; acid.percentWeakened_onAcid = 0.5f;
            W("Burst Rifle", MachineGun, 550, 6, 24, 1, 0.12f, 1.8f, 40, 1.2f, true);
            W("LMG", MachineGun, 800, 6, 80, 1, 0.09f, 3.5f, 35, 1.3f, true);
            W("Bouncer", MachineGun, 700, 4, 40, 1, 0.1f, 2f, 25, 2f, true).ricochetTimesBeforeDestroy = 3;

            // Indices 9 to 16 are shotguns; all but Slug Thrower fire several bullets per shot and
            // so get the wider accuracy offset.
            W("Pump Action", Shotgun, 350, 20, 6, 6, 0.8f, 2f, 25, 0.4f);
            W("Double Barrel", Shotgun, 400, 28, 2, 8, 0.3f, 1.8f, 25, 0.35f);
            W("Sawed Off", Shotgun, 300, 24, 2, 7, 0.3f, 1.5f, 22, 0.25f);
            W("Blunderbuss", Shotgun, 600, 40, 1, 12, 0.5f, 2.5f, 20, 0.3f);
            // Dragon Breath and Frost Scatter share every base stat and differ only in fire
            // against ice.
            var fire = W("Dragon Breath", Shotgun, 700, 18, 6, 6, 0.8f, 2f, 20, 0.4f);
            fire.isFire = true; fire.time_onFire = 3f; fire.damage_onFire = 4f;
            var ice = W("Frost Scatter", Shotgun, 700, 18, 6, 6, 0.8f, 2f, 20, 0.4f);
            ice.isIce = true; ice.time_onIce = 3f; ice.percentSlowed_onIce = 0.5f;
            W("Slug Thrower", Shotgun, 500, 30, 5, 1, 0.9f, 2f, 40, 0.8f).enemyHitCount = 3;
            W("Auto Shotty", Shotgun, 900, 16, 12, 6, 0.3f, 2.5f, 25, 0.4f, true);

            // Indices 17 to 24 are pistols; Twin Nines is the only automatic one.
            W("Snub Nose", Pistol, 100, 6, 6, 1, 0.3f, 1.2f, 30, 0.8f);
            W("Revolver", Pistol, 200, 12, 6, 1, 0.4f, 1.5f, 35, 1f);
            W("Hand Cannon", Pistol, 350, 20, 5, 1, 0.6f, 1.8f, 35, 1f);
            var flare = W("Flare Gun", Pistol, 300, 5, 1, 1, 0.5f, 1f, 20, 1f);
            flare.isFire = true; flare.time_onFire = 5f; flare.damage_onFire = 3f;
            W("Pea Shooter", Pistol, 0, 5, 12, 1, 0.25f, 1f, 30, 1f);
            W("Twin Nines", Pistol, 250, 5, 24, 1, 0.12f, 1.4f, 30, 1f, true);
            W("Derringer", Pistol, 150, 15, 2, 1, 0.3f, 1f, 30, 0.6f);
            W("Marksman", Pistol, 400, 25, 8, 1, 0.7f, 1.6f, 50, 1.5f).enemyHitCount = 2;

            // Indices 25 to 33 are hi-tech.
            var rockets = W("Rocket Launcher", Hitech, 1200, 30, 1, 1, 1f, 2.5f, 15, 2f);
            rockets.explosive = true; rockets.explosiveDamage = 30f;
            var tesla = W("Tesla Coil", Hitech, 1000, 4, 20, 1, 0.2f, 2f, 0, 0.5f);
            tesla.electricShock = true; tesla.electricShockEnemyCount = 3; tesla.electricShockRefreshRate = 0.3f; tesla.electricShockReach = 6f;
            tesla.electrickShockObject = Prefabs.ElectricBolt; tesla.electricalSound = GameAssets.Clip("zap"); tesla.bulletType.bulletObject = Prefabs.ElectricBullet;
            W("Boomerang", Hitech, 600, 10, 1, 1, 0.5f, 0.5f, 6, 1.5f).boomerang = true;
            W("Holy Water", Hitech, 800, 8, 10, 1, 0.3f, 2f, 20, 1f).holyDamage = true;
            W("Makeover Ray", Hitech, 700, 3, 20, 1, 0.15f, 2f, 25, 1f, true).makeover = true;
            W("Hair Clipper", Hitech, 700, 3, 20, 1, 0.15f, 2f, 25, 1f, true).haircut = true;
            // Spike Trap and Mine Layer have bullet speed 0 and times alive of 10 and 30, and both
            // set dropsObject with their own prefabs.
            var trap = W("Spike Trap", Hitech, 500, 10, 3, 1, 0.5f, 2f, 0, 10f);
            trap.dropsObject = true; trap.bulletType.bulletObject = Prefabs.SpikeTrap;
            var mines = W("Mine Layer", Hitech, 600, 25, 4, 1, 0.5f, 2f, 0, 30f);
            mines.dropsObject = true; mines.bulletType.bulletObject = Prefabs.Mine;
            var airstrike = W("Airstrike", Hitech, 1500, 0, 1, 1, 1f, 3f, 8, 1f);
            airstrike.fallSpeed = -3f; airstrike.spawnsObjectWhenHitsGround = true; airstrike.objectToSpawnWhenHitsGround = Prefabs.Airstrike;

            // The result holds 34 weapons in the order added, which is also the numbering in the
            // asset names.
            return list.ToArray();
        }
    }
}
