// Enemy types (one per behaviour) and their prefabs: the object with script_enemy is the root, tagged "Enemy",
// with a collider, NavMeshAgent, AudioSources and the three elemental VisualEffects; its sprite is a child.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.VFX;
using static PowerlessHeroes.Example.Build;

namespace PowerlessHeroes.Example
{
    public static class Enemies
    {
        /// <summary>
        /// These behaviour ids are the keys of both Prefab and GameAssets.Enemies. Boss is 10, not
        /// 5, so a loop over 0..4 reaches the five ordinary behaviours but not the boss.
        /// </summary>
        public const int Melee = 0, Blaster = 1, Dumdum = 2, Charger = 3, Gunner = 4, Boss = 10;
        /// <summary>
        /// Miniboss holds the Brute. It has no place in Prefab because its behaviour key, Charger,
        /// already holds the plain Charger's prefab.
        /// </summary>
        public static GameObject Miniboss;
        public static readonly Dictionary<int, GameObject> Prefab = new Dictionary<int, GameObject>();

        /// <summary>
        /// Load must run after Prefabs.Load, because it reads Prefabs.Root, Prefabs.Bullet,
        /// Prefabs.EnemyExplosion, Prefabs.BossEnemySpawner and the other prefabs, and those are
        /// only assigned there.
        /// </summary>
        public static void Load()
        {
            // Both tables are cleared so that Load can run again on each Host.Start. If
            // GameAssets.Enemies kept the last run's entries, every TryAdd in Type would fail, and
            // the old EnemyType assets would stay registered.
            Prefab.Clear();
            GameAssets.Enemies.Clear();
            EnemyType grunt = Type("Grunt", Melee, health: 10, damage: 10, speed: 2.5f, reach: 1f);
            grunt.attackSpeed = 1f;
            // Each EnemyType gets its own prefab, so the prefab's script_enemy and the type stay
            // paired one to one.
            Prefab[Melee] = Build(grunt);

            EnemyType blaster = Type("Blaster", Blaster, health: 8, damage: 20, speed: 3f, reach: 1.2f);
            // The Blaster explodes 0.6 seconds after it begins its attack and hits within 2 units.
            // Its explosion is the enemy-tagged explosion from Prefabs, not the player's.
            blaster.blaster_timeBeforeExplode = 0.6f;
            blaster.blaster_hitRange = 2f;
            blaster.blaster_explosionObject = Prefabs.EnemyExplosion;
            Prefab[Blaster] = Build(blaster);

            Prefab[Dumdum] = Build(Type("Dumdum", Dumdum, health: 30, damage: 15, speed: 1.5f, reach: 1f));

            // Charger and Brute share ChargerType's stats and differ only in name and health, 25
            // against 120.
            Prefab[Charger] = Build(ChargerType("Charger", 25f));
            // Type registers by behaviour with TryAdd. The Brute's behaviour is Charger, which the
            // Charger registered one line earlier, so GameAssets.Enemies[Charger] stays the
            // 25-health Charger. The Brute is reachable only through Miniboss.
            EnemyType brute = ChargerType("Brute", 120f);
            brute.bossEnemy = true;
            Miniboss = Build(brute);

            EnemyType gunner = Type("Gunner", Gunner, health: 15, damage: 10, speed: 2f, reach: 6f);
            gunner.gunner_timeBetweenShots = 1.5f;
            gunner.gunner_bulletSpeed = 10f;
            gunner.gunner_range = 8f;
            // The Gunner's weapon and bullet are new assets made here. The bullet's object is the
            // shared Prefabs.Bullet, and each shot hits at most one enemy.
            gunner.gunner_weaponEquipped = GameAssets.Create<WeaponType>("Gunner Blaster");
            gunner.gunner_weaponEquipped.name = "Gunner Blaster";
            gunner.gunner_weaponEquipped.bulletType = GameAssets.Create<BulletType>("Gunner Bullet");
            gunner.gunner_weaponEquipped.bulletType.bulletObject = Prefabs.Bullet;
            gunner.gunner_weaponEquipped.enemyHitCount = 1;
            Prefab[Gunner] = Build(gunner);

            Prefab[Boss] = Build(BossType());
            // Prefabs.BuildBossFight leaves the spawner's enemyTypes empty because no enemy
            // prefabs exist yet at that point. It is filled here, so the boss's spawner only calls
            // in Grunts.
            Set(Prefabs.BossEnemySpawner.GetComponent<script_bossItem_enemySpawner>(), "enemyTypes", new[] { Prefab[Melee] });
        }

