using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's scene, time and saves are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the scene that example/ builds and plays it with the program's own commands.
public class Tests {
	StringWriter output = new StringWriter();

	public Tests(){
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
		Screen.width = 640;
		Screen.height = 1136;
		Console.SetOut(output);
	}

	// A later launch: the title screen first.
	void Launch(int swords = 1){
		PlayerPrefs.SetInt("firstPlay", 1);
		PlayerPrefs.SetInt("swords", swords);
		Program.Build();
	}

	static void Run(params string[] commands){
		foreach (var c in commands) Program.Run(c);
	}

	static GameObject Obj(string name){
		return Engine.objects.First(o => o.name == name);
	}

	static T Get<T>(string name){
		return Obj(name).GetComponent<T>();
	}

	static string Text(string name){
		return Get<Text>(name).text;
	}

	static string Sprite(string name){
		return Obj(name).GetComponent<Image>()?.sprite.name ?? Get<SpriteRenderer>(name).sprite.name;
	}

	static GameMainManager Main { get { return Get<GameMainManager>("GameMain"); } }
	static PlayerController Player { get { return Get<PlayerController>("Player"); } }
	static float Y(string name){ return Obj(name).transform.position.y; }

	// Start after 0.8 s, land, climb: the scene's path to the goal that misses the shots.
	static void Climb(string landing){
		Run("click play", "wait 0.8", "click start", "wait " + landing);
		for (int i = 0; i < 15 && Main.is_game_start; i++) Run("hold 0.4");
	}

	int Count(string line){
		return output.ToString().Split('\n').Count(l => l.Trim() == line);
	}

	static void Reload(){
		PlayerPrefs.path = PlayerPrefs.path;
	}

	[Fact]
	public void FirstLaunchResetsSavesAndPlaysTheOpeningThenLaterLaunchesOpenTheTitle(){
		PlayerPrefs.SetInt("swords", 5);
		PlayerPrefs.SetInt("EXP", 40);
		PlayerPrefs.SetFloat("bestTime", 3);
		PlayerPrefs.Save();
		Program.Build();
		Reload();
		Assert.Equal(new[] { 0, 0, 1 }, new[] { PlayerPrefs.GetInt("swords", -1), PlayerPrefs.GetInt("EXP", -1), PlayerPrefs.GetInt("firstPlay", 0) });
		Assert.Equal(0f, PlayerPrefs.GetFloat("bestTime", -1));
		Assert.Equal(5.68f, Camera.main.orthographicSize, 3);
		Assert.True(Obj("Opening").activeSelf);
		Assert.False(Obj("Title").activeSelf);
		Program.Build();
		Assert.True(Obj("Title").activeSelf);
		Assert.False(Obj("Opening").activeSelf);
	}

	[Fact]
	public void OpeningTapsTalkChangeFacesAndEndAtTheTitle(){
		Program.Build();
		Run(Enumerable.Repeat("tap", 15).ToArray());
		Assert.Equal("talk 14", Sprite("box 0"));
		Assert.Equal("talk 13", Sprite("box 1"));
		Assert.Equal("story face 1", Sprite("story face"));
		Assert.Equal(2, Get<Animator>("figure").speed);
		Run(Enumerable.Repeat("tap", 5).ToArray());
		Assert.Equal("story face 2", Sprite("story face"));
		Assert.Equal(1, Get<Animator>("figure").speed);
		Run("tap", "tap");
		Assert.Equal("story face 3", Sprite("story face"));
		Assert.Equal(22, Count("[sound] talk"));
		Run("wait 4");
		Assert.False(Obj("figure").activeSelf);
		Run("tap");
		Assert.False(Obj("Title").activeSelf);
		Run("tap");
		Assert.True(Obj("Title").activeSelf);
		Assert.False(Obj("Opening").activeSelf);
	}

	[Fact]
	public void TitleButtonsClickOpenTheOfferWallAndStartAPlaySession(){
		Launch();
		Run("click wall");
		Assert.Contains("GameFeatAppController.show(com.unity3d.player.UnityPlayer.currentActivity)", output.ToString());
		Run("click play");
		Assert.Equal(2, Count("[sound] click"));
		Assert.False(Obj("Title").activeSelf);
		Assert.True(Obj("start").activeInHierarchy);
	}

