/*
 * Plays levels through GameTest and checks the player's forms: the creature's walking, attacks,
 * flying, turrets, regeneration and death, the switches between creature and robot, the robot's
 * aiming and shooting, the aircraft, and hoof and rifle damage with effects and camera shake. Play
 * starts a level, and Run feeds axes, button presses and method calls and advances time with wait.
 * The asserts then read component state on objects found by name. The timings are tied to the
 * waits: a 3.1 second wait clears the transformation cooldown and a 1.1 second wait lets the
 * transformation finish, so changing either breaks the later steps.
 */
using FENRARA;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PlayerTests : GameTest
    {
        /// <summary>
        /// Looked up anew on each use, so it follows whichever level Play has loaded.
        /// </summary>
        static DeerControllers Deer => Named("Deer").GetComponent<DeerControllers>();

        [Fact]
        public void CreatureWalksAttacksAndFlies()
        {
            Play(1);
            // One second of full Vertical input moves the deer about 10 units along z.
            Run("axis Vertical 1", "wait 1", "axis Vertical 0");
            Assert.InRange(Deer.transform.position.z, 9, 11);
            Animator animator = Deer.GetComponent<Animator>();
            foreach (string trigger in new[] { "Attack", "Jump", "BackAttack" })
            {
                // Each trigger is checked against the Animator's state name after a short wait.
                Run("press " + trigger, "wait 0.02");
                Assert.Equal(trigger, animator.state);
            }
            // FlyBtnPress toggles the state, first to flying and then back to normal.
            Run("call DeerControllers.FlyBtnPress");
            Assert.Equal(DeerState.flying, Deer.curState);
            Run("wait 0.5", "call DeerControllers.FlyBtnPress");
            Assert.Equal(DeerState.normal, Deer.curState);
        }

        [Fact]
        public void CreatureTurretsFireTogetherAtTheirRateAndOverheat()
        {
            Play(2);
            Run("call DeerControllers.Shoot true", "wait 1");
            Turret[] turrets = { Named("TurretLeft").GetComponent<Turret>(), Named("TurretRight").GetComponent<Turret>() };
            // A shot every fifth or sixth step at 0.08 heat each, less 0.3 per second of cooling.
            Assert.All(turrets, t => Assert.InRange(t.coolDown, 0.3f, 0.6f));
            // Three seconds without shooting bring the heat under 0.01, since at 0.3 per second
            // even 0.6 clears in two seconds.
            Run("call DeerControllers.Shoot false", "wait 3");
            Assert.All(turrets, t => Assert.True(t.coolDown < 0.01f));
            // Overheated at 1, a turret holds fire until it has cooled down.
            Play(1);
            // In level 1, four seconds of firing drive the left turret to overheat, and its heat
            // is then checked to lie between 0.3 and 1.
            Run("call DeerControllers.Shoot true", "wait 4");
            Assert.InRange(Named("TurretLeft").GetComponent<Turret>().coolDown, 0.3f, 1);
        }

        [Fact]
        public void CreatureRegeneratesAndItsDeathLosesTheLevel()
        {
            Play(1);
            Health health = Deer.GetComponent<Health>();
            // From 50, one second of regeneration gives about 52, which is near 2 health per
            // second.
            health.CurrentHealth = 50;
            Run("wait 1");
            Assert.InRange(health.CurrentHealth, 51.9f, 52.1f);
            // 60 damage on about 52 health kills the deer and sets GameStatus to Loose.
            health.TakeDamage(60);
            Assert.Equal("Loose", GameManager.Instance.GameStatus);
            // After death, Vertical input has no effect: moveSpeed is 0 and the LevelFailed panel
            // is shown.
            Run("axis Vertical 1", "wait 2");
            Assert.True(Named("LevelFailed").activeSelf);
            Assert.Equal(0, Deer.moveSpeed);

            // The rewarded video revives the deer at 100 health, and it ends beyond z 5.
            Run("call LevelManager.showRewardedVideo", "wait 0.5");
            Assert.Equal(100, health.CurrentHealth);
            Assert.True(Deer.transform.position.z > 5);
        }

        [Fact]
        public void TransformationSwapsFormsAfterItsCooldown()
        {
            Play(1);
            Character character = Character.Instance;
            // Before the cooldown has passed the call does nothing, and the deer stays active.
            Run("call Character.ChangeToCarTransfomer 1");
            Assert.True(Named("Deer").activeSelf);
            // Once the cooldown has passed, the deer, the robot and the creature UI are hidden
            // while the car transformation plays its Transforming sound.
            Run("wait 3.1", "call Character.ChangeToCarTransfomer 1");
            Assert.False(Named("Deer").activeSelf || Named("Robot").activeSelf || Named("CreatureUI").activeSelf);
            Assert.True(Named("CarTransformation").activeSelf);
            Assert.Equal("Transforming", Named("SoundManager").GetComponent<AudioSource>().lastPlayed.name);

            // When the transformation ends, the robot is the target of both character.map and the
            // camera, whose target is the robot's CamPoint child.
            Run("wait 1.1");
            Assert.True(Named("Robot").activeSelf && Named("RobotUI").activeSelf);
            Assert.False(Named("CarTransformation").activeSelf);
            Assert.Equal("Normal", CameraManager.singelton.curState);
            Assert.Same(Named("Robot"), character.map.m_Target);
            Assert.Equal("CamPoint", character.Cam.target.name);
            Assert.Same(Named("Robot").transform, character.Cam.target.parent);

            // The way back also waits out the cooldown, and it ends with the deer active and the
            // camera in the Truck state.
            Run("call Character.ChangeToUniconTransfomer 0");
            Assert.False(Named("UnicornTransformation").activeSelf);
            Run("wait 3.1", "call Character.ChangeToUniconTransfomer 0", "wait 1.1");
            Assert.True(Named("Deer").activeSelf);
            Assert.Equal("Truck", CameraManager.singelton.curState);
        }

        [Fact]
        public void RobotWalksAimsAndShootsWhatItAimsAt()
        {
            Play(1);
            // Reaching the robot needs the same cooldown wait and transformation wait as above.
            Run("wait 3.1", "call Character.ChangeToCarTransfomer 1", "wait 1.1");
            Vector3 start = Named("Robot").transform.position;
            Run("axis Vertical 1", "wait 0.5", "axis Vertical 0");
            Assert.True(Named("Robot").transform.position.z > start.z + 1);

            // Holding Aim switches the camera to Aiming and shows the fire button, and holding
            // Fire for a second damages the tower.
            Run("hold Aim 1", "wait 0.1");
            Assert.Equal("Aiming", CameraManager.singelton.curState);
            Assert.True(Named("FireButton").activeSelf);
            Health tower = Named("Tower").GetComponent<Health>();
            Run("hold Fire 1", "wait 1");
            Assert.True(tower.CurrentHealth < 100);
            Run("hold Aim 0", "hold Fire 0", "wait 0.1");
            Assert.Equal("Normal", CameraManager.singelton.curState);
            Assert.False(Named("FireButton").activeSelf);
        }

        [Fact]
        public void AircraftHealsHoldsTheCameraSteersAndCanLose()
        {
            Play(1);
            Character.Instance.myHealth.CurrentHealth = 50;
            // With the aircraft active for 1.05 seconds, health rises from 50 to 56, the camera is
            // held and the crosshair is hidden.
            Run("setactive AirCraft 1", "wait 1.05");
            Assert.Equal(56, Character.Instance.myHealth.CurrentHealth);
            Assert.True(CameraManager.singelton.holdCamera);
            Assert.False(Named("Crosshair").activeSelf);

            Transform plane = Named("AirCraft").transform;
            Vector3 start = plane.position;
            // Horizontal input turns the plane past 1 degree of yaw and moves it more than 1 unit.
            Run("axis Horizontal 1", "wait 1", "axis Horizontal 0");
            Assert.True(plane.eulerAngles.y > 1);
            Assert.True(Vector3.Distance(start, plane.position) > 1);

            // Turning the aircraft off releases the camera and shows the crosshair again.
            Run("setactive AirCraft 0");
            Assert.False(CameraManager.singelton.holdCamera);
            Assert.True(Named("Crosshair").activeSelf);

            Run("setactive AirCraft 1");
            // Destroying the aircraft with 100 damage also releases the camera and loses the
            // level.
            plane.GetComponent<Health>().TakeDamage(100);
            Assert.False(CameraManager.singelton.holdCamera);
            Assert.Equal("Loose", GameManager.Instance.GameStatus);
        }

        [Fact]
        public void HoovesRifleEffectsAndShake()
        {
            Play(1);
            Health tower = Named("Tower").GetComponent<Health>();
            // At z 27.5 the tower is in reach of the front attack, and one hit leaves it at 50.
            Deer.transform.position = new Vector3(0, 0, 27.5f);
            Run("call HorseAttacks.FrontAttack", "wait 0.04");
            Assert.Equal(50, tower.CurrentHealth);
            // Cancelling between hits lets the second FrontAttack land, and the kill counts as one
            // objective.
            Run("call HorseAttacks.CancelFrontAttack", "wait 0.04", "call HorseAttacks.FrontAttack", "wait 0.04");
            Assert.True(tower.isDead);
            Assert.Equal(1, LevelManager.Instance.Objectives);

            Play(3);
            Weapons rifle = Find<Weapons>();
            tower = Named("FortressTower").GetComponent<Health>();
            // A rifle shot along +z takes the fortress tower to 80 and plays the shoot effect with
            // a lifetime multiplier near 0.265.
            Run("call Weapons.Shoot 0,0,1");
            Assert.Equal(80, tower.CurrentHealth);
            Assert.True(rifle.shootEffect.isPlaying);
            Assert.InRange(rifle.shootEffect.main.startLifetimeMultiplier, 0.26f, 0.27f);

            ParticleSystem effect = EffectsManager.Instance.blastEffect;
            // PlayEffect swaps the ref for an instance other than blastEffect, active and placed
            // at the given point, and StopEffect stops that instance.
            EffectsManager.Instance.PlayEffect(ref effect, Vector3.one);
            Assert.NotSame(EffectsManager.Instance.blastEffect, effect);
            Assert.True(effect.isPlaying && effect.gameObject.activeInHierarchy);
            Assert.Equal(Vector3.one, effect.transform.position);
            EffectsManager.Instance.StopEffect(ref effect);
            Assert.False(effect.isPlaying);

            Transform camera = Camera.main.transform;
            // A jump shakes the camera off its local origin, and two seconds later it has settled
            // back within 0.01.
            Run("press Jump", "wait 0.1");
            Assert.NotEqual(Vector3.zero, camera.localPosition);
            Run("wait 2");
            Assert.True(camera.localPosition.magnitude < 0.01f);
        }
    }
}