        /// <summary>The boss: three phases by health (single shots, rapid fire, sweeping fire), throwing grenades and calling in enemies.</summary>
        static EnemyType BossType()
        {
            // The boss overrides the defaults from Type: 20 cash drops at a 100 chance instead of
            // 2 at 50, and 200 experience instead of 10.
            EnemyType boss = Type("General Gunk", Boss, health: 300, damage: 20, speed: 1.5f, reach: 3f);
            boss.bossNewPhaseSound = GameAssets.Clip("new phase");
            boss.cashChance = 100f;
            boss.cashNumberToSpawn = 20;
            boss.experience = 200;
            WeaponType gun = GameAssets.Create<WeaponType>("Boss Gun");
            gun.name = "Boss Gun"; gun.damage = 10f; gun.bulletTimeAlive = 3f; gun.bulletSpeed = 10f; gun.bulletsPerShot = 1; gun.enemyHitCount = 1;
            gun.accuracyOffset = 25f; gun.bulletType = GameAssets.Create<BulletType>("Boss Bullet");
            gun.bulletType.bulletObject = Prefabs.Bullet;
            // Each call makes a new BossPhase asset, and all of them share the one gun. The second
            // and third phases both use the action "BossRapidFire", so the " sweeping" suffix is
            // what gives them different asset names.
            BossPhase Phase(string action, bool sweeping, Color color, GameObject sideItem)
            {
                var phase = GameAssets.Create<BossPhase>(action + (sweeping ? " sweeping" : ""));
                phase.action = action; phase.weapon = gun; phase.attackDelay = 1.5f; phase.attackDistance = 6f; phase.shotCount = 5; phase.shootDelay = 0.15f;
                phase.sweeping = sweeping; phase.sweepingRate = 3f; phase.sideItems = new[] { sideItem }; phase.sideItemDelays = new[] { 1.5f };
                // These textures are blank and carry only a name, so each phase gets its own
                // Texture objects with the same names.
                Texture T(string n) => new Texture { name = n };
                phase.animation_down = T("boss down"); phase.animation_front = T("boss front"); phase.animation_back = T("boss back");
                phase.animation_windUp = new[] { T("boss wind up") };
                phase.animation_attack_front = new[] { T("boss attack front 1"), T("boss attack front 2") };
                phase.animation_attack_side = new[] { T("boss attack side 1"), T("boss attack side 2") };
                phase.animation_attack_back = new[] { T("boss attack back 1"), T("boss attack back 2") };
                phase.shootSound = GameAssets.Clip("boss shot"); phase.healthbar_color = color; phase.knockbackOnStart = 10f;
                return phase;
            }
            // The phases keep this array order. The first and third throw Prefabs.BossGrenade, the
            // second calls in enemies through Prefabs.BossEnemySpawner, and only the third sweeps.
            // Each side item comes 1.5 seconds after the last.
            boss.bossPhases = new[]
            {
                Phase("BossSingleShot", false, new Color(0.9f, 0.8f, 0.2f), Prefabs.BossGrenade),
                Phase("BossRapidFire", false, new Color(0.9f, 0.5f, 0.1f), Prefabs.BossEnemySpawner),
                Phase("BossRapidFire", true, new Color(0.9f, 0.1f, 0.1f), Prefabs.BossGrenade),
            };
            return boss;
        }

        static EnemyType ChargerType(string name, float health)
        {
            EnemyType t = Type(name, Charger, health, damage: 20, speed: 2f, reach: 1f);
            t.charger_chargeSpeed = 12f;
            t.charger_chargeCooldownTime = 2f;
            t.charger_stunTime = 2f;
            t.charger_maxChargeTime = 2f;
            return t;
        }

