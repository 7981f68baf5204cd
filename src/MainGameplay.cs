/*
 * Runs one driving session. OnEnable builds the scene from Level's static map, level, freeride and
 * vehicle values: map, level prefab, bike, traffic, sky, fog, light and weather. It then sets the
 * HUD for tutorial, exam or normal play. LateUpdate handles the speedometer, the Escape pause
 * toggle, the weather effects that follow the bike and the screen fade, while Update feeds tilt
 * steering into BikeControl. The bike's BikeControl and Vehicle get this object as main. PopupXP,
 * CheckLightsIfNight and WinFail are the public entry points that change XP, count exam mistakes
 * and end the level.
 */
using UnityEngine;
using System.Collections;




public class MainGameplay : MonoBehaviour {
	
	public CameraControl main_camera;
	public BikeControl bikeController;
	
	public Vehicle vehicle;
	private GameObject tempVehicle;
	private bool set_initial_gear = false;
	public Light sun_light;
	
	/// <summary>
	/// Static, so there is one flag for the whole game rather than one per instance; OnEnable
	/// clears it, and Pause and the Escape key in LateUpdate set it.
	/// </summary>
	public static bool paused = false;

	private GameObject tempMap;
	private GameObject tempLevel;
	
	/// <summary>
	/// Set only at the very end of OnEnable; until then LateUpdate does nothing, since the bike and
	/// vehicle references it reads are assigned during OnEnable.
	/// </summary>
	private bool go = false;
	private bool forest_done = false;
	
	// Map Settings
	MapSettings mapSettings;
	
	// Level Settings
	LevelSettings levelSettings;
	
	public bool park_with_reverse = false;
	
	public Popup popup;
	
	public bool pus_centura = false;
	public GameObject btn_centura;
	
	// XP
	public UILabel xp_label;
	public GameObject xp_text;
	public GameObject freeride_text;
	/// <summary>
	/// XP for this attempt: PopupXP adds or subtracts, and WinFail adds the completion bonus and,
	/// on a win, adds the total to the saved XP. Once it falls below -500, LateUpdate fails the
	/// level unless freeride is 2.
	/// </summary>
	public int xp_points = 0;
	
	// Game Panels
	public GameObject Panel_Dashboard;
	public GameObject Panel_Left;
	public GameObject Panel_Right;
	public GameObject Panel_Pause;
	public GameObject Panel_WinFail;
	public GameObject Panel_Tutorial;
	public GameObject Panel_Exam;
	
	// Tutorial settings
	private int tut_number = 0;
	public GameObject[] tuts_panels;
	
	// Mistakes
	public UILabel mistakes;
	/// <summary>
	/// Counted only in level 7 by PopupXP; the third mistake fails the level.
	/// </summary>
	private int mistakesNumber = 0;
	
	/// <summary>
	/// Once set by WinFail, Pause ignores every call and LateUpdate forces the bike's gas to zero
	/// each frame.
	/// </summary>
	public bool win_or_fail = false;
	public UILabel wf_title;
	public UILabel wf_xp_label;
	public GameObject with_next;
	public GameObject without_next;
	
	public GameObject plus_500_fb;
	public GameObject plus_500_google;
	[HideInInspector] public bool plus_500 = false;
	
	// Btns
	
	public GameObject btn_steer_left;
	public GameObject btn_steer_right;
	
	// SPEEDO HUD
		private Drivetrain carSpec;
		public UILabel vehSpeedLabel;
		public Transform analogSpeedo;
		public UISprite sprite_low_beam;
		public UISprite sprite_high_beam;
		public UISprite sprite_blink_left;
		public UISprite sprite_blink_right;
		public UISprite sprite_blinker_left_button;
		public UISprite sprite_blinker_right_button;
		public UISprite sprite_no_seatbelt;
		public UILabel metrics;
	
	
	
	/// <summary>
	/// Full-screen fade widget: Awake activates it, LateUpdate fades it to alpha 0 over 0.5 s when
	/// fade_to_transparent is set, and FadeOuter deactivates it at the end.
	/// </summary>
	public UISprite transition;
	private bool fade_to_transparent = false;
	private bool fade_to_black = false;
	
