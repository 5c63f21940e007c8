/*
 * Drives each enemy type through levels 1 and 2 and checks it through public state: the patrol's
 * AI state and animation, the soldier's shooting and walking input, the turrets' sight and target,
 * and the deer's health. Each test starts a level with Play, moves the deer by setting its
 * transform, lets time pass with wait commands and then asserts. Deaths are checked to change
 * LevelManager's objective count once, to start effects and sounds, and to remove or break apart
 * the object after a delay.
 */
using FENRARA;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EnemyTests : GameTest
    {
        /// <summary>
        /// Deer and DeerHealth look the object up by name on every read, so they still find the new
        /// deer after Play reloads the scene.
        /// </summary>
        static Transform Deer => Named("Deer").transform;
        static Health DeerHealth => Named("Deer").GetComponent<Health>();

        [Fact]
        public void PatrolRunsChasesShootsAndLetsGo()
        {
            Play(1);
            Patrol patrol = Find<Patrol>();
            Run("wait 0.1");
            Assert.Equal(Patrol.State.Run, patrol.AIState);
            Run("wait 2");
            Assert.Equal(Patrol.State.Run, patrol.AIState);
            Assert.True(patrol.transform.position.z > 50.5f);

            Deer.position = new Vector3(-20, 0, 35);
            // A wait of 0.04 is two frames at the fixed 0.02-second step, enough for the patrol to
            // switch to Chase.
            Run("wait 0.04");
            Assert.Equal(Patrol.State.Chase, patrol.AIState);
            Run("wait 3");
            Assert.Equal(Patrol.State.Attack, patrol.AIState);
            Assert.Equal("Shoot", patrol.GetComponent<Animator>().state);
            Assert.True(DeerHealth.CurrentHealth < 100);

            // Fifteen units behind the attacking patrol the deer is chased again; sent far off, it
            // is let go and the patrol runs on.
            Deer.position = new Vector3(-20, 0, patrol.transform.position.z - 15);
            Run("wait 0.04");
            Assert.Equal(Patrol.State.Chase, patrol.AIState);
            Deer.position = new Vector3(60, 0, 0);
            Run("wait 0.04");
            Assert.Equal(Patrol.State.Run, patrol.AIState);
        }

        [Fact]
        public void PatrolDiesOnceByWeaponTriggerOrByHealth()
        {
            Play(1);
            Patrol patrol = Find<Patrol>();
            // The deer stands 1.5 units behind the patrol in z, where the front attack reaches it.
            Deer.position = patrol.transform.position - new Vector3(0, 0, 1.5f);
            Run("call HorseAttacks.FrontAttack", "wait 0.04");
            Assert.Equal(1, LevelManager.Instance.Objectives);
            Assert.True(Named("DeathSound").GetComponent<AudioSource>().isPlaying);
            Assert.Equal("Death", patrol.GetComponent<Animator>().state);
            // Cancelling and repeating the attack on the dead patrol must not count it a second
            // time.
            Run("call HorseAttacks.CancelFrontAttack", "wait 0.04", "call HorseAttacks.FrontAttack", "wait 0.04");
            Assert.Equal(1, LevelManager.Instance.Objectives);
            Run("wait 5");
            Assert.Null(Find<Patrol>());

            Play(1);
            patrol = Find<Patrol>();
            // Damage alone, with no weapon contact, is the second way to die and counts the same.
            patrol.GetComponent<Health>().TakeDamage(100);
            Assert.Equal(1, LevelManager.Instance.Objectives);
            Assert.False(patrol.bips.activeSelf);
            Assert.True(patrol.deathEffectt.isPlaying);
            Assert.False(patrol.enabled);
            Assert.Null(patrol.transform.parent);

            Play(1);
            patrol = Find<Patrol>();
            // With isObjective off the count ends at 2 instead of the 1 an objective kill leaves.
            patrol.isObjective = false;
            Deer.position = patrol.transform.position - new Vector3(0, 0, 1.5f);
            Run("call HorseAttacks.FrontAttack", "wait 0.04");
            Assert.Equal("Death", patrol.GetComponent<Animator>().state);
            Assert.Equal(2, LevelManager.Instance.Objectives);
        }

        [Fact]
        public void SoldierClosesInShootsAndRagdollsOnDeath()
        {
            Play(2);
            EnemyAIController soldier = Find<EnemyAIController>();
            Run("wait 12");
            Assert.InRange(Vector3.Distance(soldier.transform.position, Deer.position), 4, 6);
            Assert.True(soldier.states.states.isShooting);
            Assert.True(DeerHealth.CurrentHealth < 100);

            // Out of attack range the soldier stops shooting, and stops walking.
            Deer.position = soldier.transform.position + new Vector3(0, 0, 40);
            Run("wait 0.1");
            Assert.False(soldier.states.states.isShooting || soldier.states.states.isAiming);
            Deer.position = soldier.transform.position + new Vector3(0, 0, 15);
            Run("wait 0.1");
            // The precision argument rounds both values to three decimals, so a moveAmount of
            // 0.9996 still passes.
            Assert.Equal(1, soldier.states.inp.moveAmount, 3);
            Deer.position = soldier.transform.position + new Vector3(0, 0, 40);
            Run("wait 0.1");
            Assert.Equal(0, soldier.states.inp.moveAmount);

            // A flyer with no death particle still drops its weapon.
            soldier.canFly = true;
            soldier.deathEffectt = null;
            // The gun is taken before the kill because dying detaches it from the soldier.
            Transform gun = soldier.states.weaponManager.curWeapon.wHook.transform;
            soldier.GetComponent<Health>().TakeDamage(100);
            Assert.True(soldier.states.states.isDead);
            Assert.False(soldier.GetComponent<Rigidbody>().isKinematic);
            Assert.Null(gun.parent);
            Assert.NotNull(gun.GetComponent<Rigidbody>());
            Assert.False(Named("AISoldierGunLaser").activeSelf);
            // The soldier's death leaves objectives at 0, and 2.1 seconds later the level-complete
            // panel is up.
            Assert.Equal(0, LevelManager.Instance.Objectives);
            Run("wait 2.1");
            Assert.True(Named("LevelComplete").activeSelf);
        }

        [Fact]
        public void TurretsSightAimFireAndEnemyTurretFallsApart()
        {
            Play(2);
            AITurretHandler handler = Find<AITurretHandler>();
            Run("wait 1");
            Assert.True(handler.targetInsight);
            Assert.True(handler.turret.coolDown > 0);
            AutoAimTurret auto = Find<AutoAimTurret>();
            Assert.True(auto.targetInsight);
            // An enemy leaving that is not the tracked one keeps the target.
            object tracked = Show("AutoAimTurret.target");
            // Whichever of the truck and the soldier is not the tracked target is sent 500 units
            // away; Assert.Same then checks that the very same target object remains.
            Named(tracked == Named("MonsterTruck").transform ? "AISoldier" : "MonsterTruck").transform.position = new Vector3(0, 0, 500);
            Run("wait 0.04");
            Assert.True(auto.targetInsight);
            Assert.Same(tracked, Show("AutoAimTurret.target"));
            // So does the enemy turret's, when the creature leaves after the aircraft came in.
            Named("AirCraft").transform.position = handler.transform.position + new Vector3(0, 5, 0);
            // The aircraft is set 5 units above the enemy turret before being switched on with
            // setactive, then the deer is sent 200 units back.
            Run("setactive AirCraft 1", "wait 0.04");
            Deer.position = new Vector3(0, 0, -200);
            Run("wait 0.04");
            Assert.True(handler.targetInsight);

            // As with the soldier's gun, it is read before the damage that unparents it.
            Transform gun = handler.turret.gun;
            handler.GetComponent<Health>().TakeDamage(50);
            Assert.Null(gun.parent);
            Assert.NotNull(gun.GetComponent<Rigidbody>());
            Assert.True(EffectsManager.Instance.blastEffect.isPlaying);
            Assert.Equal("Blast", Named("SoundManager").GetComponent<AudioSource>().lastPlayed.name);
            Run("wait 2.1");
            Assert.DoesNotContain(Engine.objects, o => o.name == "EnemyTurret");

            // Without a root object the turret itself is blown up and removed.
            Play(2);
            handler = Find<AITurretHandler>();
            handler.rootObject = null;
            handler.GetComponent<Health>().TakeDamage(50);
            Assert.True(EffectsManager.Instance.blastEffect.isPlaying);
            Run("wait 2.1");
            Assert.DoesNotContain(Engine.objects, o => o.name == "EnemyTurret");
        }

        [Fact]
        public void TowerCountsOnceAndTruckRamsThenExplodes()
        {
            Play(1);
            // Shooting with true and waiting a second destroys the tower model and counts it once;
            // further damage to the tower leaves the count at 1.
            Run("call DeerControllers.Shoot true", "wait 1");
            Assert.DoesNotContain(Engine.objects, o => o.name == "TowerModel");
            Assert.True(Named("TowerExplosion").GetComponent<ParticleSystem>().isPlaying);
            Assert.Equal(1, LevelManager.Instance.Objectives);
            Named("Tower").GetComponent<Health>().TakeDamage(100);
            Assert.Equal(1, LevelManager.Instance.Objectives);

            Play(2);
            // Vertical is held at -1 for 1.5 seconds and then released; the deer must come out
            // hurt, between 70 and 99 health.
            Run("axis Vertical -1", "wait 1.5", "axis Vertical 0");
            Assert.InRange(DeerHealth.CurrentHealth, 70, 99);
            MonsterTruckAI truck = Find<MonsterTruckAI>();
            truck.GetComponent<Health>().TakeDamage(100);
            Assert.False(truck.GetComponent<RCC_CarControllerV3>().enabled);
            Assert.True(truck.deathEffectt.isPlaying);
            // Just over five seconds after its death the truck object is gone.
            Run("wait 5.1");
            Assert.Null(Find<MonsterTruckAI>());
        }
    }
}
