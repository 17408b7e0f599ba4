// The scene "MainGame", built here as Unity would load it from the scene file, which is not part of
// the scripts: the objects, the game's components with their fields set, and the buttons.
using UnityEngine;

/// <summary>A tapped button sends its message to its target, as the scene's buttons do.</summary>
public class Button : MonoBehaviour {
	/// <summary>
	/// Host.Click sends message, as a method name, to every component on this object.
	/// </summary>
	public GameObject target;
	public string message;
}

public static class Scene {

	/// <summary>
	/// LoadPendingLevel calls this with Engine.building set, so AddComponent wakes nothing here.
	/// After it returns, only components then active in the hierarchy get Awake and OnEnable. The
	/// rest wait until a SetActive(true) makes them active.
	/// </summary>
	public static void BuildMainGame() {
		GameObject camera = Make("Main Camera", null, 0, 0);
		camera.transform.position = new Vector3(0, 0, -10);
		// The tag lets Camera.main find this object through FindGameObjectWithTag.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		GameObject control = Make("GameControl", null, 0, 0);
		_GameControl game = control.AddComponent<_GameControl>();
		// Clip returns one shared AudioClip per name, so the same name always yields the same
		// object.
		game.UI_comfirm = Clip("UI_comfirm");
		game.login = Clip("login");
		game.bgm_ingame = Clip("bgm_ingame");
		game.bgm_result = Clip("bgm_result");
		game.UI_fail = Clip("UI_fail");

		// Title is the only screen left active, so its buttons are the ones showing right after
		// the load.
		game.titleScene = Make("Title", null, 0, 0);
		game.startButton = Button("StartButton", game.titleScene, 0, -100, control, "StartButton");
		Button("HelpButton", game.titleScene, 0, -200, control, "HelpButton");
		game.soundpicture = Button("SoundButton", game.titleScene, 250, -350, control, "SoundSwitch").AddComponent<tk2dSlicedSprite>();

		game.helpScene = Make("Help", null, 0, 0);
		Button("BackButton", game.helpScene, 0, -350, control, "HelpButtonBack");
		// Help, Ending, MainGame, NewRecord, LevelUp, TimeScore and the pause menu start inactive,
		// and their components stay unwoken until first shown.
		game.helpScene.SetActive(false);

		game.Ending = Make("Ending", null, 0, 0);
		// The texts run top to bottom: three best lines at y 150, 80 and 10, then the score at y
		// -80.
		game.text = new tk2dTextMesh[] {
			Text("Best1", game.Ending, 0, 150), Text("Best2", game.Ending, 0, 80), Text("Best3", game.Ending, 0, 10), Text("Score", game.Ending, 0, -80)
		};
		game.newRecord = Make("NewRecord", game.Ending, 150, -80);
		game.newRecord.AddComponent<_NewRecord>();
		game.newRecord.SetActive(false);
		Button("RestartButton", game.Ending, -150, -250, control, "RestartButton");
		Button("TitleButton", game.Ending, 0, -250, control, "GetTitleButton");
		Button("ShareButton", game.Ending, 150, -250, control, "Share");
		game.Ending.SetActive(false);

		game.mainGame = Make("MainGame", null, 0, 0);
		GameObject main = game.mainGame;
		_MainGameControl round = main.AddComponent<_MainGameControl>();
		round.V_ready = Clip("V_ready");
		round.gameClear = Clip("gameClear");
		round.ready = Make("Ready", main, 0, 0);
		round.go = Make("Go", main, 0, 0);
		// Go exists at zero size, and Look reports it with scale (0, 0).
		round.go.transform.localScale = new Vector3(0, 0, 0);
		round.timeLine = Make("TimeLine", main, 0, 400);
		round.timeScore = Text("TimeScore", main, 0, 250);
		round.timeScore.gameObject.SetActive(false);
		round.levelUp = Make("LevelUp", main, 0, 0);
		// This button targets the MainGame object, which holds _MainGameControl. The pause buttons
		// target GameControl instead.
		round.levelUpButton = Button("LevelUpButton", round.levelUp, 0, -100, main, "LevelUp");
		round.levelUp.SetActive(false);
		// Because it is parented under MainGame, GameOverText hides whenever MainGame does.
		game.gameovertext = Make("GameOverText", main, 0, 0);
		Button("PauseButton", main, 300, 450, control, "Pause");
		game.pauseBackground = Make("PauseBackground", main, 0, 0);
		Button("ResumeButton", game.pauseBackground, 0, 100, control, "Resum");
		Button("RestartButton", game.pauseBackground, 0, 0, control, "RestartButton");
		Button("TitleButton", game.pauseBackground, 0, -100, control, "GetTitleButton");
		game.pauseBackground.SetActive(false);

		GameObject hud = Make("HUD", main, 0, 450);
		hud.AddComponent<_ShowText>().texts = new tk2dTextMesh[] { Text("Level", hud, -250, 0), Text("Hits", hud, 0, 0), Text("Score", hud, 200, 0) };

		GameObject bowObject = Make("Bow", main, 0, -260);
		_Bow bow = bowObject.AddComponent<_Bow>();
		bow.realArrow = Make("ShownArrow", bowObject, 0, 35);
		bow.leftLine = Make("LeftString", bowObject, 0, 0);
		bow.rightLine = Make("RightString", bowObject, 0, 0);

		_ArrowFactory arrowFactory = Make("ArrowFactory", main, 0, 0).AddComponent<_ArrowFactory>();
		GameObject arrows = Make("Arrows", main, 0, 0);
		_BabyFactory babyFactory = Make("BabyFactory", main, 0, 0).AddComponent<_BabyFactory>();
		GameObject babies = Make("Babies", main, 0, 0);

		// Templates, parked off screen where the scripts leave them idle.
		GameObject arrow = Make("Arrow", main, 800, -260);
		arrow.AddComponent<tk2dSprite>();
		arrow.AddComponent<Rigidbody>();
		// The physics only pairs boxes when at least one of them has a Rigidbody, so this arrow
		// can enter the couples' boxes.
		Box(arrow, 30);
		_Shoot shoot = arrow.AddComponent<_Shoot>();
		shoot.parent = arrows;
		// Each score text is named after its own text and is parked at x -600 under MainGame.
		shoot.addScore = Score("+100", main);
		shoot.plusScore = Score("-50", main);
		shoot.bow = Clip("bow");
		shoot.yes = Clip("yes");
		shoot.no = Clip("no");
		shoot.deeeeerrrr = Clip("deeeeerrrr");
		arrowFactory.arrow = shoot;
		// Each couple is tagged with its own name, which FindGameObjectWithTag matches only while
		// the couple is active.
		babyFactory.babys = new _BabyFly[] { Couple("Boy", main, babies), Couple("Girl", main, babies) };

		game.blackbord = Make("Blackbord", null, 0, 0);
		// Blackbord is a root outside MainGame with fully transparent black, so Look prints "alpha
		// 0" for it.
		game.blackbord.AddComponent<tk2dSprite>().color = new Color(0, 0, 0, 0);
		// MainGame is hidden last, after all its children are attached.
		main.SetActive(false);
	}