	/// <summary>
	/// Created in OnEnable only if the level has rain or snow, and null otherwise; LateUpdate keeps
	/// each one 10 units above the vehicle.
	/// </summary>
	private Transform fx_rain;
	private Transform fx_snow;
	
	
	private void Awake () {
		// Activated before OnEnable builds the scene, so the first frames sit under the transition
		// widget until the fade-out started in LateUpdate.
		transition.gameObject.SetActive(true);
		
		CameraCullDistances();
	}

	
	/// <summary>
	/// Default tilt multiplier; OnEnable replaces it with Level.GetSensitivity().
	/// </summary>
	private float steering_sensitivity = 1.25f;

	void OnEnable ()
	{
		if (Level.freeride == 0)
		{
			tempMap = (GameObject)Instantiate (Resources.Load(GetMapName()), Vector3.zero, Quaternion.identity);
		}
		else
		{
			tempMap = (GameObject)Instantiate (Resources.Load(GetMapName()), Vector3.zero, Quaternion.identity);
			
		}
		
		// The level prefab is chosen separately from the map, so one map scene serves several
		// levels; for example, map 0 levels 0, 2, 4 and 6 all use city0.
		tempLevel = (GameObject)Instantiate (Resources.Load (GetLevelName ()), Vector3.zero, Quaternion.identity);
	
		// Map Settings
		mapSettings = (MapSettings)tempMap.GetComponent(typeof(MapSettings));
		
		// Level Settings
		levelSettings = (LevelSettings)tempLevel.GetComponent(typeof(LevelSettings));
		
		
		// Looked up by name only after the map and level are instantiated, so a SpawnPoint inside
		// either of them can be found; the bike takes its position and rotation.
		Transform sp = GameObject.Find ("SpawnPoint").transform;
		
		// The bike prefab path is Vehicles/bike plus Level.vehicle, for example Vehicles/bike2 for
		// vehicle 2.
		tempVehicle = (GameObject)Instantiate (Resources.Load ("Vehicles/bike" +  Level.vehicle), sp.position, sp.rotation);
		bikeController = (BikeControl)tempVehicle.GetComponent (typeof(BikeControl));
		bikeController.main = this;
		
		vehicle = (Vehicle)tempVehicle.GetComponent (typeof(Vehicle));
		vehicle.main = this;
		
		steering_sensitivity = Level.GetSensitivity();
		
		main_camera.Target = tempVehicle.transform;
	
		// Adds one AI_Traffic component to this object per waypoint set, passing that set's
		// closed, highway and car limits, the map's spawn distance range and the level's headlight
		// setting.
		for (int i = 0; i < mapSettings.waypoints.Length; i++)
		{
			this.gameObject.AddComponent<AI_Traffic>().Go (mapSettings.waypoints[i].gameObject, tempVehicle.gameObject, 
				mapSettings.spawn_minDist, mapSettings.spawn_maxDist, mapSettings.waypoints[i].closed, mapSettings.waypoints[i].Highway, 
				mapSettings.waypoints[i].max_cars, false, levelSettings.headlights_on);
		
			
		}
		
		// ENV
		if (levelSettings.sky_id != 0)
			RenderSettings.skybox = (Material)Resources.Load ("Skyboxes/sky" + levelSettings.sky_id.ToString () + "/sky" + levelSettings.sky_id.ToString ());
		
		// Fog is only switched on here, never off, so a level without fog leaves
		// RenderSettings.fog as it already was.
		if (levelSettings.fog_enabled)
		{
			RenderSettings.fog = true;
			RenderSettings.fogDensity = levelSettings.fog_density;
			RenderSettings.fogColor = levelSettings.fog_color;
		}
		
		// When headlights_on is set, the sun also takes the ambient colour; otherwise its colour
		// keeps the value set in the scene.
		RenderSettings.ambientLight = levelSettings.AmbientLightColor;
		if (levelSettings.headlights_on)
			sun_light.color = levelSettings.AmbientLightColor;
		
		sun_light.intensity = levelSettings.sun_light_intensity;
		
		if (levelSettings.rain)
		{
			fx_rain = ((GameObject)Instantiate (Resources.Load ("FX_Rain"), 
			                                    Vector3.zero,
			                                    Quaternion.identity)).transform;
		}
		
		if (levelSettings.snow)
		{
			fx_snow = ((GameObject)Instantiate (Resources.Load ("FX_Snow"), 
			                                    Vector3.zero,
			                                    Quaternion.identity)).transform;
		}
		
		park_with_reverse = levelSettings.finish_point_reverse;
		
		
		
		// Resume
		Time.timeScale = 1f;
		// Time and audio are global and Pause sets both to 0, so they are reset to 1 for every new
		// session.
		AudioListener.volume = 1f;
		
		// Map 0 level 0 opens the tutorial panel and level 7 of any map opens the exam panel; both
		// hide the driving HUD until CloseTutorial or CloseExam. Only the exam shows the mistake
		// counter.
		if (Level.map == 0 && Level.level == 0)
		{
			Panel_Tutorial.SetActive (true);
			Panel_Left.SetActive (false);
			Panel_Right.SetActive (false);
			Panel_Dashboard.SetActive (false);
			
			mistakes.gameObject.SetActive(false);
		}
		else if (Level.level == 7)
		{
			Panel_Exam.SetActive (true);
			Panel_Left.SetActive (false);
			Panel_Right.SetActive (false);
			Panel_Dashboard.SetActive (false);
			mistakes.gameObject.SetActive(true);
		}
		else
		{
			mistakes.gameObject.SetActive(false);
			SetGUISteering();
		}
		
		
		
		// Freeride hides the XP label and shows the freeride text instead.
		if (Level.freeride == 0)
		{
			xp_text.SetActive (true);
			xp_label.gameObject.SetActive (true);
			
			freeride_text.SetActive (false);
		}
		else
		{
			xp_text.SetActive (false);
			xp_label.gameObject.SetActive(false);
			
			freeride_text.SetActive (true);
		}
		
		
		InputController.RestartPressed();
		
		if (Level.GetSpeed() == 0)
		{
			metrics.text = "KM/H";
		}
		
		else
		{
			metrics.text = "MPH";
		}
		
		// The fade-out starts on the first LateUpdate after go is set.
		fade_to_transparent = true;
		paused = false;
		
		StartCoroutine (LoadPart2 ());
		
		go = true;
	}
	