	[Fact]
	public void PlaySessionFallsToTheTreasureClimbsToTheGoalAndOpensAgainReset(){
		Launch();
		Climb("4.5");
		Assert.Equal(1, Count("[sound] treasure get"));
		Assert.Equal(1, Count("[sound] goal"));
		Assert.True(Main.is_game_clear);
		Assert.Same(Obj("Player").transform, Obj("treasure").transform.parent);
		float time = Main.game_timer;
		Assert.Equal(((int)time).ToString(), Text("seconds"));
		Assert.Equal(((int)(time % 1 * 100)).ToString("00"), Text("hundredths"));
		Assert.True(Obj("Result").activeSelf);
		Run("click retry");
		Assert.Equal(new[] { "0", "0" }, new[] { Text("seconds"), Text("hundredths") });
		Assert.True(Obj("start").activeInHierarchy);
		Assert.Equal(2, Y("Player"));
		Assert.Equal(-4.8f, Y("treasure"));
		Assert.All(Main.enemy, e => Assert.True(e.activeSelf));
	}

	[Fact]
	public void AnEnemyHitEndsTheRunWithTimeFrozenAndTheTreasureDropped(){
		Launch();
		Climb("3.8");
		Assert.Equal(1, Count("[sound] treasure get"));
		Assert.Equal(1, Count("[sound] damage"));
		Assert.Equal("face hurt", Sprite("head"));
		Assert.Null(Obj("treasure").transform.parent);
		Assert.False(Player.is_treasure_get);
		var timer = Text("seconds") + Text("hundredths");
		float y = Y("Player");
		Run("wait 1");
		Assert.Equal(timer, Text("seconds") + Text("hundredths"));
		Assert.Equal(y, Y("Player"));
		Assert.Equal("--", Text("clear seconds"));
	}

	[Fact]
	public void JumpLaunchesAt443HalvedOnceOnReleaseAndFallSpeedsUpToTwo(){
		Launch();
		Run("click play", "wait 0.8", "click start");
		Program.Frame();
		Assert.Equal(-4.9f / 60, Get<Rigidbody2D>("Player").velocity.y, 4);
		Run("wait 1");
		Assert.Equal(-2f, Get<Rigidbody2D>("Player").velocity.y, 4);
		Run("wait 3.5");
		Engine.Press();
		Program.Frame();
		Assert.Equal(4.427f, Get<Rigidbody2D>("Player").velocity.y, 3);
		Engine.Release();
		Program.Frame();
		Engine.Release();
		Program.Frame();
		Assert.Equal(PlayerController.STEP.JUMP, Player.step);
		Assert.Equal(2.214f, Get<Rigidbody2D>("Player").velocity.y, 3);
	}

	[Fact]
	public void GroundPicksTheTreasureUpWithOneSoundAndTheGoalWithoutItSendsBackDown(){
		Launch();
		Run("click play", "wait 0.8", "click start", "wait 4.5", "tap", "wait 1");
		Assert.Equal(PlayerController.STEP.STAY, Player.step);
		Assert.Equal(1, Count("[sound] treasure get"));
		Launch();
		Run("click play", "click start");
		Obj("Player").transform.position = new Vector3(0, 5.75f, 0);
		Program.Frame();
		Assert.Equal(5.2f, Y("Player"), 1);
		Assert.Equal(PlayerController.STEP.FALL, Player.step);
		Assert.False(Obj("Result").activeSelf);
	}

	[Fact]
	public void TheTimerStopsAt99999(){
		Launch();
		Run("click play", "click start");
		Main.game_timer = 999.98f;
		Program.Frame();
		Assert.Equal(999.99f, Main.game_timer);
		Assert.Equal("999", Text("seconds"));
		Assert.False(Main.is_game_start);
		Assert.Equal("--", Text("clear seconds"));
	}

	[Fact]
	public void ArchersAndMagiciansShootWithinSightAcrossTheTowerAndShotsEndPastFive(){
		Launch();
		Run("click play");
		Obj("Player").transform.position = new Vector3(0, 2.9f, 0);
		var arrow = Shot("arrow");
		var fireball = Shot("fireball");
		Assert.Equal(new[] { -2f, 4.2f }, new[] { fireball.transform.position.x, fireball.transform.position.y });
		Program.Frame();
		Assert.Equal(-3, arrow.GetComponent<Rigidbody2D>().velocity.x);
		Assert.Equal(1, arrow.transform.localScale.x);
		Assert.Equal(3, fireball.GetComponent<Rigidbody2D>().velocity.x);
		Assert.Equal(-1, fireball.transform.localScale.x);
		Assert.InRange(fireball.GetComponent<Rigidbody2D>().velocity.y, -1, 1);
		Obj("Player").transform.position = new Vector3(0, -1.5f, 0);
		Program.Frame();
		Assert.True(Get<Animator>("archer").GetBool("is_attack"));
		Assert.False(Get<Animator>("magician").GetBool("is_attack"));
		Obj("Player").transform.position = new Vector3(0, 3.1f, 0);
		Program.Frame();
		Assert.False(Get<Animator>("archer").GetBool("is_attack"));
		Assert.True(Get<Animator>("magician").GetBool("is_attack"));
		Run("wait 3");
		Assert.DoesNotContain(arrow, Engine.objects);
		Assert.DoesNotContain(fireball, Engine.objects);
	}

