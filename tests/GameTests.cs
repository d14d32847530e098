/*
 * Plays rounds through Scene's typed commands and checks the results through Status, labels,
 * played clips and found objects. The constructor wipes PlayerPrefs and rebuilds the scene before
 * each test, so no test inherits a best score, currency or objects from another.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// One class, so the tests run one at a time on the engine's static state.
public class GameTests
{
	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		Scene.Build(false);
	}

	static void Run(params string[] commands)
	{
		// A refused command returns text and fails the test.
		foreach (string command in commands)
			Assert.Null(Scene.Run(command));
	}

	static List<AudioClip> Played()
	{
		// This is the same list that Status empties, so a call to Status clears what this returns.
		return SoundPlayer.Instance.GetComponent<AudioSource>().played;
	}

	static int Count<T>()
	{
		return Object.FindObjectsOfType<T>().Length;
	}

	static bool[] Shown()
	{
		GameObject[] items = GGSelect.Instance.selectItems;
		return new bool[] { items[0].activeSelf, items[1].activeSelf, items[2].activeSelf };
	}

	[Fact]
	public void WeaponSelectWrapsBothWays()
	{
		Run("left");
		Assert.Equal(new bool[] { false, false, true }, Shown());
		Run("right");
		Assert.Equal(new bool[] { true, false, false }, Shown());
	}

	[Fact]
	public void ScreensFollowTheTaps()
	{
		// Before play, firing makes no sound and the timer label has no text yet.
		Run("fire", "release", "wait 1");
		Assert.Empty(Played());
		Assert.StartsWith("screen=select item=0 timer= ", Scene.Status());
		Run("next");
		Assert.StartsWith("screen=controls", Scene.Status());
		Run("right", "play", "wait 0.5");
		Assert.StartsWith("screen=game item=1 timer=00:59", Scene.Status());
		Assert.True(GGGame.Instance.gameItems[1].activeSelf && Scene.world.activeSelf);
		Assert.False(GGGame.Instance.gameItems[0].activeSelf);
	}

	[Fact]
	public void WithoutGyroscopeTouchIsEnabled()
	{
		Assert.True(GyroChecker.Instance.gyroLabel.activeSelf);
		Assert.False(GyroChecker.Instance.gyroObject.GetComponent<Collider>().enabled);
		Run("next", "touch", "play");
		Assert.True(GyroChecker.Instance.touchScript.enabled);
		Assert.False(GyroChecker.Instance.gyroScript.enabled);
	}

	[Fact]
	public void GyroscopeTurnsTheCameraUntilQuit()
	{
		Scene.Build(true);
		Assert.False(GyroChecker.Instance.gyroLabel.activeSelf);
		// tilt 0.5 -1 held for 50 frames: with GyroController negating both rates, x turns by -0.5
		// × 57.3 = -28.65 and y by 1 × 57.3.
		Run("next", "gyro", "play", "tilt 0.5 -1", "wait 1");
		Assert.False(GyroChecker.Instance.touchScript.enabled);
		Assert.Equal(-28.65, Scene.cam.transform.eulerAngles.x, 0.1);
		Assert.Equal(57.3, Scene.cam.transform.eulerAngles.y, 0.1);
		Assert.True(Input.gyro.enabled);
		// Quitting is expected to turn the gyroscope off.
		Engine.Quit();
		Assert.False(Input.gyro.enabled);
	}

	[Fact]
	public void RoundEndPaysTheScoreAndKeepsTheBest()
	{
		Run("play", "wait 30.5");
		Assert.Equal("00:29", GGGame.Instance.timerLabel.text);
		GGGame.Instance.AddScore(300);
		// The waits total 60.5 seconds, past the 60 of startLeftTime, so the round ends and pays
		// the 300 score as currency.
		Run("wait 30");
		Assert.StartsWith("screen=over item=0 timer=00:00 score=300 ammo=30 best=300 currency=300", Scene.Status());
		Run("fire", "wait 1");
		Assert.Empty(Played());
		// Rebuilding keeps PlayerPrefs, so a second round scoring 0 must leave best and currency
		// at 300.
		Scene.Build(false);
		Run("play", "wait 61");
		Assert.Equal("300", BestScore.Instance.bestLabel.text);
		Assert.Equal(300, PlayerPrefs.GetInt("Currency"));
	}

	[Fact]
	public void AutomaticSpendsARoundABurstAndReloads()
	{
		UILabel ammo = GGGame.Instance.gameItems[0].GetComponent<Weapon>().ammoLabel;
		Run("play", "fire", "release", "wait 1");
		Assert.Single(Played());
		Assert.Equal("29", ammo.text);
		Run("fire");
		// Polls every 0.02 seconds, for at most 5 seconds, until reload plays; the 31 clips are
		// the first tap's shot, 29 more shots and the reload.
		for (int i = 0; i < 250 && Played()[Played().Count - 1].name != "reload"; i++)
			Run("wait 0.02");
		Assert.Equal(31, Played().Count);
		Played().Clear();
		// The reload clip lasts 1.5 seconds: no shot at 1.4 but a full magazine, then firing
		// resumes within 0.2 more.
		Run("wait 1.4");
		Assert.Empty(Played());
		Assert.Equal("30", ammo.text);
		Run("wait 0.2");
		Assert.Equal("shot", Played()[0].name);
	}

	[Fact]
	public void ShotgunTapFiresAPelletARoundAndScoresOnce()
	{
		// Seeds the spread so the pellets land the same way each run.
		Random.InitState(1);
		Run("right", "play", "fire", "release", "wait 0.02");
		Assert.Equal(6, Count<Bullet>());
		Assert.Equal("6", GGGame.Instance.gameItems[1].GetComponent<Weapon>().ammoLabel.text);
		Run("wait 5");
		Assert.Equal("100", GGGame.Instance.scoreLabel.text);
	}

	[Fact]
	public void LavaGunFiresStraightOnceABurstWithoutAmmo()
	{
		Run("left", "play", "fire", "wait 0.5");
		Bullet[] bullets = Object.FindObjectsOfType<Bullet>();
		Assert.Equal(3, bullets.Length);
		foreach (Bullet bullet in bullets)
		{
			// The muzzle: camera height 1.6 with the shot point 0.5 ahead.
			Vector3 aimed = (bullet.hitPoint - new Vector3(0, 1.6f, 0.5f)).normalized;
			Assert.True((bullet.GetComponent<Rigidbody>().velocity.normalized - aimed).magnitude < 0.001f);
		}
		Assert.Equal("0", GGGame.Instance.gameItems[2].GetComponent<Weapon>().ammoLabel.text);
	}

	[Fact]
	public void AHitSetsFireScoresAndTheTargetRespawns()
	{
		Run("play", "wait 0.02");
		Target target = Object.FindObjectsOfType<Target>()[1];
		target.isEnemy = false;
		Run("fire", "release", "wait 0.5");
		Assert.Same(target.transform, Object.FindObjectsOfType<Fire>()[0].transform.parent);
		Run("wait 4");
		Assert.Equal("-100", GGGame.Instance.scoreLabel.text);
		Assert.False(target.gameObject.activeSelf);
		Run("wait 3");
		Assert.True(target.gameObject.activeSelf);
		Assert.Equal(0, Count<Fire>());
		// After the respawn, the test expects another hit to bring the score from -100 back to 0.
		Run("fire", "release", "wait 4.5");
		Assert.Equal("0", GGGame.Instance.scoreLabel.text);
	}

	[Fact]
	public void GroundShotLeavesAFlatGrowingPuddle()
	{
		// aim 0 30 looks 30 degrees down, so the shot lands on the ground.
		Run("play", "aim 0 30", "fire", "release", "wait 0.5");
		Transform lava = Object.FindObjectsOfType<Bullet>()[0].lavaMesh.transform;
		float grown = lava.localScale.x;
		Run("wait 1");
		// Expects about 0.5 of growth in that second.
		Assert.Equal(grown + 0.5, lava.localScale.x, 0.02);
		Assert.Equal(lava.localScale.x, lava.localScale.z);
		Assert.Equal(0.1f, lava.localScale.y);
		Assert.Equal("slime", Played()[1].name);
		Assert.Equal(2, Played().Count);
		Run("wait 3");
		Assert.Equal(0, Count<Bullet>());
	}

	[Fact]
	public void WalkingIntoABorderPutsThePlayerBack()
	{
		Run("play", "walk 40 0");
		// The wall sits at x 40; the player is expected back at x 30.
		Assert.Equal(30, Scene.player.transform.position.x, 0.01);
	}
}