	private void LateUpdate ()
	{
		if (go)
		{
			// Speed is truncated to an integer for display; with the MPH setting it is converted
			// first, for example 100 km/h shows 62.
			int speed = (int)bikeController.speed;
			
			if (Level.GetSpeed() == 1)
			{
			
				speed = (int)(bikeController.speed * 0.621371f);
			}
		
			vehSpeedLabel.text = speed.ToString ();
			
			// Integer math on the displayed value: 130 gives -(270*130/260) = -135 degrees, and
			// 260 gives -270.
			analogSpeedo.eulerAngles = new Vector3 (0f, 0f, -(270 * speed / 260));
		
		
			
			if (win_or_fail)
				bikeController.gas = 0f;
			
			if (xp_points < -500 && Level.freeride != 2)
			{
				WinFail (false);
			}
			
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// The assignment flips the static flag first and then passes the new value to
				// Pause.
				Pause (paused = !paused);
			}
			
			if (vehicle != null)
			{
				if (fx_rain != null)
				{
					fx_rain.position = new Vector3(vehicle.transform.position.x,
					                               vehicle.transform.position.y + 10,
					                               vehicle.transform.position.z);
				}
				
				if (fx_snow != null)
				{
					fx_snow.position = new Vector3(vehicle.transform.position.x,
					                               vehicle.transform.position.y + 10,
					                               vehicle.transform.position.z);
				}
			}
			
			
			if (fade_to_transparent)
			{
				// The flag is cleared at once so only one FadeOuter runs; FadeOuter deactivates
				// the widget itself when it finishes.
				StartCoroutine (FadeOuter (transition, 0.5f));
				fade_to_transparent = false;
				
				if (transition.color.a <= 0.1f)
					transition.gameObject.SetActive (false);
			}
			
			// Fades the widget back to full alpha over 0.4 s whenever fade_to_black is set.
			if (fade_to_black)
			{
				StartCoroutine (FadeIn (transition, 0.4f));
				fade_to_black = false;
			}
		}
	}
	
	

	private IEnumerator LoadPart2 ()
	{
		
		// Loads the map's second resource, named by appending b to the map path (Maps/city0
		// becomes Maps/city0b), at priority 0. After yielding one frame it instantiates the asset
		// at the origin.
		ResourceRequest request = Resources.LoadAsync (GetMapName () + "b");
		request.priority = 0;
		yield return 0;
		Instantiate (request.asset, Vector3.zero, Quaternion.identity);
		
	}
	
	
	private void Update ()
	{
		// Tilt steering applies only in driving mode 0: x acceleration times sensitivity times the
		// speed factor. For example, a tilt of 0.4 at speed 30 with sensitivity 1.25 gives
		// 0.4*1.25*1 = 0.5.
		if (Level.GetDrivingMode () == 0)
		{	
			bikeController.steering 
				= Input.acceleration.x
					* steering_sensitivity
					* GetSteeringCoeff ();
		}
	}
	
	/// <summary>
	/// The factor steps down as speed rises: up to 10 gives 1.5, above 10 up to 25 gives 1.25,
	/// above 25 up to 50 gives 1, above 50 up to 75 gives 0.8, and above 75 gives 0.6.
	/// </summary>
	private float GetSteeringCoeff ()
	{
		float coeff = 1.5f;
		
		if (bikeController.speed > 10 && bikeController.speed <= 25)
		{
			coeff = 1.25f;
		}
		
		if (bikeController.speed > 25 && bikeController.speed <= 50)
		{
			coeff = 1f;
		}
		
		if (bikeController.speed > 50 && bikeController.speed <= 75)
		{
			coeff = 0.8f;
		}
		
		if (bikeController.speed > 75)
		{
			coeff = 0.6f;
		}
		
		return coeff;
	}
	
	/// <summary>
	/// Steering buttons are shown only in mode 1 and hidden in mode 0; any other mode leaves them
	/// as they are.
	/// </summary>
	private void SetGUISteering ()
	{
		if (Level.GetDrivingMode () == 0)
		{
			btn_steer_left.SetActive (false);
			btn_steer_right.SetActive (false);
		}
		else
		if (Level.GetDrivingMode () == 1)
		{
			btn_steer_left.SetActive (true);
			btn_steer_right.SetActive (true);
		}
	}
	
	/// <summary>
	/// Does nothing once the level is won or failed. Pausing stops time and sound and hides the
	/// driving HUD; resuming restores both and re-applies the steering buttons for the current
	/// mode.
	/// </summary>
	public void Pause (bool on)
	{
		if (!win_or_fail)
		{
			paused = on;
			
			if (on)
			{
				Time.timeScale = 0f;
				AudioListener.volume = 0f;
				
				Panel_Dashboard.SetActive (false);
				Panel_Left.SetActive (false);
				Panel_Right.SetActive (false);
				Panel_Pause.SetActive (true);
				
				btn_steer_left.SetActive (false);
				btn_steer_right.SetActive (false);
			}
			
			else
			{
				Time.timeScale = 1f;
				AudioListener.volume = 1f;
				
				Panel_Pause.SetActive (false);
				Panel_Dashboard.SetActive (true);
				Panel_Left.SetActive (true);
				Panel_Right.SetActive (true);

				SetGUISteering ();
			}
		}
	}
	
	/// <summary>
	/// Sets win_or_fail, which blocks pausing and holds the gas at zero. A win shows an
	/// interstitial ad. Below level 7 it adds 1000 XP and passes level + 2 to SetUnlockedLevels, so
	/// finishing level 3 passes 5; level 7 adds 5000 XP and offers no next button. Only a win adds
	/// session XP to the saved total.
	/// </summary>
	public void WinFail (bool win)
	{
		
		win_or_fail = true;
		
		bikeController.stopped = false;
		
		if (win)
		{
			HZInterstitialAd.show(string.Empty);
			
			
			wf_title.color = Color.green;
			wf_title.text = "LEVEL COMPLETE!";
				
			if (Level.level < 7)
			{
				xp_points += 1000;
				with_next.SetActive (true);
				without_next.SetActive (false);
				
				Level.SetUnlockedLevels (Level.map, Level.level + 2);
			}
			
			else if (Level.level == 7)
			{
				xp_points += 5000;
				with_next.SetActive (false);
				without_next.SetActive (true);
			}
			
			wf_xp_label.text = xp_points.ToString () + " XP";
			
			Level.SetTotalXp (Level.GetTotalXp () + xp_points);
			
		}
		
		
		else
		{
			wf_title.color = Color.red;
			wf_title.text = "LEVEL FAIL!";
			
			with_next.SetActive (false);
			without_next.SetActive (true);
		}
		
		Panel_Dashboard.SetActive (false);
		Panel_Left.SetActive (false);
		Panel_Right.SetActive (false);
		Panel_WinFail.SetActive (true);
		
	}
	
	public void Plus500 ()
	{
		plus_500 = true;
		
		plus_500_fb.SetActive (false);
		plus_500_google.SetActive (false);
	}
	
	public void CheckLightsIfNight ()
	{
		// Applies only outside freeride, when the level needs headlights and headlight_phase is 0;
		// it costs 100 XP, and in the exam PopupXP also counts this as a mistake.
		if (levelSettings.headlights_on &&
		    vehicle.headlight_phase == 0 && Level.freeride == 0)
		{
			PopupXP ("Turn On The Headlights!", 0, -100);
		}
	}
	
	public void NextTutorial ()
	{
		// Counts up first, then hides the previous panel and shows the new one; past the last
		// panel only the counter grows.
		tut_number ++;
		
		if (tut_number < tuts_panels.Length)
		{
			tuts_panels[tut_number-1].SetActive (false);
			tuts_panels[tut_number].SetActive (true);
		}
	}
	
	public void CloseTutorial ()
	{
		Panel_Tutorial.SetActive (false);
		Panel_Left.SetActive (true);
		Panel_Right.SetActive (true);
		Panel_Dashboard.SetActive (true);
		
		SetGUISteering ();
	}
	
	public void CloseExam ()
	{
		Panel_Exam.SetActive (false);
		Panel_Left.SetActive (true);
		Panel_Right.SetActive (true);
		Panel_Dashboard.SetActive (true);
		
		SetGUISteering ();
	}
	
	/// <summary>
	/// Positive XP is shown with a plus sign. Zero or negative values carry their own sign and, in
	/// level 7, count as an exam mistake, with the third one failing the level. col selects the
	/// popup colour.
	/// </summary>
	public void PopupXP (string msg, int col, int xps)
	{
		if (xps > 0)
		{
			popup.Go (msg + "\n+" + xps.ToString () + " XP!", col);
			
			
		}
		
		else
		{
			popup.Go (msg + "\n" + xps.ToString () + " XP!", col);
			
			if (Level.level == 7)
			{
				mistakesNumber ++;
				
				if (mistakesNumber == 1)
				{
					mistakes.text = mistakesNumber.ToString () + " Mistake";
				}
				
				else
				{
					mistakes.text = mistakesNumber.ToString () + " Mistakes";
				}
				
				if (mistakesNumber == 3)
				{
					
					WinFail (false);
				}
			}
		}
		
		xp_points += xps;
		xp_label.text = xp_points.ToString () + " XP";
	}
	
	public void TurnSignals (int dir)
	{
		// Pressing the side that is already blinking turns the signals off (0), and pressing the
		// other side switches to it. With neither side on, dir is passed through (-1 left, 1
		// right).
		if (vehicle.leftBlinkers && dir == -1)
		{
			vehicle.TurnSignals (0);
		}
		
		else
		if (vehicle.rightBlinkers && dir == 1)
		{
			vehicle.TurnSignals (0);
		}
		
		else
		if (vehicle.leftBlinkers && dir == 1)
		{
			vehicle.TurnSignals (1);
		}
		
		else
		if (vehicle.rightBlinkers && dir == -1)
		{
			vehicle.TurnSignals (-1);
		}
		
		else
		if (vehicle.rightBlinkers == false && vehicle.leftBlinkers == false)
		{
			vehicle.TurnSignals (dir);
		}
	}
	
	
	
	/// <summary>
	/// Raises alpha linearly from 0 to 1 over the duration in scaled time, then sets it to exactly
	/// 1; with a 0.4 s duration, alpha is about 0.5 after 0.2 s.
	/// </summary>
	IEnumerator FadeIn (UIWidget w, float durationInSeconds)
	{
		float currentTime = 0f;
		
		while (currentTime < durationInSeconds)
		{
			w.alpha = Mathf.Lerp (0f, 1f, currentTime/durationInSeconds);
			currentTime += Time.deltaTime;
			yield return null;
		}
		
		w.alpha = 1f;
	}
	
	/// <summary>
	/// Starts from the widget's current alpha rather than 1, reaches 0 over the duration, then
	/// deactivates the widget's object.
	/// </summary>
	IEnumerator FadeOuter (UIWidget w, float durationInSeconds)
	{
		float startA = w.alpha;
		float currentTime = 0f;
		
		while (currentTime < durationInSeconds)
		{
			w.alpha = Mathf.Lerp (startA, 0f, currentTime/durationInSeconds);
			currentTime += Time.deltaTime;
			yield return null;
		}
		
		w.alpha = 0f;
		w.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Story mode maps map and level to a resource; for example, map 2 level 3 gives Maps/outside2.
	/// In freeride only the map counts, so map 4 gives Maps/outside1. Combinations not listed
	/// return Maps/ alone.
	/// </summary>
	string GetMapName ()
	{
		string m = "Maps/";
		
		if (Level.freeride == 0)
		{
			if (Level.map == 0)
			{
				if (Level.level == 0) m += "city0";
				if (Level.level == 1) m += "city1";
				if (Level.level == 2) m += "city0";
				if (Level.level == 3) m += "city1";
				if (Level.level == 4) m += "city0";
				if (Level.level == 5) m += "city1";
				if (Level.level == 6) m += "city0";
				if (Level.level == 7) m += "city2";
			}
			
			else if (Level.map == 1)
			{
				if (Level.level == 0) m += "city0";
				if (Level.level == 1) m += "city1";
				if (Level.level == 2) m += "city0";
				if (Level.level == 3) m += "city1";
				if (Level.level == 4) m += "city2";
				if (Level.level == 5) m += "city1";
				if (Level.level == 6) m += "city2";
				if (Level.level == 7) m += "city0";
			}
			
			else if (Level.map == 2)
			{
				if (Level.level == 0) m += "outside0";
				if (Level.level == 1) m += "outside1";
				if (Level.level == 2) m += "outside0";
				if (Level.level == 3) m += "outside2";
				if (Level.level == 4) m += "outside1";
				if (Level.level == 5) m += "outside0";
				if (Level.level == 6) m += "outside2";
				if (Level.level == 7) m += "outside1";
			}
			
			else if (Level.map == 3)
			{
				if (Level.level == 0) m += "outside0";
				if (Level.level == 1) m += "outside2";
				if (Level.level == 2) m += "outside1";
				if (Level.level == 3) m += "outside0";
				if (Level.level == 4) m += "outside1";
				if (Level.level == 5) m += "outside2";
				if (Level.level == 6) m += "outside1";
				if (Level.level == 7) m += "outside0";
			}
		}
		
		else
		{
			if (Level.map == 0)
			{			
				m += "city0";
			}
			
			else if (Level.map == 1)
			{
				m += "city1";
				
			}
			
			else if (Level.map == 2)
			{
				m += "city2";
			
			}
			
			else if (Level.map == 3)
			{
				m += "outside0";
			
			}
			
			else if (Level.map == 4)
			{
				m += "outside1";
			}
		}
		
		return (m);
	}
	
	/// <summary>
	/// Story map 1 level 4 gives Levels/Map1/level4; freeride map 2 gives Levels/FreeRide/map2.
	/// </summary>
	string GetLevelName ()
	{
		string l = "Levels/";
		
		if (Level.freeride == 0)
		{
			l += "Map" + Level.map.ToString () + "/level" + Level.level.ToString ();
		}
		else
		{
			l += "FreeRide/map" + Level.map.ToString ();
		}
		
		return (l);
	}
	
	/// <summary>
	/// Sets a 250 cull distance for each of the 32 layers, then gives layers 17 to 20 their own
	/// distances.
	/// </summary>
	private void CameraCullDistances ()
	{
		float[] cullDistances = new float[32];
		
		for (int i = 0; i < cullDistances.Length; i++)
		{
			cullDistances[i] = 250f;
		}
		
		cullDistances[17] = 400f;
		cullDistances[18] = 190f;
		cullDistances[19] = 90f;
		cullDistances[20] = 100f;
		
		main_camera.camera.layerCullDistances = cullDistances;
	}
}