	// Frames until an enemy's shot appears, at most two seconds.
	static GameObject Shot(string name){
		for (int i = 0; i < 120 && !Engine.objects.Any(o => o.name == name); i++) Program.Frame();
		return Obj(name);
	}

	[Fact]
	public void BulletsFromTheLeftAreFlippedAndFlyRightAndHammersSpin(){
		Launch();
		Run("click play");
		float angle = Obj("hammer").transform.rotation.z;
		var arrow = UnityEngine.Object.Instantiate(Get<ArcherController>("archer").bullet, new Vector3(-2, 10, 0), default(Quaternion));
		Run("wait 1");
		Assert.Equal(3, arrow.GetComponent<Rigidbody2D>().velocity.x);
		Assert.Equal(-1, arrow.transform.localScale.x);
		Assert.InRange(Math.Abs(Obj("hammer").transform.rotation.z - angle), 30, 70);
	}

	[Fact]
	public void CameraFollowsWithinItsLimitsAndBackgroundTilesLoop(){
		Launch();
		Run("click play");
		Obj("Player").transform.position = new Vector3(0, 3, 0);
		Run("wait 3");
		Assert.Equal(1, Y("camera"), 3);
		Obj("Player").transform.position = new Vector3(0, 40, 0);
		Run("wait 3");
		Assert.Equal(3.5f, Y("camera"), 3);
		Obj("Player").transform.position = new Vector3(0, -40, 0);
		Run("wait 3");
		Assert.Equal(-6, Y("camera"), 3);
		Assert.Equal(new[] { -22.72f, -11.36f, 0 }, Engine.objects.Where(o => o.name == "background").Select(o => (float)Math.Round(o.transform.position.y, 2)).OrderBy(y => y));
		Screen.width = 768;
		Screen.height = 1024;
		Camera.main.GetComponent<CameraController>().DispAdjust4S();
		Assert.Equal(4.8f, Camera.main.orthographicSize, 3);
	}

	[Fact]
	public void ResultOfTheFirstClearSavesRecordSwordExpAndTitleThenLeadsToTheEnding(){
		Launch(0);
		Climb("4.5");
		Reload();
		Assert.Equal(Main.game_timer, PlayerPrefs.GetFloat("bestTime", 0));
		Assert.Equal(new[] { 1, 10 }, new[] { PlayerPrefs.GetInt("swords", 0), PlayerPrefs.GetInt("EXP", 0) });
		Assert.Equal(Text("seconds") + Text("hundredths"), Text("best seconds") + Text("best hundredths"));
		Assert.Equal(Text("seconds") + Text("hundredths"), Text("clear seconds") + Text("clear hundredths"));
		Assert.True(Obj("NEW RECORD").activeSelf);
		Assert.True(Obj("TITLE GET").activeSelf);
		Assert.False(Obj("title").activeSelf);
		Assert.Equal(1, Count("[ad] interstitial shown"));
		Run("click retry");
		Assert.Equal(1, Count("[ad] interstitial hidden"));
		Assert.False(Obj("NEW RECORD").activeSelf);
		Assert.True(Obj("Opening").activeSelf);
	}

	// One finished run: its clear time, the saves before it.
	void Finish(bool clear, float time, float best, int swords, int exp){
		Launch(swords);
		PlayerPrefs.SetFloat("bestTime", best);
		PlayerPrefs.SetInt("EXP", exp);
		Run("click play");
		Main.is_game_clear = clear;
		Main.game_timer = time;
		Main.GameOver();
		Reload();
	}

