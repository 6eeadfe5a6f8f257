// The start: builds the scene as the engine's scene file would, then plays the engine's part
// (frames, taps, buttons, animation events), driven by commands typed on standard input.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Console = System.Console;

public static class Program {
	public const float FRAME = 1 / 60f;
	const float SHOT_CLIP = 1f; //弓・魔法の攻撃アニメ（秒）、終わりに Shot
	const float FIGURE_CLIP = 4f; //オープニングの人物アニメ（秒）、終わりに HideOPplayer
	static Dictionary<string, (GameObject button, System.Action click)> buttons = new Dictionary<string, (GameObject, System.Action)>();
	static Dictionary<Animator, float> clips = new Dictionary<Animator, float>();
	static List<GameObject> screens = new List<GameObject>(), badges = new List<GameObject>();
	static GameObject player;

	public static void Main(){
		Build();
		Show();
		for (string line; (line = Console.ReadLine()) != null;) {
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			Run(line);
			Show();
		}
	}

	/// <summary>
	/// Creates every object the scripts use, fills their fields, runs the load and one frame.
	/// </summary>
	public static void Build(){
		Engine.Reset();
		buttons.Clear();
		clips.Clear();
		screens.Clear();
		badges.Clear();

		// The world: the tower from the ground (top at y -5) to the goal (bottom at y 6).
		var cam = Make("camera", null, 0, 0, -10);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		var camera = cam.AddComponent<CameraController>();
		camera.farTop = Make("far top", null, 0, 3.5f).transform;
		camera.farBottom = Make("far bottom", null, 0, -6).transform;
		for (int i = -1; i <= 1; i++) Make("background", null, 0, i * 11.36f).AddComponent<BgController>();

		player = Make("Player", null, 0, 2);
		player.SetActive(false);
		var pc = player.AddComponent<PlayerController>();
		player.AddComponent<Rigidbody2D>();
		Box(player, 0.6f, 0.6f);
		player.AddComponent<AudioSource>();
		pc.playerHead = Make("head", player);
		pc.playerHead.AddComponent<SpriteRenderer>();
		pc.playerFace = Sprites("face", "normal", "hurt");
		pc.jumpSE = new AudioClip("jump");
		pc.damageSE = new AudioClip("damage");
		camera.target = player.transform;

		var ground = Make("ground", null, 0, -5.5f);
		ground.tag = "Ground";
		Box(ground, 6, 1);
		var treasure = Make("treasure", null, 0, -4.8f);
		treasure.tag = "Treasure";
		treasure.AddComponent<TreasureController>();
		Art(treasure, "treasure");
		var goal = Make("goal", null, 0, 6.5f);
		goal.tag = "Goal";
		Box(goal, 6, 1);

		var arrow = Prefab("arrow", 0.3f, 0.1f);
		arrow.AddComponent<BulletController>();
		var fireball = Prefab("fireball", 0.3f, 0.3f);
		fireball.AddComponent<FireballController>();
		var archer = Make("archer", null, 2.5f, -3);
		archer.AddComponent<ArcherController>().bullet = arrow;
		var magician = Make("magician", null, -2.5f, 3.6f);
		magician.AddComponent<MagicianController>().bullet = fireball;
		var hammer = Make("hammer", null, -1.6f, -0.5f);
		hammer.tag = "Enemy";
		hammer.AddComponent<HammerController>();
		Box(hammer, 0.4f, 0.4f).offset = new Vector2(1.6f, 0); //頭が回る
		foreach (var e in new[] { archer, magician, hammer }) {
			e.SetActive(false);
			Art(e, e.name);
		}
		foreach (var e in new[] { archer, magician }) clips[e.AddComponent<Animator>()] = 0;

		var ads = Make("ads").AddComponent<AdController>();
		Make("good ad").AddComponent<GoodAdManager>();
		var zis = Make("interstitial");
		zis.AddComponent<ZucksAdStartShowInterstitial>();

		// The screens.
		var init = Canvas<InitManager>("Init");
		var op = Canvas<OpeningManager>("Opening");
		var title = Canvas<TitleManager>("Title");
		var main = Canvas<GameMainManager>("GameMain");
		var result = Canvas<ResultManager>("Result");
		init.opScene = op;
		init.titleManager = title;

		op.titleScene = title;
		op.gameMain = main;
		op.opText = new[] { Picture("box 0", op), Picture("box 1", op) };
		op.talkText = Sprites("talk", Names(23));
		op.text_order = Enumerable.Range(0, 23).Select(i => i % 2).ToArray();
		op.edTalkText = Sprites("ending talk", Names(14));
		op.ed_text_order = Enumerable.Range(0, 14).Select(i => i % 2).ToArray();
		op.playerHead = Picture("story face", op);
		op.playerFaces = Sprites("story face", Names(4));
		var figure = Picture("figure", op);
		figure.sprite = new Sprite("figure");
		op.opPlayer = figure.gameObject;
		op.opPlayer.AddComponent<OpeningPlayerController>();
		clips[op.opPlayer.AddComponent<Animator>()] = 0;
		op.talkSE = new AudioClip("talk");
		op.audioSE = op.gameObject.AddComponent<AudioSource>();
		Button("skip", op, op.OnClickTitle);

		title.gameMain = main;
		title.swordTitles = new[] { 1, 10, 100, 1000 };
		title.expTitles = new[] { 100, 1000, 10000 };
		Button("play", title, title.OnClickGameMain);
		Button("wall", title, ads.showGFwall);

		main.resultScene = result;
		main.player = player;
		main.timerText = Label("seconds", main);
		main.timer2 = Label("hundredths", main);
		main.startButton = Button("start", main, main.startGame);
		main.treasureGetSE = new AudioClip("treasure get");
		main.goalSE = new AudioClip("goal");
		main.audioSE = main.gameObject.AddComponent<AudioSource>();
		main.enemy = new[] { archer, magician, hammer };
		pc.gameMainCanvas = main;

		result.titleScene = title;
		result.gameMain = main;
		result.initManager = init;
		result.openingManager = op;
		result.ZISobj = zis;
		result.clearTimeText = Label("clear seconds", result);
		result.clearTimeText2 = Label("clear hundredths", result);
		result.bestTimeText = Label("best seconds", result);
		result.bestTimeText2 = Label("best hundredths", result);
		result.newRecordImg = Badge("NEW RECORD", result);
		result.aTitleGet = Badge("TITLE GET", result);
		Button("retry", result, result.OnClickGameMain);
		result.titleBtn = Button("title", result, result.OnClickTitle);
		Button("tweet", result, result.TweetBtn);
		Button("line", result, result.LineBtn);

		foreach (var s in screens) s.SetActive(s == init.gameObject);
		Engine.Load();
		Frame();
	}

	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0){
		var o = new GameObject(name);
		if (parent != null) o.transform.parent = parent.transform;
		o.transform.localPosition = new Vector3(x, y, z);
		return o;
	}

	static T Canvas<T>(string name) where T : MonoBehaviour, new() {
		var o = Make(name);
		screens.Add(o);
		return o.AddComponent<T>();
	}

	static BoxCollider2D Box(GameObject o, float w, float h){
		var box = o.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		return box;
	}

	// An enemy's shot: out of the scene, so it never runs; Instantiate copies it.
	static GameObject Prefab(string name, float w, float h){
		var o = Make(name);
		Engine.objects.Remove(o);
		o.tag = "Enemy";
		o.AddComponent<Rigidbody2D>();
		Box(o, w, h);
		Art(o, name);
		return o;
	}

	static void Art(GameObject o, string sprite){
		o.AddComponent<SpriteRenderer>().sprite = new Sprite(sprite);
	}

	static string[] Names(int n){
		return Enumerable.Range(0, n).Select(i => i.ToString()).ToArray();
	}

	static Sprite[] Sprites(string what, params string[] names){
		return names.Select(n => new Sprite(what + " " + n)).ToArray();
	}

	static Text Label(string name, Component screen){
		return Make(name, screen.gameObject).AddComponent<Text>();
	}

	static Image Picture(string name, Component screen){
		return Make(name, screen.gameObject).AddComponent<Image>();
	}

	static GameObject Badge(string name, Component screen){
		var o = Make(name, screen.gameObject);
		o.SetActive(false);
		badges.Add(o);
		return o;
	}

	static GameObject Button(string name, Component screen, System.Action click){
		var o = Make(name, screen.gameObject);
		o.AddComponent<SeController>().clicked = new AudioClip("click");
		buttons[name] = (o, click);
		return o;
	}

	/// <summary>
	/// One frame, then the animation events of the clips that play in it.
	/// </summary>
	public static void Frame(){
		Engine.Step(FRAME);
		foreach (var anim in clips.Keys.ToList()) {
			var o = anim.gameObject;
			bool attacker = o.GetComponent<OpeningPlayerController>() == null;
			if (!o.activeInHierarchy || (attacker && !anim.GetBool("is_attack"))) {
				clips[anim] = 0;
				continue;
			}
			clips[anim] += Time.deltaTime * anim.speed;
			if (attacker && clips[anim] >= SHOT_CLIP) {
				clips[anim] -= SHOT_CLIP;
				o.SendMessage("Shot");
			} else if (!attacker && clips[anim] >= FIGURE_CLIP) {
				o.SendMessage("HideOPplayer");
			}
		}
	}

	static void Frames(float seconds){
		for (int i = (int)System.Math.Round(seconds / FRAME); i > 0; i--) Frame();
	}

	/// <summary>
	/// One typed command; an unknown one prints the usage and changes nothing.
	/// </summary>
	public static void Run(string line){
		var w = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		float s = 0;
		bool timed = w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out s) && s >= 0;
		string command = w.Length == 0 ? "" : w[0] + (timed ? " S" : w.Length == 2 ? " NAME" : "");
		switch (command) {
		case "tap":
			Engine.Press();
			Frame();
			Engine.Release();
			Frame();
			return;
		case "hold S":
			Engine.Press();
			Frame();
			Frames(s - FRAME);
			Engine.Release();
			Frame();
			return;
		case "wait S":
			Frames(s);
			return;
		case "click NAME":
			if (!buttons.TryGetValue(w[1], out var b) || !b.button.activeInHierarchy) break;
			b.button.SendMessage("OnPointerClick", new PointerEventData());
			b.click();
			return;
		case "pause":
		case "resume":
			Engine.Pause(command == "pause");
			return;
		}
		Console.WriteLine("usage: tap | hold S | wait S | pause | resume | click " + string.Join("|", Up(buttons.Values.Select(v => v.button))));
	}

	static IEnumerable<string> Up(IEnumerable<GameObject> objects){
		return objects.Where(o => o.activeInHierarchy).Select(o => o.name);
	}

	/// <summary>
	/// What the screen shows: screens, texts, pictures, buttons and badges, and the player.
	/// </summary>
	public static void Show(){
		var on = Engine.objects.Where(o => o.activeInHierarchy).ToList();
		Console.WriteLine("screens: " + string.Join(" ", Up(screens)));
		Console.WriteLine("texts: " + string.Join(" | ", on.Select(o => o.GetComponent<Text>()).Where(t => t != null).Select(t => t.gameObject.name + " " + t.text)));
		var ui = on.Select(o => o.GetComponent<Image>()).Where(i => i != null && i.sprite != null).Select(i => i.sprite.name);
		var world = on.Select(o => o.GetComponent<SpriteRenderer>()).Where(r => r != null && r.sprite != null).Select(r => r.sprite.name + " " + r.transform.position);
		Console.WriteLine("pictures: " + string.Join(" | ", ui.Concat(world)));
		Console.WriteLine("buttons: " + string.Join(" ", Up(buttons.Values.Select(v => v.button))) + "   badges: " + string.Join(" ", Up(badges)));
		if (player.activeInHierarchy) Console.WriteLine("player: " + player.transform.position + " " + player.GetComponent<PlayerController>().step);
	}
}