	static GameObject Make(string name, GameObject parent, float x, float y) {
		GameObject o = new GameObject(name);
		// The parent is set before localPosition because the parent setter keeps the world
		// position. Setting localPosition afterwards makes x and y relative to the parent.
		if (parent != null) o.transform.parent = parent.transform;
		o.transform.localPosition = new Vector3(x, y, 0);
		return o;
	}

	static GameObject Button(string name, GameObject parent, float x, float y, GameObject target, string message) {
		GameObject o = Make(name, parent, x, y);
		Button button = o.AddComponent<Button>();
		button.target = target;
		button.message = message;
		return o;
	}

	static tk2dTextMesh Text(string name, GameObject parent, float x, float y) {
		return Make(name, parent, x, y).AddComponent<tk2dTextMesh>();
	}

	static AudioClip Clip(string name) {
		return Resources.Load(name) as AudioClip;
	}

	static void Box(GameObject o, float size) {
		// Physics compares only x and y, so the zero depth plays no part in overlaps.
		o.AddComponent<Collider>().size = new Vector3(size, size, 0);
	}

	static _ScoreMove Score(string text, GameObject main) {
		tk2dTextMesh mesh = Text(text, main, -600, 0);
		mesh.text = text;
		return mesh.gameObject.AddComponent<_ScoreMove>();
	}

	static _BabyFly Couple(string name, GameObject main, GameObject babies) {
		GameObject couple = Make(name, main, -500, 600);
		couple.tag = name;
		couple.AddComponent<tk2dSprite>();
		Box(couple, 100);
		_BabyFly fly = couple.AddComponent<_BabyFly>();
		fly.parent = babies;
		// BeHit is a hidden child of the couple. When the couple is instantiated, fly.beHit is
		// remapped to the copy's own BeHit.
		fly.beHit = Make("BeHit", couple, 0, 0);
		fly.beHit.AddComponent<tk2dSprite>();
		fly.beHit.SetActive(false);
		return fly;
	}
}