	[Fact]
	public void BestTimeIsKeptUntilBeatenAndShownAsDashesWhenThereIsNone(){
		Finish(true, 12.5f, 10.25f, 3, 0);
		Assert.Equal(10.25f, PlayerPrefs.GetFloat("bestTime", 0));
		Assert.Equal("10 25", Text("best seconds") + " " + Text("best hundredths"));
		Assert.False(Obj("NEW RECORD").activeSelf);
		Finish(true, 8.5f, 10.25f, 3, 0);
		Assert.Equal(8.5f, PlayerPrefs.GetFloat("bestTime", 0));
		Assert.True(Obj("NEW RECORD").activeSelf);
		Finish(false, 8.5f, 0, 3, 0);
		Assert.Equal("-- --", Text("best seconds") + " " + Text("best hundredths"));
	}

	[Fact]
	public void SwordsAndExpGrowToTheirCaps(){
		Finish(true, 5, 0, 999999999, 999999990);
		Assert.Equal(999999999, PlayerPrefs.GetInt("swords", 0));
		Assert.Equal(999999990, PlayerPrefs.GetInt("EXP", 0));
		Finish(false, 5, 0, 7, 20);
		Assert.Equal(7, PlayerPrefs.GetInt("swords", 0));
		Assert.Equal(30, PlayerPrefs.GetInt("EXP", 0));
	}

	[Fact]
	public void ATitleThresholdIsMetOnceAndTheEndingOnlyAtTheFirstSword(){
		Finish(true, 5, 0, 9, 0);
		Assert.True(Obj("TITLE GET").activeSelf);
		Assert.True(Obj("title").activeSelf);
		Run("click retry");
		Assert.True(Obj("GameMain").activeSelf);
		Finish(true, 5, 0, 10, 0);
		Assert.False(Obj("TITLE GET").activeSelf);
		Finish(false, 5, 0, 10, 90);
		Assert.True(Obj("TITLE GET").activeSelf);
	}

	[Fact]
	public void EndingTalksChangeFacesAndOpensANewSession(){
		// The opening left midway: the ending still starts from its first line.
		Program.Build();
		Run("tap", "tap", "tap", "click skip", "click play");
		Main.is_game_clear = true;
		Main.GameOver();
		Run("click retry");
		Assert.Equal(new[] { "ending talk 9", "ending talk 4", "story face 0" }, new[] { Sprite("box 0"), Sprite("box 1"), Sprite("story face") });
		Assert.True(Obj("figure").activeInHierarchy);
		string faces = "";
		for (int i = 0; i < 14; i++) {
			Run("tap");
			faces += Sprite("story face").Last();
		}
		Assert.Equal("01332200000033", faces);
		Assert.Equal("ending talk 13", Sprite("box 1"));
		Run("tap");
		Assert.False(Obj("Opening").activeSelf);
		Assert.True(Obj("start").activeInHierarchy);
	}

	[Fact]
	public void ShareButtonsOpenTheirPagesWithTheMessageEscaped(){
		Finish(false, 5, 0, 1, 0);
		Run("click tweet", "click line");
		var urls = output.ToString().Split('\n').Where(l => l.StartsWith("[browser] ")).ToList();
		Assert.Equal(2, urls.Count);
		Assert.StartsWith("[browser] http://twitter.com/intent/tweet?text=%e9%ad%94", urls[0]);
		Assert.StartsWith("[browser] http://line.naver.jp/R/msg/text/?%e9%ad%94", urls[1]);
		Assert.All(urls, u => Assert.EndsWith("+http%3a%2f%2fapp.example%2f+%23%e5%8b%87%e8%80%85%e3%81%ae%e5%89%a3%e3%81%a8%e3%81%a3%e3%81%a6%e3%81%8d%e3%81%a6", u.TrimEnd()));
	}

	[Fact]
	public void AdsActivateAtStartAndOnEveryResume(){
		const string activity = "(com.unity3d.player.UnityPlayer.currentActivity";
		const string gameFeat = "[java] jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin.activateGF" + activity + ", False, True, True)";
		const string goodAd = "[java] ad.goodadcontroller.GoodAdController.showGoodAd";
		Launch();
		Run("pause");
		Assert.Equal(new[] { 1, 0 }, new[] { Count(gameFeat), Count(goodAd + activity + ")") });
		Run("resume", "resume");
		Assert.Equal(new[] { 3, 2 }, new[] { Count(gameFeat), Count(goodAd + activity + ")") });
		GoodAdManager.BindShowGoodAdForFullScreenOnly();
		GoodAdManager.BindShowGoodAdForDialogOnly();
		Assert.Equal(1, Count(goodAd + "ForFullScreenOnly" + activity + ")"));
		Assert.Equal(1, Count(goodAd + "ForDialogOnly" + activity + ")"));
	}
}