        /// <summary>
        /// Type creates an EnemyType with shared defaults and derives its art names from the type's
        /// name. For "Grunt" that gives the materials "Grunt 1", "Grunt 2" and "Grunt hit", and the
        /// remains "Grunt remains 1" and "Grunt remains 2".
        /// </summary>
        static EnemyType Type(string name, int behavior, float health, float damage, float speed, float reach)
        {
            var t = GameAssets.Create<EnemyType>(name);
            t.name = name; t.behavior = behavior; t.health = health; t.damage = damage; t.speed = speed; t.distanceBeforeAttack = reach;
            t.spawnWeight = 1f; t.experience = 10; t.knockback = 5f; t.aiUpdateSpeed = 0.25f; t.cashChance = 50f; t.cashNumberToSpawn = 2;
            t.cameraShakeWhenHit = 0.2f; t.hitSoundType = 0;
            t.spriteMat = new[] { GameAssets.Mat(name + " 1"), GameAssets.Mat(name + " 2") };
            t.hitSpriteMat = GameAssets.Mat(name + " hit");
            t.deathObject = new[] { DeathObject(name + " remains 1"), DeathObject(name + " remains 2") };
            // TryAdd keeps the first type registered for a behaviour. A later type with the same
            // behaviour is still returned but is not registered.
            GameAssets.Enemies.TryAdd(behavior, t);
            return t;
        }

        /// <summary>
        /// Remains are prefabs of their own under Prefabs.Root, so they stay inactive like the
        /// others. Each enemy type gets two of them.
        /// </summary>
        static GameObject DeathObject(string name)
        {
            var remains = Obj(name, Prefabs.Root);
            remains.AddComponent<script_deathObject>();
            New<SpriteRenderer>("Remains Sprite", remains.transform);
            return remains;
        }

        /// <summary>
        /// Build assembles the prefab root with its collider, agent, body and sounds. The sprite,
        /// the optional looks and the stun display sit beneath it as children.
        /// </summary>
        static GameObject Build(EnemyType type)
        {
            GameObject enemy = Obj(type.name, Prefabs.Root);
            enemy.tag = "Enemy";
            var script = enemy.AddComponent<script_enemy>();
            // The box is centred 0.25 up so that it sits on the ground instead of half beneath it.
            enemy.AddComponent<BoxCollider>().center = new Vector3(0, 0.25f, 0);
            enemy.AddComponent<NavMeshAgent>();
            enemy.AddComponent<Rigidbody>();
            // The root gets two separate AudioSources, one added after the other.
            enemy.AddComponent<AudioSource>();
            enemy.AddComponent<AudioSource>();
            // Each elemental effect is a child named like the script field it fills, for example
            // "particle_onFire".
            foreach (string particle in new[] { "particle_onFire", "particle_onIce", "particle_onAcid" })
                Set(script, particle, New<VisualEffect>(particle, enemy.transform));
            // The makeover lips and haircut are children that start inactive and are stored in the
            // script fields named here.
            foreach (var (field, name) in new[] { ("sprite_makeoverLips", "Makeover Lips"), ("sprite_haircut", "Haircut") })
            {
                GameObject look = Obj(name, enemy.transform);
                look.SetActive(false);
                Set(script, field, look);
            }

            // The sprite child carries script_lockRotation and the Animator, so it is the sprite,
            // not the root, that turns and animates.
            GameObject sprite = Obj("Enemy Sprite", enemy.transform);
            sprite.AddComponent<script_lockRotation>().spriteRenderer = sprite;
            New<SpriteRenderer>("Sprite", sprite.transform);
            sprite.AddComponent<Animator>();

            script.parent = enemy;
            script.spriteRenderer = sprite;
            script.spriteYOffset = 0.5f;
            script.enemyType = type;
            script.bloodSplatter = Prefabs.BloodSplatter;
            Set(script, "cashObject", Prefabs.Cash);

            // The charger's stars, spinning over its head while it is stunned (saved inactive: chargerStun shows them).
            var stunned = New<script_stunnedObject>("Stunned", enemy.transform);
            // The stars follow the enemy root at 1.2 units up. The ring spins at 180, and the two
            // stars turn at 90 and -120, the minus sign reversing the second one.
            stunned.parent = enemy;
            stunned.parentYOffset = 1.2f;
            stunned.spinSpeed = 180f;
            stunned.ring = New<SpriteRenderer>("Ring", stunned.transform).gameObject;
            stunned.stars = new[] { New<SpriteRenderer>("Star 1", stunned.transform).gameObject, New<SpriteRenderer>("Star 2", stunned.transform).gameObject };
            stunned.starSpeed = new[] { 90f, -120f };
            script.stunnedObject = stunned.gameObject;
            stunned.gameObject.SetActive(false);
            return enemy;
        }
    }
}
